/*
 * Checks the first table of an Excel-loaded DataSet and turns it into a list of T entities.
 * DataImport maps header captions to property names and rejects the sheet when a required column
 * is absent or an unlisted extra column is present. It then walks each column row by row: it
 * trims, checks lengths, formats and ranges, fills names and derived amounts from the code
 * collections, and caches commodity lookups in FuzzyMatchCommonCommodity. Cell problems go into
 * errItems without stopping the run. Columns are then retyped, duplicates checked, a view sort
 * set, and ConvertToEntityList builds the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using WelveLio;
using ElraDor.Helper;
using ETRIMP_Common;
using Entities;

namespace SyneTia.ViewModel
{
    public partial class DataImportViewModel : ObservableObject
    {

        /// <summary>
        /// 导入Excel单据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oleDsExcle"></param>
        /// <param name="columItems"></param>
        /// <param name="errItems"></param>
        /// <param name="dataImportColVisible"></param>
        /// <returns></returns>
        public IList<T> DataImport<T>(DataSet oleDsExcle, Dictionary<string, Dictionary<string, string>> columItems, ref IList<ExcelImportErrorInfo> errItems, ref Dictionary<string, string> dataImportColVisible)
        {
            // The list is replaced by the result of ConvertToEntityList on success. The two layout
            // checks return null instead, so callers get null for a rejected layout and a list
            // otherwise, even when errItems has entries.
            IList<T> taskResults = new List<T>();
            // Any exception in here is rethrown by the catch at the end as a cancel exception.
            // That includes a table lacking a column read by name, a duplicate caption, or PadLeft
            // given a negative width.
            try
            {
                // Keys are the header captions taken from each ColumnNames setting, and values are
                // property names of T. Lookups by key rename the sheet columns; lookups by value
                // recover the caption shown in error messages.
                var columnDictionary = new Dictionary<string, string>();
                // Names of sheet columns that may stay in the table although no required property
                // maps to them. The extra-column check below skips these instead of rejecting the
                // sheet.
                var checkColumnList = GetCheckColumnList();
                // The instance is used only to read the public properties of T.
                // Activator.CreateInstance<T> needs a public parameterless constructor, and a
                // throw from it cancels the whole import.
                var asEntity = Activator.CreateInstance<T>();
                var asProperties = asEntity.GetType().GetProperties();
                // A property becomes a mapped column only when it has a configuration entry whose
                // Required value reads "true" in any case and it is not listed in dateTime.
                // AcceptanceTime and WarningMessage are always left out. A sheet column for a
                // property left out this way must appear in checkColumnList, or the extra-column
                // check rejects the sheet.
                foreach (var property in asProperties)
                {
                    if (columItems.ContainsKey(property.Name) && property.Name != "AcceptanceTime" && property.Name != "WarningMessage" //不验证“受理时间”，“报警信息”
                        && columItems[property.Name]["Required"].ToLower().Equals("true") && !dateTime.Contains(property.Name))
                    {
                        // Dictionary.Add throws ArgumentException when two properties are
                        // configured with the same caption. That exception ends the import through
                        // the outer catch.
                        columnDictionary.Add(columItems[property.Name]["ColumnNames"], property.Name);
                    }
                }
                // The count is taken once, before any retyping. Retyping adds one temporary column
                // and removes one for each converted column, so the count still holds as the loop
                // bound later.
                int colCount = oleDsExcle.Tables[0].Columns.Count;
                // Reset for every caption in the loop below. A true value means the trimmed header
                // matched.
                bool isExcelCloumnExit = false;
                // The builder is seeded with a line break so the Trim test below can tell whether
                // any missing-column message was appended after it.
                checkResultMsgSB.AppendLine("\r\n");

                // Every mapped caption must appear among the sheet headers. Each absent caption
                // appends its own line, so all of them are reported together before returning.
                foreach (var columDicItem in columnDictionary)
                {
                    isExcelCloumnExit = false;
                    foreach (DataColumn dcItem in oleDsExcle.Tables[0].Columns)
                    {
                        // Only the header text from the sheet is trimmed. The caption from
                        // configuration is compared exactly as stored.
                        if (dcItem.ColumnName.Trim() == columDicItem.Key)
                        {
                            isExcelCloumnExit = true;
                            break;
                        }
                    }
                    // No early exit inside the loop: the remaining captions are still checked so
                    // the message lists every absent one.
                    if (!isExcelCloumnExit)
                        checkResultMsgSB.AppendLine("\r\n导入文件不存在字段 " + columDicItem.Key + " 请检查文档格式是否有误");
                }
                // a missing column left a message beyond the seeded line break (Trim takes that break away)
                if (checkResultMsgSB.ToString().Trim() != string.Empty)
                    return null;

                // The builder is cleared before the extra-column check, so a message from that
                // check is the only text the caller then finds in it.
                checkResultMsgSB.Clear();

                // Each sheet column whose trimmed header is a mapped caption is renamed to its
                // property name. From here on, cells are addressed by property name, such as
                // Rows[j]["VehicleNo"].
                foreach (DataColumn columItem in oleDsExcle.Tables[0].Columns)
                {
                    string tmpColumName = string.Empty;
                    // TryGetValue leaves tmpColumName null for an unmapped header. The
                    // IsNullOrEmpty test then keeps that column's name unchanged.
                    columnDictionary.TryGetValue(columItem.ColumnName.Trim(), out tmpColumName);
                    if (!string.IsNullOrEmpty(tmpColumName))
                    {
                        columItem.ColumnName = tmpColumName;
                    }
                }
                //商品匹配所用的期间列
                var periodColumn = oleDsExcle.Tables[0].Columns.Contains("ExportDate") ? "ExportDate" : "ImportDate";

                // Columns are walked by index. A retyped column is put back at the same index, so
                // index i still points at the column just handled when the loop moves on.
                for (int i = 0; i < colCount; i++)
                {
                    // A column whose name is not a mapped property name is either tolerated
                    // because checkColumnList names it, or it makes the whole import return null
                    // with one message.
                    if (!columnDictionary.ContainsValue(oleDsExcle.Tables[0].Columns[i].ColumnName.Trim()))
                    {
                        string itemValue = "";
                        // Either branch yields the header text of the column. It is the value
                        // tested against checkColumnList and shown in the message.
                        var keyValue = columnDictionary.Where(item => item.Key.Trim() == oleDsExcle.Tables[0].Columns[i].ColumnName.Trim());
                        if (keyValue.Any())
                        { itemValue = keyValue.First().Key; }
                        else
                        { itemValue = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(); }
                        // Tolerated extra columns are neither validated nor retyped. They stay in
                        // the table as the loader produced them.
                        if (checkColumnList.Contains(itemValue)) continue;
                        checkResultMsgSB.Append("\r\n唯一比较对应料件序号栏位:  " + itemValue + "    不存在");
                        // This exit happens before any cell is checked and after the builder was
                        // cleared, so the builder holds only this one line for the caller.
                        return null;
                    }
                    #region 导入校验

                    // columName is the property name, since the column was renamed above.
                    // columnType is the DataType the loader gave the column, and it decides below
                    // whether cells are trimmed in place and whether the column gets retyped.
                    var columName = oleDsExcle.Tables[0].Columns[i].ColumnName;
                    var columnType = oleDsExcle.Tables[0].Columns[i].DataType; //Excel中原格式
                    var cloumnsettype = typeof(string); //更改Excel字段为程序中的字段格式
                    // ExtendType serves both as the target CLR type and as a validation kind.
                    // Values other than the four type names, such as the code and regex kinds
                    // handled below, fall to the default and keep the column as string.
                    var excelListFormat = columItems[columName]["ExtendType"]; //将EXCEL中格式改为对应程序中的字段格式
                    switch (excelListFormat)
                    {
                        case "System.String":
                            cloumnsettype = typeof(string);
                            break;
                        case "System.Decimal":
                            cloumnsettype = typeof(decimal);
                            break;
                        case "System.Int32":
                            cloumnsettype = typeof(int);
                            break;
                        case "System.DateTime":
                            cloumnsettype = typeof(DateTime);
                            break;
                        default:
                            cloumnsettype = typeof(string);
                            break;
                    }

                    // A maximum of -1 means no upper limit in the byte-length check below. The two
                    // fixed overrides cap MutipleOperSerialNo and ImportOrExport at 4 whatever the
                    // configuration says.
                    int AsColumnMaxVlaue = ASColumnMaxLength(columItems, columName);   //字段最大长度
                    // An empty cell has a byte count of 0, so any configured minimum above 0 turns
                    // an empty cell into an error for this column.
                    int AsColumnMinVlaue = ASColumnMinLength(columItems, columName); //字段最小长度
                    if (columName == "MutipleOperSerialNo") { AsColumnMaxVlaue = 4; }
                    if (columName == "ImportOrExport") { AsColumnMaxVlaue = 4; }


                    #region

                    //验证和保存更新到符合规范的值 
                    for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; j++)
                    {
                        // This is the caption used in every message for this column. First cannot
                        // come up empty here, because the column name already passed the
                        // ContainsValue check above.
                        string columnName = columnDictionary.First(item => item.Value == columName).Key;  //"序号"

                        // Only columns the loader typed as string are trimmed in place. The value
                        // below is trimmed either way, but several later steps read the cell
                        // itself rather than value.
                        if (columnType == typeof(string))
                        {
                            oleDsExcle.Tables[0].Rows[j][columName] = oleDsExcle.Tables[0].Rows[j][columName].ToString().Trim(); //去前后空格
                        }
                        // A DBNull cell gives an empty string here. Empty cells therefore skip the
                        // checks guarded by IsNullOrEmpty and reach the minimum-length check with
                        // a byte count of 0.
                        string value = oleDsExcle.Tables[0].Rows[j][columName].ToString().Trim();


                        // 海关编号范围校验
                        if (columName.Equals("VehicleNo") || columName.Equals("CustomsCode") || columName.Equals("ExportBillNo") || columName.Equals("ImportDate") || columName.Equals("ExportDate") || columName.Equals("declTrnRel") || columName.Equals("EntryId"))
                        {
                            // Empty values pass. A filled value must be exactly four uppercase
                            // letters or digits, or exactly ten digits: "AB12" and "1234567890"
                            // pass, while "ab12" and "12345" add an error.
                            if (!string.IsNullOrEmpty(value) && !Regex.IsMatch(value, "^([A-Z0-9]{4}|[0-9]{10})$"))
                            {
                                // Rows are reported as j + 2 because data row 0 sits under the
                                // header on sheet row 2. For example, j = 2 is reported as row 4.
                                errItems.Add(new ExcelImportErrorInfo()
                                {
                                    ExcelErrRow = j + 2,
                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                    ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！(输入你的单据的海关编号范围有问题)"
                                });
                            }
                        }
                        // 商品项号校验
                        if (columName.Equals("MutipleOperSerialNo") && !string.IsNullOrWhiteSpace(value))
                        {
                            // Length over 4 is tested first, and only values of 1 to 4 characters
                            // are tested for digits. So "12A" gets the digits message, and "12345"
                            // gets only the length message.
                            if (value.Length > 4)
                            {
                                errItems.Add(new ExcelImportErrorInfo()
                                {
                                    ExcelErrRow = j + 2,
                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                    ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！(商品项号最大长度不能超过4)"
                                });
                            }
                            else if (!Regex.IsMatch(value, @"^\d+$"))
                            {
                                errItems.Add(new ExcelImportErrorInfo()
                                {
                                    ExcelErrRow = j + 2,
                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                    ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！(商品项号只能为数字)"
                                });
                            }
                        }

                        // 根据长度范围准确赋值 maxvalue=-1则表示无限制长度
                        if ((System.Text.Encoding.Default.GetByteCount(value) > AsColumnMaxVlaue) && (AsColumnMaxVlaue != -1))
                        {
                            // Length is measured in bytes of Encoding.Default, not in characters,
                            // so a character outside ASCII can count for more than one. With a
                            // maximum of 10, eleven ASCII letters give 11 bytes and are reported.
                            errItems.Add(new ExcelImportErrorInfo()
                            {
                                ExcelErrRow = j + 2,
                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！(输入你的录入数据长度超出包信产生的范围，请核实单据接收FTP是否运行)"
                            });
                        }
                        else if (System.Text.Encoding.Default.GetByteCount(value) < AsColumnMinVlaue)
                        {
                            // The length tests and the branches below form one else-if chain. A
                            // value failing either length test skips every format check, code
                            // lookup and derived amount for this cell in this row.
                            string addMinvalueMsg = "(录入数据长度未达合理值)";
                            // Only the period and DecHeadCopDate columns get a format hint. Every
                            // other column gets the generic too-short text.
                            if (columName == "ImportDate" || columName == "ExportDate") addMinvalueMsg = "(录入数据长度未达合理值,应为YYYYMM格式)";
                            else if (columName == "DecHeadCopDate") addMinvalueMsg = "(录入数据长度未达合理值,应为YYYYMMDD格式)";
                            errItems.Add(new ExcelImportErrorInfo()
                            {
                                ExcelErrRow = j + 2,
                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！" + addMinvalueMsg
                            });
                        }
                        else if (columName == "ImportDate" || columName == "ExportDate")   //校验该字段属性质为年月类型的
                        {
                            // Only six-byte values get the year and month check. A period of any
                            // other length that passed the length bounds gets no period check
                            // here.
                            if (System.Text.Encoding.Default.GetByteCount(value) == 6)
                            {
                                // The first four characters are the year and the next two the
                                // month. A month part of 13 or a year part of 1999 sets the format
                                // message.
                                string yearValue = value.Substring(0, 4);
                                string monthValue = value.Substring(4, 2);
                                string periodMsg = string.Empty;
                                try
                                {
                                    // A year below 2000 or a month outside 1 to 12 sets the format
                                    // message. A year beyond next calendar year then replaces it
                                    // with the upper-bound message, which shows the current
                                    // yyyyMM.
                                    if (ETRIMP_Common.CommonFunctions.ToInt(yearValue) < 2000 || ETRIMP_Common.CommonFunctions.ToInt(monthValue) > 12 || ETRIMP_Common.CommonFunctions.ToInt(monthValue) < 1)
                                    {
                                        periodMsg = "(格式不对，应为YYYYMM格式且不早于2000年)";
                                    }
                                    // The upper bound comes from the machine clock at import time,
                                    // so the same sheet can pass on one machine and fail on
                                    // another whose clock differs.
                                    if (ETRIMP_Common.CommonFunctions.ToInt(yearValue) > DateTime.Now.Year + 1)
                                    {
                                        periodMsg = "(不能超过明年)当前年月:" + DateTime.Now.ToString("yyyyMM");
                                    }
                                }
                                catch (Exception)
                                {
                                    // A throw from ToInt on either part falls back to the same
                                    // format message as a bad range.
                                    periodMsg = "(格式不对，应为YYYYMM格式且不早于2000年)";
                                }
                                // An empty periodMsg means both parts passed, and no entry is
                                // added.
                                if (!string.IsNullOrEmpty(periodMsg))
                                {
                                    errItems.Add(new ExcelImportErrorInfo()
                                    {
                                        ExcelErrRow = j + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！" + periodMsg
                                    });
                                }
                            }
                        }
                        else if (columName == "DecHeadCopDate") //存在超过海关区间值,提示校验
                        {
                            string rangeMsg = string.Empty;
                            try
                            {
                                // The whole value is compared numerically with the number formed
                                // by its own first four characters and that number minus one.
                                // Substring throws for values shorter than four characters, and
                                // the catch turns that into the format message.
                                if (ETRIMP_Common.CommonFunctions.ToInt(value) < ETRIMP_Common.CommonFunctions.ToInt(value.Substring(0, 4)) - 1 || ETRIMP_Common.CommonFunctions.ToInt(value) > ETRIMP_Common.CommonFunctions.ToInt(value.Substring(0, 4)))
                                {
                                    rangeMsg = "(存在超过海关区间值)";
                                }
                            }
                            catch (Exception)
                            {
                                rangeMsg = "(格式错误)";
                            }
                            if (!string.IsNullOrEmpty(rangeMsg))
                            {
                                errItems.Add(new ExcelImportErrorInfo()
                                {
                                    ExcelErrRow = j + 2,
                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                    ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！" + rangeMsg
                                });
                            }
                        } //以下部分是对属性值进行特定要求的转换格式
                        else if (",CommDeclareEntity,DeclareEntity,SingleWindowDeclareEntity,".Contains("," + AsEntity.GetType().Name + ",") && "ImportOrExport".Equals(columName))
                        {
                            // The cell is read rather than value. For string-typed columns it was
                            // already trimmed above.
                            var tmpvalue = oleDsExcle.Tables[0].Rows[j][columName].ToString();

                            // The Chinese words are rewritten to the single letters I, E and B in
                            // the table itself. Letters already in that form pass unchanged.
                            // Anything else, including an empty cell, is reported.
                            if ("进口".Equals(tmpvalue)) { oleDsExcle.Tables[0].Rows[j][columName] = "I"; }
                            else if ("出口".Equals(tmpvalue)) { oleDsExcle.Tables[0].Rows[j][columName] = "E"; }
                            else if ("进出口".Equals(tmpvalue)) { oleDsExcle.Tables[0].Rows[j][columName] = "B"; }
                            else if (!"I".Equals(tmpvalue) && !"E".Equals(tmpvalue) && !"B".Equals(tmpvalue))
                            {
                                errItems.Add(new ExcelImportErrorInfo()
                                {
                                    ExcelErrRow = j + 2,
                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                    ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！(不属于标识原则)"
                                });
                            }
                        }
                        else if (",CommDeclContractEntity,CommDeclInvoiceEntity,".Contains("," + AsEntity.GetType().Name + ",") && "RelevanceSerialNo".Equals(columName))
                        {
                            var tmpValue = oleDsExcle.Tables[0].Rows[j][columName].ToString();
                            // An empty value passes. A filled RelevanceSerialNo must be exactly 10
                            // or 18 characters, counted in characters here rather than bytes.
                            if (!string.IsNullOrEmpty(tmpValue) && tmpValue.Length != 18 && tmpValue.Length != 10) //为空则跳过继续
                            {
                                errItems.Add(new ExcelImportErrorInfo()
                                {
                                    ExcelErrRow = j + 2,
                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                    ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(长度不正确)"
                                });
                            }
                        }
                        else if (",PacketListEntity,CommDeclPacketListEntity,".Contains("," + AsEntity.GetType().Name + ",") && "RelevanceNo".Equals(columName))
                        {
                            var tmpValue = oleDsExcle.Tables[0].Rows[j][columName].ToString();
                            // The same 10-or-18 rule applies to RelevanceNo for the packet-list
                            // entities. An empty value passes.
                            if (!string.IsNullOrEmpty(tmpValue) && tmpValue.Length != 18 && tmpValue.Length != 10) //为空则跳过继续
                            {
                                errItems.Add(new ExcelImportErrorInfo()
                                {
                                    ExcelErrRow = j + 2,
                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                    ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(长度不正确,应为10或18位)"
                                });
                            }
                        }
                        else
                        {
                            // The decimal branch and the branches after it are mutually exclusive.
                            // A decimal column never reaches the VehicleNo, commodity, code, regex
                            // or ExportBillNo checks.
                            if (cloumnsettype == typeof(decimal))
                            {
                                // DecimalFormat is split on its comma into two parts for
                                // CheckDecimalPrecision. A format without a comma skips the
                                // precision check entirely.
                                var decimalFormat = columItems[columName]["DecimalFormat"];
                                if (decimalFormat.Contains(","))
                                {
                                    // Any exception from splitting or from CheckDecimalPrecision
                                    // is swallowed, so such a cell simply gets no precision error.
                                    try
                                    {
                                        var formatParts = decimalFormat.Split(',');
                                        var valueParts = value.Split('.');
                                        if (formatParts.Length > 0 && formatParts[0] == "-1")
                                        {
                                            // A first part of -1 is replaced by 18 before the
                                            // check. For example, "-1,2" becomes {"18","2"}, and
                                            // value "123.45" is passed as {"123","45"}.
                                            formatParts[0] = "18";
                                        }
                                        // A non-empty result from CheckDecimalPrecision is
                                        // appended to the error text as returned.
                                        var precisionMsg = CheckDecimalPrecision(formatParts, valueParts);
                                        if (precisionMsg.Length > 0)
                                        {
                                            errItems.Add(new ExcelImportErrorInfo()
                                            {
                                                ExcelErrRow = j + 2,
                                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                                ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！" + precisionMsg
                                            });
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                // This check applies only under the E7 system version. For the two
                                // commodity entities, Qty and Price must parse through ToDecimal
                                // to a value above 0.
                                if (",CommDecMaterialEntity,CommDecProductEntity,".Contains("," + AsEntity.GetType().Name + ",") && ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.E7 && ",Qty,Price,".Contains("," + columName + ",") && !(ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j][columName].ToString()) > 0))
                                {
                                    errItems.Add(new ExcelImportErrorInfo()
                                    {
                                        ExcelErrRow = j + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！(必须大于0)"
                                    });
                                }
                                // The QP and E7 system versions apply different positive-value
                                // rules to the three declare entities. Any other version applies
                                // none of them.
                                if (",CommDeclareEntity,DeclareEntity,SingleWindowDeclareEntity,".Contains("," + AsEntity.GetType().Name + ","))
                                {
                                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.QP)
                                    {
                                        // Under QP, DeclQty, DeclPrice and DeclTotal must each be
                                        // above 0.
                                        if (",DeclQty,DeclPrice,DeclTotal,".Contains("," + columName + ",") && !(ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j][columName].ToString()) > 0))
                                        {
                                            errItems.Add(new ExcelImportErrorInfo()
                                            {
                                                ExcelErrRow = j + 2,
                                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                                ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！(必须大于0)"
                                            });
                                        }
                                        // ConfirmAmt may be 0 or negative only while EntryId is
                                        // empty. Reading Rows[j]["EntryId"] requires the table to
                                        // have that column.
                                        if (columName.Equals("ConfirmAmt") && ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j][columName].ToString()) <= 0 && !string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j]["EntryId"].ToString()))
                                        {
                                            errItems.Add(new ExcelImportErrorInfo()
                                            {
                                                ExcelErrRow = j + 2,
                                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                                ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！(存在报关单编号时必须大于0)"
                                            });
                                        }
                                        // DeductTax is recomputed from the cells as they stand
                                        // whenever any decimal column of a declare entity is
                                        // visited under QP, so the last visit decides the stored
                                        // value. For example, ConfirmAmt 250.5 and TaxRate 13 give
                                        // 32.565, rounded away from zero to 32.57. DeductTax,
                                        // ConfirmAmt and TaxRate must all exist as columns.
                                        oleDsExcle.Tables[0].Rows[j]["DeductTax"] = Math.Round(ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j]["ConfirmAmt"].ToString()) * ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j]["TaxRate"].ToString()) / 100, 2, MidpointRounding.AwayFromZero);
                                    }
                                    else if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.E7 && ",DeclQty,DeclTotal,".Contains("," + columName + ",") && !(ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j][columName].ToString()) > 0))
                                    {
                                        // Under E7, only DeclQty and DeclTotal must be above 0.
                                        // DeclPrice is not checked and DeductTax is not computed.
                                        errItems.Add(new ExcelImportErrorInfo()
                                        {
                                            ExcelErrRow = j + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                            ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！(必须大于0)"
                                        });
                                    }
                                }
                                // This conflict fires when ManualNo, ExportBillNo and ContractNo
                                // are all filled in the same row. All three columns must exist in
                                // the table.
                                if ("CommDecSBPGenEntity".Equals(AsEntity.GetType().Name) && !string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j]["ManualNo"].ToString()) && !string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j]["ExportBillNo"].ToString()) && !string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j]["ContractNo"].ToString()))
                                {
                                    // The entry is skipped when errItems already holds any error
                                    // for this row and column. The conflict is therefore reported
                                    // at most once per cell, and not at all if that cell already
                                    // failed another check.
                                    if (errItems.FirstOrDefault(item => item.ExcelErrRow == j + 2 && item.ExcelErrColumn == oleDsExcle.Tables[0].Columns[i].ColumnName.Trim()) == null)
                                    {
                                        errItems.Add(new ExcelImportErrorInfo()
                                        {
                                            ExcelErrRow = j + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                            ErrInfo = "第" + (j + 2) + "行,手册号、合同号与出口单号不能同时存在"
                                        });
                                    }
                                }
                                if ("CommDecProductEntity".Equals(AsEntity.GetType().Name) || "DecMaterialProductEntity".Equals(AsEntity.GetType().Name))
                                {
                                    // Quantity and UnitPrice are read as cell text at this point.
                                    // Columns later in the sheet may not have been retyped yet.
                                    var quantity = ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j]["Quantity"].ToString());
                                    var unitPrice = ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j]["UnitPrice"].ToString());
                                    // TotalPrice is rewritten as text from Quantity × UnitPrice,
                                    // passed to RoundDecimal with 2 as its second argument. For
                                    // example, Quantity 3 and UnitPrice 12.5 give a product of
                                    // 37.5.
                                    oleDsExcle.Tables[0].Rows[j]["TotalPrice"] = ETRIMP_Common.CommonFunctions.RoundDecimal(quantity * unitPrice, 2).ToString();
                                }
                                if (",PacketListEntity,CommDeclPacketListEntity,".Contains("," + AsEntity.GetType().Name + ","))
                                {
                                    // For packet-list entities, VatBase and VatRate must be above
                                    // 0. VatAmount is recomputed after either is visited.
                                    if (",VatBase,VatRate,".Contains("," + columName + ","))
                                    {
                                        if (!(ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j][columName].ToString()) > 0))
                                        {
                                            errItems.Add(new ExcelImportErrorInfo()
                                            {
                                                ExcelErrRow = j + 2,
                                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                                ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(必须大于0)"
                                            });
                                        }
                                        // VatAmount is VatBase × VatRate / 100, rounded to 2
                                        // places away from zero. For example, 200 and 6 give 12,
                                        // and 12.5 and 3 give 0.375, which rounds to 0.38.
                                        oleDsExcle.Tables[0].Rows[j]["VatAmount"] = Math.Round(ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j]["VatBase"].ToString()) * ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j]["VatRate"].ToString()) / 100, 2, MidpointRounding.AwayFromZero);
                                    }
                                    // Weight may be 0 but not negative. The check uses the cell
                                    // text parsed by ToDecimal.
                                    if ("Weight".Equals(columName) && ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j][columName].ToString()) < 0)
                                    {
                                        errItems.Add(new ExcelImportErrorInfo()
                                        {
                                            ExcelErrRow = j + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                            ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(不能小于0)"
                                        });
                                    }
                                }
                                if (",ProductTabEntity,SeriesProductEntity,".Contains("," + AsEntity.GetType().Name + ","))
                                {
                                    // For these two product entities, Price must be above 0.
                                    if (",Price,".Contains("," + columName + ",") && !(ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j][columName].ToString()) > 0))
                                    {
                                        errItems.Add(new ExcelImportErrorInfo()
                                        {
                                            ExcelErrRow = j + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                            ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(必须大于0)"
                                        });
                                    }
                                    // DutyAmount is recomputed from DutyRate × TotalPrice / 100 on
                                    // every decimal column visit for these entities. For example,
                                    // DutyRate 10 and TotalPrice 37.5 give 3.75.
                                    oleDsExcle.Tables[0].Rows[j]["DutyAmount"] = Math.Round(ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j]["DutyRate"].ToString()) * ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j]["TotalPrice"].ToString()) / 100, 2, MidpointRounding.AwayFromZero);
                                }
                            }
                            else if (columName == "VehicleNo")
                            {
                                var vehicleNo = oleDsExcle.Tables[0].Rows[j][columName].ToString();
                                // When VehicleNo has more than six characters, its first six must
                                // equal the ExportDate cell text, so "123456X" needs ExportDate
                                // "123456". Shorter values are not compared. The ExportDate column
                                // must exist.
                                if (vehicleNo.Length > 6 && vehicleNo.Substring(0, 6) != oleDsExcle.Tables[0].Rows[j]["ExportDate"].ToString())
                                {
                                    errItems.Add(new ExcelImportErrorInfo()
                                    {
                                        ExcelErrRow = j + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo = "第" + (j + 2) + "行,车辆编号前6位与出口日期不一致"
                                    });
                                }
                            }
                            ////格式转换 -----需要海关编码
                            else if (columName.Equals("CommodityNo") && columItems[columName]["ExtendType"].ToUpper().Equals("CMCODE"))
                            {
                                // Unlike the code-range check near the top of the row loop, this
                                // pattern has no empty-value exception, so an empty CommodityNo is
                                // reported too.
                                if (!Regex.IsMatch(value, "^([A-Z0-9]{4}|[0-9]{10})$"))
                                {
                                    errItems.Add(new ExcelImportErrorInfo()
                                    {
                                        ExcelErrRow = j + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！(输入你的单据的海关编号范围有问题)"
                                    });
                                }
                                // The cache key is the code text followed by the period column's
                                // cell text, so the same code under another period is looked up
                                // again. FuzzyMatchCommonCommodity is a member rather than a
                                // local, and a stored null records a code that had no match.
                                var commodityKey = oleDsExcle.Tables[0].Rows[j][columName].ToString() + oleDsExcle.Tables[0].Rows[j][periodColumn];
                                // A cache hit fills Name and Unit1 only, and TaxRate is filled
                                // only on the lookup path below. A cached null changes nothing and
                                // adds no error.
                                if (FuzzyMatchCommonCommodity.ContainsKey(commodityKey))
                                {
                                    var matchedCommodity = FuzzyMatchCommonCommodity[commodityKey];
                                    if (matchedCommodity != null)
                                    {
                                        if (oleDsExcle.Tables[0].Columns.Contains("Name"))
                                        {
                                            // Operator precedence makes this (neither
                                            // ProductTabEntity nor SeriesProductEntity) or Name
                                            // empty. For those two entities a Name typed in the
                                            // sheet is kept; for every other entity it is
                                            // overwritten by the matched name.
                                            if (!"ProductTabEntity".Equals(AsEntity.GetType().Name) && !"SeriesProductEntity".Equals(AsEntity.GetType().Name) || string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j]["Name"].ToString()))
                                                oleDsExcle.Tables[0].Rows[j]["Name"] = matchedCommodity.cmname;
                                        }
                                        // Unit1 is overwritten whenever the table has that column,
                                        // whatever the sheet held.
                                        if (oleDsExcle.Tables[0].Columns.Contains("Unit1"))
                                        { oleDsExcle.Tables[0].Rows[j]["Unit1"] = matchedCommodity.cmunit; }
                                    }
                                }
                                else
                                {
                                    // On a cache miss, Collections_Cmcode is scanned for the exact
                                    // code text, ignoring the row's period.
                                    var commodityList = Collections_Cmcode.Where(o => o.cmcode == oleDsExcle.Tables[0].Rows[j][columName].ToString());
                                    if (commodityList.Any())
                                    {
                                        // The entry with the greatest st_date is used. If several
                                        // share that date, the first in collection order wins for
                                        // Name, Unit1 and TaxRate alike.
                                        var latestDate = commodityList.Max(c => c.st_date); //最新数据
                                        if (oleDsExcle.Tables[0].Columns.Contains("Name"))
                                        {
                                            if (!"ProductTabEntity".Equals(AsEntity.GetType().Name) && !"SeriesProductEntity".Equals(AsEntity.GetType().Name) || string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j]["Name"].ToString()))
                                                oleDsExcle.Tables[0].Rows[j]["Name"] = commodityList.Where(c => c.st_date == latestDate).First().cmname;
                                        }
                                        if (oleDsExcle.Tables[0].Columns.Contains("Unit1"))
                                        { oleDsExcle.Tables[0].Rows[j]["Unit1"] = commodityList.Where(c => c.st_date == latestDate).First().cmunit; }
                                        if (oleDsExcle.Tables[0].Columns.Contains("TaxRate"))
                                        {
                                            // TaxRate is filled only when the cell is empty.
                                            // string.Concat turns DBNull into an empty string, so
                                            // an empty numeric cell counts as empty too.
                                            oleDsExcle.Tables[0].Rows[j]["TaxRate"] = string.IsNullOrEmpty(string.Concat(oleDsExcle.Tables[0].Rows[j]["TaxRate"])) ? (object)commodityList.Where(c => c.st_date == latestDate).First().cmtsl : oleDsExcle.Tables[0].Rows[j]["TaxRate"];
                                        }
                                        // The latest-dated entry is cached under the period key,
                                        // so later rows with the same code and period reuse it
                                        // without scanning.
                                        FuzzyMatchCommonCommodity[commodityKey] = commodityList.Where(c => c.st_date == latestDate).First();
                                    }
                                    else
                                    {
                                        // The miss is recorded so later rows with this key skip
                                        // the scan. No error is reported for an unknown code in
                                        // this branch.
                                        FuzzyMatchCommonCommodity[commodityKey] = null;
                                    }
                                }
                            }
                            //用基础代码匹配更新名称
                            else if (columItems[columName]["ExtendType"].ToUpper().Contains("CODE"))
                            {
                                // Any ExtendType containing CODE lands in this branch. Each
                                // following if handles one exact kind for one column name, so
                                // other kind and column pairs pass without checks. CMCODEDATE
                                // resolves the commodity valid at a date and, unlike CMCODE,
                                // reports a code with no match.
                                if (columItems[columName]["ExtendType"].ToUpper().Equals("CMCODEDATE") && columName == "CommodityNo" && !string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j][columName].ToString()))
                                {
                                    // ProdProductSingleEntity keys its lookups by the row's
                                    // DeclarationDate. Every other entity uses the period column.
                                    if (AsEntity.GetType().Name == "ProdProductSingleEntity")
                                    {
                                        // DeclarationDate goes through CommonFunctions.ToDateTime
                                        // and Convert.ToDateTime. Its yyyyMMdd form builds a key
                                        // separate from the period-keyed entries.
                                        var declarationDate = Convert.ToDateTime(ETRIMP_Common.CommonFunctions.ToDateTime(oleDsExcle.Tables[0].Rows[j]["DeclarationDate"].ToString()));
                                        var dateKey = oleDsExcle.Tables[0].Rows[j][columName].ToString() + declarationDate.ToString("yyyyMMdd");
                                        if (FuzzyMatchCommonCommodity.ContainsKey(dateKey))
                                        {
                                            // A cached null for this key reports the
                                            // not-in-base-data error on every row that reaches it.
                                            var matchedCommodity = FuzzyMatchCommonCommodity[dateKey];
                                            if (matchedCommodity != null)
                                            {
                                                if (oleDsExcle.Tables[0].Columns.Contains("Name"))
                                                {
                                                    if (!"ProductTabEntity".Equals(AsEntity.GetType().Name) && !"SeriesProductEntity".Equals(AsEntity.GetType().Name) || string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j]["Name"].ToString()))
                                                        oleDsExcle.Tables[0].Rows[j]["Name"] = matchedCommodity.cmname;
                                                }
                                                if (oleDsExcle.Tables[0].Columns.Contains("Unit1"))
                                                { oleDsExcle.Tables[0].Rows[j]["Unit1"] = matchedCommodity.cmunit; }
                                                // DutyRate is read as an int, so a cell reading as 0
                                                // is treated as unset. On a cache hit, the whole
                                                // zssl_set text is written and DutyAmount is
                                                // recomputed with TotalPrice.
                                                var dutyRate = oleDsExcle.Tables[0].Columns.Contains("DutyRate") ? ETRIMP_Common.CommonFunctions.ToInt(oleDsExcle.Tables[0].Rows[j]["DutyRate"].ToString()) : 0;
                                                if (oleDsExcle.Tables[0].Columns.Contains("DutyRate") && dutyRate == 0)
                                                {
                                                    oleDsExcle.Tables[0].Rows[j]["DutyRate"] = matchedCommodity.zssl_set;
                                                    oleDsExcle.Tables[0].Rows[j]["DutyAmount"] = Math.Round(ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j]["DutyRate"].ToString()) * ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j]["TotalPrice"].ToString()) / 100, 2, MidpointRounding.AwayFromZero);
                                                }
                                            }
                                            else
                                            {
                                                errItems.Add(new ExcelImportErrorInfo()
                                                {
                                                    ExcelErrRow = j + 2,
                                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                                    ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(基础数据中不存在)"
                                                });
                                            }
                                        }
                                        else
                                        {
                                            // Only entries for this code dated on or before the
                                            // declaration date qualify. The first in collection
                                            // order is used, not necessarily the latest.
                                            var dateCommodityList = Collections_Cmcode.Where(o => o.cmcode == oleDsExcle.Tables[0].Rows[j][columName].ToString() && o.st_date <= declarationDate);
                                            if (dateCommodityList.Any())
                                            {
                                                // The key was checked absent just above, so Add
                                                // cannot meet a duplicate here.
                                                FuzzyMatchCommonCommodity.Add(dateKey, dateCommodityList.First());
                                                if (oleDsExcle.Tables[0].Columns.Contains("Name"))
                                                {
                                                    if (!"ProductTabEntity".Equals(AsEntity.GetType().Name) && !"SeriesProductEntity".Equals(AsEntity.GetType().Name) || string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j]["Name"].ToString()))
                                                        oleDsExcle.Tables[0].Rows[j]["Name"] = dateCommodityList.First().cmname;
                                                }
                                                if (oleDsExcle.Tables[0].Columns.Contains("Unit1"))
                                                { oleDsExcle.Tables[0].Rows[j]["Unit1"] = dateCommodityList.First().cmunit; }
                                                var dutyRate = oleDsExcle.Tables[0].Columns.Contains("DutyRate") ? ETRIMP_Common.CommonFunctions.ToInt(oleDsExcle.Tables[0].Rows[j]["DutyRate"].ToString()) : 0;
                                                if (oleDsExcle.Tables[0].Columns.Contains("DutyRate") && dutyRate == 0)
                                                {
                                                    var dutyRateSet = dateCommodityList.First().zssl_set;
                                                    // zssl_set may hold several comma-separated rates,
                                                    // and only the first is written. For example, "5,10"
                                                    // writes "5", and DutyAmount becomes 5 × TotalPrice
                                                    // / 100 rounded to 2 places.
                                                    var dutyRates = dutyRateSet.Split(',');
                                                    oleDsExcle.Tables[0].Rows[j]["DutyRate"] = dutyRates.First();
                                                    oleDsExcle.Tables[0].Rows[j]["DutyAmount"] = Math.Round(ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j]["DutyRate"].ToString()) * ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[j]["TotalPrice"].ToString()) / 100, 2, MidpointRounding.AwayFromZero);
                                                }
                                            }
                                            else
                                            {
                                                // The null entry makes later rows with the same code
                                                // and date report the error through the cache path
                                                // without scanning again.
                                                FuzzyMatchCommonCommodity.Add(dateKey, null);
                                                errItems.Add(new ExcelImportErrorInfo()
                                                {
                                                    ExcelErrRow = j + 2,
                                                    ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                                    ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(基础数据中不存在)"
                                                });
                                            }
                                        }
                                    }
                                    else if (FuzzyMatchCommonCommodity.ContainsKey(oleDsExcle.Tables[0].Rows[j][columName].ToString() + oleDsExcle.Tables[0].Rows[j][periodColumn]))
                                    {
                                        // Other entities key by code plus period cell, the same
                                        // form the CMCODE branch uses, so entries made there are
                                        // reused here and vice versa.
                                        var matchedCommodity = FuzzyMatchCommonCommodity[oleDsExcle.Tables[0].Rows[j][columName].ToString() + oleDsExcle.Tables[0].Rows[j][periodColumn]];
                                        if (matchedCommodity != null)
                                        {
                                            if (oleDsExcle.Tables[0].Columns.Contains("Name"))
                                            {
                                                if (!"ProductTabEntity".Equals(AsEntity.GetType().Name) && !"SeriesProductEntity".Equals(AsEntity.GetType().Name) || string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j]["Name"].ToString()))
                                                    oleDsExcle.Tables[0].Rows[j]["Name"] = matchedCommodity.cmname;
                                            }
                                            if (oleDsExcle.Tables[0].Columns.Contains("Unit1"))
                                            { oleDsExcle.Tables[0].Rows[j]["Unit1"] = matchedCommodity.cmunit; }
                                        }
                                        else
                                        {
                                            errItems.Add(new ExcelImportErrorInfo()
                                            {
                                                ExcelErrRow = j + 2,
                                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                                ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(基础数据中不存在)"
                                            });
                                        }
                                    }
                                    else
                                    {
                                        // The period cell is converted with the "yyyyMMdd" format
                                        // argument. Only entries dated on or before that result
                                        // qualify.
                                        var periodDate = ETRIMP_Common.CommonFunctions.ToDateTime(oleDsExcle.Tables[0].Rows[j][periodColumn].ToString(), "yyyyMMdd");
                                        var periodCommodityList = Collections_Cmcode.Where(o => o.cmcode == oleDsExcle.Tables[0].Rows[j][columName].ToString() && o.st_date <= periodDate);
                                        // The first qualifying entry in collection order fills
                                        // Name and Unit1 and is cached under the period key.
                                        if (periodCommodityList.Any())
                                        {
                                            if (oleDsExcle.Tables[0].Columns.Contains("Name"))
                                            {
                                                if (!"ProductTabEntity".Equals(AsEntity.GetType().Name) && !"SeriesProductEntity".Equals(AsEntity.GetType().Name) || string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j]["Name"].ToString()))
                                                    oleDsExcle.Tables[0].Rows[j]["Name"] = periodCommodityList.First().cmname;
                                            }
                                            if (oleDsExcle.Tables[0].Columns.Contains("Unit1"))
                                            { oleDsExcle.Tables[0].Rows[j]["Unit1"] = periodCommodityList.First().cmunit; }
                                            FuzzyMatchCommonCommodity[oleDsExcle.Tables[0].Rows[j][columName].ToString() + oleDsExcle.Tables[0].Rows[j][periodColumn]] = periodCommodityList.First();
                                        }
                                        else
                                        {
                                            // The miss is cached as null and reported. Later rows
                                            // with the same key are reported from the cache path.
                                            FuzzyMatchCommonCommodity[oleDsExcle.Tables[0].Rows[j][columName].ToString() + oleDsExcle.Tables[0].Rows[j][periodColumn]] = null;
                                            errItems.Add(new ExcelImportErrorInfo()
                                            {
                                                ExcelErrRow = j + 2,
                                                ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                                ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(基础数据中不存在)"
                                            });
                                        }
                                    }
                                }
                                //关区代码
                                if (columItems[columName]["ExtendType"].ToUpper().Equals("HGCODE") && columName == "CustomsPort" && !string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j][columName].ToString()))
                                {
                                    // The customs-port code must exist in Collections_Hgcode.
                                    // CustomsPortName is filled only when the table has that
                                    // column, and empty cells skip the lookup.
                                    var hgcodeList = Collections_Hgcode.Where(o => o.hgcode == oleDsExcle.Tables[0].Rows[j][columName].ToString());
                                    if (hgcodeList.Any())
                                    {
                                        if (oleDsExcle.Tables[0].Columns.Contains("CustomsPortName"))
                                        { oleDsExcle.Tables[0].Rows[j]["CustomsPortName"] = hgcodeList.First().hgname; }
                                    }
                                    else
                                    {
                                        errItems.Add(new ExcelImportErrorInfo()
                                        {
                                            ExcelErrRow = j + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                            ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(基础数据中不存在)"
                                        });
                                    }
                                }
                                //币制
                                if (columItems[columName]["ExtendType"].ToUpper().Equals("BICODE") && columName == "Currency" && !string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j][columName].ToString()))
                                {
                                    // Either the currency code or its name is accepted. A match
                                    // rewrites the cell to the code, so later steps and the entity
                                    // see the code, while CurrencyName receives the name.
                                    var bicodeList = Collections_Bicode.Where(o => o.bicode == oleDsExcle.Tables[0].Rows[j][columName].ToString() || o.biname == oleDsExcle.Tables[0].Rows[j][columName].ToString());
                                    if (bicodeList.Any())
                                    {
                                        oleDsExcle.Tables[0].Rows[j][columName] = bicodeList.First().bicode;
                                        if (oleDsExcle.Tables[0].Columns.Contains("CurrencyName"))
                                        { oleDsExcle.Tables[0].Rows[j]["CurrencyName"] = bicodeList.First().biname; }
                                    }
                                    else
                                    {
                                        errItems.Add(new ExcelImportErrorInfo()
                                        {
                                            ExcelErrRow = j + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                            ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(基础数据中不存在)"
                                        });
                                    }
                                }
                                //贸易方式
                                if (columItems[columName]["ExtendType"].ToUpper().Equals("TDCODE") && columName == "TradeMode" && !string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j][columName].ToString()))
                                {
                                    // The trade mode code must exist in Collections_Tdcode.
                                    // TradeModeName is filled when that column exists; otherwise
                                    // the row is reported.
                                    var tdcodeList = Collections_Tdcode.Where(o => o.tdcode == oleDsExcle.Tables[0].Rows[j][columName].ToString());
                                    if (tdcodeList.Any())
                                    {
                                        if (oleDsExcle.Tables[0].Columns.Contains("TradeModeName"))
                                        { oleDsExcle.Tables[0].Rows[j]["TradeModeName"] = tdcodeList.First().tdname; }
                                    }
                                    else
                                    {
                                        errItems.Add(new ExcelImportErrorInfo()
                                        {
                                            ExcelErrRow = j + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                            ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(基础数据中不存在)"
                                        });
                                    }
                                }
                                //部门
                                if (columItems[columName]["ExtendType"].ToUpper().Equals("DPCODE") && columName == "DeptCode" && !string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j][columName].ToString()))
                                {
                                    // The department code must exist in Collections_Dpcode.
                                    // DeptName is filled when that column exists; otherwise the
                                    // row is reported.
                                    var dpcodeList = Collections_Dpcode.Where(o => o.dpcode == oleDsExcle.Tables[0].Rows[j][columName].ToString());
                                    if (dpcodeList.Any())
                                    {
                                        if (oleDsExcle.Tables[0].Columns.Contains("DeptName"))
                                        { oleDsExcle.Tables[0].Rows[j]["DeptName"] = dpcodeList.First().dpname; }
                                    }
                                    else
                                    {
                                        errItems.Add(new ExcelImportErrorInfo()
                                        {
                                            ExcelErrRow = j + 2,
                                            ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                            ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(基础数据中不存在)"
                                        });
                                    }
                                }
                            }
                            else if (columItems[columName]["ExtendType"].ToUpper().Contains("REGEX"))
                            {
                                // The full ExtendType text is passed to IsMatchExtendType with the
                                // cell text. A false result reports a format error.
                                if (!IsMatchExtendType(columItems[columName]["ExtendType"], oleDsExcle.Tables[0].Rows[j][columName].ToString()))
                                {
                                    errItems.Add(new ExcelImportErrorInfo()
                                    {
                                        ExcelErrRow = j + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName.ToString() + ")不对！(格式不符合要求)"
                                    });
                                }
                            }
                            else if (oleDsExcle.Tables[0].Columns.Contains("ExportBillNo") && oleDsExcle.Tables[0].Columns.Contains("ManualNo") && ",ExportBillNo,".Contains("," + columName + ",") && columName == "ExportBillNo")
                            {
                                // This applies only when both ExportBillNo and ManualNo columns
                                // exist. An empty ExportBillNo needs a ManualNo, and a filled one
                                // shorter than 21 characters needs one too: a 20-character bill
                                // with empty ManualNo is reported, while a 21-character one is
                                // not.
                                if (oleDsExcle.Tables[0].Rows[j][columName].ToString().Length == 0 && oleDsExcle.Tables[0].Rows[j]["ManualNo"].ToString().Length == 0)
                                {
                                    errItems.Add(new ExcelImportErrorInfo()
                                    {
                                        ExcelErrRow = j + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！" + columnName + "不能与手册号同时为空"
                                    });
                                }
                                else if (oleDsExcle.Tables[0].Rows[j][columName].ToString().Length < 21 && oleDsExcle.Tables[0].Rows[j]["ManualNo"].ToString().Length == 0)
                                {
                                    errItems.Add(new ExcelImportErrorInfo()
                                    {
                                        ExcelErrRow = j + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo = "第" + (j + 2) + "行,EXCEL(" + columnName + ")不对！(长度不足21位时手册号不能为空)"
                                    });
                                }
                            }
                        }
                        //按最大长度左补零
                        if (",SerialNo,".Contains("," + columName + ",") && !string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[j][columName].ToString()))
                        {
                            // Padding runs for every row outside the validation chain, after the
                            // length check, so the padded value is not measured again. With a
                            // maximum of 5, "12" becomes "00012". A maximum of -1 makes PadLeft
                            // throw ArgumentOutOfRangeException and cancels the import.
                            oleDsExcle.Tables[0].Rows[j][columName] = oleDsExcle.Tables[0].Rows[j][columName].ToString().PadLeft(AsColumnMaxVlaue, '0');
                        }
                    }
                    #endregion

                    //更新符合属性类型的值
                    if (cloumnsettype != columnType)
                    {
                        // Retyping builds a new column of the target type, fills it row by row,
                        // removes the original and gives the new column the property name. Columns
                        // already of the target type are left as they are.
                        DataColumn column = new DataColumn();
                        column.ColumnName = columName + "_TEMP";
                        column.DataType = cloumnsettype;
                        oleDsExcle.Tables[0].Columns.Add(column);
                        // After SetOrdinal(i) the original sits at i + 1 until removed. Columns[i]
                        // inside the conversion loops therefore refers to the temporary column.
                        oleDsExcle.Tables[0].Columns[column.ColumnName].SetOrdinal(i);

                        if (cloumnsettype == typeof(string))
                        {
                            for (int row = 0; row < oleDsExcle.Tables[0].Rows.Count; row++)
                            {
                                // DBNull becomes an empty string here, so empty cells end up as ""
                                // rather than null.
                                oleDsExcle.Tables[0].Rows[row][columName + "_TEMP"] = oleDsExcle.Tables[0].Rows[row][columName].ToString();
                            }
                            oleDsExcle.Tables[0].Columns.Remove(columName);
                            oleDsExcle.Tables[0].Columns[columName + "_TEMP"].ColumnName = columName;
                        }
                        else if (cloumnsettype == typeof(DateTime))
                        {
                            for (int row = 0; row < oleDsExcle.Tables[0].Rows.Count; row++)
                            {
                                // The source text is trimmed. The temporary cell stays DBNull for
                                // any row that is skipped or fails.
                                string tmpimportdate = oleDsExcle.Tables[0].Rows[row][columName].ToString().Trim();  //源字段
                                try
                                {
                                    // Non-empty text under 8 characters, such as a six-character
                                    // yyyyMM value, is reported, and the row is skipped.
                                    if (tmpimportdate.Length != 0 && tmpimportdate.Length < 8)
                                    {
                                        string tmpcloumName = columnDictionary.First(item => item.Value == columName).Key;  //显示用
                                        errItems.Add(new ExcelImportErrorInfo()
                                        {
                                            ExcelErrRow = row + 2,
                                            ExcelErrColumn = columName.Trim(),
                                            ErrInfo = "第" + (row + 2) + "行,EXCEL(" + tmpcloumName.ToString() + ")不对！(日期格式应介于yyyyMMdd～yyyyMM之间)"
                                        });
                                        continue;
                                    }
                                    try
                                    {
                                        // Convert.ToDateTime parses with the current culture.
                                        // Empty text becomes DateTime.MinValue instead of null.
                                        if (string.IsNullOrEmpty(tmpimportdate))
                                        {
                                            oleDsExcle.Tables[0].Rows[row][columName + "_TEMP"] = Convert.ToDateTime("0001-01-01");
                                        }
                                        else
                                            oleDsExcle.Tables[0].Rows[row][columName + "_TEMP"] = Convert.ToDateTime(tmpimportdate);
                                    }
                                    catch //存在yyyyMMdd，其他格式则需处理
                                    {
                                        // This is reached when the culture parse rejects the text.
                                        // Eight dashless characters read as yyyyMMdd get dashes
                                        // inserted and are parsed again.
                                        if (tmpimportdate.Length == 8 && !tmpimportdate.Contains("-"))
                                        {
                                            tmpimportdate = tmpimportdate.Substring(0, 4) + "-" + tmpimportdate.Substring(4, 2) + "-" + tmpimportdate.Substring(6, 2);
                                            oleDsExcle.Tables[0].Rows[row][columName + "_TEMP"] = (Convert.ToDateTime(tmpimportdate) < Convert.ToDateTime("0001-01-01") ? Convert.ToDateTime("0001-01-01") : Convert.ToDateTime(tmpimportdate));
                                        }
                                        else if (tmpimportdate.Length >= 8 && tmpimportdate.Length < 10 && tmpimportdate.Contains("-")) //yyyy-MM-dd
                                        {
                                            // Dashed text of 8 or 9 characters is parsed again as
                                            // it is. If that throws too, the outer catch reports
                                            // the row.
                                            oleDsExcle.Tables[0].Rows[row][columName + "_TEMP"] = (Convert.ToDateTime(tmpimportdate) < Convert.ToDateTime("0001-01-01") ? Convert.ToDateTime("0001-01-01") : Convert.ToDateTime(tmpimportdate));
                                        }
                                        else if (tmpimportdate.Length >= 10)
                                        {
                                            // For 10 or more characters, characters 0–3, 4–5 and
                                            // 8–9 are joined as year-month-day, and characters 6–7
                                            // are left out.
                                            tmpimportdate = tmpimportdate.Substring(0, 4) + "-" + tmpimportdate.Substring(4, 2) + "-" + tmpimportdate.Substring(8, 2);
                                            oleDsExcle.Tables[0].Rows[row][columName + "_TEMP"] = (Convert.ToDateTime(tmpimportdate) < Convert.ToDateTime("0001-01-01") ? Convert.ToDateTime("0001-01-01") : Convert.ToDateTime(tmpimportdate));
                                        }
                                        else //Excel序列日期
                                        {
                                            // Text left over by the branches above goes through
                                            // ToInt as an Excel serial day number and
                                            // DateTime.FromOADate.
                                            tmpimportdate = DateTime.FromOADate(ETRIMP_Common.CommonFunctions.ToInt(oleDsExcle.Tables[0].Rows[row][columName].ToString())).ToString("yyyy-MM-dd");
                                            oleDsExcle.Tables[0].Rows[row][columName + "_TEMP"] = (Convert.ToDateTime(tmpimportdate) < Convert.ToDateTime("0001-01-01") ? Convert.ToDateTime("0001-01-01") : Convert.ToDateTime(tmpimportdate));
                                        }
                                    }
                                }
                                catch (Exception) //转换错误
                                {
                                    // Any throw from the parsing above lands here. The row is
                                    // reported with the caption, and its temporary cell stays
                                    // DBNull.
                                    var tmpcloumName = columnDictionary.First(item => item.Value == columName).Key;
                                    errItems.Add(new ExcelImportErrorInfo()
                                    {
                                        ExcelErrRow = row + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo = "第" + (row + 2) + "行,EXCEL(" + tmpcloumName.ToString() + ")不对！(日期格式应介于yyyyMMdd～yyyyMM之间)"
                                    });
                                }
                            }
                            // Removing the original and renaming the temporary column keeps both
                            // the property name and the column position.
                            oleDsExcle.Tables[0].Columns.Remove(columName);
                            oleDsExcle.Tables[0].Columns[columName + "_TEMP"].ColumnName = columName;

                        }
                        else if (cloumnsettype == typeof(int))
                        {
                            for (int row = 0; row < oleDsExcle.Tables[0].Rows.Count; row++)
                            {
                                try
                                {
                                    // Whatever ToInt returns is stored. Only a throw from ToInt
                                    // produces an error entry.
                                    oleDsExcle.Tables[0].Rows[row][columName + "_TEMP"] = ETRIMP_Common.CommonFunctions.ToInt(oleDsExcle.Tables[0].Rows[row][columName].ToString());
                                }
                                catch (Exception)
                                {
                                    var tmpcloumName = columnDictionary.First(item => item.Value == columName).Key;
                                    errItems.Add(new ExcelImportErrorInfo()
                                    {
                                        ExcelErrRow = row + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo = "第" + (row + 2) + "行,EXCEL(" + tmpcloumName.ToString() + ")不对！(格式错误)"
                                    });
                                }
                            }
                            oleDsExcle.Tables[0].Columns.Remove(columName);
                            oleDsExcle.Tables[0].Columns[columName + "_TEMP"].ColumnName = columName;
                        }
                        else if (cloumnsettype == typeof(decimal))
                        {
                            for (int row = 0; row < oleDsExcle.Tables[0].Rows.Count; row++)
                            {
                                try
                                {
                                    try
                                    {
                                        // Whatever ToDecimal returns is stored. Only a throw from
                                        // both attempts reaches the error entry below.
                                        oleDsExcle.Tables[0].Rows[row][columName + "_TEMP"] = ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[row][columName].ToString());
                                    }
                                    catch
                                    {
                                        oleDsExcle.Tables[0].Rows[row][columName + "_TEMP"] = ETRIMP_Common.CommonFunctions.ToDecimal(oleDsExcle.Tables[0].Rows[row][columName].ToString());
                                    }
                                }
                                catch (Exception)
                                {
                                    var tmpcloumName = columnDictionary.First(item => item.Value == columName).Key;
                                    errItems.Add(new ExcelImportErrorInfo()
                                    {
                                        ExcelErrRow = row + 2,
                                        ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(),
                                        ErrInfo = "第" + (row + 2) + "行,EXCEL(" + tmpcloumName.ToString() + ")不对！(格式错误)"
                                    });
                                }
                            }
                            // After this rename the column holds decimals. Checks in later columns
                            // that read this cell see the decimal's text rather than the sheet's.
                            oleDsExcle.Tables[0].Columns.Remove(columName);
                            oleDsExcle.Tables[0].Columns[columName + "_TEMP"].ColumnName = columName;
                        }
                    }

                    #endregion
                }

                #region //重复项校验

                // The duplicate checks run once over all rows after every column is converted.
                // Each adds at most one sheet-level entry with row 0, not one per row.
                if (oleDsExcle.Tables[0].Columns.Contains("VehicleNo") && oleDsExcle.Tables[0].Columns.Contains("CustomsCode"))
                {
                    // The key joins the VehicleNo and CustomsCode text. Any key occurring more
                    // than once triggers the error.
                    var keyRows = from row in oleDsExcle.Tables[0].AsEnumerable()
                                  select new { RowKey = row["VehicleNo"].ToString() + row["CustomsCode"].ToString() };
                    var repeatRows = from item in keyRows
                                     group item by item.RowKey into g
                                     from repeatItem in g
                                     where g.Count() > 1
                                     select repeatItem;
                    // Only the existence of a repeated key matters here, not which rows repeat.
                    if (repeatRows.ToList().Count > 0)
                    {
                        errItems.Add(new ExcelImportErrorInfo()
                        {
                            ExcelErrRow = 0,
                            ExcelErrColumn = "VehicleNoCustomsCode",
                            ErrInfo = "存在重复的车辆编号和报关单编号"
                        });
                    }
                }
                else if ("CommDeclBillOfLadingEntity,CommDeclareEntity".Contains(AsEntity.GetType().Name))
                {
                    // For entity names found in the listed text, the VehicleNo plus ExportBillNo
                    // pair must be unique when both columns exist. This branch is skipped when the
                    // table has CustomsCode.
                    if (oleDsExcle.Tables[0].Columns.Contains("VehicleNo") && oleDsExcle.Tables[0].Columns.Contains("ExportBillNo"))
                    {
                        var repeatRows = from row in oleDsExcle.Tables[0].AsEnumerable()
                                         group row by row["VehicleNo"].ToString() + row["ExportBillNo"].ToString() into g
                                         from repeatRow in g
                                         where g.Count() > 1
                                         select repeatRow;
                        if (repeatRows.ToList().Count > 0)
                        {
                            errItems.Add(new ExcelImportErrorInfo()
                            {
                                ExcelErrRow = 0,
                                ExcelErrColumn = "VehicleNoRepeat",
                                ErrInfo = "存在重复的车辆编号和出口单号"
                            });
                        }
                    }
                }
                else if (oleDsExcle.Tables[0].Columns.Contains("VehicleNo"))
                {
                    // Otherwise VehicleNo alone must be unique.
                    var repeatRows = from row in oleDsExcle.Tables[0].AsEnumerable()
                                     group row by row["VehicleNo"].ToString() into g
                                     from repeatRow in g
                                     where g.Count() > 1
                                     select repeatRow;
                    if (repeatRows.ToList().Count > 0)
                    {
                        errItems.Add(new ExcelImportErrorInfo()
                        {
                            ExcelErrRow = 0,
                            ExcelErrColumn = "VehicleNoRepeat",
                            ErrInfo = "存在重复的车辆编号"
                        });
                    }
                }
                // This check runs independently of the duplicate branches above, so it can add a
                // second sheet-level entry.
                if ("CommDeclBillOfLadingEntity,CommDeclareEntity".Contains(AsEntity.GetType().Name) && oleDsExcle.Tables[0].Columns.Contains("VehicleNo") && oleDsExcle.Tables[0].Columns.Contains("ExportBillNo"))
                {
                    // Counts distinct vehicles and distinct vehicle–bill pairs; more pairs than
                    // vehicles means some vehicle has two bills. For example, rows (V1,B1),
                    // (V1,B2), (V2,B3) give 2 vehicles and 3 pairs, which is reported.
                    var vehicleCount = oleDsExcle.Tables[0].AsEnumerable().GroupBy(row => row["VehicleNo"].ToString()).Count();
                    var vehicleBillCount = oleDsExcle.Tables[0].AsEnumerable().GroupBy(row => new { VehicleNo = row["VehicleNo"].ToString(), ExportBillNo = row["ExportBillNo"].ToString() }).Count();
                    if (vehicleBillCount > vehicleCount)
                    {
                        errItems.Add(new ExcelImportErrorInfo()
                        {
                            ExcelErrRow = 0,
                            ExcelErrColumn = "VehicleNoExportBillNo",
                            ErrInfo = "同一车辆编号对应多个出口单号"
                        });
                    }
                }
                #endregion

                #region  按照差异字段排序种类

                // The sort is set on DefaultView. The rows of Tables[0] themselves keep their
                // sheet order.
                // the map holds the UI_TableName captions, no certificate entity: those rows keep the sheet's order
                var sortExpression = GetSortExpression(GetTabNameDic.ContainsKey(typeof(T).Name) ? GetTabNameDic[typeof(T).Name] : null);
                // GetSortExpression receives null when GetTabNameDic has no entry for the name of
                // T.
                oleDsExcle.Tables[0].DefaultView.Sort = sortExpression;

                #endregion  //按照差异字段种类

                // The table now carries property names and target types, and columnDictionary
                // travels with it. The list is built even when errItems holds entries, so callers
                // must check errItems themselves.
                taskResults = this.ConvertToEntityList<T>(oleDsExcle.Tables[0], columnDictionary);
                // On success the DataSet passed in is disposed here, so the caller must not use it
                // afterwards. The null returns and the exception path leave it undisposed.
                oleDsExcle.Dispose();
            }
            catch (Exception err)
            {
                // Every failure reaches callers as this cancel message. The inner exception
                // attached is err.InnerException rather than err.
                throw new Exception("本次操作已取消！", err.InnerException);
            }
            // This is reached only after a full run. The two null returns above exit earlier.
            return taskResults;
        }
    }
}
