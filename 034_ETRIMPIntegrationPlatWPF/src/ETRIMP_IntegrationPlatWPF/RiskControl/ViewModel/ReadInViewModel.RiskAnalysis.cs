/*
 * Runs a risk-control check of declaration data and turns the findings into the result grid that
 * the view binds to. ExecuteCheckDataCommand validates the query, resets per-run state and starts
 * a BackgroundWorker whose DoWork calls doAnalysisRiskDataControl. That method copies QueryParam
 * into QueryParam2, queries the database once per parameter set and analyses the returned tables.
 * The handle* methods then mark entries of the shared fylvInfoResultList, add them to
 * deleteRowList and collect keys in QueryParam2.FamilyPriceDefferenceList. Afterwards
 * getSelectedItemList and doRefashGview filter, sort and count those entries into
 * TaxesInfoResultList and the summary counters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Entities;
using ElraDor.Helper;
using ElraDor.Model;
using ETRIMP_Common;
using WinForms = System.Windows.Forms;
using MahAppsCtrl = MahApps.Metro.Controls;
using System.Data.SqlClient;
using System.Windows.Forms;
using CylaVio;
using System.Reflection.Emit;
using Newtonsoft.Json;
using ETRIMP_BusinessLogic;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class ReadInViewModel : ObservableObject
    {

        /// <summary>
        /// View instance handed to Window.GetWindow in ExecuteCheckDataCommand to find the hosting
        /// MainWindow.
        /// </summary>
        private ReadInView readInView = new ReadInView();

        /// <summary>
        /// Resolved on the first check command; it stays null while the hosting window's OwnView is
        /// not a MainView, because of the as-cast.
        /// </summary>
        private MainView MainView;


        /// <summary>
        /// Backing store of QueryParam; assigning through the property also re-runs
        /// doRefashGview(null).
        /// </summary>
        private RCQueryParam QueryParamModel = new RCQueryParam();

        /// <summary>
        /// While false, a doRefashGview call with a non-empty tdcode skips the filtering block;
        /// getSelectedItemList sets it back to false at its end.
        /// </summary>
        private bool isGviewUpdata = false;

        /// <summary>
        /// Created and wired in InitData, so InitData has to run before the check command or the
        /// analysis methods use it.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        private string windowsTitle = "";

        /// <summary>
        /// Raises the change notification on every set, even when the value is unchanged.
        /// </summary>
        public string WindowsTitle
        {
            get { return windowsTitle; }
            set
            {
                windowsTitle = value;
                RaisePropertyChanged("WindowsTitle");
            }
        }


        /// <summary>
        /// Filled once from GlobalSystemParam.DTCmcodeInfo by IdNameListInit; resetDTSList copies
        /// its entries into the per-run lists.
        /// </summary>
        private List<DataCheckTdcodeModel> IdNameList = new List<DataCheckTdcodeModel>();

        /// <summary>
        /// Runs on the worker thread; after the whole analysis returns it reports 100, which takes
        /// the percentage branch of bgDealData_ProgressChanged.
        /// </summary>
        private void bgDealData_DoWork(object sender, DoWorkEventArgs e)
        {
            doAnalysisRiskDataControl();
            backgroundWorker.ReportProgress(100);
        }
        /// <summary>
        /// BackgroundWorker raises this on the synchronization context that called RunWorkerAsync,
        /// so the wait animation is updated from the UI thread.
        /// </summary>
        private void bgDealData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A value of 0 shows the text-only animation; any other value uses the overload that
            // also shows the percentage.
            if (e.ProgressPercentage == 0)
            {
                GlobalMethod.Instance.ShowWaitAnimation("数据风控检测进度.....", false);
            }
            else
            {
                GlobalMethod.Instance.ShowWaitAnimation("数据风控检测进度", e.ProgressPercentage, false);
            }
        }

        /// <summary>
        /// Removes the wait animation when DoWork ends, whether the analysis finished, returned
        /// early after a SqlException or threw; e.Error and e.Cancelled are not read.
        /// </summary>
        private void bgDealData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            GlobalMethod.Instance.RemoveWaitAnimation();
        }

        /// <summary>
        /// Prepares the view-model for its first run; the worker has to be wired here before
        /// ExecuteCheckDataCommand can start it.
        /// </summary>
        private void InitData()
        {
            // Going through the QueryParam setter also runs doRefashGview(null); that does
            // filtering work only when fylvInfoResultList already has entries, and otherwise just
            // re-applies row selection.
            QueryParam = new RCQueryParam();
            IdNameListInit();
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += bgDealData_DoWork;
            backgroundWorker.ProgressChanged += bgDealData_ProgressChanged;
            backgroundWorker.RunWorkerCompleted += bgDealData_RunWorkerCompleted;
            // ReportProgress throws InvalidOperationException unless WorkerReportsProgress is
            // true, and CancelAsync throws unless WorkerSupportsCancellation is true, so both
            // flags are required by the calls made later.
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;
            // Title is a fixed prefix followed by the short name of the local department.
            WindowsTitle = "风控数据检测 - " + GlobalSystemParam.LocalMachineInfo.deptinfo.sname;

            List<string> imgList = new List<string>();
            imgList.Add("pack://siteoforigin:,,,/Image/ico/icoYK/rcda_alt.ico");
            RepotTitle = "风控数据检测";
            ReportTitleBarImgList = imgList;
        }

        /// <summary>
        /// Parses comma-separated entries into IdNameList. Example: "A1,Name,true,FALSE" has four
        /// fields, so it adds tdcode A1, tdname Name, isSetting true, IsTaxRebate false. An entry
        /// with exactly three fields is skipped and parsing goes on; one with fewer than three
        /// fields ends the loop, so later entries are ignored. The list is never cleared, so a
        /// second call appends duplicates.
        /// </summary>
        private void IdNameListInit()
        {
            List<string> strResultList = RCHelper.GetStrListByString(GlobalSystemParam.DTCmcodeInfo);
            foreach (string item in strResultList)
            {
                // Only the whole entry is trimmed; "A1, Name,..." keeps the leading space in
                // tdname.
                string[] fieldArr = item.Trim().Split(',');
                if (fieldArr.Length > 3)
                {
                    // The flag text is compared after ToUpper, so "true", "True" and "TRUE" all
                    // give true, and any other text gives false.
                    IdNameList.Add(new DataCheckTdcodeModel
                    {
                        tdcode = fieldArr[0],
                        tdname = fieldArr[1],
                        isSetting = fieldArr[2].ToUpper() == "TRUE" ? true : false,
                        IsTaxRebate = fieldArr[3].ToUpper() == "TRUE" ? true : false
                    });
                    continue;
                }
                if (fieldArr.Length < 3)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the per-run item lists from IdNameList, so each run starts from the configured
        /// isSetting values.
        /// </summary>
        private void resetDTSList()
        {
            DtsTdcodeCollection = new List<DataCheckTdcodeModel>();
            ContentsTdcodeCollection = new List<DataCheckTdcodeModel>();
            // ToList evaluates the filter against the newly created empty DtsTdcodeCollection
            // before any Add, so every IdNameList entry passes and is copied once.
            IdNameList.Where(b => !DtsTdcodeCollection.Contains(b)).ToList().ForEach(b =>
            {
                DataCheckTdcodeModel item = new DataCheckTdcodeModel
                {
                    tdcode = b.tdcode,
                    tdname = b.tdname,
                    isSetting = b.isSetting,
                    IsTaxRebate = b.IsTaxRebate
                };

                // The same copy goes into both lists, so changing isSetting on an item in one list
                // is seen in the other; IdNameList itself is left untouched.
                DtsTdcodeCollection.Add(item);
                ContentsTdcodeCollection.Add(item);
            });
        }

        #region //UI元素绑定属性
        /// <summary>
        /// Setting it re-runs doRefashGview(null) against the new parameters instead of raising a
        /// change notification.
        /// </summary>
        public RCQueryParam QueryParam
        {
            get
            {
                return QueryParamModel;
            }
            set
            {
                QueryParamModel = value;
                doRefashGview(null);
            }
        }

        private List<DataCheckTdcodeModel> tdcodeCollection = new List<DataCheckTdcodeModel>();
        public List<DataCheckTdcodeModel> TdcodeCollection
        {
            get
            {
                return tdcodeCollection;
            }
            set
            {
                tdcodeCollection = value;
                RaisePropertyChanged("TdcodeCollection");
            }
        }

        /// <summary>
        /// Replaced on every run by resetDTSList; after a reset it shares item instances with
        /// ContentsTdcodeCollection.
        /// </summary>
        private List<DataCheckTdcodeModel> dtsTdcodeCollection = new List<DataCheckTdcodeModel>();
        public List<DataCheckTdcodeModel> DtsTdcodeCollection
        {
            get
            {
                return dtsTdcodeCollection;
            }
            set
            {
                dtsTdcodeCollection = value;
                RaisePropertyChanged("DtsTdcodeCollection");
            }
        }

        /// <summary>
        /// Set to false together with ContentsAreaEnable when a check run starts.
        /// </summary>
        private bool listAreaEnable = true;
        public bool ListAreaEnable
        {
            get
            {
                return listAreaEnable;
            }
            set
            {
                listAreaEnable = value;
                RaisePropertyChanged("ListAreaEnable");
            }
        }

        private bool contentsAreaEnable = true;
        public bool ContentsAreaEnable
        {
            get
            {
                return contentsAreaEnable;
            }
            set
            {
                contentsAreaEnable = value;
                RaisePropertyChanged("ContentsAreaEnable");
            }
        }

        /// <summary>
        /// Replaced by resetDTSList at the start of each run and replaced again by
        /// getSelectedItemList with a filtered list when the current selection is not a check id.
        /// </summary>
        private List<DataCheckTdcodeModel> contentsTdcodeCollection = new List<DataCheckTdcodeModel>();
        public List<DataCheckTdcodeModel> ContentsTdcodeCollection
        {
            get
            {
                return contentsTdcodeCollection;
            }
            set
            {
                contentsTdcodeCollection = value;
                RaisePropertyChanged("ContentsTdcodeCollection");
            }
        }
        private List<DataCheckTdcodeModel> contentsTdcodeCollection2 = new List<DataCheckTdcodeModel>();
        public List<DataCheckTdcodeModel> ContentsTdcodeCollection2
        {
            get
            {
                return contentsTdcodeCollection2;
            }
            set
            {
                contentsTdcodeCollection2 = value;
                RaisePropertyChanged("ContentsTdcodeCollection2");
            }
        }
        #endregion

        /// <summary>
        /// Excluded from Json.NET serialization by JsonIgnore; both analysis methods use it to time
        /// the two database queries and the column analysis.
        /// </summary>
        [JsonIgnore]
        public MethodTimer doAnalysisRiskDataTimer = new MethodTimer();
        /// <summary>
        /// Same query and handler sequence as doAnalysisRiskDataControl, but it runs no
        /// businessDataControl/taxDataControl step and writes a completion log entry.
        /// </summary>
        private void doAnalysisRiskData()
        {
            RCHelper.umpLogIns.LogDebug("doAnalysisRiskData 开始分析数据", Entities.LogSaveModel.MessageType.Log, false, "IntegrationPlatFormWPFRisk20210125/doAnalysisRiskData");
            // Asks a running worker to cancel before a new analysis; this does not stop the
            // analysis below.
            if (backgroundWorker.IsBusy)
            {
                backgroundWorker.CancelAsync();
            }
            isCheckingOver = false;
            // Must run before the queries because the second query reads QueryParam2; it also
            // replaces QueryParam2, so price-difference keys collected on the old copy are lost.
            Platet2RiskModelFiller();
            DataSet dataSetResult = null;
            DataSet dataSetResultReal = null;
            try
            {
                doAnalysisRiskDataTimer.StartTimeCore();
                DataSet dataSet = RCHelper.GetRiskControlDataFromSql(QueryParam);
                // The analysis is done only when the query returns at least three tables: tables 0
                // and 1 go through AnalysisAllDataColumn with BoardSetList, and table 2 is
                // appended to the result.
                if (dataSet != null && dataSet.Tables.Count > 2)
                {
                    dataSetResult = AnalysisRiskData.AnalysisAllDataColumn(dataSet.Tables[0], dataSet.Tables[1], BoardSetList);
                    // A DataTable can belong to only one DataSet, so adding the original table
                    // would throw ArgumentException; the Copy is attached instead and the handlers
                    // read it as Tables[2].
                    dataSetResult.Tables.Add(dataSet.Tables[2].Copy());
                }

                // Second query with the adjusted copy; its result feeds the first handler pass
                // below.
                DataSet dataSet2 = RCHelper.GetRiskControlDataFromSql(QueryParam2);
                if (dataSet2 != null && dataSet2.Tables.Count > 2)
                {
                    dataSetResultReal = AnalysisRiskData.AnalysisAllDataColumn(dataSet2.Tables[0], dataSet2.Tables[1], BoardSetList);
                    dataSetResultReal.Tables.Add(dataSet2.Tables[2].Copy());
                }
                doAnalysisRiskDataTimer.StopTimeCore();
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught here; the method then returns without running any
                // handler, getSelectedItemList or doRefashGview, so the grid keeps its previous
                // content.
                HelperMethod.ShowMessageBoxInfoAsync("数据库执行失败,请联系技术人员!失败原因:" + ex.Message);
                return;
            }


            #region 处理分析结果
            // The QueryParam2 result is handled only when its first table has rows, the QueryParam
            // result whenever it exists. Both passes write into the same fylvInfoResultList and
            // QueryParam2.FamilyPriceDefferenceList, so the second pass adds only keys that are
            // not already present.
            if (dataSetResultReal != null && dataSetResultReal.Tables[0].Rows.Count > 0)//正式数据
            {
                //处理业务方面异常//列：bhandle_result字，类型为nchar(2)
                handleBusinessDiffData(dataSetResultReal.Tables[0]);
                //处理税务方面异常//列：sqhandle_result字，类型为nchar(2)
                handleTaxDiffData(dataSetResultReal.Tables[1]);
                //处理超值超量
                handleOverMayHeavy(dataSetResultReal.Tables[2]);
                //处理超短装
                handleOverShort(dataSetResultReal.Tables[2]);
                //处理低值低量
                handleUnderMayHeavy(dataSetResultReal.Tables[2]);
                //处理税核价格偏差
                handleTaxDifferencePrice(dataSetResultReal.Tables[2]);
            }

            if (dataSetResult != null)//演练数据
            {
                handleBusinessDiffData(dataSetResult.Tables[0]);
                handleTaxDiffData(dataSetResult.Tables[1]);
                handleOverMayHeavy(dataSetResult.Tables[2]);
                handleOverShort(dataSetResult.Tables[2]);
                handleUnderMayHeavy(dataSetResult.Tables[2]);
                handleTaxDifferencePrice(dataSetResult.Tables[2]);
            }


            // Assigns the same list instance, so both parameter sets share it until
            // getSelectedItemList gives QueryParam2 a new copy.
            QueryParam.FamilyPriceDefferenceList = QueryParam2.FamilyPriceDefferenceList;
            #endregion

            getSelectedItemList();
            doRefashGview(null);
            RCHelper.umpLogIns.LogDebug("doAnalysisRiskData 分析数据完成", Entities.LogSaveModel.MessageType.Log, false, "IntegrationPlatFormWPFRisk20210125/doAnalysisRiskData");
        }
        /// <summary>
        /// With tdcode null or empty this is a full refresh that also recounts; a non-empty tdcode
        /// is used only for that emptiness test and filters only while isGviewUpdata is true. Row
        /// selection is re-applied in every case except the early return when RCtaxDealData is
        /// null.
        /// </summary>
        private void doRefashGview(string tdcode)
        {
            bool bisTdcode = string.IsNullOrEmpty(tdcode);
            // Skips all filtering, including the special views, when no check results exist yet.
            if ((isGviewUpdata || bisTdcode) && fylvInfoResultList.Count > 0)
            {
                // isCheck is true when GlobalMethod.CheckDatetime returns 2 for the query range;
                // it is passed on to FilterfylvInfoResultList.
                bool isCheck = GlobalMethod.CheckDatetime(QueryParam.BeginDateTime, QueryParam.EndDateTime) == 2;
                // Returning here also skips TaxesInfoResultListInitRowSelect at the end of the
                // method.
                if (GlobalSystemParam.RCtaxDealData == null) { return; }
                // Entries whose CheckField is "FYLV_SUCCESS" never reach the grid.
                List<DataCheckResultModel> resultTmpList = fylvInfoResultList.Where(a => !a.CheckField.Equals("FYLV_SUCCESS")).ToList();

                DataTable dtItemRel = GlobalSystemParam.RCtaxDealData.Resource_Table_DataControlDataSet_recaclulate_droplisttype;

                if (GlobalSystemParam.setting.RiskControlFlt)
                {
                    // The extra filter against the recalculate drop-list table is used only when
                    // the RiskControlFlt setting is on.
                    resultTmpList = RCHelper.DataResultFilter(resultTmpList, dtItemRel);
                }

                // A selection at or past HgAndTaxDiffItems is clamped to it and picks a special
                // view. Example: HgAndTaxDiffItems 4 and selection 6 becomes 4 and keeps rows
                // whose four statuses are all 0. After a reset both are -1, so the last branch
                // keeps rows with CheckStatus "-1".
                if (QueryParam.SelectedDataCheckTdcode >= QueryParam.HgAndTaxDiffItems)
                {
                    QueryParam.SelectedDataCheckTdcode = QueryParam.HgAndTaxDiffItems;
                    if (QueryParam.HgAndTaxDiffItems == 4)
                    {
                        resultTmpList = MethodTimer.GetTimer("doRefashGview.GetFylvInfo.CheckIsSuccess", () => resultTmpList.Where(a => a.BHandleStatus == 0 && a.SqHandleStatus == 0 && a.SybEntryStatus == 0 && a.ZtStatus == 0).ToList());
                    }
                    else if (QueryParam.HgAndTaxDiffItems == 5)
                    {
                        resultTmpList = MethodTimer.GetTimer("doRefashGview.GetFylvInfo.CheckIsSuccess", () => resultTmpList.Where(a => a.SybEntryStatus == 1).ToList());
                    }
                    else
                    {
                        resultTmpList = MethodTimer.GetTimer("doRefashGview.GetFylvInfo.CheckIsSuccess", () => resultTmpList.Where(a => a.CheckStatus.Equals("-1")).ToList());
                    }
                }
                else
                {
                    // Below the special index the generic filter gets the selected item, the total
                    // result count and the date flag.
                    resultTmpList = FilterfylvInfoResultList(QueryParam, resultTmpList, QueryParam.SelectedDataCheckTdcode, fylvInfoResultList.Count(), isCheck);
                }

                // With the backup flag on, TaxesIsSetting is cleared on every row, except that
                // under the "dtsToken" configuration rows whose CheckCode starts with "S" and
                // whose TaxesTaxRate is above 0 keep it. Example: "S12" at rate 0.13 keeps it,
                // while "S12" at rate 0 is cleared.
                if (GlobalSystemParam.backupToDatabaseFLT)
                {
                    // The appSettings key "rciToken" is read on each refresh; a missing key yields
                    // null and takes the non-DTS path.
                    bool bIsDTS = System.Configuration.ConfigurationManager.AppSettings["rciToken"] == "dtsToken";
                    foreach (var item in resultTmpList)
                    {
                        if (bIsDTS)
                        {
                            if (item.CheckCode.StartsWith("S") && item.TaxesTaxRate > 0)
                            {
                                continue;
                            }
                            else
                            {
                                item.TaxesIsSetting = false;
                            }
                            continue;
                        }
                        item.TaxesIsSetting = false;
                    }
                }

                // Builds a new list sorted by DGoodsValue from the largest down; the rows
                // themselves are the same objects as in fylvInfoResultList.
                TaxesInfoResultList = resultTmpList.OrderByDescending(a => a.DGoodsValue).ToList();

                #region
                // The normalisation can be repeated safely: "True" or "是" becomes "是", anything
                // else, null included, becomes "否", and "是" stays "是" on the next refresh.
                TaxesInfoResultList.ForEach(a =>
                {
                    //是否退税标志
                    a.IsTaxRebate = a.TaxesIsTaxRebate != 0;

                    //是否报关单位与法定第一单位一致
                    a.legalunitequalsdeclunitflag = (a.legalunitequalsdeclunitflag == "True" || a.legalunitequalsdeclunitflag == "是") ? "是" : "否";
                });
                #endregion

                // Counters are recomputed only on a full refresh; a targeted refresh leaves them
                // unchanged.
                if (bisTdcode)
                {
                    doRecalculateCount();
                }
            }

            #region
            // A targeted refresh on a special view switches the title tab to index 2, even when
            // isGviewUpdata blocked the filtering above.
            if (false == bisTdcode && QueryParam.SelectedDataCheckTdcode >= QueryParam.HgAndTaxDiffItems)
            {
                TaxTitleIndex = 2;
            }
            #endregion

            TaxesInfoResultListInitRowSelect();
        }


        /// <summary>
        /// Clears every row's selection and, when IsSelectedAll is set, selects rows again; it
        /// reads the view-model's SelectedDataCheckTdcode, not QueryParam's. View 4 selects only
        /// rows whose four statuses are all 0, view 5 only rows whose SybEntryStatus is 1, and any
        /// other view selects all rows.
        /// </summary>
        private void TaxesInfoResultListInitRowSelect()
        {
            if (TaxesInfoResultList == null) { return; }

            TaxesInfoResultList.ForEach(a => { a.IsSelected = false; });
            if (IsSelectedAll)
            {
                TaxesInfoResultList.ForEach(a =>
                {
                    a.IsSelected = true;
                    if (SelectedDataCheckTdcode == 4)
                    {
                        a.IsSelected = a.BHandleStatus == 0 && a.SqHandleStatus == 0 && a.SybEntryStatus == 0 && a.ZtStatus == 0;
                    }
                    else if (SelectedDataCheckTdcode == 5)
                    {
                        a.IsSelected = a.SybEntryStatus == 1;
                    }
                });
            }
        }

        /// <summary>
        /// Example: 10 rows, 6 with both handle statuses 0, 3 with either status -1 and 1 marked 2
        /// by a handler give ResultCount 10, SuccessCount 6 and DiffCount 3; rows marked 2 fall in
        /// neither group.
        /// </summary>
        private void doRecalculateCount()
        {
            if (TaxesInfoResultList == null) { return; }

            int iResult = TaxesInfoResultList.Count();
            int iSuccess = TaxesInfoResultList.Where(a => a.SqHandleStatus == 0 && a.BHandleStatus == 0).Count();
            int iDiff = TaxesInfoResultList.Where(a => a.SqHandleStatus == -1 || a.BHandleStatus == -1).Count();

            ResultCount = iResult;
            SuccessCount = iSuccess;
            DiffCount = iDiff;
            InitMessageResult();
        }

        /// <summary>
        /// Decides which item list and selection the grid shows after an analysis and copies the
        /// collected price-difference keys back into QueryParam2.
        /// </summary>
        private void getSelectedItemList()
        {
            List<RowResultFields> selectedItemList = RCHelper.GetSelectedItemList(fylvInfoResultList, QueryParam.FamilyPriceDefferenceList);
            // When items are selected, the selected-item control is shown with an empty row, the
            // selection moves to the special index and the first title tab is chosen.
            if (selectedItemList.Count > 0)
            {
                ShowSelectedItemControl(new RowResultFields());
                QueryParam.SelectedDataCheckTdcode = QueryParam.HgAndTaxDiffItems;
                TaxTitleIndex = 0;
            }
            // A new list is built so that QueryParam2 stops sharing the list instance assigned
            // from it after the handlers ran.
            QueryParam2.FamilyPriceDefferenceList = new List<string>();
            QueryParam2.FamilyPriceDefferenceList.AddRange(QueryParam.FamilyPriceDefferenceList);

            // Keeps enabled items that are neither a selected check code nor a collected
            // price-difference key; the check-code list is rebuilt for each item tested.
            List<DataCheckTdcodeModel> contentsTdcodeCollectionFilters = ContentsTdcodeCollection
                .Where(c => !selectedItemList.Select(s => s.CheckCode).ToList().Contains(c.tdcode) && !QueryParam2.FamilyPriceDefferenceList.Contains(c.tdcode) && c.isSetting).ToList();
            // HelperForClassWPF.GetMaxItemCode takes its result from the selected items and writes
            // it to QueryParam2.
            QueryParam2.HgAndTaxDiffItems = HelperForClassWPF.GetMaxItemCode(selectedItemList);
            // Reads the backing field, the same list as ContentsTdcodeCollection.
            if (contentsTdcodeCollection.GetCheckIds().Contains(QueryParam.SelectedDataCheckTdcode))
            {
                // A value of -1 for HgAndTaxDiffItems means no limit has been set and is treated
                // as 5. Example: selection 6 with -1 gives max 5, so the selection becomes 5 and
                // the info names TdcodeCollection[5]; a selection of 3 is reset to 0.
                int max = QueryParam.HgAndTaxDiffItems == -1 ? 5 : QueryParam.HgAndTaxDiffItems;
                if (QueryParam.SelectedDataCheckTdcode > max)
                {
                    QueryParam.SelectedDataCheckTdcode = max;
                    // TdcodeCollection is indexed by the selection value, so its positions have to
                    // line up with the item ids.
                    GlobalMethod.Instance.ShowInfoWindow("检测到当前检测项" + TdcodeCollection[QueryParam.SelectedDataCheckTdcode].tdname + "不参与计算,\n系统将显示参与检测项数据!");
                }
                else
                {
                    QueryParam.SelectedDataCheckTdcode = 0;
                }
                #region
                // Passes a non-empty tdcode, so this is a targeted refresh without recounting, and
                // it filters only while isGviewUpdata is true.
                doRefashGview(QueryParam.SelectedDataCheckTdcode + "");
                #endregion
            }
            else
            {
                ContentsTdcodeCollection = contentsTdcodeCollectionFilters;
                if (contentsTdcodeCollectionFilters.Count > 0)
                {
                    // The grid is emptied whenever any enabled item remains after filtering.
                    TaxesInfoResultList = new List<TaxesInfoResultModel>();
                }
            }
            #region
            // From here on, only a full refresh (null tdcode) re-filters the grid.
            isGviewUpdata = false;
            #endregion
        }

        //统计区解析结果重新统计展示
        //统计结果默认展示面板步骤
        [JsonIgnore]
        public MethodTimer doAnalysisRiskDataTimertwo = new MethodTimer();
        /// <summary>
        /// DoWork entry point. Compared with doAnalysisRiskData it stops the timer on a
        /// SqlException and runs businessDataControl and taxDataControl on each third table before
        /// the result handlers.
        /// </summary>
        private void doAnalysisRiskDataControl()
        {
            RCHelper.umpLogIns.LogDebug("doAnalysisRiskData 开始分析数据", Entities.LogSaveModel.MessageType.Error, false, "IntegrationPlatFormWPFRisk20210125/doAnalysisRiskData");
            // When reached from bgDealData_DoWork, IsBusy is already true, so this requests
            // cancellation of the run that is executing it.
            if (backgroundWorker.IsBusy)
            {
                backgroundWorker.CancelAsync();
            }

            isCheckingOver = false;
            Platet2RiskModelFiller();
            DataSet dataSetResult = null;
            DataSet dataSetResultReal = null;
            try
            {
                doAnalysisRiskDataTimer.StartTimeCore();
                DataSet dataSet = RCHelper.GetRiskControlDataFromSql(QueryParam);
                if (dataSet != null && dataSet.Tables.Count > 2)
                {
                    dataSetResult = AnalysisRiskData.AnalysisAllDataColumn(dataSet.Tables[0], dataSet.Tables[1], BoardSetList);
                    dataSetResult.Tables.Add(dataSet.Tables[2].Copy());
                }

                DataSet dataSet2 = RCHelper.GetRiskControlDataFromSql(QueryParam2);
                if (dataSet2 != null && dataSet2.Tables.Count > 2)
                {
                    dataSetResultReal = AnalysisRiskData.AnalysisAllDataColumn(dataSet2.Tables[0], dataSet2.Tables[1], BoardSetList);
                    dataSetResultReal.Tables.Add(dataSet2.Tables[2].Copy());
                }

                doAnalysisRiskDataTimer.StopTimeCore();
            }
            catch (SqlException ex)
            {
                // Stopping the timer here makes the recorded time cover a failed attempt as well.
                doAnalysisRiskDataTimer.StopTimeCore();
                HelperMethod.ShowMessageBoxInfoAsync(@"数据库执行失败,请联系技术人员!失败原因:" + ex.Message);
                return;
            }
            #region 补充规则检测
            // The supplementary rules run on the QueryParam result before the QueryParam2 result,
            // the reverse of the handler order below.
            if (dataSetResult != null && dataSetResult.Tables[2] != null)
            {
                businessDataControl(dataSetResult.Tables[2]);
                taxDataControl(dataSetResult.Tables[2]);
            }
            if (dataSetResultReal != null && dataSetResultReal.Tables[2] != null)
            {
                businessDataControl(dataSetResultReal.Tables[2]);
                taxDataControl(dataSetResultReal.Tables[2]);
            }
            #endregion
            #region 处理分析结果
            if (dataSetResultReal != null && dataSetResultReal.Tables[0].Rows.Count > 0)
            {
                handleBusinessDiffData(dataSetResultReal.Tables[0]);
                handleTaxDiffData(dataSetResultReal.Tables[1]);
                handleOverMayHeavy(dataSetResultReal.Tables[2]);
                handleOverShort(dataSetResultReal.Tables[2]);
                handleUnderMayHeavy(dataSetResultReal.Tables[2]);
                handleTaxDifferencePrice(dataSetResultReal.Tables[2]);
            }
            if (dataSetResult != null)
            {
                handleBusinessDiffData(dataSetResult.Tables[0]);
                handleTaxDiffData(dataSetResult.Tables[1]);
                handleOverMayHeavy(dataSetResult.Tables[2]);
                handleOverShort(dataSetResult.Tables[2]);
                handleUnderMayHeavy(dataSetResult.Tables[2]);
                handleTaxDifferencePrice(dataSetResult.Tables[2]);
            }
            #endregion
            // As in doAnalysisRiskData, QueryParam shares QueryParam2's key list until
            // getSelectedItemList copies it.
            QueryParam.FamilyPriceDefferenceList = QueryParam2.FamilyPriceDefferenceList;
            getSelectedItemList();
            doRefashGview(null);
        }
        /// <summary>
        /// Called before each run starts; -1 marks "no item chosen" for both parameter sets and is
        /// treated as 5 by getSelectedItemList. Platet2RiskModelFiller later copies QueryParam over
        /// QueryParam2 anyway, so both begin the analysis with these values.
        /// </summary>
        private void resetUIControlParameter()
        {
            QueryParam.HgAndTaxDiffItems = -1;
            QueryParam.SelectedDataCheckTdcode = -1;
            QueryParam2.HgAndTaxDiffItems = -1;
            QueryParam2.SelectedDataCheckTdcode = -1;
            QueryParam.FamilyPriceDefferenceList = new List<string>();
            QueryParam2.FamilyPriceDefferenceList = new List<string>();
            resetDTSList();
            ChangeItemShow(-1);
        }
        /// <summary>
        /// The command parameter is not used; the attribute only silences the unused-parameter
        /// analyzer.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060:删除未使用的参数", Justification = "<挂起>")]
        private void ExecuteCheckDataCommand(object obj)
        {
            if (MainView == null)
            {
                // The hosting window is cast to MainWindow and its OwnView is taken as MainView
                // only if it is one.
                MainView = ((MainWindow)(System.Windows.Window.GetWindow(readInView))).OwnView as MainView;
            }
            // Does nothing beyond the validation message when the parameters are rejected.
            if (!checkQueryParamIsInvalid())
            {
                if (MainView != null)
                {
                    MainView.datacheckbarcontorl.IsSelected = true;
                }

                // If a run is still active, this click only asks it to cancel and does not start a
                // new run; the parameters and lists that run reads are left as they are. DoWork
                // never checks CancellationPending, so the active run still finishes.
                if (backgroundWorker.IsBusy)
                {
                    backgroundWorker.CancelAsync();
                }
                else
                {
                    // The reset has to happen before RunWorkerAsync because the worker reads
                    // QueryParam and the item lists as soon as it starts.
                    resetUIControlParameter();
                    ListAreaEnable = false;
                    ContentsAreaEnable = false;
                    backgroundWorker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Returns true and shows a message at the first rule that fails; false means the run may
        /// start.
        /// </summary>
        private bool checkQueryParamIsInvalid()
        {
            if (string.IsNullOrEmpty(QueryParam.LoginName))
            {
                HelperMethod.ShowMessageBoxInfoAsync("请输入风控账号!");
                return true;
            }
            if (string.IsNullOrEmpty(QueryParam.LoginPassword))
            {
                HelperMethod.ShowMessageBoxInfoAsync("请输入风控密码!");
                return true;
            }

            // More than one customs area under the operator's role is rejected; one area or an
            // empty array passes.
            if (QueryParam.CustomsArray.Length > 1)
            {
                HelperMethod.ShowMessageBoxInfoAsync("检测到操作员角色下挂多个关区，一次只能查询一个关区下的数据!");
                return true;
            }
            // Compares day and month separately. Example: begin 20 March and end 5 March gives 20
            // > 5 and 3 >= 3, so the range is rejected; begin 5 March and end 20 March passes.
            if (QueryParam.BeginDateTime.Day > QueryParam.EndDateTime.Day && QueryParam.BeginDateTime.Month >= QueryParam.EndDateTime.Month)
            {
                HelperMethod.ShowMessageBoxInfoAsync("时间范围选择有误,请确认后，不要跨月份查询数据!");
                return true;
            }
            return false;
        }

        #region //处理业务方面异常
        /// <summary>
        /// 处理业务方面异常
        /// </summary>
        /// <param name="dt"></param>
        private void handleBusinessDiffTable(System.Data.DataTable dt)
        {
            // Builds the same id list as handleBusinessDiffData(DataTable), but with
            // DataTable.Select filter strings instead of LINQ; the "and" list stays empty.
            if (dt != null && dt.Rows.Count > 0)
            {
                List<string> and = new List<string>();
                List<string> or = new List<string>();

                // No ids are collected when the current item is IllegalGoodsContent; without ids
                // no detail tables are loaded in the three-argument overload.
                bool CheckThatSQEmptyWeight = QueryParam.HgAndTaxDiffItems != (int)ContentsOfCheckItems.IllegalGoodsContent;
                if (CheckThatSQEmptyWeight)
                {
                    // Rows count only when requirecheckfiled_1 is exactly "b.GZL" or "b.JZBL" and
                    // b_result is 1; their ids form the "or" list.
                    var pp = dt.Select("requirecheckfiled_1='b.GZL'and b_result=1");
                    or.AddRange(pp.Select(s => s["id"].ToString()));
                    List<string> pp2 = dt.Select("requirecheckfiled_1='b.JZBL'and b_result=1").Select(s => s["id"].ToString()).ToList();
                    or.AddRange(pp2);
                }

                handleBusinessDiffData(dt, and, or);
            }
        }

        /// <summary>
        /// 处理业务方面异常
        /// </summary>
        /// <param name="dt"></param>
        private void handleBusinessDiffData(System.Data.DataTable dt)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                List<string> and = new List<string>();
                List<string> or = new List<string>();

                // Same IllegalGoodsContent gate as handleBusinessDiffTable.
                bool CheckThatSQEmptyWeight = QueryParam.HgAndTaxDiffItems != (int)ContentsOfCheckItems.IllegalGoodsContent;
                if (CheckThatSQEmptyWeight)
                {
                    // Field<string> and Field<int> need requirecheckfiled_1 to be a string column
                    // and b_result a non-null int, otherwise they throw for that row.
                    var pp = dt.AsEnumerable().Where(b => b.Field<string>("requirecheckfiled_1") == "b.GZL" && b.Field<int>("b_result") == 1).ToList();
                    or.AddRange(pp.Select(s => s["id"].ToString()));
                    List<string> pp2 = dt.AsEnumerable().Where(b => b.Field<string>("requirecheckfiled_1") == "b.JZBL" && b.Field<int>("b_result") == 1).ToList().Select(s => s["id"].ToString()).ToList();
                    or.AddRange(pp2);
                }

                handleBusinessDiffData(dt, and, or);
            }
        }

        /// <summary>
        /// For each row, looks for a required business field whose check failed and that already
        /// has a matching posted record; such a row's result gets BHandleStatus 2 and joins
        /// deleteRowList once. Checking stops at the first matching field of a row.
        /// </summary>
        private void handleBusinessDiffData(System.Data.DataTable dt, List<string> and, List<string> or)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                //获取sql的id列表
                System.Data.DataTable detailDt = null;
                System.Data.DataTable orDt = null;
                // The detail and posted tables are loaded only when at least one id was collected;
                // with an empty "and" list both queries use the same condition.
                if (and.Count > 0 || or.Count > 0)
                {
                    // Copy keeps the working table separate from whatever table the DB helper
                    // returned.
                    detailDt = DBHelper.Instance.DBMethod.GetDataTable("select * from t_YCSB_SQLPostListInfo where " + getSqlIdRequireConditionDetail(and, or)).Copy();
                    orDt = DBHelper.Instance.DBMethod.GetDataTable("select * from t_YCSB_SQLPostListInfo where " + getSqlIdRequireConditionPost(or)).Copy();
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    try
                    {
                        bool isChanged = false;
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            // Columns are matched by Caption, case-insensitively, on the prefix
                            // requirecheckfiled_1.
                            string columnName = dt.Columns[j].Caption;
                            if (columnName.ToLower().StartsWith("requirecheckfiled_1"))
                            {
                                for (int k = 0; k < REQUIRECHECKFILED_N.Count; k++)
                                {
                                    string REQUIRECHECKFILEDVal = REQUIRECHECKFILED_N[k];
                                    // Field k is matched by substring and paired with column
                                    // b{k+1}_result. Example: k = 0 checks whether the cell
                                    // contains REQUIRECHECKFILED_N[0] and whether b1_result
                                    // converts to false.
                                    if (((string)dt.Rows[i][j]).Contains(REQUIRECHECKFILEDVal) && !Convert.ToBoolean(dt.Rows[i]["b" + (k + 1) + "_result"]))
                                    {
                                        SqlIdBusinessDiffMap sibdm = SqlIdBusinessDiffMap.GetSqlIdBusinessDiffMap(dt.Rows[i]);
                                        // Detail rows are taken by the result row's id from the
                                        // preloaded table, not queried again per row.
                                        var dtRows = detailDt.Select("id =" + sibdm.Id + "");
                                        // For "b.RQ", detail rows must also carry the same
                                        // relatedocno as the result row.
                                        if (REQUIRECHECKFILEDVal == "b.RQ" && dtRows.Count() > 0)
                                        {
                                            dtRows = dtRows.Where(d => d["relatedocno"].ToString() == sibdm.Relatedocno).ToArray();
                                        }
                                        if (dtRows != null && dtRows.Count() > 0)
                                        {
                                            // Only the first detail row's bsqid is used.
                                            string bSqlid = dtRows.Select(d => d["bsqid"].ToString()).FirstOrDefault();
                                            // The row counts as handled when a posted row has that
                                            // value in zsqid or bsqid; each column is tested only
                                            // if the table has it.
                                            if (orDt != null && orDt.AsEnumerable().Where(an => (orDt.Columns.Contains("zsqid") == true && an.Field<string>("zsqid") == bSqlid) || (orDt.Columns.Contains("bsqid") == true && an.Field<string>("bsqid") == bSqlid)).Any())
                                            {
                                                isChanged = true;
                                                // Find returns the first result with this
                                                // EDeclRecordsId; status 2 puts the row in neither
                                                // the success nor the difference count.
                                                fylvInfoResultList.Find(a => a.EDeclRecordsId == sibdm.Id).BHandleStatus = 2;
                                                if (!deleteRowList.Contains(fylvInfoResultList.Find(a => a.EDeclRecordsId == sibdm.Id)))
                                                {
                                                    deleteRowList.Add(fylvInfoResultList.Find(a => a.EDeclRecordsId == sibdm.Id));
                                                }
                                                // Leaves the field loop; isChanged then ends the
                                                // column loop for this row.
                                                break;
                                            }
                                        }
                                    }
                                }

                            }
                            if (isChanged)
                            {
                                break;
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception in one row is logged through SaveErrorInfo with a random
                        // 15-character tag, and the next row is processed.
                        GlobalMethod.Instance.SaveErrorInfo(ex, NumberHelper.GetRandomUpper(15), true);
                    }
                }
            }
        }

        /// <summary>
        /// With a non-empty "and" list the condition keeps ids present in both lists. Example: or
        /// ["1","2"] and and ["2"] give "id in (1,2) and  id in (2)".
        /// </summary>
        private string getSqlIdRequireConditionDetail(List<string> and, List<string> or)
        {
            if (and.Count > 0)
            {
                return "id in (" + JoinSqlIds(or) + ") and  " + getSqlIdRequireConditionPost(and);
            }
            else
            {
                return getSqlIdRequireConditionPost(or);
            }

        }
        private string getSqlIdRequireConditionPost(List<string> or)
        {
            // Example: ["12","x","34"] gives "id in (12,34)".
            return "id in (" + JoinSqlIds(or) + ")";

        }

        /// <summary>
        /// Only strings that long.TryParse accepts reach the SQL text. Example: ["5","abc","-3"]
        /// joins to "5,-3".
        /// </summary>
        private static string JoinSqlIds(IEnumerable<string> ids)
        {
            long idValue;
            return string.Join(",", ids.Where(s => long.TryParse(s, out idValue)));
        }

        #endregion



        #region //处理税务方面异常
        /// <summary>
		///处理税务方面异常
		/// </summary>
		/// <param name="dt"></param>
        private void handleTaxDiffTable(System.Data.DataTable dt)
        {

            // Tax differences are checked only while HgAndTaxDiffItems is 0; any other value,
            // including the reset value -1, skips this method.
            if (QueryParam.HgAndTaxDiffItems != 0)
            {
                return;
            }
            if (dt != null && dt.Rows.Count > 0)
            {
                //获取sql的id列表
                System.Data.DataTable detailDt = DBHelper.Instance.DBMethod.GetDataTable("select * from t_YCSB_SQLPostListInfo where id in(" + JoinSqlIds(dt.Select().Select(a => a["id"].ToString()).Distinct()) + ")").Copy();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    try
                    {
                        Boolean isChanged = false;
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            string columnName = dt.Columns[j].Caption;
                            if (columnName.ToLower().StartsWith("requirecheckfiled_sq"))
                            {
                                for (int k = 0; k < REQUIRECHECKFILED_SQ_N.Count; k++)
                                {
                                    string REQUIRECHECKFILEDVal = REQUIRECHECKFILED_SQ_N[k];
                                    // Tax field k is matched by substring and paired with column
                                    // sq{k+1}_result.
                                    if (((string)dt.Rows[i][j]).Contains(REQUIRECHECKFILEDVal) && !Convert.ToBoolean(dt.Rows[i]["sq" + (k + 1) + "_result"]))
                                    {
                                        SqlIdBusinessDiffMap sibdm = SqlIdBusinessDiffMap.GetSqlIdBusinessDiffMap(dt.Rows[i]);
                                        var dtRows = detailDt.Select("id =" + sibdm.Id + "");
                                        // Example: one detail row whose bsqid is "" does not
                                        // count; one row with bsqid "Q1" counts, and so do two or
                                        // more rows whatever their bsqid.
                                        if (dtRows.Count() > 0 && !(dtRows.Count() == 1 && dtRows.FirstOrDefault()["bsqid"].ToString() == ""))
                                        {
                                            isChanged = true;
                                            fylvInfoResultList.Find(a => a.EDeclRecordsId == sibdm.Id).SqHandleStatus = 2;
                                            if (!deleteRowList.Contains(fylvInfoResultList.Find(a => a.EDeclRecordsId == sibdm.Id)))
                                            {
                                                deleteRowList.Add(fylvInfoResultList.Find(a => a.EDeclRecordsId == sibdm.Id));
                                            }

                                            break;
                                        }

                                    }
                                }
                            }
                            // A currency column containing "003" with sq3_result true marks the
                            // row as soon as a detail row exists for its id.
                            if (columnName.ToLower().StartsWith("hd_jz.customcur"))
                            {
                                if (((string)dt.Rows[i][j]).Contains("003") && Convert.ToBoolean(dt.Rows[i]["sq3_result"]))
                                {
                                    SqlIdBusinessDiffMap sibdm = SqlIdBusinessDiffMap.GetSqlIdBusinessDiffMap(dt.Rows[i]);
                                    var dtRows = detailDt.Select("id =" + sibdm.Id + "");
                                    if (dtRows.Count() > 0 && dtRows.FirstOrDefault()["bsqid"].ToString() != null)
                                    {
                                        isChanged = true;
                                        fylvInfoResultList.Find(a => a.EDeclRecordsId == sibdm.Id).SqHandleStatus = 2;
                                        if (!deleteRowList.Contains(fylvInfoResultList.Find(a => a.EDeclRecordsId == sibdm.Id)))
                                        {
                                            deleteRowList.Add(fylvInfoResultList.Find(a => a.EDeclRecordsId == sibdm.Id));
                                        }
                                        break;
                                    }
                                }
                            }
                            if (isChanged)
                            {
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalMethod.Instance.SaveErrorInfo(ex, NumberHelper.GetRandomUpper(15), true);
                    }
                }
            }
        }
        /// <summary>
		///处理税务方面异常
		/// </summary>
		/// <param name="dt"></param>
        private void handleTaxDiffData(System.Data.DataTable dt)
        {
            // Same HgAndTaxDiffItems gate as handleTaxDiffTable.
            if (QueryParam.HgAndTaxDiffItems != 0)
            {
                return;
            }
            if (dt != null && dt.Rows.Count > 0)
            {

                List<string> bsq = new List<string>();
                // Detail rows are loaded only for rows whose requirecheckfiled_sq is exactly
                // "hd.QCLM001" and whose sq4_result is 1, so only those ids can later be marked.
                var pp4 = dt.AsEnumerable().Where(q => q.Field<string>("requirecheckfiled_sq") == "hd.QCLM001" && q.Field<int>("sq4_result") == 1).ToList();
                bsq.AddRange(pp4.Select(s => s["id"].ToString()));
                //获取sql的id列表
                System.Data.DataTable detailDt = null;

                if (bsq.Count > 0)
                {
                    // When no row qualifies, detailDt stays null.
                    detailDt = DBHelper.Instance.DBMethod.GetDataTable("select * from t_YCSB_SQLPostListInfo where id in(" + JoinSqlIds(bsq) + ")").Copy();
                }

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    try
                    {
                        Boolean isChanged = false;
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            string columnName = dt.Columns[j].Caption;
                            if (columnName.ToLower().StartsWith("requirecheckfiled_sq"))
                            {
                                for (int k = 0; k < REQUIRECHECKFILED_SQ_N.Count; k++)
                                {
                                    string REQUIRECHECKFILEDVal = REQUIRECHECKFILED_SQ_N[k];
                                    if (((string)dt.Rows[i][j]).Contains(REQUIRECHECKFILEDVal) && !Convert.ToBoolean(dt.Rows[i]["sq" + (k + 1) + "_result"]))
                                    {
                                        SqlIdBusinessDiffMap sibdm = SqlIdBusinessDiffMap.GetSqlIdBusinessDiffMap(dt.Rows[i]);

                                        // Matches with Field<Int32>, so the detail id column has
                                        // to hold non-null ints.
                                        var dtRows = detailDt.AsEnumerable().Where(b => b.Field<Int32>("id") == sibdm.Id).ToList();
                                        // Same bsqid rule as handleTaxDiffTable; this overload has
                                        // no currency branch.
                                        if (dtRows.Count() > 0 && !(dtRows.Count() == 1 && dtRows.FirstOrDefault()["bsqid"].ToString() == ""))
                                        {
                                            isChanged = true;
                                            fylvInfoResultList.Find(a => a.EDeclRecordsId == sibdm.Id).SqHandleStatus = 2;
                                            if (!deleteRowList.Contains(fylvInfoResultList.Find(a => a.EDeclRecordsId == sibdm.Id)))
                                            {
                                                deleteRowList.Add(fylvInfoResultList.Find(a => a.EDeclRecordsId == sibdm.Id));
                                            }

                                            break;
                                        }

                                    }
                                }
                            }
                            if (isChanged)
                            {
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one row is logged and the loop moves on to the next row.
                        GlobalMethod.Instance.SaveErrorInfo(ex, NumberHelper.GetRandomUpper(15), true);
                    }
                }
            }
        }
        #endregion




        #region 超值超量
        /// <summary>
        /// 超值超量
        /// </summary>
        /// <param name="dt"></param>
        private void handleOverMayHeavy(System.Data.DataTable dt)
        {
            // Flags over-value or over-quantity rows whose compared value exceeds the allowed
            // range, adding key "ORDERNO,MAINGOODID" (e.g. "A100,7") to the result entry and to
            // QueryParam2's key list.
            if (dt != null && dt.Rows.Count > 0)
            {
                //获取sql的id列表
                DataTable dtPostList = DBHelper.Instance.DBMethod.GetDataTable("select A.ID,A.PAKGS,A.MAINGOODID,A.ORDERNO,A.EDECLRECORDSID,A.JZDW,A.GNAME from t_YCSB_SQLPostListInfo A where id in(" + JoinSqlIds(dt.Select().Select(a => a["id"].ToString()).Distinct()) + ")").Copy();
                foreach (DataRow r in dt.Rows)
                {
                    string sID = r["id"].ToString();
                    string sPakgs = r["pakgs"].ToString();
                    // comparevalueresult must convert to decimal, or Convert.ToDecimal throws for
                    // this table.
                    decimal chargeResult = Convert.ToDecimal(r["comparevalueresult"]);
                    // The default threshold is DataCheckRang / 100.
                    decimal diffResult = (QueryParam.DataCheckRang) / 100;
                    DataRow drGT = dtPostList.Select(" id = " + sID + "").FirstOrDefault();

                    if (drGT != null)
                    {
                        // Package counts are compared as decimals, so "2.0" equals "2"; a mismatch
                        // skips the row.
                        if (Convert.ToDecimal(drGT["PAKGS"].ToString()) != Convert.ToDecimal(sPakgs))
                        {
                            continue;
                        }
                        // Only rows whose requirecheckfiled_1 splits into exactly two
                        // comma-separated parts are evaluated.
                        if (r["requirecheckfiled_1"].ToString().Split(',').Length == 2)
                        {
                            string diffkey = drGT["jzdw"].ToString() + drGT["gname"].ToString();
                            // Price-currency checking uses the row's own comparesinglelimitrange;
                            // otherwise a unit or name containing 公斤 or 千克 caps the threshold at
                            // 0.5. Example: threshold 0.8 with unit 千克 becomes 0.5, so a result of
                            // 0.6 is flagged.
                            if (QueryParam.CompareValueCurCheckConfig == (uint)CompareValueCheckTypeEnum.ComparePriceCurCheck)
                            {
                                diffResult = Convert.ToDecimal(r["comparesinglelimitrange"]);
                            }
                            else
                            {
                                if (diffkey.Contains("公斤") || diffkey.Contains("千克"))
                                {
                                    if (diffResult > 0.5m) diffResult = 0.5m;
                                }
                            }

                            if (chargeResult > diffResult)
                            {
                                // The key is appended to the result entry without a duplicate
                                // check, while QueryParam2's list gets it only once.
                                fylvInfoResultList.Find(a => a.EDeclRecordsId == (r["id"]).ToInt32())?.FamilyPriceDefferenceList.Add(drGT["ORDERNO"].ToString() + "," + drGT["MAINGOODID"].ToString());
                                if (QueryParam2.FamilyPriceDefferenceList.Contains(drGT["ORDERNO"].ToString() + "," + drGT["MAINGOODID"].ToString()) == false)
                                    QueryParam2.FamilyPriceDefferenceList.Add(drGT["ORDERNO"].ToString() + "," + drGT["MAINGOODID"].ToString());
                                if (!deleteRowList.Contains(fylvInfoResultList.Find(a => a.EDeclRecordsId == (r["id"]).ToInt32())))
                                {
                                    deleteRowList.Add(fylvInfoResultList.Find(a => a.EDeclRecordsId == (r["id"]).ToInt32()));
                                }
                            }
                        }

                    }
                }
            }
        }

        #endregion

        #region 超短装
        /// <summary>
        /// 超短装
        /// </summary>
        /// <param name="dt"></param>
        private void handleOverShort(System.Data.DataTable dt)
        {
            // Flags every over/short-packing row whose package count matches its posted record and
            // whose requirecheckfiled_1 has exactly two parts; no threshold is applied.
            if (dt != null && dt.Rows.Count > 0)
            {
                //获取sql的id列表
                DataTable dtPostList = DBHelper.Instance.DBMethod.GetDataTable("select A.ID,A.PAKGS,A.MAINGOODID,A.ORDERNO,A.EDECLRECORDSID,A.GNO,A.ORIGINCOUNTRY,A.GNAME,A.GMODEL,A.QTY,A.DECLPRICE,A.MAINQTY,A.MAINQTYUNIT from t_YCSB_SQLPostListInfo A where id in(" + JoinSqlIds(dt.Select().Select(a => a["id"].ToString()).Distinct()) + ")").Copy();
                foreach (DataRow r in dt.Rows)
                {
                    string sID = r["id"].ToString();
                    string sPakgs = r["pakgs"].ToString();
                    DataRow drGT = dtPostList.Select(" id = " + sID + "").FirstOrDefault();
                    if (drGT != null)
                    {
                        if (Convert.ToDecimal(drGT["PAKGS"].ToString()) != Convert.ToDecimal(sPakgs))
                        {
                            continue;
                        }
                        if (r["requirecheckfiled_1"].ToString().Split(',').Length == 2)
                        {
                            // Same "ORDERNO,MAINGOODID" key as handleOverMayHeavy, so one order
                            // line flagged by both methods appears once in QueryParam2's list.
                            fylvInfoResultList.Find(a => a.EDeclRecordsId == (r["id"]).ToInt32())?.FamilyPriceDefferenceList.Add(drGT["ORDERNO"].ToString() + "," + drGT["MAINGOODID"].ToString());
                            if (QueryParam2.FamilyPriceDefferenceList.Contains(drGT["ORDERNO"].ToString() + "," + drGT["MAINGOODID"].ToString()) == false)
                                QueryParam2.FamilyPriceDefferenceList.Add(drGT["ORDERNO"].ToString() + "," + drGT["MAINGOODID"].ToString());
                            if (!deleteRowList.Contains(fylvInfoResultList.Find(a => a.EDeclRecordsId == (r["id"]).ToInt32())))
                            {
                                deleteRowList.Add(fylvInfoResultList.Find(a => a.EDeclRecordsId == (r["id"]).ToInt32()));
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 低值低量
        /// <summary>
        /// 低值低量
        /// </summary>
        /// <param name="dt"></param>
        private void handleUnderMayHeavy(System.Data.DataTable dt)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                //获取sql的id列表
                var pp = dt.Select("requirecheckfiled_1='hd.DECLTOTAL_USD'and hd_result=1");
                var hds = pp.Select(s => s["id"].ToString()).ToList();
                DataTable detailDt = null;
                if (hds.Count > 0)
                {
                    detailDt = DBHelper.Instance.DBMethod.GetDataTable("select A.ID,A.PAKGS,A.MAINGOODID,A.ORDERNO,A.EDECLRECORDSID,A.DECLTOTAL,A.DECLTOTAL_USD,A.DECLAREEXCHRATE,A.GZL from t_YCSB_SQLPostListInfo A where id in(" + JoinSqlIds(hds) + ")").Copy();
                }
                if (detailDt != null && detailDt.Rows.Count > 0)
                {
                    foreach (DataRow r in detailDt.Rows)
                    {
                        // Strictly below the minimum. Example: with minimum 100, DECLTOTAL_USD 80
                        // qualifies and 100 does not.
                        if (Convert.ToDecimal(r["DECLTOTAL_USD"]) < (decimal)QueryParam.DLPriceMinCheckDValue && pp.Any(a => a["id"].ToInt32() == r["id"].ToInt32()))
                        {
                            // Qualifying rows are flagged only while the minimum-value check is
                            // switched on; the key is ORDERNO alone, not the "ORDERNO,MAINGOODID"
                            // pair.
                            if (QueryParam.DLPriceMinCheckd)
                            {
                                fylvInfoResultList.Find(a => a.EDeclRecordsId == r["id"].ToInt32())?.FamilyPriceDefferenceList.Add(r["ORDERNO"].ToString());

                                if (QueryParam2.FamilyPriceDefferenceList.Contains(r["ORDERNO"].ToString() + "") == false)
                                    QueryParam2.FamilyPriceDefferenceList.Add(r["ORDERNO"].ToString() + "");
                                if (!deleteRowList.Contains(fylvInfoResultList.Find(a => a.EDeclRecordsId == r["id"].ToInt32())))
                                {
                                    deleteRowList.Add(fylvInfoResultList.Find(a => a.EDeclRecordsId == r["id"].ToInt32()));
                                }
                            }
                        }

                    }
                }
            }
        }
        #endregion


        #region 税值价格偏差
        /// <summary>
        /// 税值价格偏差
        /// </summary>
        /// <param name="dt"></param>
        private void handleTaxDifferencePrice(System.Data.DataTable dt)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                //获取sql的id列表
                var pp = dt.Select("requirecheckfiled_1='hd_jz.PRICE'and hd_result=1");
                var hds = pp.Select(s => s["id"].ToString()).ToList();
                DataTable detailDt = null;
                if (hds.Count > 0)
                {
                    detailDt = DBHelper.Instance.DBMethod.GetDataTable("select ID,ORDERNO,DECLPRICE from t_YCSB_SQLPostListInfo where id in(" + JoinSqlIds(hds) + ")").Copy();
                }
                if (detailDt != null && detailDt.Rows.Count > 0)
                {
                    foreach (DataRow r in detailDt.Rows)
                    {
                        // Flags when DECLPRICE is strictly below TaxesDifId and the TaxesDif check
                        // is enabled; the key is ORDERNO alone.
                        if (Convert.ToDecimal(r["DECLPRICE"]) < (decimal)QueryParam.TaxesDifId && pp.Any(a => a["id"].ToInt32() == r["id"].ToInt32()))
                        {
                            if (QueryParam.TaxesDif)
                            {
                                fylvInfoResultList.Find(a => a.EDeclRecordsId == r["id"].ToInt32())?.FamilyPriceDefferenceList.Add(r["ORDERNO"].ToString());

                                if (QueryParam2.FamilyPriceDefferenceList.Contains(r["ORDERNO"].ToString() + "") == false)
                                    QueryParam2.FamilyPriceDefferenceList.Add(r["ORDERNO"].ToString() + "");
                                if (!deleteRowList.Contains(fylvInfoResultList.Find(a => a.EDeclRecordsId == r["id"].ToInt32())))
                                {
                                    deleteRowList.Add(fylvInfoResultList.Find(a => a.EDeclRecordsId == r["id"].ToInt32()));
                                }
                            }
                        }

                    }
                }
            }
        }
        #endregion



        #region 重新检测

        /// <summary>
        /// Rebuilds QueryParam2 from a copy of QueryParam made by HelperForClassWPF.CopyObject and
        /// sets its end date to the previous date from GlobalMethod.GetPriviousDate.
        /// OPERATE_DIFFDATA maps to OPERATE_DIFFDATA_REAL and every other operate type maps to
        /// OPERATE_TEST.
        /// </summary>
        private void Platet2RiskModelFiller()
        {
            QueryParam2 = (RCQueryParam)HelperForClassWPF.CopyObject(QueryParam);
            QueryParam2.EndDateTime = GlobalMethod.GetPriviousDate().ToDateTime();
            QueryParam2.OperateType = (QueryParam.OperateType == RCQueryParam.OPERATE_DIFFDATA ? RCQueryParam.OPERATE_DIFFDATA_REAL : RCQueryParam.OPERATE_TEST);
        }

        #region
        /// <summary>
		///contentsTdcodeCollection 的选项状态与 TaxesInfoResultList 同时发生变化
		/// </summary>
		private void TaxesInfoResultListChangeWatch()
        {
            // Only the first contents item with the row's check code is consulted; rows with no
            // matching item keep their selection.
            TaxesInfoResultList.ForEach(b =>
            {
                var aa = ContentsTdcodeCollection.Where(c => c.tdcode == b.CheckCode);
                if (aa.Any())
                {
                    if (aa.FirstOrDefault().isSetting == false)
                    {
                        b.IsSelected = false;
                    }
                }
            });
            // Runs on a thread-pool task, so this method returns before handleTaxesInfoResultList
            // runs, and the lists are read from that task.
            Task.Factory.StartNew(() =>
            {
                MethodTimer.GetTimer("OutPut中coll变化后检测数据量", () => handleTaxesInfoResultList(RCHelper.GetSelectedCheckResult(TaxesInfoResultList, ContentsTdcodeCollection, SelectedDataCheckTdcode)));
            });
        }
        #endregion

        #endregion
    }
}
