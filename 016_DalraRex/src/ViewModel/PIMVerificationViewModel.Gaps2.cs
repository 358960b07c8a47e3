using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ETRIMP_Common;
using Entities;
using MahApps.Metro.Controls;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Steps and handlers the other pieces call whose bodies stand nowhere, written from their callers and names.
    /// </summary>
    public partial class PIMVerificationViewModel
    {
        private List<string> verifyItems = new List<string>();
        private bool jlfkAllSelected;

        /// <summary>Feedback commands are shown only to users who may edit (the PERMISSION_PLUS right).</summary>
        private void InitToolBar()
        {
            FkCommandVisibility = IsEnabled_Plus ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Editing stays enabled only when the module is among the rights the start handed over.</summary>
        private void SetButtonPermission(string module)
        {
            string[] permissions = GlobalSystemParam.ModulePermissions.Split(new char[] { ',' });
            IsEnabled_Plus = IsEnabled_Plus && permissions.Contains(module);
        }

        /// <summary>The items to verify for the record type: its columns the entity description marks required.</summary>
        private void LoadVerifyItems(string entityName)
        {
            verifyItems = new List<string>();
            if (EntityAttribute == null) return;
            foreach (var item in EntityAttribute)
            {
                string must;
                if (item.Value != null && item.Value.TryGetValue("IsMust", out must) && "TRUE".Equals(must, StringComparison.OrdinalIgnoreCase))
                    verifyItems.Add(item.Key);
            }
        }

        /// <summary>Checks every checked row for empty required items and tells the result.</summary>
        private void RunVerify()
        {
            var faults = new List<string>();
            foreach (var row in FVhOpLlfZf)
                foreach (var name in verifyItems)
                    if (string.IsNullOrEmpty(row.Value.GetValue(name)))
                        faults.Add(row.Key + ": " + name);
            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, faults.Count == 0 ? "验证通过" : string.Join(Environment.NewLine, faults),
                ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Prompt);
        }

        /// <summary>Fields of the record type the program calculates itself (not required in the report).</summary>
        internal List<string> GetAutoCalculationField(string entityName)
        {
            var fields = new List<string>();
            if (EntityAttribute == null) return fields;
            foreach (var item in EntityAttribute)
            {
                string auto;
                if (item.Value != null && item.Value.TryGetValue("AutoCalculation", out auto) && "TRUE".Equals(auto, StringComparison.OrdinalIgnoreCase))
                    fields.Add(item.Key);
            }
            return fields;
        }

        /// <summary>Delete: the checked rows of the current record type go, by primary key, after a confirmation.</summary>
        private void DeleteCheckedRecords(MetroWindow w)
        {
            if (FVhOpLlfZf == null || FVhOpLlfZf.Count == 0 || AsEntity == null) return;
            if (ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(w, "确定删除选中的数据？", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Warning,
                ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Question, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OKCancel) != true) return;
            var first = FVhOpLlfZf.Values.First();
            cHLOAgSETr.DeleteByKeys(AsEntity.GetType().Name, first.GetPrimaryKeyName(), FVhOpLlfZf.Values.Select(x => x.GetPrimaryKeyValue()).ToList());
            ClearCheckBox();
            GetTableData();
        }

        /// <summary>Feedback read-in: the read-in window on the verification feedback (index 1), then the rows reload.</summary>
        private void NLROYjsP1w(Window w)
        {
            var readIn = new WPF_ReadIn();
            ReadInFeedBackViewModel.instance.IndexOfFeedBack = 1;
            readIn.Owner = w;
            readIn.ShowDialog();
            GetTableData();
        }

        /// <summary>Feedback modify: the exchange-rate feedback dialog for the chosen row.</summary>
        private void ModifyFeedback(MetroWindow w)
        {
            ShowDbRatesFeedbackWindow(false);
        }

        /// <summary>Feedback print.</summary>
        private void PrintFeedback()
        {
            PrintDeclarationForm();
        }

        /// <summary>Tick / untick all feedback rows in turn.</summary>
        private void CvwOGPqDpn()
        {
            jlfkAllSelected = !jlfkAllSelected;
            IfAllJlfkSelectMethod(jlfkAllSelected);
        }

        /// <summary>Confirm: the balance-inquiry feedback confirmation opened from this screen (FeedBackint 1: it clears
        /// this screen's ticks when done).</summary>
        private void ConfirmFeedback()
        {
            var confirmFlag = new WPF_ConfirmFlag();
            confirmFlag.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
            ((ConfirmFlagViewModel)confirmFlag.DataContext).FeedBackint = 1;
            confirmFlag.ShowDialog();
        }

        /// <summary>核销查询: a month chosen in its list loads that month's page (LoadPageData, whose RestoreSelection fills
        /// SelectCollection on this tab).</summary>
        private void LoadSelectedMonth()
        {
            QueryData();
        }

        /// <summary>After the feedback processing: the rows reload.</summary>
        private void rihOtjWjg6()
        {
            GetTableData();
        }

        /// <summary>Query from the first page (isKeep: stay on the current page).</summary>
        private void QueryFromFirstPage(bool isKeep)
        {
            if (!isKeep) PageCurrent = 1;
            GetTableData();
        }

        /// <summary>Cancels the link of the checked rows to their verification report.</summary>
        private void CancelReportLink()
        {
            if (AsEntity == null) return;
            string table = AsEntity.GetType().Name;
            cHLOAgSETr.UserDefineExecute(FVhOpLlfZf.Values.Select(x => EvmeBex.DataOperationFunctions.WithValues("update " + table
                + " set HeBaoNo = null where " + x.GetPrimaryKeyName() + " = ?", x.GetPrimaryKeyValue())).ToList());
        }

        /// <summary>Refresh: ticks cleared, rows reloaded.</summary>
        private void RefreshRows()
        {
            ClearCheckBox();
            GetTableData();
        }

        /// <summary>Modify the chosen row of the first table (isModify) or add one.</summary>
        private void ModifyData(bool isModify)
        {
            OpenModifyOrAddWindow(!isModify);
        }

        /// <summary>Modify the chosen feedback row (isModify) or add one.</summary>
        private void ModifyDataTab2(bool isModify)
        {
            ShowDbRatesFeedbackWindow(!isModify);
        }

        /// <summary>Date columns of the imported report left empty become null.</summary>
        private void ModifyDateTimeToNull(string tableName)
        {
            if (DeclarationColumns == null) return;
            cHLOAgSETr.UserDefineExecute(DeclarationColumns.Keys.Where(k => k.EndsWith("date", StringComparison.OrdinalIgnoreCase))
                .Select(k => "update " + tableName + " set " + k + " = null where " + k + " = '';").ToList());
        }
    }

    /// <summary>Query parameters of the "same application" checks before an add (BizLogic.QueryReusltCount).</summary>
    internal static class QueryParameterExtensions
    {
        /// <summary>An adjustment record: the rows of its table on the same verification report.</summary>
        public static IDictionary<string, object> GetQueryParameter(this ParentClass entity)
        {
            return new Dictionary<string, object> { { "TableName", entity.GetType().Name }, { "HeBaoNo", entity.GetType().GetProperty("HeBaoNo")?.GetValue(entity, null) } };
        }

        /// <summary>The chosen month (its code is the sb_ym): the verification applications of that month.</summary>
        public static IDictionary<string, object> GetQueryParameter(this ColumnTemp column)
        {
            return new Dictionary<string, object> { { "TableName", "jlsb_info" }, { "sb_ym", column.ColumnCode } };
        }
    }
}
