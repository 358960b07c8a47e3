using System;
using System.Data;
using System.Linq;
using ETRIMP_BusinessLogic;
using EvmeBex;

namespace SyneTiaBizLogic
{
    /// <summary>
    /// 证明单证采集 录入校验 (field checks of the certificate edit dialogs) over the base checks of AddUpdBaseBizLogic.
    /// </summary>
    public partial class CheckBizLogic : AddUpdBaseBizLogic
    {
        private readonly DataOperate dataOperate = new DataOperate();

        /// <summary>
        /// 校验字段值在表中不重复 (the row being edited, keyName = keyValue, is not counted).
        /// isError: a repeat is an error (flags the field) rather than a warning.
        /// </summary>
        public void CheckUniqueByNo(string filedName, bool isError)
        {
            string value = GetValue(filedName);
            if (string.IsNullOrEmpty(value))
                return;

            DataSet ds = dataOperate.Query(tableName, new[] { Tuple.Create(filedName, QueryCondition.等于, (object)value) });
            int same = ds.Tables[0].Rows.Cast<DataRow>()
                .Count(r => string.IsNullOrEmpty(keyValue) || !ds.Tables[0].Columns.Contains(keyName) || r[keyName].ToString() != keyValue);
            if (same > 0)
            {
                string caption = dicFiledInfo != null && dicFiledInfo.ContainsKey(filedName) && dicFiledInfo[filedName].ContainsKey("FieldChsName")
                    ? dicFiledInfo[filedName]["FieldChsName"] : filedName;
                SetMsg(filedName, (isError ? ErrFlag : "") + string.Format("【{0}】数据库已存在相同的数据", caption), true);
            }
        }
    }
}
