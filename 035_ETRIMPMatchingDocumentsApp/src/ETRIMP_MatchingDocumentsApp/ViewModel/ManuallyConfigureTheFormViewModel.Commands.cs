/*
 * Supplies the window's commands as ICommand properties and fills the dropdown suggestion lists
 * under the declaration (BGD) and invoice (FP) filter boxes. Most command getters build a new
 * RelayCommand around a private handler each time they are read. The paging getters also set a
 * refresh flag as they are read. The two filter loaders query data by the key selected in a combo
 * box and project each result to a display string through selector delegates. Those delegates are
 * created once and kept in fields, and the matching popup opens or closes depending on how many
 * items the loader's list holds afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using ElraDor.Interactivity;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_MatchingDocumentsApp.Model;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        #region 提供推单界面加载使用
        /// <summary>
        /// 获取关联号
        /// </summary>
        private string ResolveAssociationNo()
        {
            // The object returned by GetMaxLdlpNo is cast to string, so a null result passes
            // through as null and any other non-string result makes the cast throw.
            return (string)GetMaxLdlpNo(platformProcessing, DifferenceThreshold, associationNoValue, IsLdlpNoOfYear, LdlpNoOfYear, IsAssociationNoTdcodeTag, "", businessNoFilter);
        }

        /// <summary>
        /// 获取年份对应的编号
        /// </summary>
        private string ResolveYearText(string yearText)
        {
            // Same cast pattern as ResolveAssociationNo: the next number for the year text comes
            // back as an object and is cast to string.
            return (string)GetNextLdlpNo(platformProcessing, IsLdlpNoOfYear, yearText);
        }
        #endregion

        public ICommand PageCurrentChangedBgd
        {
            get
            {
                // Reading this property has a side effect: the flag is set each time the binding
                // reads the getter, not only when the command runs.
                IsBgdRefreshNeeded = true;
                // AlwaysEnabled is the can-execute check, so this command never reports itself as
                // disabled.
                return new RelayCommand(InvokeOnUiThreadSafely2, AlwaysEnabled);
            }
        }

        public ICommand PageCurrentChangedFp
        {
            get
            {
                // Mirrors PageCurrentChangedBgd for the invoice grid: reading the getter sets the
                // FP refresh flag.
                IsFpRefreshNeeded = true;
                return new RelayCommand(InvokeOnUiThreadSafely, AlwaysEnabled);
            }
        }


        #region 报关单
        /// <summary>
        ///  BGD查询时数据源发生改变，界面数据自动刷新
        /// </summary>
        public ICommand DataGridDeclaration_SourceUpdatedBgd
        {
            // A fresh RelayCommand is built on every read; nothing caches these command objects.
            get { return new RelayCommand(UpdateSelectAllDeclarations); }
        }
        /// <summary>
        ///  FP查询时数据源发生改变，界面数据自动刷新
        /// </summary>
        public ICommand DataGridDeclaration_SourceUpdatedFp
        {
            get { return new RelayCommand(UpdateSelectAllInvoices); }
        }

        /// <summary>
        ///  点击匹配显示匹配界面
        /// </summary>
        public ICommand MatchingCommand
        {
            get
            {
                // The generic command hands its parameter to the handler as a MetroWindow, so the
                // view has to bind the owning window as the command parameter.
                return new RelayCommand<MetroWindow>(ValidateAndGenerateMatches);
            }
        }

        /// <summary>
        /// 取消加入匹配
        /// </summary>
        public ICommand CancelMatching { get { return new RelayCommand(ResetState); } }

        /// <summary>
        /// 业务类型选中事件
        /// </summary>
        public ICommand YwlxCheckedClickCommand
        {
            get
            {
                return new RelayCommand(UpdateBusinessTypeSelection);
            }
        }

        /// <summary>
        /// 手动匹配加入匹配数据集
        /// </summary>
        public ICommand BtnAddMatchingCommand
        {
            get
            {
                return new RelayCommand(InvokeAddModifyModel);
            }
        }

        /// <summary>
        /// 删除匹配数据子项
        /// </summary>
        public ICommand RemoveMatchingCommand
        {
            get
            {
                return new RelayCommand<MatchingModifyModel>(DispatchModelUpdate);
            }
        }

        /// <summary>
        /// 最终提交匹配
        /// </summary>
        public ICommand SubmitCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>(UpdateWaitState);
            }
        }

        /// <summary>
        /// 当提交匹配界面取消
        /// </summary>
        public ICommand CancelSubmitCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>(ResetFlyouts);
            }
        }

        /// <summary>
        /// 最终提交匹配
        /// </summary>
        public ICommand ConfirmCommand
        {
            get
            {
                return new RelayCommand(RefreshMatchingState);
            }
        }

        /// <summary>
        /// 数值相加事件，用于合计费用计算
        /// </summary>
        public ICommand SumValuesCommand
        {
            get
            {
                // The delegate is created lazily once and kept in resetModifyBatchAction, so later
                // reads reuse the same Action even though each read wraps it in a new
                // RelayCommand.
                if (resetModifyBatchAction == null)
                {
                    resetModifyBatchAction = new Action(EmptyHandler);
                }

                return new RelayCommand(resetModifyBatchAction);
            }
        }

        #endregion

        #region 筛选框改变时搜索事件
        /// <summary>
        /// BGD筛选框筛选条件改变事件
        /// </summary>
        public ICommand BgdNoSelectedChangedCommand
        {
            get
            {
                // The filter-changed handlers take an ExCommandParameter, the event data forwarded
                // from the view's event trigger.
                return new RelayCommand<ExCommandParameter>(UpdateSelectedAmounts);
            }
        }

        /// <summary>
        /// FP筛选框筛选条件改变事件
        /// </summary>
        public ICommand FpNoSelectedChangedCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(UpdateSelectedInvoiceAmounts);
            }
        }

        /// <summary>
        /// 发票号关联切换事件
        /// </summary>
        public ICommand InvNoLinkageCommand
        {
            get
            {
                return new RelayCommand(ApplyBgdFilter);
            }
        }

        /// <summary>
        /// 报关单条件搜索文本框更改事件
        /// </summary>
        public ICommand BgdSearchCommand
        {
            get
            {
                return new RelayCommand(ApplyBgdChange);
            }
        }
        /// <summary>
        /// 发票信息条件搜索文本框更改事件
        /// </summary>
        public ICommand FpSearchCommand
        {
            get
            {
                return new RelayCommand(ApplyFpChange);
            }
        }

        /// <summary>
        ///  检测筛选框时间搜索是否符合日期格式文本框事件
        /// </summary>
        public RelayCommand<ExCommandParameter> TextChangedCommand
        {
            get
            {
                // The property type is the concrete RelayCommand<ExCommandParameter> rather than
                // ICommand, but like the others it is rebuilt on every read.
                return new RelayCommand<ExCommandParameter>(RecalculateMatchingTotals);
            }
        }
        #endregion

        /// <summary>
        /// 刷新按钮
        /// </summary>
        public ICommand BtnRefreshCommand => new RelayCommand(RefreshView);




        #region
        /// <summary>
        ///  报关单筛选输入框内下拉框数据加载
        /// </summary>
        private void LoadBgdFilter(string filterText)
        {
            // Without a combo box source there is no key to query by, so no loading happens.
            if (bgdComboBoxSource == null)
            {
                return;
            }

            // The selected key decides both the query filter and which field of each declaration
            // is turned into a suggestion string.
            string selectItemName = (string)GetComboItemKey(bgdComboBoxSource);
            IList<CustomsDeclarationForExport> declarations;

            if (eTSEdhEeed != null)
            {
                // When AreStringsNotEqual returns false for bgdCurrentText and eTSEdhEeed, the
                // method returns before clearing, so the previous suggestions and popup state stay
                // as they were.
                if (!AreStringsNotEqual(bgdCurrentText, eTSEdhEeed))
                {
                    return;
                }

                // The list is cleared before the query, so the suggestions reflect only the latest
                // filter text.
                ClearStringItems(bgdFilterItems);
                declarations = QueryDataBgdFilter(selectItemName, filterText);

                // Only two keys, compared against resource strings 1894 and 1838, produce
                // suggestions; any other key leaves nothing added after the clear.
                if (AreStringsEqual(selectItemName, GetResourceString(1894)))
                {
                    // Each selector delegate is created on first use and kept in its field for
                    // later calls.
                    if (bgdDeclarationAltSelector == null)
                    {
                        bgdDeclarationAltSelector = new Func<CustomsDeclarationForExport, string>(ReadTextValue);
                    }

                    // ToList materialises the projected strings before any of them is added to
                    // FilterBgd.
                    foreach (var dat in declarations.Select(bgdDeclarationAltSelector).ToList())
                    {
                        FilterBgd.Add(dat);
                    }
                }
                else if (AreStringsEqual(selectItemName, GetResourceString(1838)))
                {
                    if (bgdDeclarationCodeSelector == null)
                    {
                        bgdDeclarationCodeSelector = new Func<CustomsDeclarationForExport, string>(ReadNameValue);
                    }

                    foreach (var dat in declarations.Select(bgdDeclarationCodeSelector).ToList())
                    {
                        FilterBgd.Add(dat);
                    }
                }
            }
            else
            {
                // This branch runs when eTSEdhEeed is null. It does the same clear, query and
                // projection without the text comparison, using its own set of cached selectors.
                ClearStringItems(bgdFilterItems);
                declarations = QueryDataBgdFilter(selectItemName, filterText);

                if (AreStringsEqual(selectItemName, GetResourceString(1894)))
                {
                    if (bgdDeclarationTextSelector == null)
                    {
                        bgdDeclarationTextSelector = new Func<CustomsDeclarationForExport, string>(ReadTextField);
                    }

                    foreach (var dat in declarations.Select(bgdDeclarationTextSelector).ToList())
                    {
                        FilterBgd.Add(dat);
                    }
                }
                else if (AreStringsEqual(selectItemName, GetResourceString(1838)))
                {
                    // SBSHSYAryl is the cached selector for the 1838 key in this branch, created
                    // once like the others.
                    if (SBSHSYAryl == null)
                    {
                        SBSHSYAryl = new Func<CustomsDeclarationForExport, string>(ReadNameField);
                    }

                    foreach (var dat in declarations.Select(SBSHSYAryl).ToList())
                    {
                        FilterBgd.Add(dat);
                    }
                }
            }

            // The popup is closed when CountStringItems reports zero or fewer items in
            // bgdFilterItems, and opened otherwise.
            if (CountStringItems(bgdFilterItems) <= 0)
            {
                IsBottomListOpenBgd = false;
                return;
            }

            IsBottomListOpenBgd = true;
        }

        /// <summary>
        ///  发票号筛选输入框内下拉框数据加载
        /// </summary>
        private void LoadFpFilter(string filterText)
        {
            // Same guard as LoadBgdFilter: with no FP combo source, nothing is loaded.
            if (fpComboBoxSource == null)
            {
                return;
            }

            IList<Invoice> invoices;

            // The two branches differ only in the text comparison guard and in which cached
            // selector projects each invoice into a string.
            if (companyNameFilter != null)
            {
                // When AreStringsNotEqual returns false for companyCodeFilter and
                // companyNameFilter, the method stops before clearing or querying.
                if (!AreStringsNotEqual(companyCodeFilter, companyNameFilter))
                {
                    return;
                }

                ClearStringItems(companyCodes);
                // Unlike the BGD loader, the selected key goes straight into the query and is not
                // used to choose a field; every invoice is projected by the same selector.
                invoices = QueryDataFpFilter((string)GetComboItemKey(fpComboBoxSource), filterText);
                if (fpInvoiceAltSelector == null)
                {
                    fpInvoiceAltSelector = new Func<Invoice, string>(ReadCodeValue);
                }

                foreach (var dat in invoices.Select(fpInvoiceAltSelector).ToList())
                {
                    FilterFp.Add(dat);
                }
            }
            else
            {
                ClearStringItems(companyCodes);
                invoices = QueryDataFpFilter((string)GetComboItemKey(fpComboBoxSource), filterText);
                if (fpInvoiceLabelSelector == null)
                {
                    fpInvoiceLabelSelector = new Func<Invoice, string>(ReadCodeField);
                }

                foreach (var dat in invoices.Select(fpInvoiceLabelSelector).ToList())
                {
                    FilterFp.Add(dat);
                }
            }

            // The FP popup's open state follows the item count of companyCodes in the same way the
            // BGD popup follows bgdFilterItems.
            if (CountStringItems(companyCodes) <= 0)
            {
                IsBottomListOpenFp = false;
                return;
            }

            IsBottomListOpenFp = true;
        }

        /// <summary>
        /// NoInlining keeps the JIT from inlining this method. It is used as the can-execute
        /// predicate for the paging commands.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AlwaysEnabled()
        {
            return true;
        }
        #endregion
    }
}
