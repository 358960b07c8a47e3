/*
 * Keeps a comma-joined list of business-type codes and names in step with checkbox ticks, adds and
 * rebuilds adjustment rows on the WPF UI thread, and starts the document build in the background.
 * UpdateBusinessTypeSelection works in one of two modes. In one mode it edits the selected
 * declaration row, starting from ReferenceModel. In the other it edits the form's own
 * businessTypeCodes and _businessTypeName fields. Row creation and the rebuild of the selected row
 * both go through Application.Current.Dispatcher.Invoke, so the bound collection and properties
 * are changed on the dispatcher thread. UpdateWaitState gates BuildMatchingDocuments and refuses
 * while any row carries an error text.
 */
using ElraDor.Helper;
using MahApps.Metro.Controls;
using System.Linq;
using System;
using ETRIMP_Common;
using System.Windows;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_MatchingDocumentsApp.Model;
using DetailEntities;
using System.Threading.Tasks;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        #region 事件

        /// <summary>
        /// Handles a tick or untick of currentBusinessType. Codes and names are kept as parallel
        /// comma-joined strings that are added to or removed from together, with at most three
        /// entries.
        /// </summary>
        private void UpdateBusinessTypeSelection()
        {
            // In this mode the edit starts from ReferenceModel.Bgd and is written to
            // DgvSelectedItemBgd.Bgd, then copied into WzfBusinessType and WzfBusinessTypeName.
            if (HasImportDetails || MatchingDocumentsViewModel.instance.TheCurrentEntityType == TheCurrentEntityType.自动配单)
            {
                // Without a current type or a reference declaration there is nothing to edit, so
                // the checkbox is reset to unticked.
                if (currentBusinessType == null || ReferenceModel == null || ReferenceModel.Bgd == null)
                {
                    if (currentBusinessType != null)
                        currentBusinessType.Selected = false;
                    return;
                }

                if (currentBusinessType.Selected)
                {
                    if (!ReferenceModel.Bgd.BusinessType.Contains(currentBusinessType.ywlxcode))
                    {
                        // Caps the list at three codes. "A,B,C" splits into 3 entries (more than
                        // 2), so the new tick is undone. "A,B" splits into 2 and becomes "A,B,X".
                        if (ReferenceModel.Bgd.BusinessType.IndexOf(',') > 0)
                        {
                            var sp = ReferenceModel.Bgd.BusinessType.Split(',');
                            if (sp.Length > 2)
                            {
                                currentBusinessType.Selected = false;
                                return;
                            }
                        }

                        DgvSelectedItemBgd.Bgd.BusinessType = String.IsNullOrEmpty(ReferenceModel.Bgd.BusinessType) ? currentBusinessType.ywlxcode : ReferenceModel.Bgd.BusinessType + "," + currentBusinessType.ywlxcode;
                        DgvSelectedItemBgd.Bgd.BusinessTypeName = String.IsNullOrEmpty(ReferenceModel.Bgd.BusinessTypeName) ? currentBusinessType.ywlxname : ReferenceModel.Bgd.BusinessTypeName + "," + currentBusinessType.ywlxname;
                    }
                }
                else if (ReferenceModel.Bgd.BusinessType.Contains(currentBusinessType.ywlxcode))
                {
                    // Removal covers three shapes. A sole entry goes from "A" to "". An entry
                    // followed by a comma goes from "A,B,C" minus B to "A,C". A last entry goes
                    // from "A,B" minus B to "A,", and that trailing comma is handled below.
                    if (ReferenceModel.Bgd.BusinessType == currentBusinessType.ywlxcode)
                    {
                        DgvSelectedItemBgd.Bgd.BusinessType = "";
                        DgvSelectedItemBgd.Bgd.BusinessTypeName = "";
                    }
                    else if (ReferenceModel.Bgd.BusinessType.Contains(currentBusinessType.ywlxcode + ","))
                    {
                        DgvSelectedItemBgd.Bgd.BusinessType = ReferenceModel.Bgd.BusinessType.Replace(currentBusinessType.ywlxcode + ",", "");
                        DgvSelectedItemBgd.Bgd.BusinessTypeName = ReferenceModel.Bgd.BusinessTypeName.Replace(currentBusinessType.ywlxname + ",", "");
                    }
                    else
                    {
                        DgvSelectedItemBgd.Bgd.BusinessType = ReferenceModel.Bgd.BusinessType.Replace(currentBusinessType.ywlxcode, "");
                        DgvSelectedItemBgd.Bgd.BusinessTypeName = ReferenceModel.Bgd.BusinessTypeName.Replace(currentBusinessType.ywlxname, "");
                    }

                    // Handles a trailing comma by taking the value from ReferenceModel.Bgd with
                    // its last character removed.
                    if (ReferenceModel.Bgd.BusinessType.Length > 0
                        && ReferenceModel.Bgd.BusinessType.Substring(ReferenceModel.Bgd.BusinessType.Length - 1, 1) == ",")
                        DgvSelectedItemBgd.Bgd.BusinessType = ReferenceModel.Bgd.BusinessType.Remove(ReferenceModel.Bgd.BusinessType.Length - 1);
                    if (ReferenceModel.Bgd.BusinessTypeName.Length > 0
                        && ReferenceModel.Bgd.BusinessTypeName.Substring(ReferenceModel.Bgd.BusinessTypeName.Length - 1, 1) == ",")
                        DgvSelectedItemBgd.Bgd.BusinessTypeName = ReferenceModel.Bgd.BusinessTypeName.Remove(ReferenceModel.Bgd.BusinessTypeName.Length - 1);
                }

                // Reached after every change, and also after a tick on a code already present, so
                // the Wzf values are refreshed from the row in those cases.
                WzfBusinessType = DgvSelectedItemBgd.Bgd.BusinessType;
                WzfBusinessTypeName = DgvSelectedItemBgd.Bgd.BusinessTypeName;
                return;
            }

            // Otherwise the form-level strings are edited. Here a missing type is simply ignored,
            // whereas the branch above unticks it.
            if (currentBusinessType == null)
                return;

            if (currentBusinessType.Selected)
            {
                // A code already in the list is not appended a second time.
                if (businessTypeCodes.Contains(currentBusinessType.ywlxcode))
                    return;

                if (businessTypeCodes.IndexOf(',') > 0)
                {
                    var sp = businessTypeCodes.Split(',');
                    if (sp.Length > 2)
                    {
                        currentBusinessType.Selected = false;
                        return;
                    }
                }

                // The code list is written through the BusinessType property, while the name list
                // goes straight into its backing field.
                BusinessType = String.IsNullOrEmpty(businessTypeCodes) ? currentBusinessType.ywlxcode : businessTypeCodes + "," + currentBusinessType.ywlxcode;
                _businessTypeName = String.IsNullOrEmpty(_businessTypeName) ? currentBusinessType.ywlxname : _businessTypeName + "," + currentBusinessType.ywlxname;
                return;
            }

            // Unticking a code that is not in the list changes nothing.
            if (!businessTypeCodes.Contains(currentBusinessType.ywlxcode))
                return;

            if (businessTypeCodes == currentBusinessType.ywlxcode)
            {
                businessTypeCodes = "";
                _businessTypeName = "";
            }
            else if (businessTypeCodes.Contains(currentBusinessType.ywlxcode + ","))
            {
                businessTypeCodes = businessTypeCodes.Replace(currentBusinessType.ywlxcode + ",", "");
                _businessTypeName = _businessTypeName.Replace(currentBusinessType.ywlxname + ",", "");
            }
            else
            {
                businessTypeCodes = businessTypeCodes.Replace(currentBusinessType.ywlxcode, "");
                _businessTypeName = _businessTypeName.Replace(currentBusinessType.ywlxname, "");
            }

            // Trims the comma left when the removed code was last, e.g. "A," becomes "A", before
            // publishing the result through BusinessType.
            if (businessTypeCodes.Length > 0 && businessTypeCodes.Substring(businessTypeCodes.Length - 1, 1) == ",")
                businessTypeCodes = businessTypeCodes.Remove(businessTypeCodes.Length - 1);
            if (_businessTypeName.Length > 0 && _businessTypeName.Substring(_businessTypeName.Length - 1, 1) == ",")
                _businessTypeName = _businessTypeName.Remove(_businessTypeName.Length - 1);

            BusinessType = businessTypeCodes;
        }

        #endregion

        /// <summary>
        /// 新增调整界面--自动将申报单和发票的数据显示出来
        /// </summary> 
        private void InvokeAddModifyModel()
        {
            // Dispatcher.Invoke runs AddModifyModel synchronously on the UI thread, where the
            // bound MatchingModifyModels collection is changed.
            Application.Current.Dispatcher.Invoke(new Action(AddModifyModel), new object[0]);
        }

        private void AddModifyModel()
        {
            // SbNo is numbered from the count of allModifyModels and padded to two digits: 0
            // existing rows give "01" and 9 give "10". PadLeft never truncates, so 99 gives "100".
            // ToList copies the current declarations and invoices into new lists held by this row.
            MatchingModifyModels.Add(new MatchingModifyModel
            {
                SbNo = (allModifyModels.Count + 1).ToString().PadLeft(2, '0'),
                CustomsDeclarations = BgdAllCollection.ToList(),
                Invoices = invoices2.ToList(),
                SzSelected = GetResourceString(3666),
            });
        }

        /// <summary>
        /// 生成专用调整界面
        /// </summary> 
        private void DispatchModelUpdate(MatchingModifyModel item)
        {
            try
            {
                // Replaces DgvSelectedItemBgd with a fresh model that carries the source row's
                // hash, sort and unique-id values; this runs on the UI thread through the Invoke
                // below.
                void work()
                {
                    DgvSelectedItemBgd = new MatchingModifyNewModel();
                    DgvSelectedItemBgd.HashCode = item.HashCode;
                    DgvSelectedItemBgd.Sort = item.Sort;
                    DgvSelectedItemBgd.BgdUniqueId = item.BgdUniqueId;
                    DgvSelectedItemBgd.UniqueId = item.UniqueId;
                    // An empty BusinessTypeBgd is stored as "". BusinessTypeFp and
                    // BusinessTypeName both take item.BusinessTypeName.
                    DgvSelectedItemBgd.BusinessTypeBgd = item.BusinessTypeBgd.Length > 0 ? item.BusinessTypeBgd : "";
                    DgvSelectedItemBgd.BusinessTypeFp = item.BusinessTypeName;
                    DgvSelectedItemBgd.BusinessTypeName = item.BusinessTypeName;
                };
                Application.Current.Dispatcher.Invoke(new Action(work), new object[0]);
            }
            catch (Exception ex)
            {
                // Exceptions that reach this catch are logged with a resource message instead of
                // being rethrown, so the caller carries on.
                LogException(ex, GetResourceString(17952));
            }
        }

        /// <summary>
        /// 人工调单界面显示页面
        /// </summary> 
        /// <param name="UI"></param>
        private void UpdateWaitState(MetroWindow UI)
        {
            // A row with any of the three error texts set blocks the build until those texts are
            // cleared.
            if (MatchingModifyModels.Where(p => !String.IsNullOrEmpty(p.CkQntErrorText)
                                                || !String.IsNullOrEmpty(p.JhQntErrorText)
                                                || !String.IsNullOrEmpty(p.JeErrorText)).Count() > 0)
                return;

            if (UI == null)
                return;

            // The wait flag is set before the task starts. BuildMatchingDocuments runs in a task
            // that is not awaited, so this method returns at once.
            WaitImg = true;
            Task.Factory.StartNew(new Action(BuildMatchingDocuments));
        }
    }
}
