/*
 * Answers per-table questions for the detail-entry screen, keyed by a table or record-type name
 * string. IsConversionName reads nowValue and name off a Selected object by reflection. It picks a
 * table from the current declaring system type and the runtime type of AsEntity, then asks
 * _dataBizLogic for a row count to spot duplicates and warns the user on a hit.
 * GetAutoCalculationField, GetMustField and IsNotImportField return fresh column-name lists, and
 * GetDicComment builds tooltip text from code tables. IfAllSelectMethodLeftShow flips every
 * column's query flag and rebuilds SelectedDCLeftShow to match while a busy message shows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using Entities;
using DetailEntities;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 详情录入ViewModel 按照表加载 常用
    /// </summary>
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// 判断录入的值是否已经存在
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        bool IsConversionName(Selected e)
        {
            // For the 委托企业版 system type, only the ten-digit code table is checked, whatever
            // AsEntity holds. The method returns here in both outcomes and never reaches the
            // per-table check below.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.委托企业版)
            {
                // Convert.ToString turns a null nowValue into an empty string. Doubling single
                // quotes keeps the value inside the quoted SQL literal, so O'K becomes O''K.
                string codeValue = Convert.ToString(e.GetType().GetProperty("nowValue").GetValue(e, null)).Replace("'", "''");
                // Any count above zero means the code is already registered. The filter compares
                // the 十位代码 column with the escaped value.
                if (_dataBizLogic.GetCountBySqlStr("DataBizLogicDataHelper1.发货人备案表", string.Format("十位代码='{0}'", codeValue)) > 0)
                {
                    // 提示用户该代码已备案
                    ETRIMP_MessageBoxWPF.Show(null, "该十位代码已备案", ETRIMP_MessageBoxCaption.系统操作提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    // False tells the caller the entered value is a duplicate, after the warning
                    // has been shown.
                    return false;
                }
                return true;
            }

            string tableName;
            // The table is chosen from the full type name of AsEntity. The two base-information
            // types map to their matching 备案 tables, and any other type is looked up in a table
            // named after itself under the DataBizLogicDataHelperDEMO prefix.
            if (AsEntity != null && AsEntity.GetType().ToString() == "DataBizLogicDataHelper1.料件基本信息")
            {
                tableName = "DataBizLogicDataHelper1.料件备案表";
            }
            else if (AsEntity != null && AsEntity.GetType().ToString() == "DataBizLogicDataHelper1.成品基本信息")
            {
                tableName = "DataBizLogicDataHelper1.成品备案表";
            }
            else
            {
                // For example, an AsEntity of type DataBizLogicDataHelper1.收发货人 gives
                // DataBizLogicDataHelperDEMO.DataBizLogicDataHelper1.收发货人, which is exactly the
                // name tested next.
                tableName = "DataBizLogicDataHelperDEMO." + AsEntity.GetType().ToString();
            }

            if (tableName == "DataBizLogicDataHelperDEMO.DataBizLogicDataHelper1.收发货人")
            {
                // That record type skips the duplicate check and always passes.
                return true;
            }

            string nowValue = Convert.ToString(e.GetType().GetProperty("nowValue").GetValue(e, null)).Replace("'", "''");
            // The column to compare comes from the Selected object's name property and goes into
            // the filter unquoted, ahead of the value. Name 商品料号 with nowValue A1 gives 商品料号='A1'.
            object columnName = e.GetType().GetProperty("name").GetValue(e, null);
            if (_dataBizLogic.GetCountBySqlStr(tableName, string.Format("{1}='{0}'", nowValue, columnName)) > 0)
            {
                // 提示用户该数据已存在
                ETRIMP_MessageBoxWPF.Show(null, "该数据已存在", ETRIMP_MessageBoxCaption.系统操作提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取指定表名 的自动计算列
        /// </summary>
        /// <param name="entityName"></param>
        /// <returns></returns>
        public List<string> GetAutoCalculationField(string entityName)
        {
            // The list starts empty, so an entity name that matches no case still returns the two
            // fields appended after the switch.
            List<string> newList = new List<string>();
            switch (entityName)
            {
                case "DataBizLogicDataHelper1.BOM基本信息":
                    newList = new List<string>(new[] { "完税价格", "损耗率(%)", "备料系数", "申报单位", "申报数量" });
                    break;
                case "DataBizLogicDataHelper1.成品表":
                    newList = new List<string>(new[] { "净重", "毛重" });
                    break;
                case "DataBizLogicDataHelper1.进出口征免税证明申请表":
                    newList = new List<string>(new[] { "完税价格", "申报总价" });
                    break;
                case "DataBizLogicDataHelper1.报关单表头表":
                    newList = new List<string>(new[] { "完税价格", "海关代码", "中文名称", "货物存放地点" });
                    break;
                case "DataBizLogicDataHelper1.料件基本信息":
                    newList = new List<string>(new[] { "完税价格", "申报数量", "申报日期", "单耗", "申报单耗" });
                    break;
                case "DataBizLogicDataHelper1.成品基本信息":
                    newList = new List<string>(new[] { "海关关区代码", "申报单位", "申报日期" });
                    break;
                case "DataBizLogicDataHelper1.核注清单表头":
                    newList = new List<string>(new[] { "进出关卡代码", "进出关类型" });
                    break;
                case "DataBizLogicDataHelper1.报关单表体表":
                    newList = new List<string>(new[] { "海关关区代码", "申报单位" });
                    break;
            }
            // These two fields are appended for every entity name. For DataBizLogicDataHelper1.成品表
            // the result is 净重, 毛重, 完税价格确认标志 and 完税价格备注.
            newList.Add("完税价格确认标志");
            newList.Add("完税价格备注");
            return newList;
        }

        /// <summary>
        /// 获取指定表名 的必录列
        /// </summary>
        /// <param name="entityName"></param>
        /// <returns></returns>
        public List<string> GetMustField(string entityName)
        {
            // Each call builds a new list. The default case gives an empty list rather than null,
            // so callers can iterate over it or add to it without a check.
            List<string> newList;
            switch (entityName)
            {
                case "DataBizLogicDataHelper1.BOM基本信息":
                    newList = new List<string>(new[] { "经营单位代码", "成品序号", "本次申报量" });
                    break;
                case "DataBizLogicDataHelper1.料件基本信息":
                    newList = new List<string>(new[] { "经营单位代码" });
                    break;
                case "DataBizLogicDataHelper1.成品基本信息":
                    newList = new List<string>(new[] { "商品料号" });
                    break;
                case "DataBizLogicDataHelper1.设备基本信息":
                    newList = new List<string>(new[] { "经营单位代码" });
                    break;
                case "DataBizLogicDataHelper1.成品表":
                    newList = new List<string>(new[] { "经营单位代码" });
                    break;
                case "DataBizLogicDataHelper1.进出口征免税证明申请表":
                    newList = new List<string>(new[] { "申请事项" });
                    break;
                case "DataBizLogicDataHelper1.核注清单表体":
                    newList = new List<string>(new[] { "报关单号" });
                    break;
                default:
                    newList = new List<string>();
                    break;
            }
            return newList;
        }

        /// <summary>
        /// 表头和表体中存在的比较特别的字段名称
        /// </summary>
        /// <param name="entityName"></param>
        /// <returns></returns>
        public List<string> IsNotImportField(string entityName)
        {
            // These seven fields apply to every entity name, and only two names add more. The
            // 料件基本信息 result therefore has 16 entries and the BOM基本信息 result has 15.
            List<string> newList = new List<string> { "修改日期", "修改时间", "数据状态", "核放单类型", "导出日期", "入库校验标志", "入库校验说明" };

            switch (entityName)
            {
                case "DataBizLogicDataHelper1.料件基本信息":
                    newList.Add("减免税备案申请单号");
                    newList.Add("三同");
                    newList.Add("国家地区");
                    newList.Add("币制");
                    newList.Add("单位");
                    newList.Add("存货单位");
                    newList.Add("暂时非暂时");
                    newList.Add("加减免征纳税标识");
                    newList.Add("外汇币制");
                    break;
                case "DataBizLogicDataHelper1.BOM基本信息":
                    newList.Add("暂时非暂时");
                    newList.Add("豁免申请单号");
                    newList.Add("征免方式");
                    newList.Add("征免税方式");
                    newList.Add("成本单位");
                    newList.Add("毛重计量单位");
                    newList.Add("加减免征纳税标识");
                    newList.Add("外汇币制");
                    break;
            }
            return newList;
        }

        /// <summary>
        /// 获取指定表名 指定列的 备注提示
        /// </summary>
        /// <param name="entityName"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetDicComment(string entityName)
        {
            // Stays null for any entity name other than the three handled below, so callers must
            // test for null before reading keys.
            Dictionary<string, string> newList = null;
            if (entityName.Equals("DataBizLogicDataHelper1.报关单表头表"))
            {
                #region 报关单表头表备注提示
                // The whole code table is read on every call, so the tooltip reflects the table
                // contents at that moment.
                DataTable deElemTable = _dataBizLogic.SelectFromTableName("[DataBizLogicDataHelperDEMO].[DataBizLogicDataHelper1].[业务操作码表]", "", "");
                var strNotes = new StringBuilder();
                foreach (DataRow dr in deElemTable.Rows)
                {
                    // Each row adds one line of code=description. Two rows A/X and B/Y give the
                    // lines A=X and B=Y, all stored under the single key 业务操作类型.
                    strNotes.AppendLine(string.Format("{0}={1}", dr["业务操作码"], dr["业务操作码说明"]));
                }
                newList = new Dictionary<string, string>();
                newList.Add("业务操作类型", strNotes.ToString());
                #endregion
            }
            else if (entityName.Equals("DataBizLogicDataHelper1.进出口征免税证明申请表"))
            {
                #region 进出口征免税证明申请表备注提示

                DataTable deElemTable = _dataBizLogic.SelectFromTableName("[DataBizLogicDataHelperDEMO].[DataBizLogicDataHelper1].[监管方式代码表]", "", "");
                var strNotes = new StringBuilder();
                foreach (DataRow dr in deElemTable.Rows)
                {
                    // Same pattern on the 监管方式代码表 table, stored under 申请事项, the same name as the
                    // source code column.
                    strNotes.AppendLine(string.Format("{0}={1}", dr["申请事项"], dr["监管方式说明"]));
                }
                newList = new Dictionary<string, string>();
                newList.Add("申请事项", strNotes.ToString());
                #endregion
            }
            else if (entityName.Equals("DataBizLogicDataHelper1.核放单"))
            {
                newList = new Dictionary<string, string>();
                // This note is fixed text, so this case never reads the database.
                newList.Add("备注", "1.正数为进 2.负数为出 3.汇总时选择相同单据号");
            }
            return newList;
        }

        /// <summary>
        /// 批量设置查看项时执行的方法
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethodLeftShow(bool bl)
        {
            try
            {
                // Wait blocks until the dispatcher has run the call, so the busy message is set
                // before the column loop starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => App.CurrentApp.MainUI.DispBusyInfo("正在执行批量设置查看项的操作，请稍后！"))).Wait();
                Thread.Sleep(80);
                ColumnsDecalre.ToList().ForEach(e =>
                    {
                        // Every column's query flag ends equal to bl.
                        if (bl)
                            e.IsSelectToDetailCollectingQuery = true;
                        else
                            e.IsSelectToDetailCollectingQuery = false;
                    });

                //--是否全部选中。
                if (bl)
                {
                    // The collection is cleared in both branches and refilled from ColumnsDecalre
                    // only when selecting all. Afterwards it holds exactly the columns whose flag
                    // is true.
                    SelectedDCLeftShow.Clear();
                    foreach (ColumnTemp ctTemp in ColumnsDecalre)
                    {
                        // The key is the column name, an underscore and the label text, so a
                        // column sb_no labelled 申报号 gives sb_no_申报号.
                        SelectedDCLeftShow.Add(ctTemp.columnName + "_" + ctTemp.lableContent, ctTemp);
                    }
                }
                else
                {
                    SelectedDCLeftShow.Clear();
                }
                // The busy message is cleared on both the normal path and the catch path, so it
                // cannot stay on screen after a failure.
                Application.Current.Dispatcher.Invoke(new Action(() => App.CurrentApp.MainUI.ClearBusyInfo()));
            }
            catch (Exception exx)
            {
                Application.Current.Dispatcher.Invoke(new Action(() => App.CurrentApp.MainUI.ClearBusyInfo()));
                // Errors are recorded and swallowed, so the caller never sees an exception. Flags
                // set before the failure stay as they are.
                App.CurrentApp.ErrorRecord(exx);
            }
        }
    }
}
