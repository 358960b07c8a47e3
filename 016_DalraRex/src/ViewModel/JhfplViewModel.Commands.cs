/*
 * Drives the selection and command wiring of a two-tab grid screen. SelectTag holds the name of an
 * FplType member and picks the active tab: FPLBA works on DeclarationsCollection with
 * IsAllSelected, and FPLBG works on RealAllocationFeedBackCollection with IsAllbgSelected. Command
 * properties hand UI actions to handler methods of the partial class. The checkbox helpers (clear,
 * recompute select-all, record selected rows) all read SelectTag and share the selectedRows
 * dictionary, which is keyed by each row's primary key. So SelectTag must be set, and not null,
 * before any of them runs.
 */
using ElraDor.Interactivity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Microsoft.Win32;
using MahApps.Metro.Controls.Dialogs;
using ElraDor.Helper;
using TalviFen;
using MahApps.Metro.Controls;
using System.Windows.Input;
using Entities;
using Newtonsoft.Json.Linq;
using System.Dynamic;
using Microsoft.Reporting.WinForms;
using System.Windows.Forms;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// “进出境货物核放单号(保税核注清单单证类别五)”   统计以及分摊的ViewModel
    /// </summary>
    public partial class JhfplViewModel : ObservableObject
    {
        #region 添加属性
        /// <summary>
        /// 核注清单所用汇总
        /// </summary>
        public ObservableCollection<ParentClass> RealAllocationFeedBackCollection
        {
            get { return _realAllocationFeedBackCollection; }
            set
            {
                // Raises the notification on every set, even when the same collection is assigned
                // again, so bound grids always rebind.
                _realAllocationFeedBackCollection = value;
                RaisePropertyChanged("RealAllocationFeedBackCollection");
            }
        }

        /// <summary>
        /// 报关单是否全选
        /// </summary>
        public bool IsAllbgSelected
        {
            get
            {
                return this.CTIYMI74Ea;
            }

            set
            {
                this.CTIYMI74Ea = value;
                this.RaisePropertyChanged("IsAllbgSelected");
            }
        }

        /// <summary>
        /// 选中的货物申报的数据
        /// </summary>
        public ParentClass SelectItemFeedBack
        {
            get
            {
                return this._selectItemFeedBack;
            }

            set
            {
                this._selectItemFeedBack = value;
                this.RaisePropertyChanged("SelectItemFeedBack");
            }
        }

        /// <summary>
        /// 记录选择是分摊还是报关单
        /// </summary>
        public object SelectTag
        {
            get
            {
                return this._selectTag;
            }

            set
            {
                this._selectTag = value;
                this.RaisePropertyChanged("SelectTag");
            }
        }

        #endregion

        #region Command
        /// <summary>
        /// “货物申报”和“报关单”单击时running的方法
        /// </summary>
        public RelayCommand IsBottomTab2ClickCommand
        {
            // Each read of a command property builds a new RelayCommand, so bindings get a fresh
            // instance rather than one cached per view model.
            get { return new RelayCommand(ClearDGFPLDataFuncs); }
        }

        /// <summary>
        /// 货物分摊是否全选
        /// </summary>
        public RelayCommand CheckAllbg
        {
            get { return new RelayCommand(ChooseCbFPLDataFuncs); }
        }

        /// <summary>
        /// 新增按钮事件
        /// </summary>
        public ICommand BtnAddCommand
        {
            get { return new RelayCommand(AddProcessingImportedMaterials); }
        }

        /// <summary>
        ///  修改按钮事件
        /// </summary>
        public ICommand BtnModifyCommand
        {
            get
            {
                // The generic command receives the window passed as the binding's CommandParameter
                // and forwards it to the handler.
                return new RelayCommand<MetroWindow>(ModifyImportedMaterials);
            }
        }

        /// <summary>
        /// 删除按钮事件
        /// </summary>
        public ICommand BtnDeleteCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>(ClearJHFP);
            }
        }

        /// <summary>
        /// 双击明细类别判断事件
        /// </summary>
        public ICommand DataGridSBDoubleClickCommand
        {
            get
            {
                // Receives an ExCommandParameter, which lets the double-click handler inspect the
                // event that fired on the grid.
                return new RelayCommand<ExCommandParameter>(GetMouseClick);
            }
        }

        /// <summary>
        /// 打印按钮事件
        /// </summary>
        public ICommand BtnPrintCommand
        {
            get
            {
                return new RelayCommand(Print);
            }
        }

        /// <summary>
        /// 读取缓存（报关单）
        /// </summary>
        public ICommand BtnFKReadInCommand
        {
            get { return new RelayCommand<Window>(ReadIn); }
        }

        /// <summary>
        /// 分摊按钮事件
        /// </summary>
        public ICommand BtnGenerateCommand
        {
            get
            {
                return new RelayCommand(CreateDecalreREbyREBg);
            }
        }

        /// <summary>
        /// 撤销分摊按钮事件
        /// </summary>
        public ICommand RevokedCommand
        {
            get
            {
                return new RelayCommand<Window>(CreateRevocationREbyREBg);
            }
        }

        /// <summary>
        /// 导入按钮事件
        /// </summary>
        public ICommand BtnImportCommand
        {
            get
            {
                return new RelayCommand(ReplenishInformation);
            }
        }

        /// <summary>
        /// 导出按钮事件
        /// </summary>
        public ICommand BtnExportCommand
        {
            get
            {
                return new RelayCommand(FPLDaoChuFunc);
            }
        }

        /// <summary>
        /// 下载模板按钮
        /// </summary>
        public ICommand BtnDownloadTemplateCommand
        {
            get
            {
                return new RelayCommand(FPLDaoBanFunc);
            }
        }

        /// <summary>
        /// Refresh按钮事件
        /// </summary>
        public RelayCommand BtnRefreshCommand
        {
            get
            {
                return new RelayCommand(ResetEvent);
            }
        }

        #endregion

        #region method
        /// <summary>
        /// 对显示的Datagrid添加列
        /// </summary>
        private void ImportedMaterialsColumnsConfigInfo(string c)
        {
            if (c == "")
            {
                // Counts down and stops at index 1, so the first column (index 0) survives the
                // rebuild. With five columns, indices 4, 3, 2 and 1 are removed and only column 0
                // stays.
                for (int num2 = GridColumnsCollection.Count - 1; num2 > 0; num2--)
                {
                    GridColumnsCollection.RemoveAt(num2);
                }
                // Each DeclarationColumns entry becomes one column: its Key is the binding path
                // and its Value is the header text. The columns are appended after the kept first
                // column, in the dictionary's enumeration order.
                foreach (var current in DeclarationColumns)
                {
                    DataGridTextColumn item2 = new DataGridTextColumn();
                    item2.Header = current.Value;
                    item2.Binding = new System.Windows.Data.Binding(current.Key);
                    // Generated columns are display-only, so edits cannot reach the bound rows
                    // through these cells.
                    item2.IsReadOnly = true;
                    DataGridColumn column = item2;
                    if (column.Header.ToString() == "" || column.Header.ToString() == "")
                    {
                        item2.Binding.StringFormat = "";
                    }
                    GridColumnsCollection.Add(column);
                }
            }
            else if (c == "")
            {
                // Same rebuild as above, applied to GridColumnsCollection2, again keeping its
                // first column.
                for (int num3 = GridColumnsCollection2.Count - 1; num3 > 0; num3--)
                {
                    GridColumnsCollection2.RemoveAt(num3);
                }
                foreach (var item in DeclarationColumns)
                {
                    DataGridTextColumn item3 = new DataGridTextColumn();
                    item3.Header = item.Value;
                    item3.Binding = new System.Windows.Data.Binding(item.Key);
                    item3.IsReadOnly = true;
                    DataGridColumn column = item3;
                    if (column.Header.ToString() == "" || column.Header.ToString() == "")
                    {
                        item3.Binding.StringFormat = "";
                    }
                    GridColumnsCollection2.Add(column);
                }
            }
        }

        /// <summary>
        /// “货物分摊”清空checkbox状态
        /// </summary>
        public void ClearCheckBox()
        {
            // SelectTag is compared with the enum member's name as a string, so it must hold that
            // string and not the boxed enum value. Any other value falls to the else branch and
            // clears IsAllbgSelected.
            if (SelectTag.Equals(FplType.FPLBA.ToString()))
            {
                IsAllSelected = false;
            }
            else
            {
                IsAllbgSelected = false;
            }
            // Replaces the dictionary instead of clearing it. Code still holding the old instance
            // keeps the old selections.
            selectedRows = new Dictionary<string, ParentClass> { };
        }

        /// <summary>
        /// “货物分摊”和“报关单”故意检测checkbox是否全选
        /// </summary>
        private void IsAllSelect()
        {
            if (SelectTag.Equals(FplType.FPLBA.ToString()))
            {
                // Two rows, both selected: zero unselected and count 2 gives true. One of three
                // unselected gives false. With an empty collection neither branch runs, so the
                // flag keeps its previous value.
                if (DeclarationsCollection.Count(p => !p.Selected) == 0 && DeclarationsCollection.Count > 0)
                {
                    IsAllSelected = true;
                }
                else if (DeclarationsCollection.Count(p => !p.Selected) > 0)
                {
                    IsAllSelected = false;
                }
            }
            else if (SelectTag.Equals(FplType.FPLBG.ToString()))
            {
                // Same rule for the declaration tab. An empty RealAllocationFeedBackCollection
                // leaves IsAllbgSelected unchanged.
                if (RealAllocationFeedBackCollection.Count(p => !p.Selected) == 0 && RealAllocationFeedBackCollection.Count > 0)
                {
                    IsAllbgSelected = true;
                }
                else if (RealAllocationFeedBackCollection.Count(p => !p.Selected) > 0)
                {
                    IsAllbgSelected = false;
                }
            }
        }

        /// <summary>
        /// 报关单数据源更新
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(DataGridDeclarationSourceUpdated);
            }
        }

        /// <summary>
        /// 分摊数据源更新
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated2
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(CheckEvent);
            }
        }

        /// <summary>
        /// 记录被选中的报关单或分摊数据
        /// </summary>
        public void SelectedCustomsCollection()
        {
            try
            {
                // Only the collection of the active tab is synced. When that collection is empty,
                // the else-if finds a mismatched tag or an empty list and nothing changes.
                if (DeclarationsCollection.Count > 0 && SelectTag.Equals(FplType.FPLBA.ToString()))
                {
                    foreach (ParentClass item in DeclarationsCollection)
                    {
                        // Primary keys are cast to string. A non-string key throws, and the empty
                        // catch below ends the pass silently, keeping whatever rows were already
                        // applied.
                        bool exists = selectedRows.Keys.Contains((string)item.GetPrimaryKeyValue());
                        if (exists)
                        {
                            if (item.Selected)
                            {
                                // An already-recorded row that is still selected gets its entry
                                // overwritten with the current object, so the dictionary holds the
                                // latest instance.
                                selectedRows[(string)item.GetPrimaryKeyValue()] = item;
                            }
                            else
                            {
                                selectedRows.Remove((string)item.GetPrimaryKeyValue());
                            }
                        }
                        else if (item.Selected)
                        {
                            // A new key is added only when the row is selected. Rows that are not
                            // in the current collection are never touched, so selections from
                            // earlier loads stay in selectedRows.
                            selectedRows.Add((string)item.GetPrimaryKeyValue(), item);
                        }
                    }
                }
                else if (RealAllocationFeedBackCollection.Count > 0 && SelectTag.Equals(FplType.FPLBG.ToString()))
                {
                    foreach (ParentClass item in RealAllocationFeedBackCollection)
                    {
                        bool exists = selectedRows.Keys.Contains((string)item.GetPrimaryKeyValue());
                        if (exists)
                        {
                            if (item.Selected)
                            {
                                selectedRows[(string)item.GetPrimaryKeyValue()] = item;
                            }
                            else
                            {
                                selectedRows.Remove((string)item.GetPrimaryKeyValue());
                            }
                        }
                        else if (item.Selected)
                        {
                            selectedRows.Add((string)item.GetPrimaryKeyValue(), item);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 货物申报的[修改]中显示单acess内的Datagrid数据
        /// </summary>
        private bool ReadFK()
        {
            // Stores the result in the field before testing it, so the field is overwritten even
            // when the call yields null.
            rftYsVIbCL = z0cY2cJeFL.GetEntityProperty();
            if (rftYsVIbCL == null)
            {
                // A false return tells the caller that nothing was loaded for the modify view.
                return false;
            }
            return true;
        }
        #endregion
    }
}
