/*
 * Supports the customer view's sidebar query panel. It rebuilds the filter entries shown in the
 * sidebar, resets list selections, drops advanced-filter columns and loads summary counts,
 * branching on MenuTag ("WF28" or "WZFX_HP") so that other tags change nothing. The query helper
 * passes a WHERE fragment to _bizLogic and, when that reports rows, clears the check boxes and
 * DeclarationsCollection before QueryData reloads. A separate check compares one column across two
 * DataTables and warns the user about values they share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using ElraDor.WPFWindow;
using ElraDor.WPFControl;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class CustomerViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 去重操作方法度
        /// </summary>
        /// <param name="conutName">比对列名</param>
        /// <param name="tabled">比对数据表</param>
        /// <param name="dateTimeNeedToRemove">比对去重数据表</param>
        /// <returns></returns>
        private bool RemoveDuplicationDeclareNumber(string conutName, DataTable tabled, DataTable dateTimeNeedToRemove)
        {
            //添加表格判断的集合
            List<string> strlist = new List<string>();

            //添加比对的集合
            List<string> dukNumber = new List<string>();

            //添加比对后剩下的集合
            List<string> dukNumberRemove = new List<string>();

            StringBuilder messageBox = new StringBuilder();

            // Null cells are skipped here, but repeated values in dateTimeNeedToRemove are kept,
            // so a value repeated within that table alone also counts as a duplicate below.
            strlist = dateTimeNeedToRemove.AsEnumerable().Where(x => x[conutName] != DBNull.Value).Select(x => x.Field<string>(conutName)).ToList();

            // Grouping by the column reduces tabled to its distinct values, including null, so
            // repeats inside tabled alone are never reported.
            dukNumber = tabled.AsEnumerable().GroupBy(x => x.Field<string>(conutName)).Select(x => x.Key).ToList();

            dukNumber.AddRange(strlist);

            // A value counted more than once is in both tables or repeated in
            // dateTimeNeedToRemove. Example: tabled has A, A, B and the other table has B, C, so
            // the combined list is A, B, B, C and only B is returned.
            dukNumberRemove = dukNumber.GroupBy(x => x).Where(x => x.Count() > 1).Select(x => x.Key).Where(x => x != null).ToList();


            //判断比对后存在结果
            if (dukNumberRemove.Count > 0)
            {
                // The column's display name comes from EntityAttribute, and the matching values
                // are appended directly after it with no separator.
                messageBox.Append("共筛选出" + EntityAttribute[conutName][Cs_Column_Name]);
                foreach (var item in dukNumberRemove)
                {
                    messageBox.Append(item);
                }
                // Any match shows an information box and returns false. No match, including two
                // empty tables, returns true.
                ETRIMP_MessageBoxWPF.Show(null, messageBox.ToString(), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        protected void CxDeclaraData(string sqrq)
        {
            StringBuilder whereCondition = new StringBuilder();
            // Single quotes are doubled before the value goes inside the quoted LIKE pattern, so
            // O'Neil becomes O''Neil. A null sqrq becomes the pattern '%%'.
            whereCondition.AppendFormat(" and a.ghssj like'%{0}%'", (sqrq ?? string.Empty).Replace("'", "''"));
            // The current rows and check boxes are cleared only when the query reports more than
            // zero rows. Otherwise the existing list stays as it is.
            if (_bizLogic.ExecuteQuery(whereCondition.ToString()) > 0)
            {
                ClearCheckBox();
                DeclarationsCollection.Clear();
                QueryData();
            }
        }

        #region 侧边栏菜单高级查询方法
        /// <summary>
        /// 设置侧边栏菜单应用查询选定值
        /// </summary>
        /// <param name="btn"></param>
        protected override void SetListBoxItemSelectedIndex(Button btn)
        {
            // Each command parameter resets exactly one list selection to -1. An unmatched
            // parameter leaves all three unchanged.
            if (btn.CommandParameter.ToString() == "Khmc")
            {
                ListBoxSbStateItemIndex = -1;
            }
            else if (btn.CommandParameter.ToString() == "Dnsrsbh")
            {
                ListBoxBljdItemIndex = -1;
            }
            else if (btn.CommandParameter.ToString() == "Nsrdjh")
            {
                ListBoxYwlxItemIndex = -1;
            }
        }

        /// <summary>
        /// 添加侧边栏菜单应用查询的字段
        /// </summary>
        protected override void AddQueryListBoxItems(TextBlock textBlock)
        {
            if (MenuTag == "WF28")
            {
                if (textBlock != null && (string)textBlock.Tag == "企业名称")
                {
                    // The head reuses the tag text as its value, so the entry shows the label and
                    // the tag.
                    enterpriseNameItem.Head = CreateTextBlockText("企业名称:", (string)textBlock.Tag);
                    // The Contains check keeps each sidebar item in ListBoxItems at most once
                    // across repeated calls, while its Head is still refreshed.
                    if (!ListBoxItems.Contains(enterpriseNameItem))
                    {
                        ListBoxItems.Add(enterpriseNameItem);
                    }
                }

                // This runs whether or not textBlock is null. The credit code is read once and
                // then cleared at the end of this block, so a later call adds nothing until
                // Nsrdj_no is set again.
                if (!string.IsNullOrEmpty(Nsrdj_no))
                {
                    creditCodeItem.Head = CreateTextBlockText("统一社会信用码:", Nsrdj_no);
                    if (!ListBoxItems.Contains(creditCodeItem))
                    {
                        ListBoxItems.Add(creditCodeItem);
                    }
                    Nsrdj_no = "";
                }
            }
            else if (MenuTag == "WZFX_HP")
            {
                if (textBlock != null)
                {
                    if ((string)textBlock.Tag == "生产企业")
                    {
                        manufacturerItem.Head = CreateTextBlockText("生产企业:", (string)textBlock.Tag);
                        if (!ListBoxItems.Contains(manufacturerItem))
                        {
                            ListBoxItems.Add(manufacturerItem);
                        }
                    }
                    else if ((string)textBlock.Tag == "申报机关")
                    {
                        declaringAuthorityItem.Head = CreateTextBlockText("申报机关:", (string)textBlock.Tag);
                        if (!ListBoxItems.Contains(declaringAuthorityItem))
                        {
                            ListBoxItems.Add(declaringAuthorityItem);
                        }
                    }
                }

                // Same one-shot pattern as Nsrdj_no: Name is shown once, then reset to an empty
                // string.
                if (!string.IsNullOrEmpty(Name))
                {
                    customerNameItem.Head = CreateTextBlockText("客户名称:", Name);
                    if (!ListBoxItems.Contains(customerNameItem))
                    {
                        ListBoxItems.Add(customerNameItem);
                    }
                    Name = "";
                }
            }
        }
        #endregion

        #region 清空侧边栏菜单应用查询选定值
        /// <summary>
        /// 清空侧边栏菜单应用查询选定值
        /// </summary>
        protected override void ClearListBoxSelectedIndex()
        {
            // WF28 clears only ListBoxSbStateItemIndex, while WZFX_HP clears the other two
            // indices.
            if (MenuTag == "WF28")
            {
                ListBoxSbStateItemIndex = -1;
            }
            else if (MenuTag == "WZFX_HP")
            {
                ListBoxBljdItemIndex = -1;
                ListBoxYwlxItemIndex = -1;
            }
        }

        
        #endregion       

        #region 去除侧边栏菜单高级查询筛选列
        protected override void RemoveAdvancedFilterColumn()
        {
            if (MenuTag == "WZFX_HP")
            {
                // The remaining four names are looked up through TransactionAttribute for the
                // current TransactionName, not written literally.
                DeclarationColumns.Remove("KJ_DISCOUNT");
                DeclarationColumns.Remove(TransactionAttribute[TransactionName][Cs_Column_SPBHH]);
                DeclarationColumns.Remove(TransactionAttribute[TransactionName][Cs_Column_SPBM]);
                DeclarationColumns.Remove(TransactionAttribute[TransactionName][Cs_Column_SPMC]);
                DeclarationColumns.Remove(TransactionAttribute[TransactionName][Cs_Column_ItemAppearanceSize]);
            }
        } 
        #endregion

        #region 统计
        protected override void StatisticData()
        {
            // Nothing is recalculated unless the shared RiskControlViewModel instance has isWZF
            // set, and then only for the two known menu tags.
            if (RiskControlViewModel.Instence.isWZF)
            {
                if (MenuTag == "WZFX_HP")
                {
                    GetWzfGhsDataSumCount();
                }
                else if (MenuTag == "WF28")
                {
                    GetWzfWtdbSumCount();
                }
            }
        }
        /// <summary>
        /// 统计
        /// </summary>
        public void GetWzfGhsDataSumCount()
        {
            // The counts are read from the first row of the first table returned by the
            // "GetWzfGhsSum" call.
            DataSet tongjiSet =  (DataSet)_bizLogic.Execute("GetWzfGhsSum");
            if (tongjiSet != null && tongjiSet.Tables[0]!=null && tongjiSet.Tables[0].Rows.Count >0)
            {
                // A DBNull cell's ToString is empty, so a null count becomes 0. Any other text
                // must parse as an int.
                GhsStatisticsEntity.shu = string.IsNullOrEmpty(tongjiSet.Tables[0].Rows[0]["shu"].ToString()) ? 0 : int.Parse(tongjiSet.Tables[0].Rows[0]["shu"].ToString());
                GhsStatisticsEntity.wcl = string.IsNullOrEmpty(tongjiSet.Tables[0].Rows[0]["wcl"].ToString()) ? 0 : int.Parse(tongjiSet.Tables[0].Rows[0]["wcl"].ToString());
                GhsStatisticsEntity.ycl = string.IsNullOrEmpty(tongjiSet.Tables[0].Rows[0]["ycl"].ToString()) ? 0 : int.Parse(tongjiSet.Tables[0].Rows[0]["ycl"].ToString());
                GhsStatisticsEntity.yjj = string.IsNullOrEmpty(tongjiSet.Tables[0].Rows[0]["yjj"].ToString()) ? 0 : int.Parse(tongjiSet.Tables[0].Rows[0]["yjj"].ToString());
                GhsStatisticsEntity.yck = string.IsNullOrEmpty(tongjiSet.Tables[0].Rows[0]["yck"].ToString()) ? 0 : int.Parse(tongjiSet.Tables[0].Rows[0]["yck"].ToString());
            }
            else
            {
                // When no data set or no rows come back, all five counts are reset to zero so
                // earlier figures are not left showing.
                GhsStatisticsEntity.shu = 0;
                GhsStatisticsEntity.wcl = 0;
                GhsStatisticsEntity.ycl = 0;
                GhsStatisticsEntity.yjj = 0;
                GhsStatisticsEntity.yck = 0;
            }
        }

        #endregion
    }
}
