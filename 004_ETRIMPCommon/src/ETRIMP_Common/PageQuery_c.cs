/*
 * Picks the SQL text for a dataset or form and adds filters to it. Each public method first asks
 * ReadSqlXml for a stored query, with some dataset names redirected or given a fixed date or
 * caller-supplied condition, and falls back to the CreateSql overloads when nothing is stored. The
 * result then gets extra conditions chosen by marker words found in the SQL text: GetExtraWhere
 * for GetSqlstr, GetSpecialWhere for the WM variants. GetSqlWhereWM inserts a condition before a
 * plain trailing Order clause, or appends it.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

namespace ETRIMP_Common
{
    public partial class PageQuery
    {
        public string GetSqlstr(string dsName, string arg = "", string sb_ym = "", bool have_tooltip = true)
        {
            string _returnValue = string.Empty;
            // Single quotes are doubled so the month text can sit inside the quoted like pattern
            // below; null becomes an empty string.
            string _ym = (sb_ym ?? string.Empty).Replace("'", "''");
            StringBuilder strBuiler = new StringBuilder();

            // Both spellings are mapped to dsLog_List before the lookup.
            if (dsName == "dslog_list" || dsName == "dsLog_list")
                dsName = "dsLog_List";

            // These tests come before the list cases, so dsShipStore_List without tooltips reads
            // the frmShipStore query instead of its own.
            if (dsName == "dsShipStore_List" && !have_tooltip)
                _returnValue = ReadSqlXml("SqlInfoWM.new", "frmShipStore");
            else if (dsName == "dsCustoms_Stock" && !have_tooltip)
                _returnValue = ReadSqlXml("SqlInfoWM.new", "frmCustomsStock");
            else if (dsName == "dsImpDecl_List")
            {
                // The list datasets append a date prefix filter on alias h and return at once,
                // skipping arg and the extra conditions; sb_ym "X" gives " where h.CREATE_TIME
                // like 'X%' ".
                strBuiler.Append(ReadSqlXml("SqlInfoWM.new", dsName)).Append(" where ").Append("h.CREATE_TIME like '" + _ym + "%'").Append(" ");
                return strBuiler.ToString();
            }
            else if (dsName == "dsShipInOut_List")
            {
                strBuiler.Append(ReadSqlXml("SqlInfoWM.new", dsName)).Append(" where ").Append("h.IN_OUT_DATE like '" + _ym + "%'").Append(" ");
                return strBuiler.ToString();
            }
            else if (dsName == "dsGoodsInOut")
            {
                strBuiler.Append(ReadSqlXml("SqlInfoWM.new", dsName)).Append(" where ").Append("h.IN_OUT_DATE like '" + _ym + "%'").Append(" ");
                return strBuiler.ToString();
            }
            else if (dsName == "dsShipStore_List")
            {
                strBuiler.Append(ReadSqlXml("SqlInfoWM.new", dsName)).Append(" where ").Append("h.IN_STORE_DATE like '" + _ym + "%'").Append(" ");
                return strBuiler.ToString();
            }
            else if (dsName == "dsTakeOrder_List")
            {
                strBuiler.Append(ReadSqlXml("SqlInfoWM.new", dsName)).Append(" where ").Append("h.CREATE_DATE like '" + _ym + "%'").Append(" ");
                return strBuiler.ToString();
            }
            else
                _returnValue = ReadSqlXml("SqlInfoWM.new", dsName);

            // No stored query: SQL is generated from the dataset definition, and is empty when
            // that dataset type does not exist.
            if (_returnValue == "")
                _returnValue = CreateSql(dsName);

            // arg sits between the base SQL and the marker filters; the joiner in GetExtraWhere is
            // chosen from the base SQL only, so it does not see a where that arg adds.
            return _returnValue + arg + GetExtraWhere(_returnValue);
        }

        private string GetExtraWhere(string sql)
        {
            string outstr = "";
            // Case-sensitive search for lowercase where anywhere in the text, subqueries included;
            // when found, conditions are joined with and.
            string joiner = sql.IndexOf("where") == -1 ? " where " : " and ";

            // Only the first matching marker among InspPass, GuiZeB, EXP_BOND_SUBGET and
            // IMP_FEE_REDUCE adds filters, and with none the result is empty; the conditions name
            // aliases such as acc_tmp, b, ser and aud that the base SQL has to define.
            if (sql.IndexOf("InspPass") != -1)
            {
                outstr += joiner + "exists(select 1 from ie_rep_status rep1 where rep1.RELEVANCE_TABLE_NAME=acc_tmp.tab_name and rep1.RELEVANCE_GUID=acc_tmp.guid and rep1.is_effective='1' and  rep.REPORT_ID=rep1.report_id and rep1.customs_status2='1')";
                // feeBuySell adds the audit flag and modification flag condition on alias new.
                if (sql.IndexOf("feeBuySell") != -1)
                    outstr += " and new.AUDIT_FLAG='1' AND (new.MODI_FLAG is NULL or new.MODI_FLAG='Z')";
            }
            else if (sql.IndexOf("GuiZeB") != -1)
            {
                outstr += joiner + "b.guid NOT IN (select guid from ITG_KNOTCH_INFO) ";
                if (sql.IndexOf("feeBuySell") != -1)
                    outstr += " and new.AUDIT_FLAG='1' AND (new.MODI_FLAG is NULL or new.MODI_FLAG='Z')";
                if (sql.IndexOf("HZshenhe1") != -1)
                    outstr += " and a.INSP_FLAG='1'  and a.audit_flag='1' ";
                if (sql.IndexOf("subprodinfoxw") != -1)
                    outstr += " and a.subpro_type='1' ";
            }
            else if (sql.IndexOf("EXP_BOND_SUBGET") != -1)
            {
                outstr += joiner + "ser.PAYOUT_DATE is not null";
                if (sql.IndexOf("feeBuySell") != -1)
                    outstr += " and new.AUDIT_FLAG='1' AND (new.MODI_FLAG is NULL or new.MODI_FLAG='Z')";
            }
            else if (sql.IndexOf("IMP_FEE_REDUCE") != -1)
                outstr += joiner + "aud.FIRST_AUDIT_TIME is not null";

            return outstr;
        }

        /// <summary>
        /// 无数据生成默认sql(用于常规窗体赋值用)
        /// </summary>
        /// <param name="frmName"></param>
        /// <param name="dsName"></param>
        /// <param name="have_tooltip"></param>
        /// <returns></returns>
        public string GetSqlstrWM(string frmName, string dsName, bool have_tooltip = true)
        {
            string _returnValue = "";
            string _where = "";
            string _spWhere = "";

            if (dsName == "dsShipStore" && !have_tooltip)
                _returnValue = ReadSqlXml("SqlInfoWM.new", "frmShipStore");
            else if (dsName == "dsCustoms_Stock" && !have_tooltip)
                _returnValue = ReadSqlXml("SqlInfoWM.new", "frmCustomsStock");
            else
                _returnValue = ReadSqlXml("SqlInfoWM.new", frmName);

            // Fallback builds SQL from the dataset definition with the frmName fragment appended;
            // the DataSet it returns is discarded.
            if (_returnValue == "")
            {
                DataSet _dstmp = null;
                _returnValue = CreateSql(frmName, dsName, ref _dstmp, "");
            }

            _spWhere = GetSpecialWhere(_returnValue, frmName);
            // With _where empty, GetSqlWhereWM hands back the SQL unchanged, so the result is the
            // base SQL followed by the special conditions.
            return GetSqlWhereWM(_where, _returnValue) + _spWhere;
        }

        private string GetSpecialWhere(string sql, string _spfrm_name = "")
        {
            string outstr = "";
            // One joiner is computed from the base SQL and reused by every block below.
            string joiner = sql.IndexOf("where") == -1 ? " where " : " and ";

            if (sql.IndexOf("GuiZeB") != -1)
            {
                outstr += joiner + "b.guid NOT IN (select guid from ITG_KNOTCH_INFO) ";
                if (sql.IndexOf("BondZhendan") != -1)
                    outstr += " and c.result is not null";
                if (sql.IndexOf("feeBuySell") != -1)
                    outstr += " and new.AUDIT_FLAG='1' AND (new.MODI_FLAG is NULL or new.MODI_FLAG='Z')";
            }
            else if (sql.IndexOf("EXP_BOND_SUBGET") != -1)
            {
                outstr += joiner + "ser.PAYOUT_DATE is not null";
                if (sql.IndexOf("BondZhendan") != -1)
                    outstr += " and c.result is not null";
                if (sql.IndexOf("feeBuySell") != -1)
                    outstr += " and new.AUDIT_FLAG='1' AND (new.MODI_FLAG is NULL or new.MODI_FLAG='Z')";
            }

            // Form-specific filters: returninsp applies only when the SQL already contains
            // CUSTOMS_STATUS='1', billexport only when both LandCheckPass and customs_subget
            // appear.
            if (_spfrm_name == "returninsp" && sql.IndexOf("CUSTOMS_STATUS='1'") != -1)
            {
                outstr += joiner + "CUSTOMS_STATUS='1'";
                if (sql.IndexOf("applctms") != -1)
                    outstr += " and (acc_tmp.APPLY_OP_CODE is not null or acc_tmp.APPLY_OP_NAME is not null) and CERT_CODE is not null";
            }

            if (_spfrm_name == "billexport" && sql.IndexOf("LandCheckPass") != -1 && sql.IndexOf("customs_subget") != -1)
                outstr += joiner + "CUSTOMS_DECL_STATUS='1'";

            return outstr;
        }

        public string GetSqlWhereWM(string sWhere, string strSql)
        {
            string strRtn = strSql;
            if (sWhere == "")
                return strRtn;

            // Unlike the marker helpers, this WHERE test ignores case.
            sWhere = (strSql.ToUpper().IndexOf("WHERE") == -1 ? " where " : " and ") + sWhere;

            // The first case-sensitive "Order" is found; the condition goes before it only when
            // the tail has no Group, parentheses, WHERE, UNION or select, so "select * from t
            // Order by x" with "a=1" becomes "select * from t  where a=1 Order by x".
            int index = strSql.IndexOf("Order");
            if (index != -1)
            {
                string tail = strSql.Substring(index);
                if (tail.IndexOf("Group") == -1 && tail.IndexOf(")") == -1 && tail.ToUpper().IndexOf("WHERE") == -1
                    && tail.IndexOf("(") == -1 && tail.ToUpper().IndexOf("UNION") == -1 && tail.IndexOf("select") == -1)
                {
                    strRtn = strSql.Substring(0, index) + sWhere + " " + tail;
                    return strRtn;
                }
            }

            // Any other shape gets the condition appended at the end.
            strRtn = strSql + sWhere;
            return strRtn;
        }

        public string GetSqlstrWMArg(string dsName, string arg, bool have_tooltip = true)
        {
            string _returnValue = string.Empty;
            StringBuilder strBuiler = new StringBuilder();

            if (dsName == "dsShipStore" && !have_tooltip)
                _returnValue = ReadSqlXml("SqlInfoWM.new", "frmShipStore");
            else if (dsName == "dsCustoms_Stock" && !have_tooltip)
                _returnValue = ReadSqlXml("SqlInfoWM.new", "frmCustomsStock");
            else if (dsName == "dsShipInOut_List")
            {
                // These three datasets return the stored query plus arg and a space, with no
                // fallback or special conditions, so an empty lookup yields just arg and a space.
                strBuiler.Append(ReadSqlXml("SqlInfoWM.new", dsName)).Append(arg).Append(" ");
                return strBuiler.ToString();
            }
            else if (dsName == "dsGoodsInOut")
            {
                strBuiler.Append(ReadSqlXml("SqlInfoWM.new", dsName)).Append(arg).Append(" ");
                return strBuiler.ToString();
            }
            else if (dsName == "dsTallyIn_List")
            {
                strBuiler.Append(ReadSqlXml("SqlInfoWM.new", dsName)).Append(arg).Append(" ");
                return strBuiler.ToString();
            }
            else
                _returnValue = ReadSqlXml("SqlInfoWM.new", dsName);

            if (_returnValue == "")
                _returnValue = CreateSql(dsName);

            // The form name is empty here, so only the GuiZeB and EXP_BOND_SUBGET blocks of
            // GetSpecialWhere can apply.
            return _returnValue + arg + GetSpecialWhere(_returnValue, "");
        }
    }
}
