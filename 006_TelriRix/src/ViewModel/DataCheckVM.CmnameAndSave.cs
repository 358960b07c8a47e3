/*
 * Checks commodity codes and names on customs declarations and writes corrections back to the
 * database. GetCmnameValue sends each row's trade name, enterprise code and code to the
 * declaration query and hands any returned data set to AlgorithmMatchAction. SaveCheck decides
 * from the check collections whether saving may go ahead, and UpdateCmcodeData turns the
 * collections into one batch of SQL statements. GetCmnameValue reads declarations, filteredExports
 * and exportList, which UpdateCmcodeData sets to null in its finally block, so matching has to run
 * before the update. Both matching and combo box selection run through newDispatcher.
 */
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using MiroMex;
using TelriRix.Model;
using TelriRix.Helper;
using Entities;
using Entities.CustomsDeclaration;
using HtmlAgilityPack;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// 截取品名，按默认编码字节长度不超过20
        /// </summary>
        /// <param name="cmname"></param>
        /// <returns></returns>
        public string GetSubstringCmname(string cmname)
        {
            try
            {
                var data = new StringBuilder("");
                char keychar = new Char();
                string newstr = cmname;
                for (var i = 0; i < newstr.Length; i++)
                {
                    keychar = newstr[i];
                    // Stops at once if the text built so far already exceeds 20 bytes in the
                    // default encoding.
                    if (Encoding.Default.GetByteCount(data.ToString()) > 20)
                    {
                        break;
                    }
                    // Rejects the character that would push the total past 20 bytes. If every
                    // character takes 2 bytes, 10 characters make exactly 20 and are kept, and the
                    // 11th would make 22, so the loop stops there.
                    if (Encoding.Default.GetByteCount(data.ToString() + keychar) > 20)
                    {
                        break;
                    }
                    data.Append(keychar);
                }
                return data.ToString();
            }
            catch (Exception ex)
            {
                // On any exception, falls back to a character count: the first 10 characters, or
                // the whole name if it is shorter.
                return cmname.Length >= 10 ? cmname.Substring(0, 10) : cmname;
            }
        }
        /// <summary>
        /// 获取品详细品名
        /// </summary>
        /// <param name="cmcode">商品编码</param>
        /// <param name="lj_date">立检时间</param>
        /// <returns></returns>
        public string GetCmname(string cmcode, string lj_date, ref decimal tsl)
        {
            try
            {
                string cmname = string.Empty;
                // If the text cannot be parsed, this throws, the method returns an empty name and
                // tsl keeps its old value.
                DateTime ljDate = Convert.ToDateTime(lj_date);
                // Both date bounds are inclusive, so a date equal to st_date or end_date still
                // matches.
                List<CommodityCode> commoditycodes = (from q in Collections_Cmcode
                                                      where q.cmcode == cmcode &&
                                                      ljDate >= q.st_date
                                                      && ljDate <= q.end_date
                                                      select q).ToList();
                // When several code records match, only the first is used; with no match tsl is
                // left unchanged and an empty name is returned.
                if (commoditycodes.Count > 0)
                {
                    tsl = commoditycodes[0].cmtsl;
                    cmname= commoditycodes[0].cmname;
                }
                return cmname;
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// 匹配报关单
        /// </summary>
        /// <param name="rows"></param>
        public void GetCmnameValue(object rows)
        {
            // Invoke is synchronous, so the caller waits until every row has been matched on the
            // dispatcher thread.
            newDispatcher.Invoke(new Action(() =>
            {
                foreach (CustomsDeclarationForCheckCmcode q in (IEnumerable)rows)
                {
                    CustomsDeclarationModel cdm = new CustomsDeclarationModel
                    {
                        tradename = q.tradename,
                        enterprisecode = q.enterprisecode,
                        cmcode = q.cmcode
                    };
                    var param = JsonHelper.ObjectToJSON<CustomsDeclarationModel>(cdm);
                    // Finds the export entry with the same cus_no and takes its ADCode to pass to
                    // the query.
                    string cusno = ((CustomsDeclarationByWhiteList)exportList.Where(a => a.cus_no == q.cus_no).FirstOrDefault()).ADCode;
                    var cuspass = ((Entities.CustomsDeclaration.CustomsDeclaration)filteredExports.Where(a => a.cus_no == q.cus_no).FirstOrDefault()).cus_pass;
                    var single = declarations.Where(a => a.cus_no == q.cus_no).FirstOrDefault().is_dealsingle;
                    DataSet ds = null;
                    // The query fills ds through the ref parameter; rows are only matched when a
                    // data set comes back.
                    string jsondata = declarationQuery.GetDecDataForCheckCmCode(param, cusno, "success", ref ds,cuspass,single);
                    if (ds != null)
                    {
                        DataCheckVM dm = this;
                        // Passes rows and this view model by reference so the match routine can
                        // work on both.
                        this.AlgorithmMatchAction(ref rows, ds, q, ref dm);
                    }
                }
            }));
        }
        /// <summary>
        /// 检查报关单归类结果
        /// </summary>
        /// <returns></returns>
        public bool SaveCheck()
        {
            #region 判断匹配结果
            // Saving starts as allowed only when no item in CollectionsKzm_Cmcode meets
            // BothCodesEmpty.
            bool Succeed = CollectionsKzm_Cmcode.Count(BothCodesEmpty) <= 0;
            // Any item in CollectionsCmdy_Cmcode that meets HasAnyCodeOrAmount blocks the save.
            if (CollectionsCmdy_Cmcode.Any(HasAnyCodeOrAmount))
            {
                Succeed = false;
            }
            #endregion
            return Succeed;
        }
        /// <summary>
        /// 更新商品编码数据
        /// </summary>
        /// <returns></returns>
        public bool UpdateCmcodeData()
        {
            bool result;
            string sql;
            List<string> sqlList;
            try
            {
                result = false;
                sql = string.Empty;
                sqlList = new List<string>();
                // The template from resource 18924 is shared by the first two groups of update
                // statements.
                sql = (string)GetResourceString(18924);
                if (CollectionsKzm_Cmcode.Count > 0)
                {
                    foreach (CustomsDeclarationForCheckCmcode item in CollectionsKzm_Cmcode)
                    {
                        foreach (string key in item.bgd_no.Keys)
                        {
                            // Emits one statement for each bgd_no key, using only the part of the
                            // key before the first comma.
                            sqlList.Add(BuildSqlList(declarationQuery, GetCmcodeEffective(item), GetCmnameEffective(item), sql, key.Split(',')[0]).ToString());
                        }
                    }
                }
                if (CollectionsSub_Cmcode.Count > 0)
                {
                    foreach (CustomsDeclarationForCheckCmcode item in cmcodeWarnings)
                    {
                        foreach (string key in item.bgd_no.Keys)
                        {
                            sqlList.Add(BuildSqlList(declarationQuery, GetCmcodeEffective(item), GetCmnameEffective(item), sql, key.Split(',')[0]).ToString());
                        }
                    }
                }
                if (CollectionsCmdy_Cmcode.Count > 0)
                {
                    foreach (CustomsDeclarationForCheckCmcode item in archivedDeclarations)
                    {
                        foreach (string key in item.bgd_no.Keys)
                        {
                            // Inserts use both parts of the key. For key "x,y" with value "7", the
                            // padded values are "0007" and "y007".
                            sqlList.Add(BuildInsertCmdSql(declarationQuery, "", "",
                                item.bgd_no[key].PadLeft(4, '0'),
                                key.Split(',')[1] + item.bgd_no[key].PadLeft(3, '0'),
                                GetCheckSbDate(item), GetCheckLjDate(item),
                                GetCheckCmcodeInvalid(item), GetCheckCmnameInvalid(item), GetCheckTslInvalid(item),
                                GetCmcodeEffective(item), GetCmnameEffective(item), GetCheckTslEffective(item)).ToString());
                        }
                    }
                }
                if (sqlList.Count > 0)
                {
                    // Every statement built above goes to the database in a single
                    // UserDefineExecute call.
                    result = declarationQuery.UserDefineExecute(sqlList);
                    if (result)
                    {
                        // ProcessCheckStates runs on the dispatcher before the status is marked
                        // Succeed.
                        newDispatcher.Invoke(new Action(ProcessCheckStates));
                        CheckBgdStatus = CheckBgdStatus.Succeed;
                        SetItemState(ItemState.Succeed);
                    }
                    else
                    {
                        SetItemState(ItemState.Error);
                        CheckBgdStatus = CheckBgdStatus.Error;
                    }
                }
                else
                {
                    // With nothing to write, the check still counts as successful.
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                    SetItemState(ItemState.Succeed);
                    result = true;
                }
                return result;
            }
            catch (Exception ex)
            {
                SetItemState(ItemState.Error);
                CheckBgdStatus = CheckBgdStatus.Error;
                // After marking the item and status as Error, rethrows with the original exception
                // as the inner exception.
                throw new Exception(ex.ToString(), ex);
            }
            finally
            {
                // Clears the three cached collections on success, on failure and on exception
                // alike.
                declarations = null;
                filteredExports = null;
                exportList = null;
            }
        }
        /// <summary>
        /// 设置下拉框选中的值
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="selectItem"></param>
        public void ComboxSetValues(object rows, object selectItem)
        {
            // Packages the row, the selected pair and this view model so that ApplySelection can
            // run on the dispatcher thread.
            CmcodeEffectiveSelector selector = new CmcodeEffectiveSelector();
            selector.Item = rows;
            selector.SelectedPair = selectItem;
            selector.ViewModel = this;
            newDispatcher.Invoke(new Action(selector.ApplySelection));
        }
    }
}
