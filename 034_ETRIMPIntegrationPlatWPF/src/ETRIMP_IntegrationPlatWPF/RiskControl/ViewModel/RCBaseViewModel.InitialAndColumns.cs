/*
 * Sets up a risk-control grid page: it adjusts per-column settings by menu tag or entity name,
 * builds the DataGrid columns, and tracks whether all rows are selected. InitialCall drives setup
 * in a fixed order: it resets the selection, initialises the entity from the namespace of the
 * runtime type of AsEntity, then rebuilds GridColumnsCollection from DeclarationColumns. The
 * query, edit and statistics hooks are virtual and have empty or zero-result bodies here.
 * Selection state is shared through IsAllSelected, SelectedDC and the Selected flag of the rows in
 * DeclarationsCollection.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    using ElraDor.Helper;
    using Entities;
    using ETRIMP_Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Collections.ObjectModel;
    using System.Text;
    using Label = System.Windows.Controls.Label;
    public partial class RCBaseViewModel : ObservableObject
    {
        /// <summary>
        /// Hidden-string lookup by number, through the provider that returns string.Empty.
        /// </summary>
        protected static string DecodeString(int id)
        {
            // Every key, header and format text in this file comes through this lookup, so
            // changing an id changes behaviour, not just a label.
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>
        /// 根据当前表头列表配置各个实体属性长度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetEntityAtributeMinlenth(string entiyName, string menuTag)
        {
            // Without a column table there is nothing to adjust, so the method does nothing.
            if (_entityColumns == null)
            {
                return;
            }

            // Menu tag checks come first, and the entity name is only examined when no tag
            // matches, so a page with a matching tag never gets its entity-specific settings.
            // Every branch writes the same inner key of several column entries, setting it to one
            // of a few shared values. One entity name has an empty branch, which still stops the
            // later name checks.
            if (string.Equals(menuTag, DecodeString(42854)))
            {
                _entityColumns[DecodeString(42862)][DecodeString(37186)] = DecodeString(37208);
                _entityColumns[DecodeString(42880)][DecodeString(37186)] = DecodeString(5310);
                _entityColumns[DecodeString(42888)][DecodeString(37186)] = DecodeString(37208);
            }
            else if (string.Equals(menuTag, DecodeString(42900)))
            {
                _entityColumns[DecodeString(42862)][DecodeString(37186)] = DecodeString(37208);
                _entityColumns[DecodeString(42888)][DecodeString(37186)] = DecodeString(37208);
                _entityColumns[DecodeString(42914)][DecodeString(37186)] = DecodeString(37208);
                _entityColumns[DecodeString(42880)][DecodeString(37186)] = DecodeString(5310);
                _entityColumns[DecodeString(42930)][DecodeString(37186)] = DecodeString(5310);
                _entityColumns[DecodeString(33614)][DecodeString(37186)] = DecodeString(5310);
            }
            else if (string.Equals(menuTag, DecodeString(42940)))
            {
                _entityColumns[DecodeString(42914)][DecodeString(37186)] = DecodeString(37208);
                _entityColumns[DecodeString(42880)][DecodeString(37186)] = DecodeString(5310);
                _entityColumns[DecodeString(42862)][DecodeString(37186)] = DecodeString(37208);
                _entityColumns[DecodeString(42888)][DecodeString(37186)] = DecodeString(37208);
            }
            else if (string.Equals(entiyName, DecodeString(42958)))
            {
                _entityColumns[DecodeString(31610)][DecodeString(37186)] = DecodeString(37208);
                _entityColumns[DecodeString(31764)][DecodeString(37186)] = DecodeString(37208);
            }
            else if (string.Equals(entiyName, DecodeString(42970)))
            {
                _entityColumns[DecodeString(42982)][DecodeString(37186)] = DecodeString(37208);
                _entityColumns[DecodeString(33614)][DecodeString(37186)] = DecodeString(37208);
                _entityColumns[DecodeString(42930)][DecodeString(37186)] = DecodeString(37208);
                _entityColumns[DecodeString(43000)][DecodeString(37186)] = DecodeString(37208);
            }
            else if (string.Equals(entiyName, DecodeString(43018)))
            {
            }
            else if (string.Equals(entiyName, DecodeString(43030)))
            {
                // This branch is the only one that sets this value on a column.
                _entityColumns[DecodeString(30912)][DecodeString(37186)] = DecodeString(37774);
                _entityColumns[DecodeString(33614)][DecodeString(37186)] = DecodeString(5310);
                _entityColumns[DecodeString(42930)][DecodeString(37186)] = DecodeString(5310);
            }
            else if (string.Equals(entiyName, DecodeString(43048)))
            {
                _entityColumns[DecodeString(43068)][DecodeString(37186)] = DecodeString(37208);
            }
            else if (string.Equals(entiyName, DecodeString(43088)))
            {
                _entityColumns[DecodeString(43108)][DecodeString(37186)] = DecodeString(37208);
            }
            else if (string.Equals(entiyName, DecodeString(43126)))
            {
                _entityColumns[DecodeString(33614)][DecodeString(37186)] = DecodeString(5310);
                _entityColumns[DecodeString(42930)][DecodeString(37186)] = DecodeString(5310);
            }
            else if (string.Equals(entiyName, DecodeString(43136)))
            {
                _entityColumns[DecodeString(42982)][DecodeString(37186)] = DecodeString(5310);
            }
        }

        /// <summary>
        /// 页面初始化。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void InitialCall()
        {
            try
            {
                // With no AsEntity, nothing is reset: the selection and the columns stay as they
                // were.
                if (AsEntity != null)
                {
                    // 表格全选的checkbox还原
                    ClearCheckBox();
                    // This runs after the checkbox reset and before the column build. The entity
                    // is chosen by the namespace of the runtime type of AsEntity, not by its
                    // declared type.
                    InitialEntity(AsEntity.GetType().Namespace);
                    // 绑定菜单  表格columns
                    SetDataGridColumns();
                }
            }
            catch (Exception ex)
            {
                // A failure in any of the three steps is logged and swallowed, so the remaining
                // steps are skipped and the caller sees no error.
                ETRIMP_Utility.Log(ex, DecodeString(40374));
            }
        }

        /// <summary>
        /// 绑定菜单  表格columns
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetDataGridColumns()
        {
            // 重置数据
            GridColumnsCollection.Clear();
            // DeclarationColumns is refilled before the loop reads it. Each entry's key becomes
            // the binding path and its value becomes the header.
            InitDeclarationColumns();

            // 设置菜单的表头
            foreach (var item in DeclarationColumns)
            {
                DataGridColumn columns;
                DataGridTextColumn item1 = new DataGridTextColumn();
                item1.Header = item.Value;
                item1.Binding = new Binding(item.Key);
                item1.IsReadOnly = true;
                columns = item1;

                // A header containing either marker text gets a display format applied to its
                // bound value.
                if (columns.Header.ToString().Contains(DecodeString(40382)) || columns.Header.ToString().Contains(DecodeString(40390)))
                {
                    item1.Binding.StringFormat = DecodeString(18836);
                }

                // 创建详情列，带超链接的列
                if (string.Equals(columns.Header.ToString(), DecodeString(43152)))
                {
                    // For the detail header, the text column built above is discarded and replaced
                    // by a template column. That column has the same header text but no binding
                    // path of its own.
                    DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();

                    DataTemplate dataTemplate = new DataTemplate();
                    FrameworkElementFactory label = new FrameworkElementFactory(typeof(Label));
                    FrameworkElementFactory hyperlink = new FrameworkElementFactory(typeof(Hyperlink));
                    FrameworkElementFactory docs = new FrameworkElementFactory(typeof(FlowDocument));
                    // Whether the link is shown depends on a boolean property of each row, turned
                    // into Visible or Collapsed by the converter.
                    label.SetValue(UIElement.VisibilityProperty, new Binding(DecodeString(43160)) { Converter = new BooleanToVisibilityConverter() });

                    // Clicking the link runs DownloadFjCommand. No CommandParameter is set here,
                    // so the command is not told which row was clicked.
                    hyperlink.SetValue(Hyperlink.CommandProperty, DownloadFjCommand);
                    docs.Text = DecodeString(43178);

                    // The resulting visual tree is a label holding a hyperlink, which holds a flow
                    // document with the link text.
                    label.AppendChild(hyperlink);
                    hyperlink.AppendChild(docs);
                    dataGridTemplateColumn.Header = DecodeString(43152);
                    // 套data templeat容器
                    dataTemplate.VisualTree = label;
                    dataGridTemplateColumn.CellTemplate = dataTemplate;
                    columns = dataGridTemplateColumn;
                }

                // Columns are added in the enumeration order of DeclarationColumns, so that order
                // is also the on-screen column order.
                GridColumnsCollection.Add(columns);
            }
        }

        /// <summary>
        /// 执行数据查询。
        /// </summary>
        /// <param name="condition">查询条件。</param>
        /// <param name="pageSize">分页，每页总数量。</param>
        /// <param name="currentPage">分页，当前页码。</param>
        /// <param name="displayCount">输出，查询结果总数量。</param>
        /// <returns>包含查询条件的查询结果。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // In this class the out count is zero and a new empty collection is returned. The
            // method is virtual, so overriding classes supply the actual results.
            displayCount = 0;
            ObservableCollection<ParentClass> DeclarationsCollection = new ObservableCollection<ParentClass>();
            return DeclarationsCollection;
        }

        /// <summary>
        /// 拼接查询字符串
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual string InputCollection()
        {
            StringBuilder sb_InputCol = new StringBuilder();
            // The output always starts with this fixed prefix, even when QueryDic is empty.
            sb_InputCol.Append(DecodeString(40398));

            foreach (var _keyvalue in QueryDic)
            {
                // Each pair is formatted with its key as argument 0 and its value as argument 1.
                // Pairs are appended in the enumeration order of QueryDic.
                sb_InputCol.AppendFormat(DecodeString(43186), _keyvalue.Key, _keyvalue.Value);
            }
            return sb_InputCol.ToString();
        }

        /// <summary>
        /// 用于修改单行数据，不查询数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ModifyViewData()
        {
        }

        /// <summary>
        /// 用于统计表格数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void StatisticData()
        {
        }

        /// <summary>
        /// 清楚全选
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            // A new dictionary replaces the old one rather than clearing it, so any code still
            // holding the previous SelectedDC keeps its old contents.
            SelectedDC = new Dictionary<string, ParentClass>();
        }

        /// <summary>
        /// 判断数据源中的全选状态。
        /// 必须所有数据源都选中才能判断全选状态为开启，如果只有部分数据选中则为 全选状态 关闭。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckAllSelected()
        {
            // 数据源有数据且没有未选中的数据，则全选状态开启。
            if (DeclarationsCollection.Count(e => e.Selected != true) == 0 && DeclarationsCollection.Count > 0)
            {
                // This is reached only when the collection is non-empty and every row has Selected
                // equal to true. A false or null value counts as unselected.
                IsAllSelected = true;
                return;
            }

            // 如果数据源中有未选中的数据，则全选状态关闭。
            if (DeclarationsCollection.Count(e => e.Selected != true) > 0)
            {
                // An empty collection matches neither test, so IsAllSelected keeps its previous
                // value.
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// 批量选择数据源数据。
        /// </summary>
        /// <param name="bl">选中(true)或不选(false)。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IfAllSelectMethod(bool bl)
        {
            // bl is captured, so the task selects or clears every row with the value chosen at
            // call time.
            Action _action = () => SelectAllData(bl);

            // SelectAllData is started as a separate task, and this method returns at once without
            // waiting. Callers cannot rely on the rows being updated when it returns.
            Task.Factory.StartNew(_action);
        }
    }
}
