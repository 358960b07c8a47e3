/*
 * Builds query filters from the view model's search fields and post-processes the loaded
 * DeclarationsCollection records in place for display. ModifyQueryDic empties QueryDic and refills
 * it with the non-blank fields that belong to the selected tag. ModifyViewData then branches on
 * the same tag. For ckbgd records it adjusts commodity codes and fills product name and tax rate
 * from lookup tables. For kp_tzd records it derives a deadline date, and depending on the tag also
 * a status or the selected item. QueryDataCreateInvoiceAndWriteHZD is the entry point that runs
 * ModifyViewData.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using ElraDor.Helper;
using ETRIMP_Common;
using Entities;
using Entities.WM;
using Entities.WM.RiskControlEntities;
using RiskControlEntities = Entities.WM.RiskControlEntities;
using Entities.MatchingDocuments;


namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {
        #region 方法实现

        /// <summary>
        /// 调整查询字典的参数
        /// </summary>
        private void ModifyQueryDic()
        {
            // Clearing first means filters built for a previously selected tag never carry over
            // into the new query.
            QueryDic.Clear();

            // The selected tag picks at most one branch below, and each branch adds only that
            // tag's fields, so a null or empty field adds no filter.
            string tag = SelectTag.ToString();
            if (tag != null)
            {
                if (tag == "")
                {
                    if (!string.IsNullOrEmpty(bgd_no))
                    {
                        QueryDic.Add("", bgd_no);
                    }
                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("", Name);
                    }
                    if (!string.IsNullOrEmpty(cmcode))
                    {
                        QueryDic.Add("", cmcode);
                    }
                }
                else if (tag == "")
                {
                    if (!string.IsNullOrEmpty(kp_tzd_no))
                    {
                        QueryDic.Add("", kp_tzd_no);
                    }
                    if (!string.IsNullOrEmpty(nsrdj_no))
                    {
                        QueryDic.Add("", nsrdj_no);
                    }
                    if (!string.IsNullOrEmpty(xmht_no))
                    {
                        QueryDic.Add("", xmht_no);
                    }
                }
                else if (tag == "")
                {
                    if (!string.IsNullOrEmpty(kp_tzd_no))
                    {
                        QueryDic.Add("", kp_tzd_no);
                    }
                    if (!string.IsNullOrEmpty(nsrdj_no))
                    {
                        QueryDic.Add("", nsrdj_no);
                    }
                    if (!string.IsNullOrEmpty(xmht_no))
                    {
                        QueryDic.Add("", xmht_no);
                    }
                }
                else if (tag == "")
                {
                    if (!string.IsNullOrEmpty(kp_tzd_no))
                    {
                        QueryDic.Add("", kp_tzd_no);
                    }
                    if (!string.IsNullOrEmpty(fp_dm))
                    {
                        QueryDic.Add("", fp_dm);
                    }
                    if (!string.IsNullOrEmpty(fp_no))
                    {
                        QueryDic.Add("", fp_no);
                    }
                    if (!string.IsNullOrEmpty(nsrdj_no))
                    {
                        QueryDic.Add("", nsrdj_no);
                    }
                    if (!string.IsNullOrEmpty(kp_hzd_no))
                    {
                        QueryDic.Add("", kp_hzd_no);
                    }
                }
            }

            if (QueryDic != null && QueryDic.Count > 0)
            {
                // Keys are copied into a list so the loop reads keys by position instead of
                // enumerating the dictionary while assigning into it; the count stays fixed
                // because only values are replaced.
                List<string> keys = new List<string>(QueryDic.Keys);
                for (int i = 0; i < QueryDic.Count; i++)
                {
                    QueryDic[keys[i]] = QueryDic[keys[i]].Replace("", "");
                }
            }
        }

        /// <summary>
        /// 处理视图数据
        /// </summary>
        public void ModifyViewData()
        {
            if (SelectTag.ToString() == "")
            {
                // One pass collects the dates that later bound the lookup range and builds ids as
                // a comma list, for example codes 8471 and 8517 give "8471,8517,".
                List<DateTime> kptzdrqList = new List<DateTime>();
                StringBuilder ids = new StringBuilder();

                foreach (ParentClass entity in DeclarationsCollection)
                {
                    kptzdrqList.Add((entity as RiskControlEntities.ckbgd).ckrq);
                    ids.AppendFormat("{0},", (entity as RiskControlEntities.ckbgd).cmcode);
                }

                // With no records there is nothing to look up, and skipping also avoids calling
                // Max and Min on an empty list, which would throw.
                if (kptzdrqList.Count > 0)
                {
                    //发票十位与商品编号拼接---注释,海关商品编码
                    IList<AdjustmentCommodityCode> commodityCodes = _bizDataLogic.GetTableInfo<AdjustmentCommodityCode>(ETRIMP_BusinessLogic.TSQLCommand.base_codeadjustcc.TableName);

                    // A declaration matches an adjustment row when both have the same fp_dm and
                    // the row's cm occurs anywhere inside the declaration's cmcode. A declaration
                    // matching several rows is rewritten once per row, so the last non-empty
                    // tz_cmcode wins.
                    var commoditys = DeclarationsCollection.ToList()
                        .Join(commodityCodes, e => e.fp_dm, cm => cm.fp_dm, (e, cm) => new { entity = e, cmcode = cm })
                        .Where(o => (o.entity as RiskControlEntities.ckbgd).cmcode.IndexOf(o.cmcode.cm) > -1).Select(o => new { dt1 = o.entity, o.cmcode.tz_cmcode });

                    foreach (var cmcode in commoditys)
                    {
                        // An empty replacement would wipe the declaration's code, so such rows are
                        // passed over.
                        if (string.IsNullOrEmpty(cmcode.tz_cmcode))
                        {
                            continue;
                        }
                        (cmcode.dt1 as RiskControlEntities.ckbgd).cmcode = cmcode.tz_cmcode;
                        // Adjusted codes are appended to ids as well, so the product lookup below
                        // searches both the original and the replacement codes.
                        ids.AppendFormat("{0},", cmcode.tz_cmcode);
                    }

                    //发票十位与商品编号拼接---品名
                    IList<CommodityCode> cmCodes = _bizDataLogic.GetTableCmdyInfo<CommodityCode>("",
                                                                                                  kptzdrqList.Max().ToString("yyyy-MM-dd"),
                                                                                                  kptzdrqList.Min().ToString("yyyy-MM-dd"),
                                                                                                  ids.Remove(ids.Length - 1, 1).ToString());

                    // Because cmcode was already overwritten above, this second join matches
                    // product rows against the adjusted codes. The lookup just above passes the
                    // latest date first and the earliest second, and trims the trailing comma from
                    // ids, so "8471,8517," becomes "8471,8517".
                    List<ParentClass> declarationslist = DeclarationsCollection.ToList();

                    var list = declarationslist.Join(cmCodes, e => e.fp_dm, cm => cm.fp_dm, (e, cm) => new { entity = e, cmcode = cm })
                            .Where(o => (o.entity as RiskControlEntities.ckbgd).cmcode.IndexOf(o.cmcode.cm) > -1).Select(o => new { o.cmcode.bgd, cm = o.cmcode }).ToList();

                    // Every declaration is compared with every matched row by bgd_no. When several
                    // rows share a bgd, the last one's spmc and tsl remain, and tsl must be
                    // convertible by Convert.ToDecimal.
                    foreach (ParentClass p in DeclarationsCollection)
                    {
                        foreach (var o in list)
                        {
                            if ((p as RiskControlEntities.ckbgd).bgd_no != o.bgd)
                            {
                                continue;
                            }
                            (p as RiskControlEntities.ckbgd).spmc = o.cm.spmc;
                            (p as RiskControlEntities.ckbgd).tsl = Convert.ToDecimal(o.cm.tsl);
                        }
                    }
                }
            }
            else if (SelectTag.ToString() == "")
            {
                foreach (ParentClass p in DeclarationsCollection)
                {
                    // Only records whose fpzt equals the literal are processed, and a record
                    // without kptzdrq gets neither a deadline nor a status.
                    if ((p as kp_tzd).fpzt != "")
                    {
                        continue;
                    }
                    if (!(p as kp_tzd).kptzdrq.HasValue)
                    {
                        continue;
                    }

                    // The deadline is kptzdrq plus KpRevortDeadLine days. A record dated ten days
                    // ago with a 30-day parameter gets a deadline twenty days ahead, which is not
                    // yet past, so its status becomes HU; once the deadline is earlier than the
                    // server or local time it becomes BU.
                    DateTime hzjzDate = (p as kp_tzd).kptzdrq.Value.AddDays(GlobalSystemParam.KpRevortDeadLine);
                    (p as kp_tzd).hzjz_date = hzjzDate;

                    if (hzjzDate < TimeHelper.GetServOrLocalTime())
                    {
                        (p as kp_tzd).fpzt = "BU";
                    }
                    else
                    {
                        (p as kp_tzd).fpzt = "HU";
                    }
                }
            }
            else if (SelectTag.ToString() == "")
            {
                // This uses the same deadline calculation as the branch above but leaves fpzt
                // unchanged, so no status is assigned here.
                foreach (ParentClass p in DeclarationsCollection)
                {
                    if ((p as kp_tzd).fpzt != "")
                    {
                        continue;
                    }
                    if ((p as kp_tzd).kptzdrq.HasValue)
                    {
                        (p as kp_tzd).hzjz_date = (p as kp_tzd).kptzdrq.Value.AddDays(GlobalSystemParam.KpRevortDeadLine);
                    }
                }

                // After processing, the first record becomes the selection, or the selection is
                // cleared when the collection is empty.
                if (DeclarationsCollection != null && DeclarationsCollection.Count > 0)
                {
                    SelectItem = DeclarationsCollection[0];
                }
                else
                {
                    SelectItem = null;
                }
            }
        }




        /// <summary>
        /// The bl parameter is not used. ModifyViewData runs on the calling thread and only when
        /// AsEntity is set, so the bound collection is changed on the thread that owns it.
        /// </summary>
        public void  QueryDataCreateInvoiceAndWriteHZD(bool   bl) 
        {
            System.Action act = null;
            act += ModifyViewData;
            // When AsEntity is null nothing runs, so hzjz_date, fpzt, spmc, tsl and SelectItem
            // keep whatever values they already had.
            if (AsEntity != null)
                act();
        }
        #endregion
    }
}
