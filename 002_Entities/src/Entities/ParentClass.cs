using System.Reflection;
using System.Runtime.CompilerServices;
using Entities.Annotations;

namespace Entities
{
    /// <summary>
    /// 电票类扩展属性条目基类
    /// 所有的查询类接口类都继承这个类
    /// </summary>
    public class ParentClass : SelectedBase, IParentClass, DetailEntities.Selected
    {
        /// <summary>Memo column of another program version the verification screen (016) writes back; a field, so the property-driven table and entity copies of every record type stay as they were.</summary>
        public string EntityCBMemo;
        /// <summary>
        /// 主键值
        /// </summary>
        private string PKValue;
        /// <summary>
        /// 通过名称取属性的值
        /// </summary>
        /// <param name="value">属性值</param>
        /// <returns>属性值</returns>
        public string GetValue(string value)
        {
            // Only the first custom attribute of each property is examined; a property whose first
            // attribute is not Property makes the cast yield null and throws on .Value.
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                var attrs = property.GetCustomAttributes(false);

                if (attrs.Length > 0)
                {
                    if ((attrs[0] as Property).Value == value)
                    {
                        // Returns null if the matched property currently holds null.
                        return property.GetValue(this, null)?.ToString();
                    }

                }
            }
            return null;
        }
        /// <summary>
        /// 获取主键的名称
        /// </summary>
        /// <returns>主键的名称</returns>
        public string GetPrimaryKeyName()
        {
            // The key name is cached after the first successful lookup; if no property is marked,
            // it stays empty and the search repeats on each call.
            if (string.IsNullOrEmpty(PKValue)) //不存在
            {
                FindKeyName();
            }
            return PKValue;
        }

        /// <summary>
        /// 查找主键
        /// </summary>
        private void FindKeyName()
        {
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                var attrs = property.GetCustomAttributes(false);

                if (attrs.Length > 0)
                {
                    // A Property attribute with Value "Key" marks the primary key; the first such
                    // property found wins.
                    if ((attrs[0] as Property).Value == "Key") //数值为Key，则为主键
                    {
                        PKValue = (string)property.Name;
                        break;
                    }

                }
            }
        }
        /// <summary>
        /// 获得主键的值
        /// </summary>
        /// <returns>获得主键的值</returns>
        public string GetPrimaryKeyValue()
        {
            if (string.IsNullOrEmpty(PKValue))
            {
                FindKeyName();
            }
            // Throws if no property is marked as key, or the key property's value is null.
            return GetType().GetProperty(PKValue).GetValue(this, null).ToString();
        }

        /// <summary>
        /// 设置主键的值
        /// </summary>
        /// <param name="value">值</param>
        public void SetPrimaryKeyValue(string value)
        {
            if (string.IsNullOrEmpty(PKValue))
            {
                FindKeyName();
            }
            // The key property must accept a string value, or SetValue throws.
            GetType().GetProperty(PKValue).SetValue(this, value, null);
        }

        #region 勾选与行键 (members of DetailEntities.Selected the detail-collection screen reads)
        /// <summary>
        /// 行键: the primary key value, taken when SetKey is called
        /// </summary>
        private string rowKey;

        /// <summary>
        /// 是否勾选 (the same flag as Selected, under the names the screens read)
        /// </summary>
        public bool IsSelected { get { return Selected; } set { Selected = value; } }
        public bool IsChecked { get { return Selected; } set { Selected = value; } }
        public bool Checked { get { return Selected; } set { Selected = value; } }
        public bool CheckBoxChecked { get { return Selected; } set { Selected = value; } }

        /// <summary>单证页的行标记、单证编号与单证选中状态 (the record-document page sets them); fields, so the property-driven table mapping stays as it was</summary>
        public string IndexTemp;
        public string DocCode;
        public bool DocState;

        /// <summary>
        /// 记下行键(主键值)
        /// </summary>
        public void SetKey()
        {
            rowKey = GetPrimaryKeyValue();
        }

        /// <summary>
        /// 行键: the key last set, else the primary key value
        /// </summary>
        public string GetKey()
        {
            return string.IsNullOrEmpty(rowKey) ? GetPrimaryKeyValue() : rowKey;
        }

        /// <summary>
        /// 唯一键: the row's type and key, so rows of two tables with the same key stay apart
        /// </summary>
        public string GetUniqueKey()
        {
            return GetType().Name + GetKey();
        }

        string DetailEntities.Selected.RelevancyCodeKey { get { return GetUniqueKey(); } } // explicit, as uuid below: AddUpdBaseVM.ResetDataEntiyValue sets every public property of an entity and threw on a read-only one
        string DetailEntities.Selected.ColumnCode { get { return GetUniqueKey(); } }

        public string SelectedType { get; set; }
        public string PageNO { get; set; }
        public string ItemNO { get; set; }
        public string DetailNO { get; set; }
        public string DeclarationFormNO { get; set; }
        public int SelectedStatus { get; set; }

        // the DBTS tab's names for the tick and the row key; explicit, so the property-driven table copies stay as they were
        bool DetailEntities.Selected.select { get { return Selected; } set { Selected = value; } }
        bool DetailEntities.Selected.Select { get { return Selected; } set { Selected = value; } }
        string DetailEntities.Selected.uuid { get { return GetUniqueKey(); } }
        bool DetailEntities.Selected.IsModuleSelected { get { return Selected; } set { Selected = value; } }
        #endregion
    }
}
