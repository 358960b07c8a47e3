/*
 * Exposes the view's commands and prepares its grid columns, status choices and column-header
 * lookup for the current declaration system type and the IsPreDeclarationCheck mode. Three
 * commands are built once and cached in backing fields, while the rest are rebuilt each time they
 * are read. SetDataGridColumns turns the key/header pairs in DeclarationProgressColumns into
 * read-only text columns. DeclarationProgressColumnsTable fills columnHeaderConditions from loaded
 * description entries, filtered by the same mode.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ZaltaVik.ViewModel
{
    public partial class ExemptionTaxViewModel : ElraDor.Helper.ObservableObject
    {
        public ElraDor.Helper.RelayCommand QueryCommand
        {
            // Built on first read and kept in the backing field, so every later read returns the
            // same command instance.
            get { return queryCommand ?? (queryCommand = new ElraDor.Helper.RelayCommand(ExecuteQuery)); }
        }

        public ElraDor.Helper.RelayCommand RefreshCommand
        {
            get { return refreshCommand ?? (refreshCommand = new ElraDor.Helper.RelayCommand(ExecuteRefresh)); }
        }

        public System.Windows.Input.ICommand PageCurrentChanged
        {
            // A new command object is created on every read of this property; nothing is cached.
            get { return new ElraDor.Helper.RelayCommand(ExecutePageChanged); }
        }

        public ElraDor.Helper.RelayCommand YZQCommand
        {
            get { return yzqCommand ?? (yzqCommand = new ElraDor.Helper.RelayCommand(ExecuteYZQ)); }
        }

        public System.Windows.Input.ICommand DetectJQCommand
        {
            get { return new ElraDor.Helper.RelayCommand(ExecuteDetectJQ); }
        }

        public System.Windows.Input.ICommand SBNoticeCommand
        {
            get { return new ElraDor.Helper.RelayCommand(ExecuteSBNotice); }
        }

        public System.Windows.Input.ICommand FlowCancelCommand
        {
            get { return new ElraDor.Helper.RelayCommand(ExecuteFlowCancel); }
        }

        public System.Windows.Input.ICommand DQUploadCommand
        {
            get { return new ElraDor.Helper.RelayCommand(ExecuteDQUpload); }
        }

        public System.Windows.Input.ICommand PrintscreenCommand
        {
            get { return new ElraDor.Helper.RelayCommand<System.Windows.Window>(ExecutePrintscreen); }
        }

        private void parameterset()
        {
            // Only the YCSB system type sets MTSSbymText; otherwise it keeps whatever value it
            // already had.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.YCSB)
            {
                MTSSbymText = "香港离境旅客分流";
                TabTZName = "离境口岸清关";
            }
            else
            {
                TabTZName = "入境口岸清关";
            }
        }

        #region 数据查询
        /// <summary>
        /// 加载datagrid列
        /// </summary>
        public void SetDataGridColumns()
        {
            // Clearing first lets this run again after a mode change without duplicating columns.
            DataGridColumns.Clear();

            //异常类型
            if (this.IsPreDeclarationCheck)
            {
                // In pre-declaration mode the exception-type column always comes first.
                DataGridColumns.Add(this.ExceptionCollection());
            }

            // Each entry maps a binding path (Key) to a header (Value); the skips below compare
            // against the key, not the header text.
            foreach (var item in DeclarationProgressColumns)
            {
                // The nested if means TJRGH is skipped only under YCSB.
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.YCSB)
                    if (item.Key == "TJRGH")
                    {
                        continue;
                    }

                // HGGC and DLJG appear only in pre-declaration mode.
                if (!this.IsPreDeclarationCheck)
                {
                    if (item.Key == "HGGC"
                        || item.Key == "DLJG")
                    {
                        continue;
                    }
                }

                // DLZT is skipped in every mode.
                if (item.Key == "DLZT")
                {
                    continue;
                }

                // Each remaining entry becomes a read-only text column bound to its key.
                DataGridTextColumn column = new DataGridTextColumn();
                column.Binding = new System.Windows.Data.Binding(item.Key);
                column.IsReadOnly = true;
                column.Header = item.Value;

                DataGridColumns.Add(column);
            }
        }

        /// <summary>
        /// 加载申报状态
        /// </summary>
        public void SetStatusDic()
        {
            // Keys are the enum member names from ToString. Pre-declaration mode offers one
            // status; otherwise six are offered.
            if (this.IsPreDeclarationCheck)
            {
                this.StatusDic = new Dictionary<string, string>();
                this.StatusDic.Add(ETRIMP_Common.YcsbSHStatusEnum.WaitDeal.ToString(), "待审核");
            }
            else
            {
                this.StatusDic = new Dictionary<string, string>();
                this.StatusDic.Add(ETRIMP_Common.YcsbSHStatusEnum.WaitDeal.ToString(), "待审核");
                this.StatusDic.Add(ETRIMP_Common.YcsbSHStatusEnum.ReturnEdit.ToString(), "退回修改");
                this.StatusDic.Add(ETRIMP_Common.YcsbSHStatusEnum.WaitFlow.ToString(), "待流程发起");
                this.StatusDic.Add(ETRIMP_Common.YcsbSHStatusEnum.BackFlow.ToString(), "流程驳回/否决");
                this.StatusDic.Add(ETRIMP_Common.YcsbSHStatusEnum.ApprovalDone.ToString(), "已审批");
                this.StatusDic.Add(ETRIMP_Common.YcsbSHStatusEnum.CompletePassage.ToString(), "放行完结");
            }
        }

        /// <summary>
        /// 申报进度表格列
        /// </summary>
        private void DeclarationProgressColumnsTable()
        {
            Dictionary<string, Dictionary<string, string>> progressColumnTables = new OnlineDeclarationAppAppBizLogic.DeclarationProgressBizLogic().LoadEntitiesDictionary("AppTaxAndInspToDistCleared", "Description");

            // The dictionary is reset before the null check, so a null load leaves it empty rather
            // than stale.
            if (columnHeaderConditions != null)
            {
                columnHeaderConditions.Clear();
            }
            else
            {
                columnHeaderConditions = new Dictionary<string, string>();
            }

            if (progressColumnTables == null)
            {
                return;
            }

            // Contains is a substring test, so in the non-pre mode "Declaration" also matches a
            // TableType of "PreDeclaration". An entry without a "Type" or "TableType" key throws
            // KeyNotFoundException.
            IEnumerable<Dictionary<string, string>> ds = progressColumnTables.Values.Where(s => s["Type"] == "AppTaxAndInspToDistCleared").Where(s => s["TableType"].Contains(this.IsPreDeclarationCheck == true ? "PreDeclaration" : "Declaration"));

            foreach (Dictionary<string, string> item in ds)
            {
                // The key is read from each entry's "DeclarationProgressColumns" field, because
                // nameof yields that literal name. Add throws ArgumentException if two entries
                // share a key.
                columnHeaderConditions.Add(item[nameof(this.DeclarationProgressColumns)], item["Description"]);
            }
        }
        #endregion

    }
}
