/*
 * Runs the foreign-trade self-check for the current issue date and batch, and holds the bound
 * properties that show its state. StartChecking copies the date and batch from the shared
 * IntegrationPlatViewModel instance and lets CheckSbTssb decide whether to go on. It then runs one
 * of two check chains on a background task, followed by four chained ball-colour continuations.
 * LedgerCheck, the first step of the non-zero-tax chain, turns the ledger into quoted lists and
 * flags ledger numbers already found in NogmWMn for the same year. A red result cancels the shared
 * token source, which skips report generation and cancels the continuations still waiting.
 */
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Entities;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        #region<<属性>>

        /// <summary>
        /// Caption text set by LedgerCheck from its final ball colour; the setter raises a change
        /// notification so the view updates.
        /// </summary>
        private string captions;
        public string Captions
        {
            get
            {
                return captions;
            }

            set
            {
                captions = value;
                OnPropertyChanged("Captions");
            }
        }
        /// <summary>
        /// Unlike Captions, this setter and the two that follow raise no change notification, so a
        /// binding only sees the value it reads first.
        /// </summary>
        private int isLdlpNoOfYear;
        public int IsLdlpNoOfYear
        {
            get
            {
                return isLdlpNoOfYear;
            }

            set
            {
                isLdlpNoOfYear = value;
            }
        }

        private string isLdlpNoOfYearDp;
        public string IsLdlpNoOfYearDp
        {
            get
            {
                return isLdlpNoOfYearDp;
            }

            set
            {
                isLdlpNoOfYearDp = value;
            }
        }

        private string isLdlpNoOfCustom;
        public string IsLdlpNoOfCustom
        {
            get
            {
                return isLdlpNoOfCustom;
            }

            set
            {
                isLdlpNoOfCustom = value;
            }
        }

        private Visibility hhcbReadDetailsVisibility;
        #endregion

        /// <summary>
        /// StartChecking sets this to Collapsed at the start of every run.
        /// </summary>
        public Visibility HhcbReadDetailsVisibility
        {
            get
            {
                return hhcbReadDetailsVisibility;
            }

            set
            {
                hhcbReadDetailsVisibility = value;
                OnPropertyChanged("HhcbReadDetailsVisibility");
            }
        }

        private Visibility isHaveFxxxVisibility;
        public Visibility IsHaveFxxxVisibility
        {
            get
            {
                return isHaveFxxxVisibility;
            }

            set
            {
                isHaveFxxxVisibility = value;
                OnPropertyChanged("IsHaveFxxxVisibility");
            }
        }


        /// <summary>
        /// Chooses the check chain in StartChecking and whether CheckSbTssb also counts the
        /// zero-tax-rate tables.
        /// </summary>
        public bool IsHaveZeroTaxRate
        {
            get
            {
                return isHaveZeroTaxRate;
            }

            set
            {
                isHaveZeroTaxRate = value;
                OnPropertyChanged("IsHaveZeroTaxRate");
            }
        }


        #region<<方法实现>>
        /// <summary>
        /// 自检开始
        /// </summary>
        public void StartChecking()
        {
            // Every run starts from reset colours and empty number lists, so nothing from an
            // earlier run leaks into the IN list built by LedgerCheck.
            ResetBallColor();
            ledgerNumBuilder.Clear();
            declarationNoBuilder.Clear();
            HhcbReadDetailsVisibility = Visibility.Collapsed;
            if (DateOfIssue != IntegrationPlatViewModel.instance.DateOfIssue)
            {
                DateOfIssue = IntegrationPlatViewModel.instance.DateOfIssue;
            }
            if (Batch != IntegrationPlatViewModel.instance.Sbpc)
            {
                Batch = IntegrationPlatViewModel.instance.Sbpc;
            }
            IntegrationPlatViewModel.instance.WmTestTextBlock = "请输入批次号!";
            // Starts each run as Wsb; CheckSbTssb may raise it to YsbDeclare.
            dataBeforeDeclarationStatus = DataBeforeDeclarationStatus.Wsb;
            try
            {
                // The new source is stored on the shared CancellationToken property. LedgerCheck
                // cancels through that property, and the lambdas and continuations read it when
                // they run.
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                CancellationToken = cancellationTokenSource;
                // In rapid-declaration mode the pre-check is skipped. Otherwise a false result
                // from CheckSbTssb ends the run before any task starts.
                if (!IntegrationPlatViewModel.instance.IsRapidDeclarationDateOfIssueWM && !CheckSbTssb())
                {
                    return;
                }

                Action actionCheck = null;
                // Without zero tax rate the chain is ledger check then proxy KPI check. With it,
                // the chain is relation-material check then the taxed proxy KPI check. In both,
                // GenerateReport runs only if nothing cancelled the token.
                if (!IsHaveZeroTaxRate)
                {
                    actionCheck = () =>
                    {
                        LedgerCheck(cancellationTokenSource);
                        ProxyKPIReferenceCheck(cancellationTokenSource);
                        if (CancellationToken.IsCancellationRequested) return;
                        GenerateReport();
                    };
                }
                else
                {
                    actionCheck = () =>
                    {
                        RelationMaterialCheck(cancellationTokenSource);
                        ProxyKPIReferenceHaveTaxCheck(cancellationTokenSource);
                        if (CancellationToken.IsCancellationRequested) return;
                        GenerateReport();
                    };
                }
                Task taskCheck = Task.Factory.StartNew(actionCheck, CancellationToken.Token);
                // Each continuation takes the same token. Once a red result cancels it, every
                // continuation that has not yet started is cancelled instead of run, and so is
                // each one after it.
                Task taskGreen = taskCheck.ContinueWith(t => ChangeBallColorActionAndColor(infoCollections), CancellationToken.Token);
                Task taskArchived = taskGreen.ContinueWith(t => ChangeBallArchivedAction(infoCollections), CancellationToken.Token);
                Task taskWasSaddle = taskArchived.ContinueWith(t => ChangeWasSaddleColor(), CancellationToken.Token);
                Task taskDeclared = taskWasSaddle.ContinueWith(t => ChangeDeclaredColor(), CancellationToken.Token);
            }
            catch (Exception eex)
            {
                // Only catches errors raised while the tasks are being set up. An exception thrown
                // inside a task does not reach this handler.
                FileHelper.AppendTextToFile(eex, "自检出错");
            }
        }

        /// <summary>
        /// Returns false only when declared records exist. In that case it first advances the
        /// progress bar synchronously on the UI thread. Otherwise it returns true, and marks the
        /// status YsbDeclare when defective-product, trigger or PreSlaughterForWM rows exist.
        /// </summary>
        public bool CheckSbTssb()
        {
            int ysbSbCount = intelligentReportDataCheckLogic.QuerySbCount(DateOfIssue, Batch);

            int ysbTssbCount = 0;
            if (isHaveZeroTaxRate)
            {
                ysbTssbCount = intelligentReportDataCheckLogic.QueryTssbCount(DateOfIssue, Batch);
            }

            // The Tssb count stays 0 unless the zero-tax-rate field is set, so only declared
            // records are counted in the other case.
            if (ysbSbCount + ysbTssbCount > 0)
            {
                Action action = () =>
                {
                    progressBarAction.GainProgressBar();
                };
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, action);
                return false;
            }

            int ysbDefectiveProductsCount = intelligentReportDataCheckLogic.QueryDefectiveProductsAndPackageWrong(DateOfIssue, Batch);
            int ysbTriggerCount = 0;
            if (isHaveZeroTaxRate)
            {
                ysbTriggerCount = intelligentReportDataCheckLogic.QueryZeroTaxRateTrigger(DateOfIssue, Batch);
            }
            // Counts PreSlaughterForWM rows matching the date and batch. Both values are
            // quote-escaped before being put into the filter.
            int ysbSbCancelCount = intelligentReportDataCheckLogic.QueryTableCount("PreSlaughterForWM", string.Format("DateOfIssue='{0}' and Batch='{1}'", EscapeSqlValue(DateOfIssue), EscapeSqlValue(Batch)));
            if (ysbDefectiveProductsCount + ysbTriggerCount + ysbSbCancelCount > 0)
            {
                dataBeforeDeclarationStatus = DataBeforeDeclarationStatus.YsbDeclare;
                return true;
            }
            return true;
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its SQL literal; for example a'b
        /// becomes a''b. Null is returned unchanged.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region<<台账自检>>
        /// <summary>
        ///台账自检
        /// </summary>
        /// <param name="CancellationTokenNew"></param>
        public void LedgerCheck(CancellationTokenSource CancellationTokenNew)
        {
            // A run cancelled before this point does nothing, leaving the ball and the captions
            // untouched.
            if (CancellationTokenNew.IsCancellationRequested)
            {
                return;
            }

            ObservableCollection<BallInformationDataBase> infoCollection = new ObservableCollection<BallInformationDataBase>();
            // The ball starts green and only turns red on duplicates or an error.
            _ballColorEnum = SetBallColor(BallEntity1, BallColorEnum.Green);

            IList<Entities.MatchingDocuments.Ledger> ledgerTemp = null;
            try
            {
                Thread.Sleep(1000);
                intelligentReportDataCheckLogic.SumLedger(DateOfIssue, Batch);
                if (CancellationTokenNew.IsCancellationRequested)
                {
                    return;
                }
                ledgerTemp = intelligentReportDataCheckLogic.QueryLedger<Entities.MatchingDocuments.Ledger>();
                // Each value is quoted and followed by a comma. For the numbers A1 and B2 this
                // gives 'A1','B2', once the trailing comma is removed below.
                foreach (var item in ledgerTemp)
                {
                    ledgerNumBuilder.Append("'" + EscapeSqlValue(item.Num) + "',");
                    declarationNoBuilder.Append("'" + EscapeSqlValue(item.DeclarationNo) + "',");
                }
                if (ledgerNumBuilder.Length > 0)
                {
                    // This removes the trailing comma left by the loop. An empty ledger leaves the
                    // builder empty, and the duplicate query below is then skipped.
                    ledgerNumBuilder.Remove(ledgerNumBuilder.Length - 1, 1);
                }
                if (declarationNoBuilder.Length > 0)
                {
                    declarationNoBuilder.Remove(declarationNoBuilder.Length - 1, 1);
                }
                infoCollection.Add(new BallInformationDataBase("台账自检", "", BallColorEnum.Green, null));
                // infoCollections is shared with the continuation that colours the balls, so it is
                // emptied here before the duplicates for this run are added.
                infoCollections.Clear();
                // Finds ledger numbers already in NogmWMn whose Data16 starts with the same four
                // characters as DateOfIssue. A DateOfIssue shorter than four characters throws
                // here and is handled by the catch as a red result.
                ObservableCollection<DetailEntities.WM.ExportDetailDeclarationEntity> nogmWMnlist = ledgerNumBuilder.Length == 0 ? null : new ObservableCollection<DetailEntities.WM.ExportDetailDeclarationEntity>((intelligentReportDataCheckLogic.QueryFieldTableSql<DetailEntities.WM.ExportDetailDeclarationEntity>(@"SELECT * FROM [ETRIMP_C].[dbo].[NogmWMn] where Num in (" + ledgerNumBuilder.ToString() + @") and substring(Data16,1,4)='" + EscapeSqlValue(DateOfIssue.Substring(0, 4)) + @"'")));
                if (nogmWMnlist != null && nogmWMnlist.Count() > 0)
                {
                    // The green entry is replaced, so a failing ball lists only the error entry.
                    infoCollection.Clear();
                    _ballColorEnum = SetBallColor(BallEntity1, BallColorEnum.Red);
                    infoCollection.Add(new BallInformationDataBase("生成异常", "", BallColorEnum.Red, null));
                    foreach (var item in nogmWMnlist)
                    {
                        // The serial number is zero-padded to four digits; for example 7 becomes
                        // 0007.
                        infoCollections.Add(new SerialNumberToRepeatEntity { SourceTableName = InfoTableNames.业务台账, Num = item.Num, Value = Convert.ToInt32(item.SerialNumber).ToString("D4"), FieldName = "ETR_OP_T.I_F" });
                    }

                    // The red ball gets a button that opens the search window over the duplicates
                    // collected above.
                    BallEntity1.ButtonVisibility = Visibility.Visible;
                    BallEntity1.Tag = "SearchData";
                    BallEntity1.ButtonCommand = new ElraDor.Helper.RelayCommand(ShowSearchWindow);

                }
            }
            catch (Exception ex)
            {
                // Any failure in this method, including a query error, turns the ball red and
                // shows CatchErrorMsg in place of the details.
                FileHelper.AppendTextToFile(ex, "自检出错");
                _ballColorEnum = SetBallColor(BallEntity1, BallColorEnum.Red);
                infoCollection.Clear();
                infoCollection.Add(new BallInformationDataBase(CatchErrorMsg, "", BallColorEnum.Red, null));
            }
            finally
            {
                // The ledger list is emptied whether the check passed, failed or threw.
                if (ledgerTemp != null)
                {
                    ledgerTemp.Clear();
                    ledgerTemp = null;
                }
                // After a cancellation the ball, its items and the captions are left as they were.
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    BallEntity1.ItemsSource = infoCollection;
                    ChangeBallActionAndColor(BallEntity1, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // A red ball stops the run. It cancels the shared source, so GenerateReport is
                    // skipped and the waiting continuations are cancelled. It also resets the
                    // progress bar to zero and shows the failed-check text.
                    if (BallEntity1.BallColor.ToString() == BallColorEnum.Red.ToString())
                    {
                        CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.ProgressBarTag = 0D;
                        IntegrationPlatViewModel.instance.WmTestTextBlock = "自检未通过...";
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
