/*
 * Writes DataTable rows into a named table as batches of INSERT statements, reads single values
 * and parameters from the database, derives 前置录入单号 numbers, and fetches a remote configuration.
 * Both Update_vfp overloads build one INSERT per row from Save_ColExcStr and Save_ColvalueStr,
 * which must list columns and values in the same order, and pass the whole list to
 * commonDataOperate.UserDefineExecute. Get_max_ldlp reads the current largest number from
 * vw_maxldlp_no. GetMaxldlp_no uses that number, or one the caller supplies, to form the next
 * number under rules 0 to 4. GetLdlpNoAddOne steps an existing number using the same field
 * layouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;
using System.Runtime.CompilerServices;
using EvmeBex;
using ETRIMP_Common;
using Entities;
using DetailEntities;
using Entities.MatchingDocuments;
using Newtonsoft.Json;
using Entities.YCSBEntities;
using HtmlAgilityPack;
using WelveLio;
using System.Security.Cryptography;
using Entities.CustomsDeclaration;
using Entities.PlatFormEntities;
using Entities.InvoiceEntities;
using ExchangeRateEntities;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 平台处理共通方法
    /// </summary>
    public partial class PlatformProcessing
    {
        /// <summary>
        ///  批量单表格执行操作
        /// </summary>
        /// <param name="dt">执行增，删，改后的数据集DateTable</param>
        /// <param name="TabName">部件模型对应的表名称</param>
        /// <param name="bTran">返回值true，成功；false，失败</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update_vfp(DataTable dt, string TabName, ref Boolean bTran)
        {
            // Statements are collected first so that UserDefineExecute receives them all in a
            // single call.
            List<string> SqlStrList = new List<string>();
            DataRow dr;
            StringBuilder sbZJ;
            string relt;

            for (int rowscount = 0; rowscount < dt.Rows.Count; rowscount++)
            {
                relt = string.Empty;
                dr = dt.Rows[rowscount];
                // EndEdit commits any pending edit on the row, so the ItemArray read by
                // Save_ColvalueStr holds the edited values.
                dr.EndEdit();
                string[] Result = new string[8];

                Result[0] = relt;
                Result[1] = @" insert into ";
                Result[2] = TabName;
                Result[3] = @" ( ";
                // The column list is recomputed for every row but is the same each time; it lines
                // up with Save_ColvalueStr because both follow dt.Columns order.
                Result[4] = Save_ColExcStr(dt);
                Result[5] = @" ) VALUES ( ";
                Result[6] = Save_ColvalueStr(dr);
                Result[7] = " ) ";

                // With TabName "t_x" and columns a and b, the text is " insert into t_x ( a,b )
                // VALUES ( …,… ) "; Result[0] is always empty here.
                relt = string.Concat(Result);

                SqlStrList.Add(relt);
            }

            sbZJ = new StringBuilder();
            foreach (DataRow row in dt.Rows)
            {
                // Requires a guid column; without one the indexer throws before any SQL is
                // executed.
                sbZJ.Append("|" + row["guid"].ToString());
            }

            if (sbZJ.Length > 0)
            {
                SqlStrList.Add(@" update " + sbZJ.Remove(sbZJ.Length - 1, 1).ToString() + @" where status in ('00','01') ");
            }

            // bTran is whatever UserDefineExecute reports; an empty table reaches it with an empty
            // list.
            bTran = commonDataOperate.UserDefineExecute(SqlStrList);

            if (bTran)
            {
                // AcceptChanges runs only after success, so on failure the rows keep their
                // RowState and can be sent again.
                dt.AcceptChanges();
            }
        }

        /// <summary>
        /// 下载入库: rows whose batch number (pch) is in list are already stored and skipped, the others are inserted
        /// into TabName (as 006 ExportAgentProveDownloadVM.Update_vfp does); the added and skipped counts.
        /// </summary>
        public DownloadCountEntity Update_vfp(DataTable dt, string TabName, List<string> list, ref Boolean bTran)
        {
            List<string> SqlStrList = new List<string>();
            int added = 0, skipped = 0;
            foreach (DataRow dr in dt.Rows)
            {
                dr.EndEdit();
                // Skipping applies only when the table has a pch column; otherwise every row is
                // inserted. list.Contains compares the text exactly, so "A01" and "a01" are
                // different batches.
                if (dt.Columns.Contains("pch") && list.Contains(dr["pch"].ToString()))
                {
                    skipped++;
                    continue;
                }
                SqlStrList.Add(" insert into " + TabName + " ( " + Save_ColExcStr(dt) + " ) VALUES ( " + Save_ColvalueStr(dr) + " ) ");
                added++;
            }
            // When every row is skipped, no statement is executed and bTran is true, so
            // AcceptChanges still runs. Five rows, two of them with pch in list, give addCount "3"
            // and skipCount "2".
            bTran = SqlStrList.Count == 0 || commonDataOperate.UserDefineExecute(SqlStrList);
            if (bTran)
            {
                dt.AcceptChanges();
            }
            return new DownloadCountEntity { addCount = added.ToString(), skipCount = skipped.ToString() };
        }

        /// <summary>
        /// Column list of one insert of Update_vfp: the table's column names in order, comma-separated.
        /// </summary>
        private static string Save_ColExcStr(DataTable dt)
        {
            // Names are joined as they stand, without brackets or quotes, so columns guid and pch
            // give "guid,pch".
            return string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }

        /// <summary>
        /// Value list of one row for Update_vfp's insert, in column order, each value as the data layer
        /// writes a literal (FormatFieldContent); an empty cell is NULL.
        /// </summary>
        private static string Save_ColvalueStr(DataRow dr)
        {
            // ItemArray follows column order, so value i lines up with name i from Save_ColExcStr.
            // null and DBNull become the literal NULL; everything else is formatted by
            // commonDataOperate.FormatFieldContent.
            return string.Join(",", dr.ItemArray.Select(v => v == null || v == DBNull.Value ? "NULL" : commonDataOperate.FormatFieldContent(v)));
        }

        /// <summary>
        ///  单表格执行操作
        /// </summary>
        /// <param name="Field">查询的字段</param>
        /// <param name="TabName">表名</param>
        /// <param name="where">条件语句</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetAnyFiled(string tabName, string Field, string where)
        {
            string strSql = string.Empty;
            object obj;
            // All three parts are placed into the text as given, so where must be a complete
            // condition. tabName "sys_parm", Field "value" and where "parm='x'" give " select
            // value from sys_parm where parm='x'".
            strSql = @" select " + Field + @" from " + tabName + @" where " + @where;

            obj = commonDataOperate.GetFirstColumnOfFirstRow(strSql);

            if (obj != null)
            {
                // A missing row, a null value and a whitespace-only value all lead to the same
                // return value below.
                if (!string.IsNullOrWhiteSpace(obj.ToString()))
                    return obj.ToString();
            }

            return "";
        }

        /// <summary>
        /// 查询配置表中的前置录入单号参数和前置单号计数器参数的值
        /// </summary>
        /// <returns>返回一个数组，数组的第一个元素为前置录入单号参数值，数组的第二个元素为前置单号计数器参数值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetOpt_ldlp_no() 
        {
            string[] parmTemp=null;
            DataSet ds = commonDataOperate.ToDataSet("SELECT value FROM sys_parm WHERE parm='preEnterNoParmValue'");

            try
            {
                // Only the first row is used; when the query yields no row, the method returns
                // null instead of an array.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    string[] parm = new string[2];

                    parm[0] = ds.Tables[0].Rows[0]["value"].ToString();

                    parm[1] = ds.Tables[0].Rows[0]["parm"].ToString();

                    parmTemp = parm;  //赋值
                }
            }
            finally 
            {
                // The DataSet is disposed on every path, including an exception while reading the
                // row.
                if (ds != null) 
                {
                    ds.Dispose();
                }
            }

            return parmTemp;
        }

        /// <summary>
        /// 根据年月这个条件 查询最大的前置录入单号，如果有传输程序号则加上应用sql中的条件 slgx_prejlbh like '" + sb_pc +"%'
        /// </summary>
        /// <param name="sb_ym">年月</param>
        /// <param name="sb_pc">传输程序号</param>
        /// <returns>返回一个最大的前置录入单号</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Get_max_ldlp(string sb_ym, string sb_pc = "") 
        {
            string sby = string.Empty;

            if (string.IsNullOrEmpty(sb_pc))
            {
                sby = "";
            }
            else 
            {
                sby = "" + sb_pc;
            }

            // sby is the sb_pc text, or nothing without it. Single quotes are doubled before the
            // value goes inside the quotes, and no % is added. So sb_ym "YYYYMM" with sb_pc "2"
            // gives the pattern 'YYYYMM2', which matches like equality unless the text itself
            // holds % or _.
            string likeValue = ((sb_ym ?? string.Empty) + sby).Replace("'", "''");

            string sql = "select a.max1 from (select * from vw_maxldlp_no where _left2 like '" + likeValue + "') a " ;

            // A new DataOperate is used here instead of commonDataOperate, and the scalar is
            // turned into text with ToString.
            return new DataOperate().GetFirstColumnOfFirstRow(sql).ToString();
        }
        /// <summary>
        /// 最大的前置录入单号的规则设定
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <param name="_ldlp_no_dp">根据属地查询htgldjlqy得到的值</param>
        /// <param name="_ldlp_no_rule">根据前置录入单号参数的值</param>
        /// <param name="ldlp_no_tdcodeTag">规则为4时作为单号的组成部分</param>
        /// <param name="maxLdlp">最大前置录入单号的值 为空时调用Get_max_ldlp获取</param>
        /// <param name="zdy">前置录入单号参数的值为其他值时才用到这个参数，作为附加前缀，具体的初始值请到sys_parm表内查询。</param>
        /// <returns>返回前置录入单号值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetMaxldlp_no(string sb_ym, string sb_pc, int _ldlp_no_rule, string _ldlp_no_dp, string ldlp_no_tdcodeTag, string maxLdlp = "",string zdy = "" ) 
        {
            String _max_ldlp_no = string.Empty, _ldlp_no = string.Empty;
            int _parm_value;

            // A non-blank maxLdlp replaces the database lookup; only rule 1 narrows the lookup by
            // sb_pc.
            if (!string.IsNullOrWhiteSpace(maxLdlp))
            {
                _max_ldlp_no = maxLdlp;
            }
            else if (_ldlp_no_rule == 1)
            {
                _max_ldlp_no = Get_max_ldlp(sb_ym, sb_pc);
            }
            else 
            {
                _max_ldlp_no = Get_max_ldlp(sb_ym, "");
            }

            // Ten characters or more count as an existing number to continue; anything shorter
            // starts the series in the else branch. Counter slices that are not digits make
            // Convert.ToInt32 throw FormatException.
            if (_max_ldlp_no.Length >= 10)
            {
                switch (_ldlp_no_rule)
                {
                    case 0:
                        // Rule 0 reads the counter at positions 6 to 9: sb_ym "YYYYMM" and maximum
                        // "YYYYMM0012" give 12 + 1 = 13 and the result "YYYYMM0013".
                        _parm_value = Convert.ToInt32(_max_ldlp_no.Substring(6, 4)) + 1;
                        _ldlp_no = sb_ym.Trim() + _parm_value.ToString().PadLeft(4, '0');
                        break;
                    case 1:
                        _parm_value = Convert.ToInt32(_max_ldlp_no.Substring(6, 4)) + 1;
                        // Rule 1 uses the same counter slice, but its prefix is sb_ym characters 2
                        // to 5 plus sb_pc: "YYYYMM" with sb_pc "2" gives "YYMM2" followed by the
                        // four-digit counter.
                        _ldlp_no = sb_ym.Substring(2, 4) + sb_pc + _parm_value.ToString().PadLeft(4, '0');
                        break;
                    case 2:
                        // Rule 2 reads a five-digit counter at positions 5 to 9, adds one and pads
                        // it to five digits after the four characters taken from sb_ym.
                        _ldlp_no = sb_ym.Substring(2, 4) + Convert.ToString(Convert.ToInt32(_max_ldlp_no.Substring(5, 5)) + 1).PadLeft(5, '0');
                        break;
                    case 3:
                        // Rule 3 uses a three-digit counter at positions 7 to 9. It inserts the
                        // second character of the trimmed sb_pc and _ldlp_no_dp padded to two
                        // characters; an sb_pc shorter than two characters throws here.
                        _parm_value = Convert.ToInt32(_max_ldlp_no.Substring(7, 3)) + 1;
                        _ldlp_no = sb_ym.Substring(2, 4) + sb_pc.Trim().Substring(1, 1) + _ldlp_no_dp.PadLeft(2, '0') + _parm_value.ToString().PadLeft(3, '0');
                        break;
                    case 4:
                        // Rule 4 steps the counter at positions 5 to 9 by 2 when positions 8 and 9
                        // read "01", and by 1 otherwise; the result is prefixed with "H" and
                        // ldlp_no_tdcodeTag.
                        if (_max_ldlp_no.Substring(8, 2) == "01")
                        {
                            _ldlp_no = "H" + ldlp_no_tdcodeTag + sb_ym.Substring(2, 4) + Convert.ToString(Convert.ToInt32(_max_ldlp_no.Substring(5, 5)) + 2).PadLeft(5, '0');
                        }
                        else
                        {
                            _ldlp_no = "H" + ldlp_no_tdcodeTag + sb_ym.Substring(2, 4) + Convert.ToString(Convert.ToInt32(_max_ldlp_no.Substring(5, 5)) + 1).PadLeft(5, '0');
                        }
                        break;
                    // Any other rule returns zdy unchanged, whatever the stored maximum is.
                    default:
                        _ldlp_no = zdy;
                        break;
                }
            }
            else
            {
                // Starting values when there is no usable maximum: rule 0 with "YYYYMM" gives
                // "YYYYMM0000" and rule 2 gives "YYMM00000". Rule 3 ends in "1", and rule 4 has no
                // "H" prefix in this branch.
                switch (_ldlp_no_rule)
                {
                    case 0:
                        _ldlp_no = sb_ym.Trim() + "0000";
                        break;
                    case 1:
                        _ldlp_no = sb_ym.Substring(2, 4) + sb_pc.Trim() + "0000";
                        break;
                    case 2:
                        _ldlp_no = sb_ym.Substring(2, 4) + "00000";
                        break;
                    case 3:
                        _ldlp_no = sb_ym.Substring(2, 4) + sb_pc.Trim().Substring(1, 1) + _ldlp_no_dp + "1";
                        break;
                    case 4:
                        _ldlp_no = ldlp_no_tdcodeTag + sb_ym.Substring(2, 4) + "1" + "0000";
                        break;
                    default:
                        _ldlp_no = zdy;
                        break;
                }
            }

            return _ldlp_no;
        }
        /// <summary>
        /// 先获取了一个值传过來，该方法对此值进行加1然后返回
        /// </summary>
        /// <param name="_ldlp_no_rule">从sys_parm表查询得到</param>
        /// <param name="maxLdlp">从这个方法 Get_max_ldlp获取得到</param>
        /// <returns>返回一个加1的前置录入单号</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLdlpNoAddOne(int _ldlp_no_rule, string maxLdlp) 
        {
            string _ldlp_no = string.Empty;

            // Each rule keeps a fixed prefix and increments the digits after it. Rules 0 and 1
            // keep 6 characters, so "YYYYMM0012" becomes "YYYYMM0013"; rule 2 keeps 5 characters
            // and rule 3 keeps 7.
            switch (_ldlp_no_rule)
            {
                case 0:
                case 1:
                    // PadLeft never shortens, so a counter of 9999 becomes 10000 and the number
                    // grows by one character. A maxLdlp shorter than the prefix throws
                    // ArgumentOutOfRangeException.
                    _ldlp_no = maxLdlp.Substring(0, 6) + (Convert.ToInt32(maxLdlp.Substring(6)) + 1).ToString().PadLeft(4, '0');
                    break;
                case 2:
                    _ldlp_no = maxLdlp.Substring(0, 5) + (Convert.ToInt32(maxLdlp.Substring(5)) + 1).ToString().PadLeft(5, '0');
                    break;
                case 3:
                    _ldlp_no = maxLdlp.Substring(0, 7) + (Convert.ToInt32(maxLdlp.Substring(7)) + 1).ToString().PadLeft(3, '0');
                    break;
                case 4:
                    // As in rule 4 of GetMaxldlp_no, "01" at positions 8 and 9 means a step of 2;
                    // the whole tail from position 5 is taken as the counter.
                    if (maxLdlp.Substring(8, 2) == "01")
                    {
                        _ldlp_no = maxLdlp.Substring(0, 5) + (Convert.ToInt32(maxLdlp.Substring(5)) + 2).ToString().PadLeft(5, '0');
                    }
                    else
                    {
                        _ldlp_no = maxLdlp.Substring(0, 5) + (Convert.ToInt32(maxLdlp.Substring(5)) + 1).ToString().PadLeft(5, '0');
                    }
                    break;
                default:
                    // An unknown rule returns maxLdlp unchanged.
                    _ldlp_no = maxLdlp;
                    break;
            }                             

            return _ldlp_no;
        }

        /// <summary>
        /// 查询 艾金令 配置参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> XtaiQueryConfiguration()
        {
            Dictionary<string, object> dicM = new Dictionary<string, object>();
            try
            {
                AIjinglingConfigurationEntity model = null;

                //参数赋值
                RiskControlWebInterfaceEntity webRequestEntity = new RiskControlWebInterfaceEntity();
                // ywlx and method are sent as fixed values; the payload carries Nsrdj_no and
                // Shxy_no from SysInformation.SysInfo.
                webRequestEntity.ywlx = "medicalDevice";
                webRequestEntity.method = "queryCfg";
                AICustomsBGDEntity list = new AICustomsBGDEntity
                {
                    nsrdjNo = SysInformation.SysInfo.Nsrdj_no,
                    shxyNo = SysInformation.SysInfo.Shxy_no
                };
                // The JSON payload is encrypted with EncodeCBCstr (3DES CBC, Base64) under
                // GlobalSystemParam.SDWebInterfaceKey.
                webRequestEntity.param = CommonFunctions.EncodeCBCstr(JsonConvert.SerializeObject(list), GlobalSystemParam.SDWebInterfaceKey);
                // The Base64 characters + and / are replaced by %2B and %2F before the entity is
                // serialized; = padding is left as it is.
                webRequestEntity.param = webRequestEntity.param.Replace("+", "%2B");
                webRequestEntity.param = webRequestEntity.param.Replace("/", "%2F");
                string strParam = JsonConvert.SerializeObject(webRequestEntity);

                // The serialized entity goes to XTAiWebInerfaceOperate, and its string reply is
                // deserialized below.
                string midRetStr = new ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary().XTAiWebInerfaceOperate(strParam);

                if (!string.IsNullOrEmpty(midRetStr))
                {
                    SDWebInterfaceReturnEntity webReturn = JsonConvert.DeserializeObject<SDWebInterfaceReturnEntity>(midRetStr);
                    if (webReturn != null)
                    {
                        // Only code "200" yields a model; any other code copies webReturn.msg into
                        // msg and leaves model null.
                        if (webReturn.code == "200")
                        {
                            // JObject.Parse throws on a Body that is not a JSON object, which ends
                            // in the catch below.
                            if (Newtonsoft.Json.Linq.JObject.Parse(webReturn.Body) != null)
                            {
                                model = JsonConvert.DeserializeObject<AIjinglingConfigurationEntity>(webReturn.Body);
                            }
                            else
                            {
                                dicM["msg"] = "数据格式异常";
                            }
                        }
                        else
                        {
                            dicM["msg"] = webReturn.msg;
                        }
                    }
                }
                else
                {
                    dicM["msg"] = "数据格式异常";
                }
                // model is stored even when null, so on the normal path callers always find the
                // key; after an exception, only msg is present.
                dicM["model"] = model;
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "查询艾金令配置参数");
                dicM["msg"] = "数据格式异常";
            }

            return dicM;
        }

    }
}
