/*
 * Builds the print dialog's flow and its ReportViewer parameters. CheckCheckBoxHaveChecked guards
 * against re-entry with kS5iya1OT5, picks the print type, and checks the inputs XiniEQj5B6 and
 * rMbizRRYSd and whether QcfimmYBgO reports any data before it branches. WaitStart and
 * PrintingFlyPanelIsOpenExec then switch panel flags, build the table list, pause two seconds and
 * call PrintReport. GetReportParameter and List_Parameter read the first row of the first table of
 * a system-info DataSet. GetSbzlDm builds an @-separated code from the same two fields.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using EvmeBex;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using CylaVio;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ReportPrintViewModel : ObservableObject
    {
        #region 方法


        /// <summary>
        /// 设置打印参数
        /// </summary>
        /// <param name="tabName">表名称</param>
        /// <param name="list">打印内容集合</param>
        /// <param name="dsSysInfo">打印系统信息</param>
        /// <returns>打印参数集合</returns>
        public List<ReportParameter> GetReportParameter(string tabName, List<object> list, DataSet dsSysInfo)
        {
            // The first three values come from row 0 of table 0, and the last two from list[0]. So
            // list[0] must be an ObservableCollection of shyd_fk with at least one item, or the
            // cast or the [0] index throws.
            List<ReportParameter> _reportParameter = new List<ReportParameter>
            {
                new ReportParameter("yhlxdh", dsSysInfo.Tables[0].Rows[0]["yhlxdh"].ToString()),
                new ReportParameter("akfhzh", dsSysInfo.Tables[0].Rows[0]["akfhzh"].ToString()),
                new ReportParameter("yhkhhh", dsSysInfo.Tables[0].Rows[0]["yhkhhh"].ToString()),
                new ReportParameter("sjgs", ((ObservableCollection<DetailEntities.SC.shyd_fk>)list[0]).Count.ToString()),
                new ReportParameter("sbym", ((ObservableCollection<DetailEntities.SC.shyd_fk>)list[0])[0].sb_ym),
            };
            // The three extra parameters are added only for the Portal declare system, so reports
            // for other types get just the first five.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Portal)
            {
                string qrcode, jsmode, flglcd;
                qrcode = string.Empty;
                flglcd = string.Empty;
                jsmode = QcfimmYBgO.GetJsMode();
                // Each of "0" to "3" maps to a QR code size, e.g. "2" gives "7". Any other mode
                // leaves qrcode as an empty string, which is still sent.
                switch (jsmode)
                {
                    case "0":
                        qrcode = "15";
                        break;
                    case "1":
                        qrcode = "9.5";
                        break;
                    case "2":
                        qrcode = "7";
                        break;
                    case "3":
                        qrcode = "5";
                        break;
                }
                flglcd = QcfimmYBgO.GetFlglcd();
                // Only a mode of exactly "0" gives "申报表已采集"; every other value, empty included,
                // gives "申报表未采集".
                var dkfs = QcfimmYBgO.GetJlMode() == "0" ? "申报表已采集" : "申报表未采集";
                _reportParameter.Add(new ReportParameter("flglcd", flglcd));
                _reportParameter.Add(new ReportParameter("qrcode", qrcode));//二维码尺寸
                _reportParameter.Add(new ReportParameter("dkfs", dkfs));
            }

            return _reportParameter;
        }

        /// <summary>
        /// 获取申报种类代码
        /// </summary>
        /// <param name="wzlxdm">申报文件类型代码</param>
        /// <returns>申报种类代码</returns>
        private string GetSbzlDm(string wzlxdm)
        {
            // With XiniEQj5B6 = "A" and rMbizRRYSd = "B", the prefix is "0100000012@A@B@". Case
            // "2" then returns "0100000012@A@B@101".
            string[] values = new string[5];
            values[0] = "0100000012@";
            values[1] = XiniEQj5B6;
            values[2] = "@";
            values[3] = rMbizRRYSd;
            values[4] = "@";
            string gamatch = String.Concat(values);
            switch (wzlxdm)
            {
                // Cases "1", "3" and "4" add a suffix only when PrintTypeChecked is "0".
                // Otherwise, and for any code not listed, the bare prefix ending in "@" is
                // returned.
                case "1":
                    if (PrintTypeChecked == "0")
                        gamatch += "100";
                    break;
                case "2":
                    gamatch += "101";
                    break;
                case "3":
                case "4":
                    if (PrintTypeChecked == "0")
                        gamatch += "103";
                    break;
                case "5":
                    // Case "5" replaces the whole value and drops the rMbizRRYSd part, giving
                    // "0100000012@A@" in the example above.
                    gamatch = "0100000012@" + XiniEQj5B6 + "@";
                    break;
                case "6":
                    gamatch += "110";
                    break;
                case "b812":
                    gamatch += "112";
                    break;
                case "b813":
                case "b814":
                    gamatch += "113";
                    break;
            }
            return gamatch;
        }

        public void List_Parameter(List<ReportParameter> _parameterList, DataSet dsSysInfo)
        {
            // Only the table count is checked, so table 0 still needs at least one row. The
            // "yhlxdh" parameter takes its value from the "jlbj" column.
            if (dsSysInfo != null && dsSysInfo.Tables.Count > 0)
            {
                _parameterList.Add(new ReportParameter("yhlxdh", dsSysInfo.Tables[0].Rows[0]["jlbj"].ToString()));
                _parameterList.Add(new ReportParameter("akfhzh", dsSysInfo.Tables[0].Rows[0]["akfhzh"].ToString()));
                var sbkgl = dsSysInfo.Tables[0].Rows[0]["sbkgl"].ToString();
                // A non-empty "sbkgl" value takes the place of "yhkhhh" under the same parameter
                // name.
                if (string.IsNullOrEmpty(sbkgl))
                {
                    _parameterList.Add(new ReportParameter("yhkhhh", dsSysInfo.Tables[0].Rows[0]["yhkhhh"].ToString()));
                }
                else
                {
                    _parameterList.Add(new ReportParameter("yhkhhh", sbkgl));
                }
            }
        }

        #region commandFlyPanelCommand命令方法

        /// <summary>
        /// The sender must be a Window. Setting DialogResult ends a dialog shown modally and makes
        /// it return false.
        /// </summary>
        private static void ClosedPrintFlyPanelIsOpenExec(object sender)
        {
            ((Window)sender).DialogResult = false;
        }
        #endregion


        #region commandWindowLoadedCommand命令方法         

        /// <summary>
        /// 打印前数据校验方法
        /// </summary>
        /// <param name="sender">窗体对象</param>
        private void CheckCheckBoxHaveChecked(Window sender)
        {
            // kS5iya1OT5 blocks re-entry. Each early return below clears it so the check can run
            // again. On the full path it stays set; in this file, PrintingFlyPanelIsOpenExec and
            // TableNoChecked clear it.
            if (kS5iya1OT5)
                return;
            kS5iya1OT5 = true;
            ErrorText = "";
            IsShowErrorText = Visibility.Collapsed;
            if (SelectTag.ToString().Equals("报告表打印方式"))
                PrintTypeChecked = "1";
            else
                PrintTypeChecked = "0";
            // This counts bytes in the system default encoding, not characters. Where a CJK
            // character takes two bytes, three of them give 6 and pass.
            if (Encoding.Default.GetByteCount(XiniEQj5B6) < 6)
            {
                kS5iya1OT5 = false;
                return;
            }
            if (hDjirEYIHP && string.IsNullOrWhiteSpace(rMbizRRYSd))
            {
                kS5iya1OT5 = false;
                return;
            }

            // flag becomes true when the queried counts are below 1, meaning no data. For foreign
            // data with PrintTypeChecked "0", both counts must be below 1.
            bool flag = false;
            if (IsForeign)
            {
                if (PrintTypeChecked == "0")
                {
                    if (QcfimmYBgO.GetZKFFMaxRow(XiniEQj5B6, rMbizRRYSd) < 1 && QcfimmYBgO.GetCountByscztAndsblx(XiniEQj5B6, rMbizRRYSd) < 1)
                        flag = true;
                }
                else if (PrintTypeChecked == "1")
                {
                    flag = QcfimmYBgO.GetPrintMaxRow12(XiniEQj5B6, rMbizRRYSd) < 1;
                }
            }
            else
            {
                flag = QcfimmYBgO.GetKCHSMaxRow(XiniEQj5B6) < 1;
            }
            // When VQXisHR2qe returns true, the check stops and the guard is released.
            if (VQXisHR2qe(flag))
            {
                kS5iya1OT5 = false;
                return;
            }

            if (N4U9ettDWi)
                PvKiTsjm5O();
            else
                YwBiBavCCv();
        }

        private void SetSbpc()
        {
            // A null or blank value leaves Sbpc as it was; "3" becomes "03", and "12" stays "12".
            if (!string.IsNullOrWhiteSpace(rMbizRRYSd))
                Sbpc = rMbizRRYSd.PadLeft(2, '0');
        }
        #endregion

        #region OKCommand编辑方法
        private void WaitStartExec(Window sender)
        {
            // MMsiKbbd8O stops a second start while one is running. WaitStart clears it when it
            // finishes.
            if (MMsiKbbd8O)
                return;
            MMsiKbbd8O = true;
            Task.Factory.StartNew(WaitStart);
        }

        private void WaitStart()
        {
            CheckListFlyPanelIsOpen = false;
            PrintingFlyPanelIsOpen = true;
            Thread.Sleep(2000);
            // First() needs at least one item in lMe9SD3Hrd to have IsChecked set, or it throws.
            PrintList = new ObservableCollection<PrintCollectionEntity>(_allPrintListChecked());
            PrintList.First().nowState = ShowCurrentProgress.Wait;
            // GetPrintTableList runs before PrintReport, which is called only after the progress
            // panel is opened.
            GetPrintTableList();
            PrintingFlyPanelIsOpen = false;
            PrintProgressFlyPanelIsOpen = true;
            PrintReport("");
            MMsiKbbd8O = false;
        }

        private List<PrintCollectionEntity> _allPrintListChecked()
        {
            // This returns a new list, in source order, of the items whose IsChecked is set.
            return lMe9SD3Hrd.Where(c => c.IsChecked).ToList();
        }
        #endregion

        #region BatchPrintCommand方法
        private void PrintingFlyPanelIsOpenExec()
        {
            PrintingFlyPanelIsOpen = true;
            // This runs on the calling thread, so the two-second sleep blocks that thread before
            // printing.
            mU3iGMHDSR(true);
            yFjik6VDxY();
            GetPrintTableList();
            Thread.Sleep(2000);
            PrintingFlyPanelIsOpen = false;
            PrintProgressFlyPanelIsOpen = true;
            PrintReport("");
            kS5iya1OT5 = false;
        }
        #endregion

        #region CheckListOkCommand编辑方法
        private void TableNoChecked()
        {
            // This is the same setup call as in the batch path, but with false. It then reopens
            // the check list with printing disabled.
            mU3iGMHDSR(false);
            yFjik6VDxY();
            PrintingIsEnabled = false;
            CheckListFlyPanelIsOpen = true;
            BorderThicknessVisibility = Visibility.Collapsed;
            kS5iya1OT5 = false;
        }
        #endregion

        #region 长度筛选
        private static bool IsOverLength(object data)
        {
            // Length is read directly, so a null "bzlx" throws. Exactly 20 characters gives false
            // and 21 gives true.
            return ((DataRow)data).Field<string>("bzlx").Length > 20;
        }
        #endregion
        #endregion
    }
}
