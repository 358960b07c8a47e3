using System.Collections.Generic;

namespace MiroMex
{
    /// <summary>
    /// Queries of 006's data check (declared nowhere), written after the class's own
    /// (SelectCkbgdDataNotFop, QueryData).
    /// </summary>
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// 清单明细：the export declaration lines of the given customs numbers (none for no number).
        /// </summary>
        public IList<T> SelectCkbgdListAll<T>(IEnumerable<string> bgdNos)
        {
            string[] numbers = System.Linq.Enumerable.ToArray(bgdNos);
            string marks = string.Join(",", System.Linq.Enumerable.Select(numbers, n => "?"));
            return dataOperate.SqlQuery<T>("select * from t_ckbgd_info where bgd_no in (" + marks + ")", numbers);
        }
        // A statement whose first-commit caller collects it as text for one batch (UserDefineExecute): its values
        // (none null, as the quoted texts had them) are kept beside the returned string and run as its parameters (?).
        private static string Statement(string sql, params string[] values)
        {
            return EvmeBex.DataOperationFunctions.WithValues(sql, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(values, v => (object)(v ?? string.Empty))));
        }

        /// <summary>布控: marks the declaration line (keyed by keyColumn, else orderColumn) in the given flag column</summary>
        public string 创建布控更新SQL(string flagColumn, string keyColumn, string orderColumn, string id)
        {
            string key = string.IsNullOrEmpty(keyColumn) ? orderColumn : keyColumn;
            return Statement("update t_ckbgd_info set " + flagColumn + " = '1' where " + key + " = ?", id);
        }

        /// <summary>one follow-up row of the given kind for the declaration line (the cargo number it carries)</summary>
        public string GetInsertString(string kind, string cargoNo, object id)
        {
            return Statement("insert into " + kind + " (CargoNo, ckbgd_ID) values (?, ?)", cargoNo, System.Convert.ToString(id));
        }

        /// <summary>the declaration line gets the filing number the confirmation gave it</summary>
        public string UpdateSBNO(string ckbgdId, string sbno)
        {
            return Statement("update t_ckbgd_info set sb_no = ? where ckbgd_ID = ?", sbno, ckbgdId);
        }

        /// <summary>an already filed row (its filing number in the month) is given over to the new declaration</summary>
        public string UpdateTempTableBySbno(string sbno, string bgdNo, string sbDate, string yearMonth)
        {
            return Statement("update t_ckbgd_info set sb_no = '', sb_date = ? where sb_no = ? and bgd_no <> ? and sb_ym = ?", sbDate, sbno, bgdNo, yearMonth);
        }

        /// <summary>the export version of UpdateTempTableBySbno (the declaration system's export temp table)</summary>
        public string UpdateExportTempTableBySbno(string sbno, string bgdNo, string sbDate, string yearMonth)
        {
            return Statement("update t_ckbgd_info set sb_no = '', sb_date = ? where sb_no = ? and bgd_no <> ? and sb_ym = ?", sbDate, sbno, bgdNo, yearMonth);
        }

        /// <summary>the highest filing number stored in the table for the month (yearColumn holds the month)</summary>
        public System.Data.DataSet GetMaxSbNoFromExData(string yearColumn, string yearMonth, string tableName)
        {
            return dataOperate.SqlQuery("select max(SB_NO) SB_NO from " + tableName + " where " + yearColumn + " = ?", new[] { yearMonth });
        }

        /// <summary>the rows already filed for the month under the operator and port, other than the given declaration</summary>
        public System.Data.DataSet QueryDuplicateDeclarations(string operatorCode, string portCode, string yearMonth, string id)
        {
            return dataOperate.SqlQuery("select * from t_ckbgd_info where cus_no = ? and kacode = ? and sb_ym = ? and ckbgd_ID <> ? and sb_no is not null and sb_no <> ''",
                new[] { operatorCode, portCode, yearMonth, id });
        }
            /// <summary>
        /// online commodity-code check: posts the request (JSON) with the customs number, password and
        /// single-window flag to "<Interface_URL>/GetDecDataForCheckCmCode"; the reply's "data" rows come back
        /// in ds, the reply text is returned (the given status text when the service answers nothing)
        /// </summary>
        public string GetDecDataForCheckCmCode(string param, string cusNo, string status, ref System.Data.DataSet ds, string cusPass, string single)
        {
            try
            {
                string url = new ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary().Interface_URL.TrimEnd('/') + "/GetDecDataForCheckCmCode";
                Newtonsoft.Json.Linq.JObject request = Newtonsoft.Json.Linq.JObject.Parse(param);
                request["cus_no"] = cusNo;
                request["cus_pass"] = cusPass;
                request["is_dealsingle"] = single;
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    client.Encoding = System.Text.Encoding.UTF8;
                    client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json";
                    string reply = client.UploadString(url, request.ToString());
                    Newtonsoft.Json.Linq.JToken data = Newtonsoft.Json.Linq.JObject.Parse(reply)["data"];
                    if (data != null && data.Type == Newtonsoft.Json.Linq.JTokenType.Array)
                    {
                        ds = new System.Data.DataSet();
                        ds.Tables.Add(data.ToObject<System.Data.DataTable>());
                    }
                    return string.IsNullOrEmpty(reply) ? status : reply;
                }
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "GetDecDataForCheckCmCode");
                return ex.Message;
            }
        }
        /// <summary>the declaration lines get the declaration date of their filing month, all in one batch (UserDefineExecute)</summary>
        public void UpdateSbDate(IEnumerable<string> ckbgdIds, string sbDate)
        {
            List<string> sqls = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(ckbgdIds, id => Statement("update t_ckbgd_info set sb_date = ? where ckbgd_ID = ?", sbDate, id)));
            if (sqls.Count > 0)
                UserDefineExecute(sqls);
        }
    }
}
