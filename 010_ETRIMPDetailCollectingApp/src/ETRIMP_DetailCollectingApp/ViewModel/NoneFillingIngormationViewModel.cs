/*
 * Builds the dialog state for writing rows into dbts_info for one year-month (Sb_ym) and batch
 * (Sb_pc), in one of two modes chosen by flag. In ADD mode it takes a list of ldlp_no codes, loads
 * the matching rows from wm_bgd_list (export) and wm_bgd_ls (purchase), pairs them per ldlp_no and
 * cmcode, inserts the pairs and sets flag columns on both source tables. In TYPE mode it inserts
 * the caller-supplied dbtsDetail rows directly. The owner sets flag, ListLdlp_no or dbtsDetail,
 * IsDeclare and sbym_sbpc, then calls Intital to load data in the background. OKCommand validates
 * the input and calls LoadExistingData, which fills existingKeys and bgdNoBuilder; it then shows a
 * warning or calls QrImport, which runs InsertWuxx on a worker task and closes the window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Threading.Tasks;
using DetailEntities.WM;
using ETRIMP_Common;
using System.Data;
using TorvoNix;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using EvmeBex;
using ETRIMP_BusinessLogic;
using System.Xml;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// The state shared between methods is the loaded lists, existingKeys and bgdNoBuilder, so
    /// LoadExistingData must run after SelectData and before InsertWuxx.
    /// </summary>
    public class NoneFillingIngormationViewModel : ObservableObject
    {
        /// <summary>
        /// All reads and the sb_no numbering go through this one instance, while counting and batch
        /// execution create a new DataOperate for each call.
        /// </summary>
        DataBizLogic dbl = new DataBizLogic();
        /// <summary>
        /// Filled only by SelectData in ADD mode and read afterwards by LoadExistingData and
        /// InsertWuxx.
        /// </summary>
        List<ExportDetailDeclarationEntity> exportlist;
        List<PurchaseDetailDeclarationEntity> purchaselist;
        /// <summary>
        /// TYPE-mode input set by the caller, where each item is identified by bgd_no plus zyfp_no.
        /// </summary>
        public List<dbts_info> dbtsDetail;
        /// <summary>
        /// Also acts as a busy flag: OKCommand returns at once while this is Visible.
        /// </summary>
        private Visibility _ProgressBarVisibility;
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set { _ProgressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }
        //料件对比查看按钮显示控制
        private Visibility _LBviewVisibility;
        /// <summary>
        /// Shown whenever DataGridOneItemsSource carries a validation or duplicate message.
        /// </summary>
        public Visibility LbViewVisibility
        {
            get { return _LBviewVisibility; }
            set { _LBviewVisibility = value; RaisePropertyChanged("LbViewVisibility"); }
        }
        /// <summary>
        /// The confirm button is shown for warnings 1 and 3 and hidden for warning 2.
        /// </summary>
        private Visibility _QrCommandvisibility;
        public Visibility QrCommandvisibility
        {
            get { return _QrCommandvisibility; }
            set { _QrCommandvisibility = value; RaisePropertyChanged("QrCommandvisibility"); }
        }

        /// <summary>
        /// InsertWuxx reads these backing fields in its delete and GetMaxSb_no filters and reads
        /// the properties in its inserts, and both return the same value.
        /// </summary>
        private string sb_ym;
        private string sb_pc;
        public string Sb_ym
        {
            get { return sb_ym; }
            set { sb_ym = value; RaisePropertyChanged("Sb_ym"); }
        }
        public string Sb_pc
        {
            get { return sb_pc; }
            set { sb_pc = value; RaisePropertyChanged("Sb_pc"); }
        }

        /// <summary>
        /// Despite its name this holds a message string, and a non-empty value stops OKCommand
        /// before any database work.
        /// </summary>
        private string _DataGridOneItemsSource;
        public string DataGridOneItemsSource
        {
            get { return _DataGridOneItemsSource; }
            set { _DataGridOneItemsSource = value; RaisePropertyChanged("DataGridOneItemsSource"); }
        }

        /// <summary>
        /// One-line summary text that SelectData rewrites once the counts are known.
        /// </summary>
        private string _CountItemsSource;
        public string CountItemsSource
        {
            get { return _CountItemsSource; }
            set { _CountItemsSource = value; RaisePropertyChanged("CountItemsSource"); }
        }
        /// <summary>
        /// Every ShowWarning case sets this to true, and nothing in this class sets it back to
        /// false.
        /// </summary>
        private bool _IsOpenFlyFail;

        public bool IsOpenFlyFail
        {
            get { return _IsOpenFlyFail; }
            set { _IsOpenFlyFail = value; RaisePropertyChanged("IsOpenFlyFail"); }
        }
        //报关单编号重复
        private Visibility _BgdDuplicateVisibility;

        public Visibility BgdDuplicateVisibility
        {
            get { return _BgdDuplicateVisibility; }
            set { _BgdDuplicateVisibility = value; RaisePropertyChanged("BgdDuplicateVisibility"); }
        }
        //提示栏
        private string _WarningText;
       
        public string WarningText
        {
            get { return _WarningText; }
            set { _WarningText = value; RaisePropertyChanged("WarningText"); }
        }
        private bool _WaitImg;

        public bool WaitImg
        {
            get { return _WaitImg; }
            set { _WaitImg = value; RaisePropertyChanged("WaitImg"); }
        }
        /// <summary>
        /// In ADD mode this holds ldlp_no codes already present in dbts_info for Sb_ym/Sb_pc, and
        /// in TYPE mode it holds "bgd_no|zyfp_no" keys; InsertWuxx skips any item found here.
        /// </summary>
        private List<string> existingKeys;
        /// <summary>
        /// ADD-mode input listing the codes to import, and InsertWuxx uses every code in it,
        /// skipped ones included, for the flag updates.
        /// </summary>
        public List<string> ListLdlp_no;
        /// <summary>
        /// Selects both the queries in SelectData and whether InsertWuxx sets SB_FLAG and
        /// DECLARE_FLAG to '1' or '0'.
        /// </summary>
        public bool IsDeclare;
        /// <summary>
        /// Compared with the SBYM_SBPC column in SelectData, and kept apart from Sb_ym/Sb_pc, which
        /// target dbts_info.
        /// </summary>
        public string sbym_sbpc;
        /// <summary>
        /// Holds a quoted list that ends in a comma, such as "'a','b',", built by LoadExistingData;
        /// InsertWuxx strips the final comma before using it in an IN clause.
        /// </summary>
        private StringBuilder bgdNoBuilder;
        public List<string> ldlpExportNotFound;
        public List<string> ldlpPurchaseNotFound;
        /// <summary>
        /// Mode switch compared with FEP.Global.OpenModeByLMG.ADD and TYPE; any other value makes
        /// the loading, key and insert methods skip their mode-specific work.
        /// </summary>
        public string flag;

        /// <summary>
        /// Defaults to ADD mode with IsDeclare true, empty inputs and every warning element
        /// collapsed.
        /// </summary>
        public NoneFillingIngormationViewModel()
        {
            ProgressBarVisibility = Visibility.Collapsed;
            ListLdlp_no = new List<string>();
            IsDeclare = true;
            _LBviewVisibility = Visibility.Collapsed;
            existingKeys = new List<string>();
            sb_ym = "";
            bgdNoBuilder = new StringBuilder();

            sb_pc = "";
            _WarningText = "";
            _DataGridOneItemsSource = "";
            _BgdDuplicateVisibility = Visibility.Collapsed;

            this.exportlist = new List<ExportDetailDeclarationEntity>();
            this.purchaselist = new List<PurchaseDetailDeclarationEntity>();
            this.dbtsDetail = new List<dbts_info>();
            sbym_sbpc = String.Empty;
            flag = FEP.Global.OpenModeByLMG.ADD;
            ldlpExportNotFound = new List<string>();
            ldlpPurchaseNotFound = new List<string>();
            // Placeholder text with "--" in place of the numbers, shown until SelectData fills in
            // real counts.
            _CountItemsSource = "记录总数：-- 条。表体数据中出现了--条表头中没有记录的料件代码，--条表头中没有记录的报关单编号，表体数据和表头仅在报关单编号有效期限内值匹配。";
           
        }
        /// <summary>
        /// Starts SelectData on a thread-pool task and returns immediately, showing the progress
        /// bar around the load; an exception hides the bar and is written to the log instead of
        /// reaching the caller.
        /// </summary>
        public void Intital()
        {
            Action temp = delegate
            {
                try
                {
                    // The task runs off the UI thread, so the visibility change is marshalled
                    // through the dispatcher and completes before loading begins.
                    Application.Current.Dispatcher.Invoke(new Action(delegate { ProgressBarVisibility = Visibility.Visible; }));
                    SelectData();
                    //数据加载完毕后进度条隐藏
                    Application.Current.Dispatcher.Invoke(new Action(delegate { ProgressBarVisibility = Visibility.Collapsed; }));
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate { ProgressBarVisibility = Visibility.Collapsed; }));
                    CommonFunctions.WriteExceptionLog(ex, "");
                }
            };
            Task.Factory.StartNew(temp);
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        public void SelectData()
        {
            // ADD mode queries both source tables for the codes in ListLdlp_no, sets
            // CountItemsSource, then compares the distinct ldlp_no sets of the two results to
            // decide whether warning 2 is needed.
            if (flag == FEP.Global.OpenModeByLMG.ADD)
            {
                // Builds "'A','B'," from ListLdlp_no, and the IN clauses below depend on the
                // trailing comma being removed exactly once.
                StringBuilder ldlpBuilder = new StringBuilder();
                foreach (var temp in ListLdlp_no)
                {
                    ldlpBuilder.Append(string.Format("'{0}',", temp));
                }
                string sqlExport = string.Empty;
                string sqlPurchase = string.Empty;
                if (IsDeclare)
                {
                    // Remove changes the builder itself, so this first call strips the trailing
                    // comma and every later ToString in this branch reuses the trimmed text; {A,B}
                    // gives "'A','B'" throughout. The UNION of rows matching sbym_sbpc and rows
                    // not matching it returns every row for these codes, without duplicates.
                    sqlExport = "select * from wm_bgd_list where SBYM_SBPC = '" + sbym_sbpc + "' and LDLP_NO in (" + ldlpBuilder.Remove(ldlpBuilder.Length - 1, 1).ToString()
                        + ") union select * from wm_bgd_list where SBYM_SBPC <> '" + sbym_sbpc + "' and LDLP_NO in (" + ldlpBuilder.ToString() + ")";
                    sqlPurchase = "select * from wm_bgd_ls where SBYM_SBPC = '" + sbym_sbpc + "' and LDLP_NO in (" + ldlpBuilder.ToString()
                        + ") union select * from wm_bgd_ls where SBYM_SBPC <> '" + sbym_sbpc + "' and LDLP_NO in (" + ldlpBuilder.ToString() + ")";
                }
                else
                {
                    // Without declaration, only rows of the current sbym_sbpc are taken, and only
                    // when their BGD_NO is not yet in dbts_info.
                    sqlExport = "select * from wm_bgd_list where BGD_NO not in (select BGD_NO from dbts_info) and SBYM_SBPC = '" + sbym_sbpc + "' and LDLP_NO in (" + ldlpBuilder.Remove(ldlpBuilder.Length - 1, 1).ToString() + ")";
                    sqlPurchase = "select * from wm_bgd_ls where BGD_NO not in (select BGD_NO from dbts_info) and SBYM_SBPC = '" + sbym_sbpc + "' and LDLP_NO in (" + ldlpBuilder.ToString() + ")";
                }
                exportlist = new List<ExportDetailDeclarationEntity>(dbl.QueryData<ExportDetailDeclarationEntity>(sqlExport));
                purchaselist = new List<PurchaseDetailDeclarationEntity>(dbl.QueryData<PurchaseDetailDeclarationEntity>(sqlPurchase));
                // The three numbers are the count of input codes, the count of export rows and the
                // count of purchase rows.
                CountItemsSource = string.Format(@"记录总数：{0} 条。表体数据中出现了{1}条表头中没有记录的料件代码，{2}条表头中没有记录的报关单编号，表体数据和表头仅在报关单编号有效期限内值匹配。", ListLdlp_no.Count, exportlist.Count, purchaselist.Count);
                ldlpExportNotFound.Clear();
                ldlpPurchaseNotFound.Clear();

                // Only the number of distinct codes on each side is compared, and equal counts end
                // the method without a warning.
                int exportLdlpCount = exportlist.Select(e => e.ldlp_no).Distinct().ToList().Count;
                int purchaseLdlpCount = purchaselist.Select(p => p.ldlp_no).Distinct().ToList().Count;
                if (exportLdlpCount == purchaseLdlpCount)
                {
                    return;
                }
                // When purchase has more distinct codes, the purchase codes missing from export
                // are collected, one entry per purchase row, so a code can appear more than once;
                // for example, purchase {A,A,B} against export {A} gives [B].
                if (exportLdlpCount <= purchaseLdlpCount)
                {
                    ldlpExportNotFound = purchaselist.Where(p => !exportlist.Select(e => e.ldlp_no).Distinct().ToList().Contains(p.ldlp_no)).Select(p => p.ldlp_no).ToList();
                    // ShowWarning(2) checks ldlpExportNotFound first, and only one of the two
                    // lists is non-empty after this run because both were cleared above.
                    ShowWarning(2);
                    return;
                }
                // Otherwise export has more distinct codes, and the export codes absent from
                // purchase are collected instead.
                ldlpPurchaseNotFound = exportlist.Where(e => !purchaselist.Select(p => p.ldlp_no).Distinct().ToList().Contains(e.ldlp_no)).Select(e => e.ldlp_no).ToList();
                ShowWarning(2);
                return;
            }
            // TYPE mode loads nothing here and only reports the size of dbtsDetail.
            if (flag == FEP.Global.OpenModeByLMG.TYPE)
            {
                CountItemsSource = string.Format(@"记录总数：{0} 条。表体数据和表头仅在报关单编号有效期限内值匹配。", dbtsDetail.Count);
            }
        }

        /// <summary>
        /// 返回含有某个 "年月 /PC号 /二次理货标志" 的记录总条数
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        /// <param name="isSH"></param>
        /// <param name="sb_pc"></param>
        /// <returns></returns>
        public int checkSbInfoCount(string tabName, string sb_ym, bool isSH, string sb_pc = "")
        {
            // The clause starts with a {0} placeholder that string.Format fills with sb_ym, and
            // sb_pc is added only when non-empty; for example, sb_ym "X", isSH true and sb_pc "03"
            // give " sb_ym = 'X' and BC_ZT_CODE1 = '2CL' and sb_pc = '03'".
            StringBuilder whereBuilder = new StringBuilder();
            whereBuilder.Append(" sb_ym = '{0}'");
            if (isSH == true)
            {
                whereBuilder.Append(" and BC_ZT_CODE1 = '2CL'");
            }
            else
            {
                whereBuilder.Append(" and BC_ZT_CODE1 <> '2CL'");
            }
            string where = string.Format(whereBuilder.ToString(), sb_ym);
            if (!string.IsNullOrEmpty(sb_pc))
            {
                where = where + " and sb_pc = '" + sb_pc + "'";
            }
            // GetDataAmount counts the rows of tabName that match the built condition.
            return new DataOperate().GetDataAmount(tabName, where);
        }

        public void ShowWarning(int warningNo)
        {
            // Sets WarningText and opens the warning flyout, where 1 means keys already stored, 2
            // means codes on one side only and 3 means other rows exist for the period; any other
            // number changes nothing.
            switch (warningNo)
            {
                case 1:
                    // If flag is neither ADD nor TYPE, no prefix is set and the keys are appended
                    // to whatever WarningText already held.
                    if (flag == FEP.Global.OpenModeByLMG.ADD)
                    {
                        WarningText = "以下料件代码已录入过值表体：";
                    }
                    else if (flag == FEP.Global.OpenModeByLMG.TYPE)
                    {
                        WarningText = "以下报关单编号已录入过值表体：";
                    }
                    // Each key is followed by a full-width comma, the last one included.
                    for (int i = 0; i < existingKeys.Count; i++)
                    {
                        WarningText = WarningText + existingKeys[i] + "，";
                    }
                    IsOpenFlyFail = true;
                    BgdDuplicateVisibility = Visibility.Visible;
                    // The confirm button stays available so QrCommand can carry on, and InsertWuxx
                    // then skips the keys listed here.
                    QrCommandvisibility = Visibility.Visible;
                    break;
                case 2:
                    // Export-side gaps take priority, and SelectData fills at most one of the two
                    // lists.
                    if (ldlpExportNotFound.Count > 0)
                    {
                        WarningText = "表头数据中出现了表体中没有记录的料件代码：";
                        foreach (var el in ldlpExportNotFound)
                        {
                            WarningText = WarningText + el + "，";
                        }
                    }
                    else
                    {
                        WarningText = "表体数据中出现了表头中没有记录的料件代码：";
                        foreach (var el in ldlpPurchaseNotFound)
                        {
                            WarningText = WarningText + el + "，";
                        }
                    }
                    IsOpenFlyFail = true;
                    BgdDuplicateVisibility = Visibility.Visible;
                    // Unlike cases 1 and 3, this case hides the confirm button.
                    QrCommandvisibility = Visibility.Collapsed;
                    break;
                case 3:
                    // A fixed text is used here because the period check in OKCommand finds no
                    // specific keys to list.
                    WarningText = "导入文件有效期限内的料件代码重复--值料件表体存在重复料件代码";
                    IsOpenFlyFail = true;
                    BgdDuplicateVisibility = Visibility.Visible;
                    QrCommandvisibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Queues one SQL batch in a fixed order (delete this period's dbts_info rows, the inserts,
        /// then flag updates) and runs it in a single ExcuteSql call. It returns the number of
        /// inserts queued when ExcuteSql reports more than zero, and otherwise returns ExcuteSql's
        /// own result.
        /// </summary>
        public int InsertWuxx()
        {
            StringBuilder strb1 = new StringBuilder();
            List<string> listSql = new List<string>();
            List<string> listBgdExisting = new List<string>();
            int updateRowCounts = 0;
            // The delete is only queued here, so GetMaxSb_no below still reads the table as it was
            // before the delete.
            listSql.Add("delete from dbts_info where sb_ym = '" + sb_ym + "' and sb_pc = '" + sb_pc + "'");
            // This seed sb_no is passed through Calculation_sbno before every insert, and each
            // result becomes the input for the next insert.
            string sb_no = dbl.GetMaxSb_no("dbts_info", " sb_ym = '" + sb_ym + "' and sb_pc = '" + sb_pc + "'");
            // bgdNoBuilder comes from LoadExistingData; numbers found in wd_ckbgd_it end up in
            // listBgdExisting and give their inserted rows bgd_flag '1'.
            if (bgdNoBuilder.Length > 0)
            {
                List<ckbgd> _2clist = new List<ckbgd>(dbl.QueryData<ckbgd>("select bgd_no from wd_ckbgd_it where bgd_no in (" + bgdNoBuilder.Remove(bgdNoBuilder.Length - 1, 1).ToString() + ")"));
                if (_2clist != null && _2clist.Count > 0)
                {
                    listBgdExisting = _2clist.Select(c => c.bgd_no).ToList();
                }
            }

            // ADD mode walks each input code that is not already stored, then each distinct cmcode
            // for that code, and pairs the export and purchase rows of that ldlp_no/cmcode group
            // by position.
            if (flag == FEP.Global.OpenModeByLMG.ADD)
            {
                foreach (var importLdlp in ListLdlp_no)
                {
                    if (existingKeys.Contains(importLdlp))
                    {
                        continue;
                    }
                    // cmcodes come only from export rows, so purchase rows whose cmcode has no
                    // export row for this code produce no insert.
                    var _cmcodes = exportlist.Where(x => x.ldlp_no == importLdlp).Select(x => x.cmcode).Distinct().ToList();
                    foreach (var imcmcode in _cmcodes)
                    {
                        var _exportByLdlpCmcode = exportlist.Where(x => x.ldlp_no == importLdlp && x.cmcode == imcmcode).ToList();
                        var _purchaseByLdlpCmcode = purchaselist.Where(p => p.ldlp_no == importLdlp && p.cmcode == imcmcode).ToList();

                        // With at least as many export rows as purchase rows, one row is inserted
                        // per export row, and the n-th export row takes the n-th purchase zyfp_no,
                        // falling back to the first one; 3 export and 2 purchase rows give
                        // purchase[0], purchase[1], purchase[0].
                        if (_exportByLdlpCmcode.Count >= _purchaseByLdlpCmcode.Count)
                        {
                            int n = 0;
                            foreach (var exportItem in _exportByLdlpCmcode)
                            {
                                n++;
                                string zyfp_no = "";
                                sb_no = dbl.Calculation_sbno(sb_no);
                                // Count < n means this export row's position is past the end of
                                // the purchase list.
                                if (_purchaseByLdlpCmcode.Count < n)
                                {
                                    zyfp_no = _purchaseByLdlpCmcode[0].zyfp_no;
                                }
                                else
                                {
                                    zyfp_no = _purchaseByLdlpCmcode[n - 1].zyfp_no;
                                }
                                strb1 = new StringBuilder();
                                strb1.AppendLine("insert into dbts_info(");
                                strb1.AppendLine("dbts_ID,");
                                strb1.AppendLine("sb_ym,");
                                strb1.AppendLine("sb_pc,");
                                strb1.AppendLine("sb_no,");
                                strb1.AppendLine("ldlp_no,");
                                strb1.AppendLine("bgd_no,");
                                strb1.AppendLine("dlzm_no,");
                                strb1.AppendLine("lj_date,");
                                strb1.AppendLine("bgd_flag,");
                                strb1.AppendLine("zyfp_no");
                                strb1.AppendLine(")");
                                strb1.AppendLine("values(");
                                strb1.AppendLine("'" + Guid.NewGuid().ToString("N") + "',");
                                strb1.AppendLine("'" + Sb_ym + "',");
                                strb1.AppendLine("'" + Sb_pc + "',");
                                strb1.AppendLine("'" + sb_no + "',");
                                strb1.AppendLine("'" + exportItem.ldlp_no + "',");
                                // Exactly one of the bgd_no and dlzm_no columns is filled: dlzm_no
                                // when the export row has one, and bgd_no otherwise.
                                if (string.IsNullOrEmpty(exportItem.dlzm_no))
                                {
                                    strb1.AppendLine("'" + exportItem.bgd_no + "',");
                                    strb1.AppendLine("'',");
                                }
                                else
                                {
                                    strb1.AppendLine("'',");
                                    strb1.AppendLine("'" + exportItem.dlzm_no + "',");
                                }
                                strb1.AppendLine("'" + exportItem.lj_date.ToString("yyyy-MM-dd") + "',");
                                // This flag checks the row's bgd_no even when dlzm_no is the value
                                // being written.
                                if (listBgdExisting.Contains(exportItem.bgd_no))
                                {
                                    strb1.AppendLine("'1',");
                                }
                                else
                                {
                                    strb1.AppendLine("'0',");
                                }
                                strb1.AppendLine("'" + zyfp_no + "'");
                                strb1.AppendLine(")");
                                listSql.Add(strb1.ToString());
                                updateRowCounts++;
                            }
                            // The export-driven rows cover this group, so the purchase-driven
                            // branch below is skipped.
                            continue;
                        }

                        // With more purchase rows, one row is inserted per purchase row, and the
                        // m-th purchase row takes its number and date from the m-th export row,
                        // falling back to the first; 1 export and 3 purchase rows use export[0]
                        // three times.
                        int m = 0;
                        foreach (var p in _purchaseByLdlpCmcode)
                        {
                            m++;
                            string bgd_no = "";
                            string lj_date = "";
                            sb_no = dbl.Calculation_sbno(sb_no);
                            if (_exportByLdlpCmcode.Count < m)
                            {
                                // Both branches take dlzm_no when present and bgd_no otherwise;
                                // only the order of the test differs.
                                if (string.IsNullOrEmpty(_exportByLdlpCmcode[0].dlzm_no))
                                {
                                    bgd_no = _exportByLdlpCmcode[0].bgd_no;
                                }
                                else
                                {
                                    bgd_no = _exportByLdlpCmcode[0].dlzm_no;
                                }
                                lj_date = _exportByLdlpCmcode[0].lj_date.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(_exportByLdlpCmcode[m - 1].dlzm_no))
                                {
                                    bgd_no = _exportByLdlpCmcode[m - 1].dlzm_no;
                                }
                                else
                                {
                                    bgd_no = _exportByLdlpCmcode[m - 1].bgd_no;
                                }
                                lj_date = _exportByLdlpCmcode[m - 1].lj_date.ToString("yyyy-MM-dd");
                            }
                            strb1 = new StringBuilder();
                            strb1.AppendLine("insert into dbts_info(");
                            strb1.AppendLine("dbts_ID,");
                            strb1.AppendLine("sb_ym,");
                            strb1.AppendLine("sb_pc,");
                            strb1.AppendLine("sb_no,");
                            strb1.AppendLine("ldlp_no,");
                            strb1.AppendLine("bgd_no,");
                            strb1.AppendLine("dlzm_no,");
                            strb1.AppendLine("lj_date,");
                            strb1.AppendLine("bgd_flag,");
                            strb1.AppendLine("zyfp_no");
                            strb1.AppendLine(")");
                            strb1.AppendLine("values(");
                            strb1.AppendLine("'" + Guid.NewGuid().ToString("N") + "',");
                            strb1.AppendLine("'" + Sb_ym + "',");
                            strb1.AppendLine("'" + Sb_pc + "',");
                            strb1.AppendLine("'" + sb_no + "',");
                            strb1.AppendLine("'" + p.ldlp_no + "',");
                            // Here the single chosen value is routed by length: exactly 21
                            // characters goes to the bgd_no column, and any other length goes to
                            // dlzm_no.
                            if (bgd_no.Length == 21)
                            {
                                strb1.AppendLine("'" + bgd_no + "',");
                                strb1.AppendLine("'',");
                            }
                            else
                            {
                                strb1.AppendLine("'',");
                                strb1.AppendLine("'" + bgd_no + "',");
                            }
                            strb1.AppendLine("'" + lj_date + "',");
                            // The value tested may be a dlzm_no, and it gets '1' only if it
                            // appears among the wd_ckbgd_it results.
                            if (listBgdExisting.Contains(bgd_no))
                            {
                                strb1.AppendLine("'1',");
                            }
                            else
                            {
                                strb1.AppendLine("'0',");
                            }
                            // In this branch zyfp_no comes from the purchase row itself, whereas
                            // the export-driven branch borrows it by position.
                            strb1.AppendLine("'" + p.zyfp_no + "'");
                            strb1.AppendLine(")");
                            listSql.Add(strb1.ToString());
                            updateRowCounts++;
                        }
                    }
                }

                // The list is rebuilt from every input code, including those skipped above as
                // already stored.
                StringBuilder ldlpBuilder = new StringBuilder();
                foreach (var importLdlp in ListLdlp_no)
                {
                    ldlpBuilder.Append(string.Format("'{0}',", importLdlp));
                }
                if (ldlpBuilder.Length > 0)
                {
                    // In declaration mode all four flags are set to '1'. The ZYFP_FLAG updates
                    // select from dbts_info and are queued after the inserts, so in list order
                    // they see the new rows.
                    if (IsDeclare)
                    {
                        // As in SelectData, the first Remove trims the trailing comma for all
                        // statements that follow.
                        listSql.Add("update wm_bgd_list set DBTS_FLAG = '1' where LDLP_NO in (" + ldlpBuilder.Remove(ldlpBuilder.Length - 1, 1).ToString() + ")");
                        listSql.Add("update wm_bgd_ls set DBTS_FLAG = '1' where LDLP_NO in (" + ldlpBuilder.ToString() + ")");
                        listSql.Add(string.Concat("update wm_bgd_list set ZYFP_FLAG = '1' where LDLP_NO in (", ldlpBuilder.ToString(), ") and BGD_NO in (select BGD_NO from dbts_info where LDLP_NO in (", ldlpBuilder.ToString(), "))"));
                        listSql.Add(string.Concat("update wm_bgd_ls set ZYFP_FLAG = '1' where LDLP_NO in (", ldlpBuilder.ToString(), ") and ZYFP_NO in (select ZYFP_NO from dbts_info where LDLP_NO in (", ldlpBuilder.ToString(), "))"));
                        listSql.Add("update wm_bgd_list set SB_FLAG = '1' where LDLP_NO in (" + ldlpBuilder.ToString() + ")");
                        listSql.Add("update wm_bgd_ls set SB_FLAG = '1' where LDLP_NO in (" + ldlpBuilder.ToString() + ")");
                        listSql.Add("update wm_bgd_list set DECLARE_FLAG = '1' where LDLP_NO in (" + ldlpBuilder.ToString() + ")");
                        listSql.Add("update wm_bgd_ls set DECLARE_FLAG = '1' where LDLP_NO in (" + ldlpBuilder.ToString() + ")");
                    }
                    else
                    {
                        // In non-declaration mode DBTS_FLAG is set while SB_FLAG and DECLARE_FLAG
                        // are reset to '0', and ZYFP_FLAG is left untouched.
                        listSql.Add("update wm_bgd_list set DBTS_FLAG = '1' where LDLP_NO in (" + ldlpBuilder.Remove(ldlpBuilder.Length - 1, 1).ToString() + ")");
                        listSql.Add("update wm_bgd_ls set DBTS_FLAG = '1' where LDLP_NO in (" + ldlpBuilder.ToString() + ")");
                        listSql.Add("update wm_bgd_list set SB_FLAG = '0' where LDLP_NO in (" + ldlpBuilder.ToString() + ")");
                        listSql.Add("update wm_bgd_ls set SB_FLAG = '0' where LDLP_NO in (" + ldlpBuilder.ToString() + ")");
                        listSql.Add("update wm_bgd_list set DECLARE_FLAG = '0' where LDLP_NO in (" + ldlpBuilder.ToString() + ")");
                        listSql.Add("update wm_bgd_ls set DECLARE_FLAG = '0' where LDLP_NO in (" + ldlpBuilder.ToString() + ")");
                    }
                }
            }
            else if (flag == FEP.Global.OpenModeByLMG.TYPE)
            {
                // TYPE mode inserts one row per dbtsDetail item whose "bgd_no|zyfp_no" key is not
                // already stored, with ldlp_no and dlzm_no left empty.
                foreach (var item in dbtsDetail)
                {
                    if (existingKeys.Contains(item.bgd_no + "|" + item.zyfp_no))
                    {
                        continue;
                    }
                    sb_no = dbl.Calculation_sbno(sb_no);
                    strb1 = new StringBuilder();
                    strb1.AppendLine("insert into dbts_info(");
                    strb1.AppendLine("dbts_ID,");
                    strb1.AppendLine("sb_ym,");
                    strb1.AppendLine("sb_pc,");
                    strb1.AppendLine("sb_no,");
                    strb1.AppendLine("ldlp_no,");
                    strb1.AppendLine("bgd_no,");
                    strb1.AppendLine("dlzm_no,");
                    strb1.AppendLine("lj_date,");
                    strb1.AppendLine("bgd_flag,");
                    strb1.AppendLine("zyfp_no");
                    strb1.AppendLine(")");
                    strb1.AppendLine("values(");
                    strb1.AppendLine("'" + Guid.NewGuid().ToString("N") + "',");
                    strb1.AppendLine("'" + Sb_ym + "',");
                    strb1.AppendLine("'" + Sb_pc + "',");
                    strb1.AppendLine("'" + sb_no + "',");
                    strb1.AppendLine("'',");
                    strb1.AppendLine("'" + item.bgd_no + "',");
                    strb1.AppendLine("'',");
                    // lj_date is nullable, and .Value throws InvalidOperationException for an item
                    // without a date, which stops the whole batch before anything runs.
                    strb1.AppendLine("'" + item.lj_date.Value.ToString("yyyy-MM-dd") + "',");
                    if (listBgdExisting.Contains(item.bgd_no))
                    {
                        strb1.AppendLine("'1',");
                    }
                    else
                    {
                        strb1.AppendLine("'0',");
                    }
                    strb1.AppendLine("'" + item.zyfp_no + "'");
                    strb1.AppendLine(")");
                    listSql.Add(strb1.ToString());
                    updateRowCounts++;
                }

                // These lists cover every dbtsDetail item, skipped ones included.
                StringBuilder idBuilder = new StringBuilder();
                StringBuilder keyBuilder = new StringBuilder();
                foreach (var item in dbtsDetail)
                {
                    idBuilder.Append(string.Format("'{0}',", item.dbts_ID));
                    // The key joins bgd_no and zyfp_no with no separator to match concat(BGD_NO,
                    // ZYFP_NO) in SQL, whereas existingKeys uses "|" between the two.
                    keyBuilder.Append(string.Format("'{0}',", item.bgd_no + item.zyfp_no));
                }
                if (idBuilder.Length > 0)
                {
                    // Each builder is trimmed once by its first Remove, and the later ToString
                    // calls reuse the trimmed text.
                    listSql.Add("update wm_bgd_ls set DBTS_FLAG = '1' where concat(BGD_NO, ZYFP_NO) in (" + keyBuilder.Remove(keyBuilder.Length - 1, 1).ToString() + ")");
                    listSql.Add(string.Concat("update dbts_info set BGD_FLAG = '1' where dbts_ID in (", idBuilder.Remove(idBuilder.Length - 1, 1).ToString(), ") and bgd_no in (select bgd_no from wm_bgd_ls where dbts_ID in (", idBuilder.ToString(), "))"));
                    listSql.Add("update wm_bgd_list set DBTS_FLAG = '1' where dbts_ID in (" + idBuilder.ToString() + ")");
                    listSql.Add("update wm_bgd_ls set SB_FLAG = '1' where dbts_ID in (" + idBuilder.ToString() + ")");
                }
            }

            // The delete, the inserts and the updates are all handed over together in the order
            // they were queued.
            int executeCount = new DataOperate().ExcuteSql(listSql);
            if (executeCount > 0)
            {
                return updateRowCounts;
            }
            return executeCount;
        }

        /// <summary>
        /// Refreshes existingKeys and bgdNoBuilder for the current Sb_ym/Sb_pc, and InsertWuxx and
        /// ShowWarning(1) depend on both.
        /// </summary>
        private void LoadExistingData()
        {
            existingKeys.Clear();
            StringBuilder ldlpBuilder = new StringBuilder();
            bgdNoBuilder = new StringBuilder();
            string sql = "";
            if (flag == FEP.Global.OpenModeByLMG.ADD)
            {
                foreach (var item in exportlist)
                {
                    // Only export rows without a dlzm_no add their bgd_no to the wd_ckbgd_it
                    // lookup.
                    if (string.IsNullOrEmpty(item.dlzm_no))
                    {
                        bgdNoBuilder.Append(string.Format("'{0}',", item.bgd_no));
                    }
                    // Codes are de-duplicated by searching the builder's text for the code before
                    // appending it.
                    if (!ldlpBuilder.ToString().Contains(item.ldlp_no))
                    {
                        ldlpBuilder.Append(string.Format("'{0}',", item.ldlp_no));
                    }
                }
                sql = string.Format("select ldlp_no from dbts_info where sb_ym = '" + Sb_ym + "' and sb_pc = '" + Sb_pc + "' and LDLP_NO in (" + ldlpBuilder.Remove(ldlpBuilder.Length - 1, 1).ToString() + ")", new object[0]);
            }
            else if (flag == FEP.Global.OpenModeByLMG.TYPE)
            {
                // TYPE keys concatenate bgd_no and zyfp_no to match the concat() in the query
                // below.
                foreach (var item in dbtsDetail)
                {
                    ldlpBuilder.Append(string.Format("'{0}',", item.bgd_no + item.zyfp_no));
                    bgdNoBuilder.Append(string.Format("'{0}',", item.bgd_no));
                }
                sql = string.Format("select bgd_no, zyfp_no from dbts_info where sb_ym = '" + Sb_ym + "' and sb_pc = '" + Sb_pc + "' and concat(bgd_no, zyfp_no) in (" + ldlpBuilder.Remove(ldlpBuilder.Length - 1, 1).ToString() + ")", new object[0]);
            }
            DataSet _dsExisting = dbl.QueryTableDs(sql);
            // A null result, a result with no table or a table with no rows leaves existingKeys
            // empty, which lets OKCommand go straight to import.
            if (_dsExisting != null && _dsExisting.Tables.Count > 0 && _dsExisting.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in _dsExisting.Tables[0].Rows)
                {
                    if (flag == FEP.Global.OpenModeByLMG.ADD)
                    {
                        // ADD keys are plain codes, while TYPE keys use the "bgd_no|zyfp_no" form
                        // that InsertWuxx checks.
                        existingKeys.Add(row["ldlp_no"].ToString());
                    }
                    else if (flag == FEP.Global.OpenModeByLMG.TYPE)
                    {
                        existingKeys.Add(row["bgd_no"].ToString() + "|" + row["zyfp_no"].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Each get returns a new RelayCommand. The command validates input, loads the existing
        /// keys, then blocks the import, warns or imports, checking in that order.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                return new RelayCommand<Window>(delegate(Window w)
                {
                    try
                    {
                        // This ignores repeated clicks while a load or import is showing the
                        // progress bar.
                        if (ProgressBarVisibility == Visibility.Visible)
                        {
                            return;
                        }
                        LbViewVisibility = Visibility.Collapsed;
                        // ValidateInput writes its own message to DataGridOneItemsSource when it
                        // fails.
                        if (!ValidateInput(Sb_ym, Sb_pc))
                        {
                            LbViewVisibility = Visibility.Visible;
                            return;
                        }
                        if (DataGridOneItemsSource.Length > 0)
                        {
                            LbViewVisibility = Visibility.Visible;
                            return;
                        }
                        ProgressBarVisibility = Visibility.Visible;
                        LbViewVisibility = Visibility.Collapsed;
                        // Must run before the checks below, because they and InsertWuxx read the
                        // keys and numbers it fills.
                        LoadExistingData();
                        // Any existing row for this period with BC_ZT_CODE1 '2CL' blocks the
                        // import with a message rather than a warning.
                        if (checkSbInfoCount("dbts_info", Sb_ym, true, Sb_pc) > 0)
                        {
                            DataGridOneItemsSource = "报关单编号重复";
                            LbViewVisibility = Visibility.Visible;
                            ProgressBarVisibility = Visibility.Collapsed;
                            return;
                        }
                        // Other rows for the period give warning 3, already-stored keys give
                        // warning 1, and only when neither applies does the import start.
                        if (checkSbInfoCount("dbts_info", Sb_ym, false, Sb_pc) > 0)
                        {
                            ShowWarning(3);
                        }
                        else if (existingKeys.Count > 0)
                        {
                            ShowWarning(1);
                        }
                        else
                        {
                            QrImport(w);
                        }
                        // The bar is hidden right away, and QrImport shows and hides it again from
                        // its own task.
                        ProgressBarVisibility = Visibility.Collapsed;
                    }
                    catch (Exception ex)
                    {
                        ProgressBarVisibility = Visibility.Collapsed;
                        // Exceptions here are only written to the console.
                        Console.WriteLine(ex);
                    }
                }
                    );
            }
        }
        /// <summary>
        /// Closes the dialog by setting DialogResult to false, and does nothing when no window is
        /// passed.
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(delegate(Window w)
                {
                    if (w != null)
                    {
                        w.DialogResult = false;
                    }
                }
                    );
            }
        }
        /// <summary>
        /// Left-pads the batch number to two digits ("3" becomes "03") and leaves longer values
        /// unchanged; writing through the property updates the bound box.
        /// </summary>
        public ICommand SbpcLostFocus
        {
            get
            {
                return new RelayCommand(delegate
                {
                    if (!string.IsNullOrEmpty(sb_pc))
                    {
                        Sb_pc = sb_pc.PadLeft(2, '0');
                    }
                }
                    );
            }
        }
        /// <summary>
        /// Confirm path from the warning flyout, which branches on the text of WarningText. For
        /// warning 1 it imports only if existingKeys is empty, and since nothing reloads it here, a
        /// non-empty list shows the same warning again. Warning 2 texts import directly, and any
        /// other text does not import.
        /// </summary>
        public ICommand QrCommand
        {
            get
            {
                return new RelayCommand<Window>(delegate(Window w)
                {
                    try
                    {
                        ProgressBarVisibility = Visibility.Visible;
                        if (WarningText.Contains("已录入过值表体"))
                        {
                            if (existingKeys.Count > 0)
                            {
                                ShowWarning(1);
                            }
                            else
                            {
                                QrImport(w);
                            }
                        }
                        else if (WarningText.Contains("表头中没有记录") || WarningText.Contains("表体中没有记录"))
                        {
                            QrImport(w);
                        }
                        ProgressBarVisibility = Visibility.Collapsed;
                    }
                    catch (Exception ex)
                    {
                        ProgressBarVisibility = Visibility.Collapsed;
                        Console.WriteLine(ex);
                    }
                });
            }
        }
        public RelayCommand<Window> QrCancelCommand
        {
            get
            {
                return new RelayCommand<Window>(delegate(Window w)
                {
                    if (w != null)
                    {
                        w.DialogResult = false;
                    }
                }
                    );
            }
        }
        /// <summary>
        /// Returns immediately while InsertWuxx runs on a task; after it finishes, the dispatcher
        /// shows a lower-right message with the number of rows written and sets DialogResult to
        /// true, which closes this dialog.
        /// </summary>
        public void QrImport(Window thisWindow)
        {
            Task.Factory.StartNew(delegate
            {
                ProgressBarVisibility = Visibility.Visible;
                int updateRowCounts = InsertWuxx();
                // Hidden rather than Collapsed, so the bar keeps its layout space.
                ProgressBarVisibility = Visibility.Hidden;
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    WinLowerRightMsg win = new WinLowerRightMsg(true);
                    LowerRightMsgViewModel msg = win.DataContext as LowerRightMsgViewModel;
                    msg.Text = "导入成功";
                    msg.Title = "提示";
                    msg.ExplainText = "本次共写入" + updateRowCounts + "条记录。";
                    msg.IsEnableClick = false;
                    win.Show();
                    thisWindow.DialogResult = true;
                }));
            }
            );
        }

        /// <summary>
        /// Reads "实体.xml" from dir and picks the root child named after CurrentSBVersionType. It
        /// maps each entity's ENTITY_NAME to its columns keyed by COLUMN_NAME, where each column's
        /// map holds its attributes plus an optional DESC text. It returns null when the file
        /// cannot be loaded, and rethrows any later error wrapped in a new Exception.
        /// </summary>
        public Dictionary<string, Dictionary<string, Dictionary<string, string>>> GetEntityPropertyDic(string dir)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> entityDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            // dir is joined directly with the file name, so it must end with a path separator, as
            // AppDomain BaseDirectory does.
            string path = dir + "实体.xml";
            XmlDocument xmlDoc = new XmlDocument();//定义一个XML对象
            XmlReaderSettings settings = new XmlReaderSettings();
            // Dropping comments matters because the loops below cast every child node to
            // XmlElement.
            settings.IgnoreComments = true;//过滤xml中注释掉的内容
            try
            {
                XmlReader reader = XmlReader.Create(path, settings);
                xmlDoc.Load(reader);
            }
            catch
            {
                return null;
            }
            try
            {
                ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString();
                // The indexer returns the first child element with that name, or null when there
                // is none, which surfaces as an exception in the loop below.
                XmlElement root = xmlDoc.DocumentElement[ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString()];

                foreach (XmlElement element in root.ChildNodes)
                {
                    string entityName = string.Empty;
                    foreach (XmlAttribute xa in element.Attributes)
                    {
                        // An element without ENTITY_NAME is stored under an empty name, and a
                        // second such element makes Add throw.
                        if ("ENTITY_NAME".Equals(xa.Name))
                        {
                            entityName = xa.Value;
                        }
                    }
                    Dictionary<string, Dictionary<string, string>> propertyDic
                        = new Dictionary<string, Dictionary<string, string>>();
                    foreach (XmlElement subNode in element)
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        foreach (XmlAttribute xa in subNode.Attributes)
                        {
                            // A repeated attribute name, or an attribute literally named DESC
                            // alongside a DESC child, makes Dictionary.Add throw.
                            dic.Add(xa.Name, xa.Value);
                        }
                        if (subNode.SelectSingleNode("DESC") != null)
                        {
                            dic.Add("DESC", subNode.SelectSingleNode("DESC").InnerText);
                        }
                        // Every column element needs a COLUMN_NAME attribute; without it the
                        // indexer throws KeyNotFoundException, and a repeated name makes Add
                        // throw.
                        propertyDic.Add(dic["COLUMN_NAME"], dic);
                    }
                    entityDic.Add(entityName, propertyDic);
                }
                return entityDic;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with its full text as the message, so OKCommand's catch
                // receives it.
                throw new Exception(ex.ToString(), ex);
            }
        }
        private bool ValidateInput(string syear, string spcm)
        {
            //检验数据
            Dictionary<string, Dictionary<string, string>> entityDic = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> entityPropertyDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            string errorFieldName = null;
            // A null result from a missing file makes the indexing below throw, and OKCommand
            // catches that exception.
            entityPropertyDic = GetEntityPropertyDic(AppDomain.CurrentDomain.BaseDirectory);
            // Only the dbts_info rules are used, and an XML file without that entity throws
            // KeyNotFoundException.
            entityDic = entityPropertyDic["dbts_info"];
            bool flag = true;
            // The year-month is checked against the "sb_date" rule, and on failure the message
            // gets errorFieldName appended.
            if (!new BatchModifying().CheckInputData(entityDic, "sb_date", syear, ref errorFieldName, ""))
            {
                DataGridOneItemsSource = "年月格式不正确" + errorFieldName;
                return false;
            }
            DataGridOneItemsSource = "";
            // The batch number is checked against the "dbts_info_SB_PC" rule in the same way, and
            // each passing check clears the message so OKCommand can continue.
            if (!new BatchModifying().CheckInputData(entityDic, "dbts_info_SB_PC", spcm, ref errorFieldName, ""))
            {
                DataGridOneItemsSource = "PC号不正确。如果报关单编号重复，可能就是PC号重复了" + errorFieldName;
                return false;
            }
            DataGridOneItemsSource = "";
            return flag;
        }
    }
}
