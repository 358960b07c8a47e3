/*
 * Checks a batch of imported records before they are saved, and writes every problem it finds into
 * a shared StringBuilder instead of stopping at the first one. It runs in three stages. First,
 * batch-wide checks look for duplicate key values and for contract amounts that would be exceeded.
 * Next, for account tables, the account numbers are passed to a separate check. Last, a per-record
 * pass validates fields against preloaded lookup DataTables, chosen by the entity name or the menu
 * name. That pass also writes codes and IDs taken from the matched lookup rows back into each
 * record's dictionary, so jsonData is changed in place.
 */
using ElraDor;
using ElraDor.Helper;
using Entities;
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCDataImportViewModel : ObservableObject
    {
        #region 5.0接口自检
        /// <summary>
        /// 导入数据检查
        /// </summary>
        /// <param name="strB">错误提示信息</param>
        /// <param name="jsonData">导入数据</param>
        private void CheckJkzxResult(StringBuilder strB, Dictionary<string, Dictionary<string, string>> jsonData)
        {
            // Every Check* call reuses these two variables. The message returned in errMsg is
            // never used, and row holds only the row matched by the most recent lookup, so a later
            // check overwrites what an earlier one found.
            string errMsg;
            DataRow row;
            // The duplicate check runs only when the menu has exactly one key column. With a null
            // menuId, or with two or more key columns, it is skipped. Grouping by e[menuId[0]]
            // requires every record to contain that key; the indexer throws if one does not.
            if (menuId != null && menuId.Length == 1)
            {
                //主键唯一性
                var group = jsonData.Values.GroupBy(e => e[menuId[0]]);
                // The distinct key values are kept in GroupListYwlzbm for use elsewhere, whether
                // or not any duplicates are found. Example: records keyed A, B, A give [A, B].
                GroupListYwlzbm = group.Select(e => { return e.Key; }).ToList();
                // A group with more than one member means the same key value appears in several
                // records. With A, B, A, only A is reported.
                var groupResult = group.Where(e => e.Count() > 1);
                var grouperror = groupResult.Select(e => { return e.Key; }).ToList();
                if (grouperror.Count > 0)
                {
                    // One heading line is written first, then one line for each duplicated value.
                    // Both use the key column's Caption from currentMenu.
                    strB.AppendLine(string.Format("{0}为字表中重复数据！", currentMenu[menuId[0]]["Caption"]));
                    foreach (string jsonValue in grouperror)
                    {
                        strB.AppendLine(string.Format("第一次检查结果：{0}为重复数据，请核对{1}字段！", jsonValue, currentMenu[menuId[0]]["Caption"]));
                    }
                }
            }

            // This is the batch-level amount check for purchase/sales contracts. Records are
            // summed per contract before being compared, so several small rows that together
            // exceed the contract amount are still caught.
            if (EntiyName.Equals("RC_GXHT"))
            {
                DataTable dt = null;
                //购销合同金额检查
                var group = jsonData.Values.GroupBy(e => e["GXHT"]);
                // BCJE is converted with CommonFunctions.ToDecimal and summed within each GXHT
                // group. Example: two rows for contract X with BCJE 300 and 200 give je = 500.
                var waitGxhtList = group.Select(e => new { gxht = e.Key, je = e.Sum(x => CommonFunctions.ToDecimal(x["BCJE"])) }).ToList();
                var groupList = waitGxhtList.Select(e => e.gxht).ToList();
                // The contract numbers are sent to the DAO in a single query, which returns a
                // DataTable matched on its GXHT column and read for the JE and ZJE columns below.
                dt = dao.QueryGxHtAmt(groupList);
                // This is a left outer join through DefaultIfEmpty. A contract with no row in dt
                // gets dr = null and is skipped by the amount test. Whether such a contract exists
                // at all is reported later, by the per-record CheckGxHt.
                var query = from a in waitGxhtList
                            join b in dt.AsEnumerable() on a.gxht equals b.Field<string>("GXHT") into newB
                            from c in newB.DefaultIfEmpty()
                            select new { gxht = a.gxht, je = a.je, dr = c };
                foreach (var item in query)
                {
                    // The test adds the imported total to the JE value and compares the result
                    // with ZJE. Example: je 500 plus JE 600 gives 1100, which is greater than ZJE
                    // 1000, so one line is written for the contract. A sum exactly equal to ZJE
                    // passes.
                    if (item.dr != null && item.je + CommonFunctions.ToDecimal(item.dr["JE"].ToString()) > CommonFunctions.ToDecimal(item.dr["ZJE"].ToString()))
                    {
                        strB.AppendLine(string.Format("购销合同【{0}】本次金额加已用金额超过合同金额，请核对后重新录入！", item.gxht));
                    }
                }
            }
            else if ("RC_CKSH".Equals(EntiyName))
            {
                // This is the same batch amount check for the RC_CKSH entity. Records are grouped
                // by XMHTBH, and the query result is joined on its XMHT column.
                DataTable dt = null;
                //项目合同金额检查
                var group = jsonData.Values.GroupBy(e => e["XMHTBH"]);
                // BCJE is summed per project contract in the same way as above. For example, rows
                // with 100 and 250 give je = 350 for that contract.
                var waitXmhtList = group.Select(e => new { xmht = e.Key, je = e.Sum(x => CommonFunctions.ToDecimal(x["BCJE"])) }).ToList();
                var groupList = waitXmhtList.Select(e => e.xmht).ToList();
                // Here the comparison adds the returned YYJE to the imported total and compares
                // the result with JE. The column names differ from the GXHT branch: in this table
                // JE is the ceiling. A contract missing from the result is again skipped.
                dt = dao.QueryCkshXmHtAmt(groupList);
                var query = from a in waitXmhtList
                            join b in dt.AsEnumerable() on a.xmht equals b.Field<string>("XMHT") into newB
                            from c in newB.DefaultIfEmpty()
                            select new { xmht = a.xmht, je = a.je, dr = c };
                foreach (var item in query)
                {
                    // Example: je 350 plus YYJE 700 gives 1050, which is greater than JE 1000, so
                    // an error is written. A total of 1000 is accepted.
                    if (item.dr != null && item.je + CommonFunctions.ToDecimal(item.dr["YYJE"].ToString()) > CommonFunctions.ToDecimal(item.dr["JE"].ToString()))
                    {
                        strB.AppendLine(string.Format("项目合同【{0}】本次金额加已用金额超过合同金额，请核对后重新录入！", item.xmht));
                    }
                }
            }

            // For account tables, all account numbers in the batch are passed to a separate check.
            // The three maintenance menus named below do not go through it.
            if (EntiyName.Equals("RC_ZHXX") || EntiyName.Equals("RC_ZHXX_GW"))
            {
                if (MenuName != "账户信息维护" && MenuName != "收款账户维护" && MenuName != "付款账户维护")
                {
                    // Each YHZH value is passed exactly as imported. A cell holding several
                    // comma-separated accounts is not split at this stage, because splitting
                    // happens later in the per-record pass.
                    List<string> hkList = jsonData.Values.Select(e => e["YHZH"]).ToList();
                    CheckJkzxResultByLluoDiec(hkList);
                }
            }

            // rowIndex is incremented before it is first used, so the first record is reported as
            // row 2 and the n-th record as row n+1.
            int rowIndex = 1;
            foreach (Dictionary<string, string> item in jsonData.Values)
            {
                rowIndex++;
                // This entity check is a standalone if and not part of the else-if chain below. An
                // RC_XMBI record is also evaluated by that chain, where only the branch that tests
                // MenuName could match it.
                if (EntiyName.Equals("RC_XMBI"))
                {
                    // XMHT is optional for RC_XMBI: the lookup runs only when the record has that
                    // key. BICODE below is read without such a test, so it must be present in
                    // every record.
                    if (item.Keys.Contains("XMHT"))
                    {
                        // When the project contract is found, its XMID and BMDM overwrite the
                        // record's fields with the same names. When it is not found, those fields
                        // are left as they were imported.
                        if (!CheckXmht(Dtxmht, item["XMHT"], out errMsg, out row))
                        {
                            strB.AppendLine(string.Format("第{0}行项目合同不存在！", rowIndex));
                        }
                        else
                        {
                            item["XMID"] = row["XMID"].ToString();
                            item["BMDM"] = row["BMDM"].ToString();
                        }
                    }
                    // On failure the message uses the BICODE column's Caption from currentMenu, so
                    // that column must be defined in the menu.
                    if (!CheckBicode(DtBicod, item["BICODE"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["BICODE"]["Caption"]));
                    }
                }
                // The chain starting here selects one branch per record, usually by entity name.
                // The first match wins, so the order of the branches decides which one applies.
                if (EntiyName.Equals("RC_XMYS"))
                {
                    // RC_XMYS reads the project contract from HTH, not from XMHT as most of the
                    // other branches do.
                    if (!CheckXmht(Dtxmht, item["HTH"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行项目合同不存在！", rowIndex));
                    }
                    else
                    {
                        item["XMID"] = row["XMID"].ToString();
                        item["BMDM"] = row["BMDM"].ToString();
                    }
                    // The transport mode is looked up by the imported YSFS value. On success, the
                    // code in the YSFSBM column is stored in YSFSDM.
                    if (!CheckYsfs(Dtysfs, item["YSFS"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行运输方式不存在！", rowIndex));
                    }
                    else
                    {
                        item["YSFSDM"] = row["YSFSBM"].ToString();
                    }
                }
                else if (EntiyName.Equals("RC_XMYSGB"))
                {
                    // RC_XMYSGB runs the same contract and transport checks as RC_XMYS, but reads
                    // XMHT, and adds a country-code check.
                    if (!CheckXmht(Dtxmht, item["XMHT"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行项目合同不存在！", rowIndex));
                    }
                    else
                    {
                        item["XMID"] = row["XMID"].ToString();
                        item["BMDM"] = row["BMDM"].ToString();
                    }
                    if (!CheckYsfs(Dtysfs, item["YSFS"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行运输方式不存在！", rowIndex));
                    }
                    else
                    {
                        item["YSFSDM"] = row["YSFSBM"].ToString();
                    }
                    // The country-code lookup here only validates GBBM: on success nothing is
                    // copied into the record.
                    if (!CheckGbcode(DtGbcode, item["GBBM"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行国别编码不存在！", rowIndex));
                    }
                }
                else if (EntiyName.Equals("RC_XM01"))
                {
                    // The RC_XM01, RC_XM02, RC_XM03 and RC_XM04 branches each do only the contract
                    // lookup and copy XMID and BMDM.
                    if (!CheckXmht(Dtxmht, item["XMHT"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行项目合同不存在！", rowIndex));
                    }
                    else
                    {
                        item["XMID"] = row["XMID"].ToString();
                        item["BMDM"] = row["BMDM"].ToString();
                    }
                }
                else if (EntiyName.Equals("RC_XM02"))
                {
                    if (!CheckXmht(Dtxmht, item["XMHT"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行项目合同不存在！", rowIndex));
                    }
                    else
                    {
                        item["XMID"] = row["XMID"].ToString();
                        item["BMDM"] = row["BMDM"].ToString();
                    }
                }
                else if (EntiyName.Equals("RC_XMFK"))
                {
                    // RC_XMFK adds a payment-method lookup to the contract check. In this branch
                    // FKFS is required: an empty value goes to the lookup and is reported if not
                    // found.
                    if (!CheckXmht(Dtxmht, item["XMHT"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行项目合同不存在！", rowIndex));
                    }
                    else
                    {
                        item["XMID"] = row["XMID"].ToString();
                        item["BMDM"] = row["BMDM"].ToString();
                    }
                    // On success the code in the FKFSBM column is stored in FKFSDM.
                    if (!CheckFkfs(Dtfkfs, item["FKFS"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行付款方式不存在！", rowIndex));
                    }
                    else
                    {
                        item["FKFSDM"] = row["FKFSBM"].ToString();
                    }
                }
                else if (EntiyName.Equals("RC_XM03"))
                {
                    if (!CheckXmht(Dtxmht, item["XMHT"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行项目合同不存在！", rowIndex));
                    }
                    else
                    {
                        item["XMID"] = row["XMID"].ToString();
                        item["BMDM"] = row["BMDM"].ToString();
                    }
                }
                else if (EntiyName.Equals("RC_XM04"))
                {
                    if (!CheckXmht(Dtxmht, item["XMHT"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行项目合同不存在！", rowIndex));
                    }
                    else
                    {
                        item["XMID"] = row["XMID"].ToString();
                        item["BMDM"] = row["BMDM"].ToString();
                    }
                }
                else if (MenuName.Equals("账户信息维护"))
                {
                    // This branch is chosen by MenuName, not by entity name, and comes before the
                    // account branch below. Under this menu an RC_ZHXX record gets only the GBCODE
                    // check, and the country's ID column is copied into GBID.
                    if (!CheckGbcode(DtGbcode, item["GBCODE"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行编码不存在！", rowIndex));
                    }
                    else
                    {
                        item["GBID"] = row["ID"].ToString();
                    }
                }
                else if (EntiyName.Equals("RC_ZHXX") || EntiyName.Equals("RC_ZHXX_TS") || EntiyName.Equals("RC_ZHXX_GW"))
                {
                    // KHYH (banks) and YHZH (accounts) may each hold several values separated by
                    // ASCII or full-width commas. A blank cell is kept as null rather than as an
                    // empty array.
                    string[] khyhList = null;
                    if (!string.IsNullOrWhiteSpace(item["KHYH"]))
                    {
                        // The pieces are not trimmed. "1, 2" yields "1" and " 2", and the second
                        // piece then fails the digits-only test below.
                        khyhList = Regex.Split(item["KHYH"], "[,，]");
                    }
                    string[] yhzhList = null;
                    if (!string.IsNullOrWhiteSpace(item["YHZH"]))
                    {
                        yhzhList = Regex.Split(item["YHZH"], "[,，]");
                    }
                    // A row is rejected when both lists are present with different counts, or when
                    // exactly one of them is present. Example: KHYH "A,B" with YHZH "1" gives 2
                    // against 1 and is rejected. When both are blank the row passes and no length
                    // checks run.
                    if (khyhList != null && yhzhList != null && khyhList.Length != yhzhList.Length || (khyhList == null && yhzhList != null || yhzhList == null && khyhList != null))
                    {
                        strB.AppendLine(string.Format("第{0}行银行账号与开户银行数量不一致！", rowIndex));
                    }
                    else if (khyhList != null && yhzhList != null)
                    {
                        // The limits come from the menu definition as strings. An empty string
                        // means no limit, and a non-empty value is converted with
                        // CommonFunctions.ToInt.
                        string yhzhMax = currentMenu["YHZH"]["MaxLength"];
                        string khyhMax = currentMenu["KHYH"]["MaxLength"];
                        string yhzhMin = currentMenu["YHZH"]["MinLength"];
                        string khyhMin = currentMenu["KHYH"]["MinLength"];
                        foreach (string yhzh in yhzhList)
                        {
                            // Length is measured in bytes of Encoding.Default, not in characters.
                            // Under a multi-byte default code page, a Chinese bank name counts
                            // more than one unit per character.
                            if (!yhzhMax.Equals("") && Encoding.Default.GetByteCount(yhzh) > CommonFunctions.ToInt(yhzhMax))
                            {
                                strB.AppendLine(string.Format("第{0}行银行账号{1}长度超过最大长度！", rowIndex, yhzh));
                            }
                            if (!yhzhMin.Equals("") && Encoding.Default.GetByteCount(yhzh) < CommonFunctions.ToInt(yhzhMin))
                            {
                                strB.AppendLine(string.Format("第{0}行银行账号{1}长度小于最小长度！", rowIndex, yhzh));
                            }
                            // Each account must consist only of ASCII digits. The message for this
                            // case does not name the offending account.
                            if (!Regex.IsMatch(yhzh, "^[0-9]+$"))
                            {
                                strB.AppendLine(string.Format("第{0}行银行账号只能为数字！", rowIndex));
                            }
                        }
                        foreach (string khyh in khyhList)
                        {
                            if (!khyhMax.Equals("") && Encoding.Default.GetByteCount(khyh) > CommonFunctions.ToInt(khyhMax))
                            {
                                strB.AppendLine(string.Format("第{0}行开户银行{1}长度超过最大长度！", rowIndex, khyh));
                            }
                            if (!khyhMin.Equals("") && Encoding.Default.GetByteCount(khyh) < CommonFunctions.ToInt(khyhMin))
                            {
                                strB.AppendLine(string.Format("第{0}行开户银行{1}长度小于最小长度！", rowIndex, khyh));
                            }
                        }
                    }
                    // Both dictionaries are created together when YhzhListDic is null, so code
                    // that reads one relies on the other existing too.
                    if (YhzhListDic == null)
                    {
                        YhzhListDic = new Dictionary<string, string[]>();
                        KhyhListDic = new Dictionary<string, string[]>();
                    }
                    // Dictionary.Add throws ArgumentException when the key already exists. Two
                    // records with the same KeyFieldName value therefore stop the check with an
                    // exception rather than a message. Null lists are stored for blank cells.
                    YhzhListDic.Add(item[KeyFieldName], yhzhList);
                    KhyhListDic.Add(item[KeyFieldName], khyhList);
                    // The receiving-account and paying-account menus also need a valid country
                    // code, and its ID is stored in GBID as in the account-maintenance branch.
                    if (MenuName.Equals("收款账户维护") || MenuName.Equals("付款账户维护"))
                    {
                        if (!CheckGbcode(DtGbcode, item["GBCODE"], out errMsg, out row))
                        {
                            strB.AppendLine(string.Format("第{0}行编码不存在！", rowIndex));
                        }
                        else
                        {
                            item["GBID"] = row["ID"].ToString();
                        }
                    }
                }
                else if (EntiyName.Equals("RC_ZT"))
                {
                    // A blank status is accepted. Any other value must be exactly "01", "02", "03"
                    // or "04", compared as strings.
                    if (!string.IsNullOrWhiteSpace(item["ZT"]) && !"01".Equals(item["ZT"]) && !"02".Equals(item["ZT"]) && !"03".Equals(item["ZT"]) && !"04".Equals(item["ZT"]))
                    {
                        strB.AppendLine(string.Format("第{0}行状态不合法！", rowIndex));
                    }
                }
                else if (EntiyName.Equals("RC_HDGS"))
                {
                    // On success the company's ID and name from the lookup row are copied into
                    // HDGSID and HDGSMC.
                    if (!CheckHdgs(DtHdgs, item["GHS"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["GHS"]["Caption"]));
                    }
                    else
                    {
                        item["HDGSID"] = row["HDGSID"].ToString();
                        item["HDGSMC"] = row["HDGSMC"].ToString();
                    }
                    // The dates must be in the order signing ≤ start ≤ end. Each pair is compared
                    // after CommonFunctions.ToDateTime, and equal dates pass.
                    if (CommonFunctions.ToDateTime(item["QDRQ"]) > CommonFunctions.ToDateTime(item["KSRQ"]))
                    {
                        strB.AppendLine(string.Format("第{0}行签订日期不能大于开始日期！", rowIndex));
                    }
                    if (CommonFunctions.ToDateTime(item["KSRQ"]) > CommonFunctions.ToDateTime(item["JSRQ"]))
                    {
                        strB.AppendLine(string.Format("第{0}行开始日期不能大于结束日期！", rowIndex));
                    }
                }
                else if (EntiyName.Equals("RC_HDXY"))
                {
                    // An RC_HDXY record is validated against three lookups: transport mode,
                    // purchase/sales contract and agreement. Each failure is reported separately.
                    if (!CheckYsfs(Dtysfs, item["YSFS"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["YSFS"]["Caption"]));
                    }
                    else
                    {
                        item["YSFSDM"] = row["YSFSBM"].ToString();
                    }
                    // A matched contract supplies GXHTID and BMDM.
                    if (!CheckGxHt(DtGxht, item["GXHT"].ToString(), out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["GXHT"]["Caption"]));
                    }
                    else
                    {
                        item["GXHTID"] = row["GXHTID"].ToString();
                        item["BMDM"] = row["BMDM"].ToString();
                    }
                    // The agreement lookup supplies the agreement ID, the contract type (from the
                    // XYLX column) and the company ID.
                    if (!CheckHdxy(DtHdxy, item["HDXY"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["HDXY"]["Caption"]));
                    }
                    else
                    {
                        item["HDXYID"] = row["HDXYID"].ToString();
                        item["HTLX"] = row["XYLX"].ToString();
                        item["HDGSID"] = row["HDGSID"].ToString();
                        // The bank-account match is checked only when the agreement was found,
                        // because it needs that agreement's HDGSID. The argument is read before
                        // the call replaces row with the bank lookup's result.
                        if (!CheckKhh(DtKhh, item["YHZH"].ToString(), item["KHYH"], row["HDGSID"].ToString(), out errMsg, out row))
                        {
                            strB.AppendLine(string.Format("第{0}行{1}与{2}不匹配！", rowIndex, currentMenu["YHZH"]["Caption"], currentMenu["KHYH"]["Caption"]));
                        }
                    }
                    if (CommonFunctions.ToDateTime(item["QDRQ"]) > CommonFunctions.ToDateTime(item["KSRQ"]))
                    {
                        strB.AppendLine(string.Format("第{0}行签订日期不能大于开始日期！", rowIndex));
                    }
                    if (CommonFunctions.ToDateTime(item["KSRQ"]) > CommonFunctions.ToDateTime(item["JSRQ"]))
                    {
                        strB.AppendLine(string.Format("第{0}行开始日期不能大于结束日期！", rowIndex));
                    }
                }
                else if (EntiyName.Equals("RC_YSXY"))
                {
                    // A matched agreement overwrites most of the record with values stored on the
                    // agreement, including YSXY itself and the bank and contract fields. Imported
                    // values for those fields are therefore replaced on success.
                    if (!CheckYsxy(DtYsxy, item["YSXY"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["YSXY"]["Caption"]));
                    }
                    else
                    {
                        item["YSXYID"] = row["YSXYID"].ToString();
                        item["YSXY"] = row["YSXY"].ToString();
                        item["HTLX"] = row["HTLX"].ToString();
                        item["BMDM"] = row["BMDM"].ToString();
                        item["KHYH"] = row["KHYH"].ToString();
                        item["YHZH"] = row["YHZH"].ToString();
                        item["GXHT"] = row["GXHT"].ToString();
                        item["HDXYID"] = row["HDXYID"].ToString();
                        item["HDGSMC"] = row["HDGSMC"].ToString();
                        item["GHS"] = row["GHS"].ToString();
                        item["XMID"] = row["XMID"].ToString();
                        item["XMHT"] = row["XMHT"].ToString();
                        // BZ is filled from the agreement's HTBZ column, not from a column named
                        // BZ.
                        item["BZ"] = row["HTBZ"].ToString();
                    }
                    // The payment method is optional here: a blank or whitespace-only FKFS is
                    // neither checked nor converted.
                    if (!string.IsNullOrWhiteSpace(item["FKFS"]))
                    {
                        if (!CheckFkfs(Dtfkfs, item["FKFS"], out errMsg, out row))
                        {
                            strB.AppendLine(string.Format("第{0}行付款方式不存在！", rowIndex));
                        }
                        else
                        {
                            item["FKFSDM"] = row["FKFSBM"].ToString();
                        }
                    }
                }
                else if (EntiyName.Equals("RC_GB"))
                {
                    // The country code is only validated; nothing from the matched row is copied.
                    if (!CheckGbcode(DtGbcode, item["GBDM"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行编码不存在！", rowIndex));
                    }
                    // Under the foreign-trader menu, the trader code must exist, and the deal
                    // method is checked and converted when it is filled in.
                    if (MenuName.Equals("外商信息维护"))
                    {
                        if (!CheckWs(DtWs, item["WSDM"], out errMsg, out row))
                        {
                            strB.AppendLine(string.Format("第{0}行外商不存在！", rowIndex));
                        }
                        // Failures here are reported with the Caption of the CJFSDM column. On
                        // success the code in CJFSBM is stored in CJFSDM.
                        if (!string.IsNullOrWhiteSpace(item["CJFS"]))
                        {
                            if (!CheckCjfs(DtCjfs, item["CJFS"], out errMsg, out row))
                            {
                                strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["CJFSDM"]["Caption"]));
                            }
                            else
                            {
                                item["CJFSDM"] = row["CJFSBM"].ToString();
                            }
                        }
                        // CJSJ is always set to today's date and SFSB to "1" under this menu,
                        // whether or not the checks above passed.
                        item["CJSJ"] = DateTime.Now.ToString("yyyy-MM-dd");
                        item["SFSB"] = "1";
                    }
                    else
                    {
                        // Every other menu marks the record with SFSB "0".
                        item["SFSB"] = "0";
                    }
                }
                else if (EntiyName.Equals("RC_GHS"))
                {
                    // RC_GHS requires a valid project contract. The payment method and transport
                    // mode are checked only when filled in. IsNullOrEmpty is used, so a
                    // whitespace-only value is still looked up.
                    if (!CheckXmht(Dtxmht, item["XMHT"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行项目合同不存在！", rowIndex));
                    }
                    else
                    {
                        item["XMID"] = row["XMID"].ToString();
                        item["BMDM"] = row["BMDM"].ToString();
                    }
                    if (!string.IsNullOrEmpty(item["FKFS"]))
                    {
                        if (!CheckFkfs(Dtfkfs, item["FKFS"], out errMsg, out row))
                        {
                            strB.AppendLine(string.Format("第{0}行付款方式不存在！", rowIndex));
                        }
                        else
                        {
                            item["FKFSDM"] = row["FKFSBM"].ToString();
                        }
                    }
                    // The transport mode QYYSFS is checked and converted to its code only when it
                    // is filled in.
                    if (!string.IsNullOrEmpty(item["QYYSFS"]))
                    {
                        if (!CheckYsfs(Dtysfs, item["QYYSFS"], out errMsg, out row))
                        {
                            strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["QYYSFS"]["Caption"]));
                        }
                        else
                        {
                            item["QYYSFSDM"] = row["YSFSBM"].ToString();
                        }
                    }
                    // A domestic supplier (GHS) takes priority. Only when GHS is empty is the
                    // foreign supplier field GWGHS checked instead, against a separate table.
                    if (!string.IsNullOrEmpty(item["GHS"]))
                    {
                        if (!CheckGhs(DtGhs, item["GHS"], out errMsg, out row))
                        {
                            strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["GHS"]["Caption"]));
                        }
                        else
                        {
                            item["NSRMC"] = row["NSRMC"].ToString();
                            item["NSRSBH"] = row["NSRSBH"].ToString();
                            // For a domestic supplier the bank name KHH is required. The account
                            // match below runs even when KHH is empty, so an empty KHH can produce
                            // two messages.
                            if (string.IsNullOrEmpty(item["KHH"]))
                            {
                                strB.AppendLine(string.Format("第{0}行{1}不能为空！", rowIndex, currentMenu["KHH"]["Caption"]));
                            }
                            // The account and bank are matched against the taxpayer number just
                            // copied from the supplier row two lines above.
                            if (!CheckKhh(DtKhh, item["YHZH"], item["KHH"], item["NSRSBH"], out errMsg, out row))
                            {
                                strB.AppendLine(string.Format("第{0}行{1}与{2}不匹配！", rowIndex, currentMenu["YHZH"]["Caption"], currentMenu["KHH"]["Caption"]));
                            }
                        }
                    }
                    else if (!CheckWs(DtGwGhs, item["GWGHS"], out errMsg, out row))
                    {
                        // The foreign supplier is looked up with CheckWs against DtGwGhs. On
                        // success only NSRSBH is copied.
                        strB.AppendLine(string.Format("第{0}行国外供货商不存在！", rowIndex));
                    }
                    else
                    {
                        item["NSRSBH"] = row["NSRSBH"].ToString();
                    }
                }
                else if (EntiyName.Equals("RC_GXHT"))
                {
                    // This per-record existence check complements the batch amount check earlier
                    // in the method. A matched contract fills the department, supplier, payment
                    // code and bank fields.
                    if (!CheckGxHt(DtGxht, item["GXHT"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["GXHT"]["Caption"]));
                    }
                    else
                    {
                        item["GXHTID"] = row["GXHTID"].ToString();
                        item["BMDM"] = row["BMDM"].ToString();
                        item["GHS"] = row["GHS"].ToString();
                        item["NSRMC"] = row["NSRMC"].ToString();
                        item["FKFSDM"] = row["FKFSDM"].ToString();
                        // KHYH is taken from the lookup row's KHH column.
                        item["KHYH"] = row["KHH"].ToString();
                        item["YHZH"] = row["YHZH"].ToString();
                    }
                    // LRRQ is the one field tested with ContainsKey. When it is missing or empty
                    // it defaults to today in yyyy-MM-dd form, and any other value is kept.
                    if (!item.ContainsKey("LRRQ") || item["LRRQ"].Equals(""))
                    {
                        item["LRRQ"] = DateTime.Now.ToString("yyyy-MM-dd");
                    }
                }
                else if (EntiyName.Equals("RC_GOUGXHT"))
                {
                    // RC_GOUGXHT looks up the contract in DtGouGxHt, not DtGxht, and copies its
                    // supplier into GOUGHS.
                    if (!CheckGxHt(DtGouGxHt, item["GXHT"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["GXHT"]["Caption"]));
                    }
                    else
                    {
                        item["GOUGHS"] = row["GHS"].ToString();
                        item["GXHTID"] = row["GXHTID"].ToString();
                        item["NSRSBH"] = row["NSRSBH"].ToString();
                        // The supplier check uses the GOUGHS value just taken from the contract
                        // row, so it runs only when the contract was found.
                        if (!CheckGhs(DtGouGhs, item["GOUGHS"], out errMsg, out row))
                        {
                            strB.AppendLine(string.Format("第{0}行供货商不存在！", rowIndex));
                        }
                        else
                        {
                            item["GOUNSRMC"] = row["NSRMC"].ToString();
                        }
                    }
                    // The amount and quantity fields are reset to "0" and BZ to empty for every
                    // record, even one that failed the checks above.
                    item["YFKJE"] = "0";
                    item["YKPJE"] = "0";
                    item["WKPJE"] = "0";
                    item["YSKJE"] = "0";
                    item["WSKJE"] = "0";
                    item["JE"] = "0";
                    item["SL"] = "0";
                    item["BZ"] = "";
                }
                else if (EntiyName.Equals("RC_GOUGHS"))
                {
                    // On success the supplier's NSRMC is written to both NSRMC and GHSMC.
                    if (!CheckGhs(DtGouGhs, item["GHS"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["GHS"]["Caption"]));
                    }
                    else
                    {
                        item["NSRSBH"] = row["NSRSBH"].ToString();
                        item["NSRMC"] = row["NSRMC"].ToString();
                        item["GHSMC"] = row["NSRMC"].ToString();
                        // The account match uses the NSRSBH copied from the supplier row, so it is
                        // skipped when the supplier is not found.
                        if (!CheckKhh(DtKhh, item["YHZH"], item["KHH"], item["NSRSBH"], out errMsg, out row))
                        {
                            strB.AppendLine(string.Format("第{0}行{1}与{2}不匹配！", rowIndex, currentMenu["YHZH"]["Caption"], currentMenu["KHH"]["Caption"]));
                        }
                    }
                    // Unlike RC_GHS, these optional fields use IsNullOrWhiteSpace, so
                    // whitespace-only values are not looked up.
                    if (!string.IsNullOrWhiteSpace(item["FKFS"]))
                    {
                        if (!CheckFkfs(Dtfkfs, item["FKFS"], out errMsg, out row))
                        {
                            strB.AppendLine(string.Format("第{0}行付款方式不存在！", rowIndex));
                        }
                        else
                        {
                            item["FKFSDM"] = row["FKFSBM"].ToString();
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(item["QYYSFS"]))
                    {
                        if (!CheckYsfs(Dtysfs, item["QYYSFS"], out errMsg, out row))
                        {
                            strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["QYYSFS"]["Caption"]));
                        }
                        else
                        {
                            item["QYYSFSDM"] = row["YSFSBM"].ToString();
                        }
                    }
                }
                else if (EntiyName.Equals("RC_GXHT02"))
                {
                    // RC_GXHT02 copies only the ID, the department and the payment code from the
                    // matched contract.
                    if (!CheckGxHt(DtGxht, item["GXHT"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["GXHT"]["Caption"]));
                    }
                    else
                    {
                        item["GXHTID"] = row["GXHTID"].ToString();
                        item["BMDM"] = row["BMDM"].ToString();
                        item["FKFSDM"] = row["FKFSDM"].ToString();
                    }
                }
                else if (EntiyName.Equals("RC_GHSXX"))
                {
                    // The supplier is found by taxpayer name rather than by code, and its NSRSBH
                    // is copied into the record.
                    if (!CheckGhsByNsrmc(DtGhs, item["NSRMC"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行纳税人名称不存在！", rowIndex));
                    }
                    else
                    {
                        item["NSRSBH"] = row["NSRSBH"].ToString();
                    }
                    // The email format test is delegated to CommonFunctions.IsEmail. The message
                    // names the contact through the LXR Caption.
                    if (!CommonFunctions.IsEmail(item["YX"]))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}邮箱格式不正确！", rowIndex, currentMenu["LXR"]["Caption"]));
                    }
                    // Only the length of the ID number is checked: exactly 15 or 18 characters. An
                    // empty value has length 0 and is reported.
                    if (item["SFZHM"].Length != 15 && item["SFZHM"].Length != 18)
                    {
                        strB.AppendLine(string.Format("第{0}行{1}证件号码长度不正确！", rowIndex, currentMenu["LXR"]["Caption"]));
                    }
                }
                else if ("RC_CKSH".Equals(EntiyName))
                {
                    // RC_CKSH stores the contract's project ID in CKXMID rather than XMID. The
                    // delivery-method and BI-code lookups only validate their values.
                    if (!CheckXmht(Dtxmht, item["XMHTBH"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["XMHTBH"]["Caption"]));
                    }
                    else
                    {
                        item["CKXMID"] = row["XMID"].ToString();
                    }
                    if (!CheckJhfs(DtJhfs, item["JHFS"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["JHFS"]["Caption"]));
                    }
                    if (!CheckBicode(DtBicod, item["BIDM"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["BIDM"]["Caption"]));
                    }
                }
                else if ("RC_TSXX".Equals(EntiyName))
                {
                    // RC_TSXX repeats the contract and BI-code checks from RC_CKSH and adds a
                    // lookup whose name and ID are copied into BNSHMC and BNSHID.
                    if (!CheckXmht(Dtxmht, item["XMHTBH"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["XMHTBH"]["Caption"]));
                    }
                    else
                    {
                        item["CKXMID"] = row["XMID"].ToString();
                    }
                    if (!CheckBicode(DtBicod, item["BIDM"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["BIDM"]["Caption"]));
                    }
                    if (!CheckBnsh(DtBnsh, item["BNSH"], out errMsg, out row))
                    {
                        strB.AppendLine(string.Format("第{0}行{1}不存在！", rowIndex, currentMenu["BNSH"]["Caption"]));
                    }
                    else
                    {
                        item["BNSHMC"] = row["BNMC"].ToString();
                        item["BNSHID"] = row["BNID"].ToString();
                    }
                    // The contract row is found again with a DataTable filter expression, in which
                    // each single quote is doubled so the value stays inside the quoted literal.
                    DataRow[] xmhtRows = Dtxmht.Select("XMHT='" + item["XMHTBH"].ToString().Replace("'", "''") + "'");
                    // Only the first matching row is used. The requested amount BCSQJE plus the
                    // already-requested YSQJE must not exceed that row's JE; for example 600 + 500
                    // = 1100 > 1000 is reported. Convert.ToDecimal throws on a JE value that
                    // cannot be parsed.
                    if (xmhtRows != null && xmhtRows.Count() > 0 && CommonFunctions.ToDecimal(item["BCSQJE"]) + CommonFunctions.ToDecimal(item["YSQJE"]) > Convert.ToDecimal(xmhtRows[0]["JE"].ToString()))
                    {
                        strB.AppendLine(string.Format("第{0}行申请金额超过项目合同金额！", rowIndex));
                    }
                }
            }
        }
        #endregion
    }
}
