/*
 * Provides the commands, loading and saving steps for the grid of uncollected taxable-service
 * declarations in this view model. LoadDeclareList runs the paged query on the calling thread and
 * marshals its UI updates through the application dispatcher. It picks the SC or WM query from
 * GlobalSystemParam.CurrentSBVersionType, then ticks again any record already held in checkedRows.
 * SaveCheckedData turns every ticked record into entries in noSortStatements through
 * _dataBizLogic, branching on the record's runtime type. The static predicates at the end gate the
 * commands on IsToggleAll and the parameter texts.
 */
using ElraDor.Helper;
using TorvoNix;
using ETRIMP_Common;
using WelveLio;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DetailEntities;
using DetailEntities.SC;
using DetailEntities.WM;
using CylaVio;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 加载未采集的应税服务申报信息类
    /// </summary>
    public partial class TaxableServicesViewModel : ObservableObject
    {
        #region Public Properties

        #region 分页属性和命令

        #region 分页条件的Changed命令
        /// <summary>
        /// 分页条件的Changed命令
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdatedLeftShow
        {
            get
            {
                // Each read of the property builds a new RelayCommand that wraps
                // ExecuteDataGridDeclarationSourceUpdatedLeftShow, so a binding that reads it
                // twice gets two distinct command objects.
                return new RelayCommand<ExCommandParameter>(ExecuteDataGridDeclarationSourceUpdatedLeftShow);
                    
            }
        }
        #endregion
        #region 全选
        /// <summary>
        /// 全选命令
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                // Only an execute delegate is passed here, with no enablement predicate. The same
                // holds for the other command properties in this region.
                return new RelayCommand(ExecuteCheckAll);
            }
            
        }
        #endregion
        #region 当前页改变后的命令
        /// <summary>
        /// 当前页改变后的命令
        /// </summary>
        public RelayCommand PageCurrentChanged
        {
            get
            {
                return new RelayCommand(ExecutePageCurrentChanged);

            }

        }
        #endregion
        #region 修改序号
        /// <summary>
        /// 修改序号
        /// </summary>
        public RelayCommand BtnNOSortCommand
        {
            get
            {
                // The sequence-number change is carried out by ExecuteBtnNOSort.
                return new RelayCommand(ExecuteBtnNOSort);
            }
        }
        #endregion
        #region 选择左右剩余其他疏通费
        /// <summary>
        ///  全选命令左右移
        /// </summary>
        public RelayCommand CheckAllLeftShow
        {
            get
            {
                return new RelayCommand(ExecuteCheckAllLeftShow);
            }

        }
        #endregion
        #endregion

        #endregion

        #region  私有方法

        #region 1查询需要申报的明细信息
        /// <summary>
        /// 查询需要申报的明细信息
        /// </summary>
        private void LoadDeclareList()
        {
            try
            {
                // Waiting on the BeginInvoke operation blocks the caller until the UI thread has
                // set WaitImg. The wait indicator is therefore visible before the slower query
                // below starts.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = true), new object[0]).Wait();
                // The progress bar is set to 80 before the query runs.
                ProgressBarHelper.SetProgressBarValue(80);
                var pageCurrent = 0;
                var declarations = new ObservableCollection<Selected>();
                // Only the SC version type takes the SC query. Every other value of
                // CurrentSBVersionType falls through to the WM query.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SC)
                {
                   declarations = QueryExecute_SC(InputCollection(), PageSize, PageCurrent, out pageCurrent);
                }
                else
                {
                    declarations = QueryExecute_WM(InputCollection(), PageSize, PageCurrent, out pageCurrent);
                }
                // Invoke is synchronous, so DeclarationsCollection already holds the new page when
                // the next line reads it.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => DeclarationsCollection = declarations), new object[0]);

                // Re-ticking works on this list built from DeclarationsCollection. The flags are
                // set on the elements it holds, not on a new query.
                var detail = DeclarationsCollection.ToList();//明细
                // checkedRows holds the records ticked on any page, keyed by GetKeyValue. After a
                // page change, records whose key is already there are ticked again so the
                // selection survives paging.
                if (checkedRows.Count > 0)
                {
                    //获取申报明细集合      
                    foreach (var temp in detail)
                    {
                        // A record whose key is not in checkedRows keeps the selection state that
                        // the query gave it.
                        if (!checkedRows.Keys.Contains(GetKeyValue(temp))) continue;
                        temp.IsSelected = true;
                    }
                }
                // RefreshDeclarations is called only after the re-ticking pass, so it sees the
                // restored selection.
                RefreshDeclarations();
                // The indicator is hidden here on success, and again in the catch block on
                // failure, so an exception does not leave it showing.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false), new object[0]);
            }
            catch (Exception ex)
            {
                //记录日志
                Log.DeclareSaveLogger.Error("应税服务:GetDacalreList方法" + ex.Message);
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false), new object[0]);
            }
        }
        #endregion

        #region 2保存勾选
        /// <summary>
        /// 保存勾选
        /// </summary>
        private void SaveCheckedData()
        {
            // Every ticked record, from all pages, is turned into one entry in noSortStatements. The
            // branch is chosen by the runtime type name of the stored value, so a record of a type
            // not listed here adds nothing.
            foreach (var detail in checkedRows)
            {
                // This is the full type name, such as "DetailEntities.WM.lsck_info". The WM
                // branches below compare it with literal strings of that form.
                var typeName = detail.Value.GetType().ToString();
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SC)
                {
                    // Three types (gjys_sb, yfsj_sb and syyk_sb) go through GetDelSelectedSbList.
                    // The other five go through GetDelSelectedList, each with its own
                    // parameter-string builder.
                    if (typeName == typeof(gjys_sb).ToString())
                    {
                        noSortStatements.Add((string) _dataBizLogic.GetDelSelectedSbList(typeName, GetGjysSbHormatParaString((gjys_sb) detail.Value)));
                    }
                    else if (typeName == typeof(hkys_info).ToString())
                    {
                        noSortStatements.Add((string) _dataBizLogic.GetDelSelectedList(typeName, GetHkysSbHormatParaString((hkys_info) detail.Value)));
                    }
                    else if (typeName == typeof(kyqd_info).ToString())
                    {
                        noSortStatements.Add((string) _dataBizLogic.GetDelSelectedList(typeName, GetKyqdHormatParaString((kyqd_info) detail.Value)));
                    }
                    else if (typeName == typeof(tlhy_info).ToString())
                    {
                        noSortStatements.Add((string) _dataBizLogic.GetDelSelectedList(typeName, GetTlhyHormatParaString((tlhy_info) detail.Value)));
                    }
                    else if (typeName == typeof(htys_info).ToString())
                    {
                        noSortStatements.Add((string) _dataBizLogic.GetDelSelectedList(typeName, GetHtysHormatParaString((htys_info) detail.Value)));
                    }
                    else if (typeName == typeof(htsk_info).ToString())
                    {
                        noSortStatements.Add((string) _dataBizLogic.GetDelSelectedList(typeName, GetHtskHormatParaString((htsk_info) detail.Value)));
                    }
                    else if (typeName == typeof(yfsj_sb).ToString())
                    {
                        noSortStatements.Add((string) _dataBizLogic.GetDelSelectedSbList(typeName, GetYfsjSbHormatParaString((yfsj_sb) detail.Value)));
                    }
                    else if (typeName == typeof(syyk_sb).ToString())
                    {
                        noSortStatements.Add((string) _dataBizLogic.GetDelSelectedSbList(typeName, GetSyykSbHormatParaString((syyk_sb) detail.Value)));
                    }
                    // This continue keeps SC records out of the WM branches below, even when
                    // IsDeclare is true.
                    continue;
                }
                if (IsDeclare)
                {
                    // In declare mode each lsck_info or lsjh_info record adds two entries: one for
                    // its own type name and one for "logsdb_wm". For example, three ticked
                    // lsck_info records add six entries.
                    if (typeName == "DetailEntities.WM.lsck_info")
                    {
                        noSortStatements.Add((string) _dataBizLogic.GetDelSelectedList(typeName, GetLsckHormatParaString((lsck_info) detail.Value)));
                        noSortStatements.Add((string) _dataBizLogic.GetDelSelectedList("logsdb_wm", GetLsckHormatParaString((lsck_info) detail.Value)));
                    }
                    else if (typeName == "DetailEntities.WM.lsjh_info")
                    {
                        noSortStatements.Add((string) _dataBizLogic.GetDelSelectedList(typeName, GetLsjhHormatParaString((lsjh_info) detail.Value)));
                        noSortStatements.Add((string) _dataBizLogic.GetDelSelectedList("logsdb_wm", GetLsjhHormatParaString((lsjh_info) detail.Value)));
                    }
                    continue;
                }
                // Outside declare mode only the "logsdb_wm" entry is added for each WM record.
                if (typeName == "DetailEntities.WM.lsck_info")
                {
                    noSortStatements.Add((string) _dataBizLogic.GetDelSelectedList("logsdb_wm", GetLsckHormatParaString((lsck_info) detail.Value)));
                }
                else if (typeName == "DetailEntities.WM.lsjh_info")
                {
                    noSortStatements.Add((string) _dataBizLogic.GetDelSelectedList("logsdb_wm", GetLsjhHormatParaString((lsjh_info) detail.Value)));
                }
            }
        }
        #endregion

        #region 刷新当前页
        /// <summary>
        /// Rebuilds the current page after an operation that changes its data.
        /// </summary>
        private void ReloadCurrentPage()
        {
            // The check boxes are cleared before the reload. GetDacalreList then rebuilds the page
            // for the current IsDeclare mode.
            ClearCheckBox();
            GetDacalreList(IsDeclare);
        }
        #endregion

        #region ExecuteClearCheckBox方法
        private static bool IsEnableExecuteClearCheckBox(object e)
        {
            // Enabled only while IsToggleAll returns false for the command parameter.
            return !IsToggleAll(e);
        }
        #endregion

        #region ExecuteMethod方法
        private static bool Execute_Method(object e)
        {
            // Both parameter texts must differ from the empty string. A null text is not equal to
            // "", so it passes this test.
            return !IsToggleAll(e) && GetFirstParameterText(e) != ""
                                    && GetSecondParameterText(e) != "";
        }

        private static bool IsEnableExecuteMethod(object e)
        {
            // This is the same test as IsEnableExecuteClearCheckBox and Execute_ReSetallMethod.
            // The separate methods let each command keep its own predicate name.
            return !IsToggleAll(e);
        }
        #endregion

        #region ExecuteReSetallMethod方法
        private static bool Execute_ReSetallMethod(object e)
        {
            // Reset is allowed under the same condition as the predicates above.
            return !IsToggleAll(e);
        }
        #endregion

        #region 参数文本
        private static string GetParameterText(object e)
        {
            // Calling e.ToString() on a null parameter throws a NullReferenceException rather than
            // returning a text.
            return e.ToString();
        }
        #endregion
        #endregion
    }
}
