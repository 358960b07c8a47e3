/*
 * Helpers for declaration data. They check numeric text before it is put unquoted into SQL, and
 * write and adjust rows of the shyc_bgd progress table. They also shift YYYYMM month strings by a
 * number of months and build a certificate code in SQL. The rest are report-number lookups and
 * direct calls through to dataOperate. Most methods run their statement right away; Upd_lj only
 * returns its text for the caller to run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using System.Data;
using System.Globalization;

namespace TalviFen
{
    public partial class BizLogic
    {

        /// <summary>
        /// Accepts only text that decimal.TryParse reads with NumberStyles.Float under the
        /// invariant culture: sign, decimal point, exponent and surrounding spaces, but no
        /// thousands separators. It returns the trimmed original text, not the parsed value, so "
        /// 1.5e2 " becomes "1.5e2". Null or non-numeric input throws FormatException.
        /// </summary>
        private static string NumericSqlLiteral(string value)
        {
            decimal parsed;
            if (value == null || !decimal.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                throw new FormatException("Value is not a number: " + value);
            }
            return value.Trim();
        }

        /// <summary>
        /// 进度数据入库
        /// </summary>
        /// <param name="dt"></param>
        public void Ins_shyc_bgd(DataTable dt)
        {
            // One statement per row. An empty table gives an empty list to execute.
            string[] strSQL = new string[dt.Rows.Count];


            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // shyc_bgd_ID is the 1-based row position (i+1), not a value taken from the row.
                // Columns are read by position 0 to 3. If column 1 is not numeric, the loop throws
                // before anything has been executed.
                strSQL[i] = @"INSERT INTO shyc_bgd(shyc_bgd_ID, shyc_bgd_No, shyc_bgd_JD, shyc_bgd_KSSJ, shyc_bgd_JSSJ) VALUES("
                    + (i + 1) + ",'" + EscapeSqlLiteral(dt.Rows[i][0].ToString()) + "'," + NumericSqlLiteral(dt.Rows[i][1].ToString()) + ",'" + EscapeSqlLiteral(dt.Rows[i][2].ToString()) + "','" + EscapeSqlLiteral(dt.Rows[i][3].ToString()) + "')";
            }
            // All statements are handed over together after the whole table has been converted.
            dataOperate.UserDefineExecute(strSQL.ToList());
        }
        public void UpdCbJc(string max, string min)
        {
            // JD is set to max only for rows whose No equals min and whose JD is currently 100;
            // other rows are left unchanged.
            string strSql = @"UPDATE "
                                       + "shyc_bgd "
                                   + "SET "
                                       + "shyc_bgd_JD = " + NumericSqlLiteral(max) + " WHERE shyc_bgd_No='" + EscapeSqlLiteral(min) + "' AND (shyc_bgd_JD=100)";

            dataOperate.SqlExecute(strSql);
        }
        /// <summary>
        /// 查询差异条数
        /// </summary>
        /// <returns></returns>
        public int GetDifferentRows(string sql)
        {

            // No counting happens here; the caller's SQL is run and SqlExecute's return value is
            // passed straight back.
            var result = dataOperate.SqlExecute(sql);

            return result;
        }
        /// <summary>
        ///    累加n月
        /// </summary>
        /// <returns></returns>
        public string Sb_ymAddMonth(string sb_ym, int num)
        {
            string sz_yf = string.Empty;
            int n_yf = 0;
            int n_y = 0, n_m = 0;
            string sb_ym1 = sb_ym;
            // Any input that is not exactly six characters long is returned unchanged.
            if (sb_ym.Length == 6)//YYYYMM
            {
                try
                {
                    string strY = sb_ym.Substring(0, 4);
                    int n;
                    // A non-numeric year part returns the input unchanged instead of throwing.
                    if (!int.TryParse(strY, out n))
                    {
                        return sb_ym1;
                    }
                    sz_yf = sb_ym.Substring(4, 2);
                    if (!int.TryParse(sz_yf, out n))
                    {
                        return sb_ym1;
                    }
                    // n_yf is the 1-based month plus the offset, and it may go past 12 or below 1.
                    n_yf = int.Parse(sz_yf) + num;
                    // Example: month 11 plus 3 gives 14, so n_y is 1 and n_m is 2, meaning the
                    // next year, month 02. Month 12 plus 0 gives 12, so n_m is 0 and is corrected
                    // to month 12 with n_y 0.
                    if (n_yf >= 0)
                    {
                        n_y = n_yf / 12;
                        n_m = n_yf % 12;
                        if (n_m == 0)
                        {
                            n_m = n_m + 12;
                            n_y = n_y - 1;
                        }
                    }
                    else
                    {
                        // Example: month 01 minus 3 gives -2, so n_y is 0-1 = -1 and n_m is -2+12
                        // = 10, meaning October of the previous year. Month 01 minus 13 gives -12,
                        // so n_y is -2 and n_m is 12.
                        n_y = n_yf / 12 - 1;
                        n_m = n_yf % 12 + 12;
                    }
                    // PadLeft keeps at least four digits for small years and never shortens a
                    // five-digit result.
                    strY = (int.Parse(strY) + n_y).ToString().PadLeft(4, '0');
                    sz_yf = n_m.ToString().PadLeft(2, '0');
                    sb_ym = strY + sz_yf;
                    sb_ym1 = sb_ym;
                }
                catch (Exception)
                { throw; }
            }

            return sb_ym1;
        }
        /// <summary>
        /// 统计sb表最大字段值
        /// </summary>
        /// <param name="colname"></param>
        /// <param name="tabname"></param>
        /// <param name="qual"></param>
        /// <returns></returns>
        public string Check_sb_Max_Col(string colname, string tabname, params string[] qual)
        {
            // Only qual[0] is used. An empty array or a null first element adds no WHERE, and any
            // extra elements are ignored.
            string strSql = "SELECT MAX(" + colname + ") FROM " + tabname
                                                + (qual.Length == 0 || qual[0] == null ? "" : " WHERE " + qual[0]);

            return dataOperate.Get_First_Column(strSql).ToString();
        }

        /// <summary>
        /// 更新相应表sb_ym
        /// </summary>
        /// <returns></returns>
        public string Upd_lj(string tabName, string sb_ym, string keyValue, string keyName = "tshz_fk_ID")
        {
            // Returns the text without running it. With tabName "T" the statement updates T_hz,
            // setting T_sb_ym_zh where T_YM has the same sb_ym and keyName matches keyValue.
            string sSql = "UPDATE " + tabName + "_hz SET " + tabName + "_sb_ym_zh='" + EscapeSqlLiteral(sb_ym) + "' WHERE " + tabName
                                                + "_YM='" + EscapeSqlLiteral(sb_ym) + "' AND " + keyName + "='" + EscapeSqlLiteral(keyValue) + "'";

            return sSql;
        }
        /// <summary>
        /// 对病害进行解译入库
        /// </summary>
        /// <param name="list"></param>
        public void UpdateNsbData(List<string> list)
        {
            dataOperate.UserDefineExecute(list);
        }      

       /// <summary>
        /// 构建电子证书唯一码
        /// </summary>
        /// <param name="fklx"></param>
       public void Set_dzcode(string fklx)
{
 // fklx is checked as numeric because it is put unquoted into every zs_fklx comparison below.
 fklx = NumericSqlLiteral(fklx);
 // For each rzjg_rzjg row the code is built from: rzjg_公司编号; rzjg_单位结构 passed to dbo.fn_pad_left
 // with 3 and '0'; today's date in convert style 112; and the count of dzzs_zs rows with this fklx
 // plus one, zero-filled to five digits. For example, a count of 41 gives 42 and then '00042'. A
 // number longer than five digits gives ''.
 string sql = "select rzjg_公司编号 +dbo.fn_pad_left(convert(varchar(20),rzjg_单位结构), 3, '0')"
 +"+convert(varchar(20),getdate(),112)+case when len(convert(varchar(20),(select count(*)+1 from dzzs_zs where zs_fklx="+fklx+")))=1 then '0000'+ convert(varchar(20),(select count(*)+1 from dzzs_zs where zs_fklx="+fklx+"))"
+"when len(convert(varchar(20),(select count(*)+1 from dzzs_zs where zs_fklx="+fklx+")))=2 then '000'+ convert(varchar(20),(select count(*)+1 from dzzs_zs where zs_fklx="+fklx+")) " 
+"when len(convert(varchar(20),(select count(*)+1 from dzzs_zs where zs_fklx="+fklx+")))=3 then '00'+ convert(varchar(20),(select count(*)+1 from dzzs_zs where zs_fklx="+fklx+"))" 
+"	when len(convert(varchar(20),(select count(*)+1 from dzzs_zs where zs_fklx="+fklx+")))=4 then '0'+ + convert(varchar(20),(select count(*)+1 from dzzs_zs where zs_fklx="+fklx+"))" 
+"	when len(convert(varchar(20),(select count(*)+1 from dzzs_zs where zs_fklx="+fklx+")))=5 then + convert(varchar(20),(select count(*)+1 from dzzs_zs where zs_fklx="+fklx+"))" 
+"	else '' end as sql  from rzjg_rzjg";
dataOperate.SqlExecute(sql);
}
      public object Get_First_Column(string sql)
      {
          return dataOperate.Get_First_Column(sql);
      }
     
        /// <summary>
        /// 查询材料报告编号信息
        /// </summary>
        /// <param name="ldlp_no"></param>
        /// <param name="sb_no"></param>
        /// <returns></returns>
        public DataSet SelectHwcksbSb_pcData(string ldlp_no,string sb_no)
        {
            // Returns distinct rows of report number, SB_NO and HWCKSB_FK_ID for one ldlp_no and
            // sb_no. The WHERE tests QX.SB_QX_MC against a list of method names. Because of this,
            // rows without a matching SB_QX are filtered out even though the join is a LEFT JOIN,
            // and repeated names in the list do not change the result.
            string sSql = "SELECT DISTINCT DBO.FN_GET_CKSB_BGD_ZHBH(HH.HWCKSB_GCH_FK_BH,HH.HWCKSB_LDLP_NO_BH,GC.GCH_BGD_XM) BGD_NO, " 
              +  "       SB_NO , HH.HWCKSB_FK_ID FROM HWCKSB_SB_PC HH,JJ_GCH GC , SB_SB_JCB SS LEFT JOIN " 
              +  "SB_QX QX ON QX.ID= SS.SB_QX_FK_ID WHERE (QX.SB_QX_MC = '射线' OR QX.SB_QX_MC = '超声' OR QX.SB_QX_MC = '超声衍射' OR "
              +  "QX.SB_QX_MC = '衍射时差法' OR QX.SB_QX_MC = '衍时法超声' OR QX.SB_QX_MC = '数字射线' OR QX.SB_QX_MC = 'CR' OR "
              +   "QX.SB_QX_MC = '超声+超声' OR  QX.SB_QX_MC ='磁粉' OR  QX.SB_QX_MC ='渗透' OR "    
              +   "QX.SB_QX_MC = '相控阵'OR QX.SB_QX_MC ='TOFD' OR  QX.SB_QX_MC ='射线' OR QX.SB_QX_MC ='超声' OR QX.SB_QX_MC ='衍射时差法' OR "            
              +   "QX.SB_QX_MC = '衍时法超声' OR QX.SB_QX_MC ='数字射线'OR QX.SB_QX_MC ='CR'OR QX.SB_QX_MC ='超声+超声' OR "
              +   "QX.SB_QX_MC ='射线+射线')AND HH.HWCKSB_LDLP_NO_BH='" + EscapeSqlLiteral(ldlp_no) + "' AND SS.SB_NO='" + EscapeSqlLiteral(sb_no) + "' AND "
              +   "SS.HWCKSB_FK_ID = HH.HWCKSB_FK_ID AND SS.SBGCH_ID_FK_BH = GC.ID";
              return dataOperate.Exec_Sql_Get_DataSet(sSql);
        }

        /// <summary>
        ///  现在表中是否存在给定条件的数据(keys)
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public DataSet SelectTssb_Keys(string keys)
        {
            // keys is inserted as written after "1=1 and", so the caller must supply a complete
            // condition. The result is a one-row count.
            string sql = @"SELECT COUNT(*) FROM "
                + "tssb where 1=1 and " + keys + ";";

            return dataOperate.Exec_Sql_Get_DataSet(sql);
        }
        /// <summary>
        /// 查询相应报告编号是否存在并返回SB_FK_ID
        /// </summary>
        /// <param name="bgd_no"></param>
        /// <returns></returns>
        public DataSet GetBgd_noData(string bgd_no)
        {
            
            // Same query as SelectHwcksbSb_pcData, but rows are matched on GC.GCH_BGD_XM instead
            // of ldlp_no and sb_no.
            string sSql = "SELECT DISTINCT DBO.FN_GET_CKSB_BGD_ZHBH(HH.HWCKSB_GCH_FK_BH,HH.HWCKSB_LDLP_NO_BH,GC.GCH_BGD_XM) BGD_NO, "
             + "SB_NO , HH.HWCKSB_FK_ID FROM HWCKSB_SB_PC HH,JJ_GCH GC , SB_SB_JCB SS "
             + "LEFT JOIN SB_QX QX ON QX.ID= SS.SB_QX_FK_ID WHERE (QX.SB_QX_MC = '射线' OR QX.SB_QX_MC = '超声' OR QX.SB_QX_MC = '超声衍射' OR "
             + "QX.SB_QX_MC = '衍射时差法' OR QX.SB_QX_MC = '衍时法超声' OR QX.SB_QX_MC = '数字射线' OR QX.SB_QX_MC = 'CR' OR "

             + "QX.SB_QX_MC ='超声+超声'  OR QX.SB_QX_MC ='磁粉' OR QX.SB_QX_MC ='渗透' OR "
			 +"QX.SB_QX_MC = '相控阵'OR QX.SB_QX_MC ='TOFD' OR QX.SB_QX_MC ='射线' OR QX.SB_QX_MC ='超声' OR QX.SB_QX_MC ='衍射时差法' OR "
			 +"QX.SB_QX_MC = '衍时法超声' OR QX.SB_QX_MC ='数字射线'OR QX.SB_QX_MC ='CR'OR QX.SB_QX_MC ='超声+超声' OR "
			 +"QX.SB_QX_MC ='射线+射线') AND GC.GCH_BGD_XM='" + EscapeSqlLiteral(bgd_no) + "' AND HH.HWCKSB_FK_ID = SS.HWCKSB_FK_ID AND SS.SBGCH_ID_FK_BH = GC.ID " ;

            return dataOperate.Exec_Sql_Get_DataSet(sSql);
         
        }
        /// <summary>
        /// 统计无损检测见证条数并返回条数
        /// </summary>
        /// <returns></returns>
        public int SelCount(string sql)
          {
              // int.Parse throws FormatException if SqlExecute's result is not integer text.
              return int.Parse(dataOperate.SqlExecute(sql).ToString());
          }
        
    }
}
