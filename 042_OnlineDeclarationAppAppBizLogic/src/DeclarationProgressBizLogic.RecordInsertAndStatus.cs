/*
 * Builds SQL text for declaration-progress records and queries the e-tax platform for
 * pre-declaration lists and declaration results. SQL fragments come from the resource string
 * table, and caller values are spliced in after EscapeSqlValue doubles their single quotes.
 * GetYsbList and UpdateYcsblshStatus each create a fresh platform client through
 * CreateEtaxInterface and map a business-type string to an ETaxYwlx value before calling the
 * platform. GetYsbList collects its statements through a ProgressState. UpdateYcsblshStatus writes
 * its record back through Update_ycsblshInfoByID. On an exception, both log it and return null.
 */
using Entities.YCSBEntities;
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;
using System;
using System.Collections.Generic;
using CommonFunctions = ETRIMP_Common.CommonFunctions;
using EvmeBex;
using DDIT.OnlineDeclare;
using DDIT.OnlineDeclare.Entities.ETAX;
using ElraDor.CEF;

namespace OnlineDeclarationAppAppBizLogic
{
    /// <summary>
    /// 网上申报-申报进度
    /// </summary>
    public partial class DeclarationProgressBizLogic
    {
        /// <summary>
        /// 根据经办人申报查询申报流水号信息
        /// </summary>
        /// <param name="Condition"></param>
        /// <returns></returns>
        public IList<YcsblshInfo> GetYcsblshInfoOnConditionGroupby(string Condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby)
        {
            // Condition and groupby are passed through without escaping, so the caller must supply
            // finished SQL fragments; recordOut is whatever QueryAndPagingGroupBy sets.
            return new DataOperate().QueryAndPagingGroupBy<YcsblshInfo>(StringResources.StringTable.GetString(93002), Condition, groupby, orderby, pageSize, currentIndex, out recordOut);
        }

        /// <summary>
        /// 【内外网共用】保存压缩包签名时，生成插入申报信息的SQL
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="ycsblsh_ID"></param>
        /// <param name="ywlx"></param>
        /// <param name="ysb_ID"></param>
        /// <returns></returns>
        public string Insert_ycsbfk_ZSSB(string guid, string ycsblsh_ID, string ywlx, string ysb_ID)
        {
            string returnValue;
            string newId = Guid.NewGuid().ToString(StringResources.StringTable.GetString(4684));
            string sql = StringResources.StringTable.GetString(92412);
            // The result is three statements joined into one string, each closed by fragment
            // 10730; nothing is executed here. newId goes in unescaped because Guid.ToString
            // output contains no single quotes.
            sql += newId;
            sql += StringResources.StringTable.GetString(2310) + EscapeSqlValue(guid);
            sql += StringResources.StringTable.GetString(92632) + EscapeSqlValue(ywlx);
            sql += StringResources.StringTable.GetString(92666) + EscapeSqlValue(ycsblsh_ID);
            sql += StringResources.StringTable.GetString(10730);

            // The second statement is keyed by ysb_ID and ycsblsh_ID.
            sql += StringResources.StringTable.GetString(92836) + EscapeSqlValue(ysb_ID);
            sql += StringResources.StringTable.GetString(91630) + EscapeSqlValue(ycsblsh_ID);
            sql += StringResources.StringTable.GetString(10730);

            // The third statement ties ysb_ID to newId, the same id created for the first
            // statement.
            sql += StringResources.StringTable.GetString(92928) + EscapeSqlValue(ysb_ID);
            sql += StringResources.StringTable.GetString(91630) + newId;
            sql += StringResources.StringTable.GetString(10730);

            returnValue = sql;

            return returnValue;
        }

        /// <summary>
        /// 材料提交
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <param name="ywlx"></param>
        /// <param name="shzt">0-待审核；2-审核通过；3-审核不通过；5-补正中；6-补正完成</param>
        /// <param name="filesname"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public string Insert_ycsb_YSB_Query(string GUID, string sb_ym, string sb_pc, string ywlx, string shzt, string filesname, string uid, string addTime, string shyy, string tabName = "", string tabType = "", string id = "")
        {
            string returnValue = null;

            // Builds a single statement whose values follow a fixed order, separated by fragment
            // 2310: a fresh GUID, then GUID through shyy, then tabName, tabType and id after
            // fragment 92400. The optional values default to empty strings, so every slot is
            // always present. A null argument also leaves an empty slot, because EscapeSqlValue
            // returns null and C# concatenation treats null as "".
            returnValue = StringResources.StringTable.GetString(93034) +
                StringResources.StringTable.GetString(92380) + Guid.NewGuid().ToString(StringResources.StringTable.GetString(4684)) +
                StringResources.StringTable.GetString(2310) + EscapeSqlValue(GUID) +
                StringResources.StringTable.GetString(2310) + EscapeSqlValue(sb_ym) +
                StringResources.StringTable.GetString(2310) + EscapeSqlValue(sb_pc) +
                StringResources.StringTable.GetString(2310) + EscapeSqlValue(ywlx) +
                StringResources.StringTable.GetString(2310) + EscapeSqlValue(shzt) +
                StringResources.StringTable.GetString(2310) + EscapeSqlValue(filesname) +
                StringResources.StringTable.GetString(2310) + EscapeSqlValue(uid) +
                StringResources.StringTable.GetString(2310) + EscapeSqlValue(addTime) +
                StringResources.StringTable.GetString(2310) + EscapeSqlValue(shyy) +
                StringResources.StringTable.GetString(92400) + EscapeSqlValue(tabName) +
                StringResources.StringTable.GetString(2310) + EscapeSqlValue(tabType) +
                StringResources.StringTable.GetString(2310) + EscapeSqlValue(id) +
                StringResources.StringTable.GetString(2320);
            return returnValue;

        }

        /// <summary>
        /// 创建税务接口对象
        /// </summary>
        /// <returns></returns>
        private ETaxPlatformInterface CreateEtaxInterface()
        {
            // The company data comes from the current system info, with DJZCLX cleared before it
            // is handed to the client.
            CompanyInfo companyInfo = new CompanyInfo();
            companyInfo.SetCompanyinfoBySysInfo(SysInformation.SysInfo);
            companyInfo.DJZCLX = "";

            // A new client is built on every call. The boolean is true only when the current
            // version type is AppDeclare, and the callback forwards each login request to
            // CEFManger.Instance.Login.
            ETaxPlatformInterface client = new ETaxPlatformInterface(interfaceClassLibrary.WebReportInterfaceAddress, companyInfo, GlobalSystemParam.TheAreaCode, GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.AppDeclare, "", (loginType) =>
            {
                return ElraDor.CEF.CEFManger.Instance.Login(loginType);
            });

            return client;
        }

        /// <summary>
        /// 获取预申报表单列表
        /// </summary>
        /// <param name="ysblsh">申报流水号</param>
        /// <param name="tabNames">表单名称</param>
        /// <param name="ywlxType">业务类型</param>
        /// <param name="resultMsg">返回的结果信息</param>
        /// <returns></returns>
        private List<string> GetYsbList(string ysblsh, Dictionary<string, string> tabNames, string ywlxType, out string resultMsg)
        {
            // The context carries tabNames and this instance so that BuildRecord can reach them
            // through state.Parent.
            ClosureContext context = new ClosureContext();
            context.TabNames = tabNames;
            context.Owner = this;
            resultMsg = string.Empty;
            try
            {
                ProgressState state = new ProgressState();
                state.Parent = context;
                state.SqlStatements = new List<string>();
                ETaxPlatformInterface client = CreateEtaxInterface();
                ETaxYwlx ywlx = ETaxYwlx.Main;
                // The defaults are reset to empty, so any default a branch below does not set
                // stays "".
                state.ReportFlagDefault = string.Empty;
                state.TabNameDefault = string.Empty;
                state.YwlxDefault = string.Empty;

                // There are three cases. Resource 88652 selects Main, with the report flag and
                // table name depending on AppDeclare. Resource 88676 selects AfterApprovalApply.
                // Any other value selects SuppleTaxInvoice with an empty report flag.
                if (StringResources.StringTable.GetString(88652).Equals(ywlxType))
                {
                    ywlx = ETaxYwlx.Main;
                    state.YwlxDefault = StringResources.StringTable.GetString(84598);
                    if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.AppDeclare)
                    {
                        state.ReportFlagDefault = StringResources.StringTable.GetString(93258);
                        state.TabNameDefault = StringResources.StringTable.GetString(93268);
                    }
                    else
                    {
                        state.ReportFlagDefault = StringResources.StringTable.GetString(93278);
                        state.TabNameDefault = StringResources.StringTable.GetString(88666);
                    }
                }
                else if (StringResources.StringTable.GetString(88676).Equals(ywlxType))
                {
                    ywlx = ETaxYwlx.AfterApprovalApply;
                    state.ReportFlagDefault = StringResources.StringTable.GetString(93288);
                    state.TabNameDefault = StringResources.StringTable.GetString(88692);
                    state.YwlxDefault = StringResources.StringTable.GetString(93298);
                }
                else
                {
                    ywlx = ETaxYwlx.SuppleTaxInvoice;
                    state.ReportFlagDefault = "";
                    state.TabNameDefault = StringResources.StringTable.GetString(88702);
                    state.YwlxDefault = StringResources.StringTable.GetString(93316);
                }

                ETaxYsbListResultEntity response = client.YSB_LIST(ysblsh, ywlx);
                // Success is the literal text "200" in CODE. On any other code the method returns
                // the still-empty statement list together with a resultMsg. A null return
                // therefore signals an exception, while an empty list with a message signals a
                // platform error.
                if (200.ToString().Equals(response.CODE))
                {
                    List<ETaxYsbResultEntity> ysbList = response.ysbList;
                    Action<ETaxYsbResultEntity> action;
                    action = state.BuildRecord;

                    // BuildRecord runs once per entry, in list order, appending to
                    // state.SqlStatements. If ysbList is null, ForEach throws, and the catch below
                    // logs the exception and returns null.
                    ysbList.ForEach(action);
                }
                else
                {
                    resultMsg = CommonFunctions.GetEtaMsg(response.CODE, response.MSG);
                }
                return state.SqlStatements;
            }
            catch (Exception ex)
            {
                // resultMsg stays empty on this path, so callers see null with no message.
                CommonFunctions.WriteExceptionLog(ex);
                return null;
            }
        }

        /// <summary>
        /// 获取申报结果并更新申报流水号状态
        /// </summary>
        /// <param name="ycsbObj">YCSBLSH表记录</param>
        /// <param name="resultMsg">返回的结果信息</param>
        /// <returns></returns>
        private string UpdateYcsblshStatus(YcsblshInfo ycsbObj, out string resultMsg)
        {
            resultMsg = string.Empty;
            try
            {
                string returnValue = string.Empty;
                ETaxPlatformInterface client = CreateEtaxInterface();
                // A YWLX that matches none of the three checks below keeps the Main value.
                ETaxYwlx ywlx = ETaxYwlx.Main;

                ETaxSbResultEntity result;

                if (StringResources.StringTable.GetString(84598).Equals(ycsbObj.YWLX))
                {
                    ywlx = ETaxYwlx.Main;
                }
                else if (StringResources.StringTable.GetString(93316).Equals(ycsbObj.YWLX))
                {
                    ywlx = ETaxYwlx.SuppleTaxInvoice;
                }
                else if (ycsbObj.YWLX == ETRIMP_Common.CommonEnum.YcsbYwlxEnum.AfterApprovalApply.ToString())
                {
                    ywlx = ETaxYwlx.AfterApprovalApply;
                }

                // The request is derived from the stored record by GenerateETaxYsbResultEntity.
                result = client.YSB_RESULT(GenerateETaxYsbResultEntity(ycsbObj), ywlx);
                if ("200".Equals(result.CODE))
                {
                    // SBZT, the result description and date are always taken over; the message
                    // is taken over too, except while the review is still pending and carries no
                    // result message.
                    if (!((string.IsNullOrEmpty(result.SBRESULTMSG) || result.SBRESULTMSG == StringResources.StringTable.GetString(3920))
                        && result.SBZT == YcsbSHStatusEnum.审核中.ToString()))
                    {
                        ycsbObj.SBRESULTMSG = result.SBRESULTMSG;
                    }
                    ycsbObj.SBZT = result.SBZT;
                    ycsbObj.JGSbresult = result.SBJGMS;
                    ycsbObj.SBRQ = result.SBRQ;
                }
                else if (StringResources.StringTable.GetString(93328).Equals(result.CODE))
                {
                    resultMsg = CommonFunctions.GetEtaMsg(result.CODE, result.MSG);
                }
                else
                {
                    // Any other code marks the record as 审核不通过 and copies the platform message
                    // into both resultMsg and JGSbresult.
                    resultMsg = result.MSG;
                    ycsbObj.SBZT = YcsbSHStatusEnum.审核不通过.ToString();
                    ycsbObj.JGSbresult = result.MSG;
                }

                // The record is written back on all three paths, using UpdateAll and the record's
                // own ID, and the result of that call is returned.
                returnValue = Update_ycsblshInfoByID(ycsbObj, ETRIMP_Common.CommonEnum.OnlineUpdateType.UpdateAll, ycsbObj.ID);
                return returnValue;
            }
            catch (Exception ex)
            {
                // A null return means an exception was logged; resultMsg is left empty.
                CommonFunctions.WriteExceptionLog(ex);
                return null;
            }

        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so a value cannot close the surrounding SQL literal, for
            // example "O'Brien" becomes "O''Brien". Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }

}
