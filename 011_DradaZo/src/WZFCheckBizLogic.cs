/*
 * Field checks for one record's form, each reading current values through GetValue, querying
 * through a shared WZFBizLogic and reporting through SetMsg or writing fields back with SetValue.
 * Most checks return early when their field is empty, so they only act on entered values. Values
 * are spliced into SQL text after EscapeSql doubles their single quotes. The record's own table
 * and key come from tableName, keyName and keyValue, which lets the queries leave the current row
 * out of comparisons.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using ETRIMP_BusinessLogic;

namespace DradaZo
{
    public class WZFCheckBizLogic : AddUpdBaseBizLogic
    {
        /// <summary>
        /// One query helper per instance, shared by every check below.
        /// </summary>
        WZFBizLogic wzfBiz = new WZFBizLogic();
        private const string TbField = "sq_date";
 
        public void check_sq_date()
        {

            string strDate;
            DataSet ds = null;
            try
            {
                strDate = (string)GetValue(TbField);
                if (string.IsNullOrEmpty(strDate))
                {
                    return;
                }
                // Matches other rows whose zg_date falls on or before the entered date: the day
                // difference must be zero or more, so a row with zg_date on the same day
                // (difference 0) counts, while one a day later (difference -1) does not.
                ds = wzfBiz.QueryTable(string.Format("select to_char(zg_date ,'YYYY-MM-dd') from {0} where {1} != '{2}' and (to_date('{3}','yyyy-mm-dd') - to_date(to_char(zg_date ,'YYYY-MM-dd'),'yyyy-mm-dd'))>=0 ", tableName, keyName, EscapeSql(keyValue), EscapeSql(strDate)));
                // Any single matching row is enough to flag sq_date.
                if (ds != null && ds.Tables != null && ds.Tables[0].Rows.Count > 0)
                {
                    SetMsg(TbField, "录入日期应小于注销日期!", true);
                }
            }
            finally
            {
                // The finally block disposes the DataSet even when the query throws.
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        public void sq_date_fv(string filedName)
        {
            if (System.String.IsNullOrEmpty((string)GetValue(filedName)))
                return;
            // Counts rows whose sq_date equals the current sq_date value, whatever field name was
            // passed in.
            if (
                wzfBiz.Sel_TabCount(tableName, " where " + TbField + "='" + EscapeSql((string)GetValue(TbField)) + "'") > 0
                )
            {
                this.SetMsg(TbField, "注销日期应大于或等于发证日期!", true);
            }
        }

         [MethodImpl(MethodImplOptions.NoInlining)]
        public void chk_cpcode_nsrsbh(string fieldName)
        {
            string nsrsbhRule = "";
            string nsrsbhValue = "";
            string str4 = "";
            char ch2;
            // the field's rule is read from the settings: a field they do not name is not checked (as CheckUniqueBySqDateForce)
            if (!dicFiledInfo.ContainsKey(fieldName))
                return;
            nsrsbhRule = dicFiledInfo[fieldName]["datarule"];
            nsrsbhValue = (string)GetValue(fieldName);
            str4 = nsrsbhValue.Replace(@"\D", "");
            // Stops at the first character that is neither a letter nor a digit, so at most one
            // message is set; char.IsLetter also accepts non-Latin letters.
            for (int counter = 0; counter < str4.Length; counter++)
            {
                ch2 = str4[counter];
                if (!char.IsLetter(ch2) && !char.IsNumber(ch2))
                {
                    this.SetMsg(fieldName, nsrsbhRule + "有误", true);
                    break;
                }
            }
            // The cleaned value is written back only when it differs in length from what was
            // entered.
            if (str4.Length != nsrsbhValue.Length)
            {
                this.SetValue(fieldName, str4, true);
            }
        }

        /// <summary>
        /// CHECK数据重复
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckUniqueBySqDateForce(string fieldName)
        {
            string field = fieldName;

            if (string.IsNullOrEmpty((string)GetValue(field)))
                return;

            if (!dicFiledInfo.ContainsKey(field))
                return;
            // Passes the current record's key along with the field value; any count above zero
            // marks the value as a duplicate.
            if (wzfBiz.Sel_unique_wtdb(tableName, field, (string)GetValue(field), keyName, keyValue) > 0)
            {
                this.SetMsg(field, dicFiledInfo[fieldName]["datarule"] + "已存在", true);
                return;
            }
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void wt_nsrdj_no_Default()
        {
            string nsrdj_no;
            DataTable dt = null;
            nsrdj_no = (string)GetValue("nsrdj_no_sb");
            if (string.IsNullOrEmpty(nsrdj_no))
            {
                return;
            }
            // Only the first returned row is used.
            dt = wzfBiz.Sel_ds_maxsqdate(nsrdj_no).Tables[0];
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // DBNull columns become empty strings through ToString, and nsrdj_no is then
                    // cleared.
                    this.SetValue("nsrdj_no_sb1", dt.Rows[0]["nsrdj_no_sb1"].ToString(), true);
                    this.SetValue("nsrsbh", dt.Rows[0]["nsrsbh"].ToString(), true);
                    this.SetValue("nsrmc", dt.Rows[0]["nsrmc"].ToString(), true);
                    this.SetValue("sq_date", dt.Rows[0]["sq_date"].ToString(), true);
                    this.SetValue("zg_date", dt.Rows[0]["zg_date"].ToString(), true);
                    this.SetValue("nsrdj_no", "", true);
                }
            }
        }

        /// <summary>
        /// 验证 纳税人登记号（以数据库为准）
        /// </summary>
        /// <param name="fieldName">该项字段名称</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void wtdb_nsrdj_no_sb_fv(string fieldName)
        {
            string NsrsbValue = (string)GetValue(fieldName);
            string nsrdj_no = (string)GetValue("nsrdj_no");

            if (String.IsNullOrEmpty(NsrsbValue))
                return;
            
            // The check runs only when nsrdj_no is exactly empty; a null value skips it, because
            // "".Equals(null) is false.
            if ("".Equals(nsrdj_no))
            {
                // A result of 0 means no matching registration number was found.
                int flag = wzfBiz.Sel_wtdb_nsrdj_sb(fieldName, NsrsbValue, keyName, keyValue);
                if (flag == 0)
                {
                    this.SetMsg(fieldName, "没有对应登记号", true);
                }
            }
        }

        private static string EscapeSql(string value)
        {
            // Doubling quotes keeps the value inside its quoted literal, e.g. a'b becomes a''b;
            // null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
