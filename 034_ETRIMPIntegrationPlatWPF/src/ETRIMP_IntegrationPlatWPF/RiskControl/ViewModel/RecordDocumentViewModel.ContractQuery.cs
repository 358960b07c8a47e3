/*
 * Picks the attachment download type and file name for the current menu tag, runs a background
 * query of record documents for the agreement number in Xy_no, and sends RefreshUI to that query
 * for one menu tag only. MenuTag, Xy_no, FjMessList, DownloadFjType and FjName are shared with the
 * rest of the partial class.
 */
using DradaZo;
using MahApps.Metro.Controls;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 记录单证书数据总览视图模型
    /// </summary>
    public partial class RecordDocumentViewModel : RCBaseViewModel
    {
        #region Method

        /// <summary>
        /// 设置查询附件参数
        /// </summary>
        protected override void SetFjDownloadParam()
        {
            // Each known MenuTag sets both DownloadFjType and FjName; an unknown tag leaves both
            // values as they were.
            if (MenuTag == "ZRK")
            {
                DownloadFjType = FjType.FJMR17;
                // The name joins a label, today's date as yyyyMMdd and the current user name with
                // underscores.
                FjName = $"入库单登记证书附件_{DateTime.Today.ToString("yyyyMMdd")}_{ET.LogicClass.EntityData.UserName}";
            }
            else if (MenuTag == "WXFWD")
            {
                DownloadFjType = FjType.FJMR18;
                FjName = $"维修服务单登记证书附件_{DateTime.Today.ToString("yyyyMMdd")}_{ET.LogicClass.EntityData.UserName}";
            }
            else if (MenuTag == "GJBG")
            {
                DownloadFjType = FjType.FJMR19;
                FjName = $"高价报关单登记证书附件_{DateTime.Today.ToString("yyyyMMdd")}_{ET.LogicClass.EntityData.UserName}";
            }
            else if (MenuTag == "CPR")
            {
                DownloadFjType = FjType.FJMR20;
                FjName = $"进出口危险品登记证书附件_{DateTime.Today.ToString("yyyyMMdd")}_{ET.LogicClass.EntityData.UserName}";
            }
            else if (MenuTag == "HDYW")
            {
                DownloadFjType = FjType.FJMR21;
                FjName = $"核对原文登记证书附件_{DateTime.Today.ToString("yyyyMMdd")}_{ET.LogicClass.EntityData.UserName}";
            }
            else if (MenuTag == "FZTC")
            {
                DownloadFjType = FjType.FJMR10;
                FjName = $"返回通知单登记证书附件_{DateTime.Today.ToString("yyyyMMdd")}_{ET.LogicClass.EntityData.UserName}";
            }
            else if (MenuTag == "CFTP")
            {
                DownloadFjType = FjType.FJMR11;
                FjName = $"催办函_{DateTime.Today.ToString("yyyyMMdd")}_{ET.LogicClass.EntityData.UserName}";
            }
            else if (MenuTag == "LXD")
            {
                DownloadFjType = FjType.FJMR12;
                FjName = $"联系单登记证书附件_{DateTime.Today.ToString("yyyyMMdd")}_{ET.LogicClass.EntityData.UserName}";
            }
            else if (MenuTag == "ZJD")
            {
                DownloadFjType = FjType.FJMR9;
                FjName = $"质检复函登记证书附件_{DateTime.Today.ToString("yyyyMMdd")}_{ET.LogicClass.EntityData.UserName}";
            }
            else if (MenuTag == "SQTZ")
            {
                DownloadFjType = FjType.FJMR33;
                FjName = $"申请通知书登记证书附件_{DateTime.Today.ToString("yyyyMMdd")}_{ET.LogicClass.EntityData.UserName}";
            }
            else if (MenuTag == "FTGL")
            {
                DownloadFjType = FjType.FJMR34;
                FjName = $"复函确认函登记证书附件_{DateTime.Today.ToString("yyyyMMdd")}_{ET.LogicClass.EntityData.UserName}";
            }
            else if (MenuTag == "RELATED")
            {
                DownloadFjType = FjType.FJMR11;
                FjName = $"关联文松登记证书附件_{DateTime.Today.ToString("yyyyMMdd")}_{ET.LogicClass.EntityData.UserName}";
            }
        }

        /// <summary>
        /// 查询协议卡号相关单证书数据
        /// </summary>
        public void QueryXmhtData()
        {
            // The query runs inside a lambda so it can be handed to a task and keep the calling
            // thread free.
            Action queryAction = () =>
            {
                // FjMessList is assigned on the background thread once QueryRecordDocument
                // returns, using the current system number, company number and Xy_no.
                FjMessList = BLLFactory<RiskGL>.Instance.QueryRecordDocument(ET.LogicClass.EntityData.SystemNum, ET.LogicClass.EntityData.CompanyNum, Xy_no, 1);
            };
            // The task is started and not awaited, so this method returns before the results
            // arrive.
            Task.Factory.StartNew(queryAction);
        }

        /// <summary>
        /// Wraps Xy_no in single quotes, so "A1" becomes "'A1'"; a null or empty Xy_no gives an
        /// empty string.
        /// </summary>
        private string SplitXyno()
        {
            StringBuilder sba = new StringBuilder();
            if (!string.IsNullOrEmpty(Xy_no))
            {
                sba.Append("'" + Xy_no + "'");
            }
            return sba.ToString();
        }

        public override void RefreshUI()
        {
            // Only the DZSJZLZ menu reloads through the agreement-number query; every other tag
            // uses the base refresh.
            if (MenuTag == "DZSJZLZ")
            {
                QueryXmhtData();
            }
            else
            {
                base.RefreshUI();
            }
        }

        #endregion
    }
}
