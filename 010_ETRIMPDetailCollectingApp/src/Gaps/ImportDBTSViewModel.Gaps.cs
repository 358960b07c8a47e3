// What the DBTS sheet import (ImportDBTSViewModel, which the import window's worker, ImportViewModel.ImportWorker,
// hands the form "DBTS涉案物品处理情况登记表") is called by and names, and no file declares.
using System.ComponentModel;
using System.Data;
using System.Text;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportDBTSViewModel
    {
        /// <summary>the import of the sheet (its worker body, bgMeet_DoWork)</summary>
        public void ImportDBTSData(DataSet ds, StringBuilder strError, BackgroundWorker backGroundWorker)
        {
            bgMeet_DoWork(ds, strError, backGroundWorker);
        }
    }
}

namespace ETRIMP_DetailCollectingApp
{
    public partial class DetailCollecting
    {
        /// <summary>
        /// The DBTS import's message texts (DetailCollecting.ResourcesUI.UIText): their resource table stands nowhere, so, as
        /// the hidden-string lookups, it holds no strings: each is string.Empty
        /// </summary>
        internal static class ResourcesUI
        {
            internal static class UIText
            {
                internal static readonly string UIText_1040 = string.Empty, UIText_1046 = string.Empty, UIText_1047 = string.Empty,
                    UIText_1048 = string.Empty, UIText_1049 = string.Empty, UIText_1050 = string.Empty, UIText_1051 = string.Empty,
                    UIText_1055 = string.Empty, UIText_1057 = string.Empty, UIText_1058 = string.Empty, UIText_1059 = string.Empty,
                    UIText_1063 = string.Empty, UIText_1064 = string.Empty, UIText_1065 = string.Empty, UIText_1066 = string.Empty,
                    UIText_1067 = string.Empty;
            }
        }
    }
}
