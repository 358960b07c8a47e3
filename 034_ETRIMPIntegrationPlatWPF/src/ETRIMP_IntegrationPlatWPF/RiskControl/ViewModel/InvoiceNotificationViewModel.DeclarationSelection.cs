/*
 * Keeps the checkbox selections of three grids in step with their header select-all boxes: the
 * kp_tzd_glxx list (DeclarationsCollectionBgd), the kp_hzd list (DeclarationsCollectionYscHzd) and
 * the kp_tzd list (DeclarationsCollectionYsc). Ticked rows are remembered by SID in dictionaries
 * (SelectedhzdDC, SelectedYscHzdDC, SelectedyscDC) that are kept across a reload. The
 * SourceUpdated commands use them to re-tick rows when a grid receives new items, then set the
 * header box from the rows. The If…SelectMethod methods tick or untick the shown rows, and two of
 * them also refill or empty their dictionary. The Clear methods reset a header and its dictionary
 * together, and the Check… commands and check…Statement methods recompute a header from row state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.Interactivity;
using Newtonsoft.Json;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        #region 通知单管理代码区域

        #region 通知单业务
        /// <summary>
        /// 通知单列表
        /// </summary>
        public ObservableCollection<kp_tzd_glxx> DeclarationsCollectionBgd
        {
            get
            {
                return this._declarationsCollectionBgd;
            }
            set
            {
                // Replacing the whole collection only reaches the grid through this notification,
                // because the grid binds to the property and not to the old instance.
                _declarationsCollectionBgd = value;
                RaisePropertyChanged("DeclarationsCollectionBgd");
            }
        }

        /// <summary>
        /// 通知单多条是否选中
        /// </summary>
        public bool IshzdAllSelected
        {
            get
            {
                return this._ishzdAllSelected;
            }
            set
            {
                _ishzdAllSelected = value;
                RaisePropertyChanged("IshzdAllSelected");
            }
        }
        #endregion

        #region 回执单业务

        public ObservableCollection<kp_hzd> DeclarationsCollectionYscHzd
        {
            get
            {
                return this._declarationsCollectionYscHzd;
            }
            set
            {
                _declarationsCollectionYscHzd = value;
                RaisePropertyChanged("DeclarationsCollectionYscHzd");
            }
        }

        public bool IsYscHzdAllSelected
        {
            get
            {
                return this._isYscHzdAllSelected;
            }
            set
            {
                _isYscHzdAllSelected = value;
                RaisePropertyChanged("IsYscHzdAllSelected");
            }
        }
        /// <summary>
        /// 清空复选框
        /// </summary>
        public void ClearYscHzdCheckBox()
        {
            IsYscHzdAllSelected = false;
            // Assigns a new empty dictionary rather than clearing the old one, so any reference
            // taken earlier to the old instance keeps its entries.
            SelectedYscHzdDC = new Dictionary<string, ParentClass>();
        }

        /// <summary>
        /// 全选子回执单
        /// </summary>
        public void IfAllYscHzdSelectMethod(bool bl)
        {
            try
            {
                // Ticks or unticks the rows on the shown page first. ToList is needed because
                // ForEach exists on List and not on ObservableCollection.
                DeclarationsCollectionYscHzd.ToList().ForEach(s => s.BSelected = bl);
                var lstDH = new ObservableCollection<kp_hzd>();
                if (bl)
                {
                    int totalCount;
                    // Re-queries from page 1 with NMax as the page size, so the selection also
                    // covers rows beyond the shown page. For example, with three pages of 20 rows
                    // and NMax at least 60, all 60 SIDs are stored, while only the 20 shown rows
                    // get BSelected set. The filter comes from InputhzdCollection().
                    lstDH = QueryYscHzdExecuteData(InputhzdCollection(), NMax, 1, out totalCount);
                    // Cleared before filling so that Add cannot collide with earlier keys. A SID
                    // repeated within the query result still makes Add throw, which ends in the
                    // catch below with the dictionary partly filled.
                    SelectedYscHzdDC.Clear();
                    foreach (var hzxh in lstDH)
                    {
                        SelectedYscHzdDC.Add(hzxh.SID, hzxh);
                    }
                    return;
                }
                // Unticking empties the whole selection, including rows held for pages that are
                // not shown.
                SelectedYscHzdDC.Clear();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and rows ticked before the failure stay
                // ticked.
                UtilityHelper.LogMessage(GetType(), ex);
            }
        }

        /// <summary>
        /// 判断回执单全选框状态
        /// </summary>
        private void checkYscHzdAllStatement()
        {
            // The header is true only when no row is unticked and at least one row exists. For
            // example, 4 of 5 ticked gives false, 5 of 5 gives true, and an empty list falls
            // through to false.
            if (DeclarationsCollectionYscHzd.Count(item => !item.BSelected) > 0)
            {
                IsYscHzdAllSelected = false;
                return;
            }
            if (DeclarationsCollectionYscHzd.Count(item => item.BSelected) > 0)
            {
                IsYscHzdAllSelected = true;
                return;
            }
            IsYscHzdAllSelected = false;
        }

        #region 执行
        public RelayCommand CheckYscHzdAll
        {
            get
            {
                // Each read of the property builds a new RelayCommand instance.
                return new RelayCommand(
                  () =>
                  {
                      // Unlike checkYscHzdAllStatement, this sets the header true as soon as any
                      // single row is ticked, so 1 of 5 ticked gives true.
                      if (DeclarationsCollectionYscHzd.Count > 0)
                      {
                          IsYscHzdAllSelected = false;
                          if (DeclarationsCollectionYscHzd.Count(item => item.BSelected) > 0)
                          {
                              IsYscHzdAllSelected = true;
                          }
                      }
                      else
                      {
                          IsYscHzdAllSelected = false;
                      }
                  });
            }
        }
        #endregion

        public RelayCommand<ExCommandParameter> DataGridDeclarationSourceUpdatedYscHzd
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(
                    p =>
                    {
                        if (DeclarationsCollectionYscHzd != null)
                        {
                            // Only the header box is reset; SelectedYscHzdDC is kept so the
                            // ContainsKey checks below re-tick rows after a reload.
                            IsYscHzdAllSelected = false;

                            // An empty page returns here with the header box already cleared
                            // above.
                            if (DeclarationsCollectionYscHzd.Count <= 0) return;

                            foreach (kp_hzd declaration in DeclarationsCollectionYscHzd)
                            {
                                // Rows whose SID was remembered are ticked. Rows not in the
                                // dictionary keep whatever BSelected value they arrived with and
                                // are never unticked here.
                                if (SelectedYscHzdDC.ContainsKey(declaration.SID))
                                {
                                    declaration.BSelected = true;
                                }
                            }

                            // After the re-tick, the header is true only if every row on this page
                            // is ticked. For example, with 3 rows of which 2 were remembered, one
                            // row is still unticked, so the header stays false.
                            if (DeclarationsCollectionYscHzd.Any(declarations => declarations.BSelected == false))
                            {
                                IsYscHzdAllSelected = false;
                            }
                            else
                            {
                                IsYscHzdAllSelected = true;
                            }
                        }
                    });
            }
        }
        #endregion

        #region 手机编码处理
        public bool IsyscAllSelected
        {
            get
            {
                return this._isyscAllSelected;
            }
            set
            {
                _isyscAllSelected = value;
                RaisePropertyChanged("IsyscAllSelected");
            }
        }

        /// <summary>
        /// 步骤三中全选子通知单
        /// </summary>
        public void IfAllSelectMethodYsc(bool bl)
        {
            // Dispatcher.Invoke runs the update synchronously on the UI thread, so this method can
            // be called from a worker thread. SelectedyscDC is not touched here.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DeclarationsCollectionYsc.ToList().ForEach(s => s.BSelected = bl);
            }));
        }

        /// <summary>
        /// 步骤三中判断全选框状态
        /// </summary>
        private void checkYscAllStatement()
        {
            // The same all-rows rule as checkYscHzdAllStatement applies, except that an empty
            // collection leaves IsyscAllSelected at its previous value.
            if (DeclarationsCollectionYsc.Count(item => !item.BSelected) > 0)
            {
                IsyscAllSelected = false;
                return;
            }
            if (DeclarationsCollectionYsc.Count(item => item.BSelected) > 0)
            {
                IsyscAllSelected = true;
            }
        }
        #endregion
        #endregion

        #region 全选操作

        #region checkAll执行
        public RelayCommand CheckhzdAll
        {
            get
            {
                // Each read builds a new command instance.
                return new RelayCommand(
                           () =>
                           {
                               // The header turns true when at least one row is ticked, not only
                               // when all are, so 2 of 10 ticked gives true.
                               if (DeclarationsCollectionBgd.Count > 0)
                               {
                                   IshzdAllSelected = false;
                                   if (DeclarationsCollectionBgd.Count(item => item.BSelected) > 0)
                                   {
                                       IshzdAllSelected = true;
                                   }
                               }
                               else
                               {
                                   IshzdAllSelected = false;
                               }
                           });
            }
        }
        #endregion

        #region DataGridDeclarationSourceUpdated
        public RelayCommand<ExCommandParameter> DataGridDeclarationSourceUpdatedBgd
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(
                    p =>
                    {
                        if (DeclarationsCollectionBgd != null)
                        {
                            // Only the header box is reset; SelectedhzdDC is kept for the
                            // ContainsKey filter below.
                            IshzdAllSelected = false;

                            if (DeclarationsCollectionBgd.Count <= 0) return;
                            // Only rows whose SID is already in SelectedhzdDC are touched. Others
                            // keep their current BSelected value.
                            foreach (var declaration in DeclarationsCollectionBgd.Where(declaration => SelectedhzdDC.ContainsKey(declaration.SID)))
                            {
                                declaration.BSelected = true;
                            }

                            // The header is true only when no row on the page is left unticked
                            // after the re-tick.
                            if (DeclarationsCollectionBgd.Any(declarations => declarations.BSelected == false))
                            {
                                IshzdAllSelected = false;
                            }
                            else
                            {
                                IshzdAllSelected = true;
                            }
                        }
                    });
            }
        }
        #endregion

         /// <summary>
        /// 清空复选框
        /// </summary>
        public void ClearhzdCheckBox()
        {
            IshzdAllSelected = false;
            // Replaces the dictionary instance rather than clearing it, as in ClearYscHzdCheckBox.
            SelectedhzdDC = new Dictionary<string, Entities.ParentClass>();
        }

        /// <summary>
        /// 全选反馈单
        /// </summary>
        public void IfAllhzdSelectMethod(bool bl)
        {
            try
            {
                // Ticks the visible rows before the wider query, so the grid changes even if the
                // query below throws.
                DeclarationsCollectionBgd.ToList().ForEach(s => s.BSelected = bl);
                var lstDH = new ObservableCollection<kp_tzd_glxx>();
                if (bl)
                {
                    int totalCount;
                    // Uses QueryhzdExecuteData with the same InputhzdCollection() filter and
                    // NMax-sized first page as the receipt variant. The dictionary is rebuilt from
                    // that result, and a repeated SID ends in the catch.
                    lstDH = QueryhzdExecuteData(InputhzdCollection(), NMax, 1, out totalCount);
                    SelectedhzdDC.Clear();
                    foreach (var hzxh in lstDH)
                    {
                        SelectedhzdDC.Add(hzxh.SID, hzxh);
                    }
                    return;
                }
                SelectedhzdDC.Clear();
            }
            catch (Exception ex)
            {
                UtilityHelper.LogMessage(GetType(), ex);
            }
        }

        /// <summary>
        /// 步骤一中判断全选框状态
        /// </summary>
        private void checkHzdAllStatement()
        {
            // An empty list leaves IshzdAllSelected unchanged. With rows present, any unticked row
            // forces false.
            if (DeclarationsCollectionBgd.Count(item => !item.BSelected) > 0)
            {
                IshzdAllSelected = false;
                return;
            }
            if (DeclarationsCollectionBgd.Count(item => item.BSelected) > 0)
            {
                IshzdAllSelected = true;
            }
        }
        #endregion

        #region 全选操作
        #region CheckSecAll执行
        public RelayCommand CheckyscAll
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        // Any single ticked row is enough to set the header true.
                        if (DeclarationsCollectionYsc.Count > 0)
                        {
                            IsyscAllSelected = false;
                            if (DeclarationsCollectionYsc.Count(item => item.BSelected) > 0)
                            {
                                IsyscAllSelected = true;
                            }
                        }
                        else
                        {
                            IsyscAllSelected = false;
                        }
                    });
            }
        }
        #endregion

        #region DataGridDeclarationSourceUpdated

        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdatedYsc
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(
                    p =>
                    {
                        if (DeclarationsCollectionYsc != null)
                        {
                            // Calls clearCheckBox before re-ticking, whereas the other two
                            // SourceUpdated commands only reset their own header box.
                            clearCheckBox();

                            if (DeclarationsCollectionYsc.Count <= 0) return;
                            foreach (kp_tzd declaration in DeclarationsCollectionYsc)
                            {
                                // The re-tick is driven by SelectedyscDC, keyed by SID. Rows
                                // without a stored SID keep their current BSelected value.
                                if (SelectedyscDC.ContainsKey(declaration.SID))
                                {
                                    declaration.BSelected = true;
                                }
                            }

                            // The header ends true only if every row is ticked after the loop. For
                            // example, 4 rows with 4 remembered SIDs gives true.
                            if (DeclarationsCollectionYsc.Any(declarations => declarations.BSelected == false))
                            {
                                IsyscAllSelected = false;
                            }
                            else
                            {
                                IsyscAllSelected = true;
                            }
                        }
                    });
            }
        }
        #endregion
        #endregion

    }
}
