/*
 * Handles the MenuTag-dependent data work of the view model. It loads the kp_tzd_glxx rows for a
 * notice and recomputes display fields of the items in DeclarationsCollection. It also fetches
 * kp_tzd_glxx rows for the bgd_no values in KpTadData, and checks each entry of SelectedyscDC
 * through RfjeCode. All queries go through _bizLogic. ModifyViewData only works on what
 * DeclarationsCollection already holds, so the collection must be filled first; GetAllBgdData
 * calls it after its own query.
 */
using DDIT.OnlineDeclare;
using Entities;
using Entities.MatchingDocuments;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using DradaZo;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 根据明细数据的编号查询报关单信息
        /// </summary>
        /// <param name="kp_tzd_id"></param>
        public void GetTzdData(string kp_tzd_id)
        {
             try
            {
                // Only the RM_kpd_Tzd menu reloads the detail rows. For other tags the collection
                // keeps its previous contents, but the all-selected state below is still applied.
                if (MenuTag == "RM_kpd_Tzd")
                {
                    DeclarationsCollectionBgd = new ObservableCollection<kp_tzd_glxx>(_bizLogic.QueryData<kp_tzd_glxx>("kptzd_id = '" + EscapeSqlValue(kp_tzd_id) + "' and is_delete = 0"));
                }

                // Sets the flag and also pushes the selection to every row through
                // IfAllhzdSelectMethod.
                IshzdAllSelected = true;
                IfAllhzdSelectMethod(true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 修改表的一些显示数据
        /// </summary>
        public override void ModifyViewData()
        {
            if (MenuTag == "RM_kpzcX_Yw")
            {
                // tempList gathers export dates to bound the commodity query. tJsonSB builds a
                // quoted list with a leading comma, e.g. codes A and B give ",'A','B'"; the
                // leading comma is stripped when the query is made.
                List<DateTime> tempList = new List<DateTime>();
                StringBuilder tJsonSB = new StringBuilder();

                foreach (var item in DeclarationsCollection)
                {
                    tempList.Add(((ckbgd)item).ckrq);
                    tJsonSB.Append(string.Format(",'{0}'", EscapeSqlValue(((ckbgd)item).hzdcusno)));
                }

                // An empty collection returns here, before any query runs.
                if (tempList.Count <= 0)
                {
                    return;
                }

                IList<AdjustmentCommodityCode> listHSCode = _bizLogic.GetTableInfo<AdjustmentCommodityCode>("ACTUAL_CST_PER");

                List<ParentClass> tempcustomlist = DeclarationsCollection.ToList();

                // Pairs each declaration with adjustment rows that have the same customs code and
                // whose factory_no equals the declaration's bgd_no.
                var joinResult = from tempcustom in tempcustomlist
                                 join tempHSCode in listHSCode on ((ckbgd)tempcustom).hzdcusno equals tempHSCode.cusno
                                 where string.Equals(tempHSCode.factory_no, ((ckbgd)tempcustom).bgd_no)
                                 select new { tempcustom, cusno = tempHSCode.adjust_cusno };

                foreach (var item in joinResult)
                {
                    // A non-empty adjusted code replaces hzdcusno and is added to the list. The
                    // commodity query then covers both the original and the adjusted codes.
                    if (string.IsNullOrEmpty(item.cusno))
                    {
                        continue;
                    }
                    ((ckbgd)item.tempcustom).hzdcusno = item.cusno;
                    tJsonSB.Append(string.Format(",'{0}'", EscapeSqlValue(item.cusno)));
                }

                // The earliest and latest export dates limit the commodity rows fetched to that
                // range.
                DateTime maxTime = tempList.Max();
                DateTime minTime = tempList.Min();

                IList<CommodityCode> listCmdy = _bizLogic.GetTableCmdyInfo<CommodityCode>("[table]", maxTime.ToString("[date-format]"), minTime.ToString("[date-format]"), tJsonSB.Remove(0, 1).ToString());

                List<ParentClass> cmdycustomlist = DeclarationsCollection.ToList();

                // Matches each declaration's code, possibly adjusted above, to commodity rows
                // whose st_date to end_date window contains ckrq, inclusive at both ends.
                var cmdyList = (from tempcustom in cmdycustomlist
                                join cmdy in listCmdy on ((ckbgd)tempcustom).hzdcusno equals cmdy.cmcode
                                where ((ckbgd)tempcustom).ckrq >= cmdy.st_date && ((ckbgd)tempcustom).ckrq <= cmdy.end_date
                                select new { bgd = ((ckbgd)tempcustom).bgd_no, cm = cmdy }).ToList();

                // Every match for a bgd_no is applied in turn, so when several match, the last
                // one's values remain.
                foreach (var declaration in DeclarationsCollection)
                {
                    foreach (var item in cmdyList)
                    {
                        ckbgd model = (ckbgd)declaration;

                        if (model.bgd_no != item.bgd)
                        {
                            continue;
                        }
                        model.cm = item.cm.tsl.ToString();
                        // A unit string of two characters or fewer is kept whole; a longer one is
                        // cut at the first comma, e.g. "035,011" gives "035".
                        model.bgd_num = item.cm.cmunit.Length <= 2 ? item.cm.cmunit : item.cm.cmunit.Split(',')[0];
                    }
                }
            }
            else if (MenuTag == "RM_kpzcX_Cp")
            {
                foreach (var item in DeclarationsCollection)
                {
                    kp_tzd tzd = (kp_tzd)item;

                    // Rows in the first state, or without a notice date, get no deadline or state.
                    if (tzd.kptzd_state == "[state-1]")
                    {
                        continue;
                    }
                    if (!tzd.kptzdrq.HasValue)
                    {
                        continue;
                    }

                    // The deadline is the notice date plus KpRevortDeadLine days, at the same time
                    // of day. If that moment is already past, the row gets the third state;
                    // otherwise it gets the second.
                    DateTime deadline = tzd.kptzdrq.Value.AddDays(GlobalSystemParam.KpRevortDeadLine);
                    tzd.hzjz_date = deadline;

                    if (deadline < DateTime.Now)
                    {
                        tzd.hzjz_state = "[state-3]";
                    }
                    else
                    {
                        tzd.hzjz_state = "[state-2]";
                    }
                }
            }
            else if (MenuTag == "RM_kpd_Tzd")
            {
                foreach (var item in DeclarationsCollection)
                {
                    kp_tzd tzd = (kp_tzd)item;

                    if (tzd.kptzd_state == "[state-1]")
                    {
                        continue;
                    }
                    if (!tzd.kptzdrq.HasValue)
                    {
                        continue;
                    }

                    // This menu sets only the deadline and leaves hzjz_state unchanged.
                    tzd.hzjz_date = tzd.kptzdrq.Value.AddDays(GlobalSystemParam.KpRevortDeadLine);
                }

                // Selects the first row so the detail view has a current item; a null or empty
                // collection clears the selection.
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

        public ObservableCollection<kp_tzd_glxx> ModifyAllBgdViewData(ObservableCollection<kp_tzd_glxx> data)
        { 
            return null;
        }

        /// <summary>
        /// 通过转关单查询的到的编码得到关联的报关单
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<kp_tzd_glxx> GetAllBgdData()
        {
            // Builds the same comma-led quoted list, here from the bgd_no of each KpTadData row.
            StringBuilder strbud = new StringBuilder();
            foreach (var item in KpTadData)
            {
                strbud.Append(string.Format(",'{0}'", EscapeSqlValue(item.bgd_no)));
            }
            ObservableCollection<kp_tzd_glxx> GlxxCollection = new ObservableCollection<kp_tzd_glxx>(_bizLogic.GetBgdDaraInfo<kp_tzd_glxx>(strbud.Remove(0, 1).ToString()));
            // Recomputes DeclarationsCollection rather than the collection being returned.
            this.ModifyViewData();
            return GlxxCollection;
            
        }

        /// <summary>
        /// Returns true only when RfjeCode gives a non-null result for every selected entry. It
        /// stops at the first null, and any exception yields false. An empty selection returns true
        /// if the lookups succeed.
        /// </summary>
        private bool ValidateSelectedTzd(string strFrmt)
        {
            string tJsonStr = "";
            bool tBooleanSet = true;
            try
            {
                // Related rows are fetched once in three batched queries, keyed by kp_tzd_id and
                // hzdcusno. The same lists are then handed to RfjeCode for each entry.
                List<string> keyHeaderList = this.SelectedyscDC.Values.Select(a => a.kp_tzd_id).ToList();
                List<string> keyBodyList = this.SelectedyscDC.Values.Select(a => a.hzdcusno).ToList();

                var listTzdGlxx = this._bizLogic.QueryDataByWhereIn<kp_tzd_glxx>("kp_tzd_glxx", "kp_tzd_id", keyHeaderList);
                var listTGhs = this._bizLogic.QueryGhsDataByTzdIdList<Entities.WM.RiskControlEntities.ghs>(keyHeaderList);
                var listGxht = this._bizLogic.QueryDataByWhereIn<gxht>("gxht", "hzdcusno", keyBodyList);

                foreach (var sub_it in this.SelectedyscDC)
                {
                    tJsonStr = RfjeCode(strFrmt, sub_it.Value, listTzdGlxx, listTGhs, listGxht);
                    if (tJsonStr != null)
                    {
                        continue;
                    }

                    tBooleanSet = false;
                    break;
                }

            }
            catch (Exception)
            {
                tBooleanSet = false;
            }

            return tBooleanSet;
        }

    }
}
