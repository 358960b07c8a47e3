/*
 * Saves manual matches and resets or configures the matching form. LoadMatchingData builds one SQL
 * batch in a shared MatchingContext from every declaration record, picks the first matching new
 * declaration model per record, and groups and sums records to match invoices before executing the
 * batch once. A result of zero or less clears the pending lists and shows an error; otherwise
 * imported items that were matched are removed, and the form is reset on the UI dispatcher.
 * SetCommon reads boolean options and chooses the matching type from the current entity type.
 */
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ElraDor.Helper;
using ElraDor.Model;
using ZalraRel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using DetailEntities.WM;
using System.Text;
using MahApps.Metro.Controls;
using SingleKeys;
using PairHolders;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        #region Match And Which
        /// <summary>
        /// 匹配保存
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadMatchingData()
        {
            MatchingContext context = new MatchingContext();
            context.Owner = this;
            context.Output = new StringBuilder();
            context.Total = 0m;
            // One scope is reused for all records; MatchesBgdKey reads scope.bgdRecord, so it
            // always tests against the record set on the current iteration.
            BgdMatchScope scope = new BgdMatchScope();
            scope.parentContext = context;
            foreach (dbts_info info in dbtsInfos)
            {
                scope.bgdRecord = info;
                context.Output.Append(InsertDbtsInfo(matchingDocumentBizLogic, scope.bgdRecord));
                context.Output.Append(UpdateBgdFlag(matchingDocumentBizLogic, GetDbtsBgdNo(scope.bgdRecord)));
                // Where is deferred, so Any and First must run here, before the next iteration
                // reassigns scope.bgdRecord and changes what the predicate compares.
                var NmbList = newBgdModels.Where(scope.MatchesBgdKey);
                if (NmbList.Any())
                {
                    bgdMatchList.Add(NmbList.First());
                }
            }
            // Records are grouped by key and each group becomes a pair of strings and a decimal
            // sum that is passed to context.MatchInvoices.
            var groupSummaries = dbtsInfos
                .GroupBy<dbts_info, ValueHolder<string>>(CreateZyfpNoKey2)
                .Select<IGrouping<ValueHolder<string>, dbts_info>, PairHolder<IEnumerable<string>, decimal>>(SumZyfpGroup);
            // ToList forces the grouping now, before the Output length check, so anything
            // MatchInvoices adds to the shared context is part of the same batch.
            groupSummaries.ToList().ForEach(context.MatchInvoices);
            // If no SQL was built, affected stays 0, so an empty batch is handled the same way as
            // a failed one.
            int affected = 0;
            if (context.Output.Length > 0)
            {
                affected = ExecuteSqlCommand(matchingDocumentBizLogic, context.Output.ToString());
            }
            if (affected <= 0)
            {
                // All four pending lists are cleared so a failed save leaves no partial matches
                // behind.
                bgdMatchList.Clear();
                fpMatchList.Clear();
                exportDeclarationList.Clear();
                invoiceList.Clear();
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, GetResourceString(13214), ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            if (HasImportDetails)
            {
                // Matched items are removed from the new lists only when import details exist; the
                // match lists are then emptied.
                bgdMatchList.ForEach(RemoveNewBgdItem);
                fpMatchList.ForEach(RemoveNewFpItem);
                bgdMatchList.Clear();
                fpMatchList.Clear();
            }
            ClearStatusThis();
        }
        #endregion

        #region True And False
        /// <summary>
        /// 是否清除状态 
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClearStatusThis()
        {
            // Dispatcher.Invoke is synchronous, so the caller waits until ResetForm has run on the
            // UI thread.
            Application.Current.Dispatcher.Invoke(new Action(ResetForm), new object[0]);
        }
        /// <summary>
        /// 清除发票界面，报关单界面的匹配状态
        /// </summary>
        /// <param name="isThis">该界面，true：为true，false：为false</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClearStatus(bool isThis)
        {
            // The flag is carried into the state object so RunStateMachine can read it on the UI
            // thread.
            FlyoutResetState state = new FlyoutResetState();
            state.clearData = isThis;
            state.owner = this;
            Action MatchingeStates = new Action(state.RunStateMachine);
            Application.Current.Dispatcher.Invoke(MatchingeStates, new object[0]);
        }
        #region Set
        /// <summary>
        /// 加载了匹配文件夹里的数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetCommon()
        {
            bool isAssociationNoTag = false;
            string isAssociationNo;
            isAssociationNo = (string)GetOptionNodeValue(commonOptions, GetResourceString(13256));
            if (!string.IsNullOrWhiteSpace(isAssociationNo))
            {
                // TryParse sets the flag to false on text it cannot parse, so "True" gives true
                // and "yes" gives false.
                bool.TryParse(isAssociationNo, out isAssociationNoTag);
            }
            IsAssociationNoByGhs = isAssociationNoTag;

            bool IsLdlvnTag = false;
            string isAssociationNoTdcode;
            isAssociationNoTdcode = (string)GetOptionNodeValue(commonOptions, GetResourceString(13356));
            if (!string.IsNullOrWhiteSpace(isAssociationNoTdcode))
            {
                bool.TryParse(isAssociationNoTdcode, out IsLdlvnTag);
            }
            IsAssociationNoByOnlyOne = IsLdlvnTag;

            IsAssociationNoTdcodeTag = (string)GetOptionNodeValue(commonOptions, GetResourceString(7960));
            // If either option is true, the one-only control is collapsed.
            if (isAssociationNoTag || IsLdlvnTag)
            {
                LdlpNoOnlyOneVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                LdlpNoOnlyOneVisibility = System.Windows.Visibility.Visible;
            }

            if (MatchingDocumentsViewModel.instance.TheCurrentEntityType == TheCurrentEntityType.自动配单)
            {
                // In automatic mode the WZF choice is switched off and hidden before the type is
                // fixed to MTS_ZDPD_SD.
                if (WzfIsMatchingType)
                {
                    WzfIsMatchingType = false;
                    WzfMatchingTypeVisibility = System.Windows.Visibility.Collapsed;
                }
                TheCurrentMatchingType = MatchingType.MTS_ZDPD_SD;
            }
            else if (MatchingDocumentsViewModel.instance.TheCurrentEntityType == TheCurrentEntityType.手动配单)
            {
                //如果发票配单按钮为隐藏的话
                if (WzfMatchingTypeVisibility == System.Windows.Visibility.Visible && WzfIsMatchingType)
                {
                    TheCurrentMatchingType = MatchingType.WZF;
                }
                else
                {
                    TheCurrentMatchingType = MatchingType.MTS;
                }
            }
        }
        #endregion
        #endregion
    }
}
