/*
 * Runs the revocation of selected customs-declaration data on a BackgroundWorker and reports the
 * outcome through bindable status properties. One of the two RevocationViewModels overloads stores
 * the matching type and the selection, then calls BeginWork to wire the worker. The worker's
 * RunMatchingWork picks ExecuteMatching or ExecuteRevocation from that type and turns the boolean
 * result into the success flag or the error-light, error-button and message properties.
 * ExecuteMatching validates the first selected record's data, deletes the stored rows for every
 * selected record through generated SQL, then reloads the shared
 * ManuallyConfigureTheFormViewModel.instance screens through a RevocationWorkflow. UI-bound
 * updates run through the application dispatcher.
 */
using ElraDor.Helper;
using System;
using ZalraRel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DetailEntities.WM;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using System.ComponentModel;
using ElraDor.Model;
using System.Windows.Controls;
using System.Text;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class RevocationViewModel : ObservableObject
    {
        /// <summary>
        /// Chosen by the entry overload, it selects the branch in RunMatchingWork; ExecuteMatching
        /// may overwrite it with MTS_ZDPD_SD or MTS_ZDPD_ZD, so after such a run it no longer holds
        /// MTS.
        /// </summary>
        public MatchingType TheCurrentMatchingType;
        /// <summary>
        /// Source of every query, every generated SQL statement and the batch execution used by
        /// ExecuteMatching.
        /// </summary>
        private readonly MatchingDocumentBizLogic matchingBizLogic = new MatchingDocumentBizLogic();

        /// <summary>
        /// 工作线程
        /// </summary>
        private BackgroundWorker backgroundWorker;

        #region======================================  

        /// <summary>
        /// 撤回菜单报关单，选择的数据列表
        /// </summary>
        public ObservableCollection<ExportDetails> SelectedCustomsDeclarationsCollection;
        /// <summary>
        /// 外专费
        /// </summary>
        public List<dbts_info> SelectedCustomsDeclarationsCollectionWzf;
        #endregion
        #region ======================================基本


        /// <summary>
        /// 待执行的SQL语句列表
        /// </summary>
        private List<string> results = new List<string>();

        /// <summary>
        /// 更新界面进度条Message
        /// </summary>
        private string _message;
        /// <summary>
        /// 更新界面进度条Message
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                // The string must equal the property name exactly for bindings to refresh, so the
                // misspelt names such as "ErrowDetailVisibility" below must be kept as written.
                RaisePropertyChanged("Message");
            }
        }

        /// <summary>
        /// 用来标识用户是否所有操作都没有出错地通过了
        /// </summary>
        private bool isOpenFlySuccess;
        /// <summary>
        /// 用来标识用户是否所有操作都没有出错地通过了
        /// </summary>
        public bool IsOpenFlySuccess
        {
            get { return isOpenFlySuccess; }
            set
            {
                isOpenFlySuccess = value;
                RaisePropertyChanged("IsOpenFlySuccess");
            }
        }

        /// <summary>
        /// 绑定界面取消按钮的显示，撤回成功后隐藏取消按钮
        /// </summary>
        private Visibility borderThicknessVisibility;
        /// <summary>
        /// 绑定界面取消按钮的显示，撤回成功后隐藏取消按钮
        /// </summary>
        public Visibility BorderThicknessVisibility
        {
            get { return borderThicknessVisibility; }
            set
            {
                borderThicknessVisibility = value;
                RaisePropertyChanged("BorderThicknessVisibility");
            }
        }

        /// <summary>
        /// 错误按钮显示标识
        /// </summary>
        private Visibility errorDetailVisibility;
        /// <summary>
        /// 错误按钮显示标识
        /// </summary>
        public Visibility ErrowDetailVisibility
        {
            get { return errorDetailVisibility; }
            set
            {
                errorDetailVisibility = value;
                RaisePropertyChanged("ErrowDetailVisibility");
            }
        }

        /// <summary>
        /// 绑定界面状态灯的显示标记，用来标识数据有无问题
        /// </summary>
        private bool isOpenFlyImportDataError;
        /// <summary>
        /// 绑定界面状态灯的显示标记，用来标识数据有无问题
        /// </summary>
        public bool IsOpenFlyImportDataErrow
        {
            get { return isOpenFlyImportDataError; }
            set
            {
                isOpenFlyImportDataError = value;
                RaisePropertyChanged("IsOpenFlyImportDataErrow");
            }
        }

        /// <summary>
        /// 绑定详细错误数据，绑定到那个Textbox
        /// </summary>
        private string dataErrorString;
        /// <summary>
        /// 绑定详细错误数据，绑定到那个Textbox
        /// </summary>
        public string DataErrowString
        {
            get { return dataErrorString; }
            set
            {
                dataErrorString = value;
                RaisePropertyChanged("DataErrowString");
            }
        }

        /// <summary>
        /// 用来识别该窗体是否执行智能匹配
        /// </summary>
        public bool IsGoing = false;

        /// <summary>
        /// Holds the option that chooses the new-edition or the paged MTS reload in
        /// ExecuteMatching.
        /// </summary>
        private bool dialogResult;
        #endregion

        /// <summary>
        /// 撤回菜单本地储单库数据专用，
        /// 在菜单选择报关单，点击撤回，
        /// 传入选择列表
        /// </summary>
        /// <param name="_s"></param>
        public void RevocationViewModels(MatchingType _t, ObservableCollection<ExportDetails> _s)
        {
            this.TheCurrentMatchingType = _t;
            this.SelectedCustomsDeclarationsCollection = _s;

            // Only prepares the worker; the selection and type must already be set, because
            // RunMatchingWork reads them when the worker runs.
            this.BeginWork();
        }
        /// <summary>
        /// 撤回菜单外专费数据库数据专用，
        /// 在菜单选择报关单，点击撤回，
        /// 传入选择列表
        /// </summary>
        /// <param name="_s"></param>
        public void RevocationViewModels(MatchingType _t, List<dbts_info> _s)
        {
            this.TheCurrentMatchingType = _t;
            this.SelectedCustomsDeclarationsCollectionWzf =
                _s;

            this.BeginWork();
        }

        /// <summary>
        /// Replaces any earlier worker with a fresh one, so each call wires RunMatchingWork to a
        /// new instance with progress reporting and cancellation enabled.
        /// </summary>
        private void BeginWork()
        {
            //创建线程
            backgroundWorker = new BackgroundWorker();

            backgroundWorker.WorkerReportsProgress = true;

            //告诉bgWork可以中断后台线程
            backgroundWorker.WorkerSupportsCancellation = true;

            // ExecuteMatching reads CancellationPending on this same instance, which is why it is
            // kept in a field.
            backgroundWorker.DoWork += new DoWorkEventHandler(RunMatchingWork);
        }


        /// <summary>
        /// 工作线程任务处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RunMatchingWork(object sender, DoWorkEventArgs e)
        {
            // Clears the error light and button left from an earlier run before the new outcome is
            // set.
            IsOpenFlyImportDataErrow = false;
            ErrowDetailVisibility = Visibility.Collapsed;

            // A type other than MTS or WZF runs neither branch, so no flag is set and only IsGoing
            // is cleared.
            if (TheCurrentMatchingType == MatchingType.MTS)
            {
                if (ExecuteMatching())
                {
                    IsOpenFlySuccess = true;
                }
                else
                {
                    // On failure the error light and error-detail button show and the cancel
                    // button is hidden; DataErrowString has already been filled by the method that
                    // failed.
                    IsOpenFlyImportDataErrow = true;
                    ErrowDetailVisibility = Visibility.Visible;
                    BorderThicknessVisibility = Visibility.Collapsed;
                }
            }
            else if (TheCurrentMatchingType == MatchingType.WZF)
            {
                // WZF data uses ExecuteRevocation and the SelectedCustomsDeclarationsCollectionWzf
                // list instead of the export-detail collection.
                if (ExecuteRevocation())
                {
                    IsOpenFlySuccess = true;
                }
                else
                {
                    IsOpenFlyImportDataErrow = true;
                    ErrowDetailVisibility = Visibility.Visible;
                    BorderThicknessVisibility = Visibility.Collapsed;
                }
            }

            // Cleared after either branch returns, matching the true set inside ExecuteMatching.
            IsGoing = false;
        }

        /// <summary>
        /// Returns true only when the data passes every check and the delete batch succeeds; every
        /// failure path fills DataErrowString before returning false, and any exception is logged
        /// and reported as a system error.
        /// </summary>
        private bool ExecuteMatching()
        {
            try
            {
                if (!backgroundWorker.CancellationPending)
                {
                    var workflow = new RevocationWorkflow();
                    IsGoing = true;

                    // The first record supplies the year-month, batch and LdlpNo keys for every
                    // lookup; an empty selection throws here and ends in the catch block's generic
                    // message.
                    var currentExportDetails = SelectedCustomsDeclarationsCollection.First();
                    workflow.ExportDetail = currentExportDetails;
                    // Without this, statements built by an earlier run would be executed again in
                    // the batch below.
                    results.Clear();  //清空：缓存的SQL语句

                    // Export rows that lack a declaration and import rows that lack an invoice;
                    // any such row is listed in the report and blocks matching.
                    var listTssb = matchingBizLogic.GetTssbBgdNotInCkbgd<ExportDetails>(currentExportDetails.SbYm, currentExportDetails.SbPc, currentExportDetails.LdlpNo) as List<ExportDetails>;
                    var listTsjh = matchingBizLogic.GetTsjhFpNotInFpdcode<ImportDetails>(currentExportDetails.SbYm, currentExportDetails.SbPc, currentExportDetails.LdlpNo) as List<ImportDetails>;
                    var listTsjhIn = matchingBizLogic.GetTsjhInWhere<ImportDetails>(currentExportDetails.SbYm, currentExportDetails.SbPc, currentExportDetails.LdlpNo) as List<ImportDetails>;
                    workflow.ImportDetailsList = listTsjhIn;

                    var sb = new StringBuilder();
                    workflow.ReportBuilder = sb;
                    // Each problem appends to the report, and any text in it at the validation
                    // step fails the run, so these appends double as the error checks.
                    if (listTssb.Any())
                    {//列家表头表套数据
                        sb.Append("表头表套，");
                        listTssb.ForEach(workflow.AppendExportRow);
                    }
                    if (listTsjh.Any())
                    {
                        sb.Append("；叠加信息，");
                        listTsjh.ForEach(workflow.AppendImportRow);
                    }
                    // A single import row marked as used in a car single is enough to block
                    // matching.
                    if (listTsjhIn.Where(_ => _.TsjhUsedInCarSingle.Equals(true)).Count() > 0)
                    {
                        sb.Append("；叠加信息，部分表体存在车单，不能智能匹配");
                    }
                    //确定当前是 MTS_ZDPD_SD ||MTS_ZDPD_ZD || MTS 类型
                    IEnumerable<IGrouping<string, ImportDetails>> queryMTS =
                        listTsjhIn.GroupBy(_ =>
                        { return _.MxSjly; });

                    // One key per distinct data source among the import rows in scope; an empty or
                    // null source is renamed "MTS" so it compares equal to
                    // MxSjlyEnum.MTS.ToString().
                    List<string> listMxSjly = queryMTS.Select(_ => _.Key).ToList();

                    for (var i = 0; i < listMxSjly.Count(); i++)
                    {
                        if (string.IsNullOrEmpty(listMxSjly[i]))
                        {
                            listMxSjly[i] = "MTS";
                        }
                    }
                    // Mixing plain MTS with MTS_ZD or MTS_SBJS is rejected; for example keys
                    // {null, "MTS_ZD"} become {"MTS", "MTS_ZD"} and hit the second branch.
                    if (listMxSjly.Contains(MxSjlyEnum.MTS_ZD.ToString())
                        && listMxSjly.Contains(MxSjlyEnum.MTS_SBJS.ToString())
                        && listMxSjly.Contains(MxSjlyEnum.MTS.ToString()))
                    {
                        sb.Append("；当前模式太复杂，不支持智能匹配");
                    }
                    else if (listMxSjly.Contains(MxSjlyEnum.MTS.ToString())
                        && listMxSjly.Contains(MxSjlyEnum.MTS_ZD.ToString()))
                    {
                        sb.AppendFormat("；当前模式太复杂，不支持智能匹配");
                    }
                    else if (listMxSjly.Contains(MxSjlyEnum.MTS.ToString())
                        && listMxSjly.Contains(MxSjlyEnum.MTS_SBJS.ToString()))
                    {
                        sb.AppendFormat("；当前模式太复杂，不支持智能匹配");
                    }

                    // Keys {"MTS_ZD","MTS_SBJS"} give MTS_ZDPD_SD, a lone "MTS_ZD" also gives
                    // MTS_ZDPD_SD, and a lone "MTS_SBJS" gives MTS_ZDPD_ZD; with no import rows
                    // First throws and the catch handles it.
                    if (listMxSjly.Contains(MxSjlyEnum.MTS_ZD.ToString()) && listMxSjly.Contains(MxSjlyEnum.MTS_SBJS.ToString()))
                    {
                        TheCurrentMatchingType = MatchingType.MTS_ZDPD_SD;
                    }
                    else if (listMxSjly.First().Equals(MxSjlyEnum.MTS_ZD.ToString()))
                    {
                        TheCurrentMatchingType = MatchingType.MTS_ZDPD_SD;
                    }
                    else if (listMxSjly.First().Equals(MxSjlyEnum.MTS_SBJS.ToString()))
                    {
                        TheCurrentMatchingType = MatchingType.MTS_ZDPD_ZD;
                    }
                    //增加数据有效的逻辑
                    if (sb.Length > 0)
                    {
                        // The fixed suffix completes the sentence started by the appended problem
                        // text before it is shown in the error box.
                        sb.Append("不能智能匹配, 请重新选择！"); //数据存在问题
                        DataErrowString = sb.ToString();
                        return false;
                    }
                    // These lookups run only after validation passes; the export rows drive the
                    // per-record processing in the switch below.
                    var listTssbInWhreDone = matchingBizLogic.GetTssbInWhere<ExportDetails>(currentExportDetails.SbYm, currentExportDetails.SbPc, currentExportDetails.LdlpNo) as List<ExportDetails>;

                    //BGD
                    var listBgdInWhereDone = matchingBizLogic.GetBGDInWhere<CustomsDeclarationForExport>(currentExportDetails.SbYm, currentExportDetails.SbPc, currentExportDetails.LdlpNo) as List<CustomsDeclarationForExport>;
                    workflow.CustomsExportList = listBgdInWhereDone;
                    //Fp
                    var listFpInWhereDone = matchingBizLogic.GetFpInWhere<Invoice>(currentExportDetails.SbYm, currentExportDetails.SbPc, currentExportDetails.LdlpNo) as List<Invoice>;
                    workflow.InvoiceList = listFpInWhereDone;


                    #region 报关单->撤回
                    // Unlike the lookups, the deletes cover every selected record, adding an
                    // import and an export delete statement for each one.
                    foreach (var item in SelectedCustomsDeclarationsCollection)
                    {
                        results.Add(matchingBizLogic.DeleteImportDataSql(item.LdlpNo, item.SbYm, item.SbPc));
                        results.Add(matchingBizLogic.DeleteExportDataSql(item.LdlpNo, item.SbYm, item.SbPc));
                    }
                    // The whole list is handed over in one call and its boolean result decides
                    // between reloading the screens and the retry message.
                    var isExecuted = matchingBizLogic.ExcuteSQLSearch(results);

                    // The commodity-code table is loaded once into the shared view model, even
                    // when the delete batch fails.
                    if (ManuallyConfigureTheFormViewModel.instance.CmcodeInfo == null)
                    {
                        ManuallyConfigureTheFormViewModel.instance.CmcodeInfo = matchingBizLogic.GetTableCmdyInfo<CommodityCode>();
                    }

                    // Resets the shared view model's WZF flag so the reload is treated as non-WZF
                    // data.
                    if (isExecuted)
                    {
                        ManuallyConfigureTheFormViewModel.instance.WzfIsMatchingType = false;

                        switch (TheCurrentMatchingType)
                        {
                            case MatchingType.MTS:
                                // This option chooses the reload path: unpaged queries with the
                                // workflow, or paged queries with an ExportKeyCollector.
                                dialogResult = new OptionXmlCommon().GetIsMatchingDocumentsNewEdition();
                                if (dialogResult)
                                {
                                    ManuallyConfigureTheFormViewModel.instance.QueryData_BgdNew();
                                    ManuallyConfigureTheFormViewModel.instance.QueryData_FpNew();
                                    // Dispatcher.Invoke blocks until the UI thread has run the
                                    // delegate, so the collections are cleared before any record
                                    // is processed, and the apply step runs only after all records
                                    // are done.
                                    Application.Current.Dispatcher.Invoke(new Action(ClearNewCollection2));
                                    listTssbInWhreDone.ForEach(workflow.ProcessMatchingRecords);
                                    Application.Current.Dispatcher.Invoke(new Action(workflow.ApplyRevocationSteps));
                                }
                                else
                                {
                                    var keyCollector = new ExportKeyCollector();
                                    keyCollector.Workflow = workflow;

                                    int countBgd = default(int);
                                    // The paged queries reuse the shared view model's search
                                    // input, page size and current page, then write the total
                                    // counts back for its pagers.
                                    ManuallyConfigureTheFormViewModel.instance.QueryData_Bgd((string)ManuallyConfigureTheFormViewModel.instance.InputCollection("CheckDeclarationNumber")
                                        , ManuallyConfigureTheFormViewModel.instance.PageSizeBgd
                                        , ManuallyConfigureTheFormViewModel.instance.PageCurrentBgd, out countBgd);
                                    ManuallyConfigureTheFormViewModel.instance.MaxBgdCount = countBgd;

                                    int countFp = default(int);
                                    ManuallyConfigureTheFormViewModel.instance.QueryData_Fp((string)ManuallyConfigureTheFormViewModel.instance.InputCollection("InvoiceNum")
                                        , ManuallyConfigureTheFormViewModel.instance.PageSizeFp, ManuallyConfigureTheFormViewModel.instance.PageCurrentFp, out countFp);
                                    ManuallyConfigureTheFormViewModel.instance.MaxFpCount = countFp;

                                    // The collector gets two fixed labels before it processes each
                                    // export row.
                                    keyCollector.Labels = new List<string>();
                                    keyCollector.Labels.Add("Label1");
                                    keyCollector.Labels.Add("Label2");
                                    listTssbInWhreDone.ForEach(keyCollector.ApplyRevocation);

                                    Application.Current.Dispatcher.Invoke(new Action(workflow.ApplyRevocationFields));
                                }
                                break;
                            case MatchingType.MTS_ZDPD_SD:
                                ManuallyConfigureTheFormViewModel.instance.QueryData_BgdNew();
                                ManuallyConfigureTheFormViewModel.instance.QueryData_FpNew();

                                // Same clear, process, apply order as the new MTS path, using the
                                // MTS_ZDPD_SD variants of each step.
                                Application.Current.Dispatcher.Invoke(new Action(ClearNewCollection));
                                listTssbInWhreDone.ForEach(workflow.ProcessRevocation);
                                Application.Current.Dispatcher.Invoke(new Action(workflow.ApplyDeclarationFields));
                                break;
                            case MatchingType.MTS_ZDPD_ZD:
                                ManuallyConfigureTheFormViewModel.instance.QueryData_BgdNew();
                                ManuallyConfigureTheFormViewModel.instance.QueryData_FpNew();

                                // Same order again, using the MTS_ZDPD_ZD variants of each step.
                                Application.Current.Dispatcher.Invoke(new Action(ClearNewCollection3));
                                listTssbInWhreDone.ForEach(workflow.ProcessImportRevocation);
                                Application.Current.Dispatcher.Invoke(new Action(workflow.ApplyDeclarationValues));
                                break;
                            // Any other type still returns true after a successful delete, with no
                            // screen reload.
                            default:
                                break;
                        }
                        return true;
                    }

                    #endregion
                    
                    //操作数据库可能失败的提示
                    DataErrowString = "没能成功的转换数据套数，请重试";//数据存在问题
                    // Reached only when the delete batch reports failure.
                    return false;
                }
                else
                {
                    // When a cancel is pending, the worker is disposed and nothing is queried or
                    // deleted.
                    backgroundWorker.Dispose();
                    DataErrowString = "非正常停止进程";//数据存在问题
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Logs the exception and shows a generic message, so a failed lookup or an empty
                // selection ends as a normal false result.
                LogHelper.Info(ex);
                DataErrowString = "系统内部异常，请联系管理员";//数据存在问题
                return false;
            }
        }
    }
}
