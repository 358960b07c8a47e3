/*
 * Prepares the export record behind this add-or-edit view and fills its bound properties. Initial
 * sets the table and key names, loads the table's column names, and resets the business-type
 * selections. With no KeyValue it builds a new record: it reuses the last saved record as a
 * template when there is one, otherwise it creates an empty one and looks up the credit code
 * through GetApiNameByConfig. With a KeyValue it loads that record instead. _isInital stays true
 * for the whole call.
 */
using DetailEntities.SC;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_DetailCollectingApp.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 修改或增加生产企业出口的实体数据
    /// </summary>
    public partial class ModifyOrAddSCExportViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// 业务类型按钮选中事件 缴费类型赋值
        /// </summary>
        public ICommand YwlxCheckedClickCommand
        {
            get
            {
                // Each read of the property creates a new RelayCommand instance.
                return new RelayCommand(YwlxCheckedClickExecute);
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void Initial()
        {
            //正在初始化
            _isInital = true;
            _tableName = "hwcksb_info";
            _keyName = "bussid";

            //获取该表所有列的名称
            tableColumnNames = scExportData.GetTableColNames(_tableName);
            ayt9cgVjl4 = scExportData.jUT992RPF5();

            //初始化业务类型
            if (resetBusinessTypeTick == null)
            {
                // The delegate is stored once, so later calls to Initial reuse the same instance.
                resetBusinessTypeTick = ResetBusinessTypeTick;
            }
            // Applies the reset to every business type in the global collection before any record
            // values are shown.
            GlobalSystemParam.CollectionYwlx.ForEach(resetBusinessTypeTick);

            if (string.IsNullOrEmpty(KeyValue))
            {
                //1.构建企业出口对象
                //有上次数据时从数据库加载
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    // Only the first row is used; an empty result falls through to a new object.
                    DataEntity = scExportData.QueryEntityByColum<hwcksb_info>(_tableName, _keyName, LastKeyValue).FirstOrDefault();
                }

                // Reached when there is no LastKeyValue or its lookup returned no row.
                if (DataEntity == null)
                {
                    //初次添加新建对象
                    DataEntity = new hwcksb_info();
                    // Only the fresh credit-code lookup in GetApiNameByConfig follows for a blank
                    // record; no template fields are copied.
                    DataEntity.bussid = Guid.NewGuid().ToString();
                    GetApiNameByConfig();
                    TextLjDate = null;
                }
                else
                {
                    // The previous record serves as a template; continueFields is passed with it
                    // to ConstructEntityWhenAdd.
                    ConstructEntityWhenAdd(DataEntity, continueFields);
                    TextLjDate = ConvertStringToDateTime(DataEntity);
                }

                //防止保存相同ID
                DataEntity.bussid = Guid.NewGuid().ToString();
                // Stored as text in yyyy-MM-dd form, not as a DateTime.
                DataEntity.exportdate = DateTime.Now.ToString("yyyy-MM-dd");
                JxsDate = null;
            }
            else
            {
                // Indexing with [0] expects at least one row; an empty result throws here, unlike
                // the FirstOrDefault lookup above.
                DataEntity = scExportData.QueryEntityByColum<hwcksb_info>(_tableName, _keyName, KeyValue)[0];
                TextLjDate = ConvertStringToDateTime(DataEntity);
                JxsDate = DataEntity.jxs_date;
            }

            ErroEntity = new SCExportIsErrorEntity();
            // A null business type is shown as an empty string.
            BusinessType = DataEntity.fac99chr1 == null ? string.Empty : DataEntity.fac99chr1;
            CmcodeText = DataEntity.cmcode;
            SbCmcodeText = DataEntity.productno;

            //初始化完成
            _isInital = false;
        }

        /// <summary>
        /// 根据单位编码从企业信息中获取社会信用代码，查不到时取默认信息
        /// </summary>
        private void GetApiNameByConfig()
        {
            Dictionary<string, object> keyValues = new Dictionary<string, object>();
            keyValues.Add("cmcode", DataEntity.cmcode);
            keyValues.Add("flag", "1");
            DataTable dt = scExportData.SelectFromTableName("corp_info", keyValues);
            // Only the first matching row is read.
            if (dt != null && dt.Rows.Count > 0)
            {
                DataEntity.Fsocialcentercreditcode = dt.Rows[0]["Fsocialcentercreditcodesmall"].ToString();
                return;
            }

            // Removing cmcode leaves flag = 1 as the only filter for the default table.
            keyValues.Remove("cmcode");
            DataTable defaultDt = scExportData.SelectFromTableName("corp_default", keyValues);
            if (defaultDt != null && defaultDt.Rows.Count > 0)
            {
                // If neither table returns a row, Fsocialcentercreditcode keeps whatever value it
                // already had.
                DataEntity.Fsocialcentercreditcode = defaultDt.Rows[0]["fsocialcentraloverturecode"].ToString();
            }
        }
    }
}
