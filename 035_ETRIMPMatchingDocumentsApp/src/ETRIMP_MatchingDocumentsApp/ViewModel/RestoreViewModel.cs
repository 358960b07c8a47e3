/*
 * Builds a batch of SQL statements that update invoice, declaration and ledger data and delete
 * matched rows, then runs them in one call on a background worker. SaveCommand starts the worker.
 * Run then takes one of two paths, chosen from the shared MatchingDocumentsViewModel.instance
 * state. The pre-entry path works item by item over DbtsDeclarationsCollection. The other path
 * packs SelectedCustomsDeclarationsCollection into a quoted key list and lets
 * UpdateFpcodeAndCkbgdQuick and the two quick delete calls append their statements. Every
 * statement collects in the shared _listSql buffer, and completion reports success through
 * IsOpenFlySuccess.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using DetailEntities.WM;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ZalraRel;
using Entities.MatchingDocuments;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// Shared by the dialog's commands and the worker thread. IsGoing and _listSql are written on
    /// the worker thread, and IsGoing is read by CancelCommand on the UI thread.
    /// </summary>
    public class RestoreViewModel : ObservableObject
    {
        /// <summary>
        /// 业务逻辑类
        /// </summary>
        private readonly MatchingDocumentBizLogic _matchingDocumentBizLogic;

        /// <summary>
        /// 报关单
        /// </summary>
        public ObservableCollection<ExportDetails> SelectedCustomsDeclarationsCollection;

        /// <summary>
        /// 报关准单
        /// </summary>
        public ObservableCollection<dbts_info> DbtsDeclarationsCollection;

        /// <summary>
        /// Sql语句集合
        /// </summary>
        private List<string> _listSql = new List<string>();

        /// <summary>
        /// 显示的消息文本
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged("Message");
            }
        }
        private string _message = "";

        /// <summary>
        /// 打开面板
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
        private bool isOpenFlySuccess = false;

        /// <summary>
        /// 界面边框显隐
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
        /// Starts collapsed, and SaveCommand makes it visible when a run begins.
        /// </summary>
        private Visibility borderThicknessVisibility = Visibility.Collapsed;

        /// <summary>
        /// 恢复后台工作器
        /// </summary>
        private BackgroundWorker _backgroundWorker;

        /// <summary>
        /// 判断是否在恢复工作中
        /// </summary>
        public bool IsGoing;

        /// <summary>
        /// 构造函数
        /// </summary>
        public RestoreViewModel()
        {
            _message = "";
            SelectedCustomsDeclarationsCollection = new ObservableCollection<ExportDetails>();
            DbtsDeclarationsCollection = new ObservableCollection<dbts_info>();
            _matchingDocumentBizLogic = new MatchingDocumentBizLogic();
            _listSql = new List<string>();
            // The worker must exist before SaveCommand runs, because SaveCommand does nothing
            // while _backgroundWorker is null.
            AddataworkersWork();
        }

        /// <summary>
        /// 添加后台工作器
        /// </summary>
        private void AddataworkersWork()
        {
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.WorkerReportsProgress = true;
            // Cancellation is supported, but Run checks CancellationPending only once, before any
            // work starts.
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// 初始化关闭工作
        /// </summary>
        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread. An exception rethrown by Run is caught by
            // BackgroundWorker and passed to RunWorkerCompleted as e.Error.
            Run();
        }

        /// <summary>
        /// 结束工作
        /// </summary>
        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Success means only that Run finished without throwing. Because Run rethrows after
            // logging, every failure reaches this line as a non-null Error.
            IsOpenFlySuccess = e.Error == null;
            IsGoing = false;
        }

        /// <summary>
        /// 后台任务
        /// </summary>
        private void Run()
        {
            try
            {
                if (_backgroundWorker.CancellationPending)
                {
                    // A cancel request that arrives before work starts ends the run here without
                    // building or executing any SQL.
                    _backgroundWorker.Dispose();
                    return;
                }
                // While this is true, CancelCommand refuses to close the dialog.
                IsGoing = true;
                _listSql.Clear();
                //校验标识 
                if (MatchingDocumentsViewModel.instance.WzfMatchingTypeVisibility == Visibility.Visible && MatchingDocumentsViewModel.instance.SelectChildNodeTag.ToString().Equals("KPIpt"))
                {

                    //预录入已匹配
                    foreach (var dbtsInfo in DbtsDeclarationsCollection)
                    {
                        // zyfp_no must be at least 18 characters long: the first 10 go as one
                        // argument and the next 8 as the other. For an 18-character value
                        // AAAAAAAAAABBBBBBBB the arguments are AAAAAAAAAA and BBBBBBBB. A shorter
                        // value makes Substring throw, and the catch logs and rethrows.
                        _listSql.Add(_matchingDocumentBizLogic.UpdateFpcodeImport(dbtsInfo.zyfp_no.Substring(0, 10), dbtsInfo.zyfp_no.Substring(10, 8)));
                        _listSql.Add(_matchingDocumentBizLogic.UpdateFpcodeExport(dbtsInfo.bgd_no));
                        
                        //删除报关准单
                        _listSql.Add(_matchingDocumentBizLogic.DeleteData("DELET_BGD", dbtsInfo.dbts_ID));
                    }
                }
                else
                {
                    // Builds a comma-separated list of quoted keys. For two items whose parts are
                    // A, B, C and D, E, F, the result is 'ABC','DEF' once the trailing comma is
                    // removed.
                    var tempstr = new StringBuilder();
                    foreach (var exportDetails in SelectedCustomsDeclarationsCollection)
                    {
                        tempstr.AppendFormat("'{0}{1}{2}',", exportDetails.ldlp_no, exportDetails.sb_ym, exportDetails.sb_pc);
                    }
                    // With an empty selection the key list stays empty, and it is still passed
                    // unchanged to the calls below.
                    if (tempstr.Length > 0)
                    {
                        tempstr.Remove(tempstr.Length - 1, 1);
                    }
                    // The update statements are appended before the two delete statements, so they
                    // come earlier in _listSql.
                    UpdateFpcodeAndCkbgdQuick(tempstr.ToString());//2.21更新发票号和出口报关单
                    _listSql.Add(_matchingDocumentBizLogic.DeleteImportDataSqlQuick(tempstr.ToString()));
                    _listSql.Add(_matchingDocumentBizLogic.DeleteExportDataSqlQuick(tempstr.ToString()));
                }

                // All collected statements go to the database in a single ExcuteSQLSearch call,
                // and only when at least one statement exists.
                if (_listSql.Count > 0)
                {
                    _matchingDocumentBizLogic.ExcuteSQLSearch(_listSql);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so RunWorkerCompleted sets
                // IsOpenFlySuccess to false.
                CommonFunctions.WriteExceptionLog(ex,"添加恢复自动匹配缓存表发生错误，错误信息：");
                throw;
            }
        }


        /// <summary>
        /// 更新发票号 出口报关单 修改方法上面流程改过后不用
        /// </summary>
        public void UpdateFpcodeAndCkbgd(string ldlp_no, string sb_ym, string sb_pc)
        {
            try
            {
                // This variant handles one key triple and works row by row, with no batching of
                // its statements.
                ObservableCollection<ExportDetails> importDeclarationsCollection = new ObservableCollection<ExportDetails>(_matchingDocumentBizLogic.GetImportData<ExportDetails>(ldlp_no, sb_ym, sb_pc));
                if (importDeclarationsCollection != null && importDeclarationsCollection.Count != 0)
                {
                    foreach (var declarations in importDeclarationsCollection)
                    {
                        // It has the same 18-character requirement on zyfp_no as the pre-entry
                        // path in Run.
                        _listSql.Add(_matchingDocumentBizLogic.UpdateFpcodeImport(declarations.zyfp_no.Substring(0, 10), declarations.zyfp_no.Substring(10, 8)));
                    }
                }
                ObservableCollection<ExportDetails> selectedCustomsDeclarationsCollection = new ObservableCollection<ExportDetails>(_matchingDocumentBizLogic.GetExportData<ExportDetails>(ldlp_no, sb_ym, sb_pc));
                if (selectedCustomsDeclarationsCollection != null && selectedCustomsDeclarationsCollection.Count != 0)
                {
                    foreach (var declarations in selectedCustomsDeclarationsCollection)
                    {
                        _listSql.Add(_matchingDocumentBizLogic.UpdateFpcodeExport(declarations.bgd_no));
                    }
                }
                // Ledger updates are built only when the key has both import rows and export rows.
                if (selectedCustomsDeclarationsCollection != null && selectedCustomsDeclarationsCollection.Count != 0 && importDeclarationsCollection != null && importDeclarationsCollection.Count != 0)
                {
                    var ledgerList = _matchingDocumentBizLogic.GetLedgerData() as List<Ledger>;//获取到所有记账单信息
                    if (ledgerList.Any())
                    {
                        var sb= new StringBuilder();
                        //对记录进来的记账单进行集合
                        selectedCustomsDeclarationsCollection.ToList().ForEach(exportdetail =>
                        {
                            // A ledger ID is collected when its bgd_no matches an export row and
                            // its zyfp_no matches an import row. The same ID can be collected more
                            // than once if several export rows share a bgd_no.
                            var result = ledgerList.Where(ledger => ledger.bgd_no == exportdetail.bgd_no);
                            if (result.Any())
                            {
                                result.ToList().ForEach(ledgerdetail =>
                                {
                                    if (importDeclarationsCollection.Count(importdetail => importdetail.zyfp_no == ledgerdetail.zyfp_no) > 0)
                                    {
                                        sb.Append(string.Format("'{0}',", ledgerdetail.ledger_ID));
                                    }
                                });
                            }
                        });
                        if (sb.Length>0)
                        {
                            // Drops the trailing comma so the quoted ID list ends cleanly.
                            _listSql.Add(_matchingDocumentBizLogic.UpdateLedgerExport(sb.ToString().Substring(0, sb.Length - 1)));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the quick variant, this method logs and does not rethrow. Any statements
                // appended before the failure stay in _listSql.
                CommonFunctions.WriteExceptionLog(ex, "添加恢复自动匹配缓存表发生错误，错误信息：");
            }
        }

        /// <summary>
        /// 更新发票号 出口报关单备注 快速方式
        /// 一般走快速方式
        /// </summary>
        /// <param name="ldlpNoSbymSbpc"></param>
        public void UpdateFpcodeAndCkbgdQuick(string ldlpNoSbymSbpc)
        {
            try
            {
                //预录入是否有发票号
                var sb = new StringBuilder();
                var sb2 = new StringBuilder();
                var sb3 = new StringBuilder();
                var sb4 = new StringBuilder();
                // Fetches the pre-entry rows for every key in the quoted list at once.
                var importDeclarationsCollection = new List<ImportDetails>(_matchingDocumentBizLogic.GetImportDataQuick<ImportDetails>(ldlpNoSbymSbpc));//预录入
                var i = 0;
                var delelteIndexIm = 0;
                foreach (var declarations in importDeclarationsCollection)
                {
                    i++;
                    sb.AppendFormat(",{0}", declarations.zyfp_no);
                    // zyfp_no values are flushed in batches of 1000. With 2500 rows, batches are
                    // written at i=1000 and i=2000, and the last 500 are flushed after the loop.
                    if (i%1000 == 0)
                    {
                        sb.Remove(0, 1);
                        _listSql.Add(_matchingDocumentBizLogic.UpdateFpcodeImportQuick(sb.ToString()));
                        sb.Clear();
                    }
                    // This check comes after the zyfp_no batching, so rows without a dzfp_no are
                    // left out only of the second list.
                    if (string.IsNullOrEmpty(declarations.dzfp_no))
                    {
                        continue;
                    }
                    // dzfp_no values have their own counter, so each of their batches also holds
                    // exactly 1000 values, however many rows were skipped.
                    delelteIndexIm++;
                    sb4.AppendFormat(",{0}", declarations.dzfp_no);
                    if (delelteIndexIm%1000 == 0)
                    {
                        sb4.Remove(0, 1);
                        _listSql.Add(_matchingDocumentBizLogic.UpdateFpcodeImportQuickDz(sb4.ToString()));
                        sb4.Clear();
                    }
                }
                if (sb.Length > 0)
                {
                    sb.Remove(0, 1);
                    _listSql.Add(_matchingDocumentBizLogic.UpdateFpcodeImportQuick(sb.ToString())); 
                }
                if (sb4.Length > 0)
                {
                    sb4.Remove(0, 1);
                    _listSql.Add(_matchingDocumentBizLogic.UpdateFpcodeImportQuickDz(sb4.ToString()));
                }

                // Its returned statements are added as they come, after the import update
                // statements.
                var dbtsStoragenotesCollection = new PlatformProcessing().GetDzfpUpdateAddForJH(false, false, "", "", "", false,"", ldlpNoSbymSbpc);//json2sql预录入给记账单更新发票号语句
                if (dbtsStoragenotesCollection != null && dbtsStoragenotesCollection.Count>0)
                {
                    _listSql.AddRange(dbtsStoragenotesCollection);
                }

                var declarationsCollection = new List<ExportDetails>(_matchingDocumentBizLogic.GetExportDataQuick<ExportDetails>(ldlpNoSbymSbpc));
                // The date range limits the next query. With no export rows, or with every lj_date
                // null, Min returns null and .Value throws, which is logged and rethrown.
                var minDateTime = declarationsCollection.Min(e => e.lj_date).Value.ToString("yyyy-MM-dd");
                var maxDateTime = declarationsCollection.Max(e => e.lj_date).Value.ToString("yyyy-MM-dd");
                var ckbgdCollection = new List<ExportDetails>(_matchingDocumentBizLogic.GetCkbgdDataDsQuick<ExportDetails>(minDateTime, maxDateTime));

                // Inner join: export bgd_no 123-4 matches a ckbgd row with bgd_no 123 and sb_no 4.
                // Each match pairs the export bgd_no with that row's note.
                var updateBgdList = from exportDeclarations in declarationsCollection
                                 join ckbgd in
                                     ckbgdCollection on exportDeclarations.bgd_no equals
                                 ckbgd.bgd_no + "-" + ckbgd.sb_no
                                 select new { ldlp_bgdno = exportDeclarations.bgd_no, ckbgd_bgdno = ckbgd.note };
                i = 0;
                foreach (var item in updateBgdList)
                {
                    i++;
                    if (item == null)
                    {
                        continue;
                    }
                    // Export bgd_no values are batched by 1000 in sb2, while every note is
                    // collected into sb3 with no batching.
                    sb2.AppendFormat(",{0}", item.ldlp_bgdno);
                    if (i%1000 == 0)
                    {
                        sb2.Remove(0, 1);
                        _listSql.Add(_matchingDocumentBizLogic.UpdateFpcodeExportQuick(sb2.ToString()));
                        sb2.Clear();
                    }
                    sb3.AppendFormat(",{0}", item.ckbgd_bgdno);
                }
                if (sb2.Length > 0)
                {
                    sb2.Remove(0, 1);
                    _listSql.Add(_matchingDocumentBizLogic.UpdateFpcodeExportQuick(sb2.ToString()));
                }
                // Ledger updates are built only when both import rows and export rows exist.
                if (importDeclarationsCollection != null && importDeclarationsCollection.Count != 0 && declarationsCollection != null && declarationsCollection.Count != 0)
                {
                    // Removing the first character strips the leading comma from the note list. If
                    // the join matched nothing, sb3 is empty, Remove throws, and the catch logs
                    // and rethrows.
                    var ledgerList = _matchingDocumentBizLogic.GetLedgerDataInBgd(sb3.Remove(0, 1).ToString()) as List<Ledger>;//获取到所有记账单信息
                    if (ledgerList.Any())
                    {
                        //对记录进来的记账单进行集合
                        var sbtemp = new StringBuilder();
                        i = 0;
                        // A left join followed by a non-null filter, so it keeps only import rows
                        // that have ledgers, as an inner join would. An import row matching
                        // several ledgers yields each ledger ID, and IDs repeat when import rows
                        // share a zyfp_no.
                        var result = from importdetail in importDeclarationsCollection
                                     join ledgerdetail in
                                         ledgerList
                                         on importdetail.zyfp_no equals
                                         ledgerdetail.zyfp_no into
                                         ledgerGroup
                                     from detail in ledgerGroup.DefaultIfEmpty()
                                     where detail != null
                                     select new { detail.ledger_ID };
                        
                        foreach (var ledgerdetail in result)
                        {
                            i++;
                            sbtemp.Append(string.Format("'{0}',", ledgerdetail.ledger_ID));
                            // Quoted ledger IDs are flushed every 1000, with the trailing comma
                            // removed before each flush.
                            if (i % 1000 == 0)
                            {
                                sbtemp.Remove(sbtemp.Length - 1, 1);
                                _listSql.Add(_matchingDocumentBizLogic.UpdateLedgerExport(sbtemp.ToString()));
                                sbtemp.Clear();
                            }
                        }
                        if (sbtemp.Length > 0)
                        {
                            sbtemp.Remove(sbtemp.Length - 1, 1);
                            _listSql.Add(_matchingDocumentBizLogic.UpdateLedgerExport(sbtemp.ToString()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so Run's catch also logs it and the worker reports the
                // error.
                CommonFunctions.WriteExceptionLog(ex, "添加恢复自动匹配缓存表发生错误，错误信息：");
                throw;
            }
        }



        /// <summary>
        /// Shows the border and starts the worker. A second click while a run is busy does not
        /// start another run.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new RelayCommand<Window>(o =>
                {
                    BorderThicknessVisibility = Visibility.Visible;
                    if (_backgroundWorker != null && !_backgroundWorker.IsBusy)
                        _backgroundWorker.RunWorkerAsync();
                });
            }
        }

        /// <summary>
        /// Closes the window passed as the command parameter, with a true dialog result.
        /// </summary>
        public ICommand SucceedCommand
        {
            get
            {
                return new RelayCommand<Window>((o =>
                {
                    o.DialogResult = true;
                }));
            }
        }

        /// <summary>
        /// Refuses to close while a run is in progress. Otherwise it requests cancellation and
        /// closes with a false dialog result.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(o =>
                {
                    if (IsGoing)
                        return;
                    // CancelAsync only sets CancellationPending, which Run checks only at its
                    // start.
                    if (_backgroundWorker != null && _backgroundWorker.IsBusy)
                        _backgroundWorker.CancelAsync();
                    o.DialogResult = false;
                });
            }
        }
    }
}
