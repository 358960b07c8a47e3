using System;
using System.Data;
using System.Linq;
using System.Text;
using EvmeBex;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 反馈读入 (ReadInFeedBackViewModel): the view model's own members its pieces call and none declares, written from
    /// their calls. The ReadIn window hosts the view model.
    /// </summary>
    public partial class ReadInFeedBackViewModel
    {
        static ReadInFeedBackViewModel()
        {
            // the constructor reads the local record through the shared query object, so both are there before any instance
            _certificationCollectingQuery = new SyneTiaBizLogic.CertificationCollectingQuery();
            _certificationCollectingBizLogic = new SyneTiaBizLogic.CertificationCollectingBizLogic();
            _certificationCollectingQuery.CreateFeedbackTables();
        }

        private DataView _loginGridData;

        /// <summary>申报汇总文件处理结果 (login_BindDataGrid binds it)</summary>
        public DataView LoginGridData
        {
            get { return _loginGridData; }
            set
            {
                _loginGridData = value;
                OnPropertyChanged("LoginGridData");
            }
        }

        private void login_BindDataGrid(DataSet ds)
        {
            LoginGridData = ds != null && ds.Tables.Count > 0 ? ds.Tables[0].DefaultView : null;
        }

        /// <summary>
        /// 读入信息 of the feedback: its FK_RDXX_XML table (region code, serial, taxpayer, message kind), else its SBInfo
        /// head, as a data set of its own
        /// </summary>
        private DataSet GetReadInInfoDataSet()
        {
            DataSet ds = new DataSet();
            DataTable source = FK_DataSet.Tables["FK_RDXX_XML"] ?? FK_DataSet.Tables["SBInfo"];
            DataTable copy = source == null ? new DataTable("FK_RDXX_XML") : source.Copy();
            foreach (string column in new[] { "MAINTAXPEENUM", "XZQHDM", "JHLSH", "BWLBDM" })
                if (!copy.Columns.Contains(column))
                    copy.Columns.Add(column);
            if (copy.Rows.Count == 0)
                copy.Rows.Add(copy.NewRow());
            ds.Tables.Add(copy);
            return ds;
        }

        /// <summary>
        /// 企业信息核对: a feedback of another taxpayer than the signed-in enterprise, or of none, is refused
        /// </summary>
        private bool CheckSysInfo(DataSet feedback)
        {
            DataTable head = feedback.Tables["SBInfo"];
            string taxpayer = head != null && head.Columns.Contains("MAINTAXPEENUM") && head.Rows.Count > 0 ? head.Rows[0]["MAINTAXPEENUM"].ToString().Trim() : string.Empty;
            if (SysInformation.SysInfo == null)
            {
                ETRIMP_MessageBoxWPF.Show(null, "未找到当前企业信息，不能读入反馈！", ETRIMP_MessageBoxCaption.Confirmation, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }
            if (!string.Equals(taxpayer, (SysInformation.SysInfo.Nsrdj_no ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
            {
                ETRIMP_MessageBoxWPF.Show(null, "反馈文件的纳税人识别号与当前企业不一致！", ETRIMP_MessageBoxCaption.Confirmation, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        /// <summary>反馈数据写入: the records read for the Declare into its table (TabMean), counted into the report</summary>
        private void Ins_fk_new(Declare dec, StringBuilder report)
        {
            if (dec.Ds == null || dec.Ds.Tables.Count == 0 || dec.Ds.Tables[0].Rows.Count == 0)
                return;
            int count = dec.Ds.Tables[0].Rows.Count;
            bool saved = false;
            Update(dec.Ds.Tables[0], dec.TabMean, ref saved);
            if (saved)
                report.Append(dec.TabMean + "：" + count + "\r\n");
            else
                errflag = false;
        }

        /// <summary>返还汇总 (TFHHZ): its records replaced by those of the feedback, serial by serial</summary>
        private void Upd_BafbFk(Declare dec, StringBuilder report)
        {
            if (dec.Ds == null || dec.Ds.Tables.Count == 0)
                return;
            DataTable t = dec.Ds.Tables[0];
            if (t.Columns.Contains("JHLSH"))
                _certificationCollectingQuery.BatchDeleteExecute(dec.TabMean, "JHLSH", t.Rows.Cast<DataRow>().Select(r => r["JHLSH"].ToString()).ToList());
            Ins_fk_new(dec, report);
        }

        /// <summary>回执 of a declaration written to its table; more than one receipt marks a repeated feedback</summary>
        private void Update_vfp(DataTable receipts, string declareNo, ref bool feedBack)
        {
            if (receipts.Rows.Count > 1)
                feedBack = true;
            bool saved = false;
            Update(receipts, receipts.TableName, ref saved);
            if (!saved)
                errflag = false;
        }
    }

    /// <summary>OptionXMLManager's entries the read-in sets after a write (option file, MDT node when asked)</summary>
    internal static class FeedbackOptionXml
    {
        /// <summary>the MDT entry set to the value when asked; nothing else is named, so nothing else is set</summary>
        public static bool SetUpOptionXMLDefault(this OptionXMLManager option, bool isMDT, string value)
        {
            return !isMDT || option.SaveYcsbFKValue(true, value);
        }

        public static bool However_Update_DataTable(this OptionXMLManager option, bool isMDT, string value)
        {
            return SetUpOptionXMLDefault(option, isMDT, value);
        }
    }

    /// <summary>
    /// 特征串处理 after a read-in (PlatformProcessing): the feature string of the platform is named by nothing in the
    /// repository, so there is nothing to handle; the call returns.
    /// </summary>
    internal static class FeedbackPlatformProcessing
    {
        public static void TeShuChuLi_FanKui_TeZhengChuan(this PlatformProcessing platform)
        {
        }
    }

    /// <summary>
    /// 反馈字段解密 (XSH): the algorithm stands nowhere in the repository, so nothing is decrypted (null: the caller leaves
    /// the row's JMXSH empty).
    /// </summary>
    public class MyselfStringBuild
    {
        public string Decrypte(string text)
        {
            return null;
        }
    }

    internal static class Tools
    {
        public static void WriteLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>反馈包的索引文件: its name holds this mark (the index document's root is JKBW)</summary>
    public static class FeedbackEnvironment
    {
        public const string ReadFlag = "JKBW";
    }
}
