// Node paths of the option file that the backup screen (DataBackUpViewModel) reads through
// OptionXmlCommon.GetNodeValue and writes through OptionXMLManager.SaveXmlElementValue (both take an
// XPath from the document, GlobalData/<name>). Declared nowhere else; the names are the constants'.
namespace GardeDex.Model
{
    public static class OptionXmlSystemSetting
    {
        /// <summary>The folder the user last chose for a local backup.</summary>
        public const string LOCALIZATION_SELECT_PATH_NODE_NAME = "GlobalData/LocalizationSelectPath";
        /// <summary>The folder of the last local backup (where a restore starts).</summary>
        public const string HOME_PATH_NODE_NAME = "GlobalData/HomePath";
    }
}
