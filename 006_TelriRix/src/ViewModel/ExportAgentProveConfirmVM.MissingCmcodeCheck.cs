/*
 * Finds export declaration rows whose product number maps to a different commodity code in the
 * code table, and records them. The rows for the given filter and dates are read into
 * customsInfos. The method then loads the adjustment codes and the commodity codes for the rows'
 * own date span, and copies the rows into declarationInfoCacheB and declarationInfoCacheC. A first
 * pass groups mismatches by row and product into the field collectionsKzmCmcode and prunes both
 * caches. A second pass does the same over cache B into CollectionsSub_Cmcode or the local
 * CollectionKzm_Cmcode, pruning cache C only. Finally customsInfos is refilled from cache C with
 * the rows that no code table accounts for, and one insert statement is run per declaration key
 * held in the local list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Entities.MatchingDocuments;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using ElraDor.Helper;
using MiroMex;
using System.Collections.ObjectModel;
using TelriRix.Model;
using Entities;

namespace TelriRix.ViewModel
{
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {
        #region 涉及数据库操作
        /// <summary>
        /// 检查是否存在未维护归类
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckCmcode(string sqlDlzmWhere, string maxDate, string minDate)
        {
            try
            {
                // This list starts empty on each call. Only the second pass adds to it, and only
                // its entries feed the insert statements at the end. Its name differs from the
                // field collectionsKzmCmcode only by case and an underscore.
                List<CustomsDeclarationForCheckCmcode> CollectionKzm_Cmcode = new List<CustomsDeclarationForCheckCmcode>();
                // The where text and both dates are placed into the
                // CommonSqls.GetDlzmDataWithCmcode format in that order.
                customsInfos = customerDeclarationQuery.QueryData<kjdl_info>(
                String.Format(CommonSqls.GetDlzmDataWithCmcode, sqlDlzmWhere, maxDate, minDate));

                // With no rows the method returns at once, leaving cmdyCollection,
                // cmcodeCollection and both caches as an earlier call left them.
                if (customsInfos.Count() == 0)   //无数据，退出
                {
                    return;
                }

                cmdyCollection = customerDeclarationQuery.GetTableInfo<AdjustmentCommodityCode>("adjustmentCommodityCode");

                // The commodity code query takes the latest CreatedDtm first and the earliest
                // second, both as yyyyMMdd. Max and Min cannot meet an empty sequence here because
                // of the count check above.
                cmcodeCollection = customerDeclarationQuery.GetTableCmdyInfo<CommodityCode>("all", customsInfos.Max(p => p.CreatedDtm).ToString("yyyyMMdd"), customsInfos.Min(p => p.CreatedDtm).ToString("yyyyMMdd"));
                // Both caches are separate copies, so removing rows from them later leaves
                // customsInfos untouched until it is cleared.
                declarationInfoCacheB = new List<kjdl_info>(customsInfos);
                declarationInfoCacheC = new List<kjdl_info>(customsInfos);
                #region 匹配归类
                // Pairs each row with every code row of the same product whose cmcode differs from
                // the row's CmCode. A product whose code rows all agree with the row yields no
                // pair.
                var QueryResult = from k in customsInfos
                                  join c in cmcodeCollection on k.ProdNo equals c.prod_no
                                  where k.CmCode != c.cmcode
                                  select new { k, c };

                // Groups the pairs by row object, then within a row by product and code joined
                // with '-'. For product P1 and a code row with cmcode 8471 the group name is
                // "P1-8471", and Split('-')[0] below gives back P1.
                var QueryResult2 = from q in QueryResult
                                   group q by q.k into g
                                   select new
                                   {
                                       QueryResult_1 = g
                                           .Where(p => p.k.CmCode != p.c.cmcode)
                                           .GroupBy(p => p.k.ProdNo + "-" + p.c.cmcode)
                                           .Select(n => new
                                           {
                                               GroupName = n.Key,
                                               value = n
                                           }),
                                       kjdl_info = g.Key,
                                   };

                // These are declared outside the loop, reassigned for each new product, and
                // captured by the dispatcher callback. The callback therefore has to read them
                // before the next product reassigns them.
                Dictionary<string, string[]> cmcode = null;
                Dictionary<string, string> bgd_no = null;
                String[] str;
                QueryResult2.ToList().ForEach(i =>
                {
                    if (i.QueryResult_1.ToList().Count > 0)
                    {
                        foreach (var ite in i.QueryResult_1)
                        {
                            // Looks up the field collectionsKzmCmcode by product number, not the
                            // local CollectionKzm_Cmcode.
                            var joinResult = collectionsKzmCmcode.Where(p => p.prod_no == ite.GroupName.Split('-')[0]);     //获取商品料号归类结果

                            if (joinResult.Any())
                            {
                                // The key joins product, DecmtGNo and CDecl with '-', and its
                                // value is the first pair's Si. ContainsKey keeps Dictionary.Add
                                // from throwing on a repeated key, and a null bgd_no is left
                                // alone.
                                if (joinResult.First().bgd_no != null && !joinResult.First().bgd_no.ContainsKey(ite.GroupName.Split('-')[0] + "-" + i.kjdl_info.DecmtGNo + "-" + ite.value.First().k.CDecl))
                                {
                                    joinResult.First().bgd_no.Add(ite.GroupName.Split('-')[0] + "-" + i.kjdl_info.DecmtGNo + "-" + ite.value.First().k.CDecl, ite.value.First().k.Si);
                                }
                                // cmcode_Effective keeps one entry per product: the CmCode and the
                                // yyyy-MM-dd CreatedDtm of the first pair seen. Later pairs for
                                // the same product do not replace it.
                                if (joinResult.First().cmcode_Effective != null && !joinResult.First().cmcode_Effective.ContainsKey(ite.value.First().k.ProdNo))
                                {
                                    str = new string[]
                                        {
                                            ite.value.First().k.CmCode,ite.value.First().k.CreatedDtm.ToString("yyyy-MM-dd")
                                        };

                                    joinResult.First().cmcode_Effective.Add(ite.value.First().k.ProdNo, str);
                                }
                            }
                            else
                            {
                                // Fresh dictionaries for a product not yet listed, each seeded
                                // with this pair's single entry.
                                cmcode = new Dictionary<string, string[]>();
                                bgd_no = new Dictionary<string, string>();

                                str = new string[]
                                     {
                                        ite.value.First().k.CmCode,ite.value.First().k.CreatedDtm.ToString("yyyy-MM-dd")
                                     };

                                cmcode.Add(ite.value.First().k.ProdNo, str);

                                bgd_no.Add(ite.GroupName.Split('-')[0] + "-" + i.kjdl_info.DecmtGNo + "-" + ite.value.First().k.CDecl, ite.value.First().k.Si);

                                //判断集合中是否已经存在料号

                                newDispatcher.Invoke(new Action(() =>
                                    {
                                        // The existence check runs again inside the callback,
                                        // together with the add. A product added in the meantime
                                        // is therefore not listed twice, and the new dictionaries
                                        // are dropped.
                                        if (collectionsKzmCmcode.Where(p => p.prod_no == ite.GroupName.Split('-')[0]).Count() >= 1)
                                        {
                                            return;
                                        }
                                        if (i.kjdl_info.tsflag == "B" || i.kjdl_info.QTY == new decimal(0.00))  //如果报关单标志位为"B"（表示报关单内含有未维护的归类数据），或者报关单对应的总数量为0，则采用"D"（接单）标志位下的数据来作为实际归类数据，且第一次JOIN之前的JOIN实际是做了无用功
                                        {
                                            ObservableCollection<CustomsDeclarationForCheckCmcode> collectionKzm_Cmcode_OldInfo_Value = collectionsKzmCmcode;
                                            CustomsDeclarationForCheckCmcode customsDeclarationForCheckCmcode = new CustomsDeclarationForCheckCmcode();
                                            customsDeclarationForCheckCmcode.bgd_no = bgd_no;
                                            customsDeclarationForCheckCmcode.prod_no = ite.GroupName.Split('-')[0];
                                            customsDeclarationForCheckCmcode.gmodel = i.kjdl_info.GModel;
                                            customsDeclarationForCheckCmcode.gLen = i.kjdl_info.GLen.ToString();
                                            customsDeclarationForCheckCmcode.gName = i.kjdl_info.GName;
                                            customsDeclarationForCheckCmcode.tax_value = i.kjdl_info.Si;
                                            customsDeclarationForCheckCmcode.cmcode_Effective = cmcode;
                                            // Adds to the field collection through the alias. The
                                            // entry's description fields come from the grouped row
                                            // i.kjdl_info, with gLen being its GLen as text.
                                            collectionKzm_Cmcode_OldInfo_Value.Add(customsDeclarationForCheckCmcode);
                                        }
                                        else
                                        {
                                            // No entry is added on this branch, so a later row
                                            // with the same product comes back here and can output
                                            // the message again.
                                            Utility.OutputMsgLbl("格式：单证号--序号--产品料号--归类,计量单位的错误值[" + i.kjdl_info.DecmtGNo + "--" + ite.value.First().k.ProdNo + "--" + ite.value.First().k.CmCode + "," + ite.value.First().k.CunitNo + "]在下列报关单中存在的数量总和为0，即上海关表格中的申报总数量为0或者空白：\r问题报关单：" + i.kjdl_info.DecmtGNo,
                                                "执行检查归类过程",
                                                 3
                                            );
                                        }
                                    }), new object[0]);


                            }

                            // Every row of the product leaves both caches, not only the
                            // mismatching rows, whichever branch ran above. The product therefore
                            // takes no further part in the second pass or the final filter.
                            foreach (var item in customsInfos.Where(m => m.ProdNo == ite.GroupName.Split('-')[0]))
                            {
                                if (declarationInfoCacheB.Contains(item))
                                {
                                    declarationInfoCacheB.Remove(item);
                                }
                                if (declarationInfoCacheC.Contains(item))
                                {
                                    declarationInfoCacheC.Remove(item);
                                }
                            }
                        }
                    }
                });
                #endregion

                #region 匹配已有两个归类
                // Second pass over cache B, with the same join and grouping as the first.
                var QueryResultSub = from k in declarationInfoCacheB
                                     join c in cmcodeCollection on k.ProdNo equals c.prod_no
                                     where k.CmCode != c.cmcode
                                     select new { k, c };

                var QueryResult2Sub = from q in QueryResultSub
                                      group q by q.k into g
                                      select new
                                      {
                                          QueryResult_1 = g
                                              .Where(p => p.k.CmCode != p.c.cmcode)
                                              .GroupBy(p => p.k.ProdNo + "-" + p.c.cmcode)
                                              .Select(n => new
                                              {
                                                  GroupName = n.Key,
                                                  value = n
                                              }),
                                          kjdl_info = g.Key,
                                      };

                QueryResult2Sub.ToList().ForEach(i =>
                {

                    if (i.QueryResult_1.ToList().Count > 0)
                    {
                        foreach (var ite in i.QueryResult_1)
                        {
                            // CollectionsSub_Cmcode is searched first and the local
                            // CollectionKzm_Cmcode second. An entry found in either only gains the
                            // new declaration key; cmcode_Effective is never touched in this pass.
                            var joinResult = CollectionsSub_Cmcode.Where(p => p.prod_no == ite.GroupName.Split('-')[0]);     //获取商品料号归类结果
                            var joinResult2 = CollectionKzm_Cmcode.Where(p => p.prod_no == ite.GroupName.Split('-')[0]);
                            if (joinResult.Any())
                            {
                                if (joinResult.First().bgd_no != null && !joinResult.First().bgd_no.ContainsKey(ite.GroupName.Split('-')[0] + "-" + i.kjdl_info.DecmtGNo + "-" + ite.value.First().k.CDecl))
                                {
                                    joinResult.First().bgd_no.Add(ite.GroupName.Split('-')[0] + "-" + i.kjdl_info.DecmtGNo + "-" + ite.value.First().k.CDecl, ite.value.First().k.Si);
                                }
                            }
                            else if (joinResult2.Any())
                            {
                                if (joinResult2.First().bgd_no != null && !joinResult2.First().bgd_no.ContainsKey(ite.GroupName.Split('-')[0] + "-" + i.kjdl_info.DecmtGNo + "-" + ite.value.First().k.CDecl))
                                {
                                    joinResult2.First().bgd_no.Add(ite.GroupName.Split('-')[0] + "-" + i.kjdl_info.DecmtGNo + "-" + ite.value.First().k.CDecl, ite.value.First().k.Si);
                                }
                            }
                            else
                            {
                                // New entries from this pass carry an empty cmcode_Effective and a
                                // bgd_no holding one key.
                                cmcode = new Dictionary<string, string[]>();
                                bgd_no = new Dictionary<string, string>();

                                bgd_no.Add(ite.GroupName.Split('-')[0] + "-" + i.kjdl_info.DecmtGNo + "-" + ite.value.First().k.CDecl, ite.value.First().k.Si);

                                if (i.kjdl_info.tsflag == "B" || i.kjdl_info.QTY == new decimal(0.00))  //如果报关单标志位为"B"（表示报关单内含有未维护的归类数据），或者报关单对应的总数量为0，则采用"D"（接单）标志位下的数据来作为实际归类数据，且第一次JOIN之前的JOIN实际是做了无用功
                                {
                                    // Unlike the first pass, the entry goes straight into the
                                    // local list on the current thread; only the message goes
                                    // through newDispatcher.
                                    List<CustomsDeclarationForCheckCmcode> collectionKzm_Cmcode_OldInfo_Value = CollectionKzm_Cmcode;
                                    CustomsDeclarationForCheckCmcode customsDeclarationForCheckCmcode = new CustomsDeclarationForCheckCmcode();
                                    customsDeclarationForCheckCmcode.bgd_no = bgd_no;
                                    customsDeclarationForCheckCmcode.prod_no = ite.GroupName.Split('-')[0];
                                    customsDeclarationForCheckCmcode.gmodel = i.kjdl_info.GModel;
                                    customsDeclarationForCheckCmcode.gLen = i.kjdl_info.GLen.ToString();
                                    customsDeclarationForCheckCmcode.gName = i.kjdl_info.GName;
                                    customsDeclarationForCheckCmcode.tax_value = i.kjdl_info.Si;
                                    customsDeclarationForCheckCmcode.cmcode_Effective = cmcode;
                                    collectionKzm_Cmcode_OldInfo_Value.Add(customsDeclarationForCheckCmcode);
                                }
                                else
                                {
                                    newDispatcher.Invoke(new Action(() =>
                                        {
                                            Utility.OutputMsgLbl("格式：单证号--序号--产品料号--归类,计量单位的错误值[" + i.kjdl_info.DecmtGNo + "--" + ite.value.First().k.ProdNo + "--" + ite.value.First().k.CmCode + "," + ite.value.First().k.CunitNo + "]在下列报关单中存在的数量总和为0，即上海关表格中的申报总数量为0或者空白：\r问题报关单：" + i.kjdl_info.DecmtGNo,
                                                "执行检查归类过程",
                                                 3
                                            );
                                        }), new object[0]);
                                }
                            }

                            // Only cache C is pruned in this pass.
                            foreach (var item in customsInfos.Where(m => m.ProdNo == ite.GroupName.Split('-')[0]))
                            {
                                if (declarationInfoCacheC.Contains(item))
                                {
                                    declarationInfoCacheC.Remove(item);
                                }
                            }
                        }
                    }
                });
                #endregion

                List<String> CollectionofDeclAssistant = new List<String>();

                #region 筛选未匹配归类的报关数据
                // customsInfos is cleared and refilled with the cache C rows whose CmCode appears
                // in no code row of any product and whose ProdNo is not an adjustment Gds_cmdy_cd.
                // The field holds these rows after the method returns.
                customsInfos.Clear();
                foreach (kjdl_info declarationInfo in declarationInfoCacheC)
                {
                    if (cmcodeCollection.Where(p => p.cmcode == declarationInfo.CmCode).Count() != 0)
                    {
                        continue;
                    }
                    if (cmdyCollection.Where(m => m.Gds_cmdy_cd == declarationInfo.ProdNo).Count() != 0)
                    {
                        continue;
                    }
                    customsInfos.Add(declarationInfo);
                }
                #endregion

                #region 记录不能归类的报关单
                // Only entries of the local list are written; entries of collectionsKzmCmcode and
                // CollectionsSub_Cmcode are not.
                foreach (CustomsDeclarationForCheckCmcode collectionKzm_Cmcode_Item in CollectionKzm_Cmcode)
                {
                    //分割不能归类的话表
                    foreach (var collectionKzm_Cmcode_Item_Key in collectionKzm_Cmcode_Item.bgd_no.Keys)
                    {
                        // Each key yields one statement, formatted with its Si value and the part
                        // of the key before the first comma. Keys are joined with '-', so a key
                        // such as P1-G1-X is passed whole unless one of its parts contains a
                        // comma.
                        CollectionofDeclAssistant.Add(String.Format(CommonSqls.InsertRecord2p2051,
                            collectionKzm_Cmcode_Item.bgd_no[collectionKzm_Cmcode_Item_Key],
                            collectionKzm_Cmcode_Item_Key.Split(',')[0]));
                    }
                }

                // The batch runs only when at least one statement was built, and its result is not
                // checked.
                if (CollectionofDeclAssistant.Count() > 0)
                {
                    customerDeclarationQuery.UserDefineExecute(CollectionofDeclAssistant);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as a plain Exception whose message is the full text of
                // the original, stack trace included, with the original kept as InnerException.
                throw new Exception(ex.ToString(), ex);
            }
        }
        #endregion
    }
}
