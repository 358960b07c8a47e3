/*
 * Runs two steps of a data check, business-related declarations and exchange rates, and adds a
 * save action for the first. Each check marks its item, sets Proceed, shows a resource text and
 * pauses for delayMilliseconds. It then either ends in Succeed when nothing is left, or opens its
 * flyout, fills a combo box and ends in Error so the user can act. UpdateDbfCode is the follow-up
 * to CheckBusinessRelatedItem: it relies on the declarations field left by that check and writes
 * checkCode into their rows. Every outcome is set on both CheckBgdStatus and SetItemState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ResourceDic.Helper;
using TelriRix.Model;
using Entities.CustomsDeclaration;
using System.Collections.ObjectModel;
using ETRIMP_Common;
using DetailEntities.SC;
using Entities;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// ''业务关联
        /// </summary>
        public void CheckBusinessRelatedItem()
        {
            // The flyout is closed first so a rerun starts hidden. It is reopened further down
            // only when declarations remain after filtering.
            IsOpen_FlyBusinessRelated = false;
            CheckBgdItem = CheckBgdItem.业务关联;
            CheckBgdStatus = CheckBgdStatus.Proceed;

            ShowCheckText = (string)GetResourceString(42240);
            Thread.Sleep(delayMilliseconds);

            var condition = new Dictionary<string, List<string>>();
            var statusList = new List<string>();
            statusList.Add("");

            // With the GetIsWelviZoSwitch switch on, detail rows are loaded and each is turned
            // into a string with CastToString2. A null or empty result becomes an empty list, so
            // the Select call never sees null.
            if (GetIsWelviZoSwitch())
            {
                IList<deqckmx_info> details = declarationQuery.QueryData<deqckmx_info>((string)GetResourceString(42276));
                detailItems = details != null && details.Any() ? details.ToList() : new List<deqckmx_info>();
                checkMessages = detailItems.Select(CastToString2).ToList();
            }

            // The key condition depends on _cargoOrProduct. Product matches on ReadAsString of
            // each copied declaration, and Cargo matches on SelectCargoKey. Both read from the two
            // named tables with the same status condition.
            switch (_cargoOrProduct)
            {
                case Inquire.Product:
                    condition.Add((string)GetResourceString(2542), _customsDeclarationCopy.Select(ReadAsString).ToList());
                    condition.Add((string)GetResourceString(27980), statusList);
                    if (GetIsWelviZoSwitch())
                    {
                        condition.Add((string)GetResourceString(42336), checkMessages);
                    }
                    declarations = declarationQuery.GetTableAsDetails<CustomsDeclarationForExport>("商检表头备份", "清关申报查询", condition);
                    break;
                case Inquire.Cargo:
                    condition.Add((string)GetResourceString(18924), _customsDeclarationCopy.Select(SelectCargoKey).ToList());
                    condition.Add((string)GetResourceString(27980), statusList);
                    if (GetIsWelviZoSwitch())
                    {
                        condition.Add((string)GetResourceString(42336), checkMessages);
                    }
                    declarations = declarationQuery.GetTableAsDetails<CustomsDeclarationForExport>("商检表头备份", "清关申报查询", condition);
                    break;
            }

            // On the switch path, declarations passing HasExpectedName get their status column set
            // to the resource 15910 value, keyed by the resource 18924 column. One or more updated
            // rows ends the check as Succeed. No codes, or zero rows updated, falls through to the
            // count test below.
            if (GetIsWelviZoSwitch())
            {
                Thread.Sleep(1000);
                List<string> codes = new List<string>();
                string strSelect = string.Empty;
                codes = declarations.Where(HasExpectedName).Select(ResolveStringValue).ToList();
                if (codes.Count > 0)
                {
                    strSelect = (string)GetResourceString(18924);
                    var values = new Dictionary<string, object>();
                    values.Add((string)GetResourceString(27980), GetResourceString(15910));
                    if (declarationQuery.UpdateTableInfo("清关申报查询", values, strSelect, codes) > 0)
                    {
                        CheckBgdStatus = CheckBgdStatus.Succeed;
                        SetItemState(ItemState.Succeed);
                        return;
                    }
                }
            }
            else if (declarations.Count > 0)
            {
                // On the other path, CollectColumnLines gathers lines and codes from the column
                // list. Only when there is at least one line and UserDefineExecute returns true
                // are the collected codes removed from declarations.
                var columnContext = new ColumnCheckContext();
                columnContext.Owner = this;
                List<ColumnTemp> columns = declarationQuery.SelectDbfcodeForHistoricalData<ColumnTemp>() as List<ColumnTemp>;
                columnContext.Lines = new List<string>();
                columnContext.RemovedCodes = new List<string>();
                columns.ForEach(columnContext.CollectColumnLines);
                if (columnContext.Lines.Count > 0 && declarationQuery.UserDefineExecute(columnContext.Lines))
                {
                    columnContext.RemovedCodes.ForEach(RemoveDeclarations);
                }
            }

            // An empty declarations list at this point means nothing needs fixing.
            if (declarations.Count == 0)
            {
                CheckBgdStatus = CheckBgdStatus.Succeed;
                SetItemState(ItemState.Succeed);
                return;
            }

            IsOpen_FlyBusinessRelated = true;

            // The combo list filter depends on the declare system type: IsCustomsRecord for
            // SingleWindow, IsDetailRecord otherwise. Without the Jyhx function, the first
            // IsSummaryRecord or IsTrailerRecord entry is removed through newDispatcher.Invoke,
            // which runs the removal synchronously.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SingleWindow)
            {
                ComboBoxCollections_DBF = new ObservableCollection<t_dbfcode_info>(declarationQuery.GetTableInfo<t_dbfcode_info>((string)GetResourceString(42436)).Where(IsCustomsRecord));
                if (!GlobalSystemParam.IsHaveJyhxFunction)
                {
                    var infoRemover = new ComboBoxInfoRemover();
                    infoRemover.Owner = this;
                    infoRemover.Info = ComboBoxCollections_DBF.Where(IsSummaryRecord).FirstOrDefault();
                    if (infoRemover.Info != null)
                    {
                        newDispatcher.Invoke(new Action(infoRemover.RemoveInfo), new object[0]);
                    }
                }
            }
            else
            {
                ComboBoxCollections_DBF = new ObservableCollection<t_dbfcode_info>(declarationQuery.GetTableInfo<t_dbfcode_info>((string)GetResourceString(42436)).Where(IsDetailRecord));
                if (!GlobalSystemParam.IsHaveJyhxFunction)
                {
                    var itemRemover = new ComboBoxItemRemover();
                    itemRemover.Owner = this;
                    itemRemover.Item = ComboBoxCollections_DBF.Where(IsTrailerRecord).FirstOrDefault();
                    if (itemRemover.Item != null)
                    {
                        newDispatcher.Invoke(new Action(itemRemover.RemoveItem), new object[0]);
                    }
                }
            }

            // The text is built as prefix + count + suffix. For example, 3 remaining declarations
            // give the resource 42468 text, then "3", then the resource 42484 text.
            Count_DBF = (string)GetResourceString(42468) + declarations.Count + (string)GetResourceString(42484);
            // Error leaves the flyout open so the user can pick a code and save it through
            // UpdateDbfCode.
            CheckBgdStatus = CheckBgdStatus.Error;
            SetItemState(ItemState.Error);
        }

        /// <summary>
        /// 更新代码
        /// </summary>
        public void UpdateDbfCode()
        {
            try
            {
                string strSelect = string.Empty;

                // Save is disabled for the duration of the update. It is re-enabled on both the
                // normal path and the exception path.
                BtnSaveClickIsEnable = false;

                List<string> list = new List<string>();
                // The row keys come from declarations that pass IsExportToUpdate, turned into text
                // with ToText. The status column is set to whatever checkCode holds.
                list = declarations.Where(IsExportToUpdate).Select(ToText).ToList();
                strSelect = (string)GetResourceString(18924);

                var values = new Dictionary<string, object>();
                values.Add((string)GetResourceString(27980), checkCode);

                // Any updated row counts as success. Zero rows, for example when the key list is
                // empty, gives Error.
                var row = declarationQuery.UpdateTableInfo("清关申报查询", values, strSelect, list);
                if (row > 0)
                {
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                    SetItemState(ItemState.Succeed);
                }
                else
                {
                    CheckBgdStatus = CheckBgdStatus.Error;
                    SetItemState(ItemState.Error);
                }
                BtnSaveClickIsEnable = true;
            }
            catch (Exception ex)
            {
                BtnSaveClickIsEnable = true;
                SetItemState(ItemState.Error);
                CheckBgdStatus = CheckBgdStatus.Error;
                // Button and state are restored before the exception is rethrown, wrapped with its
                // full text as the message.
                throw new Exception(ex.ToString(), ex);
            }
        }


        /// <summary>
        /// 汇率
        /// </summary>
        public void CheckRates()
        {
            IsOpen_FlyExchangeRate = false;
            CheckBgdItem = CheckBgdItem.汇率配置;
            CheckBgdStatus = CheckBgdStatus.Proceed;

            ShowCheckText = (string)GetResourceString(42530);
            Thread.Sleep(delayMilliseconds);
            // After CheckRatesing, a null or empty ComboBoxCollections_HL counts as a pass, and
            // the flyout stays closed.
            CheckRatesing();

            if (ComboBoxCollections_HL == null || ComboBoxCollections_HL.Count == 0)
            {
                CheckBgdStatus = CheckBgdStatus.Succeed;
                SetItemState(ItemState.Succeed);
                return;
            }

            string focusDay = (string)ReadFocusDay(new OptionXmlCommon());
            // An empty focus day falls back to the resource 15910 text. Otherwise it is
            // left-padded to two characters, so "5" becomes "05" and "12" stays "12".
            // RefreshDeclarationNo then runs with this filter.
            declarationNoFilter = string.IsNullOrEmpty(focusDay) ? (string)GetResourceString(15910) : focusDay.PadLeft(2, '0');
            RefreshDeclarationNo();

            IsOpen_FlyExchangeRate = true;
            // Rates were found, so the flyout opens and the item is marked Error for the user to
            // resolve.
            SetItemState(ItemState.Error);
            CheckBgdStatus = CheckBgdStatus.Error;
        }
    }
}
