/*
 * Provides casting helpers that take an object argument, cast it to a WPF control, event-args
 * type, collection or view model, and read one property or call one method on it. It also defines
 * nested helper types. QueryCondition holds a key/value pair. FilterContext reloads the
 * declaration page and then pushes the select-all state to the UI thread. ExportLoadClosure marks
 * every loaded row as selected or unselected and rebuilds the owner's SelectedDC to match, then
 * refreshes the summary. GroupingClosure holds a group name, its owner, the selected keys and two
 * static selector delegates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using Entities.CustomsDeclaration;
using ElraDor.Model;
using TelriRix.Model;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
namespace TelriRix.ViewModel
{
	public partial class CustomsDeclarationVM : ScreenViewModel
	{
        /// <summary>
        /// Each helper uses a direct cast, so an argument of another type throws
        /// InvalidCastException. A null argument throws NullReferenceException when the member is
        /// read.
        /// </summary>
        internal static int GetListBoxItemCount(object e)
        {
            return ((Collection<ListBoxItemClickWPF>)e).Count;
        }
        internal static object GetListBoxItemId(object e)
        {
            return ((ListBoxItemClickWPF)e).ID;
        }
        internal static void RunSearchFilter(object e)
        {
            ((AdvancedFilterViewModel)e).SearchFilter();
        }
        internal static void RemoveListBoxItemAt(object e, int index)
        {
            ((Collection<ListBoxItemClickWPF>)e).RemoveAt(index);
        }
        internal static object GetContentControlContent(object e)
        {
            return ((ContentControl)e).Content;
        }
        internal static object GetTextBlockText(object e)
        {
            return ((TextBlock)e).Text;
        }
        internal static object GetEventArgsColumn(object e)
        {
            return ((DataGridColumnEventArgs)e).Column;
        }
        internal static object GetColumnSortMemberPath(object e)
        {
            return ((DataGridColumn)e).SortMemberPath;
        }
        internal static void SetSortingHandled(object e, bool handled)
        {
            ((DataGridSortingEventArgs)e).Handled = handled;
        }
        internal static object GetCommandParameterSender(object e)
        {
            return ((ElraDor.Interactivity.ExCommandParameter)e).Sender;
        }
        internal static object GetItemsControlItems(object e)
        {
            return ((ItemsControl)e).Items;
        }
        /// <summary>
        /// Returns the view's SortDescriptionCollection as object, which can be passed to
        /// ClearSortDescriptions below.
        /// </summary>
        internal static object GetSortDescriptions(object e)
        {
            return ((CollectionView)e).SortDescriptions;
        }
        /// <summary>
        /// The cast succeeds for a SortDescriptionCollection, since that type derives from
        /// Collection&lt;SortDescription&gt;.
        /// </summary>
        internal static void ClearSortDescriptions(object e)
        {
            ((Collection<SortDescription>)e).Clear();
        }
        /// <summary>
        /// Compares Type references, so only an exact type matches and a base or derived type
        /// returns false. Two nulls compare equal.
        /// </summary>
        internal static bool AreTypesEqual(Type first, Type second)
        {
            return first == second;
        }
        internal static bool IsMatchingDocumentsNewEdition(object e)
        {
            return ((OptionXmlCommon)e).GetIsMatchingDocumentsNewEdition();
        }
        internal static void ApplyMatchingDocumentsRefresh(object e, bool refresh)
        {
            ((PlatformProcessing)e).RefreshMatchingDocumentsData(refresh);
        }
        internal static object GetWindowTitle(object e)
        {
            return ((Window)e).Title;
        }
        internal static void SetDownloadTemplateSelectTag(object e, object selectTag)
        {
            ((DownloadTemplateVM)e).SelectTag = selectTag;
        }
        internal static void RunDownloadTemplate(object e)
        {
            ((DownloadTemplateVM)e).DownloadTemplate();
        }
        /// <summary>
        /// Reads the static GlobalSystemParam.IsETaxDeclare flag on each call, so a change to it is
        /// seen on the next call.
        /// </summary>
        internal static bool IsETaxDeclareEnabled()
        {
            return GlobalSystemParam.IsETaxDeclare;
        }
        internal static void RefreshExportBrokerCertification(object e)
        {
            ((ExportBrokerCertificationViewModel)e).f_Refresh();
        }
        internal static int GetKjdlInfoCount(object e)
        {
            return ((Dictionary<string, kjdl_info>)e).Count;
        }
        internal static void InitializeExportAgentProveConfirm(object e)
        {
            ((ExportAgentProveConfirmVM)e).Initail();
        }
        internal static object GetKjdlInfoFlag(object e)
        {
            return ((kjdl_info)e).flag;
        }
        internal static object GetKjdlInfoSbzt(object e)
        {
            return ((kjdl_info)e).sbzt;
        }
        internal static void RunInitLoad(object e)
        {
            ((XtaiUploadBgdInfoViewModel)e).InitLoad();
        }
        /// <summary>
        /// 查询条件
        /// </summary>
        public class QueryCondition
        {
            /// <summary>
            /// 字段名
            /// </summary>
            string key;
            /// <summary>
            /// 字段值
            /// </summary>
            string value;
            /// <summary>
            /// 字段值
            /// </summary>
            public string Value 
            {
                // The setter's implicit parameter is also called value, so this.value is needed to
                // reach the field instead of assigning the parameter to itself.
                get { return value; }
                set { this.value = value; }
            }
            /// <summary>
            /// 字段名
            /// </summary>
            public string Key
            {
                get { return key; }
                // No qualifier is needed here, because the field key is not shadowed by the setter
                // parameter.
                set { key = value; }
            }
            /// <summary>
            /// 无参构造
            /// </summary>
            public QueryCondition()
            {
            }          
        }
        /// <summary>
        /// 全选后刷新页面并同步选择状态
        /// </summary>
        private sealed class FilterContext
        {
            /// <summary>
            /// Owner and SelectAllParameter must be assigned before ApplySelectAll runs, or the
            /// calls below dereference null.
            /// </summary>
            public CustomsDeclarationVM Owner;
            public TabNameAndConditionParameter SelectAllParameter;

            /// <summary>
            /// Runs the page query on the calling thread first. Dispatcher.Invoke then blocks until
            /// the UI thread has applied the selection state, so the select-all state is applied
            /// only after the reload.
            /// </summary>
            public void ApplySelectAll()
            {
                Owner.QueryDeclarationPageInBackground();
                Application.Current.Dispatcher.Invoke(new Action(UpdateSelectionState), new object[0]);
            }

            public void UpdateSelectionState()
            {
                // IsAllSelected is assigned before IfAllSelectMethod is called with the same
                // value.
                Owner.IsAllSelected = SelectAllParameter.IsAllSelected;
                Owner.IfAllSelectMethod(SelectAllParameter.IsAllSelected);
            }
        }
        /// <summary>
        /// 复选框全选，添加入选择队列
        /// </summary>
        private sealed class ExportLoadClosure
        {
            /// <summary>
            /// Search condition passed to Owner.QueryAll when every matching declaration is to be
            /// selected.
            /// </summary>
            public string QueryKeyword;
            public CustomsDeclarationVM Owner;
            /// <summary>
            /// True selects all rows and fills SelectedDC. False unselects all rows and empties
            /// SelectedDC.
            /// </summary>
            public bool ExportSelectedOnly;

            public void LoadCustomsDeclarations()
            {
                try
                {
                    // Waiting on the DispatcherOperation blocks this thread until the UI thread
                    // has set WaitImg to true.
                    Application.Current.Dispatcher.BeginInvoke(new Action(ShowWaitImage), new object[0]).Wait();
                    Thread.Sleep(80);
                    // ToList copies the current rows into a list, and ForEach sets Selected on
                    // every row in that list to ExportSelectedOnly.
                    List<CustomsDeclarationForExport> listCustomsDeclarationsCollection = Owner.CustomsDeclarationsCollection.ToList<CustomsDeclarationForExport>();
                    listCustomsDeclarationsCollection.ForEach(ApplySelection);
                    int total;
                    ObservableCollection<CustomsDeclarationForExport> ocCustomsDeclarations = new ObservableCollection<CustomsDeclarationForExport>();
                    // When selecting, up to Owner.NMax rows from page 1 are fetched for
                    // QueryKeyword, including rows beyond the loaded ones. Each row is keyed by
                    // ckbgd_ID, or by bgd_no when CargoOrProduct is Inquire.Product.
                    if (ExportSelectedOnly)
                    {
                        Owner.SelectedDC.Clear();
                        ocCustomsDeclarations = Owner.QueryAll(QueryKeyword, Owner.NMax, 1, out total);
                        foreach (CustomsDeclarationForExport customsDeclaration in ocCustomsDeclarations)
                        {
                            if (Owner.CargoOrProduct != Inquire.Product)
                                Owner.SelectedDC.Add(customsDeclaration.ckbgd_ID, customsDeclaration);
                            else
                                Owner.SelectedDC.Add(customsDeclaration.bgd_no, customsDeclaration);
                        }
                    }
                    else
                        Owner.SelectedDC.Clear();
                    // The summary is refreshed with Owner.sWhere, not QueryKeyword.
                    Owner.RefreshSummary(Owner.sWhere);
                    Application.Current.Dispatcher.Invoke(new Action(HideWaitImage), new object[0]);
                }
                catch (Exception ex)
                {
                    // Any failure in the steps above ends here. The wait image is hidden first,
                    // and the exception is then logged with MsgFailLoadDtm and not rethrown.
                    Application.Current.Dispatcher.Invoke(new Action(HideWaitImageOnError), new object[0]);
                    CommonFunctions.WriteExceptionLog(ex, UserResources.MsgFailLoadDtm);
                }
            }

            private void ShowWaitImage()
            {
                Owner.WaitImg = true;
            }

            /// <summary>
            /// Public so it can be passed to List.ForEach as the per-row action.
            /// </summary>
            public void ApplySelection(CustomsDeclarationForExport customsDeclaration)
            {
                customsDeclaration.Selected = ExportSelectedOnly;
            }

            private void HideWaitImage()
            {
                Owner.WaitImg = false;
            }

            private void HideWaitImageOnError()
            {
                Owner.WaitImg = false;
            }
        }
        private sealed partial class GroupingClosure
        {
            public string GroupName;
            public CustomsDeclarationVM Owner;
            public List<string> SelectedKeys;
            /// <summary>
            /// Both selectors are static, so they are shared by every GroupingClosure instance.
            /// </summary>
            private static Func<CustomsDeclarationForExport, string> KeySelector;
            private static Func<IGrouping<string, CustomsDeclarationForExport>, string> GroupKeySelector;
        }
    }
}
