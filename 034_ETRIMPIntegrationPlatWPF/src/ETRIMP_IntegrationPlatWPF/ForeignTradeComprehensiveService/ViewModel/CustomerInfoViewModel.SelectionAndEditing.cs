/*
 * Holds the selection, counting and editing logic of the customer information view model.
 * GetDataSumCount loads five headline counters from one stored query, and GetDataSumCountAdd
 * raises them in memory after a record is added. Row check boxes feed SelectedDC, a dictionary
 * keyed by GetKey. ClearCheckBox resets it, SelectedCustomsCollection syncs it from the grid rows,
 * and the update and delete paths read from it. The add and update dialogs open only on tab index
 * 1 and are set up through their AddUpdCustomerInfoViewModel before ShowDialog.
 */
using DradaZo;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ElraDor.WPFControl;
using Entities;
using Entities.WM.WZFEntities;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using WelveLio;
using MahApps.Metro.Controls;
using ETRIMP_BusinessLogic;
using ETRIMP_ControlLibrary;
using System.ServiceModel;
using System.Xml.Linq;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class CustomerInfoViewModel : ObservableObject
    {
        /// <summary>
        /// 加载各个单位数量
        /// </summary>
        public void GetDataSumCount()
        {
            // The named query is expected to return a single row whose columns hold the five
            // totals.
            DataSet ds = _bizLogic.QueryDatas("User_Get_CustomerSumCount");
            if (ds != null && ds.Tables[0] != null)
            {
                // An empty result zeroes every counter, which gives the same outcome as the
                // missing-result branch below.
                if (ds.Tables[0].Rows.Count <= 0)
                {
                    ShowCustomerSumCount = 0;
                    ShowTmsbaCustomerCount = 0;
                    ShowWtdbCustomerCount = 0;
                    ShowZfdbCustomerCount = 0;
                    ShowYbjCustomerCount = 0;
                    return;
                }
                #region 设置统计数量
                // DBNull.ToString() gives an empty string, so a NULL total becomes 0. Any other
                // text is parsed as an integer; for example, "12" gives 12.
                ShowCustomerSumCount = "".Equals(ds.Tables[0].Rows[0]["企业总数"].ToString()) ? 0 : int.Parse(ds.Tables[0].Rows[0]["企业总数"].ToString());
                ShowTmsbaCustomerCount = "".Equals(ds.Tables[0].Rows[0]["已推送信息报送企业数"].ToString()) ? 0 : int.Parse(ds.Tables[0].Rows[0]["已推送信息报送企业数"].ToString());
                ShowWtdbCustomerCount = "".Equals(ds.Tables[0].Rows[0]["已委托数据报送企业数"].ToString()) ? 0 : int.Parse(ds.Tables[0].Rows[0]["已委托数据报送企业数"].ToString());
                ShowZfdbCustomerCount = "".Equals(ds.Tables[0].Rows[0]["完成项下申报企业数"].ToString()) ? 0 : int.Parse(ds.Tables[0].Rows[0]["完成项下申报企业数"].ToString());
                ShowYbjCustomerCount = "".Equals(ds.Tables[0].Rows[0]["已拥有电商资质企业数"].ToString()) ? 0 : int.Parse(ds.Tables[0].Rows[0]["已拥有电商资质企业数"].ToString());
                #endregion
            }
            else
            {
                ShowCustomerSumCount = 0;
                ShowTmsbaCustomerCount = 0;
                ShowWtdbCustomerCount = 0;
                ShowZfdbCustomerCount = 0;
                ShowYbjCustomerCount = 0;
            }
        }
        /// <summary>
        /// 添加企业数量
        /// </summary>
        /// <param name="info"></param>
        public void GetDataSumCountAdd(khxx_info info)
        {
            if (info != null)
            {
                // Every non-null record adds 1 to the total. Each flag counter rises only where
                // its flag is "1", and the last counter rises only when none of the three flags is
                // "1". Example: tmsba_flag "1" with the other two flags "0" adds 1 to the total
                // and to ShowTmsbaCustomerCount only.
                ShowCustomerSumCount += 1;

                if (info.tmsba_flag == "1")
                {
                    ShowTmsbaCustomerCount += 1;
                }
                if (info.wtdb_flag == "1")
                {
                    ShowWtdbCustomerCount += 1;
                }
                if (info.zfdb_flag == "1")
                {
                    ShowZfdbCustomerCount += 1;
                }
                if (info.tmsba_flag != "1" && info.wtdb_flag != "1" && info.zfdb_flag != "1")
                {
                    ShowYbjCustomerCount += 1;
                }
            }
        }

        /// <summary>
        /// 清除过滤
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        /// <param name="listBoxItemClickWPF"></param>
        public void ItemDateOnRemoveClick(object sender, EventArgs eventArgs, ListBoxItemClickWPF listBoxItemClickWPF)
        {
            try
            {
                // The sender must be a Button. Any other type makes this cast throw, and the catch
                // below then shows an error box.
                Button item = (Button)sender;
                ListBoxItems.Remove(listBoxItemClickWPF);
                // The Tag tells which filter chip was removed. "RemoveState" sets
                // ListBoxStateItemIndex to -1 (nothing selected), and "RemoveStateWork" does the
                // same for ListBoxYwlxItemIndex. Any other tag only removes the chip.
                if (item.Tag != null)
                {
                    if (item.Tag.ToString().Equals("RemoveState"))
                    {
                        ListBoxStateItemIndex = -1;
                    }
                    else if (item.Tag.ToString().Equals("RemoveStateWork"))
                    {
                        ListBoxYwlxItemIndex = -1;
                    }
                }
                // The empty-filter control is hidden once no chips remain. Checked rows are
                // cleared before QueryData reloads the grid, so SelectedDC keeps no rows from the
                // earlier filter.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearCheckBox();
                QueryData();
            }
            catch (Exception ex)
            {
                ETRIMP_MessageBoxWPF.ShowErrorMessage(ex, string.Empty);
            }
        }

        /// <summary>
        /// 清除CheckBox选择项
        /// </summary>
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            // A new dictionary replaces the old one instead of clearing it, so any code still
            // holding the previous instance keeps that instance's entries.
            SelectedDC = new Dictionary<string, khxx_info>();
        }

        /// <summary>
        /// 判断DataGrid中CheckBox是否全部选择
        /// </summary>
        private void CheckIsAllSelected()
        {
            // The flag becomes true only when the grid has rows and none of them is unchecked, and
            // false as soon as one row is unchecked. With an empty grid neither branch runs, and
            // IsAllSelected keeps its previous value.
            if (DeclarationsCollection.Count(a => a.IsSelected == false) == 0 && DeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (DeclarationsCollection.Count(a => a.IsSelected == false) > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// 最上面的全选
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethod(bool bl)
        {
            // Page size int.MaxValue with page 1 fetches every row that matches the current
            // inputs, so select-all covers all result pages and not only the rows on screen.
            var collection = QueryExecuteData(InputCollection(), int.MaxValue, 1, out int allCount);
            // The flags are set on a background task, so this method returns before they are
            // applied.
            Task.Factory.StartNew(() => {

                foreach (khxx_info info in collection)
                {
                    info.IsSelected = bl;
                }
                IsAllSelected = bl;
            });
        }

        /// <summary>
        /// 整理已经选择的客户
        /// </summary>
        public void SelectedCustomsCollection()
        {
            bool flag;
            try
            {
                // SelectedDC is kept in step with the grid rows. A checked row is added, or
                // replaces its entry under GetKey, and an unchecked row is removed;
                // Dictionary.Remove on a missing key simply returns false. Keys of rows that are
                // not in DeclarationsCollection are left untouched.
                if (DeclarationsCollection.Count > 0)
                {
                    foreach (khxx_info info in DeclarationsCollection)
                    {
                        if ((SelectedDC.Keys.Contains(info.GetKey())))
                        {
                            flag = false;
                        }
                        else
                        {
                            flag = true;
                        }
                        if ((info.IsSelected))
                        {
                            if (flag)
                            {
                                SelectedDC.Add(info.GetKey(), info);
                            }
                            else
                            {
                                SelectedDC[info.GetKey()] = info;
                            }
                        }
                        else
                        {
                            SelectedDC.Remove(info.GetKey());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are handed to MessageLog with the method name as the title instead of
                // being shown in a box.
                MessageLog(ex, "SelectedCustomsCollection");
            }
        }

        /// <summary>
        /// 打开新增企业窗口
        /// </summary>
        /// <param name='parentWindow'/>
        /// <returns></returns>
        protected virtual bool? ShowAddView(object parentWindow)
        {
            bool? bl = null;
            // Only tab index 1 has an add dialog. On any other tab nothing opens and null is
            // returned.
            switch (this.TabControlSelectedIndex.ToString())
            {
                case "1":
                    ModifyOrAddCustomerInfo modifyOrAddCustomerInfo = new ModifyOrAddCustomerInfo();
                    // The dialog is put into add mode before Initial runs: the add icon is shown,
                    // there are no sub items, the header height is 0, and the two extra panels are
                    // collapsed.
                    modifyOrAddCustomerInfo.IsAddIcoVisibility = Visibility.Visible;
                    modifyOrAddCustomerInfo.Owner = parentWindow as Window;
                    AddUpdCustomerInfoViewModel vm = (AddUpdCustomerInfoViewModel)modifyOrAddCustomerInfo.DataContext;
                    vm.IsHaveSubItem = false;
                    vm.BaseInfoHeaderHeight = 0;
                    vm.BljdVisibility = Visibility.Collapsed;
                    vm.AddUdpVisibility = Visibility.Collapsed;
                    vm.Initial();
                    // When an area source customer is set, the new record starts with its
                    // areacode. That field must hold a khxx_info, or the cast throws.
                    if (_areaSourceCustomer != null)
                    {
                        vm.DataEntity.areacode = ((khxx_info)_areaSourceCustomer).areacode;
                    }
                    vm.ThisWin = modifyOrAddCustomerInfo;
                    vm.IsSubmitSync = false;
                    // ShowDialog blocks until the dialog closes, and its result is returned to the
                    // caller.
                    bl = modifyOrAddCustomerInfo.ShowDialog();
                    break;
            }
            return bl;
        }

        /// <summary>
        /// 双击打开
        /// </summary>
        /// <param name="parentWindow"></param>
        protected virtual void DoubleClickOpenChildForm(object parentWindow)
        {
            // A double-click always opens the record in view mode, because isView is passed as
            // true.
            OpenUpdateForm(parentWindow, true);
        }

        /// <summary>
        /// 打开修改企业窗口
        /// </summary>
        /// <param name='parentWindow'/>
        protected void OpenUpdateForm(object parentWindow, bool isView)
        {
            // A dialog opens when there is either a focused row or at least one checked row. With
            // neither, a warning asks the user to select something.
            if (SelectItem == null)
            {
                if (SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择您要查看的信息！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                }
                else
                {
                    ShowUpdateView(parentWindow, isView);
                }
            }
            else
            {
                ShowUpdateView(parentWindow, isView);
            }
        }

        /// <summary>
        /// 打开修改企业窗口
        /// </summary>
        /// <param name='parentWindow'/>
        /// <returns></returns>
        protected bool? ShowUpdateView(object parentWindow, bool isView)
        {
            ParentClass selectObj = null;
            // Checked rows take precedence: the first entry in SelectedDC is opened even when
            // another row has focus. SelectItem is used only when nothing is checked.
            if (SelectedDC.Count > 0)
            {
                selectObj = SelectedDC.First().Value;
            }
            else
            {
                selectObj = SelectItem;
            }
            bool? bl = null;
            switch (this.TabControlSelectedIndex.ToString())
            {
                case "1":
                    ModifyOrAddCustomerInfo modifyOrAddCustomerInfo = new ModifyOrAddCustomerInfo();
                    modifyOrAddCustomerInfo.IsAddIcoVisibility = Visibility.Collapsed;
                    modifyOrAddCustomerInfo.IsMotifyIcoVisibility = Visibility.Visible;
                    modifyOrAddCustomerInfo.WinState = WinModificationState.Modification;
                    modifyOrAddCustomerInfo.Owner = parentWindow as Window;
                    AddUpdCustomerInfoViewModel vm = (AddUpdCustomerInfoViewModel)modifyOrAddCustomerInfo.DataContext;
                    vm.IsTopEnabled = false;
                    vm.IsView = isView;
                    vm.AddUdpVisibility = Visibility.Visible;
                    // The record is identified by its khxx_ID, and KeyValue and IsView are set
                    // before Initial runs. The chosen object must be a khxx_info for this cast to
                    // succeed.
                    vm.KeyValue = ((khxx_info)selectObj).khxx_ID;
                    vm.IsSubmitSync = false;
                    vm.Initial();
                    vm.ThisWin = modifyOrAddCustomerInfo;
                    bl = modifyOrAddCustomerInfo.ShowDialog();
                    break;
            }
            return bl;
        }

        /// <summary>
        /// 删除企业信息
        /// </summary>
        protected void DeleteData()
        {
            List<string> commands = new List<string>();
            StringBuilder sb = new StringBuilder();
            // Single quotes in each key are doubled and a comma is appended after it. Example: the
            // keys A1 and B'2 give A1,B''2, after the trailing comma is cut.
            foreach (KeyValuePair<string, khxx_info> item in SelectedDC)
            {
                sb.Append(item.Key.Replace("'", "''") + ",");
            }
            // Cutting the last character relies on SelectedDC holding at least one entry.
            sb.Remove(sb.Length - 1, 1);
            #region "更改"
            // This produces exec Data_Delete_CustomerInfo <khxx_ID of the first entry>,'A1,B''2'.
            // The first entry's id is passed unquoted as the first argument, and the joined key
            // list is passed as one quoted string, in a one-command batch.
            commands.Add("exec Data_Delete_CustomerInfo " + SelectedDC.FirstOrDefault().Value.khxx_ID + ",'" + sb.ToString() + "'");
            _bizLogic.UserDefineExecute(commands);
            #endregion
        }
    }
}
