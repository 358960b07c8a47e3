/*
 * Reads rows of the ASSETDICTIONARYENTRY table and turns them into lookups between control IDs and
 * key texts for a tab. Get_Control_ds builds the SQL. It maps a few tab display names to table
 * codes, picks a TAGNAME filter by the request type and can add a SHEETNAME filter. The two map
 * methods call it and then pair CONTROLID with KEYTEXART row by row, filling in whichever side is
 * blank.
 */
using ETRIMP_BusinessLogic;
using SyneTiaBizLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using System.Data;
using ElraDor.Helper;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Controls;
using Microsoft.Win32;
using WelveLio;
using Entities;
namespace SyneTia.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        #region 定义

        #endregion

        #region 向文档填值

        /// <summary>
        /// Builds a CONTROLID to KEYTEXART map for any request type. An empty zcbType means no
        /// SHEETNAME filter is added. A null, table-less or empty result gives an empty map.
        /// </summary>
        public Dictionary<string, string> Get_Control_By_Name_ReadXml(string tabName, string type)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            DataSet dataSet = Get_Control_ds(tabName, type, "");
            if (dataSet != null && dataSet.Tables.Count != 0 && dataSet.Tables[0].Rows.Count != 0)
            {
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    // Rows where both columns are blank are skipped entirely.
                    if (!(dr["CONTROLID"].ToString() == "" && dr["KEYTEXART"].ToString() == ""))
                    {
                        // A blank side is copied from the other side. This writes into the
                        // DataRow, so the fetched table is changed too. For example, CONTROLID ""
                        // with KEYTEXART "A" becomes "A" to "A".
                        if (dr["CONTROLID"].ToString() == "" && dr["KEYTEXART"].ToString() != "")
                        {
                            dr["CONTROLID"] = dr["KEYTEXART"].ToString();
                        }
                        if (dr["KEYTEXART"].ToString() == "" && dr["CONTROLID"].ToString() != "")
                        {
                            dr["KEYTEXART"] = dr["CONTROLID"].ToString();
                        }
                        // After the two fills, every row that gets here has a non-empty CONTROLID,
                        // so the else branch below is not reached.
                        if (dr["CONTROLID"].ToString() != "")
                        {
                            // On a duplicate CONTROLID the first row wins, and rows arrive in id
                            // order from the query.
                            if (!map.ContainsKey(dr["CONTROLID"].ToString()))
                            {
                                map.Add(dr["CONTROLID"].ToString(), dr["KEYTEXART"].ToString());
                            }
                        }
                        else
                        {
                            if (!map.ContainsKey(dr["KEYTEXART"].ToString()))
                            {
                                map.Add(dr["KEYTEXART"].ToString(), dr["KEYTEXART"].ToString());
                            }
                        }
                    }
                }
            }
            return map;
        }
        /// <summary>
        /// Works like Get_Control_By_Name_ReadXml with the type fixed to "READ", so it gives the
        /// same map that method would give for "READ".
        /// </summary>
        public Dictionary<string, string> Get_Control_By_Name_Read(string tabName)// SET 读的时候应该用不同的key为了区分clickname 和控件keyName
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            DataSet dataSet = Get_Control_ds(tabName, "READ", "");
            if (dataSet != null && dataSet.Tables.Count != 0 && dataSet.Tables[0].Rows.Count != 0)//dataSet 不等于空为了判断传过来的标签值，然后在dataSet = Get_Control_ds()中就会向特定的数据表拿数
            {
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    if (!(dr["CONTROLID"].ToString() == "" && dr["KEYTEXART"].ToString() == ""))
                    {
                        if (dr["CONTROLID"].ToString() == "" && dr["KEYTEXART"].ToString() != "")
                        {
                            dr["CONTROLID"] = dr["KEYTEXART"].ToString();
                        }
                        if (dr["KEYTEXART"].ToString() == "" && dr["CONTROLID"].ToString() != "")
                        {
                            dr["KEYTEXART"] = dr["CONTROLID"].ToString();
                        }
                        if (dr["CONTROLID"].ToString() != "")
                        {
                            if (!map.ContainsKey(dr["CONTROLID"].ToString()))
                            {
                                map.Add(dr["CONTROLID"].ToString(), dr["KEYTEXART"].ToString());//将数据库里获取的名字集合返回Dictionary<string, string>类型d
                            }
                        }
                        else//不会出现这个状况，不过先保留吧
                        {
                            if (!map.ContainsKey(dr["KEYTEXART"].ToString()))
                            {
                                map.Add(dr["KEYTEXART"].ToString(), dr["KEYTEXART"].ToString());
                            }
                        }
                    }
                }
            }
            return map;
        }

        /// <summary>
        /// Returns the ASSETDICTIONARYENTRY rows for a tab. Type picks the TAGNAME filter, and
        /// zcbType can narrow the rows by SHEETNAME.
        /// </summary>
        public DataSet Get_Control_ds(string tabName, string type, string zcbType)
        {
            string strSql = "";
                strSql = strSql + "  select ASSETDICTIONARYENTRY.* ";
            strSql = strSql + " from  ASSETDICTIONARYENTRY  ";
            // Only these three display names are replaced by table codes. Any other tabName is
            // used unchanged.
            if (tabName == "项目概况")
            {
            tabName = "JBXX";
            }
            if (tabName == "调查问卷")
            {
             tabName = "schedule";
            }
            if (tabName == "工作情况")
            {
             tabName = "gzqk";
            }
            // Single quotes are doubled so the name stays inside the SQL string literal, for
            // example O'Neil becomes O''Neil. A null tabName becomes an empty string.
            string safeTabName = (tabName ?? "").Replace("'", "''");
            // SET and READ add the same clause, matching TAGNAME exactly.
            if (type == "SET")
            {
                strSql = strSql + " where ASSETDICTIONARYENTRY.TAGNAME='" + safeTabName + "'";
            }
            if (type == "READ")
            {
                strSql = strSql + " where ASSETDICTIONARYENTRY.TAGNAME='" + safeTabName + "'";
            }
            // SETXML ignores tabName and selects a fixed list of tag names instead.
            if (type == "SETXML")
            {
                strSql = strSql + " where (ASSETDICTIONARYENTRY.TAGNAME in('基本信息','投资计划','股东投资情况','项目债务','人员基本情况','用地规划许可','建设用地批准','建设工程','项目核准','主要生产装置','主要设备清单','资源环境论证','固定投资表','建安工程','设备采购','待摊和其他','资本金','债务资金','项目协议','单项首件','过程首件','过程首件','安装首件','单机试车','调试 试运转','申请节能资金','申请节能资金','节能工程项目','项目合同','审批负责人列表','过程首件','街道/乡镇','过程首件','过程首件','单机试车','调试试运转','基本情况','亮点页'))";
            }
            // This is appended with "and", so it narrows the TAGNAME filter added above rather
            // than replacing it.
            if (zcbType == "YSSB")
            {
                strSql = strSql + " and ASSETDICTIONARYENTRY.SHEETNAME= '主要产品及产能排产预审情况淬化'";
            }
            if (zcbType == "SBJYF")
            {
                // SBJYF keeps only rows whose SHEETNAME is an empty string.
                strSql = strSql + " and ASSETDICTIONARYENTRY.SHEETNAME='' ";
            }
            // Ordering by id fixes which row wins when the map methods skip duplicate keys.
            strSql = strSql + "  order by ASSETDICTIONARYENTRY.id";

            // The finished SQL string is run through _certificationCollectingQuery, and its
            // DataSet is returned as is.
            return _certificationCollectingQuery.Query_Control_ds(strSql); //返还执行的结果 执行的是BizLogic.CertificationCollectingQuery里Query_Control_ds方法
        
        }//获得所有控件表的数据

        #endregion
    }
}
