/*
 * Validates rows of imported data for the selected import type before they are saved.
 * CheckImportData first runs checks on the whole data set, such as duplicate keys, currency
 * agreement and conflicts with rows already in the database, and writes those messages to
 * strbXmmxImp. It then walks each row, writing row-level messages to the caller's sbMsg and
 * calling CheckSbymValid and CheckTextureCode on field values. CheckTextureCode also rewrites a
 * row's code in place when the code is valid. Rows of the strCustomsImg type are passed to
 * AddOutImportInfo only while sbMsg is still empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;

using ETRIMP_Common;
using WelveLio;
using ElraDor.Helper;
using DalraRex.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;

namespace DalraRex.ViewModel
{
    public partial class DataImportViewModel : ObservableObject
    {
        #region Methods
        /// <summary>
        /// dicData maps each row key to a column-to-value dictionary. Messages about the data as a
        /// whole go to strbXmmxImp, and messages about single rows go to sbMsg. outImportInfoDt is
        /// cleared at the start, so it only ever holds rows from the current call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CheckImportData(StringBuilder sbMsg, Dictionary<string, Dictionary<string, string>> dicData)
        {
            // This is incremented before each row is checked, so the first row is reported as 2.
            int rowNum = 1;

            outImportInfoDt.Clear();

            if (SelectedEntityName.Equals(strCustomsImg) == true)
            {
                // Both tables are loaded only while still null, so they stay cached on the view
                // model across later calls.
                if (dt_XD == null)
                {
                    dt_XD = mDb.SelectFromTableName(strCustomsXd, "", "");
                }

                if (dt_TYPE == null)
                {
                    dt_TYPE = mDb.SelectFromTableName(strCustomsType, "", "");
                }
            }

            if (strCustomsBom.Equals(SelectedEntityName) == false)
            {
                // lstLh gets one entry per distinct goods number, and more than one entry raises
                // the message. The strCustomsExg and strCustomsImg checks further down read lstLh,
                // so it must be filled here first.
                var groupDict01 = dicData.Values.GroupBy(r => r[strCustomsInGoodsNum]);
                lstLh = groupDict01.Select(group => group.Key).ToList();
                if (lstLh.Count() > 1)
                {
                    strbXmmxImp.AppendLine("表头中存在多行数据形式，与确认不符，请检查填写正确性！");
                }
            }

            if (SelectedEntityName.Equals(strCustomsExg) == true)
            {
                var exgGroup01 = dicData.Values.GroupBy(r => r[strCustomsInCode]);
                // Keeps only the codes that appear on more than one row, and lists each of them
                // after the message.
                var egList = exgGroup01.Where(group => group.Count() > 1);
                var lstExg = egList.Select(group => group.Key).ToList();
                if (lstExg.Count > 0)
                {
                    strbXmmxImp.AppendLine("生成数据中结汇的出口企业编码存在多个值，则数据库不能保存，请检查！");
                    foreach (string s in lstExg)
                    {
                        strbXmmxImp.AppendLine(s);
                    }
                }
                // Any positive count from these database checks blocks the import. The second
                // check matches on the first goods number and strCustomsInYear.
                if (mDb.Check_jlba_sbflag(strCustomsExgTable) > 0)
                {
                    strbXmmxImp.AppendLine("数据库中已经存在进出口收付汇数据，请先删除，再次在数据导入！");
                }
                if (mDb.Check_jlba_sbym_same(strCustomsExgTable, lstLh.First(), strCustomsInYear, "") > 0)
                {
                    strbXmmxImp.AppendLine("生成数据与数据库中已存在相同的申报要素，则数据库不能保存，请检查！（报关单收付汇数据）");
                }

                //币制与表头一致
                var excGroup01 = dicData.Values.GroupBy(r => r[strCustomsInCurrency]);
                // The data must carry a single currency code. Only then is that code looked up in
                // the currency table and checked against rows already stored.
                var EcCurrency = excGroup01.Select(group => group.Key).ToList();
                if (EcCurrency.Count > 1)
                {
                    strbXmmxImp.AppendLine("生成数据中结汇的币制存在多个值，生成数据问题，请检查！");
                }
                else
                {
                    List<Entities.CurrencyType> bzlist = mDb.QueryDataByColum<Entities.CurrencyType>(BaseField.CURRENCYTYPE, CurrencyTypeFileds.BICODEID, EcCurrency.First()).ToList();
                    // If the lookup returns no rows, the currency code is not in the currency
                    // table.
                    if (bzlist == null || bzlist.Count == 0)
                    {
                        strbXmmxImp.AppendLine("生成数据中结汇的币制错误，生成数据问题，请检查！");
                    }
                    if (mDb.Check_jlba_bicodeId(strCustomsExgTable, lstLh.First(), EcCurrency.First(), strCustomsInYear, "") > 0)
                    {
                        strbXmmxImp.AppendLine("生成数据中结汇的币制存在多个值，生成数据问题，请检查！");
                    }
                }
            }

            if (SelectedEntityName.Equals(strCustomsImg) == true) //进出口商品明细数据检查
            {
                dtSbymData = mDb.QueryWhereIn(strDataBase, strCustomsInSbym, lstLh);
                // Loads the stored rows whose declaration month is in lstLh. The check fails when
                // none of them has the strCustomsJbSbFlag column set to 1.
                if (dtSbymData.AsEnumerable().Where(x => x.Field<int>(strCustomsJbSbFlag).Equals(1)).Count() == 0)
                {
                    strbXmmxImp.AppendLine("生成数据中存在申报要素的数据,但数据库中的数据不是表头突出清单表头,请检查！");
                }
            }

            if (strCustomsBom.Equals(SelectedEntityName) == true)
            {
                // For BOM data, each declaration-month value used on more than one row is listed
                // under the message.
                var groupDict02 = dicData.Values.GroupBy(r => r[strCustomsInSbym]);
                var groupList02 = groupDict02.Where(group => group.Count() > 1);
                var sameSBYM = groupList02.Select(group => group.Key).ToList();
                if (sameSBYM.Count() > 0)
                {
                    strbXmmxImp.AppendLine("备件明细中存在相同的申报要素，则数据库不能录入，请检查！");
                    foreach (string s in sameSBYM)
                    {
                        strbXmmxImp.AppendLine(s);
                    }
                }
            }

            string DesPlanMsg;
            string texture;
            foreach (Dictionary<string, string> row in dicData.Values)
            {
                rowNum++;
                // The pattern accepts digits only. Empty values are skipped before the match. The
                // message shows the column label taken from dicDataImportWm.
                if (row.ContainsKey(strCustomsImmportGood_OriginalCurrency) && !string.IsNullOrEmpty(row[strCustomsImmportGood_OriginalCurrency]) && System.Text.RegularExpressions.Regex.IsMatch(row[strCustomsImmportGood_OriginalCurrency].ToString(), @"^\d*$") == false)
                {
                    sbMsg.AppendLine(string.Format("行{0}:本国币种:{1} 包含非数字字符!", rowNum, dicDataImportWm[strCustomsImmportGood_OriginalCurrency][strLhMain]));
                }

                if (!strCustomsBom.Equals(SelectedEntityName))//必须是 非备件BOM文件
                {
                    if (!CheckSbymValid(row[strCustomsInSbym], out DesPlanMsg))
                    {
                        sbMsg.AppendLine(string.Format("行{0}:{1}", rowNum, DesPlanMsg));
                    }
                    if (!CheckTextureCode(row[strCustomsInTexture], out texture, out DesPlanMsg))
                    {
                        sbMsg.AppendLine(string.Format("行{0}:{1}", rowNum, DesPlanMsg));
                    }
                    else
                    {
                        // The normalized code replaces the raw value only when the check passes.
                        // On failure the row keeps what was imported.
                        row[strCustomsInTexture] = texture;
                    }
                }

                if (SelectedEntityName.Equals(strCustomsImg))
                {
                    if (!CheckGoodsNumAndSbym(row[strCustomsImmportGood_OriginalCurrency], row[strCustomsInSbym], out DesPlanMsg))
                    {
                        sbMsg.AppendLine(string.Format("行{0}:{1}", rowNum, DesPlanMsg));
                    }
                    if (!string.IsNullOrEmpty(row[strCustomsInOptional]) && !CheckOptionalField(row[strCustomsInOptional], out DesPlanMsg))
                    {
                        sbMsg.AppendLine(string.Format("行{0}:{1}", rowNum, DesPlanMsg));
                    }
                    //是否为备件BOM
                    if (!string.IsNullOrEmpty(row[strCustomsInIsBom]) && !row[strCustomsInIsBom].Equals("是") && !row[strCustomsInIsBom].Equals("否"))
                    {
                        sbMsg.AppendLine(string.Format("行{0}:“是否为备件BOM” 的值只能是 “是” 或 “否”!", rowNum));
                    }
                    if (row[strCustomsInIsBom].Equals("是"))
                    {
                        if (CommonFunctions.ToDecimal(row[strCustomsInBomQty]) == new decimal(0))
                        {
                            sbMsg.AppendLine(string.Format("行{0}:“是否为备件BOM”为“是”时，该数值不能为0!", rowNum));
                        }
                        if (CommonFunctions.ToDecimal(row[strCustomsInBomWeight]) == new decimal(0))
                        {
                            sbMsg.AppendLine(string.Format("行{0}:“是否为备件BOM”为“是”时，该数值不能为0!", rowNum));
                        }
                    }
                    if (row[strCustomsInIsBom].Equals("否"))
                    {
                        if (CommonFunctions.ToDecimal(row[strCustomsInQty]) == new decimal(0))
                        {
                            sbMsg.AppendLine(string.Format("行{0}:“是否为备件BOM”为“否”时，该数值不能为0!", rowNum));
                        }
                        if (CommonFunctions.ToDecimal(row[strCustomsInWeight]) == new decimal(0))
                        {
                            sbMsg.AppendLine(string.Format("行{0}:“是否为备件BOM”为“否”时，该数值不能为0!", rowNum));
                        }
                    }
                    // Goods numbers that start with strGoodsNumPrefix must leave the related
                    // number empty, and all other goods numbers must fill it in.
                    if (row[strCustomsImmportGood_OriginalCurrency].StartsWith(strGoodsNumPrefix) && !string.IsNullOrEmpty(row[strCustomsInRelatedNo]))
                    {
                        sbMsg.AppendLine(string.Format("行{0}:该商品编号下此项必须为空!", rowNum));
                    }
                    else if (!row[strCustomsImmportGood_OriginalCurrency].StartsWith(strGoodsNumPrefix) && string.IsNullOrEmpty(row[strCustomsInRelatedNo]))
                    {
                        sbMsg.AppendLine(string.Format("行{0}:该商品编号下此项不能为空!", rowNum));
                    }
                    // At least one of the two numbers must be present. A declaration number, when
                    // given, must be exactly 21 characters long.
                    if (string.IsNullOrEmpty(row[strCustomsInDeclarationNo]) && string.IsNullOrEmpty(row[strCustomsInOtherNo]))
                    {
                        sbMsg.AppendLine(string.Format("行{0}:两项编号不能同时为空!", rowNum));
                    }
                    else if (!string.IsNullOrEmpty(row[strCustomsInDeclarationNo]) && row[strCustomsInDeclarationNo].Length != 21)
                    {
                        sbMsg.AppendLine(string.Format("行{0}:编号长度必须为21位!", rowNum));
                    }
                    // sbMsg accumulates messages across all rows. After the first error in any
                    // row, including rows checked earlier, no further rows are added to
                    // outImportInfoDt.
                    if (sbMsg.Length == 0)
                    {
                        AddOutImportInfo(row);
                    }
                }
                else if (strCustomsBom.Equals(SelectedEntityName))//备件BOM
                {
                    //是否为备件BOM
                    if (!stringCheck(row[strCustomsInIsBom], out DesPlanMsg))
                    {
                        sbMsg.AppendLine(string.Format("行{0}:{1}", rowNum, DesPlanMsg));
                    }
                }
                else if (SelectedEntityName.Equals(strCustomsExg))//加工贸易收付汇数据
                {
                    SbEXGDataCheck(row);
                }
            }
        }

        /// <summary>
        /// Checks a declaration month written as yyyyMM and returns false with a reason in errMsg.
        /// Parsing passes a null provider, so the current culture is used. A value like "202413"
        /// fails to parse. After parsing, the year must be at least 2000 and at most one year past
        /// the current year. If the current year is Y, every month of Y+1 passes and Y+2 fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool CheckSbymValid(string sbym, out string errMsg)
        {
            bool isValid = true;
            DateTime date = default(DateTime);
            errMsg = string.Empty;

            if (sbym.Length != 6)
            {
                return isValid;
            }

            if (!DateTime.TryParseExact(sbym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out date))
            {
                errMsg = "申报年月格式错误!";
                return false;
            }

            if (date.Year > DateTime.Now.Year + 1)
            {
                errMsg = "申报年月超出范围，当前日期：" + DateTime.Now.ToString("yyyyMM");
                isValid = false;
            }
            if (date.Year < 2000)
            {
                errMsg = "申报年月格式错误!";
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Normalizes a code to four characters. Characters that are neither letters nor digits are
        /// removed, and an all-digit code that is too short is left-padded with zeros. For example,
        /// "1-2" becomes "12" and then "0012". Returns false when the check fails, with the reason
        /// carried in errMsg.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool CheckTextureCode(string code, out string result, out string errMsg)
        {
            // The digit total is used only to tell whether the code holds a non-zero digit. A code
            // whose digits are all zeros, such as "00", is not padded, stays two characters long
            // and fails.
            decimal digitSum = 0;
            errMsg = string.Empty;

            string source = code;
            // The loop reads the unmodified source, while removals go to code. Replace removes
            // every copy of a character, so in "1-2-3" both dashes are removed and the result is
            // "123".
            for (int index = 0; index < source.Length; index++)
            {
                char ch = source[index];
                if (char.IsDigit(ch))
                {
                    digitSum += Convert.ToDecimal(ch.ToString());
                }
                else if (!char.IsLetter(ch))
                {
                    code = code.Replace(ch.ToString(), "");
                }
            }

            // Padding applies only when the cleaned code starts with a digit. A code starting with
            // a letter must already be four characters long.
            if (digitSum != 0 && char.IsDigit(code[0]))
            {
                while (code.Length < 4)
                {
                    code = "0" + code;
                }
            }

            if (code.Length == 4)
            {
                // Position 0 is not tested, so a leading letter is allowed. "A123" passes, while
                // "12AB" fails at position 2.
                for (int pos = 1; pos < 4; pos++)
                {
                    if (!char.IsDigit(code[pos]))
                    {
                        errMsg = "编码必须为4位数字!";
                    }
                }
            }
            else
            {
                errMsg = "编码必须为4位数字!";
            }

            // result is set even on failure, but the caller only copies it into the row when true
            // is returned.
            result = code;
            return string.IsNullOrEmpty(errMsg);
        }

        #endregion

    }
}
