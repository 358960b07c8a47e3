/*
 * Builds the export dialog and writes one Excel report per selected record. CommonExport refreshes
 * the selection, reads column titles from EntityAttribute, builds an empty table schema from
 * DeclarationColumns, and, for the "DH" tag, passes the selection and schema to the dialog's view
 * model before showing it modally. CreateExcelFile picks its kp_tzd records by SelectTag and loads
 * the related kp_tzd_glxx and ghs rows once for all ids. It then calls CreateInvoiceNotificationHZ
 * for each record, which renders a local report and saves it as savePath\kp_tzd_no.xls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeldaLix;
using ETRIMP_Common;
using System.Data;
using Microsoft.Reporting.WinForms;
using System.Windows;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Entities;
using Entities.WM.RiskControlEntities;
using CylaVio;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Win32;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZQueryViewModel : ElraDor.Helper.ObservableObject
    {
        #region 导出
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void CommonExport(Object thisWindow)
        {
            // Runs before SelectedDC is read below, so the dialog gets the selection as refreshed
            // here.
            SelectedCustomsCollection();

            Dictionary<string, string> dicColumns = new Dictionary<string, string>();

            if (EntityAttribute != null)
            {
                // Entries that carry an "Ignore" or a "Primary" key are skipped, and each
                // remaining entry maps its Column value to its Title.
                foreach (var item in EntityAttribute.Values.Where(m => !m.Any(n => n.Key.Equals("Ignore"))).Where(m => !m.Any(n => n.Key.Equals("Primary"))))
                {
                    dicColumns.Add(item["Column"].ToString(), item["Title"].ToString());
                }
            }

            WPF_Export wpfDataExport = new WPF_Export();
            wpfDataExport.Owner = thisWindow as Window;
            DataTable selectTable = new DataTable();
            foreach (var item in DeclarationColumns)
            {
                // These three keys are left out of the schema. Every other DeclarationColumns
                // entry becomes a column named by its key and captioned by its value. The table
                // holds only columns, no rows.
                if (item.Key.Equals("FileFlag") || item.Key.Equals("FilePath") || item.Key.Equals("DocumentNO"))
                {
                    continue;
                }
                else
                {
                    selectTable.Columns.Add(new DataColumn() { ColumnName = item.Key, Caption = item.Value });
                }
            }

            // Only the "DH" tag fills the dialog's view model. For any other tag the dialog opens
            // without the selection or schema.
            if (SelectTag.ToString().Equals("DH"))
            {
                ExportViewModel expModel = wpfDataExport.viewModel;
                expModel.TheCurrentEntityType = TheCurrentEntityType.供货商信息;
                expModel.GhsCollection = new ObservableCollection<ParentClass>(SelectedDC.Values.ToList());
                // For example, three selected entries give "Selected: 3".
                expModel.SelectedCountText = "Selected: " + SelectedDC.Count;
                expModel.SelectTable = selectTable;
                expModel.ExportWindow = wpfDataExport;
                expModel.EntityXml = EntityAttribute;
            }

            // Blocks until the dialog closes. The owner set above is null when thisWindow is not a
            // Window.
            wpfDataExport.ShowDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void AddVisibleColumn(DataTable dt, string keyName, string caption = null)
        {
            if (caption is null)
            {
                // With no caption given, the Title entry stored under keyName in EntityAttribute
                // is used.
                caption = EntityAttribute[keyName]["Title"];
            }

            dt.Columns.Add(new DataColumn() { ColumnName = keyName, Caption = caption });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void DataExport(WPF_Export wpfDataExport, DataTable selectTable)
        {
            return;
        }
        #endregion

        #region 创建excel文件
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CreateExcelFile(string savePath)
        {
            string filePath;
            bool result = true;
            try
            {
                // "HW" casts every SelectedDC value to kp_tzd, and a failed cast lands in the
                // catch below. Any other tag uses SelectedyscDC.
                List<kp_tzd> tzdList = SelectTag.ToString().Equals("HW") ? SelectedDC.Values.Select(m => (kp_tzd)m).ToList() : SelectedyscDC.Values.ToList();

                List<string> kp_tzd_ids = tzdList.Select(m => m.kp_tzd_id).ToList();

                // Related rows for all ids are fetched once here and filtered per record inside
                // CreateInvoiceNotificationHZ.
                IList<kp_tzd_glxx> tzd_glxx = _bizDataLogic.QueryDataByWhereIn<kp_tzd_glxx>("kp_tzd_id", "kp_tzd_id", kp_tzd_ids);
                IList<ghs> ghses = _bizDataLogic.QueryGhsDataByTzdIdList<ghs>(kp_tzd_ids);
                foreach (kp_tzd item in tzdList)
                {
                    filePath = CreateInvoiceNotificationHZ(savePath, item, tzd_glxx, ghses);
                    // A null path stops the loop and makes the result false. Files written for
                    // earlier records stay on disk.
                    if (filePath == null)
                    {
                        result = false;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception is reported only as false.
                result = false;
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CreateInvoiceNotificationHZ(string savePath, kp_tzd item, IList<kp_tzd_glxx> itemglxxList, IList<ghs> ghsList)
        {
            List<object> value = new List<object>();
            List<string> datasetNames = new List<string>();
            // value and datasetNames are parallel lists. Index 0 is the single record, named
            // "tzd", and index 1 is its glxx rows, named "tzd_glxx", so the order of adds must
            // match.
            value.Add(new List<kp_tzd>()
            {
                item
            });

            var glxxList = itemglxxList.Where(i => i.kp_tzd_id.Equals(item.kp_tzd_id)).ToList();

            value.Add(glxxList);
            datasetNames.Add("tzd");
            datasetNames.Add("tzd_glxx");
            // Takes the first ghs whose qdf_id matches. If none matches, the contact, account and
            // nsrdj_no parameters stay empty.
            var ghs = ghsList.Where(i => i.qdf_id.Equals(item.qdf_id)).FirstOrDefault();
            string jsr_lxdh = string.Empty;
            string jsr_yhzh = string.Empty;
            string result = string.Empty;

            if (ghs != null)
            {
                // lxdh is preferred and frlxfs is the fallback. If both are empty, jsr_lxdh stays
                // empty even when zcdz is set.
                if (!string.IsNullOrEmpty(ghs.lxdh))
                {
                    jsr_lxdh = ghs.zcdz + " " + ghs.lxdh;
                }
                else if (!string.IsNullOrEmpty(ghs.frlxfs))
                {
                    jsr_lxdh = ghs.zcdz + " " + ghs.frlxfs;
                }

                jsr_yhzh = ghs.khh + " " + ghs.acc_no;
            }

            // totalsum is the kp_cost sum converted to double and passed to
            // ChineseNum.GetUpperMoney. deadline is today plus KpRevortDeadLine days, so a value
            // of 15 gives a date fifteen days ahead.
            ReportParameter[] prm = {
                    new ReportParameter("totalsum", ChineseNum.GetUpperMoney((double)glxxList.Sum(it=>it.kp_cost))),
                    new ReportParameter("jsr_lxdh",jsr_lxdh),
                    new ReportParameter("jsr_yhkh",jsr_yhzh),
                    new ReportParameter("note",item.note),
                    new ReportParameter("nsrdj_no",ghs != null ? ghs.nsrdj_no : string.Empty),
                    new ReportParameter("deadline", DateTime.Now.AddDays(GlobalSystemParam.KpRevortDeadLine).ToString("yyyy-MM-dd"))
                    };
            LocalReport report = HzReportHelper.GetReportObj("pakh.hz", value, datasetNames, prm, GlobalSystemParam.CurrentSBVersionType.ToString(), null);
            result = HzReportHelper.ToExcel(report, savePath + "\\" + item.kp_tzd_no + ".xls", "Tzsd");
            return result;
        }
        #endregion
    }
}
