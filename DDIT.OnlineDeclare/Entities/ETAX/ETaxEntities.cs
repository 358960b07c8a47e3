// Entities of the e-tax platform client (DDIT.OnlineDeclare), absent from the repository: the members
// are the ones the callers set and read; they travel as JSON under these names.
using System.Collections.Generic;
using Entities.PlatFormEntities;

namespace DDIT.OnlineDeclare.Entities.ETAX
{
    /// <summary>企业信息 sent with every request.</summary>
    public class CompanyInfo
    {
        public string cpcode { get; set; }
        public string uuid { get; set; }
        public string cpname { get; set; }
        public string shxy_no { get; set; }
        public string nsrdj { get; set; }
        public string sfzddl { get; set; }
        public string DJZCLX { get; set; }

        /// <summary>Takes the company's numbers and name from the system info.</summary>
        public void SetCompanyinfoBySysInfo(SystemInfoEntities.SystemInfoEntity sysInfo)
        {
            if (sysInfo == null)
            {
                return;
            }
            cpcode = sysInfo.Cpcode;
            uuid = sysInfo.uuid;
            cpname = sysInfo.Cpname;
            shxy_no = sysInfo.Shxy_no;
            nsrdj = sysInfo.Nsrdj_no;
        }
    }

    /// <summary>Answer of the platform: CODE and MSG.</summary>
    public class ETaxResultEntity
    {
        public string CODE { get; set; }
        public string MSG { get; set; }
    }

    /// <summary>Answer of FK_SEL: state of a feedback request.</summary>
    public class ETaxFkStatuseEntity : ETaxResultEntity
    {
        public string fk_flag { get; set; }
        public string fk_msg { get; set; }
        public string filename { get; set; }
    }

    /// <summary>Answer of FK_DOWN: the feedback file.</summary>
    public class ETaxFkResultEntity : ETaxResultEntity
    {
        public string fileContent { get; set; }
    }

    /// <summary>One declared form (已申报) of ZSSB_LIST / GetTaxData.</summary>
    public class ETaxZSSBResultEntity
    {
        public string zsindNo { get; set; }
        public string sssqQ { get; set; }
    }

    public class ETaxZSSBListResultEntity : ETaxResultEntity
    {
        public List<ETaxZSSBResultEntity> ysbList { get; set; }
    }

    /// <summary>One pre-declaration form (预申报) of YSB_LIST.</summary>
    public class ETaxYsbResultEntity
    {
    }

    public class ETaxYsbListResultEntity : ETaxResultEntity
    {
        public List<ETaxYsbResultEntity> ysbList { get; set; }
    }

    /// <summary>Answer of YSB_RESULT: the declaration's review state.</summary>
    public class ETaxSbResultEntity : ETaxResultEntity
    {
        public string SBZT { get; set; }
        public string SBRESULTMSG { get; set; }
        public string SBJGMS { get; set; }
        public string SBRQ { get; set; }
    }

    /// <summary>One attached document (附列资料) of FLZL_SEL.</summary>
    public class ETaxFlzlInfo
    {
    }

    public class ETaxFlzlQueryResultEntity : ETaxResultEntity
    {
        public List<ETaxFlzlInfo> flzlList { get; set; }
    }
}
