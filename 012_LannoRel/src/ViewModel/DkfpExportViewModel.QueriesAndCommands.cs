/*
 * This part of the invoice-export view model pages rows out of the database and groups them into
 * invoice models. QueryAll groups by CGBH and QueryAllZZ by CGBH and SQID; both take seller
 * details from the first row of the system-info table. InputCollection turns the filter chips in
 * ListBoxItems into a nested CGBH LIKE query. The filter event handlers add or remove chips, clear
 * the check boxes and call QueryData again. Do_UploadFpHm and printZzFp work on the selected rows;
 * print marks rows as printed after the print dialog closes. The command properties build a new
 * RelayCommand on every get.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using LannoRel.Model;
using SeldaLix;
using ElraDor.Helper;
using ElraDor.WPFControl;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Text;
using Entities.InvoiceEntities;
using System.Windows.Controls;
using ETRIMP_ControlLibrary;
using Microsoft.Reporting.WinForms;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class DkfpExportViewModel : ObservableObject
    {
        /// <summary>
        /// 根据查询进行select出对应的数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="displayCount"></param>
        public List<ckbgd_fpzz> QueryDeclarationExecuteFpzz(string condition, int pageSize, int currentPage, out int displayCount)
        {
            var sortstring = "";
            // DeclarationSorting is added to the ORDER BY clause exactly as it is, and when it is
            // empty no ordering is sent. The total row count comes back through displayCount.
            if (!string.IsNullOrEmpty(DeclarationSorting))
            {
                sortstring += " order by " + DeclarationSorting + "";
            }

            var result = new ObservableCollection<ckbgd_fpzz>(_invoice.GetBgdDataOnConditionGroupby<ckbgd_fpzz>("ckbgd_fpzz ", condition, "CGBH", pageSize, currentPage, out displayCount, new string[] { sortstring }));
            return result.ToList(); ;
        }

        /// <summary>
        /// 根据查询进行select出对应的数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="displayCount"></param>
        public ObservableCollection<GuidanceInvoiceCkbgdFpModel> QueryAll(string condition, int pageSize, int currentPage, out int displayCount)
        {
            ObservableCollection<GuidanceInvoiceCkbgdFpModel> tempCollection = new ObservableCollection<GuidanceInvoiceCkbgdFpModel>();
            List<GuidanceInvoiceCkbgd> _guidanceInvoiceCkbgd = QueryDeclarationExecute(condition, pageSize, currentPage, out displayCount);

            // Each CGBH group becomes one output model, and GroupBy keeps groups in the order
            // their first row appears on the page.
            List<IGrouping<string, GuidanceInvoiceCkbgd>> _cpInfo = _guidanceInvoiceCkbgd.GroupBy(p => p.CGBH).ToList();
            // Every group reads Rows[0] of this table, so an empty system-info table throws. The
            // finally block still disposes the table, and the exception reaches the caller.
            DataTable dtSysinf = _invoice.SelectSysinf();
            try
            {
                // If SelectKhInfo does not return a List, the cast gives null. The lookup below
                // then throws inside its own try and leaves XFLXRDH empty.
                List<fkdw_fp> _khInfoColleciton = _invoice.SelectKhInfo<fkdw_fp>() as List<fkdw_fp>;
                _cpInfo.ForEach(cp =>
                {
                    GuidanceInvoiceCkbgdFpModel _guidanceInvoiceCkbgdFp = new GuidanceInvoiceCkbgdFpModel();
                    _guidanceInvoiceCkbgdFp.GuidanceInvoiceList = new List<GuidanceInvoiceCkbgd>();
                    StringBuilder pdkchbh = new StringBuilder();
                    string cgbh = "";
                    GuidanceInvoiceCkbgd guidanceInvoiceCkbgd = new GuidanceInvoiceCkbgd();
                    if (cp.Count() > 0)
                    {
                        foreach (GuidanceInvoiceCkbgd item in cp)
                        {
                            // After the loop this variable holds the group's last row, which
                            // supplies CGBH, XFSH and GMFID for the model.
                            guidanceInvoiceCkbgd = item;

                            // A row is kept only if its KCHBH text is not already in the growing
                            // ",'KCHBH'" string. This drops repeated KCHBH values within one CGBH.
                            if (!pdkchbh.ToString().Contains(item.KCHBH))
                            {
                                _guidanceInvoiceCkbgdFp.GuidanceInvoiceList.Add(item);
                                pdkchbh.Append(",'" + item.KCHBH + "'");
                                cgbh = item.CGBH;
                            }

                        }

                        _guidanceInvoiceCkbgdFp.KEYUF = KEYUF;
                        _guidanceInvoiceCkbgdFp.DevName = DevName;
                        _guidanceInvoiceCkbgdFp.CGBH = guidanceInvoiceCkbgd.CGBH.ToString();
                        _guidanceInvoiceCkbgdFp.XFSH = guidanceInvoiceCkbgd.XFSH.ToString();

                        // The address/phone and bank/account fields each join a system-info column
                        // and YWCPNAME with two spaces.
                        _guidanceInvoiceCkbgdFp.XFDZDH = dtSysinf.Rows[0]["kh_info"] + "  " + dtSysinf.Rows[0]["YWCPNAME"];
                        _guidanceInvoiceCkbgdFp.XFYHZH = dtSysinf.Rows[0]["KHYH"] + "  " + dtSysinf.Rows[0]["YWCPNAME"];

                        _guidanceInvoiceCkbgdFp.XFMC = dtSysinf.Rows[0]["YWCPNAME"].ToString();
                        try
                        {
                            // First throws when no customer has khdh equal to GMFID, and the catch
                            // then leaves the contact phone empty.
                            _guidanceInvoiceCkbgdFp.XFLXRDH = _khInfoColleciton.Where(a => a.khdh == guidanceInvoiceCkbgd.GMFID).First().lxrdh.ToString();
                        }
                        catch (Exception e)
                        {
                            _guidanceInvoiceCkbgdFp.XFLXRDH = "";
                        }
                        tempCollection.Add(_guidanceInvoiceCkbgdFp);
                    }
                });
            }
            finally
            {
                if (dtSysinf != null)
                {
                    dtSysinf.Dispose();
                }
            }
            return tempCollection;
        }
        
        /// <summary>
        /// 根据查询进行select出对应的数据 证券申报
        /// </summary>
        /// <param name="condition">查询的条件</param>
        /// <param name="pageSize">每页面显示的行数</param>
        /// <param name="currentPage">目前显示的页面</param>
        /// <param name="displayCount">总体有多少行记录</param>
        /// <returns></returns>
        public ObservableCollection<GuindanceInvoiceCkbgdFpZzModel> QueryAllZZ(string condition, int pageSize, int currentPage, out int displayCount)
        {
            ObservableCollection<GuindanceInvoiceCkbgdFpZzModel> tempCollection = new ObservableCollection<GuindanceInvoiceCkbgdFpZzModel>();
            List<ckbgd_fpzz> data = QueryDeclarationExecuteFpzz(condition, pageSize, currentPage, out displayCount);
            List<IGrouping<kc<string, string>, ckbgd_fpzz>> group = data.GroupBy(p => new kc<string, string> {cgbh=p.CGBH,sqid=p.SQID}).ToList();

            DataTable dtSysinf = _invoice.SelectSysinf();
            try
            {
                // The first system-info row is read once, before any group. An empty table throws
                // here, and finally still disposes it.
                DataRow drSys = dtSysinf.Rows[0];
                group.ForEach(cp =>
                {
                    GuindanceInvoiceCkbgdFpZzModel model = new GuindanceInvoiceCkbgdFpZzModel();
                    model.GuidanceZzInvoiceList = new List<CkbgdFpzzModel>();
                    StringBuilder pdkchbh = new StringBuilder();
                    string _cgbh = "";
                    if (cp.Count() > 0)
                    {
                        foreach (ckbgd_fpzz item in cp)
                        {
                            CkbgdFpzzModel ckbgdFpzzModel = new CkbgdFpzzModel();
                            ckbgdFpzzModel.KCHBH = item.KCHBH;
                            ckbgdFpzzModel.KCYWCPCODE = item.KCYWCPCODE;
                            // List.Contains compares this probe, which carries only KCHBH and
                            // KCYWCPCODE, with the entries already added, using the type's own
                            // Equals.
                            if (!model.GuidanceZzInvoiceList.Contains(ckbgdFpzzModel))
                            {
                                model.GuidanceZzInvoiceList.Add(item);
                                pdkchbh.Append(",'" + item.KCHBH + "'");
                                _cgbh = item.CGBH;
                            }
                        }
                        model.KEYUF = KEYUF;
                        model.DevName = DevName;
                        model.CGBH = _cgbh;
                        // SQID comes from the row with the largest SYSSQID. For SYSSQID values 3,
                        // 7 and 5, the SQID of the row with 7 is used.
                        model.SQID = cp.OrderBy(p => p.SYSSQID).LastOrDefault() == null ? "" : cp.OrderBy(p => p.SYSSQID).LastOrDefault().SQID;
                        
                        //发出方信息 证券申报发起方使用的内容
                        model.FCFSH = drSys["YWCPSH"].ToString();
                        model.FCFMC = drSys["YWCPNAME"].ToString();
                        model.FCFXXDZ = drSys["HY"].ToString();
                        model.FCFDH = drSys["DH"].ToString();
                        model.FCFKHYH = drSys["KHYH"].ToString();
                        model.FCFYHZH = drSys["ZH"].ToString();
                        tempCollection.Add(model);
                    }
                });
            }
            finally
            {
                if (dtSysinf != null)
                {
                    dtSysinf.Dispose();
                }
            }
            return tempCollection;
        }
        #region 查询条件拼接
        ///<summary>
        ///获取查询条件
        /// </summary>
        public string InputCollection()
        {
            StringBuilder inputInfo = new StringBuilder();
            string tmps;
            string[] strArray;
            string str = string.Empty;
            // Each chip adds "select Cgbh from (select * from ckbgd where CGBH like '%pattern%')",
            // so the filter depends on the CGBH text holding a year or year-month.
            foreach (var item in ListBoxItems)
            {
                if (item != null)
                {
                    inputInfo.Append("select Cgbh from (");
                    tmps = item.ShowText;
                    strArray = tmps.Split(new string[] { "~" }, StringSplitOptions.None);
                    // 上个月 steps back one month from today, including the year. If the previous
                    // month is month 2 of year Y, the pattern is "Y-02".
                    if (item.ShowText.Contains("上个月"))
                    {
                        var dt=DateTime.Now.AddMonths(-1);
                        var lastYear = dt.Year;
                        var lastMonth = "";
                        if (dt.Month < 10)
                        {
                            lastMonth = "0"+dt.Month;
                        }
                        else
                        {
                            lastMonth =""+dt.Month;
                        }
                        var yearMonth = lastYear + "-" + lastMonth;
                        inputInfo.Append("select * from ckbgd where CGBH like '%" + yearMonth + "%')");
                        continue;
                    }
                    else if (tmps.Contains("今年"))
                    {
                        DateTime dt = DateTime.Now;
                        inputInfo.Append("select * from ckbgd where CGBH like '%" + dt.Year + "%')");
                        continue;
                    }
                    else if (strArray.Length > 1 && strArray[1] == "至今")
                    {
                        DateTime dt = DateTime.Now;
                        str = dt.Year.ToString();
                        if (dt.Month < 10)
                        {
                            str = str + "-0" + dt.Month.ToString();
                        }
                        else
                        {
                            str = str + "-" + dt.Month.ToString();
                        }
                    }
                    else if (strArray.Length > 1 && strArray[1].Length > 3)
                    {
                        // A second part longer than three characters is used as the pattern as it
                        // stands, with its quotes doubled.
                        str = strArray[1].Replace("'", "''");
                    }
                    else if (strArray.Length > 1 && strArray[1].Length <= 3)
                    {
                        // A short second part is read as a month number in the current year. "5"
                        // gives "Y-05" and "11" gives "Y-11". Text that is not a number throws
                        // FormatException.
                        tmps = strArray[1];
                        DateTime dt = DateTime.Now;
                        if (int.Parse(tmps) >= 10)
                        {
                            str = dt.Year.ToString();
                            str = str + "-" + tmps;
                        }
                        else
                        {
                            str = dt.Year.ToString();
                            str = str + "-0" + tmps;
                        }
                    }
                    else
                    {
                        // A chip with no "~" and no keyword falls back to the current year-month.
                        DateTime dt = DateTime.Now;
                        str = dt.Year.ToString();
                        if (dt.Month < 10)
                        {
                            str = str + "-0" + dt.Month.ToString();
                        }
                        else
                        {
                            str = str + "-" + dt.Month.ToString();
                        }
                    }
                    inputInfo.Append("select * from ckbgd where CGBH like '%" + str + "%')");
                }
            }
            // The category chip's text is turned into a WHERE fragment over ColumnsCollection. It
            // is added after the chip queries only when some chip text exists; otherwise at most
            // its last four characters are returned.
            string cc = ETRIMP_Common.AdvancedFilter.GetStrWhereByShowTextAndCols(new List<string> { _declarationCategoryItemClickWPF.ShowText }, ColumnsCollection);
            if (inputInfo.ToString().Length > 1)
            {
                inputInfo.Append(cc);
            }
            else
            {
                if (cc.Length > 3)
                {
                    inputInfo = new StringBuilder(cc.Substring(cc.Length - 4, 4));
                }
            }
            return inputInfo.ToString();
        }

        private void FilterTextBlock_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var textBlock = (TextBlock)sender;
                //展示筛选条件
                _declarationCategoryItemClickWPF.ShowText = "筛选依据" + textBlock.Text;
                if (!ListBoxItems.Contains(_declarationCategoryItemClickWPF))
                {
                    ListBoxItems.Add(_declarationCategoryItemClickWPF);
                }
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearCheckBox();
                // Check marks are cleared before the query, so selections from the old result
                // never point at rows that are no longer shown.
                QueryData(false);
            }
            catch (Exception exception)
            {
                exception.WriteLog();
            }
        }
        /// <summary>
        /// 条件移除时触发该事件，移除时设定不选择任何日期选择框。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        /// <param name="listBoxItemClickWPF"></param>
        public void ItemDateOnRemoveClick(object sender, EventArgs eventArgs, ListBoxItemClickWPF listBoxItemClickWPF)
        {
            try
            {
                var button = (Button)sender;
                ListBoxItems.Remove(listBoxItemClickWPF);
                if (button.Content != null)
                {
                    // Removing a date chip (上个月, 今年, 至今 or 本月) sets the date selector index to -1,
                    // so no date option still looks selected.
                    if (button.Content.ToString() == "上个月" || button.Content.ToString() == "今年" || button.Content.ToString() == "至今" ||button.Content.ToString() == "本月")
                    {
                        ListBoxDateItemIndex = -1;
                    }
                }
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearCheckBox();
                QueryData(false);
            }
            catch (Exception exception)
            {
                exception.WriteLog();
            }


        }
        #endregion
        /// <summary>
        /// 检查是否有可以向服务器传递的更改
        /// </summary>
        /// <returns></returns>
        private bool Do_UploadFpHm()
        {
            try
            {
                var sbrId = new StringBuilder();
                var itemscollection = SelectedDC.Values.ToList();
                // Nothing is collected for the 证书申报 kind, so the method then returns false without
                // calling the server.
                if (GuidanceOfInvoiceViewModel.instance.GuidanceInvoice.Kind != "证书申报")
                {
                    itemscollection.ForEach(p =>
                    {
                        // Each zsbid is added once, and only when its Sbrid is non-empty. For
                        // example, A, B and A again build ",A,B", and Substring(1) sends "A,B".
                        if (sbrId.ToString().IndexOf(p.DzfpInf.zsbid, StringComparison.Ordinal) < 0)
                        {
                            if (!string.IsNullOrEmpty(p.DzfpInf.Sbrid))
                            {
                                sbrId.Append("," + p.DzfpInf.zsbid);
                            }
                        }
                    });
                }
                if (sbrId.Length > 0)
                {
                    return _invoice.UploadFpHM(sbrId.ToString().Substring(1, sbrId.Length - 1), tabName);
                }
                return false;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "检查是否有可以向服务器传递的更改.Do_UploadFpHm()");
                return false;
            }
        }
        public void printZzFp(bool isCheck, Dictionary<string, Selected> _p, List<ckbgd_fpzz> _pList)
        {
            try
            {
                List<ReportParameter> parameters = new List<ReportParameter>();
                // The kchbh value is passed to QueryTable separately from the SQL text. The two
                // report parameters are added only when a row comes back.
                using (DataTable dt = _invoice.QueryTable("select top 1 ywcpname, yhzh from ckbgd where kchbh=", printingKchbh))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        parameters.Add(new ReportParameter("yhzh", dt.Rows[0]["ywcpname"].ToString()));
                        parameters.Add(new ReportParameter("khyh", dt.Rows[0]["Khyh"].ToString()));
                    }
                }
                // First throws when ZdkpSysinf is empty. The catch logs it and nothing is printed.
                parameters.Add(new ReportParameter("xfmc", System.Linq.Enumerable.First(ZdkpSysinf).ywcpname ?? ""));
                parameters.Add(new ReportParameter("xfdz", System.Linq.Enumerable.First(ZdkpSysinf).address ?? ""));
                parameters.Add(new ReportParameter("xfyh", System.Linq.Enumerable.First(ZdkpSysinf).khyh ?? ""));
                parameters.Add(new ReportParameter("xfzh", System.Linq.Enumerable.First(ZdkpSysinf).bank ?? ""));
                List<ckbgd_fpzz> printList = new List<ckbgd_fpzz>();

                // isCheck prints the given row list. Otherwise every row of every selected grouped
                // model is printed, in dictionary order.
                if (isCheck)
                {
                    printList = _pList;
                }
                else
                {
                    foreach (GuindanceInvoiceCkbgdFpZzModel item in _p.Values)
                    {
                        item.GuidanceZzInvoiceList.ForEach(dd =>
                        {
                            printList.Add(dd);
                        });
                    }
                }
                ETRIMP_ControlLibrary.Frm_PrintDialog frm = new ETRIMP_ControlLibrary.Frm_PrintDialog();
                frm.PrintReport("InvoiceApp.Reports.锦佛能源清单.rdlc", printList, "证券结算开票INV_DKFP_RPT", parameters.ToArray(), ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString(), null);
                // ShowDialog is modal, so rows are marked as printed only after the print window
                // closes.
                frm.ShowDialog();

                StringBuilder sbr = new StringBuilder();
                List<string> sbrStrSql = new List<string>();
                printList.ForEach(t =>
                {
                    // Each key joins CGBH, SQID and KCYWCPCODE, with "-" for a null or empty code.
                    // This matches the ISNULL(kcywcpcode,'-') expression in the UPDATE. For
                    // example, C1, S2 and null give 'C1S2-'.
                    sbr.Append(",'" + (t.CGBH + t.SQID + (string.IsNullOrEmpty(t.KCYWCPCODE) ? "-" : t.KCYWCPCODE)).Replace("'", "''") + "'");
                });
                // Remove(0, 1) takes off the leading comma. With no rows to print, it throws, and
                // the catch logs the exception.
                sbrStrSql.Add(string.Format("update cgbid set isdy=1,dyr='admin' where cgbh+sqid+ISNULL(kcywcpcode,'-') in ({0})", sbr.Remove(0, 1)));
                _invoice.ExcuteSql(sbrStrSql);
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "导出清单.printZzFp()");//printZzFp方法，导出清单
            }
        }
        private bool AlwaysCanExcute()
        {
            return true;
        }
        #region RelayCommand
        public ICommand PageCurrentChanged
        {
            // Every get returns a new command object. Because AlwaysCanExcute returns true, paging
            // is never disabled.
            get { return new RelayCommand(() => QueryData(), AlwaysCanExcute); }
        }
        public ICommand DataGridDeclaration_Sorting
        {
            get { return new RelayCommand<ExCommandParameter>(DataGridSorting); }
        }
        /// <summary>
        /// 当数据发生改变时
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get { return new RelayCommand<ExCommandParameter>(CheckBoxChanged); }
        }
        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand CheckAll
        {
            get { return new RelayCommand(CheckAllExecute); }
        }
        #endregion
    }
}
