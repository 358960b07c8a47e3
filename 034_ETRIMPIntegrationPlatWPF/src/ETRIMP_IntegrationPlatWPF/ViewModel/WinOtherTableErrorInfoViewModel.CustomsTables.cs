/*
 * Builds the read-only columns of the error-information grid for a given table name, and runs the
 * window-load export step. DataColumnInit clears DeclarationColumns and fills it with header,
 * binding-path and width descriptors picked by table name; a few headers also depend on the
 * declare-system type or on useItemNumberCaptions. It then calls CreateColumns, which empties
 * GridColumnsCollection and adds one DataGridTextColumn per descriptor, so the descriptors must be
 * filled before that call. Exceptions during column setup are logged rather than rethrown.
 * WindowLoadedAsync calls DataExport, hides the progress bar, sets I5w6p7HCpbl to false, and
 * queues a dispatcher callback when an export folder came back.
 */
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ElraDor.Helper;
using WelveLio;
using Microsoft.Win32;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 非申报作业错误信息ViewModel
    /// </summary>
    public partial class WinOtherTableErrorInfoViewModel:ObservableObject
    {
        /// <summary>
        /// 前置处理
        /// </summary>
        /// <param name="tableName"></param>
        void DataColumnInit(string tableName)
        {
            try
            {
                // Clearing first keeps columns from a previously shown table from piling up; an
                // unknown table name reaches the default case and leaves the list empty, so the
                // grid ends up with no columns.
                DeclarationColumns.Clear();
                switch (tableName)
                {
                    case "TRADE":
                    case "PRODHEAD":
                    case "PRODSALE":
                    case "PRODCUSTOMS":
                    case "PRODWORKINGS":
                    case "PRODBILLPARA":
                        // The two branches differ only in header text; both bind Notes with the
                        // same 0.4 star width.
                        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.GoodsAndArticle)
                        {
                            DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "错误信息", Binding = "Notes", Width = new DataGridLength(.4, DataGridLengthUnitType.Star) });
                        }
                        else
                        {
                            DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "错误原因", Binding = "Notes", Width = new DataGridLength(.4, DataGridLengthUnitType.Star) });
                        }
                        // Star widths are relative weights: 0.4, 0.3 and 0.3 sum to 1.0, giving
                        // Notes 40% and each of these two columns 30% of the star space.
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "报关单创建日期", Binding = "SbInputDate", Width = new DataGridLength(.3, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "业务类型", Binding = "BizType", Width = new DataGridLength(.3, DataGridLengthUnitType.Star) });
                        break;
                    case "PRODBARCODE":
                        // Weights here are 0.5, 0.2, 0.3 and 0.2, summing to 1.2, so Notes gets
                        // 0.5/1.2, about 42% of the star space, and the date column about 17%.
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "错误信息", Binding = "Notes", Width = new DataGridLength(.5, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "报关单创建日期", Binding = "SbInputDate", Width = new DataGridLength(.2, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "条形码编号", Binding = "BarCodeNo", Width = new DataGridLength(.3, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "业务类型", Binding = "BizType", Width = new DataGridLength(.2, DataGridLengthUnitType.Star) });
                        break;
                    case "LOGISTICS":
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "单据号", Binding = "DocCode", Width = new DataGridLength(.2, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "单据类型", Binding = "DocType", Width = new DataGridLength(.2, DataGridLengthUnitType.Star) });
                        // This Notes column uses the Auto unit, so it sizes to its content instead
                        // of sharing star space; the other four columns split the rest by weights
                        // 0.2, 0.2, 0.3 and 0.3.
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "错误信息备注", Binding = "Notes", Width = new DataGridLength(.4, DataGridLengthUnitType.Auto) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "报关单创建日期", Binding = "SbInputDate", Width = new DataGridLength(.3, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "业务类型", Binding = "BizType", Width = new DataGridLength(.3, DataGridLengthUnitType.Star) });
                        break;
                    case "PRODEXGOODS":
                    case "PRODIMGOODS":
                        // Both table names share this case label; the inner test only chooses the
                        // Notes header, and the remaining columns are identical.
                        if (tableName == "PRODEXGOODS")
                        {
                            DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "标版错误信息", Binding = "Notes", Width = new DataGridLength(.5, DataGridLengthUnitType.Star) });
                        }
                        else
                        {
                            DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "错误信息描述", Binding = "Notes", Width = new DataGridLength(.5, DataGridLengthUnitType.Star) });
                        }
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "报关单创建日期", Binding = "SbInputDate", Width = new DataGridLength(.3, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "业务类型", Binding = "BizType", Width = new DataGridLength(.3, DataGridLengthUnitType.Star) });
                        break;
                    case "DOCU":
                        // DOCU weights are 0.1, 0.1, 0.2 and 0.4, summing to 0.8, so BizType gets
                        // half the star space and each of the first two columns one eighth.
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "单证错误信息", Binding = "Notes", Width = new DataGridLength(.1, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "单证名称", Binding = "DocuName", Width = new DataGridLength(.1, DataGridLengthUnitType.Star) });
                        // The header text depends on useItemNumberCaptions while the column always binds to
                        // SbInputDate.
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = useItemNumberCaptions ? "单证创建日期" : "报关单创建日期", Binding = "SbInputDate", Width = new DataGridLength(.2, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "业务类型", Binding = "BizType", Width = new DataGridLength(.4, DataGridLengthUnitType.Star) });
                        break;
                    case "PRODLIST":
                        // Same layout as LOGISTICS minus the two document columns: an Auto-sized
                        // Notes column plus two 0.3 star columns that split the remaining width
                        // evenly.
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "错误信息备注", Binding = "Notes", Width = new DataGridLength(.4, DataGridLengthUnitType.Auto) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "报关单创建日期", Binding = "SbInputDate", Width = new DataGridLength(.3, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "业务类型", Binding = "BizType", Width = new DataGridLength(.3, DataGridLengthUnitType.Star) });
                        break;
                    case "DECLHEAD":
                        // DECLHEAD matches PRODLIST except for the shorter date header.
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "错误信息备注", Binding = "Notes", Width = new DataGridLength(.4, DataGridLengthUnitType.Auto) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "创建日期", Binding = "SbInputDate", Width = new DataGridLength(.3, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { Header = "业务类型", Binding = "BizType", Width = new DataGridLength(.3, DataGridLengthUnitType.Star) });
                        break;
                    default:
                        break;
                }
                // CreateColumns reads DeclarationColumns, so it must run after the switch has
                // filled the list.
                CreateColumns();
            }
            catch (Exception ex)
            {
                // Because the exception is only logged, a failure partway through CreateColumns
                // can leave GridColumnsCollection holding only some of the new columns.
                WriteLogInfo(ex, "非申报作业错误信息列初始化!");
            }
        }
        /// <summary>
        /// 把Datagrid的列添加到ObservableCollection中
        /// </summary>
        void CreateColumns()
        {
            // Items are removed from the last index down, so every remaining index stays valid;
            // with a count of 3, indices 2, 1 and 0 are removed in that order.
            if (GridColumnsCollection.Count != 0)
            {
                int i = GridColumnsCollection.Count - 1;
                while (i >= 0)
                {
                    GridColumnsCollection.RemoveAt(i);
                    i--;
                }
            }
            // Columns are added in list order, so the order of the Add calls in DataColumnInit
            // sets the left-to-right order in the grid.
            foreach (DataGridColumnInfoProperty item in DeclarationColumns)
            {
                DataGridColumn column;
                DataGridTextColumn baseColumn = new DataGridTextColumn();
                baseColumn.Header = item.Header;
                // The descriptor's Binding string becomes the property path read from each row
                // item, for example Notes or SbInputDate.
                baseColumn.Binding = new Binding(item.Binding);
                baseColumn.IsReadOnly = true; //禁止修改列
                baseColumn.Width = item.Width;
                column = baseColumn;
                GridColumnsCollection.Add(column);
            }
        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="view"></param>
        void WindowLoadedAsync(Window view)
        {
            // DataExport writes lastExportFolder through its out parameter, and the null test
            // below reads that field.
            bool flag = DataExport(out lastExportFolder);
            // The progress bar is hidden only after DataExport returns.
            ProgressBarVisibility = Visibility.Collapsed;
            I5w6p7HCpbl = false;
            // The dispatcher callback is queued only when DataExport produced a non-null
            // lastExportFolder; the returned flag is not consulted here.
            if (lastExportFolder != null)
            {
                // BeginInvoke queues the delegate on the application dispatcher and returns
                // without waiting; the empty object array supplies no arguments.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                }), new object[0]);
            }
        }
    }
}
