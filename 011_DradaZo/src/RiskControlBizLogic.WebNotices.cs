/*
 * Talks to an external web interface through interfaceClassLibrary and prepares ledger data in the
 * local database. Both interface methods send a JSON request that holds a method name and a token,
 * made by encrypting the serialized system parameters. They read a JSON reply in which code 0000
 * means success. QueryWebAllGlyh decrypts and collects taxpayer records keyed by ghs_id, while
 * NoticeWebQyChange sends only ghs_id values plus an action. CreateTzInfo queues delete and insert
 * statements for UserDefineExecute, and GetAreaCodeByNsrdj maps a tax number to an entry of the
 * global area code dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using Entities.YCSBEntities;
using ETRIMP_BusinessLogic;
using Newtonsoft.Json;
using Entities;
using ETRIMP_InterfaceClassLibraryLogic;

namespace DradaZo
{
    public partial class RiskControlBizLogic
    {
        #region 外部接口
        /// <summary>
        /// 获取管户室下所有纳税人基础信息
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> QueryWebAllGlyh()
        {
            // Every outcome is reported through this dictionary rather than by exceptions: the
            // error key holds a message and TABLE holds the records.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            try
            {
                Dictionary<string, GhsRecord> dicGhs = new Dictionary<string, GhsRecord>();
                Entities.YCSBEntities.RiskControlWebInterfaceEntity RCI = new Entities.YCSBEntities.RiskControlWebInterfaceEntity();
                RCI.ywlx = "ywlx";
                RCI.method = "getAllJbxxByGlyh";
                RCI.TABLE = new List<Entities.YCSBEntities.RiskInfoQuery>();
                WebInterfaceQyxxParam param = new Entities.YCSBEntities.WebInterfaceQyxxParam()
                {
                    cpcode = GlobalSystemParam.Cpcode,
                    nsrdjNo = SysInformation.SysInfo.Nsrdj_no,
                    shxyNo = SysInformation.SysInfo.Shxy_no,
                    tranSwcode = GlobalSystemParam.TheAreaCode
                };
                // The token is the parameter JSON encrypted with the interface key.
                RCI.token = CommonFunctions.EncodeCBCstr(JsonConvert.SerializeObject(param), GlobalSystemParam.SDWebInterfaceKey);
                // Order matters, because the second replace also doubles the slash added by the
                // first. For example, a\b/c becomes a\/b/c and then a\//b//c.
                RCI.token = RCI.token.Replace(@"\", @"\/");
                RCI.token = RCI.token.Replace(@"/", @"//");
                string strInput = JsonConvert.SerializeObject(RCI);
                string strOutput = this.interfaceClassLibrary.RiskControlWebInerfaceOperate(strInput);
                if (!string.IsNullOrEmpty(strOutput))
                {
                    Entities.SDWebInterfaceReturnEntity SDWebReturn = JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strOutput);
                    if (SDWebReturn != null)
                    {
                        // Only code 0000 counts as success; any other code passes msg back as the
                        // error.
                        if (SDWebReturn.code == "0000")
                        {
                            //解析获取的数据
                            Newtonsoft.Json.Linq.JObject jObject = Newtonsoft.Json.Linq.JObject.Parse(SDWebReturn.msg);
                            if (jObject != null)
                            {
                                //解析状态表
                                Newtonsoft.Json.Linq.JArray jArrayTASKPROGRESS = Newtonsoft.Json.Linq.JArray.Parse(jObject["TABLE"].ToString());
                                if (jArrayTASKPROGRESS.Count > 0)
                                {
                                    foreach (Newtonsoft.Json.Linq.JToken jArray in jArrayTASKPROGRESS)
                                    {
                                        GhsRecord g = new GhsRecord();
                                        // Upper-cased so that ids differing only in case collapse
                                        // onto one dictionary key.
                                        g.ghs_id = jArray["ghs_id"].ToString().ToUpper();
                                        // Dates are parsed only when non-blank; a blank value
                                        // leaves the field at its default.
                                        if (!string.IsNullOrEmpty(jArray["dw_ins_time"].ToString().Trim()))
                                        {
                                            g.dw_ins_time = Convert.ToDateTime(jArray["dw_ins_time"].ToString());
                                        }
                                        // Identity and address fields arrive DES-CBC encrypted
                                        // with the global key and are decrypted one by one; the
                                        // other fields are copied as text.
                                        g.nsrdj_no = CommonFunctions.DES_CBC_Decrypt(jArray["nsrdj_no"].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key).ToUpper();
                                        g.nsrmc = CommonFunctions.DES_CBC_Decrypt(jArray["nsrmc"].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        g.shxy_no = CommonFunctions.DES_CBC_Decrypt(jArray["shxy_no"].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        g.sf_cktmsbaqy = jArray["sf_cktmsbaqy"].ToString();
                                        g.sf_ckghqy = jArray["sf_ckghqy"].ToString();
                                        // Here the encrypted text is upper-cased before
                                        // decryption, whereas nsrdj_no is upper-cased after it.
                                        g.cpcode = CommonFunctions.DES_CBC_Decrypt(jArray["cpcode"].ToString().ToUpper(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        if (!string.IsNullOrEmpty(jArray["cktmsbarq"].ToString().Trim()))
                                        {
                                            g.cktmsbarq = Convert.ToDateTime(jArray["cktmsbarq"].ToString());
                                        }
                                        g.djzclxmc = jArray["djzclxmc"].ToString();
                                        g.nsrlbmc = jArray["nsrlbmc"].ToString();
                                        g.qylx_dm = jArray["qylx_dm"].ToString();
                                        g.qylx_mc = jArray["qylx_mc"].ToString();
                                        g.qyxz = jArray["qyxz"].ToString();
                                        g.nsrxydj = jArray["nsrxydj"].ToString();
                                        g.flgl_dm = jArray["flgl_dm"].ToString();
                                        g.nsrzt_dm = jArray["nsrzt_dm"].ToString();
                                        g.nsrzt_mc = jArray["nsrzt_mc"].ToString();
                                        g.zcdz = CommonFunctions.DES_CBC_Decrypt(jArray["zcdz"].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        g.scjydz = CommonFunctions.DES_CBC_Decrypt(jArray["scjydz"].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        g.jyfw = jArray["jyfw"].ToString();
                                        g.fddbrxm = CommonFunctions.DES_CBC_Decrypt(jArray["fddbrxm"].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        g.gbhy_dl_dm = jArray["gbhy_dl_dm"].ToString();
                                        g.gbhy_dl_mc = jArray["gbhy_dl_mc"].ToString();
                                        g.gbhy_zl_dm = jArray["gbhy_zl_dm"].ToString();
                                        g.gbhy_zl_mc = jArray["gbhy_zl_mc"].ToString();
                                        g.gbhy_dm = jArray["gbhy_dm"].ToString();
                                        g.gbhy_mc = jArray["gbhy_mc"].ToString();
                                        g.sj_dm = jArray["sj_dm"].ToString();
                                        g.sj_mc = jArray["sj_mc"].ToString();
                                        g.ds_dm = jArray["ds_dm"].ToString();
                                        g.ds_mc = jArray["ds_mc"].ToString();
                                        g.qx_dm = jArray["qx_dm"].ToString();
                                        g.qx_mc = jArray["qx_mc"].ToString();
                                        g.zdsswf_sl = jArray["zdsswf_sl"].ToString();
                                        g.qsgg_sl = jArray["qsgg_sl"].ToString();
                                        g.xzcfgs_sl = jArray["xzcfgs_sl"].ToString();
                                        g.sxqymd_sl = jArray["sxqymd_sl"].ToString();
                                        g.jyycml_sl = jArray["jyycml_sl"].ToString();
                                        g.fz_zf = jArray["fz_zf"].ToString();
                                        g.AddTime = jArray["AddTime"].ToString();

                                        // Every record starts with fxdj and ysfxdj set to 1.
                                        g.fxdj = "1";
                                        g.ysfxdj = "1";
                                        // When ghs_id repeats, the first record kept wins.
                                        if (!dicGhs.ContainsKey(g.ghs_id))
                                        {
                                            dicGhs.Add(g.ghs_id, g);
                                        }
                                    }
                                }
                                //返回状态表、时间戳、签名信息
                                dic["TASKPROGRESS"] = jObject["TASKPROGRESS"].ToString();
                                dic["TIMESTAMP"] = jObject["TIMESTAMP"].ToString();
                                dic["NONCE"] = jObject["NONCE"].ToString();
                                dic["SIGNATURE"] = jObject["SIGNATURE"].ToString();
                            }
                            else
                            {
                                dic["error"] = "数据查询失败！";
                            }
                        }
                        else
                        {
                            dic["error"] = SDWebReturn.msg;
                        }
                    }
                }
                else
                {
                    dic["error"] = "数据查询失败！";
                }
                // Set after all the branches, so TABLE is present, possibly empty, whenever no
                // exception occurred. A null deserialized reply leaves no error key.
                dic["TABLE"] = dicGhs;
            }
            catch (Exception ex)
            {
                // Any failure, including a bad decrypt or date, is logged and replaced by a
                // generic message, and TABLE is then absent.
                CommonFunctions.WriteExceptionLog(ex, "获取管户室下所有纳税人基础信息错误");
                dic["error"] = "数据查询失败！";
            }
            return dic;
        }

        /// <summary>
        /// 通知上游局纳税人变更信息
        /// </summary>
        /// <param name="qyxxList"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public Dictionary<string, object> NoticeWebQyChange(List<GhsRecord> qyxxList, CommonEnum.GhsOperateFlag flag)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            try
            {
                Entities.YCSBEntities.RiskControlWebInterfaceEntity RCI = new Entities.YCSBEntities.RiskControlWebInterfaceEntity();
                RCI.ywlx = "ywlx";
                RCI.method = "pushJbxxByNsrdjNo";
                RCI.TABLE = new List<Entities.YCSBEntities.RiskInfoQuery>();
                // action carries the enum member name of flag.
                WebInterfaceQyxxParam param = new Entities.YCSBEntities.WebInterfaceQyxxParam()
                {
                    cpcode = GlobalSystemParam.Cpcode,
                    nsrdjNo = SysInformation.SysInfo.Nsrdj_no,
                    shxyNo = SysInformation.SysInfo.Shxy_no,
                    tranSwcode = GlobalSystemParam.TheAreaCode,
                    action = flag.ToString()
                };
                RCI.token = CommonFunctions.EncodeCBCstr(JsonConvert.SerializeObject(param), GlobalSystemParam.SDWebInterfaceKey);
                RCI.token = RCI.token.Replace(@"\", @"\/");
                RCI.token = RCI.token.Replace(@"/", @"//");
                // Only the ghs_id of each record is sent; a null list throws and ends in the
                // catch.
                qyxxList.ForEach(x =>
                {
                    RiskInfoQuery RiQuery = new RiskInfoQuery();
                    RiQuery.ghs_id = x.ghs_id;
                    RCI.TABLE.Add(RiQuery);
                });
                string strInput = JsonConvert.SerializeObject(RCI);
                string strOutput = this.interfaceClassLibrary.RiskControlWebInerfaceOperate(strInput);
                if (!string.IsNullOrEmpty(strOutput))
                {
                    Entities.SDWebInterfaceReturnEntity SDWebReturn = JsonConvert.DeserializeObject<Entities.SDWebInterfaceReturnEntity>(strOutput);
                    // A null reply object also lands in the else branch, where reading msg throws
                    // and the catch records the generic error.
                    if (SDWebReturn != null && SDWebReturn.code == "0000")
                    {
                        dic["msg"] = SDWebReturn.msg;
                    }
                    else
                    {
                        dic["error"] = SDWebReturn.msg;
                    }
                }
                else
                {
                    dic["error"] = "数据查询失败！";
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "通知上游局纳税人变更信息错误");
                dic["error"] = "数据查询失败！";
            }
            return dic;
        }
        #endregion

        #region 生成台账数据
        /// <summary>
        /// 生成台账数据
        /// </summary>
        /// <returns></returns>
        public bool CreateTzInfo()
        {
            try
            {
                List<string> SqlStatements = new List<string>();
                // Deletes are queued first, one per ghs_id found, so they come before the inserts
                // added below.
                List<GhsTzRecord> listGhsTz = QueryData<GhsTzRecord>(CommonSqls.GetGhsTZFromFp).ToList();
                listGhsTz.ForEach(x =>
                {
                    // DelGhsTZ receives the ghs_id as {0} and an empty string as {1}.
                    SqlStatements.Add(string.Format(CommonSqls.DelGhsTZ, x.Ghs_id, ""));
                });
                string CombinedSql = "";
                DateTime dtNow = DateTime.Now;
                List<string> listRq = new List<string>();
                // Six dates, one to six months back from today. AddMonths clamps the day, so
                // moving from the 31st into a 30-day month gives the 30th.
                listRq.Add(dtNow.AddMonths(-1).ToString("yyyy-MM-dd"));
                listRq.Add(dtNow.AddMonths(-2).ToString("yyyy-MM-dd"));
                listRq.Add(dtNow.AddMonths(-3).ToString("yyyy-MM-dd"));
                listRq.Add(dtNow.AddMonths(-4).ToString("yyyy-MM-dd"));
                listRq.Add(dtNow.AddMonths(-5).ToString("yyyy-MM-dd"));
                listRq.Add(dtNow.AddMonths(-6).ToString("yyyy-MM-dd"));
                listRq.ForEach(x =>
                {
                    // Yields a quoted comma list of the form 'date','date'. Its trailing comma is
                    // trimmed before the list is appended straight onto GetGhsCpxxTZSql.
                    CombinedSql += "'" + x + "',";
                });
                string sql = CommonSqls.GetGhsCpxxTZSql;
                List<GhsCpxxTzRecord> listGhsCpxxTz = QueryData<GhsCpxxTzRecord>(sql + CombinedSql.TrimEnd(',')).ToList();
                listGhsCpxxTz.ForEach(y =>
                {
                    // Each record becomes one insert built from the query row and the current
                    // system information, filling placeholders {0} to {8} in order.
                    SqlStatements.Add(string.Format(CommonSqls.InsertAndCheckGhsCpxxTZ, y.Ghs_id, y.Jkrq, SysInformation.SysInfo.Swjg_dm, SysInformation.SysInfo.Swjg_mc, SysInformation.SysInfo.Xxwh_rybm, SysInformation.SysInfo.Xxwh_rymc, y.Btncss, y.Kzdm, y.Enable));
                });
                // Returns whatever UserDefineExecute reports; any exception during the queries is
                // logged and turned into false.
                return UserDefineExecute(SqlStatements);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "生成台账数据错误");
                return false;
            }
        }

        /// <summary>
        /// 按国税税号获取税务所代码
        /// </summary>
        /// <param name="nsrdj"></param>
        /// <returns></returns>
        public ColumnTemp GetAreaCodeByNsrdj(string nsrdj)
        {
            try
            {
                ColumnTemp col = new ColumnTemp();
                // An 18-character number loses its first two characters; other lengths are used as
                // given.
                if (nsrdj.Length == 18)
                {
                    nsrdj = nsrdj.Substring(2);
                }
                // The first try uses 13 plus the first four characters, padded with zeros to 11,
                // so 1234567 gives 13123400000.
                string new_code = "13" + nsrdj.Substring(0, 4);
                new_code = new_code.PadRight(11, '0');
                if (ETRIMP_Common.GlobalSystemParam.AreaCodeDictionary.ContainsKey(new_code))
                {
                    col.ColumnCode = new_code;
                    col.ColumnName = ETRIMP_Common.GlobalSystemParam.AreaCodeDictionary[new_code];
                    return col;
                }
                // The fallback uses two characters, so 12345 gives 13120000000; if neither key is
                // in the dictionary, the result is null.
                new_code = "13" + nsrdj.Substring(0, 2);
                new_code = new_code.PadRight(11, '0');
                if (ETRIMP_Common.GlobalSystemParam.AreaCodeDictionary.ContainsKey(new_code))
                {
                    col.ColumnCode = new_code;
                    col.ColumnName = ETRIMP_Common.GlobalSystemParam.AreaCodeDictionary[new_code];
                    return col;
                }
                return null;
            }
            catch (Exception e)
            {
                // Fewer than four characters make the first Substring throw. That case and a null
                // nsrdj end here and return null.
                CommonFunctions.WriteExceptionLog(e, "按国税税号获取税务所代码");
                return null;
            }
        }
        #endregion
    }
}
