/*
 * Drives a selection grid of ParentClass rows: each row's IsSelect flag is copied into SelectedDC,
 * keyed by the row's DcKeyValue as a string, and SelectedDC then decides which row the edit,
 * delete and export actions work on. When SelectedDC is empty, SelectItem is used instead. The
 * edit window is chosen from the SelectTag text, and once an edited entity comes back,
 * RefreshCollection puts it into DeclarationsCollection, SelectedDC and SelectItem. Call
 * SelectedCustomsCollection before reading SelectedDC, because ticking a box only changes the
 * row's flag.
 */
using System.Linq;

namespace LannoRel.ViewModel
{
    using Entities;
    using ElraDor.ResourceDic.Windows;
    using ElraDor.WPFWindow;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Data;
    using System.Windows.Controls;
    using System.Threading.Tasks;
    using Entities.WM.RiskControlEntities;
    using SeldaLix;
    using ElraDor.Helper;
    using ETRIMP_Common;
    using System.Collections.ObjectModel;
    using System.Text;
    using CylaVio;
    using MahApps.Metro.Controls;
    using ElraDor.Interactivity;

    public partial class InvoiceNotificationGhsViewModel : ObservableObject
    {
        /// <summary>
        /// Sets every row's IsSelect to bl on a task started with Task.Factory.StartNew. The task
        /// is not awaited, so the flags may still be changing after this method returns.
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            Task.Factory.StartNew(() =>
            {
                foreach (ParentClass item in this.DeclarationsCollection)
                {
                    item.IsSelect = bl;
                }
            });
        }

        /// <summary>
        /// Makes SelectedDC match the IsSelect flags. A key that is present and selected is
        /// replaced with the current row, a key that is present but unselected is removed, and an
        /// absent key that is selected is added. Keys not found in DeclarationsCollection are left
        /// alone.
        /// </summary>
        public void SelectedCustomsCollection()
        {
            Boolean bl;
            try
            {
                if (DeclarationsCollection.Count > 0)
                {
                    foreach (var item in DeclarationsCollection)
                    {
                        bl = false;
                        // If two selected rows share one DcKeyValue, the first one adds the key
                        // and the second finds it here and replaces the value, so Add never sees a
                        // duplicate key.
                        if (SelectedDC.Keys.Contains((String)item.DcKeyValue) == true)
                        {
                            bl = true;
                        }
                        if (bl == true)
                        {
                            if (item.IsSelect == true)
                                SelectedDC[(String)item.DcKeyValue] = item;
                            else
                                SelectedDC.Remove((string)item.DcKeyValue);
                        }
                        else if (item.IsSelect == true)
                        {
                            SelectedDC.Add((String)item.DcKeyValue, item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example a DcKeyValue that is not a string, is reported in a
                // message box. Entries already updated before the failure stay updated.
                ex.ShowExceptionMessageBox("");
                return;
            }
        }

        /// <summary>
        /// Each read of the property builds a new command. Running it pushes the current
        /// IsAllSelected value to every row.
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(p =>
                {
                    IfAllSelectMethod(this.IsAllSelected);
                });
            }
        }

        //双击用于打开表头
        protected void DoubleClickOpenChildForm(Object parentWindow)
        {
            // æ‰“开指定的修改窗体
            OpenUpdateForm(parentWindow, true);
        }

        //打开修改窗体的时候
        protected void OpenUpdateForm(Object parentWindow, Boolean isView)
        {
            // Only when there is neither a current row nor a ticked row does the user get the
            // missing-selection tip. If AsEntity is null, nothing happens at all.
            if ((SelectItem == null) && (SelectedDC.Count == 0))
            {
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "缺少选择的行!", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            }
            else if (AsEntity != null)
            {
                ShowUpdateView(parentWindow, isView);
            }
        }

        //显示修改窗体
        protected Boolean? ShowUpdateView(Object parentWindow, Boolean isView)
        {
            ParentClass item = null;

            // The first ticked entry wins over SelectItem. With several ticked rows, only the
            // first one in SelectedDC's enumeration order is edited.
            if (SelectedDC.Count > 0)
            {
                var dic = SelectedDC.First();
                item = dic.Value;
            }
            else
            {
                item = SelectItem;
            }
            // The tag text picks the window and the entity cast. A row whose type does not match
            // its case (ghs, kp_tzd or kp_hzd) throws InvalidCastException. An unmatched tag opens
            // no window.
            switch (SelectTag.ToString())
            {
                case "供货商修改":
                    {
                        var win = new WPF_ModifyOrAddSupplier();
                        win.IsAddIcoVisibility = Visibility.Collapsed;
                        win.IsMotifyIcoVisibility = Visibility.Visible;
                        win.WinState = WinModificationState.Modify;
                        win.Owner = parentWindow as Window;

                        //当修改对象有一个的时候
                        var vm = ((ModifyOrAddSupplierViewModel)win.DataContext);
                        // The supplier view model gets only the key, and it is set before Initial
                        // runs.
                        vm.KeyValue = ((ghs)item).ghs_id;
                        vm.Initial();
                        vm.IsView = isView;
                        vm.ThisWin = win;
                        win.ShowDialog();
                        return true;
                    }
                case "发票通知_发票通知函":
                    {
                        var win = new WPF_ModifyOrAddInvoiceNotificationInfo();
                        win.IsAddIcoVisibility = Visibility.Collapsed;
                        win.IsMotifyIcoVisibility = Visibility.Visible;
                        win.WinState = WinModificationState.ModifyInfo;
                        win.Owner = parentWindow as Window;

                        //当修改对象有一个的时候
                        var vm = ((ModifyOrAddInvoiceNotificationInfoVM)win.DataContext);
                        vm.IsHaveSubItem = false;
                        // The notification letter is passed as the entity itself, not looked up by
                        // key.
                        vm.DataEntity = (kp_tzd)item;
                        vm.IsKptzscx = true;
                        vm.Initial();
                        vm.ThisWin = win;
                        win.ShowDialog();
                        return true;
                    }
                case "发票通知_发票通知单":
                    {
                        var win = new WPF_ModifyOrAddInvoiceNotificationInfo();
                        win.IsAddIcoVisibility = Visibility.Collapsed;
                        win.IsMotifyIcoVisibility = Visibility.Visible;
                        win.WinState = WinModificationState.ModifyInfo;
                        win.Owner = parentWindow as Window;
                        //当修改对象有一个的时候
                        var vm = ((ModifyOrAddInvoiceNotificationInfoVM)win.DataContext);
                        vm.IsHaveSubItem = false;
                        // The notice is looked up from the summary row's kp_tzd_id, matched
                        // against kp_tzd_id. Only the first match is used. If there is no match,
                        // DataEntity is not set before Initial runs.
                        var vec = _bizDataLogic.QueryData<kp_tzd>("", $@" kp_tzd_id = {((kp_hzd)item).kp_tzd_id} ");
                        if ((vec != null) && (vec.Count > 0))
                        {
                            vm.DataEntity = vec[0];
                        }
                        vm.Initial();
                        vm.ThisWin = win;
                        win.ShowDialog();
                        return true;
                    }
            }
            // The result is true whether or not a window was shown.
            return true;
        }

        //删除数据
        protected void DeleteData()
        {
            StringBuilder sb = null;
            sb = new StringBuilder();
            // SelectedDC must hold at least one entry. Otherwise item.Value is null and the
            // GetKeyID call on the next line throws.
            var item = this.SelectedDC.FirstOrDefault();
            var entityCode = $"{this.AsEntity.GetType()}";
            // EntityCode is AsEntity's full type name, and EntityType_ID is taken only from the
            // first selected entry.
            sb.Append($"  EntityCode ='{entityCode}' and EntityType_ID ={item.Value.GetKeyID()} and  operation_type = 2 ");
            foreach (KeyValuePair<string, ParentClass> pair in this.SelectedDC)
            {
                // Each selected key adds an exclusion. With keys "5" and "7" the text ends " and
                // kp_tzd_id  <>5  and kp_tzd_id  <>7 ".
                sb.Append($" and kp_tzd_id  <>{pair.Key} ");
            }
            // Removes the final trailing space, and the next line appends one back, so the clause
            // still ends in a single space.
            sb.Remove(sb.Length - 1, 1);
            sb.Append(" ");
            this._bizDataLogic.DeleteCommonData(sb.ToString());
        }

        // å£°æ˜Žé€šç”¨å¯¼å‡ºçš„实现
        protected void CommonExport(Object thisWindow)
        {
            WPF_Export wpfDataExport;
            DataTable dt;
            // Refreshes SelectedDC from the row flags first, so the export uses the rows ticked at
            // this moment.
            SelectedCustomsCollection();
            wpfDataExport = new WPF_Export();
            wpfDataExport.Owner = thisWindow as Window;
            dt = new DataTable();
            // Builds one string column per grid column, named by the key and captioned by the
            // value. The from_mark, Declaration_Caption and col_0 columns are skipped.
            foreach (var item in this.DeclarationColumns)
            {
                if ((String)item.Key == "from_mark")
                {
                    continue;
                }
                else if ((String)item.Key == "Declaration_Caption")
                {
                    continue;
                }
                else if ((String)item.Key == "col_0")
                {
                    continue;
                }
                dt.Columns.Add(new DataColumn((String)item.Key, typeof(String))
                {
                    Caption = ((String)item.Value)
                });
            }
            // Only the supplier tag fills the export view model with the selected rows, the column
            // table and the entity attributes. The title is the selected-row count, for example
            // "3". For any other tag the dialog opens without this data.
            if (SelectTag.ToString() == "供货商修改")
            {
                (wpfDataExport.DataContext as ExportViewModel).TheCurrentEntityType = TheCurrentEntityType.供货商信息;
                (wpfDataExport.DataContext as ExportViewModel).GhsCollection = new ObservableCollection<ParentClass>(this.SelectedDC.Values.ToList());
                (wpfDataExport.DataContext as ExportViewModel).Title = string.Format("{0}", this.SelectedDC.Count);
                (wpfDataExport.DataContext as ExportViewModel).exportDataTable = dt;
                (wpfDataExport.DataContext as ExportViewModel).CurrentWindow = wpfDataExport;
                (wpfDataExport.DataContext as ExportViewModel).EntityXml = this.EntityAttribute;
            }
            wpfDataExport.ShowDialog();
        }

        // å£°æ˜Žæ–°å¢žå¯è§åˆ—çš„功能
        protected void AddVisibleColumn(DataTable dt, string keyName, string caption = default)
        {
            // The parameter defaults to null, so an omitted caption is read from the key's
            // displayname attribute. An empty string passed in is kept as the caption.
            if (caption == null)
            {
                caption = this.EntityAttribute[keyName][@"displayname"];
            }
            dt.Columns.Add(new DataColumn(keyName, typeof(string))
            {
                Caption = caption
            });
        }

        protected void DataExport(WPF_Export wpfDataExport, DataTable selectTable)
        {
        }

        // å£°æ˜Žåˆ·æ–°é›†åˆçš„操作
        public void RefreshCollection(ParentClass dataEntity, string keyValue)
        {
            ParentClass item;
            Boolean bl;
            String sel;
            int i;
            // The entity's XML attributes are cleared before it is stored anywhere in the grid.
            dataEntity.ClearXmlEntityAttribute();
            // An empty or null key means a new record. The object returned by GetCopyObject, not
            // dataEntity itself, is appended and made current, NMax goes up by one, and select-all
            // is switched off.
            if (String.IsNullOrEmpty(keyValue))
            {
                item = ETRIMP_Common.CommonFunctions.GetCopyObject(dataEntity);
                DeclarationsCollection.Add(item);
                SelectItem = item;
                NMax += 1;
                IsAllSelected = false;
                return;
            }
            bl = false;
            // Finds the row that was edited, using the same priority as ShowUpdateView. bl records
            // whether SelectItem is that row and must follow it to the new entity.
            if (SelectedDC.Any())
            {
                item = SelectedDC.Values.First();
                if (SelectItem == item)
                {
                    bl = true;
                }
            }
            else
            {
                bl = true;
                item = SelectItem;
            }
            // If nothing is selected and there is no current row, the grid is left as it is.
            if (item == null)
            {
                return;
            }
            sel = (string)item.DcKeyValue;
            // Every row whose key equals the edited row's key is replaced, not only the first one.
            for (i = 0; i < DeclarationsCollection.Count; i++)
            {
                if ((string)DeclarationsCollection[i].DcKeyValue == sel)
                {
                    DeclarationsCollection[i] = dataEntity;
                }
            }
            // SelectedDC is updated by the keyValue argument rather than by the edited row's key.
            // For example, after key "12" is edited, SelectedDC["12"] becomes dataEntity and stays
            // ticked.
            if (SelectedDC.ContainsKey(keyValue))
            {
                SelectedDC[keyValue] = dataEntity;
                dataEntity.IsSelect = true;
            }
            // The current row moves to the new entity only if it was the edited row. This keeps
            // the grid's highlighted row on the same record.
            if (bl == true)
            {
                SelectItem = dataEntity;
            }
        }
    }
}
