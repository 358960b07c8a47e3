/*
 * Builds a paged SELECT against the remote database service, maps the resulting rows to a list of
 * T and reports the total row count through fyzs. Once TryOpenChannel succeeds, everything runs
 * inside an OperationContextScope that adds the login user name as a header, using "匿名" when the
 * name is empty. The statement is assembled in one StringBuilder in a fixed order. A select prefix
 * comes first, followed by a source part chosen by a switch on tableName and then the tj1 filter
 * and optional tj2 and tj3 clauses. A count query is run at this point to fill fyzs, and only then
 * are tj4 and the limit and offset from jl and ymj appended. An unopened channel or any exception
 * gives null with fyzs = 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_Common;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace EvmeBex
{
    public partial class DataOperate : IDataOperate
    {

        /// <summary>
        /// tj1 always gets a " where" prefix below, so it has to carry a condition of its own. jl
        /// acts as the page size and ymj as the 1-based page number; neither has any effect when it
        /// is not positive.
        /// </summary>
        private IList<T> QueryPagedList<T>(string tableName, string fieldss, string tj1, string tj2, string tj3, string tj4, int jl, int ymj, out int fyzs)
        {
            // A failed channel gives null here, not an empty list, and ErrServersMessage is left
            // unchanged.
            if (!TryOpenChannel())
            {
                fyzs = 0;
                return null;
            }
            try
            {
                using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                {
                    // The header uses a different name and namespace from the non-paged calls, and
                    // it falls back to "匿名" rather than "USER".
                    username = ETRIMP_Common.GlobalSystemParam.LoginUser.User_Name;

                    if (string.IsNullOrEmpty(username))
                        username = "匿名";
                    MessageHeader<string> header = new MessageHeader<string>(username);

                    MessageHeader untyped = header.GetUntypedHeader("Username", "WCFAuthenticationService");
                    OperationContext.Current.OutgoingMessageHeaders.Add(untyped);

                    // dt is never filled. It is mapped only when the service returns a null
                    // DataSet, which gives an empty list.
                    DataTable dt = new DataTable();
                    System.Text.StringBuilder sb = new System.Text.StringBuilder("select ");
                    // The "select " prefix is completed with else_func_if_var_2, filled from
                    // fieldss and tableName. Cases that call sb.Clear() discard this prefix and
                    // write a complete head of their own.
                    sb.Append(string.Format(else_func_if_var_2, fieldss, tableName));
                    // The where keyword is attached before the switch, so the case branches that
                    // call Replace on "where" work on this prefix.
                    tj1 = " where" + tj1;

                    // Each case either adds a source after the prefix or clears the builder and
                    // writes its own head. Cases that set tj1 to empty have already appended the
                    // filter themselves, so the shared append after the switch adds only a space.
                    switch (tableName)
                    {
                        // Writes two SELECTs over V_Comprehensive_Query2 joined by UNION ALL. Each
                        // half gets tj1 with like turned into not like and a parenthesis opened
                        // after where. The replacements that follow rebuild the filter for the
                        // append after the switch. For example, " where a like 'x'" gives each
                        // half " where( a not like 'x'" and leaves tj1 as " where a like 'x')".
                        case else_func_if_var_37:
                            sb.Append("  * from ");
                            tj1 = tj1.Replace("where", "where(");
                            sb.Append("V_Comprehensive_Query2");
                            tj1 = tj1.Replace("like", "not like");
                            sb.Append("" + tj1 + "");
                            sb.Append("   Union All ");
                            tj1 = tj1.Replace("not like", "like");
                            sb.Append("   SELECT ");
                            sb.Append("    * from V_Comprehensive_Query2");
                            tj1 = tj1.Replace("like", "not like");
                            sb.Append("" + tj1 + "");
                            tj1 = tj1.Replace("not like", "like");
                            tj1 = tj1.Replace("where(", "where");
                            tj1 = tj1.Replace("( where", "where");
                            tj1 = tj1.Replace("(  where", "where");
                            tj1 = tj1.Replace("( where", "where");
                            tj1 = tj1.Replace("(  where", "where");

                            tj1 = tj1 + ")";
                            break;
                        case else_func_if_var_49:
                        case else_func_if_var_50:
                            // Clearing sb drops the select prefix; else_func_if_var_3 is filled
                            // with fieldss and the case's own source text.
                            sb.Clear();
                            sb.Append(string.Format(else_func_if_var_3, fieldss, else_func_if_var_51));
                            break;
                        case else_func_if_var_68:
                        case else_func_if_var_69:
                            sb.Clear();
                            sb.Append(string.Format(else_func_if_var_3, fieldss, else_func_if_var_75));
                            // Left-joins per-case counts from Case_AirplaneNonDeny and
                            // Case_AirplaneReelDeny and the V_Case_AirplaneNonDeny link counts on
                            // C.Id. The head written above therefore has to define alias C.
                            sb.Append("left join (select case_id,count(1) as 误判数量 from dbo.Case_AirplaneNonDeny group by case_id) M on C.Id=M.case_id left join (select f_case_id,count(1) as 补漏数量 from dbo.Case_AirplaneReelDeny group by f_case_id)E on C.Id=E.f_case_id");
                            sb.Append(" left join [V_Case_LinkCount]  F on C.Id=F.case_id ");
                            break;
                        case else_func_if_var_78:
                        case else_func_if_var_79:
                        case else_func_if_var_80:
                        case else_func_if_var_81:
                            sb.Append(" dbo.V_Case_AirplaneAlarm");
                            tj1 = tj1.Replace("(Last_DeclareState in ('2','3','4','5','7'))", "Last_DeclareState in ('2','3','4','5','7')");//删除页面上当(Last_DeclareState in ('2','3','4','5','7'))存在的情况时，sql表达式报错的问题
                            // Appends the filter and an extra state restriction in one step.
                            // States 2 to 5 and 7 always qualify, while state 1 qualifies only
                            // when Owen_SiteId differs from the login user's User_SiteId. tj1 is
                            // then emptied so the filter is not appended a second time.
                            sb.Append("" + tj1 + " and ((Case_AirplaneAlarm.Last_DeclareState in (2,3,4,5)) or ((Case_AirplaneAlarm.Last_DeclareState=1) and Case_AirplaneAlarm.Owen_SiteId<>" + GlobalSystemParam.LoginUser.User_SiteId + ") or  ((Case_AirplaneAlarm.Last_DeclareState = 7)))");
                            tj1 = string.Empty;
                            break;
                        case else_func_if_var_86:
                            // Uses the same view and the same filter rewrite as the cases above,
                            // but without the extra state restriction.
                            sb.Append(" dbo.V_Case_AirplaneAlarm");
                            tj1 = tj1.Replace("(Last_DeclareState in ('2','3','4','5','7'))", "Last_DeclareState in ('2','3','4','5','7')");//删除页面上当(Last_DeclareState in ('2','3','4','5','7'))存在的情况时，sql表达式报错的问题
                            sb.Append("" + tj1 + " ");
                            tj1 = string.Empty;
                            break;
                        case else_func_if_var_97:
                            sb.Clear();
                            sb.Append(string.Format(else_func_if_var_4, fieldss, else_func_if_var_99));
                            sb.Append(else_func_if_var_100);
                            // Every occurrence of Port in the filter becomes left.Port, which
                            // qualifies the column against the joined head.
                            tj1 = tj1.Replace("Port", "left.Port");
                            break;
                        case else_func_if_var_105:
                            sb.Append(" dbo.V_AirplaneLandInfo_Text");
                            sb.Append(" " + tj1 + "");
                            tj1 = string.Empty;
                            break;
                        case else_func_if_var_112:
                            sb.Clear();
                            // Replaces the prefix with else_func_if_var_3 built from fieldss and
                            // else_func_if_var_122.
                            sb.Append(string.Format(else_func_if_var_3, fieldss, else_func_if_var_122));
                            break;
                        case else_func_if_var_123:
                        case else_func_if_var_124:
                        case else_func_if_var_125:
                            // The ON clause names V_AirplaneLawMonitor_Query directly rather than
                            // tableName, and the same text is used for all three table names.
                            sb.Append(" " + tableName + " inner join dbo.Case_AirplaneLawbreaking as Law on Law.Case_Id=V_AirplaneLawMonitor_Query.Id ");
                            break;
                        case else_func_if_var_142:
                            sb.Clear();
                            sb.Append(else_func_if_var_143);
                            // Adding top 1 and order by Deal_Date desc makes the correlated
                            // subquery yield only the Police_Id of the latest handling record,
                            // even when a case has several records.
                            tj1 = tj1.Replace("(select Police_Id from dbo.Case_AirplaneDealWith where case_Id=Case_AirplaneSign.Case_Id )", "(select top 1 Police_Id from dbo.Case_AirplaneDealWith where case_Id=Case_AirplaneSign.Case_Id order by Deal_Date desc)");
                            break;
                        case else_func_if_var_160:
                            sb.Append(" " + tableName + "");
                            break;
                        case else_func_if_var_162:
                            // Joins site monitor rows on tableName's Site_Id and the deny filter
                            // view on its id.
                            sb.Append(" " + tableName + " left join Rule_SiteMonitor on " + tableName + ".Site_Id=Rule_SiteMonitor.Id");
                            sb.Append(" left join view_deny_filter on " + tableName + ".id = view_deny_filter.id");
                            break;
                        case else_func_if_var_185:
                            // The site and enforcer joins go through alias C, while the link count
                            // joins on tableName's id.
                            sb.Append(" " + tableName + " left join Rule_SiteMonitor on C.Site_Id=Rule_SiteMonitor.Id left join lawenforce on lawenforce.id=C.law_people left join [V_Case_LinkCount]  F on " + tableName + ".id=F.case_id");
                            break;
                        case else_func_if_var_211:
                            // This case and the next both join the alarm view as Law and
                            // Rule_SiteMonitor under two names. They differ only in whether the
                            // unaliased Rule_SiteMonitor joins on Law.Site_Id or on
                            // Case_AirplaneSign.Site_Id.
                            sb.Append(" " + tableName + " inner join dbo.V_Case_AirplaneAlarm as Law on Law.Id=" + tableName + ".Case_Id left join Rule_SiteMonitor Rule_SiteMonitorLaw on Law.Site_Id=Rule_SiteMonitorLaw.Id");
                            sb.Append(" left join Rule_SiteMonitor on Law.Site_Id=Rule_SiteMonitor.Id left join [V_Case_LinkCount]  F on Law.id=F.case_id");
                            break;
                        case else_func_if_var_219:
                            sb.Append(" " + tableName + " inner join dbo.V_Case_AirplaneAlarm as Law on Law.Id=" + tableName + ".Case_Id left join Rule_SiteMonitor Rule_SiteMonitorLaw on Law.Site_Id=Rule_SiteMonitorLaw.Id");
                            sb.Append(" left join Rule_SiteMonitor on Case_AirplaneSign.Site_Id=Rule_SiteMonitor.Id left join [V_Case_LinkCount]  F on Law.id=F.case_id");
                            break;
                        case else_func_if_var_238:
                            // tableName is aliased as Law. Sys_Dictionary is joined three times
                            // under different aliases, matching ReportType, AlarmType and FileType
                            // each against its own DTypeNum.
                            sb.Append(" " + tableName + "  Law left join lawenforce with(nolock) on Law.Case_Reporter=lawenforce.id left join V_Role_Passage with(nolock) on Law.Passage_Id=V_Role_Passage.PassageId left join Rule_BoxInterface with(nolock) on Law.Interface_Id=Rule_BoxInterface.id left join LawEnforce a with(nolock) on Law.Declare_Checker=a.id left join [V_Case_LinkCount] F on law.id=F.case_id  left join Sys_Dictionary with(nolock) on Law.ReportType=Sys_Dictionary.DItemValue and Sys_Dictionary.DTypeNum=300000   left join Sys_Dictionary Sys_Dictionary2 with(nolock) on Law.AlarmType=Sys_Dictionary2.DItemValue and Sys_Dictionary2.DTypeNum=700000  left join Sys_Dictionary Sys_Dictionary3 with(nolock) on Law.FileType=Sys_Dictionary3.DItemValue and Sys_Dictionary3.DTypeNum=600000");
                            break;
                        case else_func_if_var_292:
                        case else_func_if_var_293:
                        case else_func_if_var_294:
                            // These tables add nothing here, so the statement consists of the
                            // else_func_if_var_2 prefix followed by the filter.
                            break;
                        case else_func_if_var_296:
                            // The head depends on CurrentSBVersionType. Outside Site mode, the
                            // filter's Case_AirplaneFlightAlarm.Declare_SiteID is rewritten to
                            // Site_Id.
                            if (((CommonEnum.DeclareSystemType.Site).Equals(GlobalSystemParam.CurrentSBVersionType)))
                            {
                                sb.Clear();
                                sb.Append(else_func_if_var_298);
                            }
                            else
                            {
                                sb.Clear();
                                sb.Append(else_func_if_var_300);
                                tj1 = tj1.Replace("Case_AirplaneFlightAlarm.Declare_SiteID", "Case_AirplaneFlightAlarm.Site_Id");
                            }
                            break;
                        case else_func_if_var_307:
                            sb.Clear();
                            sb.Append(else_func_if_var_308);
                            tj1 = tj1.Replace("(select Police_Id from dbo.Case_AirplaneDealWith where case_Id=Case_AirplaneSign.Case_Id )", "(select top 1 Police_Id from dbo.Case_AirplaneDealWith where case_Id=Case_AirplaneSign.Case_Id order by Deal_Date desc)");
                            break;
                        case else_func_if_var_331:
                            sb.Clear();
                            sb.Append(else_func_if_var_332);
                            sb.Append(else_func_if_var_333);
                            // Qualifies every Port in the filter with the Case_AirplaneLawbreaking
                            // table that the head joins.
                            tj1 = tj1.Replace("Port", "Case_AirplaneLawbreaking.Port");
                            break;
                        case else_func_if_var_337:
                            sb.Clear();
                            sb.Append(else_func_if_var_338);
                            sb.Append(else_func_if_var_339);
                            break;
                        case else_func_if_var_340:
                            sb.Clear();
                            sb.Append(else_func_if_var_341);
                            break;
                        case else_func_if_var_342:
                            sb.Clear();
                            sb.Append(else_func_if_var_343);
                            sb.Append(else_func_if_var_344);
                            sb.Append(else_func_if_var_345);
                            sb.Append(else_func_if_var_346);
                            break;
                        case else_func_if_var_347:
                            sb.Clear();
                            sb.Append(else_func_if_var_348);
                            sb.Append(else_func_if_var_349);
                            sb.Append(else_func_if_var_350);
                            sb.Append(else_func_if_var_351);
                            break;
                        case else_func_if_var_352:
                            sb.Clear();
                            sb.Append(else_func_if_var_353);
                            break;
                        case else_func_if_var_354:
                            sb.Clear();
                            sb.Append(else_func_if_var_355);
                            break;
                        case else_func_if_var_356:
                            sb.Clear();
                            sb.Append(else_func_if_var_357);
                            break;
                        case else_func_if_var_366:
                            sb.Append(" [V_CaseSignLog_AirPlaneNonDeny] as V_AirplaneCaseSignLog left join Rule_SiteMonitor on V_AirplaneCaseSignLog.Site_Id = Rule_SiteMonitor.Id ");
                            break;
                        case else_func_if_var_367:
                            sb.Append(" V_Case_AirplaneNonDeny ");
                            break;
                        case else_func_if_var_377:
                            // When IsAnyCompanyLogin is set, the site monitor join is left out and
                            // only the aliased view is read.
                            if (GlobalSystemParam.IsAnyCompanyLogin)
                            {
                                sb.Append(" [V_Case_AirplaneReelDeny] as V_AirplaneNotReelIllegal ");
                            }
                            else
                            {
                                sb.Append(" [V_Case_AirplaneReelDeny] as V_AirplaneNotReelIllegal left join Rule_SiteMonitor on V_AirplaneNotReelIllegal.Site_Id = Rule_SiteMonitor.Id ");
                            }
                            break;
                        case else_func_if_var_386:
                            sb.Append(" Rule_BondedMatch ");
                            break;
                        case else_func_if_var_387:
                            sb.Append(" dbo.V_AirplaneLandInfo_Text");
                            break;
                        case else_func_if_var_388:
                            sb.Append(" V_Case_AirplaneAlarm_DoSymbol");
                            break;
                        case else_func_if_var_422:
                            sb.Clear();
                            sb.Append(else_func_if_var_423);
                            break;
                        case else_func_if_var_424:
                            sb.Clear();
                            sb.Append(else_func_if_var_425);
                            sb.Append(else_func_if_var_426);
                            // Only a filter containing this exact parenthesized deal_date text is
                            // unwrapped; any other range passes through unchanged.
                            tj1 = tj1.Replace("(deal_date>='2018-12-04 23:20:36' and deal_date<='2018-12-05 23:20:36')", "deal_date>='2018-12-04 23:20:36' and deal_date<='2018-12-05 23:20:36'");
                            break;
                        default:
                            // Any other tableName is used directly as the source.
                            sb.Append(" " + tableName);
                            break;
                    }
                    // An emptied tj1 adds only a space here, while cases that cleared sb still
                    // receive their where filter at this point.
                    sb.Append(" " + tj1 + "");

                    // Membership of tableName in else_func_if_var_429 (for tj2) or
                    // else_func_if_var_430 (for tj3) picks which format is used. Blank values add
                    // nothing.
                    if (!string.IsNullOrWhiteSpace(tj2))
                    {
                        if ((else_func_if_var_429).Contains(tableName))
                        {
                            sb.Append(string.Format(else_func_if_var_5, tj2));
                        }
                        else
                            sb.Append(string.Format(else_func_if_var_6, tj2));
                    }
                    if (!string.IsNullOrWhiteSpace(tj3))
                    {

                        if ((else_func_if_var_430).Contains(tableName))
                        {
                            sb.Append(string.Format(else_func_if_var_7, tj3));
                        }
                        else
                            sb.Append(string.Format(else_func_if_var_8, tj3));
                    }
                    // The count is taken now, before tj4, the limit and the offset are added, so
                    // fyzs covers all matching rows rather than one page. else_func_if_var_131
                    // wraps the statement built so far, and a null scalar converts to 0.
                    fyzs = Convert.ToInt32(dbOprService.ExecuteScalar(ETRIMP_Common.GlobalSystemParam.SeverBaseName, string.Format(else_func_if_var_131, sb), CommandType.Text));

                    if (!string.IsNullOrWhiteSpace(tj4))
                    {

                        if ((else_func_if_var_430).Contains(tableName))
                        {
                            sb.Append(string.Format(else_func_if_var_36, tj4));
                        }
                        else
                            sb.Append(string.Format(else_func_if_var_38, tj4));
                    }
                    // An extra clause is added for tables in else_func_if_var_431, but only when
                    // the text already contains else_func_if_var_432.
                    if ((else_func_if_var_431).Contains(tableName) && sb.ToString().Contains(else_func_if_var_432))
                    {
                        sb.Append(else_func_if_var_433);
                    }
                    if (jl > 0)//如果请求返回10条  则只返回十条记录 如果请求返回20调 则
                    {
                        // The limit text is formatted from jl.
                        sb.Append(string.Format(else_func_if_var_9, jl.ToString()));
                    }
                    if (ymj > 0) //如果请求10条  而且分页大小为2 那么第二个2页的数据分页 就是从10-12条这是从第二条开始 也就是用大于10条的第2页的起始记录是11条(第一页的起始记录10条)  由2页转换到第三页的时候则是12-14。转到第4页则是14-16  第五页则是16-18 就关系就是(请求分页数-1)*分页大小(BtnWJPNumber)
                    {
                        // The offset is (ymj - 1) * jl. With jl = 20 and ymj = 3, 40 rows are
                        // skipped; ymj = 1 skips none, and jl = 0 always gives 0.
                        int kshjldscs = (ymj - 1) * jl;
                        sb.Append(string.Format(else_func_if_var_10, kshjldscs.ToString()));
                    }
                    // For tables in else_func_if_var_429 the finished text is rebuilt. part1 is
                    // the whole statement with every * replaced by else_func_if_var_434, and part2
                    // is the text before the first lower-cased match of else_func_if_var_435. Both
                    // are combined through else_func_if_var_436, followed by tj4 again when it is
                    // set.
                    if ((else_func_if_var_429).Contains(tableName))
                    {
                        string part1 = sb.ToString().Replace("*", else_func_if_var_434);//替换为字段名.
                        // If else_func_if_var_435 is not found, aa is -1 and Substring throws,
                        // which ends in the catch.
                        int aa = sb.ToString().ToLower().IndexOf(else_func_if_var_435, StringComparison.Ordinal);
                        string part2 = sb.ToString().Substring(0, aa);
                        sb.Clear();
                        sb.Append(string.Format(else_func_if_var_436, part2, part1));
                        if (!string.IsNullOrWhiteSpace(tj4))
                        {
                            sb.Append(string.Format(else_func_if_var_33, tj4));
                        }
                    }

                    // The service receives the SQL text, tableName and the database name; only the
                    // first table of the result is mapped.
                    using (DataSet ds = dbOprService.ExecuteDataSetTab(sb.ToString(), tableName, ETRIMP_Common.GlobalSystemParam.SeverBaseName))
                    {
                        if (ds != null)
                        {
                            return this.DataTableToList<T>(ds.Tables[0]);
                        }
                    }

                    // Reached only when the service returned a null DataSet, so the caller gets an
                    // empty list rather than null.
                    return this.DataTableToList<T>(dt);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the count conversion or the rebuilt statement, sets fyzs
                // to 0 and returns null, and the exception message is stored.
                ETRIMP_Common.GlobalSystemParam.ErrServersMessage = ex.Message;
                fyzs = 0;
                return null;
            }
        }
    }
}
