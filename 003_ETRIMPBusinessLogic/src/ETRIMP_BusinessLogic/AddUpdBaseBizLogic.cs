/*
 * Validates and normalizes fields of a data entity by reading and writing its properties through
 * reflection, and records error messages for display. A caller first passes the entity, two
 * message collections, an error-flag entity and field metadata to SetProperty. The field checks
 * then read values through GetValue, write corrected values through SetValue, and report problems
 * through SetMsg or by adding directly to the collections. Messages starting with "*" go to the
 * first collection and set a boolean property of the same name on the error entity. Field metadata
 * is looked up by field name, and its "FieldChsName" entry supplies the text used in messages.
 */
namespace ETRIMP_BusinessLogic
{
    using ETRIMP_Common;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Reflection;

    /// <summary>
    /// 业务逻辑层基类
    /// </summary>
    public class AddUpdBaseBizLogic
    {

        #region 实体属性操作方法

        /// <summary>
        /// 取实体属性字串表示
        /// </summary>
        /// <param name="dataEntity">根据值类型实体</param>
        /// <param name="proName">属性名称</param>
        /// <param name="format">格式化字符串</param>
        /// <returns>数值的字符串表示</returns>
        public string GetPStrValue(object dataEntity, string proName, string format = null)
        {
            // The lookup matches a public property by exact name; when none matches, p is null and
            // the overload below returns null.
            Type t = dataEntity.GetType();
            PropertyInfo p = t.GetProperty(proName);
            return GetPStrValue(dataEntity, p, format);
        }


        /// <summary>
        /// 取实体属性字串表示
        /// </summary>
        /// <param name="dataEntity">实体</param>
        /// <param name="pro">属性</param>
        /// <param name="format">格式化字符串</param>
        /// <returns>数值的字符串表示</returns>
        public string GetPStrValue(object dataEntity, PropertyInfo pro, string format = null)
        {
            // A missing property gives null, while a property whose value is null gives an empty
            // string.
            if (pro == null)
                return null;
            object propertyValue = pro.GetValue(dataEntity, null);
            if (propertyValue == null)
                return string.Empty;
            // DateTime and DateTime? values default to "yyyy-MM-dd" (for example 2011-05-03) when
            // no format is given; a supplied format is passed to ToString unchanged. Other types
            // use their own ToString.
            if (pro.PropertyType.Equals(typeof(DateTime)))
                if (format != null)
                    return ((DateTime)propertyValue).ToString(format);
                else
                    return ((DateTime?)propertyValue).Value.ToString("yyyy-MM-dd");
            else if (pro.PropertyType.Equals(typeof(DateTime?)))
                if (format != null)
                    return ((DateTime?)propertyValue).Value.ToString(format);
                else
                    return ((DateTime?)propertyValue).Value.ToString("yyyy-MM-dd");
            else
                return propertyValue.ToString();
        }

        /// <summary>
        /// 给实体属性赋值
        /// </summary>
        /// <param name="dataEntity">数据实体</param>
        /// <param name="proName">属性名称</param>
        /// <param name="value">数据值</param>
        public void SetPValue(object dataEntity, string proName, object value)
        {
            // When no property matches, p is null and the overload below does nothing.
            Type t = dataEntity.GetType();
            PropertyInfo p = t.GetProperty(proName);
            SetPValue(dataEntity, p, value);
        }

        /// <summary>
        /// 给实体属性赋值
        /// </summary>
        /// <param name="dataEntity">实体属性</param>
        /// <param name="pro">属性</param>
        /// <param name="value">数据值</param>
        public void SetPValue(object dataEntity, PropertyInfo pro, object value)
        {
            if (pro == null)
                return;
            // An empty string is replaced by 0 for Int32 and double properties and by 0m for
            // decimal ones, so a cleared input stores zero instead of a string the numeric
            // property cannot take.
            if (pro.PropertyType.Equals(typeof(Int32)) || pro.PropertyType.Equals(typeof(double)))
            {
                if (value.Equals(string.Empty))
                    value = 0;
            }
            else if (pro.PropertyType.Equals(typeof(decimal)))
            {
                if (value.Equals(string.Empty))
                    value = 0m;
            }
            pro.SetValue(dataEntity, value, null);
        }

        #endregion

        #region 属性初始化

        /// <summary>
        /// Must be called before any other member that uses these fields. It stores references, so
        /// messages added later appear in the caller's own collections.
        /// </summary>
        public void SetProperty(object dataEntiy, ObservableCollection<string> ListErroOne, ObservableCollection<string> ListErroTwo, object errorEntity, string tableName, string keyName, string keyValue, string entityName, Dictionary<string, Dictionary<string, string>> dicFiledInfo)
        {
            this.dataEntiy = dataEntiy;
            this.ListErroOne = ListErroOne;
            this.ListErroTwo = ListErroTwo;
            this.errorEntity = errorEntity;
            this.tableName = tableName;
            this.keyName = keyName;
            this.keyValue = keyValue;
            this.entityName = entityName;
            this.dicFiledInfo = dicFiledInfo;
        }


        #endregion

        #region 获取或为属性赋值

        /// <summary>
        /// 取传入字段值
        /// </summary>
        /// <param name="filedName">字段名</param>
        /// <returns>字段值</returns>
        public string GetValue(string filedName)
        {
            // Returns null when the entity has no such property and an empty string when its value
            // is null.
            return GetPStrValue(this.dataEntiy, filedName);
        }

        /// <summary>
        /// 为实体类的指定字段赋值
        /// </summary>
        /// <param name="filedName">字段名</param>
        /// <param name="value">值</param>
        /// <param name="isSetValue">是否要为实体类赋值</param>
        public void SetValue(string filedName, object value, bool isSetValue = true)
        {
            // Passing false turns this into a no-op, so a check can validate without writing back.
            if (isSetValue)
            {
                SetPValue(this.dataEntiy, filedName, value);
            }
        }

        #endregion

        #region 设置错误信息集合和错误标识


        /// <summary>
        /// 设置错误信息集合和错误标识
        /// </summary>
        /// <param name="filedName">字段名</param>
        /// <param name="erroMsg">错误信息</param>
        public void SetMsg(string filedName, string erroMsg, bool isShowError = true)
        {
            // Nothing is recorded when display is off, the message is null, or it is one character
            // or shorter, so a lone "*" is ignored.
            if (!isShowError) return;

            if (erroMsg == null) return;

            if (erroMsg.Length <= 1) return;

            string ListerOne;

            // A leading "*" marks an error: all leading asterisks are stripped and the rest
            // trimmed, so "*格式错误 " becomes "格式错误". It is added once, and a bool property named
            // like the field is set true on the error entity.
            if (erroMsg.Substring(0, 1) == ErrFlag)
            {
                ListerOne = erroMsg.TrimStart(new char[] { '*' }).Trim();

                if (!ListErroOne.Contains(ListerOne))
                {
                    ListErroOne.Add(ListerOne);
                }

                SetPValue(this.errorEntity, filedName, true);
            }
            else
            {
                // Other messages are kept verbatim in the second list, also without duplicates.
                if (ListErroTwo.Contains(erroMsg)) return;

                ListErroTwo.Add(erroMsg);
            }
        }

        #endregion

        #region 生'产'发''票''验证

        /// <summary>
        /// Checks that the named field holds a year and month as yyyyMM; an empty value passes.
        /// Messages are added directly to the lists, without SetMsg's duplicate check.
        /// </summary>
        public void CheckSbym(string filedName)
        {

            Type dataEnityType = this.dataEntiy.GetType();

            Type errorEnityType = this.errorEntity.GetType();

            PropertyInfo errPro = dataEnityType.GetProperty(filedName);

            string str = errPro.GetValue(this.dataEntiy, null).ToString();

            if (string.IsNullOrEmpty(str))
            {
                return;
            }

            DateTime backOut;

            // The parse is exact: "201105" passes, while "2011-05" and "20115" fail and set the
            // field's error flag.
            if (!DateTime.TryParseExact(str, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out backOut))
            {
                this.ListErroOne.Add(string.Format("*{0}必须为日期格式，且如201105", this.dicFiledInfo[filedName]["FieldChsName"]));

                errorEnityType.GetProperty(filedName).SetValue(this.errorEntity, true, null);

                return;
            }

            // Years before 2000 are reported as errors and flagged.
            if (backOut.Year < 2000)
            {
                this.ListErroOne.Add(string.Format("*{0}必须大于等于2000年", this.dicFiledInfo[filedName]["FieldChsName"]));

                errorEnityType.GetProperty(filedName).SetValue(this.errorEntity, true, null);

                return;
            }

            // A year later than next year goes to the second list with its "*" kept and no flag.
            // Checked in 2024, 202512 passes and 202601 is reported.
            if (backOut.Year > (DateTime.Now.Year + 1))
            {
                this.ListErroTwo.Add(string.Format("*{0}小于等于{1}年", this.dicFiledInfo[filedName]["FieldChsName"], DateTime.Now.ToString("yyyy")));
                return;
            }
        }

        /// <summary>
        /// Normalizes PatternNo to a two-character code made only of digits and capital letters.
        /// </summary>
        public void sb_pc_fv()
        {
            string str = "";

            char rs;

            string patternNo;

            int i;

            str = GetValue("PatternNo");

            patternNo = str;

            #region 验证是否只包含数字和大写字母

            // Any other character clears the field and stops. An empty value passes the loop
            // unchanged.
            for (i = 0; i < patternNo.Length; i++)
            {
                rs = patternNo[i];

                if ((rs >= '0' && rs <= '9') || (rs >= 'A' && rs <= 'Z'))
                {
                    continue;
                }

                this.SetValue("PatternNo", "");

                return;
            }

            #endregion

            #region 不足两位时补0

            // A single letter gets "0" appended ("A" becomes "A0"), and a single digit gets "0"
            // prepended ("5" becomes "05"). Longer values are left as they are.
            if (str.Length != 0)
            {
                if (str.Length == 1 && !char.IsNumber(str[0]))
                {
                    str = str + '0';
                }
                else
                {
                    while (str.Length < 2)
                    {
                        str = '0' + str;
                    }
                }
            }

            #endregion

            #region 两位时第一位为数字、第二位不为数字则清空

            // A digit followed by a letter, such as "5A", is cleared, while "A0" and "05" are
            // kept.
            if (str.Length == 2 && char.IsNumber(str[0]) && !char.IsNumber(str[1]))
            {
                str = "";
            }

            #endregion

            // Values of three or more characters are written back unchanged.
            this.SetValue("PatternNo", str);
        }


        /// <summary>
        /// 验证位数
        /// </summary>
        /// <param name="iLength">位数</param>
        /// <param name="isSetValue">是否赋值,默认赋值</param>
        /// <param name="isShowError">是否返回错误信息</param>
        public void sb_no_fv(int iLength, bool isSetValue, bool isShowError)
        {
            // Normalizes PRODUCTNO by removing separators and left-padding with zeros to iLength,
            // then writes it back only if the length matches.
            string str = string.Empty;

            decimal d = 0;

            #region 验证生产编号

            str = this.GetValue("PRODUCTNO");

            if (string.IsNullOrEmpty(str))
            {
                return;
            }

            string sb = str;

            // The loop walks the unchanged copy sb while str is edited. Digits are summed into d,
            // and every occurrence of any character that is neither digit nor letter is removed.
            // "12-34" becomes "1234" with d = 10.
            foreach (char s in sb)
            {
                if (char.IsNumber(s))
                {
                    d = d + CommonFunctions.ToDecimal(s.ToString());
                }
                else if (!char.IsLetter(s))
                {
                    str = str.Replace(s.ToString(), "");
                }
            }

            // Padding happens only when some digit is nonzero and the cleaned value starts with a
            // digit. With iLength 5, "123" becomes "00123", while "000" is not padded.
            if (d > 0 && char.IsNumber(str[0]))
            {
                while (str.Length < iLength)
                {
                    str = "0" + str;
                }
            }

            // The message has no leading "*", so it goes to the second list and no error flag is
            // set.
            if (str.Length != iLength)
            {
                this.SetMsg("PRODUCTNO", "生产备案编号长度错误，标准为27位", isShowError);
                return;
            }

            // Only a value of the required length is written back, and only when isSetValue is
            // true.
            this.SetValue("PRODUCTNO", str, isSetValue);

            return;

            #endregion

        }

        /// <summary>
        /// 验证税务编号
        /// </summary>
        /// <param name="filedName">字段名称</param>
        public void bgd_no_fv(string filedName)
        {

            // The metadata must contain this field; the dictionary indexer throws
            // KeyNotFoundException otherwise.
            string erroMsg = dicFiledInfo[filedName]["FieldChsName"];

            string str;

            char s;

            string str1;

            int i;

            #region 未填写时按空值处理

            str = GetValue(filedName);

            if (str == null)
            {
                str = string.Empty;
            }

            #endregion

            #region 验证长度是否不少于21位

            // Values shorter than 21 characters get one message, and no further checks run.
            if (str.Length < 21)
            {
                SetMsg(filedName, erroMsg + "格式错误！");

                return;
            }

            #endregion

            #region 判断全部为数字

            str1 = str;

            // The first non-digit reports and leaves the loop, but the position checks below still
            // run.
            for (i = 0; i < str1.Length; i++)
            {
                s = str1[i];

                if (!char.IsNumber(s))
                {
                    SetMsg(filedName, erroMsg + "格式错误！");

                    break;
                }
            }

            #endregion

            #region 验证第19位及其后两位

            // Compares the 20th and 21st characters with a constant, then requires the 19th
            // character to be "0". Every failure sends the same text, and SetMsg's duplicate check
            // keeps it to one entry.
            if (str.Substring(19, 2) == TelvaLin.Common.Public.Const.kHaiGuanRelationHead)
            {
                SetMsg(filedName, erroMsg + "格式错误！");
            }

            if (str.Substring(18, 1) != "0")
            {
                SetMsg(filedName, erroMsg + "格式错误！");
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Returns ljdate unchanged when it has any non-whitespace content; otherwise it derives a
        /// "yyyy-MM" default from sbym.
        /// </summary>
        public string GetDefultLjdate(string ljdate, string sbym)
        {
            string strLjdate;

            if (string.IsNullOrWhiteSpace(ljdate))
            {
                strLjdate = "";
            }
            else
            {
                strLjdate = ljdate;
            }
            if (strLjdate.Equals("")) 
            {
                DateTime dt;
                // A valid sbym such as "201105" gives "2011-05", or "yyyy-01" when its month part
                // equals the constant. An unparsable sbym gives January of the current year.
                if (DateTime.TryParseExact(sbym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out dt))
                {
                    if (sbym.Substring(4, 2) == TelvaLin.Common.Public.Const.kHaiGuanRelationHead)
                    {
                        strLjdate = sbym.Substring(0, 4) + "-" + "01";
                    }
                    else
                    {
                        strLjdate = sbym.Substring(0, 4) + "-" + sbym.Substring(4, 2);
                    }
                }
                else
                {
                    dt = DateTime.Now;
                    strLjdate = (dt.ToString("yyyy-01"));
                }
            
            }
            else
            {
                return strLjdate;
            }
            return strLjdate;

        }



        #region 属性
        /// <summary>
        /// A message is treated as an error by SetMsg and flagged when its first character equals
        /// this flag.
        /// </summary>
        protected const string ErrFlag = "*";
        protected object dataEntiy = null;

        protected ObservableCollection<string> ListErroOne = null;

        protected ObservableCollection<string> ListErroTwo = null;

        /// <summary>
        /// Holds one boolean property per field, set true when that field has an error.
        /// </summary>
        public object errorEntity = null;

        protected string tableName = null;

        protected string keyName = null;

        protected string keyValue = null;

        protected string entityName = null;

        /// <summary>
        /// The outer key is the field name; the inner dictionary must hold a "FieldChsName" entry
        /// used in messages.
        /// </summary>
        protected Dictionary<string, Dictionary<string, string>> dicFiledInfo;

        #endregion

    }
}
