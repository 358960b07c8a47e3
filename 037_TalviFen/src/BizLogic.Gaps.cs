namespace TalviFen
{
    /// <summary>
    /// Members the verification screens (016 PIMVerificationViewModel, JhfplViewModel) call that the pieces of
    /// BizLogic lack.
    /// </summary>
    public partial class BizLogic
    {
        /// <summary>Number of rows of the table that meet the condition (empty: all rows), its values (?) as parameters.</summary>
        public int GetDataCount(string tableName, string condition, params string[] values)
        {
            var ds = dataOperate.SqlQuery("select count(*) from " + tableName + (string.IsNullOrEmpty(condition) ? "" : " where " + condition), values);
            return System.Convert.ToInt32(ds.Tables[0].Rows[0][0]);
        }

        /// <summary>Deletes the rows of the table whose key field is one of the keys.</summary>
        public bool DeleteByKeys(string tableName, string keyField, System.Collections.Generic.List<string> keys)
        {
            return dataOperate.DelOrUpdByIDList("delete from " + tableName, keyField, keys);
        }
        /// <summary>A value as a SQL literal, for the text fragments whose first-commit callers join them into their own
        /// statements (GetColumnValues, Get_Delete_Where).</summary>
        private static string Quote(object value)
        {
            return "'" + (value + "").Replace("'", "''") + "'";
        }

        /// <summary>Number of rows an "is the same application" check finds: the parameters are the table (key
        /// "TableName") and the column values a record of the same application has. The query name only names the
        /// check. Without any value there is nothing to compare, and nothing is found.</summary>
        public int QueryReusltCount(string queryName, System.Collections.Generic.IDictionary<string, object> parameters, bool isWait, string a, string b, string c)
        {
            if (parameters == null || !parameters.ContainsKey("TableName")) return 0;
            var where = new System.Collections.Generic.List<string>();
            var values = new System.Collections.Generic.List<string>();
            foreach (var p in parameters)
                if (p.Key != "TableName" && p.Value != null && (p.Value + "") != "") { where.Add(p.Key + " = ?"); values.Add(p.Value + ""); }
            if (where.Count == 0) return 0;
            return GetDataCount(parameters["TableName"] + "", string.Join(" and ", where), values.ToArray());
        }

        /// <summary>Rows the query returns.</summary>
        public System.Data.DataSet GetQueryResult(string sql)
        {
            return dataOperate.GetDataSet(sql);
        }

        /// <summary>The number after the given one (declaration numbering 1, 2, 3 ...).</summary>
        public string GetPriceFloorAdjustNUM(string number)
        {
            int n;
            return int.TryParse(number, out n) ? (n + 1).ToString() : "1";
        }

        /// <summary>Number of rows of the feedback table with this key (its first column) whose month has no
        /// exchange rate yet (no row of the rate table data_HL_code for that month): such a row must wait for the rates.</summary>
        public int ExecuteNonQuery(string tableName, string keyValue, bool isWait, string a, string b, string c)
        {
            var ds = dataOperate.GetDataSet("select * from " + tableName + " where 1 = 0");
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Columns.Count == 0) return 0;
            return GetDataCount(tableName, ds.Tables[0].Columns[0].ColumnName + " = ?"
                + " and not exists (select 1 from data_HL_code h where h.year_month = " + tableName + ".sb_ym)", keyValue);
        }

        /// <summary>The platform's material stock rows of the chosen specifications ({0}: quoted list) not yet
        /// stamped with the chosen state ({1}); the verification screen subtracts their quantity (SL) from the
        /// remaining stock (ZCKCSL) and stamps them (ZBGDYSJ), so a row is never subtracted twice.</summary>
        public object GetSqlText()
        {
            return "select Sys_Id, ZT, ZCKCSL, SL, SPSJ from [DORROVAN_PLATFORM].dbo.DORROVAN_YL_MAIN_BAK where GG in ({0}) and isnull(ZBGDYSJ, '') <> '{1}'";
        }

        /// <summary>Rows the query returns.</summary>
        public object DataSetQuery(string sql)
        {
            return dataOperate.GetDataSet(sql);
        }

        /// <summary>Value of a setting in the application's configuration file, or the default.</summary>
        public string GetConfigValue(string key, string defaultValue)
        {
            return System.Configuration.ConfigurationManager.AppSettings[key] ?? defaultValue;
        }

        /// <summary>Runs a delete statement whose one placeholder {0} takes the value; rows deleted.</summary>
        public int DelSql(string sql, string value, bool isWait, string a, string b, string c)
        {
            if (string.IsNullOrEmpty(sql)) return 0;
            return dataOperate.UserDefineExecuteNonQuery(string.Format(sql, (value + "").Replace("'", "''")));
        }

        /// <summary>Number of ledger (jltz_info) rows whose column has the value.</summary>
        public int QueryAccountBook(string column, string value, bool isWait, string a, string b, string c)
        {
            return GetDataCount("jltz_info", column + " = ?", value);
        }

        /// <summary>Value of a column of the program's settings row (table systeminfo; 016 data import reads SB_YM).</summary>
        public string GetSystemInfoValue(string column)
        {
            var ds = dataOperate.GetDataSet("select [" + (column + "").Replace("]", "]]") + "] from systeminfo");
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return string.Empty;
            return ds.Tables[0].Rows[0][0] + "";
        }

        /// <summary>Rows the statement returns (016 data import's numbering rules).</summary>
        public System.Data.DataSet ExecuteQueryDataSet(string sql)
        {
            return dataOperate.GetDataSet(sql);
        }

        /// <summary>Rows the statement returns, its values (?) as parameters.</summary>
        public System.Data.DataSet ExecuteQueryDataSet(string sql, params string[] values)
        {
            return dataOperate.SqlQuery(sql, values);
        }

        /// <summary>First value a stored procedure returns, its arguments passed in order as text parameters (null when none,
        /// or when the statement fails, as the data layer's scalar read answers).</summary>
        public object ExecuteScalar(string procedureName, params object[] args)
        {
            try
            {
                var ds = ExecuteQueryDataSet("exec " + procedureName + " " + string.Join(",", System.Linq.Enumerable.Repeat("?", args.Length)),
                    System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(args, a => a + "")));
                return ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0][0] : null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>The declaration serial number after the given one.</summary>
        public string GetNextSb_no(string sb_no)
        {
            return Calculation_sbno(sb_no);
        }

        /// <summary>Declaration lines of one direction ("1" export: jlck_info, else import: jljk_info) among the chosen
        /// declarations (bgdStr: their quoted numbers, comma separated) that meet the condition (016 AdjustTwoViewModel).</summary>
        public System.Collections.Generic.IList<T> GetAllBgdData<T>(string ckjk, string bgdStr, string condition)
        {
            string sql = "select * from " + (ckjk == "1" ? "jlck_info" : "jljk_info") + " where "
                + (string.IsNullOrEmpty(bgdStr) ? "1 = 0" : "bgd_no in (" + bgdStr + ")")
                + (string.IsNullOrEmpty(condition) ? "" : " and " + condition);
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>Insert of one month rate into the rate table data_HL_code (the columns SelectHlCodeData and
        /// GetHlFromHlCode read), for the adjustment's rate save (016 AdjustCollectBgdDataViemModel.InsertHLData): its values
        /// kept beside it (WithValues), as the caller runs its statements in one batch (UserDefineExecute).</summary>
        public string ImportToDemandProject(string bicode, string biname, string sb_ym, decimal hl)
        {
            return EvmeBex.DataOperationFunctions.WithValues("insert into data_HL_code (hlcode_ID, bicode, hlmc, year_month, hl) values (?, ?, ?, ?, ?)",
                System.Guid.NewGuid().ToString(), bicode, biname, sb_ym, hl);
        }

        // Members the feedback read-in (016 ReadInFeedBackViewModel.TableControls/.ReadInfoXml/.ColumnsAndUpdate) calls.

        /// <summary>Rows the statement returns.</summary>
        public object Get_Table_By_Key_WithOutColumn(string sql)
        {
            return dataOperate.GetDataSet(sql);
        }

        /// <summary>Rows of the table meeting the condition (empty: all rows).</summary>
        public System.Data.DataSet GetDataSet(string tableName, string condition)
        {
            return dataOperate.GetDataSet("select * from " + tableName + (string.IsNullOrEmpty(condition) ? "" : " where " + condition));
        }

        /// <summary>The field's value in the first row of the table meeting the condition ("" when none).</summary>
        public string GetFieldValue(string tableName, string fieldName, string condition)
        {
            var ds = dataOperate.GetDataSet("select " + fieldName + " from " + tableName + (string.IsNullOrEmpty(condition) ? "" : " where " + condition));
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return string.Empty;
            return ds.Tables[0].Rows[0][0] + "";
        }

        /// <summary>The column's value in the first row of the table meeting all the conditions ("" when none).</summary>
        public string GetO_DataColumnValue(string columnName, string tableName, string[] conditions)
        {
            return GetFieldValue(tableName, columnName, conditions == null || conditions.Length == 0 ? "" : string.Join(" and ", conditions));
        }

        /// <summary>A six-character code of the day (yyyyMMdd) moved by the given number of days: yyMMdd.</summary>
        public string GetNewCode(string date, int days)
        {
            System.DateTime d;
            if (!System.DateTime.TryParseExact(date, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out d)) d = System.DateTime.Today;
            return d.AddDays(days).ToString("yyMMdd");
        }

        /// <summary>Runs the statement; rows it returns.</summary>
        public System.Data.DataSet ExecuteSql(string sql)
        {
            return dataOperate.GetDataSet(sql);
        }

        /// <summary>The table's column names, comma separated.</summary>
        public string GetColumnNames(System.Data.DataTable table)
        {
            var names = new System.Collections.Generic.List<string>();
            foreach (System.Data.DataColumn c in table.Columns) names.Add(c.ColumnName);
            return string.Join(",", names);
        }

        /// <summary>The row's values as SQL literals, comma separated (empty: null).</summary>
        public string GetColumnValues(System.Data.DataRow row)
        {
            var values = new System.Collections.Generic.List<string>();
            foreach (System.Data.DataColumn c in row.Table.Columns)
                values.Add(row[c] == null || row[c] is System.DBNull ? "null" : Quote(row[c]));
            return string.Join(",", values);
        }

        /// <summary>The text with its quotes doubled, for a SQL literal.</summary>
        public string ReplaceSqlText(string text)
        {
            return (text + "").Replace("'", "''");
        }

        /// <summary>A check-box value as stored: "1" for true, "0" otherwise.</summary>
        public string GetBooleanValue(string value)
        {
            bool b;
            return (bool.TryParse(value, out b) && b) || value == "1" ? "1" : "0";
        }

        // Members the trade feedback (016 TradeFeedbackViewModel.CommodityInfo/.ReadInfoXmlAndColumns/.UpdateAndQuery/.WindowHandlers) calls.

        /// <summary>Rows of the table (or view) meeting the filter (empty: all rows).</summary>
        public System.Data.DataSet GetTableByFilter(string tableName, string filter)
        {
            return GetDataSet(tableName, filter);
        }

        /// <summary>The value a stored procedure returns for the field, as text ("" when none).</summary>
        public string ExecProcedure(string procedureName, string field, string parameter)
        {
            return ExecuteScalar(procedureName, field, parameter) + "";
        }

        /// <summary>The month (yyyyMM) moved by the given number of months.</summary>
        public string ExecProc(string month, int months)
        {
            System.DateTime d;
            if (!System.DateTime.TryParseExact(month, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out d)) d = System.DateTime.Today;
            return d.AddMonths(months).ToString("yyyyMM");
        }

        /// <summary>The field's value in the first row of the table meeting all the conditions.</summary>
        public string GetFieldValue(string fieldName, string tableName, string[] conditions)
        {
            return GetO_DataColumnValue(fieldName, tableName, conditions);
        }

        /// <summary>Ends the named unit of work: DataOperate runs each statement committed, so nothing is left to commit.</summary>
        public bool CommitTransaction(string name)
        {
            return true;
        }

        /// <summary>The text with its quotes doubled, for a SQL literal.</summary>
        public string ChangeTextSymbol(string text)
        {
            return ReplaceSqlText(text);
        }

        /// <summary>The where clause matching a deleted row by all its original values.</summary>
        public string Get_Delete_Where(System.Data.DataTable table, System.Data.DataRow row)
        {
            var parts = new System.Collections.Generic.List<string>();
            foreach (System.Data.DataColumn c in table.Columns)
            {
                object v = row[c, System.Data.DataRowVersion.Original];
                parts.Add(v == null || v is System.DBNull ? c.ColumnName + " is null" : c.ColumnName + " = " + Quote(v));
            }
            return string.Join(" and ", parts);
        }

        /// <summary>The column list of an insert.</summary>
        public string Get_Insert_Filed(System.Data.DataTable table)
        {
            return GetColumnNames(table);
        }

        /// <summary>The value list of an insert.</summary>
        public string Get_Insert_Value(System.Data.DataRow row)
        {
            return GetColumnValues(row);
        }

        /// <summary>A date text as stored (yyyy-MM-dd HH:mm:ss; unreadable text is kept).</summary>
        public string Get_DateTime(string text)
        {
            System.DateTime d;
            return System.DateTime.TryParse(text, out d) ? d.ToString("yyyy-MM-dd HH:mm:ss") : text;
        }

        /// <summary>Number of feedback records (YCSB_YZQ_RECORD) of the month that carry a remark flag.</summary>
        public int queryFlagBySbym(string sb_ym)
        {
            return GetDataCount("YCSB_YZQ_RECORD", "sb_ym = ? and flag is not null and flag <> ''", sb_ym);
        }

        /// <summary>Marks the ledger rows (jltz_info.flag = '1') of the declarations the adjustment matched (016
        /// AdjustmentViewModel UpdateJltzFlag); the numbers as parameters.</summary>
        public int MarkLedgerAdjusted(System.Collections.Generic.IList<string> declarationNumbers)
        {
            if (declarationNumbers == null || declarationNumbers.Count == 0)
                return 0;
            string marks = string.Join(",", System.Linq.Enumerable.Repeat("?", declarationNumbers.Count));
            return dataOperate.SqlExecuteNonQuery("update jltz_info set flag = '1' where bgd_no in (" + marks + ")", System.Linq.Enumerable.ToArray(declarationNumbers));
        }

        /// <summary>The filed materials (jlba_info) the feedback rows are matched with.</summary>
        public System.Data.DataSet GetEmsInfoByBq()
        {
            return GetDataSet("jlba_info", "");
        }
    }
}

namespace TalviFen
{
    /// <summary>
    /// The receipt-list queries the processing-trade feedback (016 TradeFeedbackViewModel.TimerAndDownload ReadFeedbackData) names and that
    /// stand nowhere, written from that caller: the rows of its table SBYZQ_QD. The caller hands the receipt head's station
    /// (JDZD); which column of the table holds it is revealed nowhere, so it does not narrow the rows. Values as parameters.
    /// </summary>
    public partial class BizLogic
    {
        /// <summary>调用查询业务单序号: the receipt rows that carry a business serial (GXSJ).</summary>
        public object 调用查询业务单序号(object station)
        {
            return dataOperate.SqlQuery("select * from [SBYZQ_QD] where ifnull([GXSJ], '') <> ''", new string[0]);
        }

        /// <summary>调用查询未回执: the rows with no receipt (YSDM) yet.</summary>
        public object 调用查询未回执(object station)
        {
            return dataOperate.SqlQuery("select * from [SBYZQ_QD] where ifnull([YSDM], '') = ''", new string[0]);
        }

        /// <summary>调用查执业务单号: the highest business number (sb_no) of the month in the table.</summary>
        public object 调用查执业务单号(string table, string sbym, string gxsjList)
        {
            var ds = dataOperate.SqlQuery("select max([sb_no]) from [" + (table + "").Replace("]", "]]") + "] where [申报年月] = ?", new[] { sbym + "" });
            return ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0][0] + "" : "";
        }

        /// <summary>个位数字加1操作: the number plus one in its units place, its width kept ("0009" -> "0010"; none -> "1").</summary>
        public object 个位数字加1操作(string number)
        {
            long value;
            if (!long.TryParse(number, out value)) return "1";
            return (value + 1).ToString().PadLeft((number + "").Length, '0');
        }
    }
}
