/*
 * Derives dependent money and ratio fields of one record, held as a dictionary keyed by field
 * code, and checks the record's business-type and unit codes against code lists held by the class.
 * CalPrice receives the code of the field that changed and recomputes the fields that depend on
 * it. It writes them back into the same dictionary, passing most results through SetDecPlace so
 * they are rounded to the places set in EntityAttribute. The flag pT5467QCQl decides whether
 * existing non-zero values of H38 and H47 are overwritten or kept. CheckOrign and CheckDw return
 * true or false and give the reason through an out string, and CheckOrign also stores a readable
 * hint in the record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using ElraDor;
using Microsoft.Win32;
using System.Windows.Forms;
using ETRIMP_Common;
using System.Data;
using System.Xml.Linq;
using System.Collections;
using CylaVio;
using System.Reflection.Emit;
using TorvoNix;
using System.IO.Packaging;
using System.Windows.Controls;
using ElraDor.Helper;
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportViewModel: ElraDor.Helper.ObservableObject
    {
        #region 私有方法
        //计算完税价格
        private bool CalPrice(string fieldIndCode, Dictionary<string, object> obj, CjclEnum colltype)
        {
            // Any exception in the branches is caught below, so the method reports failure by
            // returning false rather than throwing. This covers a missing key, a null value
            // reaching ToString, a division by zero or anything thrown by CommonFunctions.
            try
            {
                // Only the listed field codes change the record; any other code falls through the
                // switch and the method returns true with obj unchanged.
                switch (fieldIndCode)
                {
                    //成交价格*外汇牌价
                    case "H32":
                        // Example: H30 = 1000 and H31 = 650 give H34 = 1000 * 650 / 100 = 6500.00.
                        obj["H34"] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(obj["H30"].ToString()) * CommonFunctions.ToDecimal(obj["H31"].ToString()) / 100, 2);
                        // H35 is only recomputed when H32A is non-zero, so a zero H32A leaves the
                        // earlier H35 in place; with H34 = 6500 and H32A = 50, H35 = 6500 / 50 *
                        // 100 = 13000.00. Next, H37 is zero when H33 is below H36, otherwise H34 *
                        // (H33 - H36) / 100, e.g. 6500 * (13 - 9) / 100 = 260.00.
                        if (CommonFunctions.ToDecimal(obj["H32A"].ToString()) != 0)
                            obj["H35"] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(obj["H34"].ToString()) / CommonFunctions.ToDecimal(obj["H32A"].ToString()) * 100,2);

                        //出口货物应纳税额
                        if (CommonFunctions.ToDecimal(obj["H33"].ToString()) < CommonFunctions.ToDecimal(obj["H36"].ToString()))
                            obj["H37"] = new decimal(0);
                        else
                            obj["H37"] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(obj["H34"].ToString()) * (CommonFunctions.ToDecimal(obj["H33"].ToString()) - CommonFunctions.ToDecimal(obj["H36"].ToString())) / 100, 2);

                        // When pT5467QCQl is set, H38 is always recomputed as H34 * H36 / 100;
                        // otherwise the branch below decides.
                        if (pT5467QCQl)
                            obj["H38"] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(obj["H34"].ToString()) * CommonFunctions.ToDecimal(obj["H36"].ToString()) / 100, 2);
                        else
                        {
                            // Without the flag, a non-zero H38 already in the record is kept, and
                            // only a missing or zero H38 is filled in.
                            if (!(obj.ContainsKey("H38") && CommonFunctions.ToDecimal(obj["H38"].ToString()) != 0))
                                obj["H38"] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(obj["H34"].ToString()) * CommonFunctions.ToDecimal(obj["H36"].ToString()) / 100, 2);
                        }
                        break;

                    case "H39":
                        // H41 is the difference H40 - H43 and H42 is that difference as a
                        // percentage of H43; e.g. H40 = 120 and H43 = 100 give H41 = 20 and H42 =
                        // 20. Each value is rounded to two places first and then again by
                        // SetDecPlace.
                        obj["H41"] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(obj["H40"].ToString()) - CommonFunctions.ToDecimal(obj["H43"].ToString()), 2);
                        SetDecPlace(obj, "H41", EntityAttribute);
                        // H42 is derived from H41 after SetDecPlace has re-rounded it, so the
                        // field's configured precision feeds into the percentage.
                        obj["H42"] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(obj["H41"].ToString()) / CommonFunctions.ToDecimal(obj["H43"].ToString()) * 100, 2);
                        SetDecPlace(obj, "H42", EntityAttribute);
                        break;

                    case "H44":
                        // Unlike the H32 case, H34 is not rounded to two places here; SetDecPlace
                        // alone sets its precision, and leaves it unrounded if the field's
                        // metadata is not decimal with two comma-separated parts.
                        obj["H34"] = CommonFunctions.ToDecimal(obj["H30"].ToString()) * CommonFunctions.ToDecimal(obj["H31"].ToString()) / 100;
                        SetDecPlace(obj, "H34", EntityAttribute);
                        obj["H45"] = CommonFunctions.ToDecimal(obj["H45A"].ToString()) * CommonFunctions.ToDecimal(obj["H44A"].ToString()) / 100;
                        SetDecPlace(obj, "H45", EntityAttribute);
                        break;

                    case "H46":
                        obj["H34"] = CommonFunctions.ToDecimal(obj["H30"].ToString()) * CommonFunctions.ToDecimal(obj["H31"].ToString()) / 100;
                        SetDecPlace(obj, "H34", EntityAttribute);
                        // H47 is H47A's share of H47A + H47B as a percentage, e.g. 30 and 70 give
                        // 30.
                        obj["H47"] = CommonFunctions.ToDecimal(obj["H47A"].ToString()) / (CommonFunctions.ToDecimal(obj["H47A"].ToString()) + CommonFunctions.ToDecimal(obj["H47B"].ToString())) * 100;
                        SetDecPlace(obj, "H47", EntityAttribute);
                        break;

                    case "H48":
                        // Computes H34 from H32A and H35, the reverse of the H32 case where H35
                        // was derived from H34 and H32A.
                        obj["H34"] = CommonFunctions.ToDecimal(obj["H32A"].ToString()) * CommonFunctions.ToDecimal(obj["H35"].ToString()) / 100;
                        SetDecPlace(obj, "H34", EntityAttribute);
                        break;

                    case "H35":
                        // H49's text selects the formula. When it equals the given literal, the
                        // rate is applied without dividing by 100 and the base depends on
                        // colltype. For any other text, the base is H46 and the result is divided
                        // by 100.
                        if (obj["H49"].ToString() == "进出口税则规定的")
                        {
                            // For 从量计税 the base is H32; e.g. H32 = 200 and H32A = 3 give H47 =
                            // 600. A colltype other than the two handled leaves the record
                            // unchanged in this branch.
                            if (colltype == CjclEnum.从量计税)
                            {
                                if (pT5467QCQl)
                                {
                                    obj["H47"] = CommonFunctions.ToDecimal(obj["H32"].ToString()) * CommonFunctions.ToDecimal(obj["H32A"].ToString());
                                    SetDecPlace(obj, "H47", EntityAttribute);
                                    obj["H38"] = CommonFunctions.ToDecimal(obj["H32"].ToString()) * CommonFunctions.ToDecimal(obj["H36"].ToString());
                                    SetDecPlace(obj, "H38", EntityAttribute);
                                }
                                else
                                {
                                    // Short-circuiting means H47 is only read when the key exists;
                                    // a missing or zero H47 is filled in, a non-zero one is kept.
                                    if (!obj.ContainsKey("H47") || !(CommonFunctions.ToDecimal(obj["H47"].ToString()) != 0))
                                    {
                                        obj["H47"] = CommonFunctions.ToDecimal(obj["H32"].ToString()) * CommonFunctions.ToDecimal(obj["H32A"].ToString());
                                        SetDecPlace(obj, "H47", EntityAttribute);
                                    }

                                    // This break leaves the whole switch, so a non-zero H38 is
                                    // kept and the method still returns true.
                                    if (obj.ContainsKey("H38") && CommonFunctions.ToDecimal(obj["H38"].ToString()) != 0)
                                        break;

                                    obj["H38"] = CommonFunctions.ToDecimal(obj["H32"].ToString()) * CommonFunctions.ToDecimal(obj["H36"].ToString());
                                    SetDecPlace(obj, "H38", EntityAttribute);
                                }
                            }
                            else if (colltype == CjclEnum.从价定额)
                            {
                                // For 从价定额 the same overwrite-or-keep rules apply, with H46 as the
                                // base instead of H32.
                                if (pT5467QCQl)
                                {
                                    obj["H47"] = CommonFunctions.ToDecimal(obj["H46"].ToString()) * CommonFunctions.ToDecimal(obj["H32A"].ToString());
                                    SetDecPlace(obj, "H47", EntityAttribute);
                                    obj["H38"] = CommonFunctions.ToDecimal(obj["H46"].ToString()) * CommonFunctions.ToDecimal(obj["H36"].ToString());
                                    SetDecPlace(obj, "H38", EntityAttribute);
                                }
                                else
                                {
                                    if (!obj.ContainsKey("H47") || !(CommonFunctions.ToDecimal(obj["H47"].ToString()) != 0))
                                    {
                                        obj["H47"] = CommonFunctions.ToDecimal(obj["H46"].ToString()) * CommonFunctions.ToDecimal(obj["H32A"].ToString());
                                        SetDecPlace(obj, "H47", EntityAttribute);
                                    }

                                    if (obj.ContainsKey("H38") && CommonFunctions.ToDecimal(obj["H38"].ToString()) != 0)
                                        break;

                                    obj["H38"] = CommonFunctions.ToDecimal(obj["H46"].ToString()) * CommonFunctions.ToDecimal(obj["H36"].ToString());
                                    SetDecPlace(obj, "H38", EntityAttribute);
                                }
                            }
                        }
                        else
                        {
                            // Same pattern again but divided by 100, so H46 = 5000 and H32A = 10
                            // give H47 = 500.
                            if (pT5467QCQl)
                            {
                                obj["H47"] = CommonFunctions.ToDecimal(obj["H46"].ToString()) * CommonFunctions.ToDecimal(obj["H32A"].ToString()) / 100;
                                SetDecPlace(obj, "H47", EntityAttribute);
                                obj["H38"] = CommonFunctions.ToDecimal(obj["H46"].ToString()) * CommonFunctions.ToDecimal(obj["H36"].ToString()) / 100;
                                SetDecPlace(obj, "H38", EntityAttribute);
                            }
                            else
                            {
                                if (!obj.ContainsKey("H47") || !(CommonFunctions.ToDecimal(obj["H47"].ToString()) != 0))
                                {
                                    obj["H47"] = CommonFunctions.ToDecimal(obj["H46"].ToString()) * CommonFunctions.ToDecimal(obj["H32A"].ToString()) / 100;
                                    SetDecPlace(obj, "H47", EntityAttribute);
                                }

                                if (obj.ContainsKey("H38") && CommonFunctions.ToDecimal(obj["H38"].ToString()) != 0)
                                    break;

                                obj["H38"] = CommonFunctions.ToDecimal(obj["H46"].ToString()) * CommonFunctions.ToDecimal(obj["H36"].ToString()) / 100;
                                SetDecPlace(obj, "H38", EntityAttribute);
                            }
                        }
                        break;

                    case "H50":
                        // Choosing H50 sets H51 to a fixed text and clears H52, with no
                        // computation.
                        obj["H51"] = "非多边";
                        obj["H52"] = string.Empty;
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed; callers see only false, and any fields
                // written before the exception stay in obj.
                CommonFunctions.WriteExceptionLog(ex, "计算税则号列信息出错");
                return false;
            }
        }
        /// <summary>
        /// 设置保留小数
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="fieldIndCode"></param>
        /// <param name="fieldInfo"></param>
        private void SetDecPlace(Dictionary<string, object> obj, string fieldIndCode, Dictionary<string, Dictionary<string, string>> fieldInfo)
        {
            // The field's metadata is looked up by code, which throws if the code is absent from
            // fieldInfo. The type name is compared case-insensitively, and a null value is left
            // alone.
            if(fieldInfo[fieldIndCode]["数据类型"].ToLower().Equals("decimal") && obj[fieldIndCode] != null)
            {
                string[] strs = fieldInfo[fieldIndCode]["数据值"].Split(',');
                // Only a value of exactly two comma-separated parts is used, with the second part
                // as the number of decimal places. For example, "18,4" rounds 3.14159 to 3.1416,
                // while "18" or "18,4,1" leaves the value as it was.
                if (strs.Length == 2)
                {
                    obj[fieldIndCode] = CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(obj[fieldIndCode].ToString()), CommonFunctions.ToInt(strs[1]));
                }
            }
        }
        /// <summary>
        /// 原产地验证
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool CheckOrign(Dictionary<string, object> obj, out string err)
        {
            // The hint is cleared before any check, so a record that fails validation or has a
            // blank H54 carries no hint from an earlier run.
            if (obj.ContainsKey("hint"))
            {
                obj["hint"] = string.Empty;
            }
            // H54 must be present and non-null and holds comma-separated business-type codes; a
            // blank value is accepted with an empty error.
            string ywlx = obj["H54"].ToString();
            if (string.IsNullOrWhiteSpace(ywlx))
            {
                err = "";
                return true;
            }
            
                if (ywlx.Length > 0)
                {
                    // The limit counts every comma-separated piece, empty ones included, so
                    // "01,,02,03" fails as four entries.
                    if (ywlx.Split(',').Length > 3)
                    {
                        err = "业务类型最多匹配3条数据";
                        return false;
                    }
                }
                string[] strs = ywlx.Split(',');
                StringBuilder sb = new StringBuilder();
                StringBuilder sbEx = new StringBuilder();//错误内容
                IEnumerable<Entities.BusinessTypeCode> result = null;
                // Blank pieces are skipped; each other piece is compared as-is, without trimming,
                // so " 01" does not match "01".
                foreach (string str in strs)
                {
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        // A code must equal a ywlxcode exactly; the first match supplies the name,
                        // and a code repeated in the input adds its name again.
                        result = Collections_Ywlx.Where(p => p.ywlxcode.Equals(str));
                        if (result.Count() > 0)
                        {
                            sb.Append(result.First().ywlxname);
                            sb.Append("|");
                        }
                        else
                        {
                            // Unknown codes are gathered as bracketed text so all of them are
                            // reported in one message.
                            sbEx.AppendFormat("[{0}]", str);
                        }
                    }
                }
                if (sbEx.Length > 0)
                {
                    sbEx.Remove(sbEx.Length - 1, 1);
                    err = string.Format("业务类型代码有误：{0}", sbEx);
                    return false;
                }
                // Any unknown code has already returned false, so the hint is only written when
                // every code matched. The trailing separator is dropped, giving e.g.
                // "nameA|nameB".
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                obj["hint"] = sb.ToString();
                err = "";
                return true;
        }
        /// <summary>
        /// 单位验证（只验证实际业务情况）
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="err"></param>
        /// <returns></returns>
        private bool CheckDw(Dictionary<string, object> obj, out string err)
        {
            // Unlike H54, H55 is a single code and is not split on commas; a blank value passes.
            string dpcode = obj["H55"].ToString();
            if (string.IsNullOrWhiteSpace(dpcode))
            {
                err = "";
                return true;
            }
            
                // The code must match a dptcode exactly; otherwise the error quotes it in
                // brackets.
                var result = Collections_Dpcode.Where(p => p.dptcode.Equals(dpcode));
                if (!result.Any())
                {
                    err = string.Format("单位代码有误：[{0}]", dpcode);
                    return false;
                }
                err = "";
                return true;
        }
        #endregion
    }
}
