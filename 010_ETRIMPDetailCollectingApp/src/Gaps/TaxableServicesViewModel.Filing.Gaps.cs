// What TaxableServicesViewModel.BatchModifyImportExport (batch modify, import, export, delete of the taxable-services
// tab's filing data) reads and what stands nowhere, written from its uses: the ticked-row map and the
// shown columns under the names it reads, the single-row editor, the entity's column set (DataDic/TCode,
// the pair the tab's column load already hands DetailCollectionBizLogic.GetEntityColums), the declared-data
// checks, the delete of the ticked rows; DetailCollectionBLL (column set, delete of whole periods),
// string.ToTemplateCode and ConfigType.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DetailEntities;
using EvmeBex;
using Entities;
using ElraDor.WPFWindow;
using ETRIMP_Common;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class TaxableServicesViewModel
    {
        /// <summary>勾选的行 (the map SelectedCustomsCollection fills), under the name .BatchModifyImportExport reads</summary>
        private Dictionary<string, Selected> _SelectedDCRightModify
        {
            get { return checkedRows; }
        }

        /// <summary>显示的申报列 (column name -> caption, loaded with the tab's grid)</summary>
        private Dictionary<string, string> _ShowDeclareColumns
        {
            get { return DeclarationColumns; }
        }

        /// <summary>批量修改中选中的列 (none chosen: null; .BatchModifyImportExport then hands the export no column)</summary>
        private ColumnTemp ModifyColumn;

        /// <summary>实体属性 (EntityProperty.xml, read by the tab's LoadEntityProperty)</summary>
        private Dictionary<string, Dictionary<string, object>> DataDic
        {
            get { return _dataDic; }
        }

        /// <summary>实体编码: the entity the tab lists, as its column load names it</summary>
        private string TCode
        {
            get { return EntityName; }
        }

        /// <summary>单条修改: one ticked row (or none) goes to the tab's add/modify opener</summary>
        private void SingleModify(bool isAdd)
        {
            DetailModifyOrAddHandler();
        }

        /// <summary>所选申报期中有已申报(sb_flag '1')的数据</summary>
        private bool HasDeclaredData(List<ColumnTemp> periods)
        {
            string table = EntityTable();
            foreach (ColumnTemp period in periods)
            {
                Dictionary<string, object> values = new Dictionary<string, object>
                {
                    { "sb_ym", period.ColumnDate ?? string.Empty },
                    { "sb_flag", "1" }
                };
                if (!string.IsNullOrEmpty(period.ColumnInt))
                    values["sb_pc"] = period.ColumnInt;
                if (_dataBizLogic.SelectFromTableName(table, values).Rows.Count > 0)
                    return true;
            }
            return false;
        }

        /// <summary>可否删除: outside declare mode a declared row (sb_flag '1') is not deleted</summary>
        private bool CanDeleteData(Selected row)
        {
            System.Reflection.PropertyInfo flag = row.GetType().GetProperty("sb_flag");
            if (!IsDeclare && flag != null && Convert.ToString(flag.GetValue(row, null)) == "1")
            {
                ETRIMP_MessageBoxWPF.Show(null, "已申报的数据不能删除。");
                return false;
            }
            return true;
        }

        /// <summary>删除勾选的行, by key, as one batch</summary>
        private void DeleteData()
        {
            try
            {
                List<string> statements = new List<string>();
                foreach (Selected row in _SelectedDCRightModify.Values)
                {
                    statements.Add(_dataBizLogic.GetValue(row.GetType().Name, row.GetPrimaryKeyName(), row.GetPrimaryKeyValue()));
                }
                if (statements.Count > 0)
                    _dataBizLogic.DeleteDataListEntityName(statements);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Check(ex);
            }
        }
    }

    /// <summary>
    /// 明细采集业务: the taxable tab's column set of an entity and the delete of whole declaration periods.
    /// </summary>
    internal static class DetailCollectionBLL
    {
        /// <summary>the entity's column map from the entity properties (null when the entity is not in them)</summary>
        internal static Dictionary<string, Dictionary<string, string>> GetEntityColums(Dictionary<string, Dictionary<string, object>> dataDic, string code)
        {
            if (dataDic == null || code == null || !dataDic.ContainsKey(code))
                return null;
            return new DradaZo.DetailCollectionBizLogic().GetEntityColums(dataDic, code);
        }

        /// <summary>删除申报期: the table's rows of each period (sb_ym, and sb_pc where the period has a batch)</summary>
        internal static void DeletedDCDetailData(string tableName, List<ColumnTemp> periods)
        {
            try
            {
                DataOperate operate = new DataOperate();
                foreach (ColumnTemp period in periods)
                {
                    List<Tuple<string, QueryCondition, object>> condition = new List<Tuple<string, QueryCondition, object>>
                    {
                        Tuple.Create("sb_ym", QueryCondition.等于, (object)(period.ColumnDate ?? string.Empty))
                    };
                    if (!string.IsNullOrEmpty(period.ColumnInt))
                        condition.Add(Tuple.Create("sb_pc", QueryCondition.等于, (object)period.ColumnInt));
                    operate.Delete(tableName, condition.ToArray());
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Check(ex);
            }
        }
    }

    /// <summary>模板编码: the template of an entity ("SC.gjys_sb") is its table's name (gjys_sb)</summary>
    internal static class TemplateCodeExtensions
    {
        internal static string ToTemplateCode(this string entityName, CommonEnum.XtHelperType type)
        {
            return string.IsNullOrEmpty(entityName) ? string.Empty : entityName.Substring(entityName.LastIndexOf('.') + 1);
        }
    }

    /// <summary>批量修改窗口的配置方式</summary>
    public enum ConfigType
    {
        AddCopy
    }
}
