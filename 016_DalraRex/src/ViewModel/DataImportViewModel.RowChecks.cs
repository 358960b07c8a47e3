/*
 * Checks single imported rows against lookup tables and fills in derived values, then writes the
 * imported batch as a list of stored-procedure calls and reports how many rows went in. Each check
 * method returns false and puts a message in errorMsg when its lookup fails. CheckLoadJyzk keeps
 * partRowCache across calls, so each part code is queried once and a miss is stored as null. The
 * two calculation methods write their results back into the row dictionary as strings. InsertJlsb
 * builds the item-type list from Hgdjc, applies code rules, advances FeedBackMaxSb_no for each
 * item, runs all statements in one call, shows a message, then commits, hides and refreshes the
 * verification view model before closing the window.
 */
using TalviFen;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Collections.Generic;
using Entities.SC.PIMVerificationEntities;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ElraDor.ViewModel;
using ETRIMP_Common;

namespace DalraRex.ViewModel
{
    public partial class DataImportViewModel : ObservableObject
    {
        #region 检查加载基本信息

        /// <summary>
        /// 检查加载海关单耗
        /// </summary>
        private bool CheckLoadHgdjcInfo(string ckhgdjcNo, string sb_ym, out string errorMsg)
        {
            bool boReturn = true;
            errorMsg = string.Empty;
            // An empty customs number is not checked and passes.
            if (string.IsNullOrEmpty(ckhgdjcNo))
            {
                return boReturn;
            }
            // A match needs both the number and sb_ym to equal the row's fields.
            var dr = from row in jUx9UGOhxb.AsEnumerable()
                     where row.Field<String>("ckhgdjcno") == ckhgdjcNo
                     && row.Field<string>("sb_ym") == sb_ym
                     select row;
            if (!dr.Any())
            {
                errorMsg = "没有该出口海关单耗！";
                boReturn = false;
            }
            return boReturn;
        }

        /// <summary>
        /// 检查加载状态
        /// </summary>
        private bool CheckLoadJyzk(Dictionary<string, string> dicDateRow, out string errorMsg)
        {
            bool boReturn = true;
            errorMsg = string.Empty;
            CommonFunctions.ToDateTime(dicDateRow["maxdate"], "yyyyMMdd");
            // partRowCache holds one entry per ljitcode: the first matching registration row, or
            // null. A cached null fails at once without querying again.
            if (partRowCache.ContainsKey(dicDateRow["ljitcode"]))
            {
                if (partRowCache[dicDateRow["ljitcode"]] == null)
                {
                    errorMsg = "该零件没有备案数据！";
                    boReturn = false;
                }
            }
            else
            {
                // The cutoff date comes from startymd and maxdate. Only rows whose ckud_date is on
                // or before it qualify.
                string strljdate = k2QvN2P4qC.GetDefultLjdate(dicDateRow["startymd"], dicDateRow["maxdate"]);
                DateTime ljdate = CommonFunctions.ToDateTime(strljdate);
                var dr = from row in GlobalSystemParam.DTCmcodeInfo.AsEnumerable()
                         where row.Field<String>("itcode") == dicDateRow["ljitcode"]
                         && row.Field<DateTime>("ckud_date") <= ljdate
                         select row;//直接返回Datarow 数据表
                if (dr.Any())
                {
                    // Only the first matching row, in table order, is kept.
                    partRowCache.Add(dicDateRow["ljitcode"], dr.First());
                }
                else
                {
                    // Caching null records the miss, so later rows with the same part code fail
                    // from the cache.
                    partRowCache.Add(dicDateRow["ljitcode"], null);
                    errorMsg = "该零件没有备案数据！";
                    boReturn = false;
                }
            }
            // This runs for both cached and freshly found rows. The row's enterprisecode field is
            // compared with the selected enterprise setting.
            if (partRowCache[dicDateRow["ljitcode"]] != null)
            {
                if (!partRowCache[dicDateRow["ljitcode"]]["enterprisecode"].Equals(_appSetting.SelectedGSDM))
                {
                    errorMsg = "零件不属于本企业！";
                    boReturn = false;
                }
                else
                {
                    // Setting through the dictionary indexer adds or overwrites these keys, so
                    // later steps see the part's attributes.
                    dicDateRow["ljssz"] = partRowCache[dicDateRow["ljitcode"]]["ljssz"].ToString();
                    dicDateRow["ljckwccs"] = partRowCache[dicDateRow["ljitcode"]]["ljckwccs"].ToString();
                    if (SelectedEntityName.Equals("新设备备案表体表"))
                    {
                        // Only this entity name also copies end_qty and finish_date.
                        dicDateRow["ljtysl"] = partRowCache[dicDateRow["ljitcode"]]["end_qty"].ToString();
                        dicDateRow["ljfinish_date"] = partRowCache[dicDateRow["ljitcode"]]["finish_date"].ToString();
                    }
                }
            }
            return boReturn;
        }

        /// <summary>
        /// 计算累计投入量和投入百分比
        /// </summary>
        private void CalculationAmount(Dictionary<string, string> dicDateRow)
        {
            //"记录1,进口原材料-进口料件计算累计投入量和投入百分比
            if (SelectedEntityName.Equals("进口原材料-进口料件"))
            {
                // Stores the sum of the two quantities rounded to two places, e.g. "10.5" and
                // "2.25" give 12.75.
                dicDateRow["dltrldwjszl"] = ((CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(dicDateRow["dltrldsl"]) + CommonFunctions.ToDecimal(dicDateRow["dltrldwjhl"]), 2)).ToString());
            }
        }

        /// <summary>
        /// 计算单位产出消耗
        /// </summary>
        private void CalculationDwcctrl(Dictionary<string, string> dicDateRow)
        {
            //"记录2,出口成品-出口成（产）品耗料计算出口成品消耗百分比
            decimal dctrlzlcctdhj = CommonFunctions.ToDecimal(dicDateRow["dctrlzlcctdhj"]);
            decimal dccctzlhj = CommonFunctions.ToDecimal(dicDateRow["dccctzlhj"]);
            decimal dwcctrl;
            // A zero total gives 0 instead of dividing.
            if (dccctzlhj != 0)
            {
                // The percentage is clamped to the range -99.99999 to 999.99999. For example, 3 /
                // 2 gives 150, which stays as it is, while 30 / 2 gives 1500, which becomes
                // 999.99999.
                dwcctrl = (dctrlzlcctdhj / dccctzlhj) * 100;
                dwcctrl = dwcctrl > (decimal)999.99999 ? (decimal)999.99999 : dwcctrl;
                dwcctrl = dwcctrl < (decimal)-99.99999 ? (decimal)-99.99999 : dwcctrl;
            }
            else
            {
                dwcctrl = 0;
            }
            // Stored as a string rounded to five places.
            dicDateRow["dwcctrl"] = (CommonFunctions.RoundDecimal(dwcctrl, 5)).ToString();
        }

        /// <summary>
        /// 检查加载临时进口偷渡信息
        /// </summary>
        private bool CheckLoadTempImport(string tdcode, out string errorMsg)
        {
            bool boReturn = true;
            errorMsg = string.Empty;
            // Unlike the customs-number check, an empty bill number fails here.
            if (string.IsNullOrEmpty(tdcode))
            {
                errorMsg = "提单号不能为空！";
                return false;
            }
            // Passes only if at least one row in the table has this tdcode.
            var dr = from row in Iag9Tsut2L.AsEnumerable()
                     where row.Field<String>("tdcode") == tdcode
                     select row;
            if (!dr.Any())
            {
                errorMsg = "没有进口料区【进口料件】，请先在工单差异报告中转过来";
                boReturn = false;
            }
            return boReturn;
        }

        /// <summary>
        /// 检查加载返回件码信息
        /// </summary>
        /// <param name="hgcode">编码</param>
        /// <param name="errorMsg">例外返回</param>
        /// <returns></returns>
        private bool CheckLoadReturnCode(string hgcode, out string errorMsg)
        {
            bool boReturn = true;
            errorMsg = string.Empty;
            // There is no empty check here, so any hgcode, null or empty included, must match a
            // row to pass.
            var dr = from row in HHu9HcVDi9.AsEnumerable()
                     where row.Field<String>("hgcode") == hgcode
                     select row;
            if (!dr.Any())
            {
                errorMsg = "表头有未导入返回件码信息，请确认！";
                boReturn = false;
            }
            return boReturn;
        }

        /// <summary>
        /// 检查类型编码
        /// </summary>
        private bool CheckLoadItemType(string itemType, out string errorMsg)
        {
            bool boReturn = true;
            errorMsg = string.Empty;
            // Null, empty and whitespace-only codes pass. Otherwise only one exact code, after
            // trimming, passes.
            if (string.IsNullOrEmpty(itemType))
            {
                return boReturn;
            }
            if ("".Equals(itemType.Trim()))
            {
                return boReturn;
            }
            if ("002120101000".Equals(itemType.Trim()))
            {
                return boReturn;
            }
            errorMsg = "类型编码不正确！";
            boReturn = false;
            return boReturn;
        }

        #endregion

        /// <summary>
        /// 插入jlsb
        /// </summary>
        public void InsertJlsb(Window window)
        {
            var listSqlStr = new List<string>();
            StringBuilder lsStr = new StringBuilder();

            int recordNoExist = 0;
            #region 循环拼接数据
            // Items with one particular dyry code are collected as quoted, comma-separated
            // entries. Items with an empty dyry or another specific code are counted in
            // recordNoExist and get their own statement. The loop adds nothing for any other code.
            foreach (var item in this.Hgdjc)
            {
                if (item.dyry.Equals("002120100000"))
                {
                    lsStr.Append(string.Format("'{0}',", EscapeSqlText(item.dyry)));
                    continue;
                }
                if (item.dyry.Equals("") || item.dyry.Equals("002120102000"))
                {
                    recordNoExist++;
                    listSqlStr.Add("exec InsertT_ETR_JLSB_JTNJITEMTYPE 0,'" + EscapeSqlText(item.dyry) + "','" + EscapeSqlText(year) + "','" + EscapeSqlText(Sb_ym) + "',0;");
                }
            }
            #endregion

            string itemTypes = "";
            if (lsStr.Length > 0)
            {
                // Drops the trailing comma, e.g. 'X','Y', becomes 'X','Y'.
                itemTypes = lsStr.Remove(lsStr.Length - 1, 1).ToString();
            }

            // The quoted list is appended as the procedure's arguments. When the list is empty,
            // the procedure runs without arguments.
            DataSet theCodeRule = (DataSet)this.Lh495rNdoo.ExecuteQueryDataSet("SP_ETR_SB_CODERULE " + itemTypes.ToString() + "");
            // Each item whose dyry equals a rule row's itemtype gets that row's trimmed sb_no in
            // ghsj. If several rows match, the last one wins.
            if (theCodeRule != null && theCodeRule.Tables[0] != null && theCodeRule.Tables[0].Rows.Count > 0)
            {
                foreach (var itme in this.Hgdjc)
                {
                    foreach (DataRow row in theCodeRule.Tables[0].Rows)
                    {
                        if (row["itemtype"].ToString().Equals(itme.dyry))
                        {
                            itme.ghsj = row["sb_no"].ToString().Trim();
                        }
                    }
                }
            }

            // The starting number comes from the procedure for this Sb_ym and item-type list.
            FeedBackMaxSb_no = (string)this.Lh495rNdoo.ExecuteScalar("SP_ETR_SB_CODERULE1", Sb_ym, itemTypes);

            foreach (var itme in this.Hgdjc)
            {
                // The number is advanced once per item, in Hgdjc order, before that item's insert
                // statement is built.
                FeedBackMaxSb_no = (string)this.Lh495rNdoo.GetNextSb_no(FeedBackMaxSb_no);
                listSqlStr.Add(GetInsertJlsbSql(itme));
            }

            int count = 0;
            if (listSqlStr.Count > 0)
            {
                // The item-type list statement is put first so it runs before the others. An empty
                // list is sent as ''.
                listSqlStr.Insert(0, "exec InsertT_ETR_JLSB_ITEMTYPELIST " + (itemTypes.Length > 0 ? itemTypes : "''") + ",'" + EscapeSqlText(Sb_ym) + "',0;");
                // count is the result returned from running the whole statement list in one call.
                count = this.Lh495rNdoo.ExecuteNonQueryDataList(listSqlStr);
            }

            WinLowerRightMsg winLrm = new WinLowerRightMsg(true);
            LowerRightMsgViewModel lrmViewModel = new LowerRightMsgViewModel();
            lrmViewModel.SetTitle("数据导入");
            lrmViewModel.SetButtonText("确定");
            // The reported insert count subtracts one for the leading list statement and one for
            // each recordNoExist statement, with a floor of 0. For example, count 8 with
            // recordNoExist 2 reports 5.
            lrmViewModel.SetLowerRightMsg(string.Format("导入完毕，共【{0}】条数据，累计插入了【{1}】条数据！", importedRowCount, count - 1 - recordNoExist > 0 ? count - 1 - recordNoExist : 0));
            lrmViewModel.SetShowState(ShowState.Normal);
            lrmViewModel.SetMoveWindowEnabel(false);
            winLrm.DataContext = lrmViewModel;
            winLrm.Show();

            // After the message, the verification view model commits, hides and refreshes, and
            // then the import window closes.
            PIMVerificationViewModel.instance.BusinessCommit();
            PIMVerificationViewModel.instance.SetVisible(false);
            PIMVerificationViewModel.instance.RefreshData();
            window.Close();
        }

        private static string EscapeSqlText(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal, e.g.
            // ab'c becomes ab''c. Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
