/*
 * Reads the row-count and check figures a business-logic object returns for a declaration, to
 * decide whether it passes, and turns placeholder dates in a DataTable into null or the current
 * time. It also builds SQL text for year-based queries. Check_tab queries through _bizLogic and
 * appends a message to the caller's StringBuilder whenever it returns false. The three Fk*_cl_year
 * builders share one pattern: build an optional first select, then append the same " union all
 * select * from … left join … where 1=1" tail.
 */
using System;
using System.Data;
using ElraDor.Helper;
using TalviFen;
using System.Text;
using ETRIMP_BusinessLogic;

namespace DalraRex.ViewModel
{
    public partial class TradeFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// Returns true when the declaration passes. On failure it appends one message to str and
        /// returns false. An empty result, a zero count or a non-positive count all count as
        /// passing.
        /// </summary>
        public bool Check_tab(Declare item, ref string sb_ym, bool single, StringBuilder str)
        {
            bool re = false;
            string s_sql = string.Empty;
            string sql = string.Empty;
            DataSet _ds = null;
            bool _re2 = false;
            int _nCountTemp = 0;

            // Passes "a66" as the third query argument when item.Ds's first table has that column,
            // and "a69" otherwise.
            sql = "a69";
            if (item.Ds.Tables[0].Columns.Contains("a66"))
            {
                sql = "a66";
            }
            // For this bag type, c_107 is filled from GetRowCount and true is returned without
            // querying or running any check.
            if (item.BagType == BagType.ÒÕêÇ)
            {
                item.c_107 = _bizLogic.GetRowCount(item.c_93, "");
                return true;
            }
            _ds = _bizLogic.GetDataSetByStr(item.c_93, s_sql, sql);
            try
            {
                if (_ds != null && _ds.Tables.Count > 0)
                {
                    if (_ds.Tables[0].Rows.Count <= 0)
                    {
                        return true;
                    }
                    // int.Parse throws on a DBNull or non-numeric A9. Because this sits inside the
                    // try, the finally still disposes _ds.
                    item.c_107 = int.Parse(_ds.Tables[0].Rows[0]["A9"].ToString());
                    if (item.c_107 <= 0)
                    {
                        return true;
                    }
                    // The codes 2014, 2015, 2016 and 2011 skip this block. For other codes under
                    // single, the check fails unless one of the following conditions clears it.
                    // For example, c_93 "11" with c_107 = 2 fails and appends the message.
                    if (single && item.c_93 != "2014" && item.c_93 != "2015" && item.c_93 != "2016" && item.c_93 != "2011")
                    {
                        _re2 = true;
                        if (_ds.Tables[0].Columns.Contains("Rows") && int.Parse(_ds.Tables[0].Rows[0]["Rows"].ToString()) > 0)
                        {
                            _re2 = false;
                        }
                        if ((item.c_93 == "11" || item.c_93 == "5120" || item.c_93 == "98") && item.c_107 > 1)
                        {
                            _re2 = false;
                        }
                        if (item.c_93 == "1110000000059" && item.c_107 > 2)
                        {
                            _re2 = false;
                        }
                        if (!_re2)
                        {
                            str.Append("×ÛºÏË°ÂÊ");
                            re = false;
                            return re;
                        }
                    }
                    // A6 counts only when that column exists, so a missing column reads as 0. A
                    // negative value and a positive value each append their own message and return
                    // false. Only zero falls through to true.
                    _nCountTemp = 0;
                    if (_ds.Tables[0].Columns.Contains("A6"))
                    {
                        _nCountTemp = int.Parse(_ds.Tables[0].Rows[0]["A6"].ToString());
                    }
                    if (_nCountTemp < 0)
                    {
                        str.Append("Ïü¾Æ²â¶¨");
                        re = false;
                        return re;
                    }
                    if (_nCountTemp > 0)
                    {
                        str.Append("ÏüìöË°ÂÊ");
                        re = false;
                        return re;
                    }
                }
            }
            finally
            {
                // Runs on every return inside the try, including the early true returns, so the
                // DataSet is disposed in each path.
                if (_ds != null)
                {
                    _ds.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Every non-null DateTime cell dated 1900-01-01 becomes DBNull, or becomes DateTime.Now in
        /// three named columns. Any exception is caught and dropped, so rows changed before it stay
        /// changed.
        /// </summary>
        public void DataTimeColumn_null(DataTable dt)
        {
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        foreach (DataColumn dc in dt.Columns)
                        {
                            //Èç¹ûÊÇÈÕÆÚÑùÊ½£¬ÉèÖÃÎªÏµÍ³»ý¼«ÖµDBNull.Value
                            if (dc.DataType == typeof(System.DateTime) && !dr.IsNull(dc))
                            {
                                // Only a value whose date part is exactly 1900-01-01 matches,
                                // because the commas keep the search to whole entries. A DBNull
                                // cell is skipped above and left as it is.
                                if (",1900-01-01,".Contains("," + Convert.ToDateTime(dr[dc].ToString()).ToString("yyyy-MM-dd") + ","))
                                {
                                    // These three names are affected only when the column is
                                    // DateTime-typed; they get the current local time instead of
                                    // null.
                                    if (dc.ColumnName == "raw_amt" || dc.ColumnName == "qty" || dc.ColumnName == "net_wgt")
                                    {
                                        dr[dc] = DateTime.Now;
                                        continue;
                                    }
                                    dr[dc] = DBNull.Value;
                                    continue;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }
        public string GetNow()
        {
            // The time comes from _bizLogic with the argument "Now" and is returned as the
            // result's ToString text.
            return _bizLogic.GetSqlDateTime("Now").ToString();//Êý¾Ý¿âÈÕÆÚ  
        }
        /// <summary>
        /// Picks the impexp_flag filter by table: none for T_FT_CE510, 2 for T_PC_CE521 and 1 for
        /// every other table.
        /// </summary>
        public string Fk_cl_year(string tabName, string fkTabName, string sb_ym, string col_sb_ym, bool m_single)
        {
            string strSql = string.Empty, _re = string.Empty;
            string[] re_str;
            if (tabName == "T_FT_CE510")
            {
                strSql = "select * from " + tabName + " where 1=1";
            }
            else if (tabName == "T_PC_CE521")
            {
                strSql = "select * from " + tabName + " where 1=1 and impexp_flag=2";
            }
            else
            {
                strSql = "select * from " + tabName + " where 1=1 and impexp_flag=1";
            }
            // Replace works because " where 1=1" appears once in strSql. For example, sb_ym
            // "201503", col_sb_ym "ym" and m_single false give "substring(ym,1,6)<='201503'". With
            // m_single true it gives "=". Any other length adds no period filter, and T_FT_CE510
            // never gets one.
            if (sb_ym.Length == 4 && tabName != "T_FT_CE510")
            {
                strSql = strSql.Replace(" where 1=1", " where 1=1 and substring(" + col_sb_ym + ",1,4)='" + sb_ym + "'");
            }
            else if (sb_ym.Length == 6 && tabName != "T_FT_CE510")
            {
                if (!m_single)
                {
                    strSql = strSql.Replace(" where 1=1", " where 1=1 and substring(" + col_sb_ym + ",1,6)<='" + sb_ym + "'");
                }
                else
                {
                    strSql = strSql.Replace(" where 1=1", " where 1=1 and substring(" + col_sb_ym + ",1,6)='" + sb_ym + "'");
                }
            }
            // The result is the first select followed by the fixed union tail built from tabName
            // and fkTabName.
            _re = strSql;
            re_str = new string[6];
            re_str[0] = _re;
            re_str[1] = " union all select * from ";
            re_str[2] = tabName;
            re_str[3] = " a left join ";
            re_str[4] = fkTabName;
            re_str[5] = " where 1=1";
            return string.Concat(re_str);
        }
        /// <summary>
        /// For tables other than T_FT_CE510 and T_PC_CE521, joins on a.manual_num = b.seq_no with
        /// impexp_flag=1. T_CR_CE528_13 uses a left join and the rest use an inner join. For the
        /// two excluded tables strSql stays empty, so the result starts with " union all".
        /// </summary>
        public string FkWm_cl_year(string tabName, string fkTabName, string col_sb_ym)
        {
            string _re = string.Empty;
            string[] re_str;
            string strSql = string.Empty;
            if (tabName != "T_FT_CE510" && tabName != "T_PC_CE521")
            {
                if (tabName == "T_CR_CE528_13")
                {
                    re_str = new string[5];
                    re_str[0] = "select * from ";
                    re_str[1] = tabName;
                    re_str[2] = " a left join ";
                    re_str[3] = fkTabName;
                    re_str[4] = " b on a.manual_num = b.seq_no where a.impexp_flag=1 ";
                    strSql = string.Concat(re_str);
                }
                else
                {
                    re_str = new string[5];
                    re_str[0] = "select * from ";
                    re_str[1] = tabName;
                    re_str[2] = " a inner join ";
                    re_str[3] = fkTabName;
                    re_str[4] = " b on a.manual_num = b.seq_no where a.impexp_flag=1 ";
                    strSql = string.Concat(re_str);
                }
            }

            // Adds the same union tail as Fk_cl_year.
            _re = strSql;
            re_str = new string[6];
            re_str[0] = _re;
            re_str[1] = " union all select * from ";
            re_str[2] = tabName;
            re_str[3] = " a left join ";
            re_str[4] = fkTabName;
            re_str[5] = " where 1=1";
            return string.Concat(re_str);
        }
        /// <summary>
        /// Builds the filter fragment first. For example, col_no "bill_no" with sb_ym "2015" and an
        /// empty col_item_no gives " and bill_no like '2015%'". A non-empty col_item_no appends "
        /// and  1=1", or just " 1=1" when col_no is empty.
        /// </summary>
        public string FkDZ_cl_year(string sb_ym, string tabName, string fkTabName, string col_no, string col_item_no)
        {
            string _re = string.Empty;
            string[] re_str;
            string strSql = string.Empty, _sb_ym = string.Empty;
            if (col_no.Length > 0)
            {
                _sb_ym = " and " + col_no + " like '" + sb_ym + "%'";
            }

            if (col_item_no.Length > 0)
            {
                if (_sb_ym.Length > 0)
                {
                    _sb_ym = _sb_ym + " and ";
                }
                _sb_ym = _sb_ym + " 1=1";
            }

            // With neither column given, the fragment is empty and the first select is left out.
            // Otherwise the fragment goes into the text twice: after "where 1=1" and after "select
            // 1 from".
            if (_sb_ym.Length != 0)
            {
                re_str = new string[9];
                re_str[0] = "select * from ";
                re_str[1] = tabName;
                re_str[2] = " where 1=1";
                re_str[3] = _sb_ym;
                re_str[4] = " and exists(select 1 from ";
                re_str[5] = _sb_ym;
                re_str[6] = " in(select distinct ";
                re_str[7] = fkTabName;
                re_str[8] = ")";
                strSql = string.Concat(re_str);
            }
            // Appends the same union tail as the other two builders, so an empty first part leaves
            // the result starting with " union all".
            _re = strSql;
            re_str = new string[6];
            re_str[0] = _re;
            re_str[1] = " union all select * from ";
            re_str[2] = tabName;
            re_str[3] = " a left join ";
            re_str[4] = fkTabName;
            re_str[5] = " where 1=1";
            return string.Concat(re_str);
        }
    }
}
