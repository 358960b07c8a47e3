/*
 * Writes checked declaration sheets into the database as suspect-point rows and keeps related
 * status and counts in step. Upd_BafbFk matches each row's shipper against company names and
 * either adds or updates a tax suspect point. Ins_fk_new orders a sheet's rows and sends them
 * through Update_vfp, which turns every row into one statement and runs the list as a single
 * batch. Both report progress by appending to a shared StringBuilder unless its whole text equals
 * the sheet name. UpdateXxbqCheck and SetCkbgdSbzt adjust inspection results and the sybz flag,
 * and ChangeText converts capitalised names to an underscore form.
 */
using IntelligentReportDataCheckLogic = DradaZo.IntelligentReportDataCheckLogic;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using System.Windows;
using DetailEntities.SC;
using ETRIMP_InterfaceClassLibraryLogic;
using OnlineDeclarationAppAppBizLogic;

namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// 可疑点信息ViewModel
    /// </summary>
    public partial class DoubtfulPointInfoViewModel:ObservableObject
    {
        #region 快报更新补充

        /// <summary>
        /// 按发货人新增或更新税款疑点
        /// </summary>
        /// <param name="item"></param>
        /// <param name="strMsg"></param>
        public void Upd_BafbFk(Declare item, StringBuilder strMsg)
        {
            var dt = item.lstTable.Tables[0];
            if (dt.Rows.Count <= 0)
                return;

            // An empty filter copies every row into a new table, so the loop works on a copy
            // detached from item.lstTable.
            dt = dt.Select("").CopyToDataTable();
            foreach (DataRow dr in dt.Rows)
            {
                // The shipper is read by position (column index 13), so column order matters.
                // decimal.Parse throws on an empty or non-numeric quantity cell.
                string fhr = dr[13].ToString();
                decimal sbsl = decimal.Parse(dr["申报数量"].ToString());

                if (fhr.Trim() == "")
                    continue;

                // Only the first four characters (fewer if the name is shorter) are matched with
                // LIKE, so a six-character name matches any company name containing its first
                // four. Quotes in the key are doubled.
                var fhrKey = fhr.Substring(0, Math.Min(4, fhr.Length));
                var dv1 =
                    intelligentBussinessInformationCheckScore.GetDataInner("任务清单企业",
                        $" select UNITCODE as 企业编码,UNITNAME as 企业名称 from DATATRANS_GOODS_Info where  UNITNAME like '%{fhrKey.Replace("'", "''")}%' ");

                if (dv1 != null && dv1.Tables.Count != 0 && dv1.Tables[0].Rows.Count != 0)
                {
                    // When a company matches, the point is updated by the four-character key only
                    // if the quantities differ, and the row never reaches the add branch. The add
                    // branch uses the full shipper name instead.
                    if (decimal.Parse(dv1.Tables[0].Rows[0]["申报数量"].ToString()) != sbsl)
                    {
                        intelligentBussinessInformationCheckScore.UpdateRwqdSwDoubtfulPoint(sbsl, fhrKey);
                    }
                    continue;
                }

                intelligentBussinessInformationCheckScore.AddRwqdSwDoubtfulPoint(sbsl, fhr);
            }

            // When the builder's whole text equals the sheet name nothing is appended. Otherwise
            // one line is added with the sheet name padded to 13 and ListDeclare's count padded to
            // 6, whether or not any point changed.
            if (strMsg.ToString() == item.SheetName())
            {
                return;
            }

            strMsg.Append("正在插入" + item.SheetName().PadLeft(13, '　') + "疑点:" +
                          item.ListDeclare.Count.ToString().PadLeft(6, ' ') + "条\r\n");
        }

        public void Ins_fk_new(Declare dec, StringBuilder strMsg)
        {
            bool isExists = false;
            // A null DataSet, a DataSet with no tables or an empty first table all return before
            // touching the database or the message.
            if (dec.lstTable == null)
                return;
            if (dec.lstTable.Tables.Count == 0)
                return;
            if (dec.lstTable.Tables[0].Rows.Count == 0)
                return;

            // A schema-only clone is filled so rows can be reordered by 案件编号 and the copy disposed
            // afterwards without changing dec.lstTable.
            var dt = dec.lstTable.Tables[0].Clone();
            try
            {
                if (!dt.Columns.Contains("案件编号"))
                {
                    dt.Merge(dec.lstTable.Tables[0]);
                }
                else
                {
                    dt.Merge(dec.lstTable.Tables[0].Select("", "案件编号").CopyToDataTable());
                }

                // The sheet name serves as the table name. isExists receives the batch result from
                // Update_vfp, so the message is appended only when the batch succeeded.
                Update_vfp(dt, dec.SheetName(), ref isExists);
            }
            finally
            {
                dt?.Dispose();
            }

            if (isExists)
            {
                if (strMsg.ToString() == dec.SheetName()) //展示消息没有变,暂停
                {
                    return;
                }

                strMsg.Append("正在插入" + dec.SheetName().PadLeft(13, '　') + "疑点:" +
                              dec.ListDeclare.Count.ToString().PadLeft(6, ' ') + "条\r\n"); //展示消息变了,那么重新展示
            }
        }
        #endregion

        #region 执行插入SQL语句

        public void Update_vfp(DataTable dt, string TabName, ref bool bTran)
        {
            DataRow dr;
            var strSql = string.Empty;
            var sqlList = new List<string>();

            // Every row produces a statement whatever its RowState, unlike Update, which acts only
            // on added, modified and deleted rows.
            for (var r = 0; r < dt.Rows.Count; r++)
            {
                strSql = string.Empty;
                dr = dt.Rows[r];
                // EndEdit commits any pending edit so the values read below are current.
                dr.EndEdit();
                strSql = strSql + "" + TabName + "" +
                         intelligentBussinessInformationCheckScore.GetInsertColumns(dt) + "" +
                         intelligentBussinessInformationCheckScore.GetInsertValues(dr) +
                         "') and `yxbz`='1' and `jggky`='0';";
                sqlList.Add(strSql);
            }

            // For these two sheets, one extra statement is queued after the row statements, and
            // only when the table has no 处理结果4 column.
            if (TabName == "申报单与订单数量不符（A端）" || TabName == "单证不符-H985无报检")
            {
                if (!dt.Columns.Contains("处理结果4"))
                {
                    strSql = string.Empty;
                    strSql = strSql + "" + TabName + "";
                    strSql = strSql + "" + TabName + "";
                    strSql = strSql + "" + TabName + "";
                    sqlList.Add(strSql);
                }
            }

            // All statements go in one call. AcceptChanges runs only on success, so after a
            // failure the rows keep their state and can be sent again.
            bTran = intelligentBussinessInformationCheckScore.Get_Sql_Query(sqlList);
            if (bTran)
            {
                dt.AcceptChanges();
            }
        }

        #endregion

        #region 更新详细界面数据，疑点类别

        /// <summary>
        /// 更新详细界面数据，疑点类别
        /// </summary>
        public void UpdateXxbqCheck()
        {
            var OldCount = 0;
            var NewCount = 0;
            var dicAppResult =
                new Dictionary<string, int>();
            // Both counts default to zero, so a missing or empty result counts as no old and no
            // new items.
            dicAppResult.Add("旧数量", OldCount);
            dicAppResult.Add("新数量", NewCount);

            var ds = IntelligentReportDataCheckLogic.RetrieveData();
            try
            {
                if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
                {
                    // Only the first row is read. int.Parse throws on a non-integer cell, and the
                    // finally block still disposes the DataSet.
                    dicAppResult["旧数量"] = int.Parse(ds.Tables[0].Rows[0]["旧数量"].ToString());
                    dicAppResult["新数量"] = int.Parse(ds.Tables[0].Rows[0]["新数量"].ToString());
                }
            }
            finally
            {
                ds?.Dispose();
            }

            OldCount = dicAppResult["旧数量"];
            NewCount = dicAppResult["新数量"];

            var NewCount1 = OldCount + NewCount;
            if (NewCount1 == 0)
            {
                var dispatcherObject = Programme.GetMainWindow();
                // The empty action is run synchronously through the main window's dispatcher and
                // changes no data.
                dispatcherObject.Dispatcher.Invoke(new Action(() => { }));
            }

            // The inspection result is updated only when NewCount is positive and either the total
            // is positive or _isBzkybbHwms is not "5".
            if (NewCount1 > 0 || "5" != this._isBzkybbHwms)
            {
                if (NewCount > 0)
                {
                    IntelligentReportDataCheckLogic.UpdateInspectionResult("", "");
                }
            }
        }
        #endregion

        #region 更新清单申报状态

        public void SetCkbgdSbzt()
        {
            var listSql = new List<string>();

            ObservableCollection<hwcksb_info> dataSource = null;

            StringBuilder builder ;

            dataSource =new ObservableCollection<hwcksb_info>( IntelligentReportDataCheckLogic.GetCkbgdData<hwcksb_info>());
            builder = new StringBuilder();
            foreach (var info in dataSource)
            {
                // Each gdh has its quotes doubled and is followed by "/", so A1 and B'2 give
                // "A1/B''2/".
                builder.Append($"{Convert.ToString(info.gdh).Replace("'", "''")}/");
            }

            if (builder.Length > 0)
            {
                // StringBuilder.Remove changes the builder in place, so the trailing "/" is gone
                // for this statement and for every later ToString call, giving "A1/B''2".
                listSql.Add(
                    $"update `hwcksb_info` set `sybz`='1'  where `gdh` in ('{builder.Remove(builder.Length - 1, 1)}') and `yxbz`='1' and `jggky`='0';");
                listSql.Add(
                    $"update `hwcksb_info` set `sybz`='1'  where `gdh` in ('{builder.ToString()}') and `yxbz`='1' and `jggky`='0';");
                listSql.Add($"{builder.ToString()}') and `yxbz`='1' and `jggky`='0';");
                listSql.Add($"{builder.ToString()}') and `yxbz`='1' and `jggky`='0';");
                listSql.Add($"{builder.ToString()}') and `yxbz`='1' and `jggky`='0';");
            }

            // UpdateCkbgdSbzt is called even when no rows were found and the list is empty.
            IntelligentReportDataCheckLogic.UpdateCkbgdSbzt(listSql);
        }

        #endregion
 

        public string ChangeColumnName(string nodeName, string tableName)
        {
            // Returns an empty name for the 税金漏缴 table and the node name unchanged for any other
            // table.
            return tableName == "税金漏缴" ? "" : nodeName;
        }

        public string ChangeText(string strOld)
        {
            string newS = strOld;

            int i = default;
            // Each capital letter in the original is replaced everywhere in the result by an
            // underscore plus its lower-case form, so "UserName" becomes "_userName" and then
            // "_user_name". A repeated letter is fully replaced on its first hit, so later hits
            // find nothing left to change.
            for (i = 0; i < strOld.Length; i++)
            {
                if (strOld[i] >= 'A' && strOld[i] <= 'Z')
                {
                    newS = newS.Replace(strOld[i].ToString(), $"_{strOld[i]}".ToLower());
                }
            }

            return newS;
        }
    }
}
