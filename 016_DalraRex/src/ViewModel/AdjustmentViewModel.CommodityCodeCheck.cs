/*
 * Checks the declaration rows picked by the caller's filters against commodity-code records whose
 * validity period covers each row's date, and fills three UI collections from the result. Rows
 * that match on cmcode2 become header groups in CollectionsKzm_Cmcode, and their whole declaration
 * (same dt and tm) is taken out of both working lists. Remaining rows that match on cmcode become
 * body groups in CollectionsSub_Cmcode. Rows still left whose code and tax value appear in neither
 * the code table nor the adjustment table go into dataErrors. Collection changes go through
 * newDispatcher, and the method returns whether anything was found to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor;
using Entities.YCSBEntities;
using TalviFen;
using DataAccess_CustomsDeclaration;
using DalraRex.Model;
using System.Data;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using WelveLio;
using Entities.CustomsDeclaration;
using System.Windows.Forms;
using MahApps.Metro.Controls;
using Microsoft.Reporting.WinForms;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft;
using System.Data.SqlClient;
using HtmlAgilityPack;
using Entities.MatchingDocuments;
using ETRIMP_InterfaceClassLibraryLogic;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 调账处理
    /// </summary>
    public partial class AdjustmentViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 调整报关单列界面
        /// </summary>
        /// <returns></returns>
        public bool CheckCmcode(string sqlbgdspxhWhere, string sqlBgdWhere, string maxDate, string minDate)
        {
            // Any failure, including the queries, is rethrown below as a new exception that wraps
            // the original.
            try
            {
                /// 根据编号去查询对应的数据库视图 v_ProcessingImportedMaterials_iap_integrity_verification
                CkbgdParameter = IAPBizLogic.GetTable<CkbgdAndJkbgdEntity>(sqlbgdspxhWhere, sqlBgdWhere, maxDate, minDate);
                // This returns before any collection is touched, so the results of an earlier run
                // stay as they were.
                if (CkbgdParameter.Count == 0)
                {
                    return false;
                }
                //获取商品编号对应的生效数据
                AdjustmentCmdyList = IAPBizLogic.GetTableInfo<AdjustmentCommodityCode>(@"select cmdy_code,start_date,decl_date,codets,rvsns_cntnt,operator,rvsn_date  from ZR_IEIRADMINEBSDB01.dbo.Adjustment_CommodityCode where cmdy_code in (select distinct cmdy_code from v_ProcessingImportedMaterials_iap_integrity_verification) ");
                //获取商品编号生效日期和失效日期内的数据，将T端数据中的最大和最小日期传入
                CommodityCodeList = IAPBizLogic.GetTableCmdyInfo<Entities.CommodityCode>(@"select cmdy_code,codets,start_date,decl_date from APP.CommodityCode where cmdy_code in (select distinct cmdy_code from v_ProcessingImportedMaterials_iap_integrity_verification) and start_date <= '{0}'  and decl_date >='{1}'", Convert.ToDateTime(CkbgdParameter.Max(p => p.dt)).ToString("yyyy-MM-dd"), Convert.ToDateTime(CkbgdParameter.Min(p => p.dt)).ToString("yyyy-MM-dd"));
                // CommodityCodeList, loaded just above, keeps records whose start_date is on or
                // before the latest row date and whose decl_date is on or after the earliest. Any
                // record valid on some row's date is therefore present, and the joins below narrow
                // it to each row's own date.
                CkbgdList = CkbgdParameter.ToList();
                // CkbgdList and JkbgdList are separate new lists holding the same row objects, so
                // removing a row from one leaves the other and CkbgdParameter unchanged.
                JkbgdList = CkbgdParameter.ToList();
                // 出口
                var q = from a in CkbgdList
                        join b in CommodityCodeList on a.cmcode equals b.cmcode
                        where Convert.ToDateTime(a.dt) >= b.st_date && Convert.ToDateTime(a.dt) <= b.end_date
                        select new
                        {
                            // This query is deferred. It reads CkbgdList only when q.ToList() runs
                            // further down, after the header pass has removed rows, so a
                            // declaration already grouped as a header never also becomes a body
                            // group.
                            item = a,
                            cmcode2 = b.cmcode,
                            cmname2 = b.cmdyname,
                            startdate = b.st_date,
                            decldate = b.end_date,
                            tsl = b.tsl
                        };

                //进口
                var p2 = from a in CkbgdParameter
                         join b in CommodityCodeList on a.cmcode2 equals b.cmcode
                         where Convert.ToDateTime(a.dt) >= b.st_date && Convert.ToDateTime(a.dt) <= b.end_date
                         select new
                         {
                             // Unlike q, this joins on cmcode2, reads CkbgdParameter, which is
                             // never shrunk, and is materialised at once into p0. A row that
                             // matches two code records yields two entries.
                             item = a,
                             cmcode2 = b.cmcode,
                             cmname2 = b.cmdyname,
                             startdate = b.st_date,
                             decldate = b.end_date,
                             tsl = b.tsl
                         };
                var p0 = p2.ToList();
                //没有商品编号修订的表头需删除掉
                Dictionary<string, string[]> cmcode = null;
                Dictionary<string, string> bgd_no = null;
                // The header collection is cleared only when there is at least one match.
                // Otherwise its previous contents remain and still count toward the return value.
                if (p0.Count() > 0)
                {
                    newDispatcher.Invoke(new Action(() =>
                    {
                        AddData.UIObject.CollectionClear(CollectionsKzm_Cmcode);
                    }));
                    foreach (var rukou in p0)
                    {
                        // A header group is found by ckjk "0" with the same dt and tm. Each
                        // further row adds its key to bgd_no and its code to cmcode_Effective only
                        // if that entry is not already present.
                        if (CollectionsKzm_Cmcode.Where(p => p.ckjk == "0" && p.dt == rukou.item.dt && p.tm == rukou.item.tm).Any())
                        {
                            //入口报关单数据
                            var _first = CollectionsKzm_Cmcode.Where(p => p.ckjk == "0" && p.dt == rukou.item.dt && p.tm == rukou.item.tm).First();
                            //判断报关单信息集合是否有此报关单信息
                            if (_first.bgd_no != null && !_first.bgd_no.ContainsKey($"{rukou.item.dt}-{rukou.item.ckjk}-{rukou.item.tm}"))
                            {
                                // The key is dt, ckjk and tm joined by hyphens, so dt D, ckjk 0
                                // and tm T give "D-0-T". A later row with the same key keeps the
                                // first bgdspxh.
                                _first.bgd_no.Add($"{rukou.item.dt}-{rukou.item.ckjk}-{rukou.item.tm}", $"{rukou.item.bgdspxh}");
                            }
                            if (_first.cmcode_Effective != null && !_first.cmcode_Effective.ContainsKey(rukou.cmcode2))
                            {
                                string[] cmEffective = { rukou.cmname2, rukou.tsl.ToString() };
                                _first.cmcode_Effective.Add(rukou.cmcode2, cmEffective);
                            }
                        }
                        else
                        {
                            cmcode = new Dictionary<string, string[]>();
                            List<string> _cmcode = new List<string>();
                            List<decimal> _ts1 = new List<decimal>();
                            bgd_no = new Dictionary<string, string>();
                            string[] cm = { rukou.cmname2, rukou.tsl.ToString() };
                            cmcode.Add(rukou.cmcode2, cm);
                            bgd_no.Add($"{rukou.item.dt}-{rukou.item.ckjk}-{rukou.item.tm}", $"{rukou.item.bgdspxh}");
                            newDispatcher.Invoke(new Action(() =>
                            {
                                // The collection was cleared once before the loop, so every header
                                // group created here stays in the collection.
                                CollectionsKzm_Cmcode.Add(new CustomsDeclarationForCheckCmcode
                                {
                                    ckjk = rukou.item.ckjk,
                                    dt = rukou.item.dt,
                                    tm = rukou.item.tm,
                                    bgd_no = bgd_no,
                                    cmcode_Effective = cmcode
                                });
                            }));
                        }
                        // Every row of the same declaration leaves both working lists, not only
                        // the matched row, so none of them can become a body group or an error.
                        var delete1 = CkbgdParameter.Where(p => p.dt == rukou.item.dt && p.tm == rukou.item.tm);
                        foreach (var delete2 in delete1)
                        {
                            CkbgdList.Remove(delete2);
                            JkbgdList.Remove(delete2);
                        }
                    }
                    foreach (var chukou in CollectionsKzm_Cmcode)
                    {
                        // A group with exactly one candidate code has it preselected at index 0.
                        // With two or more, -1 leaves the choice open.
                        if (chukou.cmcode_Effective.Count() == 1)
                        {
                            chukou.SelectedIndex = 0;
                        }
                        else
                        {
                            chukou.SelectedIndex = -1;
                        }
                    }
                }
                //没有商品编号修订的表体需删除掉
                //出口
                var q0 = q.ToList();
                // Body groups are matched by dt and tm alone, with no ckjk filter.
                // CollectionsSub_Cmcode is not cleared here, so existing groups are extended
                // rather than replaced.
                if (q0.Count() > 0)
                {
                    foreach (var chukou in q0)
                    {
                        if (CollectionsSub_Cmcode.Where(p => p.dt == chukou.item.dt && p.tm == chukou.item.tm).Any())
                        {
                            var _first = CollectionsSub_Cmcode.Where(p => p.dt == chukou.item.dt && p.tm == chukou.item.tm).First();
                            if (_first.bgd_no != null && !_first.bgd_no.ContainsKey($"{chukou.item.dt}-{chukou.item.ckjk}-{chukou.item.tm}"))
                            {
                                _first.bgd_no.Add($"{chukou.item.dt}-{chukou.item.ckjk}-{chukou.item.tm}", $"{chukou.item.bgdspxh}");
                            }
                        }
                        else
                        {
                            // Body groups carry only bgd_no; cmcode_Effective is not assigned
                            // here.
                            bgd_no = new Dictionary<string, string>();
                            bgd_no.Add($"{chukou.item.dt}-{chukou.item.ckjk}-{chukou.item.tm}", $"{chukou.item.bgdspxh}");
                            newDispatcher.Invoke(new Action(() =>
                            {
                                CollectionsSub_Cmcode.Add(new CustomsDeclarationForCheckCmcode
                                {
                                    ckjk = chukou.item.ckjk,
                                    dt = chukou.item.dt,
                                    tm = chukou.item.tm,
                                    bgd_no = bgd_no
                                });
                            }));
                        }
                        // These rows leave JkbgdList only, since CkbgdList is not read again after
                        // q0.
                        var delete3 = CkbgdParameter.Where(p => p.dt == chukou.item.dt && p.tm == chukou.item.tm);
                        foreach (var delete4 in delete3)
                        {
                            JkbgdList.Remove(delete4);
                        }
                    }
                }
                List<string> _bgd_no = new List<string>();
                // cmdy is a new, separate list, so only the lines added below are reported as
                // errors.
                IList<CkbgdAndJkbgdEntity> cmdy = new List<CkbgdAndJkbgdEntity>();
                cmdy.Count();
                foreach (var item in JkbgdList)
                {
                    // A row passes if the code table has the same cmcode with tsl equal to cmtsl.
                    // Dates are not compared at this step.
                    var SearchCmcode = CommodityCodeList.Where(p => p.cmcode == item.cmcode && p.tsl == item.cmtsl);
                    if (SearchCmcode.Count() != 0) continue;
                    // Otherwise, a matching adjustment record with codets equal to cmtsl also lets
                    // the row pass. For example, a row with code X and cmtsl 5 is reported only
                    // when neither list has X with 5.
                    var SearchAdjustment = AdjustmentCmdyList.Where(p => p.cmcode == item.cmcode && p.codets == item.cmtsl);
                    if (SearchAdjustment.Count() != 0) continue;
                    cmdy.Add(item);
                }
                if (cmdy != null && cmdy.Count > 0)
                {
                    newDispatcher.Invoke(new Action(() =>
                    {
                        foreach (var row in cmdy)
                        {
                            // Each failing row adds one entry holding only ckjk, dt and tm.
                            // dataErrors is appended to, not cleared.
                            dataErrors.Add(new CustomsDeclarationForCheckCmcode
                            {
                                ckjk = row.ckjk,
                                dt = row.dt,
                                tm = row.tm
                            });
                        }
                    }));
                }

                // CollectionsSub_Cmcode is not part of this sum, so a run that finds only body
                // groups returns false. Success_data is not changed in this method.
                if ((CollectionsKzm_Cmcode.Count() + Success_data.Count() + dataErrors.Count()) == 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // The new exception's message is the full text of the original, including its
                // stack trace, and the original is kept as InnerException.
                throw new Exception(ex.ToString(), ex);
            }
        }
    }
}
