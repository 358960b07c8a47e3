using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.WPFControl;
using Entities.CustomsDeclaration;
using MiroMex;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Obfuscated fields, one-line helpers and closure classes the pieces use and declare nowhere,
    /// written from their uses. The loader's body is the lambda of IfAllSelectMethod in
    /// ExportBrokerCertificationViewModel.QueryClickAndSelectAll.cs (left out as the other version of .Filtering's method).
    /// </summary>
    public partial class ExportBrokerCertificationViewModel
    {
        // ChangeField's accessors: kjdl_info keeps the declaration status in sbzt with its display text in
        // sbztChinese (申报状态中文), and the flag in flag with its display text in flag_Chinese.
        private static object GetDeclarationStatus(kjdl_info item) { return item.sbzt; }

        private static void SetDeclarationStatusText(kjdl_info item, string text) { item.sbztChinese = text; }

        private static object GetDeclarationFlag(kjdl_info item) { return item.flag; }

        private static void SetDeclarationFlagText(kjdl_info item, string text) { item.flag_Chinese = text; }

        private static void SetSelectTag(ReadInViewModel readInViewModel, object tag)
        {
            readInViewModel.SelectTag = tag;
        }

        /// <summary>Prepares the read-in after its tag is set (ReadInViewModel.ReadInViewModelTo).</summary>
        private static void CallReadInViewModelTo(ReadInViewModel readInViewModel)
        {
            readInViewModel.ReadInViewModelTo();
        }

        private Action<ExCommandParameter> commandExecuteAction;
        private Func<Dictionary<string, string>, bool> columnNameFilter;
        private Func<Dictionary<string, string>, bool> columnValueFilter;
        private Func<kjdl_info, bool> declarationFilterPredicate;
        private Func<kjdl_info, bool> declarationSelectPredicate;

        private static void SetShowText(ListBoxItemClickWPF item, object text) { item.ShowText = (string)text; }
        private static void LogToConsole(Exception ex) { Console.WriteLine(ex); }
        private static void SetIsFirstLoadData(ElraDor.ViewModel.ScreenViewModel vm, bool value) { vm.IsFirstLoadData = value; }
        private static decimal GetSumUsdAmount(CustomerDeclarationQuery query, string where, string tableName) { return query.SelectSumUsdAmt(where, tableName); }
        private static object GetDeclarationIdOf(kjdl_info declaration) { return declaration.kjdl_ID; }
        private static void SetDeclarationSelected(kjdl_info declaration, bool selected) { declaration.Selected = selected; }
        private static void SetIsAllFields(DataExportVM vm, bool value) { vm.IsAllFileds = value; }

        /// <summary>
        /// The search of SetFilterAndQueryData: reloads the page, then applies the tab's select-all
        /// state on the UI thread (as btnQuery_Click of .QueryClickAndSelectAll and CustomsDeclarationVM's FilterContext do).
        /// </summary>
        private sealed class FilterRequest
        {
            public TabNameAndConditionParameter SelectionParameter;
            public ExportBrokerCertificationViewModel ViewModel;

            public void InvokeSelectAll()
            {
                ViewModel.ExecuteQueryWithDispatch();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ViewModel.IsAllSelected = SelectionParameter.IsAllSelected;
                    ViewModel.IfAllSelectMethod(SelectionParameter.IsAllSelected);
                }));
            }
        }

        private sealed class SelectAllState
        {
            public bool IsAllSelected2;
            public ExportBrokerCertificationViewModel ViewModel;
        }

        private sealed class DeclarationLoader
        {
            public SelectAllState Owner;
            public string QueryText;

            public void LoadDeclarations()
            {
                ExportBrokerCertificationViewModel vm = Owner.ViewModel;
                bool isAll = Owner.IsAllSelected2;
                int totalCount;
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { vm.WaitImg = true; })).Wait();
                System.Threading.Thread.Sleep(80);
                vm.CustomsDeclarationsCollection.ToList().ForEach(c => { c.Selected = isAll; });
                vm.SelectedDC.Clear();
                if (isAll)
                {
                    ObservableCollection<kjdl_info> oc = vm.QueryAll(QueryText, vm.NMax, 1, out totalCount);
                    for (int i = 0; i < oc.Count; i++)
                    {
                        vm.SelectedDC.Add(oc[i].kjdl_ID, oc[i]);
                    }
                }
                vm.UpdateSummaryText(vm.sWhere);
                Application.Current.Dispatcher.Invoke(new Action(() => { vm.WaitImg = false; }));
            }
        }

        /// <summary>
        /// The selected declarations' ids, quoted and comma-separated, for the summary's condition.
        /// </summary>
        private sealed class CallSiteHelpers
        {
            public StringBuilder Builder;

            public void AppendDeclaration(kjdl_info declaration)
            {
                Builder.Append("'").Append(declaration.kjdl_ID).Append("',");
            }
        }

        /// <summary>
        /// Puts the queried page into the bound collection on the UI thread.
        /// </summary>
        private sealed class DeclarationCopier
        {
            public ExportBrokerCertificationViewModel Owner;
            public ObservableCollection<kjdl_info> DeclarationsSnapshot;

            public void CopyDeclarations()
            {
                Owner.CustomsDeclarationsCollection = DeclarationsSnapshot;
            }
        }
    }
}
