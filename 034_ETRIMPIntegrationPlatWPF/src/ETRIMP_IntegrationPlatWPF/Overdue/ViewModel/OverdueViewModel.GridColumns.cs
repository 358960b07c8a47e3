/*
 * Builds the overdue grid's column layout and reloads its data for a chosen business type.
 * UpdateGridDataByThread(object) stores the type key and turns the two umbrella keys into concrete
 * types. It then sets toolbar visibilities for that type and declare-system version, and calls
 * GetEntityName to pick _tableName and load _columnSettings. SetGridViewColumns rebuilds
 * GridColumnsCollection from those settings, and ThreadQuery then runs on a background task.
 * CheckAllFieldsRow reruns the query after a DataGrid selection change, and CheckAllMethod
 * forwards the header checkbox state to IfAllSelectMethod.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ETRIMP_Common;
using DradaZo;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.DataGridColumns;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueViewModel : ObservableObject
    {
        /// <summary>
        /// Maps _businessType to _tableName: eight literal keys name a view directly, and any other
        /// key, including an unknown one, goes to OverdueTypeTable. It must run after _businessType
        /// is final and before SetGridViewColumns, which reads the _columnSettings loaded here.
        /// </summary>
        private void GetEntityName()
        {
            /* 单证事后统计表显示结构 */
            switch (_businessType)
            {
                // This is one string with a comma inside, so it matches only the exact key
                // "I5,O5", never "I5" or "O5" alone.
                case "I5,O5":
                    _tableName = "V_Overdue_I5";
                    break;
                case "I2":
                    _tableName = "V_Overdue_I2";
                    break;
                case "I1":
                    _tableName = "V_Overdue_I1";
                    break;
                case "已报送":
                    _tableName = "V_Overdue_All";
                    break;
                case "未报送":
                    _tableName = "V_Overdue_Report_ALL";
                    break;
                case "未做布控":
                    _tableName = "V_Bkong_Result";
                    break;
                case "生鲜事后补录":
                    _tableName = "V_Overdue_I5_Report_All";
                    break;
                case "仅生鲜事后补录":
                    _tableName = "V_Overdue_Bkong_All";
                    break;
                default:
                    // the business types the type buttons hand (OpenWin's cases): the table their dialog saves to
                    _tableName = OverdueTypeTable(_businessType);
                    break;
            }
            // Each entry maps a field name to its settings; SetGridViewColumns reads the IS_SHOW
            // and COLUMN_TITLE keys from every entry, so both must be present. A table the settings
            // (Property.xml) do not name shows the columns of its record type.
            _columnSettings = ColumnSettingsOf(_tableName);
        }

        /// <summary>
        /// Rebuilds every column from scratch: the selection checkbox always comes first, then one
        /// text column per shown field, in the order _columnSettings enumerates its entries.
        /// </summary>
        public void SetGridViewColumns()
        {
            GridColumnsCollection.Clear();
            DefinedDataGridCheckBoxColumn chkColumns = new DefinedDataGridCheckBoxColumn();
            // TwoWay with PropertyChanged writes a tick into the row's isSelected as soon as it is
            // clicked, not when the cell loses focus.
            chkColumns.Binding = new Binding("isSelected")
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnSourceUpdated = true
            };
            // Source = this binds the header to the view model's IsAllSelected rather than to any
            // row item.
            chkColumns.HeaderBinding = new Binding("IsAllSelected") { Source = this };
            chkColumns.HeaderCommand = CheckAll;
            GridColumnsCollection.Add(chkColumns);

            // Only an IS_SHOW value of exactly "Y" gives a column; "N", "y" or an empty value
            // skips the field.
            foreach (var str in _columnSettings)
            {
                //是否显示列
                if (str.Value["IS_SHOW"] != "Y")
                    continue;

                // Each cell is a TextBlock bound to the field name, with ellipsis trimming so long
                // values do not widen the column.
                FrameworkElementFactory factory = new FrameworkElementFactory(typeof(TextBlock));
                factory.SetBinding(TextBlock.TextProperty, new Binding(str.Key));
                factory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
                DataTemplate cellTempTemplate = new DataTemplate();

                //是否显示时间列
                if (str.Value["COLUMN_TITLE"].Contains("日期") || str.Value["COLUMN_TITLE"].Contains("时间"))
                {
                    // This replaces the plain binding set above. "HH" is the 24-hour clock, so
                    // 14:05 is shown as 14:05.
                    factory.SetBinding(TextBlock.TextProperty, new Binding(str.Key) { StringFormat = "yyyy-MM-dd HH:mm:ss" });
                }
                // The template is given the factory only after the date check, so the column uses
                // whichever binding was set last: for a title like "申报日期", the formatted one.
                cellTempTemplate.VisualTree = factory;

                DataGridTemplateColumn dgtc = new DataGridTemplateColumn();
                dgtc.Header = str.Value["COLUMN_TITLE"];
                dgtc.CellTemplate = cellTempTemplate;
                // A template column has no binding of its own to sort by, so SortMemberPath names
                // the field; clicking the header sorts on the raw value, not the formatted text.
                dgtc.SortMemberPath = str.Key;
                GridColumnsCollection.Add(dgtc);
            }
        }

        /// <summary>
        /// 获得不需要导入的字段
        /// </summary>
        /// <param name="entityName">标段名称</param>
        /// <returns></returns>
        public List<string> IsNotImportField(string entityName)
        {
            // entityName is not used: every call returns a new list of the same thirteen field
            // names.
            List<string> v = new List<string>();
            v.Add("CBP_JGF");
            v.Add("CBP_SFJ");
            v.Add("CBP_BKONG");
            v.Add("AJZT");
            v.Add("BG_FLAG");
            v.Add("BKCOUNT");
            v.Add("T_RECEIVETIME");
            v.Add("T_BKTIME");
            v.Add("T_BKTYPE");
            v.Add("T_ALARMCOUNT");
            v.Add("T_ALARMTIME");
            v.Add("T_ALARMTYPE");
            v.Add("D_REMARK");
            return v;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        private void UpdateGridDataByThread()
        {
            // This overload runs ThreadQuery on the calling thread and leaves _businessType, the
            // columns and the visibilities as they are.
            ThreadQuery();
        }

        /// <summary>
        /// 刷新Grid数据
        /// </summary>
        private void UpdateGridDataByThread(object obj)
        {
            // A null obj throws here, before any state changes.
            _businessType = obj.ToString();

            // A key with no case below leaves all visibilities as they were from the previous
            // type, though the table lookup and the query still run.
            switch (_businessType)
            {
                case "I5,O5":
                    SbymNoVisibility = Visibility.Collapsed;
                    PcVisibility = Visibility.Visible;
                    TqbaBtnVisibility = Visibility.Visible;
                    SjpdVisibility = Visibility.Collapsed;
                    PrintBtnVisibility = Visibility.Visible;
                    // For "I5,O5", RestoreVisibility depends on the declare-system version; every
                    // other case below hides it or leaves it untouched.
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.PostStatisticsAndAudit)
                    {
                        RestoreVisibility = Visibility.Visible;
                    }
                    else
                    {
                        RestoreVisibility = Visibility.Collapsed;
                    }
                    break;
                case "I2":
                    SbymNoVisibility = Visibility.Collapsed;
                    PcVisibility = Visibility.Visible;
                    RestoreVisibility = Visibility.Collapsed;
                    TqbaBtnVisibility = Visibility.Visible;
                    SjpdVisibility = Visibility.Collapsed;
                    PrintBtnVisibility = Visibility.Visible;
                    break;
                case "I1":
                // These five keys share one layout: the SbymNo control is shown and Pc is hidden,
                // the reverse of I5 and I2.
                case "无需报关单":
                case "新型贸易方式":
                case "延期申报":
                case "发票核查登记查询":
                    SbymNoVisibility = Visibility.Visible;
                    PcVisibility = Visibility.Collapsed;
                    RestoreVisibility = Visibility.Collapsed;
                    TqbaBtnVisibility = Visibility.Visible;
                    SjpdVisibility = Visibility.Collapsed;
                    PrintBtnVisibility = Visibility.Visible;
                    break;
                case "全部":
                case "已报送":
                case "未报送":
                case "出口收结汇情况申报":
                case "出口后续申请":
                    // "全部" is never kept as a key: it is resolved here from IsCheckedCksh2 (cksh2 收汇 /
                    // bnsh2 不能收汇) to the type OpenWin opens, so GetEntityName finds its table.
                    if (_businessType == "全部")
                    {
                        _businessType = IsCheckedCksh2 ? "出口收结汇情况申报" : "出口后续申请";
                    }
                    RestoreVisibility = Visibility.Collapsed;
                    SjpdVisibility = Visibility.Collapsed;
                    TqbaBtnVisibility = Visibility.Visible;
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.PostStatisticsAndAudit)
                    {
                        SbymNoVisibility = Visibility.Collapsed;
                        PcVisibility = Visibility.Visible;
                    }
                    else
                    {
                        SbymNoVisibility = Visibility.Visible;
                        PcVisibility = Visibility.Collapsed;
                    }
                    PrintBtnVisibility = Visibility.Visible;
                    break;
                case "已做布控":
                case "未做布控":
                case "生鲜事后补录":
                case "市场采购证明申请单":
                case "服贸退税结算":
                    // "已做布控" has no view of its own; it becomes the type OpenWin opens from
                    // IsCheckedScnl (scnlqk 市场采购 / fktxjs 服贸退税) before the entity lookup.
                    if (_businessType == "已做布控")
                    {
                        _businessType = IsCheckedScnl ? "市场采购证明申请单" : "服贸退税结算";
                    }
                    TqbaBtnVisibility = Visibility.Collapsed;
                    SbymNoVisibility = Visibility.Collapsed;
                    PcVisibility = Visibility.Collapsed;
                    RestoreVisibility = Visibility.Collapsed;
                    SjpdVisibility = Visibility.Visible;
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.PostStatisticsAndAudit)
                    {
                        ScnlqkVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ScnlqkVisibility = Visibility.Visible;
                    }
                    PrintBtnVisibility = Visibility.Visible;
                    break;
                // This is the only case that hides the print button, and it shows both SbymNo and
                // Pc.
                case "仅生鲜事后补录":
                    RestoreVisibility = Visibility.Collapsed;
                    TqbaBtnVisibility = Visibility.Visible;
                    SjpdVisibility = Visibility.Collapsed;
                    SbymNoVisibility = Visibility.Visible;
                    PcVisibility = Visibility.Visible;
                    PrintBtnVisibility = Visibility.Collapsed;
                    break;
            }

            // Order matters: GetEntityName needs the resolved _businessType, SetGridViewColumns
            // reads the field settings it loads, and the query starts only after the columns
            // exist.
            GetEntityName();
            SetGridViewColumns();
            // The task is not awaited, so this method returns while the query is still running.
            Task.Factory.StartNew(() => ThreadQuery());
        }

        private void CheckAllFieldsRow(ExCommandParameter exCommand)
        {
            // The cast assumes the event args are SelectionChangedEventArgs. The exact-type check
            // lets only a source whose type is DataGrid itself go on, so a subclass of DataGrid or
            // another control returns early.
            object gridType = ((SelectionChangedEventArgs)(exCommand.EventArgs)).OriginalSource;
            if (gridType.GetType() != typeof(DataGrid))
                return;

            // The select-all flag and SelectedDC are cleared before the query starts again, so no
            // earlier selection is kept.
            IsAllSelected = false;
            SelectedDC.Clear();
            _rightListCondition = GetSelectedIds();
            WaitImg = true;
            // This blocks the calling thread for 80 ms after WaitImg is set and before the query
            // task starts.
            Thread.Sleep(80);
            Task.Factory.StartNew(() => ThreadQuery());
        }

        private void CheckAllMethod()
        {
            // Passes IsAllSelected as it stands at the time the header command runs.
            IfAllSelectMethod(IsAllSelected);
        }
    }
}
