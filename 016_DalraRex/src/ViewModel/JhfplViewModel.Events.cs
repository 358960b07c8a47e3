/*
 * Event handlers for the Jhfpl screen that open modal dialogs and reload the table after them. The
 * declaration-generation, revocation and data-import dialogs get their settings from the current
 * tab's Tag, which is read by reflection from AsEntity, or from the selected FPLBA/FPLBG row.
 * Checkbox binding events keep the selectedRows dictionary, keyed by primary key, in step with
 * each row's Selected flag and then call IsAllSelect.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using WelveLio;
using TalviFen;
using Newtonsoft.Json;
using Entities;


using System.Windows.Controls;
using Entities.SC.PIMVerificationEntities;
using ETRIMP_InterfaceClassLibraryLogic;

namespace DalraRex.ViewModel
{
    public partial class JhfplViewModel : ObservableObject
    {
        /// <summary>
        /// Opens the declaration-generation dialog for the active tab. The tab tag picks the
        /// declare type, the list type and which column selection supplies Ids.
        /// </summary>
        private void CreateDecalreREbyREBg()
        {
            WPF_Generate c1 = new WPF_Generate();
            // FirstOrDefault gives null when no window is active, so the dialog then has no owner.
            c1.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            string DeclareType = string.Empty;
            string ListType = string.Empty;
            string Ids = string.Empty;

            // The runtime type of AsEntity must expose a public Tag property, or GetProperty
            // returns null and GetValue throws.
            string tag = (string)AsEntity.GetType().GetProperty("Tag").GetValue(AsEntity, null);
            if (tag != null)
            {
                if (tag == Constant.Jhfpl_Tab_Declare)
                {
                    DeclareType = Constant.Declare_Type_Declare;
                    ListType = StandardStatus.stock;
                    if (ColumnsDecalreItem != null)
                    {
                        Ids = LbngBuGXf7(ColumnsDecalreItem);
                    }
                }
                else if (tag == Constant.Jhfpl_Tab_Tab2Declare)
                {
                    DeclareType = Constant.Declare_Type_Tab2Declare;
                    ListType = StandardStatus.receipt;
                    if (ColumnsTab2DecalreItem != null)
                    {
                        Ids = LbngBuGXf7(ColumnsTab2DecalreItem);
                    }
                }
            }

            // DeclareType stays empty when the tag is null or matches neither tab. The method then
            // returns without showing the dialog or reloading.
            if (string.IsNullOrEmpty(DeclareType))
            {
                return;
            }

            var vm = (GenerateDeclarationViewModel)c1.DataContext;
            vm.DeclareType = DeclareType;
            vm.ListType = ListType;
            vm.Ids = Ids;
            // ShowDialog blocks until the dialog closes. The table is then reloaded whatever the
            // dialog result was.
            c1.ShowDialog();

            GetTableData();
        }

        /// <summary>
        /// The checks below run in order and each match overwrites tips, so only the last failing
        /// check's message is shown. For example, an FPLBA row that is archived and already has a
        /// declaration ends with Generated_declaration_cannot_be_revoked.
        /// </summary>
        private void CreateRevocationREbyREBg(Window c)
        {
            try
            {
                string tips = string.Empty;
                // This applies when the active tag's selection is empty. Each later check also
                // requires a non-null selection before it casts.
                if (SelectTag.Equals(FplType.FPLBA.ToString()) && SelectItem == null
                    || SelectTag.Equals(FplType.FPLBG.ToString()) && SelectItemFeedBack == null)
                {
                    tips = Constant.Choose_one_data_FPLBA_FPLBG_FPLBFO;
                }

                if (SelectTag.Equals(FplType.FPLBA.ToString()) && SelectItem != null && ((jlba_info)SelectItem).archive_status == Constant.filing_status_0
                    || SelectTag.Equals(FplType.FPLBG.ToString()) && SelectItemFeedBack != null && ((jlbg_info)SelectItemFeedBack).archive_status == Constant.filing_status_0)
                {
                    tips = "已归档清单不允许再次申报";
                }

                if (SelectTag.Equals(FplType.FPLBA.ToString()) && SelectItem != null && CRgXHBP3AU(((jlba_info)SelectItem)) != Constant.filing_status_0
                    || SelectTag.Equals(FplType.FPLBG.ToString()) && SelectItemFeedBack != null && GetJlbgFilingStatus(((jlbg_info)SelectItemFeedBack)) != Constant.filing_status_0)
                {
                    tips = Constant.Can_only_be_revoked_when_the_filing_status;
                }

                // Only FPLBA rows are checked against the declaration table. The key's single
                // quotes are doubled so it stays inside the SQL literal, and a null key is matched
                // as an empty string.
                if (SelectTag.Equals(FplType.FPLBA.ToString()) && SelectItem != null
                    && _bizLogic.GetDataCount(Constant.Table_Declaration, "qd_id = '" + (GetJlbaKey(((jlba_info)SelectItem)) ?? string.Empty).Replace("'", "''") + "'") > 0)
                {
                    tips = Constant.Generated_declaration_cannot_be_revoked;
                }

                if (!string.IsNullOrEmpty(tips))
                {
                    ETRIMP_MessageBoxWPF.Show(null, tips, ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                }
                else
                {
                    WPF_Revocation c1 = new WPF_Revocation();
                    c1.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                    // The revocation view model gets Tag 1 for FPLBA and 2 for FPLBG, along with
                    // that row's key.
                    if (SelectTag.Equals(FplType.FPLBA.ToString()))
                    {
                        ((RevocationViewModel)c1.DataContext).Tag = 1;
                        ((RevocationViewModel)c1.DataContext).FillInitData(GetJlbaKey(((jlba_info)SelectItem)));
                    }
                    else if (SelectTag.Equals(FplType.FPLBG.ToString()))
                    {
                        ((RevocationViewModel)c1.DataContext).Tag = 2;
                        ((RevocationViewModel)c1.DataContext).FillInitData(((jlbg_info)SelectItemFeedBack).GetPrimaryKeyValue());
                    }

                    c1.ShowDialog();

                    var c4 = c1.DialogResult;
                    // DialogResult is nullable, so the list refreshes only on an explicit true.
                    // Cancelling or closing leaves it unchanged.
                    if (c4 == true)
                    {
                        Refresh();
                    }
                }
            }
            catch (Exception c6)
            {
                // Any exception from the checks, the query or the dialog is reported through Alert
                // instead of propagating.
                Alert(c6, Constant.数据处理错误_Faile);
            }
        }

        private void ReplenishInformation()
        {
            // Opens the import dialog with the import type taken from the current tab tag. The
            // view model is given its own window through ThisWindow.
            WPF_DataImport c1 = new WPF_DataImport();
            ((DataImportViewModel)c1.DataContext).GetIMImportType(((string)AsEntity.GetType().GetProperty("Tag").GetValue(AsEntity, null)));
            ((DataImportViewModel)c1.DataContext).ThisWindow = c1;
            c1.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            c1.ShowDialog();
            ClearCheckBox();
            // After the import, selections are cleared and paging goes back to page 1 before the
            // reload, so the first page of the new data is shown.
            PageCurrent = 1;
            GetTableData();
        }

        private void ViewDetailEvent()
        {
            ViewDetail();
        }

        private void ViewDetailDeclareEvent()
        {
            ViewDetailDeclare();
        }

        //重置按钮
        private void ResetEvent()
        {
            // Selections are cleared before Reset and the reload, so no rows from the old result
            // stay in selectedRows.
            ClearCheckBox();
            Reset(((string)AsEntity.GetType().GetProperty("Tag").GetValue(AsEntity, null)));
            GetTableData();
        }

        /// <summary>
        /// Both of these handlers add or remove the bound row in selectedRows. The ContainsKey
        /// guards stop Add from throwing on a duplicate key and make a repeated uncheck do nothing.
        /// </summary>
        private void DataGridDeclarationSourceUpdated(ExCommandParameter parameter)
        {
            var obj = parameter.Parameter as System.Windows.Data.DataTransferEventArgs;
            // Events from anything other than a CheckBox skip the dictionary update but still run
            // IsAllSelect.
            if (!(obj.TargetObject.GetType().Equals(typeof(CheckBox))))
            {
                IsAllSelect();
                return;
            }
            // The checkbox's DataContext is the row object, and its primary key is the dictionary
            // key.
            ParentClass check = ((CheckBox)obj.TargetObject).DataContext as ParentClass;
            if (check.Selected)
            {
                if (!selectedRows.ContainsKey(check.GetPrimaryKeyValue()))
                {
                    selectedRows.Add(check.GetPrimaryKeyValue(), check);
                }
            }
            else
            {
                if (selectedRows.ContainsKey(check.GetPrimaryKeyValue()))
                {
                    selectedRows.Remove(check.GetPrimaryKeyValue());
                }
            }
            // IsAllSelect runs on every path, including events whose target is not a CheckBox.
            IsAllSelect();
        }
        /// <summary>
        /// Same logic as DataGridDeclarationSourceUpdated. The type test is exact, so subclasses of
        /// CheckBox take the early-return path.
        /// </summary>
        private void CheckEvent(ExCommandParameter parameter)
        {
            var obj = parameter.Parameter as System.Windows.Data.DataTransferEventArgs;
            if (!(obj.TargetObject.GetType().Equals(typeof(CheckBox))))
            {
                IsAllSelect();
                return;
            }
            ParentClass check = ((CheckBox)obj.TargetObject).DataContext as ParentClass;
            if (check.Selected)
            {
                if (!selectedRows.ContainsKey(check.GetPrimaryKeyValue()))
                {
                    selectedRows.Add(check.GetPrimaryKeyValue(), check);
                }
            }
            else
            {
                if (selectedRows.ContainsKey(check.GetPrimaryKeyValue()))
                {
                    selectedRows.Remove(check.GetPrimaryKeyValue());
                }
            }
            IsAllSelect();
        }
    }
}
