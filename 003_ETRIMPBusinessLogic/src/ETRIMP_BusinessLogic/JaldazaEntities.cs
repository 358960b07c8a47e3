namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Business call of the JALDAZA interface; GetJaldazaUrl maps each to its path.
    /// </summary>
    public enum JaldazaTranEvent
    {
        MxUpload,
        MxConfirm
    }
}

namespace Entities.YCSBEntities
{
    // Written for the build: the JALDAZA request and reply rows that JALDAZAInterface and
    // PlatformProcessing.XtaiInterconnection/.CmcodeLibraryAndCaCheck (and 010's XTAi screen) use and no entity part defines. Fields are
    // the ones those callers set or read; they travel as JSON under these names.

    /// <summary>
    /// Fields every JALDAZA request carries: enterprise and user id.
    /// </summary>
    public class JaldazaBasicInputEntity
    {
        public string qyId { get; set; }
        public string yhId { get; set; }
    }

    /// <summary>
    /// Detail comparison request (MxConfirm).
    /// </summary>
    public class JaldazaMxConfirmInputEntity : JaldazaBasicInputEntity
    {
        public string xxly { get; set; }
        public string ywId { get; set; }
        public string sbYm { get; set; }
        public string sbPc { get; set; }
        public string ywType { get; set; }
    }

    /// <summary>
    /// Detail upload request (MxUpload): the detail file as Base64 in data, plus the enterprise and
    /// customs amounts.
    /// </summary>
    public class JaldazaMxUploadInputEntity : JaldazaMxConfirmInputEntity
    {
        public string type { get; set; }
        public string data { get; set; }
        public string ckxselj { get; set; }
        public string bddklj { get; set; }
        public string qmldse { get; set; }
    }

    /// <summary>
    /// Status node of a JALDAZA reply.
    /// </summary>
    public class JaldazaStatusEntity
    {
        public string code { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Data node of a detail comparison reply.
    /// </summary>
    public class JaldazaReturnDataEntity
    {
        /// <summary>the ids of the detail rows the platform confirmed (a list in the reply; 010 XTAiDataConfirmViewModel reads each)</summary>
        public string[] mxId { get; set; }
        public string ckxselj { get; set; }
        public string bddklj { get; set; }
        public string qmldse { get; set; }
    }
}
