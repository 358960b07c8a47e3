/*
 * Asks the platform service whether a declaration for a period has been accepted, and builds the
 * SQL text that updates or inserts ycsblshInfo records. IsSbDataAccept sends BLLSVR_CommonQuery
 * requests through _platformProcessing and reads the sldbz status of the returned records. It
 * reports any failure through AICrashReport instead of throwing. Update_ycsblshInfoByID and
 * Insert_ycsb_ZSSB_Query only assemble statements from string pieces passed to SQLActionHandle,
 * with text values escaped by SQLSpecialCharHandle. Running those statements is left to the
 * caller; GetYcsbYSOnlineSql in the same class uses the update variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entities.YCSBEntities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_BusinessLogic;
using System.Data;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using static ETRIMP_Common.CommonEnum;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class DeclarationProgressBizLogic
    {
        /// <summary>
        /// Returns true only when the first query returns at least one record with sldbz "1". Every
        /// other path returns false, including a missing ret_data key and any exception. pc is sent
        /// as the queryer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSbDataAccept(string ydID, string sbym, string pc = "")
        {
            try
            {
                bool bll = false;
                //申报数据表
                WebCommQueryEntity item = new WebCommQueryEntity()
                {
                    ydID = ydID,
                    query_code = ((int)YCSBQueryType.ZSSB_QUERY_YCSBLSHINFO).ToString(),
                    ssskq = sbym,
                    xh="",
                    queryer =pc
                };

                // The first request asks for the period's records using the YCSBLSHINFO query code
                // and an empty xh.
                Dictionary<string, object> hz = _platformProcessing.XtaiInstantMessaging("BLLSVR_CommonQuery", item);

                // The city and non-city branches below carry out the same steps.
                if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.DECLARE_CITY)
                {
                    if (hz.ContainsKey(RetJsonPathKey.ret_data))
                    {
                        // If ret_data deserializes to null, the Where call throws and the catch
                        // returns false.
                        List<WebCommQueryRetEntity> result = JsonConvert.DeserializeObject<List<WebCommQueryRetEntity>>(hz[RetJsonPathKey.ret_data].ToString());
                        var accepted = result.Where(x => x.sldbz == "1");
                        if (accepted.Count() > 0)
                        {
                            bll = true;
                            return bll;
                        }

                        // When no record is accepted, a record with sldbz -1 triggers a second
                        // query for only the newest rejected record. When that query returns rows,
                        // AddWebCommQueryEntityProp adds the 系统处理失败_重新申报 code to that request.
                        var rejected = result.Where(x => x.sldbz == "-1");
                        //如果不存在已接收的，则取最新一条不通过的数据
                        if (rejected.Count() > 0)
                        {
                            WebCommQueryEntity item1 = new WebCommQueryEntity()
                            {
                                ydID = ydID,
                                ssskq = sbym
                            };
                            item1.p_GetNew="True";
                            item1.sldbz = "-1";
                            // dqid comes from the AI settings only when IsAIStart is on; otherwise
                            // it is sent empty.
                            if (GlobalSystemParam.IsAIStart) { item1.dqid = GlobalSystemParam.XTTSAISettings.ydwhid; } else { item1.dqid = ""; }
                            Dictionary<string, object> sbxq = _platformProcessing.XtaiInstantMessaging("BLLSVR_CommonQuery", item1);
                            if (sbxq.ContainsKey(RetJsonPathKey.ret_data))
                            {
                                List<WebCommQueryRetEntity> reject = JsonConvert.DeserializeObject<List<WebCommQueryRetEntity>>(sbxq[RetJsonPathKey.ret_data].ToString());
                                if (reject.Count > 0)
                                {
                                    AddWebCommQueryEntityProp(item1, ((int)SelnoLixAIMsgCode.系统处理失败_重新申报).ToString());
                                    // item is a local, so this reassignment does not change what
                                    // the method returns.
                                    item = item1;
                                }
                             
                            }

                        }
                        else
                        {
                            // When there is neither an accepted nor a rejected record, the first
                            // request gets the 系统处理中_重新申报 code, and the result stays false.
                            AddWebCommQueryEntityProp(item, ((int)SelnoLixAIMsgCode.系统处理中_重新申报).ToString());
                            if (GlobalSystemParam.IsAIStart) item.dqid = GlobalSystemParam.XTTSAISettings.ydwhid;
                        }
                        return bll;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (hz.ContainsKey(RetJsonPathKey.ret_data))
                    {
                        List<WebCommQueryRetEntity> result = JsonConvert.DeserializeObject<List<WebCommQueryRetEntity>>(hz[RetJsonPathKey.ret_data].ToString());
                        var accepted = result.Where(x => x.sldbz == "1");
                        if (accepted.Count() > 0)
                        {
                            bll = true;
                            return bll;
                        }

                        var rejected = result.Where(x => x.sldbz == "-1");
                        //如果不存在已接收的，则取最新一条不通过的数据
                        if (rejected.Count() > 0)
                        {
                            WebCommQueryEntity item1 = new WebCommQueryEntity()
                            {
                                ydID = ydID,
                                ssskq = sbym
                            };
                            item1.p_GetNew = "True";
                            item1.sldbz = "-1";
                            if (GlobalSystemParam.IsAIStart) { item1.dqid = GlobalSystemParam.XTTSAISettings.ydwhid; } else { item1.dqid = ""; }
                            Dictionary<string, object> sbxq = _platformProcessing.XtaiInstantMessaging("BLLSVR_CommonQuery", item1);
                            if (sbxq.ContainsKey(RetJsonPathKey.ret_data))
                            {
                                List<WebCommQueryRetEntity> reject = JsonConvert.DeserializeObject<List<WebCommQueryRetEntity>>(sbxq[RetJsonPathKey.ret_data].ToString());
                                if (reject.Count > 0)
                                {
                                    AddWebCommQueryEntityProp(item1, ((int)SelnoLixAIMsgCode.系统处理失败_重新申报).ToString());
                                    item = item1;  
                                }
                            }


                        }
                        else
                        {
                            AddWebCommQueryEntityProp(item, ((int)SelnoLixAIMsgCode.系统处理中_重新申报).ToString());
                            if (GlobalSystemParam.IsAIStart) item.dqid = GlobalSystemParam.XTTSAISettings.ydwhid;
                        }
                        return bll;
                    }
                    else
                    {
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure, from the platform call or from deserialization, is reported with
                // the belvovo_政务平台响应异常 code and returned as false.
                _platformProcessing.AICrashReport(ex, SelnoLixAIMsgCode.belvovo_政务平台响应异常.ToString());
                return false;
            }
        }


        /// <summary>
        /// Builds, without running, an update of ycsblshInfo whose leading part comes from
        /// SQLFieldValueFilter(info.SBZT). The type selects which set of modifier and log columns
        /// is written. The where clause matches either the ycsblsh_ID argument or info.YCSBLSH_ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Update_ycsblshInfoByID(YcsblshInfo info,OnlineUpdateType type,string ycsblsh_ID="")
        {
            string sql;
            if (type == OnlineUpdateType.UPDATE_ZJ)
            {
                // UPDATE_ZJ also stamps CJR_ZJ_TIME with the database's sysdate, so the time comes
                // from the database server and not from this machine.
                string[] v = new string[] { SQLFieldValueFilter(info.SBZT), ",CJR_ZJ_TIME=sysdate,XGR_ZJ='", SQLSpecialCharHandle(info.XGR_ZJ), "',XGR_ZJ_NSRSBH='", SQLSpecialCharHandle(info.XGR_ZJ_NSRSBH), "',RECORD_ZJ_LOG='", SQLSpecialCharHandle(info.RECORD_ZJ_LOG), "' where YCSBLSH_ID='", SQLSpecialCharHandle(ycsblsh_ID), "' or YCSBLSH_ID = '", SQLSpecialCharHandle(info.YCSBLSH_ID), "'" };
                sql = SQLActionHandle(v);
            }
            else if (type == OnlineUpdateType.UPDATE_CIR_CODE)
            {
                // UPDATE_CIR_CODE writes the CIR_CODE counterparts of the same columns.
                string[] v = new string[] { SQLFieldValueFilter(info.SBZT), ",CJR_CIR_CODE_TIME=sysdate,XGR_CIR_CODE='", SQLSpecialCharHandle(info.XGR_CIR_CODE), "',XGR_CIR_CODE_NSRSBH='", SQLSpecialCharHandle(info.XGR_CIR_CODE_NSRSBH), "',RECORD_CIR_CODE_LOG='", SQLSpecialCharHandle(info.RECORD_CIR_CODE_LOG), "' where YCSBLSH_ID='", SQLSpecialCharHandle(ycsblsh_ID), "' or YCSBLSH_ID = '", SQLSpecialCharHandle(info.YCSBLSH_ID), "'" };
                sql = SQLActionHandle(v);
            }
            else
            {
                // Every other type, including the BySBPCH value used by GetYcsbYSOnlineSql, writes
                // the plain XGR, XGR_NSRSBH and RECORD_LOG columns and sets no timestamp.
                string[] v = new string[] { SQLFieldValueFilter(info.SBZT), ",XGR='", SQLSpecialCharHandle(info.XGR), "',XGR_NSRSBH='", SQLSpecialCharHandle(info.XGR_NSRSBH), "',RECORD_LOG='", SQLSpecialCharHandle(info.RECORD_LOG), "' where YCSBLSH_ID='", SQLSpecialCharHandle(ycsblsh_ID), "' or YCSBLSH_ID = '", SQLSpecialCharHandle(info.YCSBLSH_ID), "'" };
                sql = SQLActionHandle(v);
            }
            return sql;
        }

        /// <summary>
        /// Builds an insert of one ycsblshInfo row in two parts, the column list and the values
        /// list. The values are positional, so a column added to or moved in the first array needs
        /// a matching entry at the same place in the second.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Insert_ycsb_ZSSB_Query(YcsblshInfo info)
        {
            string sql = "";

            string[] v = new string[] {
                "insert into ycsblshInfo(",
                "returnid,",
                "pageid,",
                "asyncSync",
                ",ycsblsh_id",
                ",zsswjgzzjg_id",
                ",gjbzhydm",
                ",sbzrzz_id",
                ",zspgzzjgzzjg_id",
                ",nsrsbh",
                ",lrr",
                ",sbsj",
                ",zqr_mc",
                ",jzr_dh",
                ",zqr_sfzjzl",
                ",zqr_sfzjhm",
                ",sbrq",
                ",cjr_id",
                ",cjsj",
                ",cjr_mc",
                ",xgr_id",
                ",xgsj",
                ",xgr_mc",
                ",sbzt",
                ",sec_id",
                ",sspsswjg_dm",
                ",zspsswjg_dm",
                ",ssszjg_dm",
                ",sskjqsrq",
                ",sskjjzrq",
                ",zxbz)values("
            };
            // The column part ends with values(, so the value part can be appended straight after
            // it.
            sql = SQLActionHandle(v);

            // returnid is always 0, pageid is a fixed literal and asyncSync is null. sbsj, sbrq,
            // cjsj and xgsj all take sysdate, so the info object supplies no value for those four
            // columns.
            string[] v2 = new string[] {
                "0",
                ",",
                "'",
                "Not_DJXX_QUREY_YCSBLSHINFO'",
                ",",
                "null",
                ",",
                "'",
                SQLSpecialCharHandle(info.YCSBLSH_ID),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.ZSSWJGZZJG_ID),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.GJBZHYDM),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.SBZRZZ_ID),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.ZSPGZZJGZZJG_ID),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.NSRSBH),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.LRR),
                "'",
                ",",
                "sysdate",
                ",",
                "'",
                SQLSpecialCharHandle(info.ZQR_MC),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.JZR_DH),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.ZQR_SFZJZL),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.ZQR_SFZJHM),
                "'",
                ",",
                "sysdate",
                ",",
                "'",
                SQLSpecialCharHandle(info.CJR_ID),
                "'",
                ",",
                "sysdate",
                ",",
                "'",
                SQLSpecialCharHandle(info.CJR_MC),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.XGR_ID),
                "'",
                ",",
                "sysdate",
                ",",
                "'",
                SQLSpecialCharHandle(info.XGR_MC),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.SBZT),
                "'",
                ",",
                "'",

                 SQLSpecialCharHandle(info.SEC_ID),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.SSPSSWJG_DM),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.ZSPSSWJG_DM),
                "'",
                ",",
                "'",
                SQLSpecialCharHandle(info.SSSZJG_DM),
                "'",
                ",",
                "to_date('",
                SQLSpecialCharHandle(info.SSKJQSRQ),
                "','yyyy-MM-dd')",
                ",",
                "to_date('",
                SQLSpecialCharHandle(info.SSKJJZRQ),
                "','yyyy-MM-dd')",
                ",",
                "'",
                SQLSpecialCharHandle(info.ZXBZ),
                "')"

            };
            // The two period dates go through to_date with the format yyyy-MM-dd, so SSKJQSRQ and
            // SSKJJZRQ must hold text in that form for the conversion to succeed. The last piece
            // closes both the zxbz literal and the values list.
            sql += SQLActionHandle(v2);

            return sql;
        }
    }




}
