using System;
using System.Collections.ObjectModel;
using System.Windows;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using MiroMex;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// One-line helpers and a closure class the pieces use and declare nowhere, written from their uses.
    /// </summary>
    public partial class CustomsDeclarationOverdueViewModel
    {
        private static void SubscribeRemoveClick(ListBoxItemClickWPF item, ListBoxItemClickWPF.RemoveClickHandle handler) { item.RemoveClick += handler; }
        private static void SetShowText(ListBoxItemClickWPF item, object text) { item.ShowText = (string)text; }
        private static string GetShowText(object item) { return ((ListBoxItemClickWPF)item).ShowText; }
        private static bool StringContains(object text, object part) { return ((string)text).Contains((string)part); }
        private static bool StringEquals(object a, object b) { return (string)a == (string)b; }
        private static void WriteToConsole(Exception ex) { Console.WriteLine(ex); }
        private static bool HasActiveFilter(TabNameAndConditionParameter parameter) { return parameter.HasFilterCondition; }
        private static void LogException(Exception ex, object message) { CommonFunctions.WriteExceptionLog(ex, (string)message); }
        private static string GetMemberName(Type type) { return type.Name; }
        private static object GetConditionString(Filter filter) { return filter.FConditionStr; }
        private static object GetLogicalCondition(Filter filter) { return filter.FLogicalCondition; }
        private static object GetFilterValue(Filter filter) { return filter.FValue; }
        private static object GetLogicalRelation(Filter filter) { return filter.FLogicalRelation; }
        private static DateTime ParseDate(string text) { return Convert.ToDateTime(text); }
        private static DateTime GetOverdueRemindDate() { return GlobalSystemParam.BgdOverdueRemindDate; }
        private static int GetOverdueRemindDays() { return GlobalSystemParam.BgdOverdueRemindDays; }
        private static void SetOverdueRemindDays(int days) { GlobalSystemParam.BgdOverdueRemindDays = days; }
        private static decimal SelectSumUsdAmount(CustomerDeclarationQuery query, string where, string tableName) { return query.SelectSumUsdAmt(where, tableName); }
        private static int SelectRowCount(CustomerDeclarationQuery query, string where) { return query.SelectRowsCount(where); }
        private static DateTime GetSbDate(CustomsDeclarationForExport declaration) { return declaration.sb_date; }
        private static void SetSbDate(CustomsDeclarationForExport declaration, DateTime date) { declaration.sb_date = date; }
        private static object GetBgdNo(CustomsDeclarationForExport declaration) { return declaration.bgd_no; }
        private static object GetCkbgdId(CustomsDeclarationForExport declaration) { return declaration.ckbgd_ID; }
        private static object GetId(CustomsDeclarationForExport declaration) { return declaration.ckbgd_ID; }
        private static bool IsEligibleItem(Window window) { return window.IsActive; }

        /// <summary>
        /// Puts the queried page into the bound collection on the UI thread.
        /// </summary>
        private sealed class CopyContext
        {
            public CustomsDeclarationOverdueViewModel viewModel;
            public ObservableCollection<CustomsDeclarationForExport> overdueDeclarations;

            public void CopyResults()
            {
                viewModel.CustomsDeclarationsCollection = overdueDeclarations;
            }
        }
    }
}
