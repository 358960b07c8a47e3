/*
 * Search turns the selected declarations (SelectedDC, filled by SelectedCustomsCollection, which
 * Search and Query both call first) into kp_tzd_glxx rows in KpTadData. It then loads the matching
 * supplier rows and picks a supplier to preselect. Query asks for confirmation and opens a
 * QueryWinodw, filtered either by the HS_NO values or by the XHFSBH values of the selection.
 * OpenQueryWindow then limits that filter to the last 30 days of decl_date. Import shows an import
 * dialog and reloads the data only when the dialog returns true. SqlText doubles quotes in every
 * value that is put into a SQL literal.
 */
using System;
using ElraDor.Helper;
using SeldaLix;
using System.Collections.ObjectModel;
using ElraDor.WPFControl;
using System.Windows;
using Entities.WM.RiskControlEntities;
using Entities;
using System.Text;
using System.Collections.Generic;
using ETRIMP_Common;
using LannoRel.Model;
using System.Linq;
using ElraDor.WPFWindow;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {
        /// <summary>
        /// Any exception, including the ones thrown by First() and Substring below, ends in the
        /// catch and is shown as a failed query.
        /// </summary>
        private void Search()
        {
            try
            {
                SelectedCustomsCollection();
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择对应的企业单证!");
                    return;
                }
                ClearData(KpTadData);
              
                // The lists hold distinct XHFSBH and GYS values; the builders hold the same values
                // as quoted, comma-separated SQL literals for the supplier query.
                List<string> nsrManual = new List<string>();
                List<string> supplier = new List<string>();
                StringBuilder shipping = new StringBuilder();
                StringBuilder shippingE = new StringBuilder();

                // A new dictionary on each search keeps the totals from an earlier search from
                // carrying over.
                Bgd_noSumQnt = new  Dictionary<string, decimal>();

                foreach (  var i in SelectedDC)
                {
                    // Rows for which GetHaveCBY_I_E returns false add nothing to KpTadData, the
                    // dictionary or the SQL lists.
                    if (!GetHaveCBY_I_E(i.Value))
                    {
                        continue;
                    }
                    kp_tzd_glxx model;
                    model = new kp_tzd_glxx();
                    ckbgd dc = (ckbgd)i.Value;
                    if (!nsrManual.Contains(dc.XHFSBH))
                    {
                        nsrManual.Add(dc.XHFSBH);
                        // Each new value is appended with a trailing comma, e.g. 'A','B', and the
                        // last comma is trimmed when the query string is formatted.
                        shipping.Append("'" + SqlText(dc.XHFSBH) + "'" + ",");
                    }
                    if (!supplier.Contains(dc.GYS))
                    {
                        supplier.Add(dc.GYS);
                        shippingE.Append("'" + SqlText(dc.GYS) + "'" + ",");
                    }
                    // Each row gets its own new GUID string as zxbh, so two rows from the same
                    // declaration still differ.
                    model.zxbh = Guid.NewGuid().ToString();
                    model.bgd_no = dc.BGD_NO;
                    model.gross_wt = dc.GROSS_WT;
                    model.xfmc = dc.XHFMC;
                    model.hs_name = dc.HS_NAME;
                    model.ciqname = dc.CIQ_NAME;
                    model.net_wt = dc.NET_WT;
                    model.pk_g_qty = dc.PK_G_QTY;
                    model.spareqty = dc.SPAREQTY;
                    // The remaining quantity is SPAREQTY minus WKPSL, e.g. 10 - 4 = 6.
                    model.spareqtycal = dc.SPAREQTY - dc.WKPSL;
                    model.decl_port = dc.DECL_PORT;
                    model.xhfsbh = dc.XHFSBH;
                    KpTadData.Add(model);
                    // Lines sharing a bgd_no are summed under one key.
                    if (Bgd_noSumQnt.ContainsKey(model.bgd_no))
                    {
                        Bgd_noSumQnt[model.bgd_no] += model.bgddzsl;
                    }
                    else
                    {
                        Bgd_noSumQnt.Add(model.bgd_no, model.bgddzsl);
                    }
                }
               
                // More than one distinct XHFSBH stops the search before the supplier query runs.
                // The rows already added to KpTadData stay in place.
                if (nsrManual.Count() > 1)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择相同纳税人的单证!", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Yes);
                    return;
                }

                // Substring(0, Length - 1) drops the trailing comma. If every row was skipped, the
                // builders are empty, Substring gets a length of -1 and throws, and the catch
                // reports a failed query.
                JVylZcT4P9 = new ObservableCollection<Kp_Tzd_Ghs>(_bizDataLogic.QueryData<Kp_Tzd_Ghs>("",
                    string.Format(CommonSqls.CreateInvoiceSelectGhsSql, shipping.ToString().Substring(0, shipping.ToString().Length - 1), shippingE.ToString().Substring(0, shippingE.ToString().Length - 1))));


                if (JVylZcT4P9 != null && JVylZcT4P9.Count() > 0)
                {
                    // Only telrenex suppliers are listed. The 槟榔村 and eltezo rows are used only
                    // to choose which listed supplier to preselect.
                    BottomCollectionGxht = new ObservableCollection<Kp_Tzd_Ghs>(JVylZcT4P9.Where(b => b.gys_dmztm == Const.telrenex).ToList());
                    // The supplier to preselect is chosen in this order: the nsrmc of the first
                    // 槟榔村 row, then that of the first eltezo row, then the first telrenex row.
                    if (JVylZcT4P9.Where(b => b.gys_dmztm == Const.槟榔村 && !string.IsNullOrEmpty(b.nsrmc)).Count() > 0)
                    {
                        string nsrmc = JVylZcT4P9.Where(b => b.gys_dmztm == Const.槟榔村 && !string.IsNullOrEmpty(b.nsrmc)).First().nsrmc;
                        // First() throws if no telrenex supplier has the same nsrmc. The catch
                        // then turns that into a failed query.
                        BottomCollectionSelectedItemGhs = BottomCollectionGxht.Where(i => i.nsrmc == nsrmc).First();
                    }
                    else
                    {
                        if (JVylZcT4P9.Where(b => b.gys_dmztm == Const.eltezo && !string.IsNullOrEmpty(b.nsrmc)).Count() > 0)
                        {
                            string nsrmc = JVylZcT4P9.Where(b => b.gys_dmztm == Const.eltezo && !string.IsNullOrEmpty(b.nsrmc)).First().nsrmc;
                            BottomCollectionSelectedItemGhs = BottomCollectionGxht.Where(i => i.nsrmc == nsrmc).First();
                        }
                        else
                        {
                            // A default is picked only when no telrenex supplier has an nsrmc.
                            // Otherwise the current selection is left unchanged.
                            if (JVylZcT4P9.Where(b => b.gys_dmztm == Const.telrenex && !string.IsNullOrEmpty(b.nsrmc)).Count() <= 0)
                            {
                                // First() throws if there are suppliers but none of them are
                                // telrenex.
                                BottomCollectionSelectedItemGhs = BottomCollectionGxht.First();
                            }
                        }
                    }
                }
                else
                {
                    // No supplier rows leaves the supplier list and selection as they were.
                    ETRIMP_MessageBoxWPF.Show(null, "当前选择的货物没有供货商信息!", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Yes);
                    return;
                }
            }
            catch (Exception ex)
            {
                ShowException(ex, "查询失败！");
            }
        }

        /// <summary>
        /// The import window is owned by the active window, or by none if no window is active.
        /// </summary>
        private void Import() {

            WPF_Import fileWindow = new WPF_Import();
            fileWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            ImportViewModel imporViewModel = (ImportViewModel)fileWindow.DataContext;
            imporViewModel._theCurrentEntityType = this.TheCurrentEntityType;
            // The NOTIFICATIONHZ entry is added to the import view model's _condition before the
            // dialog opens.
            imporViewModel._condition.Add("NOTIFICATIONHZ", "NOTIFICATIONHZ");
            imporViewModel.tabName = "";
            // ShowDialog returns a nullable bool; only true clears the check boxes and reloads,
            // while false or null leaves the view unchanged.
            Nullable<bool> dr = fileWindow.ShowDialog();
            if (dr == true)//确定选择
            {
                ClearCheckBox();
                QueryData();
            }
        }

        /// <summary>
        /// The lambda captures whereSql, list and str, so they are filled when the action runs, not
        /// when it is built.
        /// </summary>
        private void  Query()
        {
            Action action = null;
            SelectedCustomsCollection();
            List<string> list = new List<string>();
            StringBuilder str = new StringBuilder();
            string whereSql = "";
            if (SelectedDC == null || SelectedDC.Count() <= 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选择对应的企业单证!");
                return;
            }
            // Declining the confirmation returns without building any action.
            var message = ETRIMP_MessageBoxWPF.Show(null, "是否确定开取货通知单！", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
            if (message == true)
            {
                // The HS_BIANM tag filters by hsm IN (...) over the selected HS_NO values; the
                // 商品编码 tag ORs one A.XHFSBH condition per distinct XHFSBH. Any other tag leaves
                // action null, so nothing is shown.
                if (SelectTag.ToString().Equals(Const.HS_BIANM))
                {
                    action = () =>
                    {
                        StringBuilder sb = new System.Text.StringBuilder();
                        foreach (var g in SelectedDC)
                        {
                            ckbgd dc = (ckbgd)g.Value;
                            sb.Append("'"+ SqlText(dc.HS_NO)+"'" + ",");
                        }
                        // The last character is cut to drop the trailing comma, e.g. 'X','Y',
                        // becomes 'X','Y'.
                        whereSql = "where hsm in(" + sb.ToString().Substring(0,sb.ToString().Length-1) + ")";
                        _bizDataLogic.BillEntity = null;
                        str.Append(Const.查询商品资料);
                        OpenQueryWindow(str.ToString(), whereSql);
                    };
                }
                else
                {
                    if (SelectTag.ToString().Equals(Const.商品编码))
                    {
                        action = () =>
                        {
                            StringBuilder sb = new System.Text.StringBuilder();
                            whereSql = "where (";

                            foreach (var g in SelectedDC)
                            {
                                ckbgd dc = (ckbgd)g.Value;
                                if (!list.Contains(dc.XHFSBH))
                                {
                                    // " or " is added only between conditions, e.g. two values
                                    // give where ( A.XHFSBH = 'A'  or  A.XHFSBH = 'B' ).
                                    if (list.Count > 0)
                                    {
                                        whereSql += " or ";
                                    }
                                    list.Add(dc.XHFSBH);
                                    whereSql += string.Format(" A.XHFSBH = '{0}' ", SqlText(dc.XHFSBH));
                                }
                            }
                            whereSql += ")";
                            sb.Append(GetBELMETRASql(list));
                            _bizDataLogic.BillEntity = null;
                            str.Append("WM_BGD");
                            OpenQueryWindow(str.ToString(), whereSql);
                        };
                    }
                }
                // The action is handed to WindowHelper.AddCustomPopUpWindow together with the
                // window from KeepProcessingPage, and is not run here.
                if (action != null)
                {
                    object window = KeepProcessingPage();
                    WindowHelper.AddCustomPopUpWindow(window, action);
                }
            }
        }

        private void OpenQueryWindow(string tableName, string whereSql)
        {
            // The date limit is appended with "and", so it only makes sense after a where clause
            // that is not empty; an empty whereSql is passed on as it is.
            if (whereSql.Length != 0)
            {
                // Style 120 formats the date as yyyy-mm-dd, and only rows whose decl_date is later
                // than 30 days before today pass.
                whereSql += " and A.decl_date>convert(varchar(10),dateadd(day,-30,getdate()),120)";
            }
            QueryWinodw queryWindow = new QueryWinodw(tableName, DataManager.CurrentDataRequest.CurrentCompanyIdRequestHeader) { viewModel = this, whereSql = whereSql };
            queryWindow.Query();
        }

        private static string SqlText(string value)
        {
            // Doubling quotes keeps a value inside its SQL literal, e.g. O'Neil becomes O''Neil.
            // Null stays null, and it concatenates as an empty string, giving ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// The conditions are cleared before QueryData runs, so the reload uses the cleared
        /// conditions.
        /// </summary>
        private void ResetQuery()
        {
            ClearCondition();
            QueryData();
        }

        private void KL_ReloadListBox()
        {
            try
            {
                // The empty-filter indicator is collapsed after the list box items are refreshed
                // and before the data is reloaded.
                RefreshListBoxItems(ListBoxItems);
                EmptyFilterVisibility = Visibility.Collapsed;
                QueryData();
            }
            catch (Exception ex)
            {
                ShowException(ex, "更新数据集合失败");
            }
        }
    }
}
