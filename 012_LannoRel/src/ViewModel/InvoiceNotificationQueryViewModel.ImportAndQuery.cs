/*
 * Builds customs-declaration notices and refreshes the invoice notification list. GetBgd_NoSumQnt
 * first calls SelectedCustomsCollection and then reads SelectedDC. From each ckbgd entry it adds a
 * row to KpTadData and a package total per exinp_code to Bgd_noSumQnt. It requires every entry to
 * share one bgd_no, then queries suppliers with SQL built from the collected bgd_no and xydef1
 * values and preselects one of them. Import opens a modal import window and requeries on success.
 * ResetAndQuery and QueryInvoice reset conditions or list items before calling QueryData.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using SeldaLix;
using LannoRel.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using ETRIMP_Common;
using System.Data;
using System.Data.SqlClient;
using ElraDor.WPFControl;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls;
using SolriRix;
using EvmeBex;
using Entities;
using Entities.WM.RiskControlEntities;


namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationQueryViewModel : ObservableObject
    {
        #region Create KPTZD命令

        /// <summary>
        /// 建议书数量统计
        /// 
        /// </summary>
        private void GetBgd_NoSumQnt()
        {
            // Any exception, including one from the supplier query, is caught below and shown with
            // its full text instead of being thrown on.
            try
            {
                // SelectedDC is checked only after this call; a null or empty selection stops with
                // an information message.
                SelectedCustomsCollection();
                if (this.SelectedDC == null || this.SelectedDC.Count() == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请先勾选确定单证，再制作通知单", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.ConfimationWord,
                      ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Information,
                      ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                // Rows from an earlier call are dropped, and the two lists below hold each
                // distinct value once.
                KpTadData.Clear();
                List<string> KpTadCode = new List<string>();
                List<string> KpTgsnsrsbh = new List<string>();
                //纯KP非履约GSD的估算分润
                StringBuilder bgdnoKPwhere = new StringBuilder();
                //履约GSD的估算分润
                StringBuilder bgdyesKPwhere = new StringBuilder();
                // A new dictionary is made on every call, so totals start from zero each time.
                Bgd_noSumQnt = new Dictionary<string, decimal>();
                foreach (var item in SelectedDC)
                {
                    // Entries whose value is not a ckbgd add no row, no total and no filter value.
                    if (!(item.Value is ckbgd))
                    {
                        continue;
                    }
                    kp_tzd_glxx model = new kp_tzd_glxx();

                    #region --

                    // Each distinct bgd_no is appended once, quoted and followed by a comma. For
                    // example, A1 then A1 then B2 gives 'A1','B2', in the builder.
                    if (!KpTadCode.Contains((item.Value as ckbgd).bgd_no))
                    {
                        KpTadCode.Add((item.Value as ckbgd).bgd_no);
                        bgdnoKPwhere.Append(string.Format("'{0}',", EscapeSqlText((item.Value as ckbgd).bgd_no)));
                    }

                    #endregion

                    #region --

                    // xydef1 values are gathered the same way but independently, so lines with one
                    // bgd_no can still contribute several xydef1 values.
                    if (!KpTgsnsrsbh.Contains((item.Value as ckbgd).xydef1))
                    {
                        KpTgsnsrsbh.Add((item.Value as ckbgd).xydef1);
                        bgdyesKPwhere.Append(string.Format("'{0}',", EscapeSqlText((item.Value as ckbgd).xydef1)));
                    }

                    #endregion

                    model.Fcurrency_amount_invoice = (item.Value as ckbgd).currency_price_confirm;
                    model.Fnet_value_export_head = (item.Value as ckbgd).fnet_value_cn;
                    model.Ffinal_destination_country = (item.Value as ckbgd).fdestination_code;
                    model.Fpackage_kind = (item.Value as ckbgd).packages_type;
                    model.Fgoods_packages_qnt = (item.Value as ckbgd).packages;
                    model.Fnet_weight_qnt = (item.Value as ckbgd).net_wt;
                    model.Ffactor = (item.Value as ckbgd).factor;
                    model.Fgross_weight = (item.Value as ckbgd).total_wt;
                    model.Fbgd_no = (item.Value as ckbgd).bgd_no;
                    model.Fbgd_id = (item.Value as ckbgd).exinp_code;
                    this.KpTadData.Add(model);
                    // Keyed by exinp_code; lines sharing an exinp_code are summed under one key.
                    Bgd_noSumQnt[model.Fbgd_id] = (Bgd_noSumQnt.ContainsKey(model.Fbgd_id) ? Bgd_noSumQnt[model.Fbgd_id] : 0m) + Convert.ToDecimal(model.Fgoods_packages_qnt);
                }
                // More than one distinct bgd_no means the selection spans several declarations, so
                // the rows are cleared and nothing is built.
                if (KpTadCode.Count > 1)
                {
                    KpTadData.Clear();
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "导出整单不正确，不能生成通知单", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.ConfimationWord,
                     ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Error,
                    ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // The trailing comma is cut from each builder before both lists fill
                // CreateInvoiceSelectGhsSql. If no entry was a ckbgd, both builders are empty, and
                // Remove(-1, 1) throws into the catch below.
                noticeBuyers = new ObservableCollection<Kp_Tzd_Ghs>(_bizDataLogic.QueryData<Kp_Tzd_Ghs>(string.Empty
                   , string.Format(CommonSqls.CreateInvoiceSelectGhsSql, bgdnoKPwhere.Remove(bgdnoKPwhere.Length - 1, 1).ToString(), bgdyesKPwhere.Remove(bgdyesKPwhere.Length - 1, 1).ToString())));
                if (noticeBuyers != null && noticeBuyers.Count() > 0)
                {
                    // The bottom list keeps every supplier except "空白", including those with an
                    // empty nsrmc.
                    this.BottomCollectionGxht = new ObservableCollection<Kp_Tzd_Ghs>(noticeBuyers.Where(b => b.nsrmc != "空白").ToList<Kp_Tzd_Ghs>());
                    // Preselection order: first the first supplier whose nsrmc is neither "自定义",
                    // "空白" nor empty. Failing that, the first one that is neither "空白" nor empty. If
                    // neither exists, the bottom list is emptied so nothing can be chosen.
                    if (noticeBuyers.Count(b => b.nsrmc != "自定义" && b.nsrmc != "空白" && !string.IsNullOrEmpty(b.nsrmc)) > 0)
                    {
                        var infoa = new { nsrmc = noticeBuyers.Where(b => b.nsrmc != "自定义" && b.nsrmc != "空白" && !string.IsNullOrEmpty(b.nsrmc)).First().nsrmc };
                        // The lookup by name in BottomCollectionGxht always finds a match, because
                        // the chosen name is not "空白" and so was kept in that list.
                        this.BottomCollectionSelectedItemGhs = this.BottomCollectionGxht.Where(b => b.nsrmc == infoa.nsrmc).First();
                    }
                    else if (noticeBuyers.Count(b => b.nsrmc != "空白" && !string.IsNullOrEmpty(b.nsrmc)) > 0)
                    {
                        var info = new { nsrmc = noticeBuyers.Where(b => b.nsrmc != "空白" && !string.IsNullOrEmpty(b.nsrmc)).First().nsrmc };
                        this.BottomCollectionSelectedItemGhs = this.BottomCollectionGxht.Where(b => b.nsrmc == info.nsrmc).First();
                    }
                    else if (noticeBuyers.Count(b => b.nsrmc != "空白" && !string.IsNullOrEmpty(b.nsrmc)) <= 0)
                    {
                        this.BottomCollectionGxht.Clear();
                    }
                }
                else
                {
                    // An empty supplier result stops with an error, and no selection is made.
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "未维护租户代码表无法生成！", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.ConfimationWord,
                   ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Error,
                  ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                    return;
                }
            }
            catch (Exception ex)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, ex.ToString(), ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.ReportErrorWord,
                   ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Warning,
                  ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
            }
        }

        #endregion
        #region 导入
        private void Import()
        {
            // The owner is the first active application window, or null if none is active.
            WPF_Import WindowImport = new WPF_Import();
            WindowImport.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive);
            ((ImportViewModel)WindowImport.DataContext)._theCurrentEntityType = this.TheCurrentEntityType;
            ((ImportViewModel)WindowImport.DataContext)._condition.Add("true", "true");
            ((ImportViewModel)WindowImport.DataContext).tabName = "invoice_notification";
            // ShowDialog blocks until the window closes. Only a true result clears the check boxes
            // and requeries, while false or null leave the list unchanged.
            var re = WindowImport.ShowDialog();
            if (re.HasValue)
            {
                if (re.Value)
                {
                    ClearCheckBox();
                    QueryData();
                }
            }
        }

        /// <summary>
        /// Query conditions are reset before querying, so the list reloads with default filters.
        /// </summary>
        private void ResetAndQuery()
        {
            ResetQueryConditions();
            QueryData();
        }

        #endregion
        #region 查询
        private void QueryInvoice()
        {
            try
            {
                // Old items are removed and the empty-filter indicator is hidden before QueryData
                // runs, and any failure is shown as an error message.
                ListBoxItems.Clear();
                EmptyFilterVisibility = Visibility.Collapsed;
                QueryData();
            }
            catch (Exception ex)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, ex.ToString(), ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.ReportErrorWord,
                   ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Error,
                  ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
            }

        }

        #endregion
    }
}
