/*
 * Drives the record document view model's response to menu and page navigation. Choosing a tree
 * menu item stores its tag in MenuTag, resets the toolbar buttons, assigns a matching entity
 * instance to AsEntity and runs a query. Refresh and reset both clear the shown collections and
 * then branch on MenuTag: one tag goes to QueryXmhtData and every other tag goes to QueryData.
 * Reset also empties QueryDic and calls ResetPage first. LoadXmhtData fetches one page of xmht
 * rows, publishes it through the UI dispatcher and re-marks declarations whose DocCode is a key of
 * SelectedDC.
 */
using ElraDor.Interactivity;
using Entities;
using Entities.CustomsDeclaration;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using System.Data.OleDb;
using EvmeBex;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Interop;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RecordDocumentViewModel : RCBaseViewModel
    {
        private void SelectMenu(TreeViewItem item)
        {
            string menuTag;
            // The body runs only while AsEntity is null. Once a branch has assigned an entity,
            // later calls leave MenuTag, the buttons and AsEntity unchanged, but NotifyMenuLoaded
            // still runs on every call.
            if (item.Tag != null && AsEntity == null)
            {
                MenuTag = item.Tag.ToString();

                //查询条件绑定
                SearchContent = new string[] { (string)GetTypeName(GetObjectType(this)), MenuTag };
                WorkContent = new string[] { (string)GetTypeName(GetObjectType(this)), MenuTag };

                #region++++按钮可见性控制
                // Baseline toolbar: the add, modify, delete, import and export buttons are shown,
                // and sub-edit, submit and revert are hidden. Each branch below only adjusts
                // buttons relative to this baseline.
                BtnAddVisibility = Visibility.Visible;
                BtnModifyVisibility = Visibility.Visible;
                BtnDeleteVisibility = Visibility.Visible;
                BtnImportVisibility = Visibility.Visible;
                BtnExportVisibility = Visibility.Visible;
                BtnSubEditVisibility = Visibility.Collapsed;
                BtnSubmitVisibility = Visibility.Collapsed;
                BtnRevertVisibility = Visibility.Collapsed;
                #endregion

                menuTag = MenuTag;

                // A tag that matches no branch keeps the baseline buttons, runs no query and
                // leaves AsEntity null, so the next selection is processed again.
                if (menuTag == StringResources.HiddenStrings.Get(79368))
                {
                    BtnAddVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    BtnDeleteVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                    AsEntity = new ckfp();

                    QueryData();
                }
                else if (menuTag == StringResources.HiddenStrings.Get(79380))
                {
                    AsEntity = new zxd();

                    QueryData();
                }
                else if (menuTag == StringResources.HiddenStrings.Get(79390))
                {
                    AsEntity = new zhd();

                    QueryData();
                }
                else if (menuTag == StringResources.HiddenStrings.Get(79400))
                {
                    AsEntity = new gnysdz();

                    QueryData();
                }
                else if (menuTag == StringResources.HiddenStrings.Get(79416))
                {
                    AsEntity = new hytd();

                    QueryData();
                }
                else if (menuTag == StringResources.HiddenStrings.Get(79428))
                {
                    AsEntity = new hkyd();

                    QueryData();
                }
                else if (menuTag == StringResources.HiddenStrings.Get(79440))
                {
                    AsEntity = new tlyd();

                    QueryData();
                }
                else if (menuTag == StringResources.HiddenStrings.Get(79452))
                {
                    AsEntity = new yzsj();

                    QueryData();
                }
                else if (menuTag == StringResources.HiddenStrings.Get(88172))
                {
                    // This is the only branch that sets BtnGLVisibility. The baseline never resets
                    // it, so it keeps its last value when another tag is chosen later.
                    BtnAddVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    BtnDeleteVisibility = Visibility.Collapsed;
                    BtnGLVisibility = Visibility.Visible;
                    BtnImportVisibility = Visibility.Collapsed;
                    BtnExportVisibility = Visibility.Collapsed;
                    AsEntity = new ckbgd();

                    QueryData();
                }
                else if (menuTag == StringResources.HiddenStrings.Get(88238))
                {
                    BtnAddVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    BtnDeleteVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                    AsEntity = new zzsfp();

                    QueryData();
                }
                else if (menuTag == StringResources.HiddenStrings.Get(87840))
                {
                    // This tag loads the xmht list instead of calling QueryData, then sets
                    // AsEntity to the same entity type as the first branch.
                    QueryXmhtData();
                    AsEntity = new ckfp();
                    BtnExportVisibility = Visibility.Visible;
                    #region++界面控制
                    // The declare system type picks exactly one of the two panels: Import shows
                    // the WM panel, and any other value shows the SC panel.
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Import)
                    {
                        WMVisibility = Visibility.Visible;
                        SCVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        WMVisibility = Visibility.Collapsed;
                        SCVisibility = Visibility.Visible;
                    }
                    #endregion
                }
                else if (menuTag == StringResources.HiddenStrings.Get(88356))
                {
                    // Every button from the baseline is hidden for this tag, so none of them is
                    // usable on this menu.
                    AsEntity = new nsb_info();
                    BtnAddVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    BtnDeleteVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                    BtnExportVisibility = Visibility.Collapsed;

                    QueryData();
                }
            }
            // Called whether or not the tag was handled, including when the item has no tag.
            NotifyMenuLoaded(GetRiskControlViewModel(), item);
        }

        /// <summary>
        /// QueryDic and paging are left untouched, so a refresh repeats the current filters on the
        /// current page. Exceptions are logged and not rethrown.
        /// </summary>
        private void RefreshData()
        {
            try
            {
                XmhtCollection.Clear();
                DeclarationsCollection.Clear();
                if (MenuTag == StringResources.HiddenStrings.Get(87840))
                {
                    QueryXmhtData();
                }
                else
                {
                    QueryData();
                }
            }
            catch (Exception ex)
            {
                LogException(ex, StringResources.HiddenStrings.Get(40374));
            }
        }

        /// <summary>
        /// Unlike RefreshData, this clears QueryDic and calls ResetPage before querying, so the
        /// reload runs without the stored query conditions.
        /// </summary>
        private void ResetMenuData()
        {
            try
            {
                XmhtCollection.Clear();
                DeclarationsCollection.Clear();
                QueryDic.Clear();
                ResetPage(this);
                if (MenuTag == StringResources.HiddenStrings.Get(87840))
                {
                    QueryXmhtData();
                }
                else
                {
                    QueryData();
                }
            }
            catch (Exception ex)
            {
                LogException(ex, StringResources.HiddenStrings.Get(40374));
            }
        }

        /// <summary>
        /// The button's Tag must not be null, because ToString on a null Tag throws before any
        /// query runs.
        /// </summary>
        private void PageChanged(RadioButton button)
        {
            //全选复选框置为空
            ClearCheckBox();

            //记录当前选中的页面
            _selectedPageTag = button.Tag.ToString();
            // Export is shown only for the page whose tag equals the string that SelectMenu maps
            // to ckbgd. Every other page hides it.
            BtnExportVisibility = (_selectedPageTag == StringResources.HiddenStrings.Get(88172)) ? Visibility.Visible : Visibility.Collapsed;

            SelectTableAndQuery(button.Tag.ToString());
        }

        private void XmhtSelectionChanged(ExCommandParameter parameter)
        {
            // SelectionChanged events bubble up from nested controls. The exact-type check reacts
            // only when the event comes from a DataGrid itself; a subclass would not pass.
            if (((SelectionChangedEventArgs)parameter.EventArgs).OriginalSource.GetType() == typeof(DataGrid))
            {
                IsAllSelected = false;
                // Clears the select-all flag and the selected document map before a new xmht row
                // is queried. No query runs when the selection becomes null.
                SelectedDC.Clear();
                if (XmhtSelectItem != null)
                {
                    QueryData();
                }
            }
        }

        private void RefreshXmhtData()
        {
            QueryXmhtData();
        }

        /// <summary>
        /// Each Mark helper casts item to one entity type, and an object of any other type throws
        /// InvalidCastException. PageState is written only when it is false, so an item that is
        /// already marked is not assigned again.
        /// </summary>
        private static void MarkZxdPageState(object item)
        {
            if (!((zxd)item).PageState)
            {
                ((zxd)item).PageState = true;
            }
        }

        private static void MarkZhdPageState(object item)
        {
            if (!((zhd)item).PageState)
            {
                ((zhd)item).PageState = true;
            }
        }

        private static void MarkGnysdzPageState(object item)
        {
            if (!((gnysdz)item).PageState)
            {
                ((gnysdz)item).PageState = true;
            }
        }

        private static void MarkHytdPageState(object item)
        {
            if (!((hytd)item).PageState)
            {
                ((hytd)item).PageState = true;
            }
        }

        private static void MarkHkydPageState(object item)
        {
            if (!((hkyd)item).PageState)
            {
                ((hkyd)item).PageState = true;
            }
        }

        private static void MarkTlydPageState(object item)
        {
            if (!((tlyd)item).PageState)
            {
                ((tlyd)item).PageState = true;
            }
        }

        private static void MarkYzsjPageState(object item)
        {
            if (!((yzsj)item).PageState)
            {
                ((yzsj)item).PageState = true;
            }
        }

        /// <summary>
        /// The lookup key is overwritten with the looked-up CIQ_GOODS_NO. A second call on the same
        /// declaration therefore searches by the CIQ number instead of the original value.
        /// </summary>
        private void ApplyCiqGoodsNo(CustomsDeclarationForExport declaration)
        {
            declaration.EntGoodsNo = _bizLogic.GetEntGoodsByDeclarationsKey(declaration.EntGoodsNo).CIQ_GOODS_NO;
        }

        private void LoadXmhtData()
        {
            try
            {
                // UI-bound properties are set through Dispatcher.Invoke, which blocks until the UI
                // thread applies them, so this method can be called from a worker thread.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = true));
                PageSize = 80;
                int count = 0;
                // -1 means no row is selected until results arrive. It becomes 0 only when at
                // least one xmht row was returned.
                XmhtSelectIndex = -1;
                // The total count returned through count is not used here. Paging comes from
                // PageSizeLeft and PageCurrentLeft, not from the PageSize value set above.
                ObservableCollection<xmht> xmhtList = new ObservableCollection<xmht>(_bizLogic.QueryAndPagingGroupBy<xmht>(StringResources.HiddenStrings.Get(50064),
                                               GetXyNoCondition(), null, PageSizeLeft, PageCurrentLeft,
                                               out count, null));
                if (xmhtList != null && xmhtList.Count() > 0)
                {
                    XmhtSelectIndex = 0;
                }
                // The whole collection is replaced on the UI thread instead of being filled item
                // by item.
                Application.Current.Dispatcher.Invoke(new Action(() => XmhtCollection = xmhtList));

                //匹配发文单证状态
                List<ParentClass> decList = DeclarationsCollection.ToList();
                if (SelectedDC.Count() > 0)
                {
                    foreach (ParentClass pc in decList)
                    {
                        if (!SelectedDC.Keys.Contains(pc.DocCode))
                        {
                            continue;
                        }
                        // DocState is only ever set to true here and never cleared, so items
                        // outside SelectedDC keep their current state.
                        pc.DocState = true;
                    }
                }
                // Raised once after all flags are set, so the view refreshes the declarations a
                // single time.
                RaiseDeclarationsCollectionChanged(this);
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
            }
            catch (Exception ex)
            {
                // The wait indicator is also turned off on failure, so it does not stay visible
                // after an exception.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
                LogException(ex, StringResources.HiddenStrings.Get(40374));
            }
        }

        /// <summary>
        /// Same lookup as ApplyCiqGoodsNo: EntGoodsNo is replaced by the CIQ_GOODS_NO of the goods
        /// record found with its current value.
        /// </summary>
        private void ApplyCiqGoodsNoForExport(CustomsDeclarationForExport declaration)
        {
            declaration.EntGoodsNo = _bizLogic.GetEntGoodsByDeclarationsKey(declaration.EntGoodsNo).CIQ_GOODS_NO;
        }
    }
}
