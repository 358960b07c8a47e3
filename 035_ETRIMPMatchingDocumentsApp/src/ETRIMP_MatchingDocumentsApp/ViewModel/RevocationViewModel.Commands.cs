/*
 * Revokes the selected customs-declaration detail rows and rebuilds their matching entries, and it
 * also exposes the window's commands. ExecuteRevocation joins the selected rows into one key
 * string and stops while any linked export declarations or invoices are still unclassified. It
 * then queues update statements, through UpdateFpcodeAndCkbgd_Wzf, and a delete statement in the
 * shared results list, and runs them as one batch. After a successful run it reloads the
 * declaration and invoice lists on the shared ManuallyConfigureTheFormViewModel instance. For each
 * declaration number it builds invoice models from the fetched rows and adds them through the UI
 * dispatcher. The failure paths report through DataErrowString and return false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ElraDor.Model;
using ETRIMP_MatchingDocumentsApp.Model;
using ZalraRel;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using DetailEntities.WM;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class RevocationViewModel : ObservableObject
    {
        /// <summary>
        /// Collections and the error string start empty and both panels start collapsed before
        /// InitializeRevocation(this) runs last, so that call sees an instance that is already set
        /// up.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RevocationViewModel()
        {
            ResetDocumentState();

            matchingBizLogic = new ZalraRel.MatchingDocumentBizLogic();
            dataErrorString = "";

            SelectedCustomsDeclarationsCollection = new ObservableCollection<Entities.MatchingDocuments.ExportDetails>();
            SelectedCustomsDeclarationsCollectionWzf = new List<dbts_info>();
            results = new List<String>();
            lE7tVisaQH = "";

            borderThicknessVisibility = Visibility.Collapsed;

            errorDetailVisibility = Visibility.Collapsed;

            InitializeRevocation(this);

        }

        /// <summary>
        /// Returns true only when the queued SQL ran and the matching models were rebuilt. Every
        /// other path sets DataErrowString and returns false, and exceptions are logged here, not
        /// rethrown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ExecuteRevocation()
        {
            try
            {
                // Work goes ahead only when the background worker has no pending cancellation;
                // otherwise the worker is disposed and a busy message is set near the end of this
                // method.
                if (!IsWorkerCancellationPending(backgroundWorker))
                {
                    DgvSelectionAssigner assigner = new DgvSelectionAssigner();

                    IsGoing = true;

                    // UpdateFpcodeAndCkbgd_Wzf appends to results as well, so the list is emptied
                    // first to keep statements from an earlier run from being executed again.
                    results.Clear();

                    assigner.HeaderBuilder = new StringBuilder();

                    SelectedCustomsDeclarationsCollectionWzf.ForEach(assigner.AppendDbtsInfo);

                    // Drops the first character of the joined text, which is treated as a leading
                    // separator. The length check keeps Remove from throwing when the builder is
                    // empty.
                    if (assigner.HeaderBuilder.Length > 0)
                        assigner.HeaderBuilder.Remove(0, 1);

                    // YearText and PcText come from the first selected row only. An empty
                    // selection makes First throw, and that exception ends in the catch below.
                    assigner.YearText = (string)GetDbtsInfoSbYm(SelectedCustomsDeclarationsCollectionWzf.First());
                    assigner.PcText = (string)GetDbtsInfoSbPc(SelectedCustomsDeclarationsCollectionWzf.First());

                    // Both lookups use the same joined key string. A non-empty result from either
                    // one blocks the revocation below.
                    List<ExportDetails> _bgdlist = matchingBizLogic.GetTssbBgdNotInCkbgd_Wzf<ExportDetails>(assigner.HeaderBuilder.ToString()) as List<Entities.MatchingDocuments.ExportDetails>;
                    List<ImportDetails> _fplist = matchingBizLogic.GetTsjhFpNotInFpdcode_Wzf<ImportDetails>(assigner.HeaderBuilder.ToString()) as List<Entities.MatchingDocuments.ImportDetails>;

                    assigner.DetailBuilder = new StringBuilder();

                    if (_bgdlist.Any())
                    {
                        assigner.DetailBuilder.Append("以下报关单没有归类到出境...");
                        _bgdlist.ForEach(assigner.AppendExport);
                    }

                    if (_fplist.Any())
                    {
                        assigner.DetailBuilder.Append("以下发票没有归类到清单...");
                        _fplist.ForEach(assigner.AppendImport);
                    }

                    // Any text in DetailBuilder means at least one of the two lists was non-empty,
                    // so the method stops before any SQL is queued or run.
                    if (assigner.DetailBuilder.Length > 0)
                    {
                        assigner.DetailBuilder.Append("请先归类！");
                        this.DataErrowString = assigner.DetailBuilder.ToString();
                        return false;
                    }

                    // The affected detail rows are read before the queued statements are executed,
                    // so the grouping further down still has them to work with.
                    List<dbts_info> _dbts = matchingBizLogic.GetTssbInWhere_Wzf<dbts_info>(assigner.HeaderBuilder.ToString()) as List<DetailEntities.WM.dbts_info>;

                    UpdateFpcodeAndCkbgd_Wzf(assigner.HeaderBuilder.ToString(), _dbts);

                    results.Add((string)DeleteDbtsDataSql2(matchingBizLogic, assigner.HeaderBuilder.ToString()));

                    bool IisSqlReview = false;
                    // The delete statement was just added, so results is non-empty at this point
                    // and the batch is always executed.
                    if (results.Count > 0)
                        IisSqlReview = matchingBizLogic.ExcuteSQLSearch(results);

                    // The commodity-code table is loaded once into the shared instance and is
                    // reused on later runs while it stays non-null.
                    if (ManuallyConfigureTheFormViewModel.instance.CmcodeInfo == null)
                    {
                        ManuallyConfigureTheFormViewModel.instance.CmcodeInfo = matchingBizLogic.GetTableCmdyInfo<CommodityCode>();
                    }

                    if (IisSqlReview)
                    {
                        dialogResult = GetIsMatchingDocumentsNewEdition2(new OptionXmlCommon());

                        // The new declaration and invoice lists on the shared instance must be
                        // reloaded before the loop below, which filters BgdCollectionNew and
                        // FpCollectionNew.
                        QueryBgdNewData(ManuallyConfigureTheFormViewModel.instance);
                        QueryFpNewData(ManuallyConfigureTheFormViewModel.instance);

                        // Dispatcher.Invoke blocks until the UI thread has run the reset, so the
                        // collections are settled before this code reads them.
                        Application.Current.Dispatcher.Invoke(new Action(ResetNewCollectionAndEnableWzf), new object[0]);

                        // Groups the fetched rows by bgd_no. For example, rows with declaration
                        // numbers A, A and B give two groups: one with two rows and one with a
                        // single row.
                        var _groupBgdhList = from anomalies in _dbts
                                             group anomalies by anomalies.bgd_no into groupbgdh
                                             select groupbgdh.ToList();

                        // One filter object is reused for every group, with its DbtsInfos swapped
                        // on each pass. Because the Where below is deferred, BgdModels always
                        // reflects the group that is currently assigned.
                        BgdDeclarationFilter declarationFilter = new BgdDeclarationFilter();
                        declarationFilter.AssignerRef = assigner;

                        foreach (List<dbts_info> _groupBgdh in _groupBgdhList)
                        {
                            declarationFilter.DbtsInfos = _groupBgdh;

                            BgdMatchScope bgdScope = new BgdMatchScope();
                            bgdScope.MatchScope = declarationFilter;
                            bgdScope.AssignerRef = assigner;
                            bgdScope.BgdModels = ManuallyConfigureTheFormViewModel.instance.BgdCollectionNew.Where(declarationFilter.MatchesFirstDeclaration);

                            if (bgdScope.BgdModels.Any())
                            {
                                FpMatchScope fpScope = new FpMatchScope();
                                fpScope.MatchingModelScope = bgdScope;
                                fpScope.BgdMatchScope = declarationFilter;
                                fpScope.AssignerRef = assigner;
                                // Each declaration group starts with its own fresh invoice model
                                // collection.
                                fpScope.FpModels = new ObservableCollection<NewMatchingFpModel>();

                                DetailIterationScope detailScope = new DetailIterationScope();
                                detailScope.AdderScope = fpScope;
                                detailScope.ModelScope = bgdScope;
                                detailScope.BgdScope = declarationFilter;
                                detailScope.AssignerRef = assigner;

                                foreach (dbts_info _dbtsItem in declarationFilter.DbtsInfos)
                                {
                                    detailScope.DbtsInfo = _dbtsItem;

                                    // _list is deferred, so each First call below re-runs the
                                    // filter against FpCollectionNew. A detail row with no
                                    // matching invoice adds nothing.
                                    IEnumerable<NewMatchingFpModel> _list = ManuallyConfigureTheFormViewModel.instance.FpCollectionNew.Where(detailScope.MatchesInvoice);

                                    if (_list.Any())
                                    {
                                        // Invoice header fields are copied from the first matching
                                        // invoice. The Xfswsbh value, note, amount, Se, quantity,
                                        // Sl, Tsl and TsAmount come from the detail row itself,
                                        // and each model gets a new Guid.
                                        NewMatchingFpModel newModel = new NewMatchingFpModel();
                                        SetNewMatchingFpGuidFpId(newModel, Guid.NewGuid());
                                        SetInvoiceFpDm(newModel, GetInvoiceFpDm(_list.First()));
                                        SetInvoiceFpNo(newModel, GetInvoiceFpNo(_list.First()));
                                        SetInvoiceJe(newModel, GetInvoiceJe(_list.First()));
                                        SetInvoiceSl(newModel, GetInvoiceSl(_list.First()));
                                        SetInvoiceSe(newModel, GetInvoiceSe(_list.First()));
                                        SetInvoiceXfswsbh(newModel, GetDbtsInfoWtNsrdjNo(_dbtsItem));
                                        SetInvoiceKprq(newModel, GetInvoiceKprq(_list.First()));
                                        SetInvoiceGfswsbh(newModel, GetInvoiceGfswsbh(_list.First()));
                                        SetInvoiceYzjsAmt(newModel, GetInvoiceYzjsAmt(_list.First()));
                                        SetInvoiceFlag(newModel, GetInvoiceNxFlag(_list.First()));
                                        SetInvoiceReadinDate(newModel, GetInvoiceReadinDate(_list.First()));
                                        SetInvoiceNote(newModel, GetDetailNote(_dbtsItem));
                                        SetNewMatchingJeUse(newModel, GetDetailAmount(_dbtsItem));
                                        SetNewMatchingSeUse(newModel, GetDetailSe(_dbtsItem));
                                        SetNewMatchingQntUse(newModel, GetDetailQuantity(_dbtsItem));
                                        SetNewMatchingTsjhSl(newModel, GetDetailSl(_dbtsItem));
                                        SetNewMatchingTsjhTsl(newModel, GetDetailTsl(_dbtsItem));
                                        SetNewMatchingTsAmount(newModel, GetDetailTsAmount(_dbtsItem));
                                        SetNewMatchingXxjc(newModel, GetNewMatchingXxjc(_list.First()));
                                        fpScope.FpModels.Add(newModel);
                                    }
                                }

                                // A new matching model is added only when CollectionNew holds none
                                // that matches this declaration scope, so a declaration already
                                // present is not added twice.
                                int xmnum = ManuallyConfigureTheFormViewModel.instance.CollectionNew.Count(bgdScope.MatchesMatchingModel);
                                if (xmnum < 1)
                                {
                                    dbts_info firstInfo = declarationFilter.DbtsInfos.First();

                                    // Each business-type pair and Hwlx pair from the group's first
                                    // row is copied onto the first matching declaration only when
                                    // both its code and name are non-empty, so a half-filled pair
                                    // never overwrites existing values.
                                    if (!IsStringNullOrEmpty(GetDetailYwlxCode(firstInfo)) && !IsStringNullOrEmpty(GetDetailYwlx(firstInfo)))
                                    {
                                        SetBgdBusinessType(bgdScope.BgdModels.First(), GetDetailYwlxCode(firstInfo));
                                        SetBgdBusinessTypeName(bgdScope.BgdModels.First(), GetDetailYwlx(firstInfo));
                                    }

                                    if (!IsStringNullOrEmpty(GetDetailHwlx(firstInfo)) && !IsStringNullOrEmpty(GetDetailHwlxCode(firstInfo)))
                                    {
                                        SetBgdHwlx(bgdScope.BgdModels.First(), GetDetailHwlx(firstInfo));
                                        SetBgdHwlxCode(bgdScope.BgdModels.First(), GetDetailHwlxCode(firstInfo));
                                    }

                                    // Runs on the UI thread and blocks until it finishes, which
                                    // happens before the next group reassigns the shared filter's
                                    // DbtsInfos.
                                    Application.Current.Dispatcher.Invoke(new Action(fpScope.AddNewMatchingModel), new object[0]);
                                }
                            }
                        }

                        // The report is built once, after all groups are done, on the UI thread
                        // from the shared assigner.
                        Application.Current.Dispatcher.Invoke(new Action(assigner.BuildReport), new object[0]);

                        return true;
                    }

                    // Reached when ExcuteSQLSearch returned false. In that case none of the shared
                    // collections has been reloaded.
                    this.DataErrowString = "匹配失败！";
                    return false;
                }

                DisposeComponent(backgroundWorker);
                this.DataErrowString = "当前有线程正在运行。";
                return false;
            }
            catch (Exception s)
            {
                // Any exception is logged here and turned into a user message, including one
                // rethrown by UpdateFpcodeAndCkbgd_Wzf, so callers only ever see the false result.
                CommonFunctions.WriteExceptionLog(s, "自动生成出现了预料之外的错误！");
                this.DataErrowString = "自动生成出现了预料之外的错误！请联系示例科技相关人员！";
                return false;
            }
        }

        #region 更新发票箱单字段
        /// <summary>
        /// 更新发票箱单字段方法
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateFpcodeAndCkbgd_Wzf(string idStr, List<dbts_info> _dbts)
        {
            // An error is logged and passed on to the caller here, so the statements already
            // queued in results are not run.
            try
            {
                // A null or empty list adds nothing, which leaves results with only what the
                // caller appends afterwards.
                if (_dbts != null && _dbts.Count > 0)
                {
                    foreach (dbts_info _dbtsItem in _dbts)
                    {

                        // zyfp_no is cut into a 10-character code and an 8-character number, so
                        // every value must be at least 18 characters long. A shorter value makes
                        // Substring throw, and the catch below passes it on, so nothing is run.
                        results.Add(matchingBizLogic.UpdateFpcodeImport(_dbtsItem.zyfp_no.Substring(0, 10), _dbtsItem.zyfp_no.Substring(10, 8)));
                        // Each row queues two statements, an import update and then an export
                        // update keyed by bgd_no, so n rows add 2n entries.
                        results.Add(matchingBizLogic.UpdateFpcodeExport(_dbtsItem.bgd_no));

                    }
                }
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "Update Invoice Box方法出现预料之外的错误:");
                // A bare throw keeps the original stack trace, and the caller's catch then logs
                // the exception again and reports the failure.
                throw;
            }
        }
        #endregion

        #region 命令

        /// <summary>
        /// Each read of this property builds a new RelayCommand, so two reads return different
        /// instances. The command receives the bound Window as its parameter and passes it to
        /// HandleWindowClosing.
        /// </summary>
        public ICommand SaveCommand

        {

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

            get

            {

                return new RelayCommand<System.Windows.Window>(HandleWindowClosing);

            }

        }
        #endregion

        /// <summary>
        /// Also built anew on each read; it passes the bound Window to ConfirmRevocation.
        /// </summary>
        public ICommand SucceedCommand

        {

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

            get

            {

                return new RelayCommand<System.Windows.Window>(ConfirmRevocation);

            }

        }

        /// <summary>
        /// Built anew on each read; it passes the bound Window to CancelRevocation.
        /// </summary>
        public ICommand CancelCommand

        {

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

            get { return new RelayCommand<System.Windows.Window>(CancelRevocation); }

        }

        /// <summary>
        /// Calls ClearFlyImportDataError with no parameter and can always execute.
        /// </summary>
        public ICommand BackDetailsMouseClickCommand

        {

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

            get { return new RelayCommand(ClearFlyImportDataError, CanExecuteAlways); }

        }



        /// <summary>
        /// The counterpart of BackDetailsMouseClickCommand: it calls SetFlyImportDataError and uses
        /// the same always-true check.
        /// </summary>
        public ICommand DetailMouseClickCommands

        {

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

            get

            {

                return new RelayCommand(

                    /*command*/SetFlyImportDataError,

                    /*canexecute*/CanExecuteAlways

                    );

            }

        }

        /// <summary>
        /// Shared can-execute callback, so both parameterless commands always stay enabled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private bool CanExecuteAlways()

        {

            return true;

        }



        /// <summary>
        /// Predicate form of the null-or-empty check on an import row's bgd number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private static bool IsImportBgdNoEmpty(object e)

        {

            return IsStringNullOrEmpty(GetImportBgdNo(e));

        }

        /// <summary>
        /// Returns the import row's Sjly value cast to string. A value of any other type makes the
        /// cast throw, while null passes through.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private static string ToStringValue2(object e)

        {

            return (string)GetImportSjly(e);

        }

        /// <summary>
        /// Key selector for groupings of ImportDetails by a string key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private static string GetGroupKey(System.Linq.IGrouping<string, ImportDetails> e)

        {

            return e.Key;

        }

        /// <summary>
        /// Static, so it touches only CollectionNew on the shared instance and not this view
        /// model's state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        private static void ClearNewCollection2()

        {

            ManuallyConfigureTheFormViewModel.instance.CollectionNew.Clear();

        }

    }

}
