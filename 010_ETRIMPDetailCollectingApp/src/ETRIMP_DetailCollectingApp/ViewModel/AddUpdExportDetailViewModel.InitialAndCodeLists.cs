/*
 * Sets up the view model for adding or updating an export detail record and reacts to edits of its
 * fields. The constructor fixes the list of fields carried over between entries, loads per-field
 * control settings and locks the first field that matches NyjRvWfVyA. Initial must run after
 * KeyValue, LastKeyValue and isDeclare are set: it fills the code lists, chooses the table, then
 * loads the record by KeyValue or prepares a new one from LastKeyValue or a fresh entity.
 * OnFieldValueChanged and LoadQtyPercent share DataEntity with Initial. For the quantity
 * percentage they look in the month table first and then the limits table.
 */
using DetailEntities;
using DetailEntities.WM;
using ETRIMP_DetailCollectingApp.Model;
using Entities;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using TorvoNix;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class AddUpdExportDetailViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AddUpdExportDetailViewModel()
        {
            DataState = ControlLibrary.GlobalSystemParam.DataState_Editing;

            //过账权限验证
            uf7RPEHRIk = FwaRQxluCy.IsCanGuozhang();
            // Field names that survive when a new entry starts from an existing DataEntity;
            // Initial passes them to ClearEntityExcept.
            continueFields = new[]
            {
                GlobalSystemParam.field_is_qty_change,
                GlobalSystemParam.COLUMN_NAME__DATETIME,
                GlobalSystemParam.FIELD_NAME_e_code_ts,
                GlobalSystemParam.FIELD_NAME_e_g_no,
                GlobalSystemParam.field_is_change,
                GlobalSystemParam.FIELD_NAME_e_dclqty,
                GlobalSystemParam.FIELD_NAME_e_de_qty,
                GlobalSystemParam.FIELD_NAME_e_gqty,
                GlobalSystemParam.FIELD_NAME_e_cmcode_edi,
                GlobalSystemParam.FIELD_NAME_e_qty,
                GlobalSystemParam.FIELD_NAME_e_cmcode,
                GlobalSystemParam.FIELD_NAME_e_boxqty,
                GlobalSystemParam.FIELD_NAME_e_jzqty,
                GlobalSystemParam.FIELD_NAME_c_seqid
            };

            DetailCollectionBizLogic detailLogic = new DetailCollectionBizLogic();
            _filedsInfo = detailLogic.LoadEntitiesDictionary(DataState, GlobalSystemParam.NAME_ExportDetailDeclaration);

            // Only the first match is changed. Its Value is a Dictionary, a reference type, so the
            // edit lands in the same dictionary held by _filedsInfo.
            List<KeyValuePair<string, Dictionary<string, string>>> itemsFileds = _filedsInfo.Where(NyjRvWfVyA).ToList();
            if (itemsFileds.Any())
            {
                KeyValuePair<string, Dictionary<string, string>> field = itemsFileds.First();
                field.Value[ControlLibrary.GlobalSystemParam.CONTROL_ENABLED] = btnNo;
                field.Value[ControlLibrary.GlobalSystemParam.CONTROL_READONLY] = btnYes;
            }
        }

        public override void Initial()
        {
            //业务模式
            GlobalSystemParam.CollectionYwlx.ForEach(iq1RTvtZBq);
            LoadCodeCollections();
            // Stays true until the end of Initial, so the setup work runs with _isInital set.
            _isInital = true;
            IsEditState = true;
            ErroEntity = new ExportIsErrorEntity();

            if (isDeclare)
                _tableName = GlobalSystemParam.NAME_ExportDeclaration;
            else
                _tableName = GlobalSystemParam.NAME_ExportDetail;

            WflRaHbXcw = FwaRQxluCy.GetTableColNames(_tableName);
            _keyName = GlobalSystemParam.COLUMN_NAME__DETAIL_ID;

            // A non-empty KeyValue means an existing record is edited. Otherwise a new record is
            // prepared.
            if (!string.IsNullOrEmpty(KeyValue))
            {
                IList<ExportDetailDeclarationEntity> items = FwaRQxluCy.QueryEntityByColum<ExportDetailDeclarationEntity>(_tableName, _keyName, KeyValue);
                // When the chosen table has no row for the key, the record is read from the
                // detail-declaration table instead, and _tableName switches to that table.
                if (null != items && 0 != items.Count)
                {
                    DataEntity = items[0];
                }
                else
                {
                    _tableName = GlobalSystemParam.NAME_ExportDetailDeclaration;
                    DataEntity = FwaRQxluCy.QueryEntityByColum<ExportDetailDeclarationEntity>(_tableName, _keyName, KeyValue)[0];
                }

                TextLjDate = DataEntity.ljdate;
            }
            else
            {
                // Only when no entity is held yet and a previous key exists. It tries the current
                // table first, then the detail-declaration table; FirstOrDefault can leave
                // DataEntity null, which drops into the fresh-entity branch below.
                if (null == DataEntity && !string.IsNullOrWhiteSpace(LastKeyValue))
                {
                    IList<ExportDetailDeclarationEntity> lastItems = FwaRQxluCy.QueryEntityByColum<ExportDetailDeclarationEntity>(_tableName, _keyName, LastKeyValue);
                    if (null != lastItems && 0 != lastItems.Count)
                        DataEntity = lastItems[0];
                    else
                        DataEntity = FwaRQxluCy.QueryEntityByColum<ExportDetailDeclarationEntity>(GlobalSystemParam.NAME_ExportDetailDeclaration, _keyName, LastKeyValue).FirstOrDefault();
                }

                if (null == DataEntity)
                {
                    DataEntity = new ExportDetailDeclarationEntity();
                    // Today's date is passed as yyyy-MM-dd text, for example "2024-03-05".
                    // LoadQtyPercent runs after this call, so its query sees the entity as this
                    // call left it.
                    fW5ZpMlLqLt0BVsmrLU(DataEntity, DateTime.Now.ToString("yyyy-MM-dd"));
                    LoadQtyPercent();
                }
                else
                {
                    // Carries the continueFields values over from the previous record into the new
                    // entry.
                    ClearEntityExcept(DataEntity, continueFields);
                }

                // Every new entry gets a fresh c_seqid, even though c_seqid is among the
                // carried-over fields.
                DataEntity.c_seqid = Guid.NewGuid().ToString();
                TextLjDate = null;
            }

            // A null business type is shown as an empty string.
            BusinessType = null == DataEntity.cbusinesstype ? string.Empty : DataEntity.cbusinesstype;
            CmcodeText = DataEntity.e_cmcode;
            SbCmcodeText = DataEntity.e_sb_cmcode;
            _isInital = false;
        }

        private void LoadCodeCollections()
        {
            BusinessTypeCodes = new ObservableCollection<BusinessTypeCode>(GlobalSystemParam.CollectionYwlx);
            DpcodeTypeCodes = new ObservableCollection<dpcode_info>(FwaRQxluCy.QueryData<dpcode_info>(GlobalSystemParam.NAME_DpcodeInfo, ""));
            _isDataLoaded = true;
        }

        void SearchCmcodeList(string fieldName, string searchText)
        {
            DateTime ljdate = DataEntity.ljdate;
            string dateText = ljdate.ToString("yyyy-MM-dd");
            string filterValue = (string)uCUexxagRmEOjtd4wqs(DataEntity);
            // The date is ljdate formatted as yyyy-MM-dd, and the filter value comes from
            // uCUexxagRmEOjtd4wqs. The query runs for any field name, but its result is kept only
            // for the two cmcode fields below.
            DataTable result = (DataTable)qYLRzJTFD2.GetFilterMaxLimitDataTable(DtCmcode, dateText, filterValue, searchText);

            if (fieldName.Equals(GlobalSystemParam.FIELD_NAME_e_cmcode))
            {
                BottomCollectionCmcode = result;
                IsBottomListOpenCmcode = true;
                return;
            }

            if (fieldName.Equals(GlobalSystemParam.FIELD_NAME_e_sb_cmcode))
            {
                BottomCollectionSbCmcode = result;
                IsBottomListOpenSbCmcode = true;
            }
        }

        /// <summary>
        /// Checks the field names in order, and each matching branch returns, so at most one branch
        /// runs per change.
        /// </summary>
        void OnFieldValueChanged(string fieldName, string fieldValue)
        {
            if (fieldName.Equals(GlobalSystemParam.FIELD_NAME_e_qty_percent))
            {
                // With a zero base the derived quantity is set straight to 0.
                if (ol1mixaVo6I4ZBGCTAq(DataEntity) == 0m)
                {
                    XbpucEaJAUOJKUM4sA4(DataEntity, 0m);
                    return;
                }
                // Base times percent over 100, rounded to 2 decimals with decimal's default
                // banker's rounding. For example, 1000 × 5 / 100 gives 50.00, and 12.345 rounds to
                // 12.34.
                XbpucEaJAUOJKUM4sA4(DataEntity, Math.Round(ol1mixaVo6I4ZBGCTAq(DataEntity) * amqWGcaqBLgUIErwGXK(DataEntity) / 100m, 2));
                return;
            }

            if (fieldName.Equals(GlobalSystemParam.FIELD_NAME_e_gqty))
            {
                // Changing e_gqty recomputes the derived quantity with the same formula as a
                // percent change.
                XbpucEaJAUOJKUM4sA4(DataEntity, Math.Round(ol1mixaVo6I4ZBGCTAq(DataEntity) * amqWGcaqBLgUIErwGXK(DataEntity) / 100m, 2));
                return;
            }

            if (fieldName.Equals(GlobalSystemParam.FIELD_NAME_e_cmcode))
            {
                DataRow cmcodeRow;
                tKoRfjXpoZ(out cmcodeRow, DataEntity.ljdate, (string)X7Z21gaWsd5i8y70hcn(DataEntity), (string)W5KWRbayHBXhvI9AH47(DataEntity));
                return;
            }

            if (fieldName.Equals(GlobalSystemParam.FIELD_NAME_e_sumqty))
            {
                c8NRWxE5ZZ();
                return;
            }

            //上报备案
            if (fieldName.Equals(GlobalSystemParam.FIELD_NAME_e_sb_cmcode))
            {
                NRyRpn46YK();
                return;
            }

            // A new ljdate looks up the percentage in the month table for that date among rows not
            // flagged deleted. Failing that it uses the limits table, and failing both it sets the
            // percentage to 0.
            if (fieldName.Equals(GlobalSystemParam.FIELD_NAME_ljdate))
            {
                Dictionary<string, object> conditions = new Dictionary<string, object>();
                conditions.Add(GlobalSystemParam.COLUMN_NAME__DATETIME, DataEntity.ljdate.ToString("yyyy-MM-dd"));
                conditions.Add(GlobalSystemParam.COLUMN_NAME__IS_DELETE, ControlLibrary.GlobalSystemParam.EMPTY_LONG.ToString());
                DataTable dt1 = FwaRQxluCy.SelectFromTableName(GlobalSystemParam.NAME_CmcodeInfoMonths, conditions);
                if (0 < dt1.Rows.Count)
                {
                    // Only the first row is used, converted through its string form.
                    DataEntity.e_qty_percent = Convert.ToDecimal(dt1.Rows[0][GlobalSystemParam.FIELD_NAME__E_QTY_PERCENT].ToString());
                    return;
                }

                // Dropping the date makes the limits query filter on the delete flag alone.
                conditions.Remove(GlobalSystemParam.COLUMN_NAME__DATETIME);
                DataTable dt2 = FwaRQxluCy.SelectFromTableName(GlobalSystemParam.NAME_CmcodeLmits, conditions);
                if (0 < dt2.Rows.Count)
                {
                    DataEntity.e_qty_percent = Convert.ToDecimal(dt2.Rows[0][GlobalSystemParam.FIELD_NAME__QTY_PERCENT].ToString());
                    return;
                }

                DataEntity.e_qty_percent = 0m;
            }
        }

        void LoadQtyPercent()
        {
            // Uses the same month-then-limits lookup as the ljdate branch, with
            // uCUexxagRmEOjtd4wqs(DataEntity) as the date. When neither table has a row,
            // e_qty_percent keeps its current value instead of being reset to 0.
            Dictionary<string, object> conditions = new Dictionary<string, object>();
            conditions.Add(GlobalSystemParam.COLUMN_NAME__DATETIME, uCUexxagRmEOjtd4wqs(DataEntity));
            conditions.Add(GlobalSystemParam.COLUMN_NAME__IS_DELETE, ControlLibrary.GlobalSystemParam.EMPTY_LONG.ToString());
            DataTable monthTable = FwaRQxluCy.SelectFromTableName(GlobalSystemParam.NAME_CmcodeInfoMonths, conditions);
            if (0 < monthTable.Rows.Count)
            {
                DataEntity.e_qty_percent = Convert.ToDecimal(monthTable.Rows[0][GlobalSystemParam.FIELD_NAME__E_QTY_PERCENT].ToString());
                return;
            }

            conditions.Remove(GlobalSystemParam.COLUMN_NAME__DATETIME);
            DataTable limitTable = FwaRQxluCy.SelectFromTableName(GlobalSystemParam.NAME_CmcodeLmits, conditions);
            if (0 < limitTable.Rows.Count)
            {
                DataEntity.e_qty_percent = Convert.ToDecimal(limitTable.Rows[0][GlobalSystemParam.FIELD_NAME__QTY_PERCENT].ToString());
            }
        }
    }
}
