/*
 * Fills the feedback view's display lists. One routine stores the enterprise code and page text,
 * reads counts and sums from feedBackClassLibrary and appends four summary rows to ListShowHZ.
 * Another appends one aligned row to FkDataTableText for each accepted Declare, and a static
 * helper shows text in an OK-only report box.
 */
using System.Text;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ZaltaVik.Model;
using MahApps.Metro.Controls;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// 设置企业代码与申报页面并汇总总数
        /// </summary>
        /// <param name="qyhgCode">企业代码</param>
        /// <param name="sbym">申报页面</param>
        private void ShowFeedBackSummary(string qyhgCode, string sbym)
        {
            QyhgCodeText = qyhgCode;         //企业代码
            SbymText = sbym;
            int sycount = feedBackClassLibrary.TsCount("当前已核销排除的条数");
            int dqcount = feedBackClassLibrary.TsCount("当前记录条数");
            // Counts arrive as ints and sums as decimals, and all are formatted with "0.##":
            // 12.345m shows as "12.35", 12m as "12".
            decimal dqbaoshiheji = feedBackClassLibrary.SelectAllRAT_matData();
            decimal baoshiheji = feedBackClassLibrary.SelectByts_AmtData();
            //总数汇总
            ListShowHZ.Add(new CertificationFeedBackDataColumn { Name = "当前总记录数：", Num = string.Format("{0:0.##}", dqbaoshiheji) });
            ListShowHZ.Add(new CertificationFeedBackDataColumn { Name = "当前已核销排除的条数：", Num = string.Format("{0:0.##}", sycount) });
            ListShowHZ.Add(new CertificationFeedBackDataColumn { Name = "当前记录条数：", Num = string.Format("{0:0.##}", dqcount) });
            // Rows are appended without clearing, so every call adds four more.
            ListShowHZ.Add(new CertificationFeedBackDataColumn { Name = "报送总数：", Num = string.Format("{0:0.##}", baoshiheji) });
        }

        /// <summary>
        /// 显示提示信息
        /// </summary>
        /// <param name="message">提示内容</param>
        private static void ShowFeedBackMessage(StringBuilder message)
        {
            // Passing null gives the message box no owner window.
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, message.ToString(), ETRIMP_MessageBoxCaption.Report, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
        }

        /// <summary>
        /// 查看反馈报文查看窗口
        /// </summary>
        /// <param name="declare">反馈报文封装对象</param>
        internal void ShowCertificationFeedBackText(Declare declare)
        {
            // Both branches add the same row, so every Declare is listed except the three excluded
            // names.
            if (declare.DbfName == "FedMsg")//报文类别为反馈报文
            {
                // Full-width spaces pad the name to 12 characters so Chinese labels line up. The
                // count is right-aligned to 6 characters, so 42 becomes "    42".
                FkDataTableText.Add(new CertificationFeedBackEnties { TabMeanText = declare.TabMean.PadRight(12, '　'), CountText = declare.Num.ToString().PadLeft(6, ' ') + "条报文已发送至海关", });
            }
            else if (declare.DbfName != "FNDSUMIniMsg" && declare.DbfName != "ExcludedMsg1" && declare.DbfName != "ExcludedMsg2")
            {
                FkDataTableText.Add(new CertificationFeedBackEnties { TabMeanText = declare.TabMean.PadRight(12, '　'), CountText = declare.Num.ToString().PadLeft(6, ' ') + "条报文已发送至海关", });
            }
        }
    }
}
