/*
 * Holds four text values as a plain mutable object whose properties only read and write their
 * backing fields, with no change notification and no validation, so every value starts as null.
 */
namespace Entities
{
    /// <summary>
    /// 单位类型表
    ///表名：BS_UnitType
    ///</summary>
    public class UnitType
    {   
              
        private string _unitcode_ID;
        private string _unitcode;
        private string _unitname;
        private string _note;

        /// <summary>
        /// Like the other properties, this one stores any string as given, null and empty included.
        /// </summary>
        public string unitcode_ID { get { return _unitcode_ID; } set { _unitcode_ID = value; } }
               
        /// <summary>
        ///单位ID(数据类型字典表外键）
        /// </summary>
        public string unitcode { get { return _unitcode; } set { _unitcode = value; } }
               
        /// <summary>
        ///单位名称（数据类型字典表键值）
        /// </summary>
        public string unitname { get { return _unitname; } set { _unitname = value; } }
               
        /// <summary>
        ///备注
        /// </summary>
        public string note { get { return _note; } set { _note = value; } }
    }
}
