/*
 * Loads, selects, opens, deletes and exports the records of a list screen, keeping the loaded page
 * in DeclarationsCollection, the cross-page selection in SelectedDC keyed by primary key, and the
 * focused row in SelectItem. QueryData and SelectAllData run blocking queries and push UI-bound
 * changes (WaitImg, the collection, SelectItem, NMax) through the application dispatcher. Add,
 * Update and Browse set SaveStatus before calling ShowEditWindow, which reads it to decide whether
 * the record limit applies. Every popup message reuses the shared _exampleWindowModel, refreshed
 * by GlobalCommand.GetWindowModel before each use. Delete ends by calling QueryData so the grid,
 * totals and limit tooltip reflect the removed rows.
 */
using DetailEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using WelveLio;
using DradaZo;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using Entities;
using WIN = System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// 查询
        /// </summary>
        public void QueryData()
        {
            // The filter is built outside the try block, so an exception from InputCollection is
            // not caught or logged here and WaitImg is never set.
            string wheres = InputCollection();
            try
            {
                // Wait blocks until the dispatcher has applied WaitImg = true, and the 80 ms pause
                // follows before the query starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();

                Thread.Sleep(80);
                int TotalCount = 0;
                ObservableCollection<ParentClass> waitCollection = new ObservableCollection<ParentClass>();

                // QueryExecuteData returns only one page, PageSize rows at PageCurrent, and
                // reports the full number of matching rows through TotalCount.
                waitCollection = this.QueryExecuteData(wheres, PageSize, PageCurrent, out TotalCount);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The bound collection is only touched on the UI thread; the first row becomes
                    // SelectItem, and NMax receives the total count that SelectAllData later uses
                    // as a page size.
                    DataGridQuickUpdate.CopyCollection<ParentClass>(DeclarationsCollection, waitCollection);
                    if (DeclarationsCollection.Count > 0)
                    {
                        SelectItem = DeclarationsCollection.First();
                    }
                    NMax = TotalCount;
                }));

                // Rows whose key is in SelectedDC are marked again so a selection made on another
                // page or by select-all survives paging; if select-all stored 120 keys and this
                // page shows 20 of them, those 20 come back with Selected = true.
                List<ParentClass> declarationList = DeclarationsCollection.ToList();
                if (SelectedDC.Count > 0)
                {
                    foreach (ParentClass dBT in declarationList)
                    {
                        if (SelectedDC.Keys.Contains(dBT.GetPrimaryKeyValue()))
                        {
                            dBT.Selected = true;
                        }
                    }
                }
                // With any access rule other than 不限, a count of 5 or more from Sel_TabCount sets
                // the Only_Manager_Create tooltip, and a lower count clears it.
                if (GlobalSystemParam.CurrentAccessRulesType != CommonEnum.XTAccessRulesNumber.不限)
                {
                    int rulesCount = _bizLogic.Sel_TabCount("ID", "");
                    if (rulesCount >= 5)
                    {
                        RulesToolTipText = Prompting.Only_Manager_Create;
                    }
                    else
                    {
                        RulesToolTipText = null;

                    }
                }
                // These run after the collection has been replaced, so they work on the newly
                // loaded rows.
                GetDataSumCount();
                ModifyViewData();
                EMSClickNuber();
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));

            }
            catch (Exception ex)
            {
                // The busy flag is cleared on failure as well, so the indicator does not stay on
                // after a logged error.
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                ex.WriteExceptionLog(LanguageResources.Prompting.SearchItemsError);
            }
        }

        /// <summary>
        /// 全选/取消全选
        /// </summary>
        private void SelectAllData(string wheres, bool isChecked)
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();

                Thread.Sleep(80);
                // Rows on the visible page change their check state at once, before the full query
                // below runs.
                List<ParentClass> declarationList = DeclarationsCollection.ToList();
                declarationList.ForEach(p => p.Selected = isChecked);
                ObservableCollection<ParentClass> waitCollection = new ObservableCollection<ParentClass>();
                if (isChecked)
                {
                    int TotalCount;
                    // Asking for page 1 with a page size of NMax returns every matching row in one
                    // call (NMax 120 gives one page of 120), and SelectedDC is rebuilt from those
                    // rows; this depends on NMax from the last QueryData.
                    waitCollection = this.QueryExecuteData(wheres, NMax, 1, out TotalCount);
                    SelectedDC.Clear();
                    foreach (ParentClass dBT in waitCollection)
                    {
                        SelectedDC.Add(dBT.GetPrimaryKeyValue(), dBT);
                    }
                }
                else
                {
                    // Unchecking drops every stored key, including keys of rows on other pages.
                    SelectedDC.Clear();
                }
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                ex.WriteExceptionLog(string.Empty);
            }
        }

        /// <summary>
        /// 数据编辑显示
        /// </summary>
        private void ShowViewDetail()
        {
            // With nothing selected there is nothing to show, so the method returns without
            // opening a window.
            if (SelectItem == null) return;

            // The message model is fetched before the try so the catch can show it if creating or
            // loading the form throws.
            GlobalCommand.GetWindowModel(ref _exampleWindowModel);
            try
            {
                
                S_GCustomsDeclareDBTView form = ETRIMPServiceLocator.Current.GetInstance<S_GCustomsDeclareDBTView>();
                // ViewCloseCommand runs after the dialog closes whatever way it was closed, unlike
                // ShowEditWindow, which checks for a save.
                form.LoadFormValue(SelectItem);

                form.ShowDialog();
                ViewCloseCommand();
            }
            catch
            {
                FormHelper.ShowWindow(_exampleWindowModel, true);
                return;
            }
        }

        /// <summary>
        /// 显示增加一条窗体
        /// </summary>
        private void ShowEditWindow(object pointer)
        {
            // Only the Add mode is capped: at 5 or more records from Sel_TabCount the
            // Only_Manager_Create message is shown and no form opens, while Modify and Browse skip
            // the check.
            if (SaveStatus == CommonEnum.AddOrModify.Add)
            {
                int rulesCount = _bizLogic.Sel_TabCount("ID", "");
                if (rulesCount >= 5)
                {
                    GlobalCommand.GetWindowModel(ref _exampleWindowModel);
                    _exampleWindowModel.eMessage = Prompting.Only_Manager_Create;
                    FormHelper.ShowWindow(_exampleWindowModel, true);
                    return;
                }
            }

            // ViewCloseCommand runs only when the form reports that it closed after a save.
            S_GCustomsDeclareDBTView form = ETRIMPServiceLocator.Current.GetInstance<S_GCustomsDeclareDBTView>();
            form.ShowDialog();
            if (CommonEnum.OperatingStatus.Save == form.IsWindowClose)
            {
                ViewCloseCommand();
            }
        }
        /// <summary>
        /// 删除表头
        /// </summary>
        private void Delete(object obj)
        {
            // obj is expected to be the list of selected grid items; a null or empty list brings
            // up the select-an-item prompt instead.
            IList items = (IList)obj;
            if (items == null || items.Count == 0)
            {
                GlobalCommand.GetWindowModel(ref _exampleWindowModel);
                _exampleWindowModel.eMessage = LanguageResources.Prompting.Please_select_the_data_item;
                FormHelper.ShowWindow(_exampleWindowModel, true);
                return;
            }

            IList<string> mainIds = new List<string>();
            foreach (var item in items)
            {
                // All IDs are collected first, and a single item whose KWStatus is not 未保存 stops
                // the whole delete while ExistKWStatus is set, before anything has been deleted or
                // confirmed.
                ECommerceBuy rCDeclaration = item as ECommerceBuy;
                mainIds.Add(rCDeclaration.ID);

                if (rCDeclaration.KWStatus != CommonEnum.RPSaveStatus.未保存)
                {
                    if (ExistKWStatus)
                    {
                        GlobalCommand.GetWindowModel(ref _exampleWindowModel);
                        _exampleWindowModel.eMessage = LanguageResources.Prompting.Customs_Filing;
                        FormHelper.ShowWindow(_exampleWindowModel, true);
                        return;
                    }
                }
            }

            // Nothing is deleted unless the user accepts the confirmation box.
            ConfirmType = ConfirmWindow.ConfirmType.Delete;
            EntitiesMessageBox.Show(LanguageResources.Prompting.Delete, LanguageResources.Prompting.ConfirmDelete /*確認刪除*/, ConfirmType);
            if (EntitiesMessageBox.DialogResult == false) return;

            foreach (var item in items)
            {
                ECommerceBuy rCDeclaration = item as ECommerceBuy;
                // Items are deleted one at a time; on the first failure the loop stops, rows
                // deleted so far stay removed, and the status update below is skipped.
                if (_bizLogic.Del(rCDeclaration.ID))
                {
                    DeclarationsCollection.Remove(rCDeclaration);
                }
                else
                {
                    GlobalCommand.GetWindowModel(ref _exampleWindowModel);
                    _exampleWindowModel.eMessage = LanguageResources.Prompting.DeleteFailed;
                    FormHelper.ShowWindow(_exampleWindowModel, true);
                    return;
                }
            }
            // Only after every delete succeeds are all collected IDs set to 未盘点 in one call.
            _bizLogic.UpdatingHPStatus(mainIds, CommonEnum.XTHPStatus.未盘点);

            // The DeleteCompleted text is stored in the shared model but not shown here; the
            // lower-right popup reports the count instead, so deleting 3 items formats
            // Delete_Success with 3.
            GlobalCommand.GetWindowModel(ref _exampleWindowModel);
            _exampleWindowModel.eMessage = LanguageResources.Prompting.DeleteCompleted;
            LowerRightMsgViewModel lowerRigngMsgViewModel = new LowerRightMsgViewModel();
            lowerRigngMsgViewModel.Text = LanguageResources.Prompting.DeleteEnd; /*删除结束*/
            lowerRigngMsgViewModel.Title = LanguageResources.Prompting.Prompt;
            lowerRigngMsgViewModel.ExplainText = string.Format(LanguageResources.Prompting.Delete_Success, items.Count);
            lowerRigngMsgViewModel.ShowState = ShowState.FadeOut;

            WinLowerRightMsg win = new WinLowerRightMsg(true);
            win.DataContext = lowerRigngMsgViewModel;
            lowerRigngMsgViewModel.IsEnableClick = false;
            win.Show();
            // The reload brings the grid, the sum counts and the record-limit tooltip in line with
            // the deletions.
            QueryData();

        }
        /// <summary>
        /// Add sets this to "Add" and Update sets it to "Update"; Browse leaves whatever value it
        /// had.
        /// </summary>
        public string ExpType { get; set; }
        /// <summary>
        /// 导出打印
        /// </summary>
        private void ExportPrint()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "CSV Files (*.csv)|*.csv";
            bool? ff = dlg.ShowDialog();
            // Nothing is written unless the save dialog returns true.
            if (ff != null && ff == true)
            {
                // The weight total covers only the rows loaded in DeclarationsCollection,
                // formatted with six decimals, and the same total appears in the third cell of
                // every row.
                string strWeight = DeclarationsCollection.Sum(p => p.Weight).ToString("0.000000");
                var listName = new List<List<string>>();
                // The header row goes first, followed by one row per loaded item, so only the
                // current page is exported.
                var listHead = new List<string>()
                {
                    LanguageResources.LogAndTitle.DBT_KouName2,
LanguageResources.ColumnNameChinese.BLTradeNumber,
LanguageResources.ColumnNameChinese.TurnoverType,
LanguageResources.ColumnNameChinese.BLStatus,
LanguageResources.ColumnNameChinese.OrderNumber,
LanguageResources.ColumnNameChinese.SendArea,
LanguageResources.ColumnNameChinese.BuyID,
LanguageResources.ColumnNameChinese.BuyName,
LanguageResources.ColumnNameChinese.BuyPort,
LanguageResources.ColumnNameChinese.ShopID,
LanguageResources.ColumnNameChinese.ShopName,
LanguageResources.ColumnNameChinese.ShopCountry,
LanguageResources.ColumnNameChinese.SendName,
LanguageResources.ColumnNameChinese.SendArea,
LanguageResources.ColumnNameChinese.AgentID,
LanguageResources.ColumnNameChinese.AgentName,
LanguageResources.ColumnNameChinese.DeliveryID,
LanguageResources.ColumnNameChinese.DeliveryName,
LanguageResources.ColumnNameChinese.PayCompanyID,
LanguageResources.ColumnNameChinese.PayCompanyName,
LanguageResources.ColumnNameChinese.PayNumber,
LanguageResources.ColumnNameChinese.PayTime,
LanguageResources.ColumnNameChinese.PayKindName,
LanguageResources.ColumnNameChinese.OrderMoney,
LanguageResources.ColumnNameChinese.TaxNumber,
LanguageResources.ColumnNameChinese.ActualPayment,
LanguageResources.ColumnNameChinese.PurchaseMethod,
LanguageResources.ColumnNameChinese.DeliveryMethod,
LanguageResources.ColumnNameChinese.MailNumber,
LanguageResources.ColumnNameChinese.PacketSign,
LanguageResources.ColumnNameChinese.PassportNumber,
LanguageResources.ColumnNameChinese.GoodsValue,
LanguageResources.ColumnNameChinese.GoodsTax,
LanguageResources.ColumnNameChinese.PersonalTax,
LanguageResources.ColumnNameChinese.Freight,
LanguageResources.ColumnNameChinese.DiscountValue,
                };
                listName.Add(listHead);
                foreach (var item in DeclarationsCollection)
                {
                    var list = new List<string>()
                     {
                      item.OrderNumber,
                      item.Allcount.ToString(),
                      strWeight,
                      item.GoodsValue.ToString(),
                      item.GoodsTax.ToString(),
                      item.DiscountValue.ToString(),
                      item.HandingFee.ToString(),
                      item.Freight.ToString(),
                      item.OrderMoney.ToString(),
                      item.PersonalTax.ToString(),
                      item.TaxNumber.ToString(),
                      item.ActualPayment.ToString(),
                      item.BatchNumbers.ToString(),
                      item.BulkProcessSystemPaper.ToString(),
                      item.BlRemark.ToString(),
                      item.CustomsClearanceMethod.ToString(),
                     };
                    listName.Add(list);
                }
                // The completion message appears only when ExportToCsv returns true; any other
                // result ends the method silently.
                if (CSVHelper.ExportToCsv(dlg.FileName, listName) == true)
                {
                    GlobalCommand.GetWindowModel(ref _exampleWindowModel);
                    _exampleWindowModel.eMessage = LanguageResources.Prompting.NLOperationComplete;
                    FormHelper.ShowWindow(_exampleWindowModel, true);

                }
            }
        }


        /// <summary>
        /// （重写）新加
        /// </summary>
        public new void Add()
        {
            // SaveStatus must be set before ShowEditWindow, since that method reads it to apply
            // the Add limit.
            ExpType = "Add";
            SaveStatus = CommonEnum.AddOrModify.Add;
            ShowEditWindow(SaveStatus);
        }

        /// <summary>
        /// （重写）修改
        /// </summary>
        public new void Update()
        {

            // Update needs a selected row and, like Delete, refuses a record whose KWStatus is not
            // 未保存 while ExistKWStatus is set.
            if (SelectItem == null)
            {
                GlobalCommand.GetWindowModel(ref _exampleWindowModel);
                _exampleWindowModel.eMessage = LanguageResources.Prompting.Please_select_the_data_item;
                FormHelper.ShowWindow(_exampleWindowModel, true);
                return;
            }

            if (SelectItem != null && SelectItem.KWStatus != CommonEnum.RPSaveStatus.未保存)
            {
                if (ExistKWStatus)
                {
                    GlobalCommand.GetWindowModel(ref _exampleWindowModel);
                    _exampleWindowModel.eMessage = LanguageResources.Prompting.Customs_Filing;
                    FormHelper.ShowWindow(_exampleWindowModel, true);
                    return;
                }
            }

            ExpType = "Update";
            SaveStatus = CommonEnum.AddOrModify.Modify;
            ShowEditWindow(SelectItem);
        }

        /// <summary>
        /// （重写）浏览
        /// </summary>
        public new void Browse()
        {
            if (SelectItem == null)
            {
                GlobalCommand.GetWindowModel(ref _exampleWindowModel);
                _exampleWindowModel.eMessage = LanguageResources.Prompting.Please_select_the_data_item;
                FormHelper.ShowWindow(_exampleWindowModel, true);
                return;
            }
            // Browse needs a selected row but skips the status check; in this mode ShowEditWindow
            // skips the record limit.
            SaveStatus = CommonEnum.AddOrModify.Browse;
            ShowEditWindow(SelectItem);
        }


        /// <summary>
        /// 全部导出
        /// </summary>
        public string ToExcel(string returnSql)
        {

            // The local date in yyyyMMdd form is passed to the Order_all_exports format to build
            // the file name.
            var fs = CommonFunctions.GetLocalTime("yyyyMMdd");
            string directoryName = "";
            // openFileDialog fills directoryName by reference; if it does not return true, the
            // method returns an empty string and nothing is exported.
            if (ETRIMP_Common.GlobalCommand.openFileDialog(ref directoryName) == true)
            {
                string filePath = directoryName + "\\" + string.Format(LanguageResources.Prompting.Order_all_exports, fs) + ".xls";
                // The whole result of returnSql is exported as XLS; a non-empty result is written
                // to the log, and the path is returned either way.
                string result = _bizLogic.ExportToExcel(DataEnums.ExportToExcelType.LumpyListExport, filePath, returnSql, ExcelExtensions.ExcelExtensionsType.XLS);
                if (!string.IsNullOrEmpty(result))
                {
                    CommonFunctions.WriteLog(result);
                }

                return filePath;
            }
            return "";
        }


    }
}
