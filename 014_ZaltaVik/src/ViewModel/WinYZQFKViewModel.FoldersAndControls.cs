/*
 * Collects quoted OBJECTID values from a DataTable, creates folders, builds DROP TABLE text and
 * turns control configuration rows into name maps. Get_Control_By_Name_ReadXml and
 * Get_Control_By_Name_Read both call Get_Control_ds, which builds a SELECT over a configuration
 * table with optional filters and returns the DataSet from Fwgz7ue05.Get_Sql_Query. The two
 * dictionary builders then fill in each row's missing description_tag or controlname and key on
 * the result. Delete_Ckba_Data passes its list of quoted IDs to a list overload of that same
 * Get_Sql_Query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using MahApps.Metro;
using System.Data;
using System.ComponentModel;
using OnlineDeclarationAppAppBizLogic;

using System.Windows.Controls;
using System.IO;

namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// 表格录入
    /// </summary>
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// 删除档案保护 数据
        /// </summary>
        /// <param name="dt">档案保护数据</param>
        /// <param name="TabName">选择的页签</param>
        public void Delete_Ckba_Data(DataTable dt,string TabName)
        {
            // li holds the quoted, escaped IDs that are passed on, and li1 holds the raw IDs
            // already seen, so each OBJECTID enters li once.
            List<string> li = new List<string>();
            List<string> li1 = new List<string>();
            int row=0;
            DataRow dr=null;
            string Del_ba1 = "";
            string Del_ba2 = "";
           int rows=0;
            DataRow dr1 = null;
            // Only "tab_ckba" and "tab_xx" collect IDs; for any other TabName, li stays empty.
            if (TabName == "tab_ckba")
            {
                for (row = 0; row < dt.Rows.Count; row++)
                {
                    Del_ba1 = string.Empty;
                     dr = dt.Rows[row];
                    // Duplicates are detected on the raw value, before quoting.
                    if (li1.Contains(dr["OBJECTID"].ToString()) == true)
                    {
                        continue;
                    }
                    li1.Add(dr["OBJECTID"].ToString());
                    // Wraps the ID in single quotes and doubles any quote inside it, so A'1
                    // becomes 'A''1', an SQL string literal.
                    Del_ba1 += "'" + dr["OBJECTID"].ToString().Replace("'", "''") + "'";
                    li.Add(Del_ba1);
                }
            }
            
            // Same collection as the tab_ckba branch, with its own loop variables.
            if (TabName == "tab_xx")
            {
                for (rows = 0; rows < dt.Rows.Count; rows++)
                {
                    Del_ba2 = string.Empty;
                    dr1 = dt.Rows[rows];
                    if (li1.Contains(dr1["OBJECTID"].ToString()))
                    {
                        continue;
                    }
                    li1.Add(dr1["OBJECTID"].ToString());
                    Del_ba2+= "'" + dr1["OBJECTID"].ToString().Replace("'", "''") + "'";
                    li.Add(Del_ba2);
                }
            }
            // Reached for every TabName, so an empty list is passed on when neither tab matched.
            Fwgz7ue05.Get_Sql_Query(li);
        }
        /// <summary>
        ///  创建文件夹
        /// </summary>
        /// <param name="path"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public string Create_folder(string path, string name, bool hide)
        {
            string fullPath = null;
            if (true)
            {
              
                // Joins with a literal backslash, e.g. C:\data and logs give C:\data\logs; a path
                // that already ends in a backslash gets a doubled one.
                fullPath = path + @"\" + name;
                // An existing folder is left as is, and the same path is returned either way.
                if (!Directory.Exists(fullPath))
                {
                    Directory.CreateDirectory(fullPath);
                }
            }
            return fullPath;
        }
          #region 删除冗余数据

        /// <summary>
        /// 删除指定表
        /// </summary>
        /// <param name="tabname"></param>
        /// <returns></returns>
        public string  Del_sql_tab(string tabname)
        {
            // Only builds the text; the table name is concatenated unquoted, and running the
            // statement is up to the caller.
            string sql = "DROP TABLE IF EXISTS " + tabname;
            return sql;
        }

        #endregion
        /// <summary>
        /// 表名持久化读取
        /// </summary>
        /// <returns></returns>
        public Dictionary<string,string> Get_Control_By_Name_ReadXml(string tabName,string type)
        {

            Dictionary<string, string> TabNameDic = new Dictionary<string, string>();

             // type passes straight through: "tabName" keeps only page controls, "asin" keeps rows
             // with IsDel='1', and any other value adds no filter. No zcbType exclusion applies
             // here.
             DataSet ds = Get_Control_ds(tabName, type, "");

            if (ds != null && ds.Tables.Count> 0 && ds.Tables[0].Rows.Count> 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Rows with both columns empty are skipped entirely.
                    if (dr["description_tag"].ToString() != ""|| dr["controlname"].ToString() != "")
                    {
                        // Each empty column is filled from the other, and the fill is written back
                        // into the DataRow of the fetched DataSet. For example, tag "" with
                        // control "btnA" yields key btnA and value btnA.
                        if (dr["description_tag"].ToString() == "" && dr["controlname"].ToString() != "")
                        {
                            dr["description_tag"] = dr["controlname"].ToString();
                        }
                        if (dr["controlname"].ToString() == "" && dr["description_tag"].ToString() != "")
                        {
                            dr["controlname"] = dr["description_tag"].ToString();
                           
                        }

                        if (dr["description_tag"].ToString() != "")
                        {
                            // The first row with a given tag wins; later duplicates are dropped
                            // rather than making Add throw.
                            if (!TabNameDic.ContainsKey(dr["description_tag"].ToString()))
                            {
                                TabNameDic.Add(dr["description_tag"].ToString(), dr["controlname"].ToString());
                            }
                           
                        }
                        else
                        {
                            if (!TabNameDic.ContainsKey(dr["controlname"].ToString()))
                            {
                                TabNameDic.Add(dr["controlname"].ToString(), dr["controlname"].ToString());
                            }
                           
                        }
                    }
                }
            }
            return TabNameDic;
        }
        /// <summary>
        /// Same mapping as Get_Control_By_Name_ReadXml, with type fixed to "tabName", so only
        /// child_tag='pageControl' rows are read.
        /// </summary>
        public Dictionary<string, string> Get_Control_By_Name_Read(string tabName)
        {
            Dictionary<string, string> TabNameDic = new Dictionary<string, string>();

            DataSet ds = Get_Control_ds(tabName, "tabName", "");

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr["description_tag"].ToString() != "" || dr["controlname"].ToString() != "")
                    {
                        if (dr["description_tag"].ToString() == "" && dr["controlname"].ToString() != "")
                        {
                            dr["description_tag"] = dr["controlname"].ToString();
                        }
                        if (dr["controlname"].ToString() == "" && dr["description_tag"].ToString() != "")
                        {
                            dr["controlname"] = dr["description_tag"].ToString();
                        }

                        if (dr["description_tag"].ToString() != "")
                        {
                            // The first occurrence of a tag is kept and repeats are ignored.
                            if (!TabNameDic.ContainsKey(dr["description_tag"].ToString()))
                            {
                                TabNameDic.Add(dr["description_tag"].ToString(), dr["controlname"].ToString());
                            }
                        }
                        else
                        {
                            if (!TabNameDic.ContainsKey(dr["controlname"].ToString()))
                            {
                                TabNameDic.Add(dr["controlname"].ToString(), dr["controlname"].ToString());
                            }
                        }
                    }
                }
            }
            return TabNameDic;
        }
        public DataSet Get_Control_ds(string tabName, string type, string zcbType)
        {
            string sql = null;
            // Two tab names are mapped to their configuration tables; any other value is used as
            // the table name exactly as given.
            if (tabName == "tab_jyjgcg")
            {
                tabName = "sc_framePropConfig_jyjgcg";
            }
            if (tabName == "tab_dzmpz")
            {
                tabName = "sc_framePropConfig_dzmpz";
            }
            // "where 1=1" lets every later filter append with "and", whichever filters apply.
            sql = @"SELECT  Title,Description,PropertyName as controlname,parentId,child_tag,description_tag FROM  " + tabName + " where 1=1";
            if (type == "tabName")
            {
                sql += "  and child_tag='pageControl'";
            }
            else if (type == "asin")
            {
                sql += "  and IsDel='1' ";
            }
            // zcbType removes the listed description_tag values: "dzmpz" excludes a long list of
            // Input_ tags, "jyjgcg" excludes three, and any other value excludes none.
            if (zcbType == "dzmpz")
            {
                sql += "  and description_tag not in ('Input_XX','Input_QL','Input_JZZ','Input_BDC','Input_JQWJY','Input_YHSX','Input_YHSX_BDC','Input_YHSX_JZWQL','Input_YHSX_LDGL','Input_YHSX_SZGHP','Input_YHSX_CBJYQ','Input_YHSX_HDJYQ','Input_YHSX_WELD','Input_YHSX_TDZY','Input_YHSX_YXSD','Input_YHSX_GYYD','Input_YHSX_QTTDQL','Input_YHSX_SHYHDHLZY','Input_YHSX_SLQ','Input_YHSX_GYQZY','Input_YHSX_HYF','Input_YHSX_WZY','Input_YHSX_ZDDQZY','Input_YHSX_JZWZY','Input_YHSX_DXJZWSYQZY','Input_YHSX_CZPX','Input_YHSX_HHXQ','Input_YHSX_YGDJ','Input_YHSX_GLYWDAGL','Input_YHSX_JJZZ','Input_YHSX_JTCZGJ','Input_YHSX_DKBZK','Input_YHSX_HDSNZGSZY','Input_YHSX_BGQZY','Input_YHSX_CBDWNXJZDK','Input_YHSX_CBRHTWFZDKQZY','Input_YHSX_QYXBG','Input_YHSX_TDCBGCZLCBF') ";
            }
            else if (zcbType == "jyjgcg")
            {
                sql += "  and description_tag not in ('Input_JJZZ','Input_HDSNZGSZY','Input_HHXQ')";
            }
            // Uses the string overload of Get_Sql_Query, unlike the list overload in
            // Delete_Ckba_Data.
            DataSet ds = Fwgz7ue05.Get_Sql_Query(sql);
            return ds;
        }
    }
}
