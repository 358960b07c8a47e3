/*
 * Sends supplier records to a remote risk service and turns the JSON it returns into GhsRecord
 * objects, and separately fetches the current account's check records. Both public methods build a
 * token the same way: they JSON-serialize a WebInterfaceQyxxParam, encrypt it with EncodeCBCstr
 * and SDWebInterfaceKey, and apply two fixed string substitutions. They then send a JSON request
 * through interfaceClassLibrary.RiskControlWebInerfaceOperate. Results come back in a
 * Dictionary<string, object>, with error text under the DecryptString(28666) key or the payload
 * under a success key. QueryWebRiskQyInfo also wraps its request in a second encryption layer,
 * decrypts DES-CBC fields of each row and normalises the risk level through MapRiskLevel.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Entities;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common;
using static ETRIMP_Common.SysInformation;
using Entities.WM.RiskControlEntities;
using Entities.YCSBEntities;
using CryptoUtilities;

namespace DradaZo
{
    /// <summary>
    /// 风险相关
    /// </summary>
    public partial class RiskControlBizLogic
    {
        /// <summary>
        /// Web端调用省局查询风险信息
        /// </summary>
        /// <param name="qyxxList"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public Dictionary<string, object> QueryWebRiskQyInfo(List<GhsRecord> qyxxList, ETRIMP_Common.CommonEnum.GhsType type)
        {
            // The requested GhsType is carried in a KindHolder and handed to the importer as its
            // KindContext before any records are passed to it.
            KindHolder kindHolder = new KindHolder();
            kindHolder.GhsKind = type;
            Dictionary<string, object> re = new Dictionary<string, object>();

            try
            {
                RiskInfoImporter importer = new RiskInfoImporter();
                importer.KindContext = kindHolder;
                // Collects the parsed records keyed by a row field; it is what the caller receives
                // on success, and it stays empty when the service returns no rows.
                Dictionary<string, GhsRecord> nsrXxDic = new Dictionary<string, GhsRecord>();
                #region 网上请求
                // ywlx and method come from fixed DecryptString values, and the outer wrapper
                // below repeats the same pair, so they travel both inside the encrypted param and
                // in plain form.
                importer.WebEntity = new RiskControlWebInterfaceEntity();
                importer.WebEntity.ywlx = CryptoHelpers.DecryptString(121568);
                importer.WebEntity.method = CryptoHelpers.DecryptString(121656);
                importer.WebEntity.TABLE = new List<RiskInfoQuery>();
                // The token identifies the current taxpayer from SysInfo (cpcode, nsrdj and shxy
                // numbers) together with the Swcode_FXFK code.
                WebInterfaceQyxxParam qyxxParam = new WebInterfaceQyxxParam
                {
                    cpcode = SysInfo.Cpcode,
                    nsrdjNo = SysInfo.Nsrdj_no,
                    shxyNo = SysInfo.Shxy_no,
                    tranSwcode = GlobalSystemParam.Swcode_FXFK
                };
                // The token is encrypted here, and then, as part of WebEntity, encrypted a second
                // time when param is built, so the service receives it doubly wrapped.
                importer.WebEntity.token = CommonFunctions.EncodeCBCstr(JsonConvert.SerializeObject(qyxxParam), GlobalSystemParam.SDWebInterfaceKey);
                // The same two substitution pairs are applied to the token here and to param
                // below; both encoded strings get identical post-processing, so a change to one
                // pair has to be made everywhere it appears, including QueryWebRecordCntByGlyh.
                importer.WebEntity.token = importer.WebEntity.token.Replace(CryptoHelpers.DecryptString(68478), CryptoHelpers.DecryptString(45732));
                importer.WebEntity.token = importer.WebEntity.token.Replace(CryptoHelpers.DecryptString(86968), CryptoHelpers.DecryptString(29652));
                // Each caller record is handed to the importer, which holds this WebEntity; this
                // runs before WebEntity is serialized, so whatever it adds to the entity ends up
                // inside param.
                qyxxList.ForEach(importer.BuildRiskInfoQueries);

                string param = CommonFunctions.EncodeCBCstr(JsonConvert.SerializeObject(importer.WebEntity), GlobalSystemParam.SDWebInterfaceKey);
                param = param.Replace(CryptoHelpers.DecryptString(68478), CryptoHelpers.DecryptString(45732));
                param = param.Replace(CryptoHelpers.DecryptString(86968), CryptoHelpers.DecryptString(29652));
                // Only this outer wrapper is sent as clear JSON; TABLE and the token travel inside
                // the encrypted param.
                RiskControlWebEntity webEntity = new RiskControlWebEntity
                {
                    ywlx = CryptoHelpers.DecryptString(121568),
                    method = CryptoHelpers.DecryptString(121656),
                    param = param
                };
                string requestJson = JsonConvert.SerializeObject(webEntity);
                string response = interfaceClassLibrary.RiskControlWebInerfaceOperate(requestJson);
                // An empty or null response sets the error text from DecryptString(86984) and
                // returns at once. A response that deserializes to null skips both branches and
                // falls through to return an empty record dictionary with no error key.
                if (!string.IsNullOrEmpty(response))
                {
                    SDWebInterfaceReturnEntity result = JsonConvert.DeserializeObject<SDWebInterfaceReturnEntity>(response);
                    if (result != null)
                    {
                        // Only the code equal to DecryptString(86974) counts as success; any other
                        // code returns immediately with the service's msg as the error text.
                        if (result.code == CryptoHelpers.DecryptString(86974))
                        {
                            // On success msg is itself a JSON string, so it is parsed a second
                            // time. Its row array is read from the same key (28638) that this
                            // method uses for its own payload; if that property is missing,
                            // ToString on null throws and the outer catch reports the generic
                            // error.
                            JObject msgObject = JObject.Parse(result.msg);
                            if (msgObject != null)
                            {
                                JArray rows = JArray.Parse(msgObject[CryptoHelpers.DecryptString(28638)].ToString());
                                if (rows.Count > 0)
                                {
                                    foreach (JToken row in rows)
                                    {
                                        GhsRecord record = new GhsRecord();
                                        // ghs_id and nsrzh_id are both filled from the same row
                                        // field.
                                        record.ghs_id = row[CryptoHelpers.DecryptString(120670)].ToString();
                                        record.nsrzh_id = row[CryptoHelpers.DecryptString(120670)].ToString();
                                        // Date fields are converted only when non-blank; a value
                                        // Convert.ToDateTime cannot parse throws FormatException,
                                        // which the outer catch turns into the generic error, so
                                        // one bad row drops the whole result.
                                        if (!string.IsNullOrEmpty(row[CryptoHelpers.DecryptString(120690)].ToString().Trim()))
                                        {
                                            record.dw_ins_time = Convert.ToDateTime(row[CryptoHelpers.DecryptString(120690)].ToString());
                                        }
                                        // These fields arrive DES-CBC encrypted and are decrypted
                                        // with DES_CBC_Crypt_Key; nsrdj_no is uppercased after
                                        // decryption.
                                        record.nsrdj_no = CommonFunctions.DES_CBC_Decrypt(row[CryptoHelpers.DecryptString(120716)].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key).ToUpper();
                                        record.nsrmc = CommonFunctions.DES_CBC_Decrypt(row[CryptoHelpers.DecryptString(120732)].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        record.shxy_no = CommonFunctions.DES_CBC_Decrypt(row[CryptoHelpers.DecryptString(120746)].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        record.sf_cktmsbaqy = row[CryptoHelpers.DecryptString(120764)].ToString();
                                        record.sf_ckghqy = row[CryptoHelpers.DecryptString(120792)].ToString();
                                        if (!string.IsNullOrEmpty(row[CryptoHelpers.DecryptString(120814)].ToString().Trim()))
                                        {
                                            // cpcode is decrypted only when non-blank, and here
                                            // ToUpper is applied to the encrypted text before
                                            // decrypting rather than to the result.
                                            record.cpcode = CommonFunctions.DES_CBC_Decrypt(row[CryptoHelpers.DecryptString(120814)].ToString().ToUpper(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        }
                                        if (!string.IsNullOrEmpty(row[CryptoHelpers.DecryptString(120836)].ToString().Trim()))
                                        {
                                            record.cktmsbarq = Convert.ToDateTime(row[CryptoHelpers.DecryptString(120836)].ToString());
                                        }
                                        record.djzclxmc = row[CryptoHelpers.DecryptString(120858)].ToString();
                                        record.nsrlbmc = row[CryptoHelpers.DecryptString(120878)].ToString();
                                        record.qylx_dm = row[CryptoHelpers.DecryptString(120896)].ToString();
                                        record.qylx_mc = row[CryptoHelpers.DecryptString(120914)].ToString();
                                        record.qyxz = row[CryptoHelpers.DecryptString(120932)].ToString();
                                        record.nsrxydj = row[CryptoHelpers.DecryptString(120944)].ToString();
                                        record.flgl_dm = row[CryptoHelpers.DecryptString(120960)].ToString();
                                        record.nsrzt_dm = row[CryptoHelpers.DecryptString(120978)].ToString();
                                        record.nsrzt_mc = row[CryptoHelpers.DecryptString(120998)].ToString();
                                        record.zcdz = CommonFunctions.DES_CBC_Decrypt(row[CryptoHelpers.DecryptString(121016)].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        record.scjydz = CommonFunctions.DES_CBC_Decrypt(row[CryptoHelpers.DecryptString(121028)].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        record.jyfw = row[CryptoHelpers.DecryptString(121044)].ToString();
                                        record.fddbrxm = CommonFunctions.DES_CBC_Decrypt(row[CryptoHelpers.DecryptString(121056)].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        record.gbhy_dl_dm = row[CryptoHelpers.DecryptString(121076)].ToString();
                                        record.gbhy_dl_mc = row[CryptoHelpers.DecryptString(121100)].ToString();
                                        record.gbhy_zl_dm = row[CryptoHelpers.DecryptString(121124)].ToString();
                                        record.gbhy_zl_mc = row[CryptoHelpers.DecryptString(121148)].ToString();
                                        record.gbhy_dm = row[CryptoHelpers.DecryptString(121172)].ToString();
                                        record.gbhy_mc = row[CryptoHelpers.DecryptString(121190)].ToString();
                                        record.sj_dm = row[CryptoHelpers.DecryptString(121208)].ToString();
                                        record.sj_mc = row[CryptoHelpers.DecryptString(121222)].ToString();
                                        record.ds_dm = row[CryptoHelpers.DecryptString(121236)].ToString();
                                        record.ds_mc = row[CryptoHelpers.DecryptString(121250)].ToString();
                                        record.qx_dm = row[CryptoHelpers.DecryptString(121264)].ToString();
                                        record.qx_mc = row[CryptoHelpers.DecryptString(121278)].ToString();
                                        record.zdsswf_sl = row[CryptoHelpers.DecryptString(121292)].ToString();
                                        record.qsgg_sl = row[CryptoHelpers.DecryptString(121328)].ToString();
                                        record.xzcfgs_sl = row[CryptoHelpers.DecryptString(121356)].ToString();
                                        record.sxqymd_sl = row[CryptoHelpers.DecryptString(121392)].ToString();
                                        record.jyycml_sl = row[CryptoHelpers.DecryptString(121424)].ToString();
                                        record.fz_zf = row[CryptoHelpers.DecryptString(121460)].ToString();
                                        // The raw risk label is normalised by MapRiskLevel, and
                                        // ysfxdj receives that mapped value too, not the raw
                                        // label.
                                        record.fxdj = MapRiskLevel(row[CryptoHelpers.DecryptString(121710)].ToString());
                                        record.ysfxdj = record.fxdj;
                                        // A row is kept only if neither its decrypted nsrdj_no nor
                                        // its shxy_no is already a key, and it is stored under the
                                        // raw value of the DecryptString(121480) field.
                                        // Dictionary.Add throws ArgumentException if that key is
                                        // already present, which ends in the generic error.
                                        if (!nsrXxDic.ContainsKey(record.nsrdj_no) && !nsrXxDic.ContainsKey(record.shxy_no))
                                        {
                                            nsrXxDic.Add(row[CryptoHelpers.DecryptString(121480)].ToString(), record);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                re[CryptoHelpers.DecryptString(28666)] = CryptoHelpers.DecryptString(86984);
                            }
                        }
                        else
                        {
                            re[CryptoHelpers.DecryptString(28666)] = result.msg;
                            return re;
                        }
                    }
                }
                else
                {
                    re[CryptoHelpers.DecryptString(28666)] = CryptoHelpers.DecryptString(86984);
                    return re;
                }
                #endregion
                // Reached on success and also when the response deserializes to null; the
                // dictionary may be empty.
                re[CryptoHelpers.DecryptString(28638)] = nsrXxDic;
            }
            catch (Exception ex)
            {
                // Any exception is logged under the DecryptString(121528) label and reported with
                // the generic error text; records parsed so far are discarded because the payload
                // key is never set.
                CommonFunctions.WriteExceptionLog(ex, CryptoHelpers.DecryptString(121528));
                re[CryptoHelpers.DecryptString(28666)] = CryptoHelpers.DecryptString(86984);
            }
            return re;
        }

        /// <summary>
        /// Maps the service's risk label to the level wording stored on records. For example "允许"
        /// becomes "一级" and "正常" becomes "四级（正常）", while "待查", any unlisted text and null all fall
        /// to "六级（缺少风险等级信息）".
        /// </summary>
        private string MapRiskLevel(string fxdj)
        {
            string updatefxdj;
            switch (fxdj)
            {
                case "待查":
                    updatefxdj = "六级（缺少风险等级信息）";
                    break;
                case "一级":
                    updatefxdj = "一级";
                    break;
                case "二级":
                    updatefxdj = "二级";
                    break;
                case "三级":
                    updatefxdj = "三级";
                    break;
                case "正常":
                    updatefxdj = "四级（正常）";
                    break;
                case "四级（正常）":
                    updatefxdj = "四级（正常）";
                    break;
                // These three alternative labels fold onto 一级, 二级 and 三级, so both label sets end
                // up as the same stored values.
                case "允许":
                    updatefxdj = "一级";
                    break;
                case "警示":
                    updatefxdj = "二级";
                    break;
                case "黄牌警示":
                    updatefxdj = "三级";
                    break;
                default:
                    updatefxdj = "六级（缺少风险等级信息）";
                    break;
            }
            return updatefxdj;
        }

        /// <summary>
        /// 获取当前登录账户的风险信息校验记录
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> QueryWebRecordCntByGlyh()
        {
            Dictionary<string, object> re = new Dictionary<string, object>();
            try
            {
                // A single-layer request: unlike QueryWebRiskQyInfo, only the token is encrypted
                // and this entity is sent as plain JSON, with method DecryptString(121734).
                RiskControlWebInterfaceEntity webParam = new RiskControlWebInterfaceEntity
                {
                    ywlx = CryptoHelpers.DecryptString(121568),
                    method = CryptoHelpers.DecryptString(121734)
                };
                // Unlike the other method, cpcode comes from GlobalSystemParam.Cpcode and
                // tranSwcode from TheAreaCode.
                WebInterfaceQyxxParam qyxxParam = new WebInterfaceQyxxParam
                {
                    cpcode = GlobalSystemParam.Cpcode,
                    nsrdjNo = SysInfo.Nsrdj_no,
                    shxyNo = SysInfo.Shxy_no,
                    tranSwcode = GlobalSystemParam.TheAreaCode
                };
                webParam.token = CommonFunctions.EncodeCBCstr(JsonConvert.SerializeObject(qyxxParam), GlobalSystemParam.SDWebInterfaceKey);
                webParam.token = webParam.token.Replace(CryptoHelpers.DecryptString(68478), CryptoHelpers.DecryptString(45732));
                webParam.token = webParam.token.Replace(CryptoHelpers.DecryptString(86968), CryptoHelpers.DecryptString(29652));

                string requestJson = JsonConvert.SerializeObject(webParam);
                string response = interfaceClassLibrary.RiskControlWebInerfaceOperate(requestJson);//调web接口
                if (!string.IsNullOrEmpty(response))
                {
                    SDWebInterfaceReturnEntity result = JsonConvert.DeserializeObject<SDWebInterfaceReturnEntity>(response);
                    if (result != null)
                    {
                        // On success msg is returned unparsed under the DecryptString(25712) key;
                        // otherwise msg becomes the error text. A null deserialization leaves re
                        // empty.
                        if (result.code == CryptoHelpers.DecryptString(86974))
                        {
                            re[CryptoHelpers.DecryptString(25712)] = result.msg;
                        }
                        else
                        {
                            re[CryptoHelpers.DecryptString(28666)] = result.msg;
                        }
                    }
                }
                else
                {
                    // An empty response yields the same generic error text used by
                    // QueryWebRiskQyInfo.
                    re[CryptoHelpers.DecryptString(28666)] = CryptoHelpers.DecryptString(86984);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with this method's own label and reported with the generic
                // error text.
                CommonFunctions.WriteExceptionLog(ex, CryptoHelpers.DecryptString(121782));
                re[CryptoHelpers.DecryptString(28666)] = CryptoHelpers.DecryptString(86984);
            }
            return re;
        }
    }
}
