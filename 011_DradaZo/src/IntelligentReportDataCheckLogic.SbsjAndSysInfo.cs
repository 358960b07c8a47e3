/*
 * Gathers the declaration-data and system-information queries of IntelligentReportDataCheckLogic;
 * each method builds SQL text and runs it through dataOperate, and a few calls go to
 * declarationDataLogic or query. QueryTable(dsName, sb_ym) is the main path: GetStrWhr picks a
 * WHERE clause from the dataset name and the month, and query.GetSqlstr builds the final statement
 * around it. Month-dependent choices read GlobalSystemParam.ExistYcsbMessage to decide whether
 * year and month come from the sb_ym argument or from SbrqStorgeClas. Other methods count rows,
 * list generated report files, and read system info from the default database or a local one.
 * FirstUpdateIntegrationSysinfo keeps a single system-info row in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EvmeBex;
using ETRIMP_Common;
using System.Text;
using ETRIMP_BusinessLogic;
using CaldaNia;
using System.Text.RegularExpressions;
using System.Xml;

namespace DradaZo
{
    /// <summary>
    /// 申报数据检测
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 获取电子印章密匙地址
        /// </summary>
        /// <returns></returns>
        public DataSet GetCrypt_ca_pwd()
        {
            // Only enabled rows are read. Ordering by IsDefault descending puts a default entry
            // first when one exists, and top 1 keeps only that row.
            return (DataSet)dataOperate.QueryDataSet("SELECT  top 1 crypt_ca_pwd \nFROM    BusinessApp_CaServerCrypt \n	where IsDisable=0 order by IsDefault desc ");
        }
        /// <summary>
        /// 税费种认定表
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        public List<DataCreate> SJSCWM(string sb_ym, string sb_pc)
        {
            // The list is built entirely by declarationDataLogic from the month and the batch
            // value.
            return declarationDataLogic.BuildDataCreates(sb_ym, sb_pc);
        }
        /// <summary>
        /// 获取表数据量
        /// </summary>
        /// <param name="tabname"></param>
        /// <returns></returns>
        public int GetSBSJ(string tabname)
        {
            // Passes the table name to the single-argument GetDataAmount overload.
            return dataOperate.GetDataAmount(tabname);
        }
        /// <summary>
        /// 获取领受申报区数据量
        /// </summary>
        /// <returns></returns>
        public int GetLslSBSJ()
        {
            // Adds two counts, each taken from GetDataAmount with a complete count statement.
            return dataOperate.GetDataAmount("select count(1) from BusinessApp_HfhzFb") + dataOperate.GetDataAmount("select count(1) from BusinessApp_DeclarationRecordGatherCheck");
        }
        /// <summary>
        /// 查询纳税人信息
        /// </summary>
        /// <returns></returns>
        public DataSet QuerySysInfo()
        {
            return (DataSet)dataOperate.QueryDataSet("select * from BusinessApp_integrationSysInfo ");
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public IList<T> QueryTable<T>(string tableName)
        {
            return dataOperate.Query<T>(tableName);
        }
        /// <summary>
        /// 查询文件发送
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public IList<T> SelectAllCkbgdData<T>(string tableName, string sWhere)
        {
            string strSQL = string.Empty;
            // The sort column depends on the declaration system type: ZQSB sorts on bgd6_slrqfb
            // and the others on bgd6_chuangjshij, both newest first.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ZQSB)
            {
                // sWhere is placed between the flag filter and ORDER BY with no space added. It
                // must therefore begin with a connective such as " and " and should end with a
                // space.
                strSQL = "select * from " + tableName + @" where bgd6shb_flag='1'" + sWhere + "order by bgd6_slrqfb desc";
            }
            else
            {
                strSQL = "select * from " + tableName + @" where bgd6shb_flag='1'" + sWhere + "order by bgd6_chuangjshij  desc";
            }
            return dataOperate.QueryData<T>(strSQL);
        }

        /// <summary>
        /// 查询全省集中式文件发送
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="sWhere"></param>
        /// <returns></returns>
        public IList<T> SelectAllCkbgdDataDlzm<T>(string tableName, string sWhere)
        {
            string strSQL = string.Empty;
            // Same flag filter as SelectAllCkbgdData, but always sorted by creation time, with a
            // space supplied before ORDER BY.
            strSQL = "select * from " + tableName + @" where bgd6shb_flag='1'" + sWhere + " order by bgd6_chuangjshij  desc";
            return dataOperate.QueryData<T>(strSQL);
        }

        /// <summary>
        /// 查询回文返回数据库中文件列表的信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="TabName"></param>
        /// <returns></returns>
        public IList<T> QueryDataOfHwck<T>(string TabName)
        {
            // Returns every row of TabName, newest first by creation time.
            string sqlStr = "select * from " + TabName + @" order by bgd6_chuangjshij desc";
            return dataOperate.QueryData<T>(sqlStr);
        }
        /// <summary>
        /// 查询表中数据
        /// </summary>
        /// <param name="dsName"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public DataSet QueryTable(string dsName, string sb_ym)
        {
            // GetStrWhr supplies the WHERE clause for this dataset name and month before
            // query.GetSqlstr builds the statement.
            string sqlStr = query.GetSqlstr(dsName, GetStrWhr(dsName, sb_ym), sb_ym, true);
            return (DataSet)dataOperate.QueryDataSet(sqlStr);
        }
        /// <summary>
        /// 只需输入表名和where条件就能得出查询sql
        /// </summary>
        /// <param name="frmName">datatable所在的单元格名称</param>
        /// <param name="dsName">datatable节点名称</param>
        /// <param name="arg">必须要包含where，可以群where添加order by</param>
        /// <returns></returns>
        public DataSet QueryTableWM(string frmName, string dsName, string arg = "")
        {
            string sqlStr;
            // IndexOf is case-sensitive, and a match at index 0 fails the test, so arg must
            // contain lowercase "where" after at least one character, e.g. " where a=1".
            // Otherwise, including the default empty arg, the SQL comes from GetSqlstrWM and arg
            // is ignored.
            if (arg.IndexOf("where") >= 1)
                sqlStr = query.GetSqlstrWMArg(dsName, arg);
            else
                sqlStr = query.GetSqlstrWM(frmName, dsName, true);

            return (DataSet)dataOperate.QueryDataSet(sqlStr);
        }

        /// <summary>
        /// 获取特殊行业税年求和
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        public DataSet Get_tshz_sum(string year, string month)
        {
            // Both values pass through EscapeSqlText before being placed inside SQL literals.
            year = EscapeSqlText(year);
            month = EscapeSqlText(month);
            // Each column sums hj_zhrk for one month, with SQL Server joining the strings, e.g.
            // '2024' + '01' becomes '202401'. m1 to m11 use the fixed months 01 to 11, while m12
            // uses the month argument. The table has no WHERE, so every sum runs over all rows.
            string sql = "select " +
                "sum(case when sb_ym = '" + year + "' + '01' then hj_zhrk else 0 end) as m1," +
                "sum(case when sb_ym = '" + year + "' + '02' then hj_zhrk else 0 end) as m2," +
                "sum(case when sb_ym = '" + year + "' + '03' then hj_zhrk else 0 end) as m3," +
                "sum(case when sb_ym = '" + year + "' + '04' then hj_zhrk else 0 end) as m4," +
                "sum(case when sb_ym = '" + year + "' + '05' then hj_zhrk else 0 end) as m5," +
                "sum(case when sb_ym = '" + year + "' + '06' then hj_zhrk else 0 end) as m6," +
                "sum(case when sb_ym = '" + year + "' + '07' then hj_zhrk else 0 end) as m7," +
                "sum(case when sb_ym = '" + year + "' + '08' then hj_zhrk else 0 end) as m8," +
                "sum(case when sb_ym = '" + year + "' + '09' then hj_zhrk else 0 end) as m9," +
                "sum(case when sb_ym = '" + year + "' + '10' then hj_zhrk else 0 end) as m10," +
                "sum(case when sb_ym = '" + year + "' + '11' then hj_zhrk else 0 end) as m11," +
                "sum(case when sb_ym = '" + year + "' + '" + month + "' then hj_zhrk else 0 end) as m12 " +
            "from BusinessApp_Tshz_Rszrk ";
            return (DataSet)dataOperate.QueryDataSet(sql);
        }
        /// <summary>
        /// 获取特殊行业分布
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public DataSet Get_tshz_fb_sn(string sb_ym)
        {
            string sbYmText = EscapeSqlText(sb_ym);
            // m1 is the given month, and m2 is the same month one year earlier, built from the
            // year minus one and the 1-based SQL SUBSTRING(...,5,2). For "202405", m1 matches
            // '202405' and m2 matches '2023' + '05' = '202305'. Sums are grouped per city and
            // office. sb_ym needs at least four leading digits for Substring and Convert.ToInt32.
            string sql = "select swjg_city," +
                "swjg_zgswskfj_mc," +
                "sum(case when sb_ym = '" + sbYmText + "'  						then hj_zhrk else 0 end) as m1," +
                "sum(case when sb_ym = '" + (Convert.ToInt32(sb_ym.Substring(0, 4)) - 1) + "' + substring( '" + sbYmText + "',5, 2) 	then hj_zhrk else 0 end) as m2" +
                " from BusinessApp_Tshz_Rszrk 	" +
                " where sb_ym like '" + sbYmText + "%' " +
                "or sb_ym = '" + (Convert.ToInt32(sb_ym.Substring(0, 4)) - 1) + "' + substring( '" + sbYmText + "',5, 2)" +
                "group by swjg_city,swjg_zgswskfj_mc";
            return (DataSet)dataOperate.QueryDataSet(sql);
        }
        /// <summary>
        /// Returns the WHERE clause text for dsName. Several names carry sb_ym as a suffix, so
        /// those match only when the name was built with the same month; GY_CJDW gets no clause.
        /// </summary>
        private string GetStrWhr(string dsName, string sb_ym)
        {
            string strWhr = string.Empty;
            string[] bl;
            if (dsName == "GY_CJDW")
                strWhr = "";
            else if (dsName == "BusinessApp_qqsq_" + sb_ym)
                strWhr = "  where  QQSQ_YM ='" + EscapeSqlText(sb_ym) + "'";
            else if (dsName == "BusinessApp_BFSBTZS_" + sb_ym)
                strWhr = "  where BGD2_NSQX_DM ='BFSBTZSNR' AND  BGD2_BGSM ='" + EscapeSqlText(sb_ym) + "'";
            else if (dsName == "BusinessApp_HbjshSqls")
                strWhr = "  where   submitCode=1";
            else if (dsName == "BusinessApp_HbjshSmcl")
                strWhr = "  where  submitCode=1";
            else if (dsName == "BusinessApp_YhqksbDj")
                strWhr = "WHERE  YHQKSBDJ_SBSJ ='" + EscapeSqlText(sb_ym) + "'";
            else if (dsName == "BusinessApp_TSHZ_YJBB")
            {
                // With ExistYcsbMessage, year and month come from sb_ym (the first four
                // characters, then the rest); otherwise they come from SbrqStorgeClas.SB_YEAR and
                // SB_MONTH. The month is converted to int and written unquoted, so "202405" gives
                // tshz_yf = 5.
                if (GlobalSystemParam.ExistYcsbMessage)
                    strWhr = " where tshz_sn ='" + EscapeSqlText(sb_ym.Substring(0, 4)) + "' and tshz_yf =" + Convert.ToInt32(sb_ym.Substring(4, sb_ym.Length - 4));
                else
                    strWhr = " where tshz_sn ='" + SbrqStorgeClas.SB_YEAR + "' and tshz_yf =" + SbrqStorgeClas.SB_MONTH;
            }
            else
            {
                if (dsName == "BusinessApp_TSHZ_JDBB")
                {
                    // Quarter index by integer division (month - 1) / 3: months 1 to 3 give 0, 4
                    // to 6 give 1 and 10 to 12 give 3, so "202405" gives 1.
                    if (GlobalSystemParam.ExistYcsbMessage)
                        strWhr = "where tshz_sn ='" + EscapeSqlText(sb_ym.Substring(0, 4)) + "' and tshz_jd =" + ((Convert.ToInt32(sb_ym.Substring(4, sb_ym.Length - 4)) - 1) / 3);
                    else
                        strWhr = "where tshz_sn ='" + SbrqStorgeClas.SB_YEAR + "' and tshz_jd =" + ((Convert.ToInt32(SbrqStorgeClas.SB_MONTH) - 1) / 3);
                }
                else
                {
                    if (dsName == "BusinessApp_TSHZ_NBBB")
                    {
                        // Annual reports are filtered by year only.
                        if (GlobalSystemParam.ExistYcsbMessage)
                            strWhr = "where tshz_sn ='" + EscapeSqlText(sb_ym.Substring(0, 4)) + "' ";
                        else
                            strWhr = "where tshz_sn ='" + SbrqStorgeClas.SB_YEAR + "'";
                    }
                    else
                    {
                        if (dsName == "BusinessApp_TSHZ_WBBB")
                        {
                            // Here the month is compared as quoted text, so "202405" matches '05'
                            // and not '5'.
                            if (GlobalSystemParam.ExistYcsbMessage)
                                strWhr = "where tshz_sn ='" + EscapeSqlText(sb_ym.Substring(0, 4)) + "' and tshz_xywbbb_ssnyf ='" + EscapeSqlText(sb_ym.Substring(4, sb_ym.Length - 4)) + "'";
                            else
                                strWhr = "where tshz_sn ='" + SbrqStorgeClas.SB_YEAR + "' and tshz_xywbbb_ssnyf ='" + SbrqStorgeClas.SB_MONTH + "'";
                        }
                        else
                        {
                            if (dsName == "BusinessApp_FDSBQK_NSQK")
                            {
                                // Filters on the month text alone, taken from sb_ym or from
                                // SbrqStorgeClas.SB_MONTH.
                                if (GlobalSystemParam.ExistYcsbMessage)
                                    strWhr = "where yf = '" + EscapeSqlText(sb_ym.Substring(4, sb_ym.Length - 4)) + "'";
                                else
                                    strWhr = "where yf = '" + SbrqStorgeClas.SB_MONTH + "'";
                            }
                            else
                            {

                                // Tables whose names embed sb_ym get fixed filters, and each of
                                // these three picks rows of one role text.
                                if (string.Format("BusinessApp_sbztfCorRs_{0}", sb_ym) == dsName)
                                {
                                    strWhr = "where corrs_= '首席代表'  ";                                
                                }
                                else if (string.Format("BusinessApp_sbztfCwghRs_{0}", sb_ym) == dsName)
                                {
                                    strWhr = "where cwghrs_ = '财务顾问' ";           
                                }
                                else if (string.Format("BusinessApp_sbztfCwjglxrKs_{0}", sb_ym) == dsName)
                                {
                                    strWhr = "where cwjglxrks_ = '财务主管' ";    
                                }
                                else if (string.Format("BusinessApp_sbztfWspt_gdyadjzxxbb_{0}_ys", sb_ym) == dsName)
                                {
                                    // The _ys names each map to their own wslx value and also
                                    // require sbrjm to be neither null nor empty.
                                    strWhr = "where wslx ='1101' AND sspm is not null AND sbrjm  IS NOT NULL and sbrjm <> '' ";

                                }
                                else if (string.Format("BusinessApp_sbztfWspt_zcxh_{0}_ys", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1102' AND sspm is not null AND sbrjm  IS NOT NULL and sbrjm <> '' ";

                                }
                                else if (string.Format("BusinessApp_sbztfWspt_xzddk_{0}_ys", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1103' AND sspm is not null AND sbrjm  IS NOT NULL and sbrjm <> '' ";

                                }
                                else if (string.Format("BusinessApp_sbztfWspt_zxsbs_{0}_ys", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1104' AND sspm is not null AND sbrjm  IS NOT NULL and sbrjm <> '' ";

                                }
                                else if (string.Format("BusinessApp_sbztfWspt_xzsbs_{0}_ys", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1105' AND sspm is not null  and sbrjm  IS NOT NULL and sbrjm <> ''";

                                }
                                else if (string.Format("BusinessApp_sbztfWspt_gdyadjzxxbb_{0}_yf", sb_ym) == dsName)
                                {
                                    // The _yf names use the same wslx mapping but require hbstatus
                                    // to be NULL instead.
                                    strWhr = "where wslx ='1101' AND sspm is not null  AND hbstatus is NULL ";

                                }
                                else if (string.Format("BusinessApp_sbztfWspt_zcxh_{0}_yf", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1102' AND sspm is not null   AND hbstatus is NULL ";

                                }
                                else if (string.Format("BusinessApp_sbztfWspt_xzddk_{0}_yf", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1103' AND sspm is not null AND hbstatus is NULL ";

                                }
                                else if (string.Format("BusinessApp_sbztfWspt_zxsbs_{0}_yf", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1104' AND sspm is not null AND hbstatus is NULL ";

                                }
                                else if (string.Format("BusinessApp_sbztfWspt_xzsbs_{0}_yf", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1105' AND sspm is not null  AND hbstatus is NULL";

                                }
                                else if (string.Format("BusinessApp_sbztfWspt_gdyadjzxxbbqc_{0}", sb_ym) == dsName)
                                {
                                    // The qc names filter only on wslx and a non-null sspm.
                                    strWhr = "where wslx ='1101' AND sspm is not null  ";
                                }
                                else if (string.Format("BusinessApp_sbztfWspt_zcxhqc_{0}", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1102' AND sspm is not null  ";
                                }
                                else if (string.Format("BusinessApp_sbztfWspt_xzddkqc_{0}", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1103' AND sspm is not null  ";
                                }
                                else if (string.Format("BusinessApp_sbztfWspt_zxsbsqc_{0}", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1104' AND sspm is not null ";
                                }
                                else if (string.Format("BusinessApp_sbztfWspt_xzsbsqc_{0}", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1105' AND sspm is not null  ";
                                }
                                else if (string.Format("BusinessApp_sbztfWspt_gdyadjzxxbbmc_{0}", sb_ym) == dsName)
                                {
                                    // The mc names additionally require lastsb <> '1' and bgdzt =
                                    // '12'.
                                    strWhr = "where wslx ='1101' AND sspm is not null  and lastsb <> '1' and bgdzt = '12'";
                                }
                                else if (string.Format("BusinessApp_sbztfWspt_zcxhmc_{0}", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1102' AND sspm is not null  and lastsb <> '1' and bgdzt = '12'";
                                }
                                else if (string.Format("BusinessApp_sbztfWspt_xzddkmc_{0}", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1103' AND sspm is not null  and lastsb <> '1' and bgdzt = '12'";
                                }
                                else if (string.Format("BusinessApp_sbztfWspt_zxsbsmc_{0}", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1104' AND sspm is not null and lastsb <> '1' and bgdzt = '12'";
                                }
                                else if (string.Format("BusinessApp_sbztfWspt_xzsbsmc_{0}", sb_ym) == dsName)
                                {
                                    strWhr = "where wslx ='1105' AND sspm is not null  and lastsb <> '1' and bgdzt = '12'";
                                }
                                else if (string.Format("BusinessApp_JmbwfylJmsbWspt_{0}", sb_ym) == dsName)//减免
                                {                                    
                                    // LIKE searches the stored BGD5_SBWS text for exact tag
                                    // content; this clause and the next are identical, and the qc
                                    // variant drops the lzfsdm condition.
                                    strWhr = "where BGD2_NSQX_DM = 'BFSBTZSNR' and BGD2_BGSM = '" + EscapeSqlText(sb_ym) + "' and BGD5_SBWS like '%<ssxzcs>001</ssxzcs>%' and BGD5_SBWS like '%<lzfsdm>12</lzfsdm>%'";
                                }
                                else if (string.Format("BusinessApp_JmbwfylJmsbWsptmc_{0}", sb_ym) == dsName)//减免名称
                                {
                                    strWhr = "where BGD2_NSQX_DM = 'BFSBTZSNR' and BGD2_BGSM = '" + EscapeSqlText(sb_ym) + "' and BGD5_SBWS like '%<ssxzcs>001</ssxzcs>%' and BGD5_SBWS like '%<lzfsdm>12</lzfsdm>%'";
                                }
                                else if (string.Format("BusinessApp_JmbwfylJmsbWsptqc_{0}", sb_ym) == dsName)
                                {
                                    strWhr = "where BGD2_NSQX_DM = 'BFSBTZSNR' and BGD2_BGSM = '" + EscapeSqlText(sb_ym) + "' and BGD5_SBWS like '%<ssxzcs>001</ssxzcs>%'";
                                }
                                else
                                {
                                    // Any other name falls back to
                                    // QueryFormAssistanceClass.GetPhysicalStorageTableName, whose
                                    // second element is used as the WHERE clause.
                                    bl = QueryFormAssistanceClass.GetPhysicalStorageTableName(dsName);
                                    strWhr = bl[1];
                                }
                            }
                        }
                    }
                }
            }
            return strWhr;
        }
        /// <summary>
        /// 校验表名和申报属期
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        /// <param name="colName">要校验的区名：include,sb_skssqq; include,sb_skssqz</param>
        /// <returns></returns>
        public int Check_tab_sbno(string tabName, string sb_ym, string colName)
        {
            // Counts rows where colName is on or after sb_ym and sb_skssqq is on or before it.
            // tabName, colName and sb_ym are all inserted unquoted and unescaped, with "include,"
            // written before colName in the FROM list.
            string sql = "select count(0) from " + tabName + " include," + colName + " where " + colName + ">='" + sb_ym + "' and sb_skssqq<='" + sb_ym + "'";
            return dataOperate.QueryResultInt(sql);
        }
        /// <summary>
        /// 获取欠抄数据
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public DataSet Gethwck_qqsq_rep2(string tabName, string sb_ym)
        {
            string sql = "";
            DataSet ds = new DataSet();
            if (GlobalSystemParam.ExistYcsbMessage)
            {
                // The ExistYcsbMessage path reads the first row filtered by bgd2_bgsm, and only
                // that row is passed to replaceColNamecase.
                sql = "select top 1 * from include," + tabName + ",zsqqsqxxb" + sb_ym + ",bcqqsqxxb" + sb_ym + ",dcqqsqxxb" + sb_ym + " where bgd2_bgsm = '" + EscapeSqlText(sb_ym) + "'";
                ds = (DataSet)dataOperate.QueryDataSet(sql);
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    DataTableHelper.replaceColNamecase(ds.Tables[0].Rows[0], tabName);//将数据表返回的数据集字段由【大写】替换成【小写】
            }
            else
            {
                // If tabName has any rows, all of them are returned with lower-case column names.
                // This relies on the count query returning a table with a cnt column.
                DataSet sm = (DataSet)dataOperate.QueryDataSet("select count(1) cnt from " + tabName);
                if (Convert.ToInt32(sm.Tables[0].Rows[0]["cnt"].ToString()) > 0)
                {
                    sm = (DataSet)dataOperate.QueryDataSet("select * from " + tabName);
                    DataTableHelper.TableColumnLower(sm.Tables[0]);
                    return sm;
                }
                else
                {
                    // When tabName is empty, ZQSB reads the month's unsent row (QQSQSBZT=0) from
                    // BusinessApp_qqsq_<sb_ym>, and other versions read
                    // BusinessApp_BFSBTZS_<sb_ym>.
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ZQSB)
                    {
                        sql = @"select top 1 * from BusinessApp_qqsq_" + sb_ym + " where QQSQ_YM ='" + EscapeSqlText(sb_ym) + "' and QQSQSBZT=0";
                    }
                    else
                    {
                        sql = "select top 1 * from BusinessApp_BFSBTZS_" + sb_ym + " where BGD2_NSQX_DM ='BFSBTZSNR' AND  BGD2_BGSM ='" + EscapeSqlText(sb_ym) + "'";
                    }
                    ds = (DataSet)dataOperate.QueryDataSet(sql);
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ZQSB)
                    {
                        // For ZQSB, when no result table came back, the code falls back to
                        // BusinessApp_qqsq. The result is null if that table is empty, otherwise
                        // its row for the month, so callers must handle a null return.
                        if (ds == null || ds.Tables.Count == 0)
                        {
                            sm = (DataSet)dataOperate.QueryDataSet(@"select top 1  *  from BusinessApp_qqsq ");
                            if (sm == null || sm.Tables.Count == 0 || sm.Tables[0].Rows.Count <= 0)
                            {
                                ds = null;
                            }
                            else
                            {
                                ds = (DataSet)dataOperate.QueryDataSet(@"select top 1 * from BusinessApp_qqsq where QQSQ_YM ='" + EscapeSqlText(sb_ym) + "' ");
                            }
                        }
                    }
                    if (ds != null && ds.Tables.Count > 0)
                        DataTableHelper.TableColumnLower(ds.Tables[0]);//将数据表返回的数据结果大小写列名转为小写
                    return ds;
                }
            }
            // Only the ExistYcsbMessage path reaches this line; the other paths return above.
            return ds;
        }
        /// <summary>
        /// 获取新的特殊行业代码
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="valueName"></param>
        /// <returns></returns>
        public Dictionary<string, string> Get_NewbzdsDm_List(string keyName, string valueName)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Entries come from the child nodes of DM_TSHZBZDS_BZF in the import-list XML. If that
            // element is missing, the loop throws NullReferenceException.
            XmlDocument doc = query.GetImportList();
            Regex reg;
            foreach (XmlNode xn in doc.DocumentElement["DM_TSHZBZDS_BZF"].ChildNodes)
            {
                // Skips nodes whose 简称 attribute is empty or only whitespace; the pattern needs a
                // space on both sides, as in ` 简称="" `.
                reg = new Regex(@" 简称=""\s*"" ");    // 空白字符的正则匹配            
                if (!reg.IsMatch(xn.OuterXml))
                    dic.Add(xn.Attributes[keyName].Value, xn.Attributes[valueName].Value);
            }
            return dic;
        }

        /// <summary>
        /// 返回sql查询的第一列第一行的字段值
        /// </summary>
        /// <param name="sql">如果是多列需要设置第几列</param>
        /// <returns></returns>
        public object Get_First_Column(string sql)
        {
            // Passes the statement straight to GetScalarData and returns its value unchanged.
            return dataOperate.GetScalarData(sql);
        }
        /// <summary>
        /// 获取应收报表统计清单
        /// </summary>
        /// <returns></returns>
        public DataSet Get_ysTab_Count()
        {
            // Counts per unit and folder. Each dbd row counts 1, and bbd rows joined to bbdzd2054
            // are counted per group. Both halves cut 本单M25 down to its folder: for "a\b\c.txt",
            // REVERSE finds '\' at 6 and LEN+2-6 = 5, so SUBSTRING from 0 returns 4 characters,
            // "a\b\". A value with no backslash is kept whole. The outer query sums per month,
            // kind code, kind name, sbbm and folder.
            string sql = @"select sbbm,dandanmc,sum(sbsl) sbsl from  
                            (select 本单M8,本单M5 sb_ym,本单M2 bb_zldm,本单M3 bb_zlmc,1 as sbsl,本单M7 sbbm,
                            case when charindex('\',本单M25)>0 then substring(本单M25,0,LEN(本单M25)+2-CHARINDEX('\',REVERSE(本单M25))) else 本单M25 end as dandanmc           
                            from dbd 
		                    union all 
		                    select tab1.本单m8,tab1.本单m5 sb_ym,本单m2 bb_zldm,本单m3 bb_zlmc,count(1)as sbsl,tab1.本单m7 sbbm,
                            case when charindex('\',tab1.本单m25)>0 then substring(本单m25,0,LEN(本单m25)+2-CHARINDEX('\',REVERSE(本单m25))) else 本单m25 end as dandanmc
                            from bbd tab1 join bbdzd2054 tab2 on tab1.本单m1 = tab2.本单m1 
		                    group by  tab1.本单m8,tab1.本单m5,本单m2,本单m3,tab1.本单m7,case when charindex('\',tab1.本单m25)>0 then substring(本单m25,0,LEN(本单m25)+2-CHARINDEX('\',REVERSE(本单m25)))
                            else tab1.本单m25 end 
		                    ) tab 
		        group by sb_ym,bb_zldm,bb_zlmc,sbbm,dandanmc order by sb_ym,bb_zldm";
            return (DataSet)dataOperate.QueryDataSet(sql);
        }
        /// <summary>
        /// 更新首表标志为与原表一致
        /// </summary>
        /// <param name="tabsb"></param>
        /// <param name="tabyd"></param>
        public void Upd_sb_xxbqflag_yd(string tabsb, string tabyd)
        {
            // Runs as one batch over two tables: tabsb and tabsb + "bqflag" (e.g. X and Xbqflag).
            // First it deletes from tabyd every (BGD2_WJZLDM, BGD2_GSXZRQ) pair found in the flag
            // table. Then it inserts the flag-table pairs that also occur in tabsb with bqflag=1.
            // Deleting first keeps flagged pairs from being doubled and drops pairs that are no
            // longer flagged.
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("delete ybqflag from " + tabyd + " ybqflag join " + tabsb + "bqflag on ybqflag.BGD2_WJZLDM = " + tabsb + "bqflag.BGD2_WJZLDM ");
            sql.AppendLine("and ybqflag.BGD2_GSXZRQ =" + tabsb + "bqflag.BGD2_GSXZRQ ");
            sql.AppendLine("insert into " + tabyd + "(BGD2_WJZLDM ,BGD2_GSXZRQ) ");
            sql.AppendLine("select " + tabsb + "bqflag.BGD2_WJZLDM," + tabsb + "bqflag.BGD2_GSXZRQ ");
            sql.AppendLine("from " + tabsb + "bqflag " + tabsb + "bqflag join (select BGD2_WJZLDM,BGD2_GSXZRQ ");
            sql.AppendLine("from " + tabsb + " bqflag_sheet where bqflag=1 group by BGD2_WJZLDM,BGD2_GSXZRQ) " + tabsb + "bqflagsheet ");
            sql.AppendLine("on " + tabsb + "bqflag.BGD2_WJZLDM =" + tabsb + "bqflagsheet.BGD2_WJZLDM and " + tabsb + "bqflag.BGD2_GSXZRQ =" + tabsb + "bqflagsheet.BGD2_GSXZRQ");
            dataOperate.ExecuteSql(sql.ToString());
        }
        /// <summary>
        /// 查询文件发送
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IList<T> GetCkbgdData<T>()
        {
            // Returns report rows with bgd6shb_flag '1', newest first by creation time.
            string strSQL = "select * from BusinessApp_CkDeclarationData where bgd6shb_flag='1' order by bgd6_chuangjshij desc ";
            return dataOperate.QueryData<T>(strSQL);
        }
        /// <summary>
        /// 查询报告单实体表，根据报告单编号来判断
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bgdno"></param>
        /// <returns></returns>
        public IList<T> GetCkbgdDsbData<T>(string bgdno)
        {
            // The report number passes through EscapeSqlText before it is placed in the literal.
            string strSQL = "select * from BusinessApp_CkDeclarationData where BGD1_BGDBH= '" + EscapeSqlText(bgdno) + "'" + " order by bgd6_chuangjshij desc ";
            return dataOperate.QueryData<T>(strSQL);
        }

        /// <summary>
        /// 修改生成文件表中的文件状态
        /// </summary>
        /// <param name="list"></param>
        public void UpdateCkbgdSbzt(List<string> list)
        {
            // Each string in the list is passed as a statement for UserDefineExecute to run.
            dataOperate.UserDefineExecute(list);
        }
        /// <summary>
        /// 查询表单
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        public IList<T> GetShyd<T>(string table)
        {
            // The table name is inserted as given, and every row is mapped to T.
            string strSQL = string.Format("select * from {0}", table);
            return dataOperate.QueryData<T>(strSQL);
        }

        /// <summary>
        ///      自动判定是生产企业或者外贸企业
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string IsManufacturingOrForeignTrade(string path = "")
        {
            Object obj;
            string typesqlstr = "select SERVICECODE from SYSTEM_SERVICE";
            // A blank or missing path returns "" at once, so both lookups below run only when a
            // path is given.
            if (string.IsNullOrWhiteSpace(path))
            {
                return "";
            }
            else
            {
                // Reads SERVICECODE from the local database named by LocalBaseName at path.
                obj = dataOperate.DataScalar_L(path, ETRIMP_Common.GlobalSystemParam.LocalBaseName, typesqlstr);
            }

            if (obj != null && string.IsNullOrWhiteSpace(obj.ToString()) == false)
            {
                // The substrings are tested in the order _QD, _WM, _SC, so a code containing both
                // _QD and _WM gives "Q"; any other non-blank code gives "".
                if (obj.ToString().Contains("_QD"))
                    return "Q";
                else if (obj.ToString().Contains("_WM"))
                    return "W";
                else if (obj.ToString().Contains("_SC"))
                    return "S";
                else
                {
                    return "";
                }
            }

            // Reached only when the local read gave null or blank text; the same query then runs
            // on the default connection.
            obj = dataOperate.QueryResult(typesqlstr);
            if (obj != null)
            {
                if (obj.ToString().Contains("_QD"))
                    return "Q";
                else if (obj.ToString().Contains("_WM"))
                    return "W";
                else if (obj.ToString().Contains("_SC"))
                    return "S";
                else
                {
                    return "";
                }
            }

            return "";
        }
        /// <summary>
        /// 查询安装药查询安装路径数据库的系统信息
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public DataSet QueryInstallationPathSysInfo(string path)
        {
            DataSet infoDatas;
            string sqlstr = "select * from BusinessApp_integrationSysInfo ";
            // A blank path reads from the default connection; otherwise the read goes to the local
            // database at path, with the result table named BusinessApp_integrationSysInfo.
            if (string.IsNullOrWhiteSpace(path))
            {
                infoDatas = (DataSet)dataOperate.QueryDataSet(sqlstr);
            }
            else
            {
                infoDatas = dataOperate.ExecuteDataSet_L(path, ETRIMP_Common.GlobalSystemParam.LocalBaseName, sqlstr, "BusinessApp_integrationSysInfo");
            }

            return infoDatas;
        }
        /// <summary>
        /// 首次更新集成表
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="cpname"></param>
        /// <returns></returns>
        public bool FirstUpdateIntegrationSysinfo(string cpcode, string cpname, string nsrNo, string shxyNo)
        {
            // The MERGE is keyed on system_code = 1, so it keeps a single row. An existing row
            // gets new Area_Code, sys_nsrsbh and sys_shxydm values, but sys_name is not changed. A
            // missing row is inserted by column position with TYPE_CODE 'C'. Argument order:
            // cpcode to {0} Area_Code, nsrNo to {1} sys_nsrsbh, cpname to {2} sys_name, shxyNo to
            // {3} sys_shxydm.
            string sqlStr = string.Format(@"merge BusinessApp_integrationSysInfo as t using (select 'C' as TYPE_CODE,'{0}' as Area_Code,'{1}' as sys_nsrsbh,'{2}' as sys_name,'{3}' as sys_shxydm,1 as system_code) as s ON(t.system_code =s.system_code) WHEN MATCHED THEN update set Area_Code = s.Area_Code ,sys_nsrsbh=s.sys_nsrsbh ,sys_shxydm=s.sys_shxydm  WHEN NOT MATCHED  THEN insert values(s.Type_code,s.Area_Code,s.sys_nsrsbh,s.sys_name,s.sys_shxydm,s.system_code); ", EscapeSqlText(cpcode), EscapeSqlText(nsrNo), EscapeSqlText(cpname), EscapeSqlText(shxyNo));
            // Returns false when ExecuteSql reports no affected rows.
            if (dataOperate.ExecuteSql(sqlStr) <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 根据指定表实体名称判断列是否存在
        /// </summary>
        /// <param name="tableEntityName"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public bool CheckColumnIsExistFromTableEntityName(string tableEntityName, string columnName)
        {
            // object_id gives NULL for an unknown name, so an unknown table counts 0 and the
            // method returns false. The column name must match a syscolumns name exactly as the
            // database compares it.
            var sqlStr = "select count(1) from syscolumns where id=object_id(N'" + EscapeSqlText(tableEntityName) + "') and name='" + EscapeSqlText(columnName) + "'";
            // QueryResult's value is turned into text and then into Int32.
            int count = Convert.ToInt32(dataOperate.QueryResult(sqlStr).ToString());
            if (count > 0)
                return true;
            else
                return false;
        }

    }
}
