// Members of the feedback read-in pieces (the WinYZQFKViewModel pieces) that are used there and declared nowhere,
// written from their uses: the logic fields (037 BizLogic, the fuller twin of 042 FeedBackClassLibrary: Get_Count_Ym,
// Get_all_ds_by_ym, Upd_lj_tshz_fbfk, ChangeColumnName ...; 011 IntelligentBussinessInformationCheckScore: Sel_DataSet, Upd_fk_path,
// ReadSystemMessageData, Get_Sql_Query, Upd_lj ...), the state of one read (.FeedbackRead FK_NewRead) and its messages.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ZaltaVik.Model;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel
    {
        private readonly TalviFen.BizLogic bizLogic = new TalviFen.BizLogic();
        private readonly DradaZo.IntelligentBussinessInformationCheckScore Fwgz7ue05 = new DradaZo.IntelligentBussinessInformationCheckScore();
        private readonly DradaZo.IntelligentBussinessInformationCheckScore fkLogic = new DradaZo.IntelligentBussinessInformationCheckScore();
        /// <summary>the feedback summary's counts and totals (037 BizLogic: TsCount, SelectAllRAT_matData, SelectByts_AmtData)</summary>
        private readonly TalviFen.BizLogic feedBackClassLibrary = new TalviFen.BizLogic();

        // one read (.FeedbackRead FK_NewRead): the tables read, the feedback data set, the header values
        private Dictionary<string, Declare> declareDict = new Dictionary<string, Declare>();
        private DataSet fkDataSet = new DataSet();
        private object[] scReadArgs;
        private object[] readArgs;
        private string declarationType = string.Empty;
        private string declarantNo = string.Empty;
        private string customsCode = string.Empty;
        private string bookingNo = string.Empty;
        private string zoneType = string.Empty;
        private string modifyFlag = string.Empty;
        private decimal relatedDeclNo;
        private string xgGldYunnan = string.Empty;
        private string xgGldFace = string.Empty;
        private bool isDecryptMode;
        private bool isCanceled;
        private bool isFeedbackShowing;
        /// <summary>"SC"/"WM"/"_D_FJ": the kind of the feedback being read</summary>
        private string FaSdHecSpK = string.Empty;
        /// <summary>the system notices read with the feedback (刷新系统消息授权)</summary>
        private DataSet systemMessageData;

        private void ApplySystemMessage(DataSet ds)
        {
            systemMessageData = ds;
        }

        private static void ShowMessage(string text)
        {
            ETRIMP_MessageBoxWPF.Show(null, text, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
        }

        private void ShowFeedbackFileMissing() { ShowMessage("反馈文件不存在！"); }
        private void ShowFeedbackDataEmpty() { ShowMessage("反馈文件中没有数据！"); }
        private void ShowZoneTypeMissing() { ShowMessage("反馈文件中没有综保区类型！"); }
        private void ShowZoneTypeUnsupported() { ShowMessage("反馈文件的综保区类型不符！"); }
        private void ShowReadFailed() { ShowMessage("读取数据出错！"); }
        private void ShowNoFeedbackData() { ShowMessage("没有可更新的反馈数据！"); }
        private void ShowDecryptNoData() { ShowMessage("解密数据没有可更新的数据！"); }

        /// <summary>asks whether the feedback of the zone type read is to be loaded</summary>
        private bool ConfirmFeedbackType()
        {
            return ETRIMP_MessageBoxWPF.Show(null, "是否读入该反馈数据？", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.YesNo) == true;
        }

        /// <summary>the tables the read updated, with their row counts, in the window's summary list</summary>
        private void ShowFeedbackResult()
        {
            List<Declare> updated = declareDict.Values.Where(d => d.Num != 0).ToList();
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                ListShowHZ.Clear();
                foreach (Declare d in updated)
                    ListShowHZ.Add(new CertificationFeedBackDataColumn { Name = d.TabMean, Num = d.Num < 0 ? string.Empty : d.Num.ToString() });
                WzskfDataVisibility = System.Windows.Visibility.Visible;
            }));
        }
    }
}
