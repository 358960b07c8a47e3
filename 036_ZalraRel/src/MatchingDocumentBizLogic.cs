/*
 * Builds and runs the SQL behind the matching-document screens, mostly against tables whose names
 * end in the current calendar year (Import_info_Y, Export_info_Y, dbts_info_Y, Ledger_Y, INVOICE_Y
 * followed by the year). Read methods assemble a SELECT and hand it to DataOperate, which maps the
 * rows onto the caller's type T or returns a DataSet. Most write methods run nothing: they return
 * SQL text, and callers collect those strings and run them together through ExcuteSQLSearch or
 * DeleteMachineDataSqlList, both of which pass the list to UserDefineExecute. Text values spliced
 * into SQL go through SqlValue, which doubles single quotes, while some text columns go through
 * DataOperate.FormatFieldContent, which supplies its own literal. The year is read from
 * DateTime.Now on every call, so two statements built on either side of New Year name different
 * tables. CheckGlobleParam stores the connection parameters in the static GlobalSystemParam before
 * it runs the registration check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_Common;
using EvmeBex;
using Entities.MatchingDocuments;
using System.Data;
using DetailEntities.WM;
using System.Collections;
using ETRIMP_BusinessLogic;

namespace ZalraRel
{
    /// <summary>
    /// 勾稽单证BizLogic层
    /// </summary>
    public class MatchingDocumentBizLogic
    {
        /// <summary>
        /// Every query and statement in this class goes through this single instance, except
        /// GetTempBgdNo, which creates its own DataOperate.
        /// </summary>
        private readonly DataOperate dataOperate;
        /// <summary>
        /// Used only by the three GetDataFpInfo / GetDataFpInfo_Dz / GetDataBgdInfo pass-throughs;
        /// nothing else in the class touches the platform object.
        /// </summary>
        private readonly PlatformProcessing platformProsessing;//金三平台引用


        /// <summary>
        /// Takes no arguments and runs no query; both collaborators are created eagerly, so
        /// constructing the class does not check that the global parameters have been loaded.
        /// </summary>
        public MatchingDocumentBizLogic()
        {
            dataOperate = new DataOperate();
            platformProsessing = new PlatformProcessing();
        }

        /// <summary>
        /// 转义拼接到SQL字符串中的单引号
        /// </summary>
        private static string SqlValue(object value)
        {
            // A null value stays null, and string.Format renders a null argument as nothing, so a
            // null field becomes empty quotes ''. Any other object is turned into text with
            // ToString before quotes are doubled, e.g. O'Neil becomes O''Neil, so it still reads
            // as one literal inside '{0}'.
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 加载全局参数,并检查注册情况
        /// </summary>
        /// <param name="strs">参数串</param>
        /// <returns></returns>
        public bool CheckGlobleParam(string[] strs)
        {
            // A null or empty parameter array returns false before the global state is touched, so
            // earlier settings stay in place.
            if (null == strs || strs.Length == 0) return false;
            //将外层传入的数据库联接参数存储在全局静态变量GlobalSystemParam中
            GlobalSystemParam.SetGlobalParams(strs);

            // The parameters are already stored globally at this point, so they remain set even
            // when the registration check below returns false.
            SystemInfo sysinfo = new SystemInfo();
            return sysinfo.CheckGlobleParamWpf(strs);
        }

        /// <summary>
        /// 本年度勾稽表: this year's tables (Import_info_Y2026 ...), created where missing with the columns of their
        /// year-less forms, which MatchingDocuments.sql ships (the local database; a failure is logged).
        /// </summary>
        public void CreateYearTables()
        {
            // Each year-less table is used as a template for its year-suffixed copy; the try sits
            // inside the loop, so a failure on one table is logged and the remaining tables are
            // still processed.
            foreach (string table in new[] { "Import_info_Y", "Export_info_Y", "dbts_info_Y", "Ledger_Y", "INVOICE_Y" })
            {
                try
                {
                    // The table name is passed as a ? parameter rather than spliced into the text,
                    // and the sqlite_master row holds the CREATE statement that defined the
                    // template.
                    DataTable form = dataOperate.SqlQuery("select sql from sqlite_master where type = 'table' and name = ?", new[] { table }).Tables[0];
                    // When the template table does not exist, nothing is created for it and no log
                    // entry is written.
                    if (form.Rows.Count == 0) continue;
                    string sql = form.Rows[0][0].ToString();
                    // Everything from the first '(' of the template statement is kept, so the
                    // column list and constraints carry over: CREATE TABLE Ledger_Y (id INTEGER,
                    // note TEXT) becomes create table if not exists Ledger_Y plus the year,
                    // followed by (id INTEGER, note TEXT). With "if not exists" the call can be
                    // repeated, but an existing year table keeps its old columns. A statement with
                    // no '(' makes Substring(-1) throw, and that exception is logged.
                    dataOperate.ExecuteSql("create table if not exists " + table + DateTime.Now.Year + " " + sql.Substring(sql.IndexOf('(')));
                }
                catch (Exception ex)
                {
                    // The exception is only logged and not rethrown, so the caller gets no sign
                    // that a year table is missing.
                    CommonFunctions.WriteExceptionLog(ex, "CreateYearTables");
                }
            }
        }

        /// <summary>
        /// Each dictionary entry becomes a "column = value" condition, and all of them are passed
        /// to DataOperate's grouped paging query on the current ledger table. An empty dictionary
        /// gives no conditions, and recordOut receives the total that DataOperate reports for the
        /// unpaged query.
        /// </summary>
        public IList<Ledger> GetLedgerDataOnConditionGroupby(Dictionary<string, string> Condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby = null)
        {
            // The year is read once so the table name cannot change partway through building the
            // call.
            string year = DateTime.Now.Year.ToString();
            List<Tuple<string, QueryCondition, object>> tList = new List<Tuple<string, QueryCondition, object>>();
            foreach (var item in Condition)
            {
                // Every condition uses QueryCondition.Equal; there is no way to ask for ranges or
                // LIKE through this method.
                tList.Add(new Tuple<string, QueryCondition, object>(item.Key, QueryCondition.Equal, item.Value));
            }
            return dataOperate.QueryAndPagingGroupBy<Ledger>("Ledger_Y" + year, tList.ToArray(), groupby, orderby, pageSize, currentIndex, out recordOut);
        }

        public IList<Ledger> GetLedgerData()
        {
            // Returns the whole current-year ledger table with no filter and no paging.
            return dataOperate.Query<Ledger>("Ledger_Y" + DateTime.Now.Year);
        }

        public IList<Ledger> GetLedgerDataInBgd(string bgdNo)
        {
            // Matches bgd_no exactly; the quote-doubled value sits between single quotes.
            return dataOperate.QueryData<Ledger>(string.Format("SELECT * FROM Ledger_Y" + DateTime.Now.Year + " where bgd_no='{0}'", SqlValue(bgdNo)));
        }

        /// <summary>
        /// A generic pass-through: the table name is used as given and gets no year suffix, and the
        /// condition is raw SQL text handed straight to DataOperate.
        /// </summary>
        public IList<T> QueryAndPagingGroupBy<T>(string tablename, string condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby = null)
        {
            return dataOperate.QueryAndPagingGroupBy<T>(tablename, condition, groupby, orderby, pageSize, currentIndex, out recordOut);
        }
        #region ================通用的sql执行方法================

        /// <summary>
        /// 加载全局参数,并检查加贸 还是 外贸
        /// </summary>
        /// <returns></returns>
        public string IsManufacturingOrForeignTrade(string path = "")
        {
            //判断是加贸还是外贸(执行不同的数据库)  note 扩展字段不要更改
            object result;
            // Looks for any current-year ledger row whose note is 'C', using the three-part
            // QF_FORM_JG.dbo name, so it needs a server where that database is reachable.
            string sql = "SELECT [note] FROM QF_FORM_JG.dbo.Ledger_Y" + System.DateTime.Now.Year + " WHERE note = 'C'";
            // An empty path uses the default connection; otherwise the scalar is read through
            // DataScalar_L with the given path and the local database name from GlobalSystemParam.
            if (string.IsNullOrEmpty(path))
            {
                result = dataOperate.GetDataScalar(sql);
            }
            else
            {
                result = dataOperate.DataScalar_L(path, ETRIMP_Common.GlobalSystemParam.LocalBaseName, sql);
            }
            // No row at all (null) and an empty value both give "", which lets callers tell
            // "undetermined" apart from "1" and "2".
            if (result == null)
            {
                return "";
            }
            if (result.ToString().Length == 0)
            {
                return "";
            }
            // The comparison is ordinal and case-sensitive, so "2" is returned only when the
            // scalar text is exactly "C"; any other non-empty value gives "1".
            if (result.ToString().Equals("C"))
            {
                return "2";  //2sjly代表外贸
            }
            else
            {
                return "1";  //1sjly代表进口
            }
        }

        #endregion

        #region 询证函科目

        public IList<T> GetTableInfo<T>(string tableName)
        {

            // Reads a whole table by the name given, with no year suffix added.
            return dataOperate.Query<T>(tableName);
        }
        public DataSet QueryData(string tabName, string sqlWhere = "")
        {
            // sqlWhere is appended verbatim after the table name, so it must carry its own WHERE
            // or ORDER BY keyword; the default "" returns every row.
            return (DataSet)this.dataOperate.Query(string.Format("SELECT * FROM {0}   {1}", tabName, sqlWhere));
        }
        /// <summary>
        /// 执行查询语句返回结果集
        /// </summary>
        public DataSet GetTableResult(string sql, string sqlWhere)
        {
            // sql and sqlWhere are joined with no separator, so sqlWhere must begin with a space
            // or the two parts run together into one word.
            return (DataSet)this.dataOperate.Query(sql + sqlWhere);
        }
        public IList<T> QueryData<T>(string tabName, string sqlWhere = "")
        {
            // Same statement shape as the DataSet overload above, but the rows are mapped onto T
            // instead.
            return dataOperate.QueryData<T>(string.Format("SELECT * FROM {0}   {1}", tabName, sqlWhere));
        }


        public int ExecuteSql(string sql)
        {
            // Returns whatever count DataOperate.ExecuteSql reports for the statement; nothing is
            // added or checked here.
            return dataOperate.ExecuteSql(sql);
        }
        public int QueryDataAmount(string tabName)
        {
            return dataOperate.GetDataAmount(tabName);
        }

        #endregion

        #region 查询勾稽单证

        /// <summary>
        /// Condition is raw SQL text and the table name gets no year suffix; this is the same call
        /// as QueryAndPagingGroupBy with a different name.
        /// </summary>
        public IList<T> GetDataOnConditionGroupby<T>(string tabName, string Condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby = null)
        {
            //单表分页查询
            return dataOperate.QueryAndPagingGroupBy<T>(tabName, Condition, groupby, orderby, pageSize, currentIndex, out recordOut);
        }

        public IList<T> GetDataFpInfo<T>()
        {
            // All rows come from PlatformProcessing; this class only forwards the call.
            return this.platformProsessing.GetDataFpInfo<T>();
        }
        public IList<T> GetDataFpInfo_Dz<T>(string zyfp = "")
        {
            // zyfp defaults to "" and is forwarded unchanged to the platform layer.
            return this.platformProsessing.GetDataFpInfo_Dz<T>(zyfp);
        }
        public IList<T> GetDataBgdInfo<T>()
        {
            return this.platformProsessing.GetDataBgdInfo<T>();
        }
        public IList<T> QuertDateFilter<T>(string type,string value)
        {
            string sql = string.Empty;
            // type picks both the view and the date column, and its text is spliced in as the
            // column name; only the three listed values build a statement.
            switch (type)
            {
                case "entdate":    //企业登记日期
                case "textdate":        //申报日期
                    // CONVERT style 120 cut to VARCHAR(10) keeps only the yyyy-mm-dd part of the
                    // column, so value must be a ten-character date in that form to match.
                    sql = string.Format("select * from view_YJQJSJK where CONVERT(VARCHAR(10),{0},120)='{1}'", type, SqlValue(value));
                    break;
                case "appdate":    //填单日期
                    // appdate is compared against view_SBQDSJK, while both entdate and textdate
                    // are compared against view_YJQJSJK.
                    sql = string.Format("select * from view_SBQDSJK where CONVERT(VARCHAR(10),{0},120)='{1}'", type, SqlValue(value));
                    break;
                default:
                    break;
            }
            return this.dataOperate.QueryData<T>(sql);
        }

        #endregion 查询勾稽单证

        #region ============添加勾稽单证 ==================
        //代征
        public string InsertTssb(ExportDetails g)
        {
            // The INSERT has no column list, so the values must follow the physical column order
            // of Export_info_Y for the current year exactly; adding, removing or moving a table
            // column shifts every later value.
            StringBuilder strSql = new StringBuilder();
            // Quoted text goes through SqlValue inside '{0}', while FormatFieldContent fields are
            // written without surrounding quotes because that helper produces the whole literal.
            // Numeric fields are written inside quotes using their default ToString.
            strSql.AppendFormat("INSERT INTO Export_info_Y{0} VALUES(", System.DateTime.Now.Year.ToString());
            //tssb_ID
            strSql.AppendFormat("'{0}',", SqlValue(g.tssb_ID));
            //ldlp_no
            strSql.AppendFormat("'{0}',", SqlValue(g.ldlp_no));
            // dpcode_ID
            strSql.AppendFormat("'{0}',", SqlValue(g.dpcode_ID));
            //dpcode
            strSql.AppendFormat("'{0}',", SqlValue(g.dpcode));
            //sb_ym 
            strSql.AppendFormat("'{0}',", SqlValue(g.sb_ym));
            // sb_pc
            strSql.AppendFormat("'{0}',", SqlValue(g.sb_pc));
            // sb_no
            strSql.AppendFormat("'{0}',", SqlValue(g.sb_no));
            //hgdjc_no
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.hgdjc_no));
            //inv_no
            strSql.AppendFormat("'{0}',", SqlValue(g.inv_no));
            //bgd_no
            strSql.AppendFormat("'{0}',", SqlValue(g.bgd_no));
            //lj_date
            strSql.AppendFormat("'{0}',", g.lj_date?.ToString("yyyy-MM-dd"));
            //usd_amt
            strSql.AppendFormat("'{0}',", g.usd_amt);
            //usd_hl
            strSql.AppendFormat("'{0}',", g.usd_hl);
            //rmb_amt
            strSql.AppendFormat("'{0}',", g.rmb_amt);
            //hxd_no
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.hxd_no));
            //cmcode
            strSql.AppendFormat("'{0}',", SqlValue(g.cmcode));
            //cmname
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.cmname));
            //hgcmname
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.hgcmname));
            //cmunit
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.cmunit));
            //sbcmcode
            strSql.AppendFormat("'{0}',", SqlValue(g.sbcmcode));
            //sbcmname
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.sbcmname));
            //qnt
            strSql.AppendFormat("'{0}',", g.qnt);
            //ts_qnt
            strSql.AppendFormat("'{0}',", g.ts_qnt);
            //ts_pri
            strSql.AppendFormat("'{0}',", g.ts_pri);
            //ckjh_amt
            strSql.AppendFormat("'{0}',", g.ckjh_amt);
            //tsl
            strSql.AppendFormat("'{0}',", g.tsl);
            //zzs_ts_amt
            strSql.AppendFormat("'{0}',", g.zzs_ts_amt);
            //xfs_ts_amt
            strSql.AppendFormat("'{0}',", g.xfs_ts_amt);
            //ywlxcode
            strSql.AppendFormat("'{0}',", SqlValue(g.ywlxcode));
            //ywlx
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.ywlx));
            //dlzm_no
            strSql.AppendFormat("'{0}',", SqlValue(g.dlzm_no));
            //yqshzm_no
            strSql.AppendFormat("'{0}',", SqlValue(g.yqshzm_no));
            //dzbq_flag
            strSql.AppendFormat("'{0}',", SqlValue(g.dzbq_flag));
            //xxbq_flag
            strSql.AppendFormat("'{0}',", SqlValue(g.xxbq_flag));
            //note
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.note));
            //sjly
            strSql.AppendFormat("'{0}'", SqlValue(g.sjly));

            // Only SQL text is returned and nothing is executed; InsertExportDetails also reuses
            // this text.
            strSql.Append(")");
            return strSql.ToString();
        }
        //进货
        public string InsertTsJh(ImportDetails g)
        {
            // Positional INSERT into the current Import_info_Y table, built the same way as
            // InsertTssb; the values must follow that table's column order.
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat("INSERT INTO Import_info_Y{0} VALUES(", System.DateTime.Now.Year.ToString());
            //tsjh_ID
            strSql.AppendFormat("'{0}',", SqlValue(g.tsjh_ID));
            //ldlp_no
            strSql.AppendFormat("'{0}',", SqlValue(g.ldlp_no));
            //sz
            strSql.AppendFormat("'{0}',", SqlValue(g.sz));
            //dpcode_ID
            strSql.AppendFormat("'{0}',", SqlValue(g.dpcode_ID));
            //dpcode
            strSql.AppendFormat("'{0}',", SqlValue(g.dpcode));
            //sb_ym
            strSql.AppendFormat("'{0}',", SqlValue(g.sb_ym));
            //sb_pc
            strSql.AppendFormat("'{0}',", SqlValue(g.sb_pc));
            //sb_no
            strSql.AppendFormat("'{0}',", SqlValue(g.sb_no));
            //fpcode_ID
            strSql.AppendFormat("'{0}',", SqlValue(g.fpcode_ID ?? ""));
            //fp_dm
            strSql.AppendFormat("'{0}',", SqlValue(g.fp_dm));
            //zyfp_no
            strSql.AppendFormat("'{0}',", SqlValue(g.zyfp_no));
            //fp_flag
            strSql.AppendFormat("'{0}',", SqlValue(g.fp_flag));
            //ghfns_no
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.ghfns_no));
            //kpdate
            strSql.AppendFormat("'{0}',", g.kpdate?.ToString("yyyy-MM-dd"));
            //cmcode
            strSql.AppendFormat("'{0}',", SqlValue(g.cmcode));
            //cmname
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.cmname));
            //cmunit
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.cmunit));
            //qnt
            strSql.AppendFormat("'{0}',", g.qnt);
            //amt
            strSql.AppendFormat("'{0}',", g.amt);
            //sl
            strSql.AppendFormat("'{0}',", g.sl);
            //zsl
            strSql.AppendFormat("'{0}',", g.zsl);
            //se
            strSql.AppendFormat("'{0}',", g.se);
            //tsl
            strSql.AppendFormat("'{0}',", g.tsl);
            //ts_amt
            strSql.AppendFormat("'{0}',", g.ts_amt);
            //zysp_no
            strSql.AppendFormat("'{0}',", SqlValue(g.zysp_no));
            //ywlxcode
            strSql.AppendFormat("'{0}',", SqlValue(g.ywlxcode));
            //ywlx
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.ywlx));
            //note
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.note));
            //bgd_no
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.bgd_no));
            //sjly
            strSql.AppendFormat("'{0}',", SqlValue(g.sjly));
            //dzfp_no
            strSql.AppendFormat("'{0}'", SqlValue(g.dzfp_no));

            // dzfp_no was appended without a trailing comma, so this parenthesis closes the value
            // list; a new column added after it needs a comma before it.
            strSql.Append(")");
            return strSql.ToString();
        }
        // 配单明细 (the submit's rows, ExportDetails / ImportDetails): the row InsertTssb / InsertTsJh
        // write, into the table named after the entity, columns named. The callers rename the
        // table (Replace) and join the statements into one batch, so each one stands apart by spaces.
        public string InsertExportDetails(ExportDetails g)
        {
            // The VALUES(...) part of the InsertTssb text is kept from its first "VALUES(", which
            // can only be the keyword because the prefix before it is fixed text. The 36 named
            // columns below must stay in the same order as the values InsertTssb writes.
            string row = InsertTssb(g);
            return " INSERT INTO ExportDetails (tssb_ID,ldlp_no,dpcode_ID,dpcode,sb_ym,sb_pc,sb_no,hgdjc_no,inv_no,bgd_no,lj_date,usd_amt,usd_hl,rmb_amt,hxd_no,cmcode,cmname,hgcmname,cmunit,sbcmcode,sbcmname,qnt,ts_qnt,ts_pri,ckjh_amt,tsl,zzs_ts_amt,xfs_ts_amt,ywlxcode,ywlx,dlzm_no,yqshzm_no,dzbq_flag,xxbq_flag,note,sjly) "
                + row.Substring(row.IndexOf("VALUES(")) + " ";
        }

        public string InsertImportDetails(ImportDetails g)
        {
            // Same reuse for imports: the 31 column names must match the value order of InsertTsJh
            // one for one. The leading and trailing spaces let the callers join several of these
            // statements into one batch.
            string row = InsertTsJh(g);
            return " INSERT INTO ImportDetails (tsjh_ID,ldlp_no,sz,dpcode_ID,dpcode,sb_ym,sb_pc,sb_no,fpcode_ID,fp_dm,zyfp_no,fp_flag,ghfns_no,kpdate,cmcode,cmname,cmunit,qnt,amt,sl,zsl,se,tsl,ts_amt,zysp_no,ywlxcode,ywlx,note,bgd_no,sjly,dzfp_no) "
                + row.Substring(row.IndexOf("VALUES(")) + " ";
        }

        //完税/保证金
        public string InsertDbts(dbts_info g)
        {
            // Positional INSERT into the current dbts_info_Y table; unlike the other two builders,
            // both dates go through Convert.ToDateTime. A null there becomes DateTime.MinValue and
            // is written as 0001-01-01 rather than '', and text that is not a date throws
            // FormatException.
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat("INSERT INTO dbts_info_Y{0} VALUES(", System.DateTime.Now.Year.ToString());
            //dbts_ID
            strSql.AppendFormat("'{0}',", SqlValue(g.dbts_ID));
            //sb_ym
            strSql.AppendFormat("'{0}',", SqlValue(g.sb_ym));
            //sb_pc
            strSql.AppendFormat("'{0}',", SqlValue(g.sb_pc));
            //sb_no
            strSql.AppendFormat("'{0}',", SqlValue(g.sb_no));
            //wt_nsrdj_no
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.wt_nsrdj_no));
            //bgd_no
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.bgd_no));
            //lj_date
            strSql.AppendFormat("'{0}',", Convert.ToDateTime(g.lj_date).ToString("yyyy-MM-dd"));
            //cmcode
            strSql.AppendFormat("'{0}',", SqlValue(g.cmcode));
            //cmname
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.cmname));
            //sbcmcode
            strSql.AppendFormat("'{0}',", SqlValue(g.sbcmcode));
            //sbcmname
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.sbcmname));
            //cmunit
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.cmunit));
            //qnt
            strSql.AppendFormat("'{0}',", g.qnt);
            //usd_amt
            strSql.AppendFormat("'{0}',", g.usd_amt);
            //zyfp_no
            strSql.AppendFormat("'{0}',", SqlValue(g.zyfp_no));
            //kpdate
            strSql.AppendFormat("'{0}',", Convert.ToDateTime(g.kpdate).ToString("yyyy-MM-dd"));
            //amt
            strSql.AppendFormat("'{0}',", g.amt);
            //sl
            strSql.AppendFormat("'{0}',", g.sl);
            //se
            strSql.AppendFormat("'{0}',", g.se);
            //tsl
            strSql.AppendFormat("'{0}',", g.tsl);
            //ts_amt
            strSql.AppendFormat("'{0}',", g.ts_amt);
            //ywlxcode
            strSql.AppendFormat("'{0}',", SqlValue(g.ywlxcode));
            //ywlx
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.ywlx));
            //hwlxcode
            strSql.AppendFormat("'{0}',", SqlValue(g.hwlxcode));
            //hwlx
            strSql.AppendFormat("{0},", this.dataOperate.FormatFieldContent(g.hwlx));
            //note
            strSql.AppendFormat("{0}", this.dataOperate.FormatFieldContent(g.note));
            // note was appended without a comma, so this closes the value list of 27 values.
            strSql.Append(")");
            return strSql.ToString();
        }
        #endregion 添加勾稽单证

        #region==============判断备案============
        public string UpdateCkbgdPpflag(string zyfpdm)
        {
            string sql = string.Empty;
            // Returns text that blanks hxd_no on every current-year export row whose hgdjc_no
            // equals the argument; it may touch zero or many rows.
            sql = string.Format("UPDATE Export_info_Y" + System.DateTime.Now.Year.ToString() + " SET hxd_no='' where hgdjc_no='{0}'", SqlValue(zyfpdm));
            return sql;
        }

        public string UpdateFpPpflag(string fpcode_ID)
        {
            string sql = string.Empty;
            // All three UpdateFpPpflag variants clear zyfp_no on the rows with the given
            // fpcode_ID; they differ only in the fp_flag value written: '0' here, '2' in the DZ
            // variant and '4' in DZByXh.
            sql = string.Format("UPDATE Import_info_Y" + System.DateTime.Now.Year.ToString() + " SET zyfp_no='',fp_flag='0' where fpcode_ID = '{0}'", SqlValue(fpcode_ID));
            return sql;
        }
        public string UpdateFpPpflagDZ(string fpcode_ID)
        {
            string sql = string.Empty;
            sql = string.Format("UPDATE Import_info_Y" + System.DateTime.Now.Year.ToString() + " SET zyfp_no='',fp_flag='2' where fpcode_ID = '{0}'", SqlValue(fpcode_ID));
            return sql;
        }
        public string UpdateFpPpflagDZByXh(string fpcode_ID)
        {
            string sql = string.Empty;
            sql = string.Format("UPDATE Import_info_Y" + System.DateTime.Now.Year.ToString() + " SET zyfp_no='',fp_flag='4' where fpcode_ID = '{0}'", SqlValue(fpcode_ID));
            return sql;
        }
        #endregion

        #region===========计算分票唯一标识===========
        //根据一般提货单号计算的对应的一般贸易进口金额
        public decimal GetYzjsAmt(string zyfpNo)
        {
            // Sums amt over every current-year import row with this zyfp_no. With no match, SUM
            // yields SQL NULL, so the conversion below receives whatever GetDataScalar returns for
            // it, and how that is read is decided by CommonFunctions.ToDecimal.
            string sql = string.Format("SELECT SUM(amt) FROM Import_info_Y" + System.DateTime.Now.Year.ToString() + " WHERE zyfp_no = '{0}'", SqlValue(zyfpNo));
            return ETRIMP_Common.CommonFunctions.ToDecimal(this.dataOperate.GetDataScalar(sql).ToString());
        }

        /// <summary>
        /// 用增对票代提货单号 金额
        /// </summary>
        /// <param name="zyfpNo"></param>
        /// <param name="cmcode"></param>
        /// <param name="dzfp_no"></param>
        /// <returns></returns>
        public decimal GetYzjsAmt_ZDPD(string zyfpNo, string cmcode, string dzfp_no)
        {
            // Narrows the sum to rows that match all three of zyfp_no, cmcode and dzfp_no; a row
            // that matches only two of them is left out.
            string sql = string.Format("SELECT SUM(amt) FROM Import_info_Y" + System.DateTime.Now.Year.ToString() + " WHERE zyfp_no = '{0}' AND cmcode='{1}' AND dzfp_no='{2}'", SqlValue(zyfpNo), SqlValue(cmcode), SqlValue(dzfp_no));
            return ETRIMP_Common.CommonFunctions.ToDecimal(this.dataOperate.GetDataScalar(sql).ToString());
        }

        /// <summary>
        /// 用增对票代提货单号 订单数量
        /// </summary>
        /// <param name="zyfpNo"></param>
        /// <param name="cmcode"></param>
        /// <param name="dzfp_no"></param>
        /// <returns></returns>
        public IList<T> GetYzjsAmtQnt_ZDPD<T>(string zyfpNo, string cmcode, string dzfp_no)
        {
            // Returns the matching qnt and amt rows unsummed, so the caller can work with the
            // individual lines behind GetYzjsAmt_ZDPD and GetYzjsQnt_ZDPD.
            string sql = string.Format("SELECT qnt,amt FROM Import_info_Y" + System.DateTime.Now.Year.ToString() + " WHERE zyfp_no = '{0}' AND cmcode='{1}' AND dzfp_no='{2}'", SqlValue(zyfpNo), SqlValue(cmcode), SqlValue(dzfp_no));
            return this.dataOperate.QueryData<T>(sql);
        }

        public decimal GetYzjsAmt_WZF(string zyfpNo)
        {
            // Reads the dbts_info table rather than the import table, and sums usd_amt instead of
            // amt.
            string sql = string.Format("SELECT SUM(usd_amt) FROM dbts_info_Y" + System.DateTime.Now.Year.ToString() + " WHERE zyfp_no = '{0}'", SqlValue(zyfpNo));
            return ETRIMP_Common.CommonFunctions.ToDecimal(this.dataOperate.GetDataScalar(sql).ToString());
        }

        //代征符票 进口费用完税销项票备案检查，取得当前惟一标识已经备案的01代征-销项票和进项票税额之和、03完税-销项票税额
        public decimal GetYzjsSe_ZDPD(string zyfpNo, string cmcode, string dzfp_no)
        {
            // Same three-key filter as GetYzjsAmt_ZDPD, summing se instead of amt.
            string sql = string.Format("SELECT SUM(se) FROM Import_info_Y" + System.DateTime.Now.Year.ToString() + " WHERE zyfp_no = '{0}' AND cmcode='{1}' AND dzfp_no='{2}'", SqlValue(zyfpNo), SqlValue(cmcode), SqlValue(dzfp_no));
            return ETRIMP_Common.CommonFunctions.ToDecimal(this.dataOperate.GetDataScalar(sql).ToString());
        }
        public decimal GetYzjsSe(string zyfpNo)
        {
            // Sums se by zyfp_no alone, so lines with different cmcode or dzfp_no values are all
            // counted together.
            string sql = string.Format("SELECT SUM(se) FROM Import_info_Y" + System.DateTime.Now.Year.ToString() + " WHERE zyfp_no = '{0}'", SqlValue(zyfpNo));
            return ETRIMP_Common.CommonFunctions.ToDecimal(this.dataOperate.GetDataScalar(sql).ToString());
        }
        public decimal GetYzjsQnt_ZDPD(string zyfpNo, string cmcode, string dzfp_no)
        {
            // Sums quantities under the same three-key filter used by the ZDPD amount and tax
            // methods.
            string sql = string.Format("SELECT SUM(qnt) FROM Import_info_Y" + System.DateTime.Now.Year.ToString() + " WHERE zyfp_no = '{0}' AND cmcode='{1}' AND dzfp_no='{2}'", SqlValue(zyfpNo), SqlValue(cmcode), SqlValue(dzfp_no));
            return ETRIMP_Common.CommonFunctions.ToDecimal(this.dataOperate.GetDataScalar(sql).ToString());
        }
        public decimal GetYzjsSe_WZF(string zyfpNo)
        {
            // The dbts_info tax sum uses the tax_amt column and does not use se.
            string sql = string.Format("SELECT SUM(tax_amt) FROM dbts_info_Y" + System.DateTime.Now.Year.ToString() + " WHERE zyfp_no = '{0}'", SqlValue(zyfpNo));
            return ETRIMP_Common.CommonFunctions.ToDecimal(this.dataOperate.GetDataScalar(sql).ToString());
        }

        public IList<T> GetGhsCmnameByTsjh<T>()
        {
            try
            {
                // Builds the combined key ldlp_no_sb_ym_sb_pc (for example A1_5_2) that the *Quick
                // methods later compare against. DISTINCT also includes sb_no, so the same key
                // appears once for each different sb_no.
                string sql = @" select distinct cast(ldlp_no as varchar)+'_'+cast(sb_ym as varchar)+'_'+cast(sb_pc as varchar) 
                            as ldlpno,ldlp_no,sb_ym,sb_pc,sb_no from Import_info_Y" + System.DateTime.Now.Year.ToString();
                return dataOperate.QueryData<T>(sql);
            }
            catch (Exception ex)
            {
                // Errors are logged and null is returned instead of an empty list, so callers must
                // check for null.
                CommonFunctions.WriteExceptionLog(ex, "GetGhsCmnameByTsjh");
                return null;
            }
        }

        #endregion

        #region ==========获取第一张窗口数据=================
        public IList<T> GetImportData<T>(string where)
        {
            string sqlWhere = "SELECT * FROM Import_info_Y" + System.DateTime.Now.Year.ToString();
            // A condition of three characters or fewer is ignored: "a=1" returns the whole table,
            // while "a=12" is appended after WHERE, which is added here, so callers pass the
            // condition without the keyword.
            if (!string.IsNullOrEmpty(where) && where.Length > 3)
            {
                sqlWhere = string.Format("{0} WHERE {1}", sqlWhere, where);
            }
            return dataOperate.QueryData<T>(sqlWhere);
        }

        public IList<T> GetExportData<T>(string where)
        {
            string sqlWhere = "SELECT * FROM Export_info_Y" + System.DateTime.Now.Year.ToString();
            // Same length rule as GetImportData: conditions of four or more characters are
            // appended after an added WHERE.
            if (!string.IsNullOrEmpty(where) && where.Length > 3)
            {
                sqlWhere = string.Format("{0} WHERE {1}", sqlWhere, where);
            }
            return dataOperate.QueryData<T>(sqlWhere);
        }

        public IList<T> GetImportData<T>(string ldlp_no, string sb_ym, string sb_pc)
        {
            // Matches all three of ldlp_no, sb_ym and sb_pc exactly as text.
            string sqlWhere = "SELECT * FROM Import_info_Y" + System.DateTime.Now.Year.ToString() + " where ldlp_no='"
                             + SqlValue(ldlp_no) + "' and sb_ym='"
                             + SqlValue(sb_ym) + "' and sb_pc='"
                             + SqlValue(sb_pc) + "' ";

            return dataOperate.QueryData<T>(sqlWhere);
        }
        public IList<T> GetImportDataQuick<T>(string ldlpNoSbymSbpc)
        {
            // The three columns are joined with '_' in SQL and compared with the single key, so
            // A1_5_2 matches ldlp_no A1, sb_ym 5, sb_pc 2; any row whose three parts join to the
            // same text also matches.
            string sqlWhere = "SELECT * FROM Import_info_Y" + System.DateTime.Now.Year.ToString()
                             + " where ldlp_no+'_'+sb_ym+'_'+sb_pc='{0}'";
            return dataOperate.QueryData<T>(string.Format(sqlWhere, SqlValue(ldlpNoSbymSbpc)));
        }
        public IList<T> GetExportData<T>(string ldlp_no, string sb_ym, string sb_pc)
        {
            // Both joins are INNER, so export rows with no MergeTable_NoPC partner on ldlp_no,
            // sb_ym and cmcode, or no MergeTable_testPC partner on ldlp_no, sb_ym and sb_pc, are
            // dropped. Several partners repeat the export row once for each one.
            string sqlWhere = "SELECT table1.*,table2.bgd_no,table2.bgd_seq_no,table3.bghzs_no,table3.bghtgs_amt,table3.wb_bank FROM Export_info_Y" + System.DateTime.Now.Year.ToString() + " table1"
                             + " INNER join MergeTable_NoPC table2 ON table1.ldlp_no=table2.ldlp_no AND table1.sb_ym=table2.sb_ym AND table1.cmcode=table2.cmcode "
                             + " inner join MergeTable_testPC table3 on table1.ldlp_no=table3.ldlp_no AND table1.sb_ym=table3.sb_ym"
                             + " and table1.sb_pc=table3.sb_pc where table1.ldlp_no='"
                             + SqlValue(ldlp_no) + "' and table1.sb_ym='"
                             + SqlValue(sb_ym) + "' and table1.sb_pc='"
                             + SqlValue(sb_pc) + "' ";

            return dataOperate.QueryData<T>(sqlWhere);
        }
        public IList<T> GetExportDataQuick<T>(string ldlpNoSbymSbpc)
        {
            // Same joined statement as GetExportData, filtered by the combined ldlp_no_sb_ym_sb_pc
            // key of the export table instead of three separate values.
            string sqlWhere = "SELECT table1.*,table2.bgd_no,table2.bgd_seq_no,table3.bghzs_no,table3.bghtgs_amt,table3.wb_bank FROM Export_info_Y" + System.DateTime.Now.Year.ToString() + " table1"
                             + " INNER join MergeTable_NoPC table2 ON table1.ldlp_no=table2.ldlp_no AND table1.sb_ym=table2.sb_ym AND table1.cmcode=table2.cmcode "
                             + " inner join MergeTable_testPC table3 on table1.ldlp_no=table3.ldlp_no AND table1.sb_ym=table3.sb_ym"
                             + " and table1.sb_pc=table3.sb_pc where table1.ldlp_no+'_'+table1.sb_ym+'_'+table1.sb_pc='{0}'";

            return dataOperate.QueryData<T>(string.Format(sqlWhere, SqlValue(ldlpNoSbymSbpc)));
        }

        #endregion

        #region ==========保证金台账=================
        public IList<T> GetCkbgdDataQuick<T>(string ldlpNoSbymSbpc)
        {
            // The ledger is left-joined to itself on the three keys. table3 keeps, for each
            // bgd_no, only the row with the latest lj_date (row_number 1 in descending order), so
            // every table1 row stays and gets at most one latest bgd_no row. Unlike the import and
            // export quick methods, sb_ym and sb_pc are cast to varchar before the key is joined.
            string sqlWhere = @"SELECT table1.*,table2.bgd_no,table2.bgd_seq_no,table3.bghzs_no,table3.bghtgs_amt,table3.wb_bank FROM   Ledger_Y"
                           + System.DateTime.Now.Year.ToString() +
                           @" AS table1 LEFT JOIN Ledger_Y"
                          + System.DateTime.Now.Year.ToString() + " AS table2 " +
                          @" ON table1.ldlp_no = table2.ldlp_no AND table1.sb_ym = table2.sb_ym AND table1.sb_pc = table2.sb_pc LEFT JOIN  (select bgd_no,bghzs_no,bghtgs_amt,wb_bank,lj_date from  
                            (select bgd_no,bghzs_no,bghtgs_amt,wb_bank,lj_date,row_number() over(partition by bgd_no order by lj_date desc) row_num from Ledger_Y"
                            + System.DateTime.Now.Year.ToString()+") as ledger_with_row where row_num=1) AS table3 ON table1.bgd_no = table3.bgd_no "
                          + "  where table1.ldlp_no+'_'+cast(table1.sb_ym as varchar)+'_'+cast(table1.sb_pc as varchar)='{0}' ";

            return dataOperate.QueryData<T>(string.Format(sqlWhere, SqlValue(ldlpNoSbymSbpc)));
            
        }

        public IList<T> GetCkbgdDataDsQuick<T>(string min_ljdate, string max_ljdate)
        {
            // All five parts are limited to lj_date between min and max inclusive, compared as
            // text. nvl(x,d)!=d drops both NULL and d, so table1 excludes ledger_ID 1 and NULL.
            // table2 keeps rows with bzje_type 1 or NULL, or with bzje>=2 and bzje_type 2 or NULL.
            // table3 keeps the latest row per ledger_ID/bgd_no/bghzs_no and joins on
            // table1.ldlp_no = table3.ledger_ID. table4 keeps the largest hbbghtgs_amt per
            // hbbgd_no/hbbghzs_no. table5 shows the ldlp_no of ledger_ID '2' rows as bgdh.
            string sqlWhere = string.Format(@"SELECT table1.*,table2.bgd_no,table2.bgd_seq_no,table3.bghzs_no,table3.bghtgs_amt,table3.wb_bank,table4.hbbghtgs_amt,table5.bgdh 
                            FROM  (select * from Ledger_Y{2} where nvl(sb_ym,0)!=0 and nvl(sb_pc,0)!=0 and nvl(ledger_ID,1)!=1 and lj_date>= '{0}' and lj_date<= '{1}') 
                            AS table1 LEFT JOIN (select * from Ledger_Y{2} WHERE  nvl(sb_ym,0)!=0 and nvl(sb_pc,0)!=0 and nvl(ledger_ID,2)!=2 and ((bzje>=2 and nvl(bzje_type,2)=2) or nvl(bzje_type,1)=1)
                               and lj_date>= '{0}' and lj_date<= '{1}'
                            ) AS table2 ON  table1.ldlp_no = table2.ldlp_no AND table1.sb_ym = table2.sb_ym AND table1.sb_pc = table2.sb_pc 
                            LEFT JOIN (
                            select * from (
                            select ledger_ID,bgd_no,bghzs_no,bghtgs_amt,wb_bank,lj_date,row_number() over(partition by ledger_ID,bgd_no,bghzs_no order by lj_date desc) row_num from Ledger_Y{2}
                             WHERE  nvl(sb_ym,0)!=0 and nvl(sb_pc,0)!=0 and nvl(ledger_ID,3)!=3
                            and lj_date>= '{0}' and lj_date<= '{1}' AND nvl(ledger_ID,4)!=4) as ledger_with_row2 where row_num=1) AS table3 ON  table1.ldlp_no=table3.ledger_ID
                             left join 
                            (select hbbgd_no,hbbghzs_no,hbbghtgs_amt from (
                            select hbbgd_no,hbbghzs_no,hbbghtgs_amt,hbbbzje_type,hbbbzje,row_number() over(partition by hbbgd_no,hbbghzs_no order by hbbghtgs_amt desc) row_num from Ledger_Y{2}
                            WHERE nvl(hbbbzje_type,1)=2 and nvl(hbbbzje,0)!=0 and hbbgd_no is not null and lj_date>= '{0}' and lj_date<= '{1}') 
                             as newBZJE where row_num=1) table4 on table4.hbbgd_no=table3.bgd_no and table4.hbbghzs_no=table3.bghzs_no
                             left join (select ldlp_no as bgdh,bgd_no,lj_date from Ledger_Y{2} where ledger_ID='2' and lj_date>= '{0}' and lj_date<= '{1}'
                             ) as table5 on table5.bgd_no=table4.hbbgd_no", SqlValue(min_ljdate), SqlValue(max_ljdate), System.DateTime.Now.Year.ToString());
            return dataOperate.QueryData<T>(sqlWhere);
        }
        #endregion
        #region ==========查询对账=====================
        //查询SearchControl窗口
        public IList<T> GetFirstSearchData<T>(string sqwhere)
        {
            // Four aggregates over the same ldlp_no/sb_ym/sb_pc keys. Import and dbts totals come
            // with ts_sl = SUM(se)/SUM(amt), and ts_vbl is 100 times ROUND(SUM(tsl)/SUM(amt),4):
            // tsl 12.34 over amt 100 gives 0.1234 and then 12.34. The first two joins are INNER,
            // so a key needs import, dbts and ledger rows to appear. table4 takes the first
            // INVOICE_Y row per qsyjbh in kjsj order.
            string sqlWhere = @"SELECT table1.ldlp_no,table1.sb_ym,table1.sb_pc,table1.sb_no,table1.fp_num,table1.ts_amt,table1.ts_sl,table1.ts_tsl,table1.ts_se,table1.ts_vbl,
                               table2.tsje,table2.tssl,table2.tstsl,table2.tsse,table2.tsvbl,table3.bgd_no,table3.bghtgs_amt,table3.bghtgs_se,table3.bghtgs_vbl,table4.zsamt,table4.xsse FROM             
                              (SELECT ldlp_no,sb_ym,sb_pc,sb_no,MAX(fp_num) AS fp_num,ROUND(SUM(amt),2) AS ts_amt, ROUND(SUM(se)/SUM(amt),2) AS ts_sl,ROUND(SUM(tsl),2) AS ts_tsl,ROUND(SUM(se),2) AS ts_se
                                   ,100*ROUND(ROUND(SUM(tsl),2)/ROUND(SUM(amt),2),4) AS ts_vbl  from Import_info_Y" + System.DateTime.Now.Year.ToString() + " Where amt IS NOT NULL GROUP BY ldlp_no,sb_ym,sb_pc,sb_no) AS table1" +
                              @" INNER JOIN
                              (SELECT ldlp_no,sb_ym,sb_pc,sb_no,SUM(amt) AS tsje,ROUND(SUM(se)/SUM(amt),2) AS tssl,SUM(tsl) AS tstsl,SUM(se) AS tsse,100*ROUND(SUM(tsl)/SUM(amt),4) AS tsvbl from dbts_info_Y" + System.DateTime.Now.Year.ToString() + " WHERE amt IS NOT NULL AND sb_ym IS NOT NULL and sb_pc is not null GROUP BY ldlp_no,sb_ym,sb_pc,sb_no) AS table2 ON table1.ldlp_no=table2.ldlp_no AND table1.sb_ym=table2.sb_ym AND table1.sb_pc = table2.sb_pc AND table1.sb_no = table2.sb_no" +
                              @" INNER JOIN 
                              (SELECT ldlp_no,sb_ym,sb_pc,bgd_no,SUM(bghtgs_amt) as bghtgs_amt,SUM(bghhwse) bghtgs_se,SUM(bghtgsl) AS bghtgs_vbl from Ledger_Y" + System.DateTime.Now.Year.ToString() + @" WHERE  bghtgs_amt IS NOT NULL AND sb_ym IS NOT NULL and sb_pc is not null GROUP BY ldlp_no,sb_ym,sb_pc,bgd_no) AS table3
                              ON table1.ldlp_no=table3.ldlp_no AND table1.sb_ym=table3.sb_ym AND table1.sb_pc=table3.sb_pc
                              LEFT OUTER JOIN
                              (
                              select * from
								(
								select ldlp_no,sb_ym,sb_pc,qsyjbh,round(hgq_amt,2) zsamt,round(hgq_se,2) xsse,row_number() over(partition by qsyjbh order by kjsj) AS rn from INVOICE_Y" + System.DateTime.Now.Year.ToString() + @"
                               ) AS b WHERE rn = 1
                              ) AS table4
                              ON table3.ldlp_no=table4.ldlp_no AND table3.sb_ym=table4.sb_ym AND table3.sb_pc=table4.sb_pc";
            // The extra text lands right after the last join's ON condition: a leading WHERE
            // filters the whole result, while a leading AND would only extend the LEFT OUTER JOIN
            // condition. Text of three characters or fewer is ignored.
            if (!string.IsNullOrEmpty(sqwhere) && sqwhere.Length > 3)
            {
                sqlWhere = sqlWhere + " " + sqwhere;
            }
            return dataOperate.QueryData<T>(sqlWhere);
        }
        //查询保证金类型
        public IList<T> GetDbtsFirstSearchData<T>(string sqwhere)
        {
            // Only ledger rows with bgdlx '1' or '2' and both bgd_no and bghzs_no present are
            // read. Their columns are renamed to table_tax, table_goods, table_se and table_vbl
            // for the caller's type.
            string sqlWhere = @"SELECT ledger_ID,bgd_no,bghzs_no AS table_tax,bghtgs_amt AS table_goods,bghtgs_se AS table_se,bghtgsl AS table_vbl 
                                from Ledger_Y" + System.DateTime.Now.Year.ToString() + " where bgdlx IN ('1','2') and bgd_no IS NOT NULL and bghzs_no IS NOT NULL";
            if (!string.IsNullOrEmpty(sqwhere) && sqwhere.Length > 3)
            {
                // The text follows a WHERE that is already complete, so it must start with AND, OR
                // or ORDER BY.
                sqlWhere = sqlWhere + " " + sqwhere;
            }
            return dataOperate.QueryData<T>(sqlWhere);
        }
        //查询DetailControl以及第5张窗口
        public IList<T> GetDbtsData<T>(string sb_ym, string sb_pc, string sqlWhere = "")
        {
            // Left empty, there is no bgd_no restriction and every dbts row for the given
            // sb_ym/sb_pc is used.
            string sqwhere = "";
            if (!string.IsNullOrEmpty(sqlWhere))
            {
                // sqlWhere is appended inside the subquery after ledger_ID IN ('1','2'), so it
                // must begin with AND. It narrows the dbts rows to bgd_no values of ledger rows
                // that meet it.
                sqwhere = @" and bgd_no IN (SELECT bgd_no FROM Ledger_Y" + System.DateTime.Now.Year.ToString() + @" WHERE ledger_ID IN ('1','2') " + sqlWhere + ")";
            }
            // The outer select derives the status qsyjzt. A non-empty sb_no with fp_num different
            // from zyfp_num gives 未捞清; an empty sb_no with non-zero zyfp_num gives 未进口; anything
            // else gives 已捞清. Example: sb_no X, fp_num 3, zyfp_num 2 gives 未捞清. ts_qnt is
            // ts_amt/ts_sl, with NULLIF turning a zero ts_sl into NULL instead of a division by
            // zero, and the *_vbl and hkbl ratios are ROUND(x/y,2)*100.
            string where = @"select ID,
case
    when sb_no != '' and fp_num!=zyfp_num
    then '未捞清' 
    when sb_no = '' and zyfp_num!=0 
    then '未进口' 
    
    else '已捞清' 
end as qsyjzt,
dpcode,ldlp_no,sb_ym,sb_pc,dz_qd_num,sl,ts_amt/nullif(ts_sl,0) as ts_qnt,ts_amt,ts_sl,ts_tsl,ts_se,ts_vbl,zsamt,hkamt,zyfp_num,fp_num,sp_qnt_sum,wfp_sp_num,tssb_num,bgd_num,sb_no,zso_hwse,zso_amt,ROUND(zso_hwse/zso_amt,2)*100 AS zso_vbl,ckbg_num,kbg_num,ROUND(hkamt/zso_amt,2)*100 AS hkbl,xso_hwse,xso_amt,ROUND(xso_hwse/xso_amt,2)*100 AS xso_vbl,wsbg_num,wbg_num,bghzs_id,bghtgs_id,ts_pri,fpzt FROM             
                                                   (SELECT dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ID,case when dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_no in (SELECT distinct sb_no from Export_info_Y" + System.DateTime.Now.Year.ToString() + " where sb_ym='" + SqlValue(sb_ym) + "' and sb_pc='" + SqlValue(sb_pc) + "') then '' else dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_no end as sb_no,dpcode,dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no,dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym,
dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc,null as dz_qd_num,dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sl,'' as ts_qnt,sum(dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".amt) as ts_amt,ROUND(SUM(dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".se)/SUM(dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".amt),2) AS ts_sl,
Round(SUM(dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".tsl),2) as ts_tsl,ROUND(SUM(dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".se),2) as ts_se,ROUND(SUM(dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".tsl),2)/SUM(dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".amt)*100 as ts_vbl
,'' as zsamt,'' as hkamt,(SELECT COUNT(fp_dm) FROM Import_info_Y" + System.DateTime.Now.Year.ToString() + @" WHERE Import_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no AND Import_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym AND Import_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc and zyfp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no)  AS zyfp_num,
(SELECT COUNT(fp_dm) FROM Import_info_Y" + System.DateTime.Now.Year.ToString() + @" WHERE Import_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no AND Import_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym AND Import_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc)  AS fp_num,
(SELECT SUM(qnt) from Ledger_Y" + System.DateTime.Now.Year.ToString() + @" where Ledger_Y" + System.DateTime.Now.Year.ToString() + @".ledger_ID='4' and Ledger_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc)  AS sp_qnt_sum,
(SELECT COUNT(fp_dm)+2
 FROM (SELECT cast(ldlp_no as varchar)+cast(sb_ym as varchar)+cast(sb_pc as varchar)+cast(hgdjc_no as varchar) AS cj,*
       FROM  
       (SELECT ldlp_no,sb_ym,sb_pc,zyfp_no,hgdjc_no,fp_flag  FROM Import_info_Y" + System.DateTime.Now.Year.ToString() + @"  WHERE  Import_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no AND Import_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym AND Import_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc)AS VS 
       WHERE VS.fp_flag!='1' 
       ) AS JS WHERE (JS.zyfp_no=dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no or JS.hgdjc_no=dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no) ) AS wfp_sp_num,
(SELECT COUNT(fp_dm) FROM Export_info_Y" + System.DateTime.Now.Year.ToString() + @" WHERE Export_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no AND Export_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym AND Export_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc) AS tssb_num,
(SELECT COUNT(tax_qs_no) FROM Ledger_Y" + System.DateTime.Now.Year.ToString() + @" WHERE Ledger_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc) AS bgd_num,
(SELECT COUNT(fp_dm)+1 
 FROM (SELECT *
       FROM  
       (SELECT * FROM Import_info_Y" + System.DateTime.Now.Year.ToString() + @"  WHERE  Import_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no AND Import_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym AND Import_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc)AS VS 
       WHERE VS.fp_flag!='1' 
       ) AS JS WHERE JS.zyfp_no=dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no) AS ckbg_num,
(SELECT COUNT(qs_no) FROM Ledger_Y" + System.DateTime.Now.Year.ToString() + @" WHERE Ledger_Y" + System.DateTime.Now.Year.ToString() + @".ledger_ID='2' and Ledger_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc) AS kbg_num,
(SELECT COUNT(fp_dm) FROM Import_info_Y" + System.DateTime.Now.Year.ToString() + @" WHERE Import_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no AND Import_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym AND Import_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc AND zyfp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no)AS wsbg_num,
(SELECT COUNT(tax_qs_no) FROM Ledger_Y" + System.DateTime.Now.Year.ToString() + @" WHERE Ledger_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc AND zyfp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no)AS wbg_num,
(SELECT COUNT(tax_qs_no) 
 FROM Ledger_Y" + System.DateTime.Now.Year.ToString() + @" WHERE Ledger_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no
 AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".bghzs_no = (case when charindex('GH',dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no)=1 then dbts_info_Y" + System.DateTime.Now.Year.ToString() + "." + @"zyfp_no else '' end)) AS bghzs_id,
(SELECT COUNT(qs_no) 
 FROM Ledger_Y" + System.DateTime.Now.Year.ToString() + @" WHERE Ledger_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no = dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no AND Ledger_Y" + System.DateTime.Now.Year.ToString() + @".bghtgs_amt = (CASE WHEN CHARINDEX('DZ', dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no)=1 THEN dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".zyfp_no ELSE '' END)) AS bghtgs_id,round(Round(SUM(dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".se),2)/sum(dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sl),2) as ts_pri,
(select fpzt from Import_info_Y" + System.DateTime.Now.Year.ToString() + @" where Import_info_Y" + System.DateTime.Now.Year.ToString() + @".fpcode_ID=dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".fpcode_ID) as fpzt
                                                    FROM
                                                dbts_info_Y" + System.DateTime.Now.Year.ToString() +
                                                   @" WHERE  dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym='" + SqlValue(sb_ym) + @"' and dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc ='" + SqlValue(sb_pc) + @"'" + sqwhere + @"
 GROUP BY dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ID,dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_no,dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".dpcode,dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".ldlp_no,dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_ym,dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sb_pc,hgdjc_no,dbts_info_Y" + System.DateTime.Now.Year.ToString() + @".sl
                                                    ) AS table_dbts";


            // The inner query groups the dbts rows of the given sb_ym/sb_pc by ID and the other
            // listed columns. It blanks sb_no when that number also appears among export rows of
            // the same sb_ym/sb_pc, and fills each count column with a correlated subquery over
            // the import, export or ledger rows that share ldlp_no, sb_ym and sb_pc. wfp_sp_num
            // adds 2 and ckbg_num adds 1 to their counts.
            return dataOperate.QueryData<T>(where);

        }
        //第5张窗口
        public string DeleteImportDataSql(string ldlp_no, string sb_ym, string sb_pc)
        {
            string sql;
            // Returns DELETE text for the current-year import rows that match ldlp_no, sb_ym and
            // sb_pc, using the three-part QF_FORM_JG.dbo table name; nothing runs here.
            string[] dateSql = new string[] { "DELETE FROM QF_FORM_JG.dbo.Import_info_Y" + System.DateTime.Now.Year.ToString() + " WHERE ldlp_no='",
                                              SqlValue(ldlp_no),
                                              "' and sb_ym='",
                                              SqlValue(sb_ym),
                                              "' and sb_pc='",
                                              SqlValue(sb_pc),
                                              "' or ldlp_no='",
                                              SqlValue(ldlp_no),
                                              "' and sb_ym='",
                                              SqlValue(sb_ym),
                                              "' and sb_pc='",
                                              SqlValue(sb_pc),
                                              "'" };
            sql = string.Concat(dateSql);
            return sql;
        }
        public string DeleteImportDataSqlQuick(string ldlpNoSbymSbpc)
        {
            // Same delete selected by the combined ldlp_no_sb_ym_sb_pc key, e.g. A1_5_2.
            string sql = string.Format("DELETE FROM QF_FORM_JG.dbo.Import_info_Y" + System.DateTime.Now.Year.ToString()
                                     + " WHERE ldlp_no+'_'+sb_ym+'_'+sb_pc='{0}'", SqlValue(ldlpNoSbymSbpc));
            return sql;
        }
        //第六张之类
        public string DeleteExportDataSql(string ldlp_no, string sb_ym, string sb_pc)
        {
            string sql;
            // Two DELETE statements separated only by a space, so they must be sent as one batch:
            // wm_bgd_kxsb rows are removed first, then the matching export rows.
            string[] dateSql = new string[] { "DELETE FROM QF_FORM_JG.dbo.wm_bgd_kxsb WHERE ldlp_no='",
                                              SqlValue(ldlp_no),
                                              "' and sb_ym='",
                                              SqlValue(sb_ym),
                                              "' and sb_pc='",
                                              SqlValue(sb_pc),
                                              "' DELETE FROM QF_FORM_JG.dbo.Export_info_Y" + System.DateTime.Now.Year.ToString() + " WHERE ldlp_no='",
                                              SqlValue(ldlp_no),
                                              "' and sb_ym='",
                                              SqlValue(sb_ym),
                                              "' and sb_pc='",
                                              SqlValue(sb_pc),
                                              "'" };
            sql = string.Concat(dateSql);
            return sql;
        }
        public string DeleteExportDataSqlQuick(string ldlpNoSbymSbpc)
        {
            // Deletes export rows by the combined key; unlike DeleteExportDataSql it leaves
            // wm_bgd_kxsb untouched.
            string sql = string.Format("DELETE FROM QF_FORM_JG.dbo.Export_info_Y" + System.DateTime.Now.Year.ToString()
                                     + " WHERE ldlp_no+'_'+sb_ym+'_'+sb_pc='{0}'", SqlValue(ldlpNoSbymSbpc));
            return sql;
        }

        public IList<T> GetImportWhereData<T>(string sqlwhere)
        {
            string sql = "SELECT * FROM Import_info_Y" + System.DateTime.Now.Year.ToString();
            // Any non-empty condition is used here, without the length-over-three rule of
            // GetImportData, and WHERE is added in front of it.
            if (!string.IsNullOrEmpty(sqlwhere))
            {
                sql = sql + " WHERE " + sqlwhere;
            }
            return dataOperate.QueryData<T>(sql);
        }
        public IList<T> QueryDataList<T>(string sql)
        {
            // Runs caller-built SQL unchanged and maps the rows to T.
            return dataOperate.QueryData<T>(sql);
        }

        public IList<T> GetExportWhereData<T>(string sqlwhere)
        {
            string sql = "SELECT * FROM Export_info_Y" + System.DateTime.Now.Year.ToString();
            // Same rule as GetImportWhereData: any non-empty condition follows an added WHERE.
            if (!string.IsNullOrEmpty(sqlwhere))
            {
                sql = sql + " WHERE " + sqlwhere;
            }

            return dataOperate.QueryData<T>(sql);
        }

        public IList<T> GetTableCmdyInfo<T>()
        {
            // Reads the whole cmdy_info table, with no year suffix and no filter.
            string sqlStr = "SELECT * FROM cmdy_info";
            return dataOperate.QueryData<T>(sqlStr);
        }

        /// <summary>
        /// 删除机械电器进口商品编码录入中的一条记录
        /// </summary>
        /// <returns></returns>
        public string DeleteMachineDataSql(string ID)
        {
            // Only builds the delete text; the caller collects such strings and passes them to
            // DeleteMachineDataSqlList.
            string sql = string.Format("DELETE FROM mac_info WHERE ID ='{0}'", SqlValue(ID));
            return sql;
        }

        public void DeleteMachineDataSqlList(List<string> list)
        {
            // Runs the collected statements through UserDefineExecute; its bool result is
            // discarded, so callers cannot tell whether the statements succeeded.
            dataOperate.UserDefineExecute(list);
        }

        #endregion

        /// <summary>
        /// 台账是否存在
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public IList<T> GetLedgerSql<T>(string strWhere)
        {
            // Any non-empty strWhere follows an added WHERE; an empty one returns every
            // current-year ledger row.
            string sqlStr = "SELECT * FROM ledger_Y" + System.DateTime.Now.Year.ToString();
            if (!string.IsNullOrEmpty(strWhere))
            {
                sqlStr = sqlStr + " WHERE " + strWhere;
            }
            return dataOperate.QueryData<T>(sqlStr);
        }
        #region =====================验收=============================

        /// <summary>
        /// 设置zyfp_no、fp_dm对应的进口发票记录为“1作废数据”
        /// </summary>
        /// <param name="zyfpdm"></param>
        /// <param name="zyfpno"></param>
        /// <returns></returns>
        public string UpdateFpcodeImport(string zyfpdm, string zyfpno)
        {
            // The first argument (zyfpdm) is compared with zyfp_no and the second (zyfpno) with
            // fp_dm; the argument order matters even though the names look swapped.
            return "update Import_info_Y" + System.DateTime.Now.Year.ToString() +
                      " set fp_flag='1' where " +
                      "  zyfp_no ='" + SqlValue(zyfpdm) + "' AND  fp_dm ='" + SqlValue(zyfpno) + "'";
        }


        /// <summary>
        /// 设置对应的进口发票记录为“1作废数据”
        /// </summary>
        /// <param name="zyfpNo"></param>
        /// <returns></returns>
        public string UpdateFpcodeImportQuick(string zyfpNo)
        {
            //fpcode_ID d进口发票对应记录为“1作废数据”
            string sql = string.Format("UPDATE Import_info_Y" + System.DateTime.Now.Year.ToString()
                                     + " SET fp_flag='1' WHERE zyfp_no+'_'+fp_dm='{0}'", SqlValue(zyfpNo));
            return sql;
        }

        public string UpdateFpcodeImportQuickDz(string zyfpNo)
        {
            // Same two-part key as UpdateFpcodeImportQuick, but the text writes fp_flag '4'
            // instead of '1'.
            string sql = string.Format("UPDATE Import_info_Y" + System.DateTime.Now.Year.ToString()
                                     + " SET fp_flag='4' WHERE zyfp_no+'_'+fp_dm='{0}'", SqlValue(zyfpNo));
            return sql;
        }

        public string UpdateFpcodeExport(string bgdno)
        {
            // Despite the name, the returned text is a SELECT. It matches the five-part key
            // ldlp_no_sb_ym_sb_pc_bgd_no_tssb_ID, e.g. A1_5_2_B7_T3.
            string sql = string.Format("SELECT * FROM Export_info_Y" + System.DateTime.Now.Year.ToString()
                      + " WHERE ldlp_no+'_'+sb_ym+'_'+sb_pc+'_'+bgd_no+'_'+tssb_ID='{0}'", SqlValue(bgdno));
            return sql;
        }

        public string UpdateFpcodeExportQuick(string bgdNo)
        {
            // Four-part key without tssb_ID, so every export line of that customs number in the
            // batch matches.
            string sql = string.Format("SELECT * FROM Export_info_Y" + System.DateTime.Now.Year.ToString()
                      + " WHERE ldlp_no+'_'+sb_ym+'_'+sb_pc+'_'+bgd_no='{0}'", SqlValue(bgdNo));
            return sql;
        }

        public string UpdateLedgerExport(string ledger_ID)
        {
            string sql = string.Format("UPDATE Ledger_Y" + System.DateTime.Now.Year.ToString()
                      + " SET ledger_ID='{0}'", SqlValue(ledger_ID));
            return sql;
        }

        public DataTable GetTempBgdNo()
        {
            // Returns all export rows with sjly '1' only when there is more than one such row:
            // with exactly one, the count test fails and the table comes back empty; with two,
            // both are returned.
            string sql = "select * from Export_info_Y" + System.DateTime.Now.Year.ToString() + "   where sjly ='1' and (select COUNT(*) from Export_info_Y" + System.DateTime.Now.Year.ToString() + " where sjly ='1') > 1 ";
            return (DataTable)(new DataOperate().Query(sql).Tables[0]);
        }

        /// <summary>
        /// 保存勾稽单证查询条件
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool ExcuteSQLSearch(List<string> list)
        {
            // Passes the statements produced by the string-returning builders in this class to
            // UserDefineExecute as one list, and returns its result.
            return dataOperate.UserDefineExecute(list);
        }

        public int GetOpt_ldlp_no()
        {
            int number = 0;
            // The qd_file_type setting is lower-cased before it is compared: "oracle" gives 0,
            // "sqlserver" gives 1, and any other value gives 2. A missing row (null) gives 0, the
            // same as oracle.
            object result = dataOperate.GetDataScalar("select paramvalue from system_paramvalue where paramEngName ='qd_file_type' ");
            if (result == null)
            {
                return number;
            }
            if (result.ToString().ToLower().Equals("oracle"))
            {
                number = 0;
            }
            else if (result.ToString().ToLower().Equals("sqlserver"))
            {
                number = 1;
            }
            else
            {
                number = 2;
            }
            return number;
        }
        /*获取机构参数和登陆信息*/
        public DataSet QuerySysInfo()
        {
            // Returns one row per testbook row. The first columns are fixed text placeholders, and
            // the three system_paramvalue lookups are scalar subqueries, so each paramEngName must
            // have at most one row or the query fails.
            return (DataSet)this.dataOperate.Query(@"select 'tssb_create_num' tssb_create_num,'' bgd_no,'' hgdjc_no,'gh_no' gh_no,'CSSB' CSSB,'DZF' DZF,
(select paramvalue from system_paramvalue where paramEngName ='hhc_start_date') hhc_start_date ,
(select paramvalue from system_paramvalue where paramEngName ='xg_out_ledger_no') xg_out_ledger_no ,
(select paramvalue from system_paramvalue where paramEngName ='xg_tf_in_where') xg_tf_in_where ,
ID,CZYID,CZYNAME,CZYPASSWORD,PERMISSION,QFADDR,USEFLAG,OPERTYPE,FPZZZT,CZSZFP,QFFPJC,QFFPXH,QCKJEDIT,CURRENTYEAR,NSRSBH,NSRMC,DZSWJG,ZYSWJG,DYFW,EEPS_QY,EEPS_EMP,DWJBZL from testbook
");

        }

        /// <summary>
        /// 查找符合查询条件的数据 自己通过json拼接的where
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="colname"></param>
        /// <param name="listValue"></param>
        /// <returns></returns>
        public DataTable QueryWhereIn(string tableName, string fieldName, List<string> listValue)
        {
            // Forwards the list of values to DataOperate, which builds the IN condition for the
            // given table and column.
            return dataOperate.QueryWhereIn(tableName, fieldName, listValue);
        }
        /// <summary>
        /// 按查询条件查询最大序号
        /// </summary>
        /// <returns></returns>
        public string Get_maxsbno(string tablename, string where)
        {
            string newbgdno = "";
            object obj = null;
            // Returns the next sb_no: the current maximum plus one, or 1 when there are no rows or
            // the maximum is 0; a maximum of 7 gives 8. where follows "where 1=1", so it must
            // start with AND; tablename is used as given.
            newbgdno = "select case when isnull(MAX(sb_no),0)= 0 then 1 else MAX(sb_no)+1 end AS sb_no FROM " + tablename + " where 1=1 " + where;
            obj = dataOperate.GetDataScalar(newbgdno);

            // The statement itself always yields at least 1, so "0" marks that no value came back
            // from GetDataScalar.
            if (obj == null)
            {
                return "0";
            }
            else
            {
                if (string.IsNullOrEmpty(obj.ToString()))
                {
                    return "0";
                }
                else
                {
                    return obj.ToString();
                }
            }
        }
        /// <summary>
        /// 将查询的表数据转换成list
        /// </summary>
        /// <returns></returns>
        public IList<T> DataTableToList<T>(DataTable dt)
        {

            // Forwards to DataOperate's column-to-property mapping; nothing is converted here.
            return dataOperate.DataTableToList<T>(dt);
        }

        public IList<T> GetTssbBgdNotInCkbgd<T>(string sb_ym, string sb_pc, string ldlp_no)
        {
            // The arguments fill {0}, {1} and {2} as sb_ym, sb_pc, ldlp_no, in that order. Export
            // rows are kept only when no ledger row has the same bgd_no.
            string sql = @"
                            SELECT tssb_ID, dpcode, dpcode_ID, sb_ym, sb_pc, sb_no, ldlp_no,bgd_no, lj_date, bakorder, hgdjc_no, inv_no, inv_seq_no,
                            usd_amt, usd_hl, rmb_amt, hxd_no, cmcode, cmname, hgcmname, cmunit, sbcmcode, sbcmname, qnt, ts_qnt, ts_pri, ckjh_amt,
                            ts_zhf, tsl, zzs_ts_amt, xfs_ts_amt, ywlxcode, ywlx, dlzm_no, yqshzm_no, dzbq_flag, xxbq_flag, note,
                            sjly FROM Export_info_Y" + System.DateTime.Now.Year.ToString() + @" A WHERE sb_ym='{0}' AND  sb_pc='{1}' AND  ldlp_no='{2}'
							and (select count(*) from Ledger_Y" + System.DateTime.Now.Year.ToString() + @" where bgd_no=A.bgd_no)<1";
            return dataOperate.QueryData<T>(string.Format(sql, SqlValue(sb_ym), SqlValue(sb_pc), SqlValue(ldlp_no)));
        }

        public IList<T> GetTsjhFpNotInFpdcode<T>(string sb_ym, string sb_pc, string ldlp_no)
        {
            // AND binds tighter than OR, so a row qualifies with non-empty zyfp_no and fp_flag
            // '1', or with a non-empty hgdjc_no. The three count checks then drop rows with a
            // matching export or ledger row, and GROUP BY over all selected columns merges
            // identical rows into one.
            string sql = @"
						select a.* from Import_info_Y"+System.DateTime.Now.Year.ToString()+ @" A where sb_ym='{0}' AND  sb_pc='{1}' AND  ldlp_no='{2}'
								and (zyfp_no != '' AND  fp_flag='1' or hgdjc_no != '' and hgdjc_no is not NULL)
								and (select count(*) from Export_info_Y" + System.DateTime.Now.Year.ToString() + @" where (hgdjc_no='' or hgdjc_no is NULL or hgdjc_no=A.zyfp_no))<1
								and (select count(*) from Export_info_Y" + System.DateTime.Now.Year.ToString() + @" where (hgdjc_no=A.hgdjc_no or hgdjc_no=A.zyfp_no))<1
								and (select count(*) from Ledger_Y" + System.DateTime.Now.Year.ToString() + @" where zyfp_no=A.zyfp_no)<1
							 GROUP BY A.tsjh_ID, A.ldlp_no, A.sz, A.dpcode_ID, A.dpcode, A.sb_ym, A.sb_pc, A.sb_no, A.fpcode_ID,
								A.fp_dm, A.zyfp_no,  A.fp_flag, A.ghfns_no, A.kpdate, A.cmcode, A.cmname, A.cmunit, A.qnt, A.amt, A.sl, A.zsl, A.se, A.tsl, A.ts_amt, A.zysp_no,
								A.ywlxcode, A.ywlx, A.note, A.bgd_no, A.sjly,A.hgdjc_no ";
            return dataOperate.QueryData<T>(string.Format(sql, SqlValue(sb_ym), SqlValue(sb_pc), SqlValue(ldlp_no)));
        }
        public IList<T> GetTssbInWhere<T>(string sb_ym, string sb_pc, string ldlp_no)
        {
            // Export rows of the given keys are left-joined to APPINFO on sb_no = sbid_no, so rows
            // without an APPINFO match are kept with a NULL hgdname_code.
            string sql = @"
						select f.hgdname_code,a.qnt,a.usd_amt,a.ts_qnt,a.ts_pri,a.ckjh_amt,a.tsl,a.zzs_ts_amt,a.xfs_ts_amt,(select a.usd_amt from export_info_Y" + System.DateTime.Now.Year.ToString()+ @") from export_info_Y" + System.DateTime.Now.Year.ToString() + @" a left join APPINFO_Y" + System.DateTime.Now.Year.ToString()+ @" f on a.sb_no = f.sbid_no where 
						a.sb_ym='{0}' AND  a.sb_pc='{1}' AND  a.ldlp_no='{2}'";
            return dataOperate.QueryData<T>(string.Format(sql, SqlValue(sb_ym), SqlValue(sb_pc), SqlValue(ldlp_no)));
        }
        public IList<T> GetTsjhInWhere<T>(string sb_ym, string sb_pc, string ldlp_no)
        {
            // Looks up dzqs_no by import fp_dm against APPINFO zyfp_no; import rows without a
            // match return a NULL dzqs_no.
            string sql = @"
							select b.dzqs_no from Import_info_Y" + System.DateTime.Now.Year.ToString() + " a left join APPINFO_Y"+System.DateTime.Now.Year.ToString()+ @" b on a.fp_dm=b.zyfp_no where
								a.sb_ym='{0}' AND  a.sb_pc='{1}' AND  a.ldlp_no='{2}'";
            return dataOperate.QueryData<T>(string.Format(sql, SqlValue(sb_ym), SqlValue(sb_pc), SqlValue(ldlp_no)));
        }
        public IList<T> GetBGDInWhere<T>(string sb_ym, string sb_pc, string ldlp_no)
        {
            // The self-join on bgd_no returns one row for every pair of ledger rows sharing that
            // bgd_no, and only bgd_no values absent from the export table remain.
            string sql = @"
						select * from Ledger_Y" + System.DateTime.Now.Year.ToString() + @" a left join Ledger_Y" + System.DateTime.Now.Year.ToString() + @" b on a.bgd_no=b.bgd_no where 
						a.sb_ym='{0}' AND  a.sb_pc='{1}' AND  a.ldlp_no='{2}'
						and (select COUNT(*) from Export_info_Y" + System.DateTime.Now.Year.ToString() + @" where bgd_no = a.bgd_no)<=0 ";
            return dataOperate.QueryData<T>(string.Format(sql, SqlValue(sb_ym), SqlValue(sb_pc), SqlValue(ldlp_no)));
        }

        public IList<T> GetFpInWhere<T>(string sb_ym, string sb_pc, string ldlp_no)
        {

            // Import rows are kept only when zsdh is set, scty is not '1' or '2', and fp_flag is
            // not '1'. The gnfpzb_Y join adds the invoice description and unit price by fp_dm =
            // fpdm, and jgb adds the organisation by zsdh = jg_dm.
            string sql = @"
							select c.ID,c.jg_dm,c.jg_name,a.fp_dm,a.kpdate,b.fpms,b.dj,a.qnt,a.amt,a.zsl,a.se,a.jshj,a.fpzt from Import_info_Y" + System.DateTime.Now.Year.ToString() + " a left join gnfpzb_Y" + System.DateTime.Now.Year.ToString() + @" b
							on a.fp_dm=b.fpdm left join jgb c on a.zsdh=c.jg_dm where a.sb_ym='{0}' AND  a.sb_pc='{1}' AND  a.ldlp_no='{2}' and zsdh is not null and scty not in ('1','2') and fp_flag!='1'";
            return dataOperate.QueryData<T>(string.Format(sql, SqlValue(sb_ym), SqlValue(sb_pc), SqlValue(ldlp_no)));


        }

        /// <summary>
        /// 保证金台账 序号按照报关员输入从大到小排列  每一个对应一个勾稽单证 sbcjh,
        /// </summary>
        /// <returns></returns>
        public string Get_maxsbnoDbts(string where)
        {
            string newbgdno = "";
            object obj = null;
            // Next sbxh among ledger_ID '1' rows that have both sb_ym and sb_pc: the maximum plus
            // one, or 1 when none exist. where fills {0} after those fixed conditions, so it must
            // begin with AND.
            newbgdno = @"
                            select case when isnull(MAX(sbxh),0)= 0 then 1 else MAX(sbxh)+1 end AS sbxh FROM Ledger_Y" + System.DateTime.Now.Year.ToString() +
                          @"  where sb_ym is not null and sb_pc is not null and ledger_ID='1' {0}";
            obj = dataOperate.GetDataScalar(string.Format(newbgdno, where));

            // As in Get_maxsbno, "0" means no value came back, because the statement itself yields
            // at least 1.
            if (obj == null)
            {
                return "0";
            }
            else
            {
                if (string.IsNullOrEmpty(obj.ToString()))
                {
                    return "0";
                }
                else
                {
                    return obj.ToString();
                }
            }
        }

        public IList<T> GetTssbBgdNotInCkbgd_Wzf<T>(string dbtsID)
        {
            // Reads the year-less exp_info and dbts_info tables: exp_info rows are kept when their
            // expzs_no is among the ch_dec_no values of the dbts_info row with this ID.
            string sql = @"
                            SELECT ID, expzs_no, eorder, exptgs_no, usd_amt, hs_usd_amt, hl, dec_info, B.ldlp_no, B.sb_ym, B.sb_pc, B.sb_no,
                          bgd_no,cmcode, cmname, decl_cdt, unit, qty, byy_no, usstd_code, ushg_code, ushg_name, pr_ccy, sale_unt, byys_amt,
                           rmb_amt, rmbs_amt,apr_amt,post_tax_amt,tax_items,usd_hl,usd_pr_amt,prbs_amt,parts_no,sczh_no,
                         scqy_code,scqy_name,gd_no,frt_amt,bill_type,hk_ccy from exp_info B WHERE expzs_no in (SELECT ch_dec_no FROM dbts_info WHERE ID = '{0}')";
            return dataOperate.QueryData<T>(string.Format(sql, SqlValue(dbtsID)));
        }

        public IList<T> GetTsjhFpNotInFpdcode_Wzf<T>(string dbtsID)
        {
            // The subquery is compared with =, so it must return at most one dec_fil_no; more than
            // one dbts_info row with the same ID makes the statement fail.
            string sql = "select A.fpdm,A.fphm,A.gnzsdh_scqy_code from imp_finfo A where A.gnzsdh_scqy_code=(select dec_fil_no from dbts_info where ID = '{0}')";
            return dataOperate.QueryData<T>(string.Format(sql, SqlValue(dbtsID)));
        }

        public IList<T> GetTssbInWhere_Wzf<T>(string dbtsID)
        {
            // midpartb sums byys_amt and rmb_amt per cmcode for item '01' lines, dividing each
            // line by num. The HAVING keeps only hg_code '01', so num is the count of those imp_hz
            // rows. Export rows are matched to these totals by the last eight characters: decl_cdt
            // 0012345678 matches cmcode 9912345678.
            string sql = @"select a.decl_cdt hgdname_code,a.qty,a.byys_amt as usd_amt2,a.qty,a.byys_amt,midpartb.*  from exp_info a left join APPINFO_Y2017 f on a.ldlp_no=f.ldlp_no and a.sb_ym = f.sb_ym and a.sb_pc=f.sb_pc inner join
            (
            SELECT  cmcode,sum(b.byys_amt/ a.dzfp_num) as midusd_amt_mz,sum(b.byys_amt/ a.dzfp_num) as usd_amt,sum(b.rmb_amt/ a.dzfp_num) as rmb_amt,a.num as dzfp_num
            FROM            
            (  
            select ldlp_no,sb_ym,sb_pc,expzs_no,cmcode,cmname,item,rowid,bgd_no from exp_info where expzs_no in(select ch_dec_no from dbts_info where ID = '{0}') and item='01'
            ) b left join
            (
            select ldlp_no,sb_ym,sb_pc,expzs_no,sum(case when hg_code='01' then 1 else hg_amt/cast(sub_amt1 as float) end) as num,cast(sub_amt1 as float) as amt1 from imp_hz
            where expzs_no in(select ch_dec_no from dbts_info where ID = '{0}') group by ldlp_no,sb_ym,sb_pc,expzs_no,sub_amt1,hg_code  having hg_code='01'
            ) a on b.ldlp_no=a.ldlp_no and b.sb_ym=a.sb_ym and b.sb_pc=a.sb_pc and b.expzs_no=a.expzs_no
             group by cmcode,a.num
            ) midpartb on right(a.decl_cdt,8)=right(midpartb.cmcode,8)";
            return dataOperate.QueryData<T>(string.Format(sql, SqlValue(dbtsID)));
        }

        public IList<T> GetDbts_Wzf<T>(string dbtsID)
        {
            // Returns the single dbts_info row with this ID, or an empty list when there is none.
            string sql = string.Format("SELECT * FROM dbts_info WHERE ID='{0}'", SqlValue(dbtsID));
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 删除完税信息
        /// </summary>
        /// <returns></returns>
        public string DeleteDbtsDataSql(string dbtsID)
        {
            // Only builds the text; the caller runs it together with its other collected
            // statements.
            string sql = string.Format("DELETE FROM dbts_info WHERE ID='{0}'", SqlValue(dbtsID));
            return sql;
        }
        #endregion
        /*删除数据方法*/
        public string DeleteData(string tabName, string sqlWhere)
        {
            string Str = "";
            // Only the testbook table builds a statement; any other table name returns an empty
            // string. sqlWhere must include its own WHERE keyword.
            if (tabName == "testbook")
            {
                Str = string.Concat(new string[] { "DELETE FROM testbook   ", sqlWhere, " DELETE FROM testbook   ", sqlWhere, "" });
            }
            return Str;
        }
        /// <summary>
        /// 查询合计数据
        /// </summary>
        /// <param name="sbym"></param>
        /// <param name="sbpc"></param>
        public DataTable GetSubTotoal(string sbym, string sbpc)
        {
            StringBuilder strSql = new StringBuilder();
            // ts_sl is SUM(se)/SUM(amt), with a zero or NULL amount total giving 0 instead of a
            // division error; amt 200 and se 26 give 0.13. Only import rows whose ldlp_no exists
            // in APPINFO are counted.
            strSql.Append("select sum(amt) as ts_amt, sum(tsl) as tsl, (case when (SUM(amt)=0 or SUM(amt) is null) then 0 else SUM(se)/SUM(amt) end) as ts_sl from Import_info_Y"+System.DateTime.Now.Year.ToString()+" A ");
            strSql.AppendLine("where exists (select ldlp_no from APPINFO_Y"+System.DateTime.Now.Year.ToString()+" where ldlp_no=A.ldlp_no)");
            // Blank or whitespace filters are skipped, so leaving out both sb_ym and sb_pc totals
            // every matching row of the year.
            if (!string.IsNullOrWhiteSpace(sbym))
            {
                strSql.AppendFormat(" and sb_ym='{0}' ", SqlValue(sbym));
            }
            if (!string.IsNullOrWhiteSpace(sbpc))
            {
                strSql.AppendFormat("and sb_pc='{0}'", SqlValue(sbpc));
            }
            strSql.AppendFormat(";");
            // The non-generic QueryData result is cast to DataSet, and only its first table is
            // returned.
            System.Data.DataSet ds = (System.Data.DataSet)dataOperate.QueryData(strSql.ToString());
            return ds.Tables[0];
        }

        /// <summary>
        /// （2019）特大型船舶购买国内保险合同数据碰撞
        /// TSSB_HH0999A-内部模版
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public IList<object> GetHHCBData(string sb_ym, string sb_pc, string insertSql)
        {
            #region 查询语句
            // On success the list holds five items in a fixed order, and callers read them by
            // position. When there are no rows, or the query fails, the list comes back empty.
            IList<object> obj = new List<object>();

            string sql = "";
            string sqlY5 = "";
            string sqlY6 = "";
            // The procedure call, insertSql and the sqlY6 select are concatenated into one batch
            // with no separators, so insertSql must bring its own leading and trailing spaces.
            // Tables[0] is then read as the sqlY6 result with its dzv, sb_ym and sb_pc columns.
            sql = @"exec P_TSSB_HH0999A";
            sqlY5 = "select * from buysea5700y2013 order by qd_file_name Desc";
            sqlY6 = @"select b.num,a.hgdjc_no,a.cmcode,a.usd_amt,a.hxd_no,a.inv_no,a.rmb_amt,a.ldlp_no,b.contract_no,a.sb_ym,a.sb_pc,b.dzv from Export_info_Y2013 a left join 
                                (select * from buysea6000y2013 where sb_ym ='{0}' and sb_pc ='{1}' and exp_no in 
                                (select cch_no from buysea5500y2013)) b on a.ldlp_no=b.ldlp_no and a.sb_ym=b.sb_ym and a.sb_pc=b.sb_pc where a.sb_ym ='{0}' and a.sb_pc ='{1}'";
            #endregion
            try
            {
                System.Data.DataSet ds_tag1 = dataOperate.Query(sql + insertSql + string.Format(sqlY6, SqlValue(sb_ym), SqlValue(sb_pc)));
                // Without rows in the first result there is nothing to split, and the empty list
                // is returned.
                if (ds_tag1 != null && ds_tag1.Tables.Count > 0 && ds_tag1.Tables[0].Rows.Count > 0)
                {
                    // sqlY5 is sorted by qd_file_name descending, and its first row supplies the
                    // reference sb_ym and sb_pc used in every filter below; with no rows, Rows[0]
                    // throws and the error is logged.
                    using (System.Data.DataSet ds_tag2 = dataOperate.Query(sqlY5))
                    {
                        if (ds_tag2 != null && ds_tag2.Tables.Count > 0)
                        {
                            foreach (System.Data.DataRow dr in ds_tag1.Tables[0].Rows)
                            {
                                // NULL dzv values become 0 before the rows are copied, so every
                                // returned table carries a number in that column.
                                if (dr["dzv"] == System.DBNull.Value) dr["dzv"] = 0;
                            }
                            // The reference values are spliced into DataTable.Select expressions
                            // without quotes. With sb_ym 5 and sb_pc 2, dr1 holds rows with sb_pc
                            // >= 2, dr2 rows with sb_ym <= 5, and dr_curuent rows meeting both
                            // sb_ym >= 5 and sb_pc >= 2, each sorted by sb_ym descending.
                            System.Data.DataRow[] dr1 = ds_tag1.Tables[0].Select("sb_pc >= " + ds_tag2.Tables[0].Rows[0]["sb_pc"] + "", "sb_ym Desc");
                            System.Data.DataRow[] dr2 = ds_tag1.Tables[0].Select("sb_ym <= " + ds_tag2.Tables[0].Rows[0]["sb_ym"] + "", "sb_ym Desc");
                            System.Data.DataTable dt = ds_tag1.Tables[0];
                            System.Data.DataRow[] dr_curuent = dt.Select("sb_ym >= " + ds_tag2.Tables[0].Rows[0]["sb_ym"] +
                                " and sb_pc >= " + ds_tag2.Tables[0].Rows[0]["sb_pc"] + "", "sb_ym Desc");
                            // Clone copies only the schema, so an empty selection still yields an
                            // empty table with the right columns; CopyToDataTable throws on an
                            // empty array, which is why each copy is guarded by a length check.
                            System.Data.DataTable dr1_dt = ds_tag1.Tables[0].Clone();
                            System.Data.DataTable dr2_dt = ds_tag1.Tables[0].Clone();
                            System.Data.DataTable dr2_curuent = ds_tag1.Tables[0].Clone(); 

                            if (dr1.Length > 0) dr1_dt = dr1.CopyToDataTable<System.Data.DataRow>();
                            if (dr2.Length > 0) dr2_dt = dr2.CopyToDataTable<System.Data.DataRow>();
                            if (dr_curuent.Length > 0) dr2_curuent = dr_curuent.CopyToDataTable<System.Data.DataRow>();

                            // Order callers rely on: current rows, sb_ym-bounded rows,
                            // sb_pc-bounded rows, then the reference sb_pc and the reference
                            // sb_ym.
                            obj.Add(dr2_curuent);
                            obj.Add(dr2_dt);
                            obj.Add(dr1_dt);
                            obj.Add(ds_tag2.Tables[0].Rows[0]["sb_pc"]);
                            obj.Add(ds_tag2.Tables[0].Rows[0]["sb_ym"]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the method still returns the list, with whatever had
                // been added before the error.
                CommonFunctions.WriteExceptionLog(ex, "GetHHCBData");
            }
            return obj;
        }
    }
}
