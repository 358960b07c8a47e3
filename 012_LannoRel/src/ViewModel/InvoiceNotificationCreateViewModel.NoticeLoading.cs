/*
 * Builds the selected set of invoice-notice rows for this view model. LoadTzdNotice shows the wait
 * indicator on the UI dispatcher and marks every declaration as selected or not. On selection it
 * calls LoadNoticelData, which turns the pending Kp_Tzd_Ghs input rows into kp_tzd_glxx records.
 * It then looks up adjusted and date-bounded commodity codes to overwrite tax rates on those
 * records, and fills SelectedDC with them by primary key. On deselection SelectedDC is just
 * emptied, and any exception is logged after the wait indicator is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using ETRIMP_ControlLibrary;
using Entities;
using Entities.WM.RiskControlEntities;
using System.Windows.Threading;
using System.Windows;
using LannoRel.Model;
using ElraDor.Helper;
using ETRIMP_Common;
using Entities.MatchingDocuments;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationCreateViewModel : ObservableObject
    {
        /// <summary>
        /// 查询并指定表头数据
        /// </summary>
        public void LoadTzdNotice(bool sel)
        {
            try
            {
                // Waits until the UI thread has set WaitImg, then pauses 80 ms before the load
                // starts.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                System.Threading.Thread.Sleep(80);

                // Every declaration gets the same Selected value, whether selecting or clearing.
                DeclarationsCollection.ToList().ForEach(p => p.Selected = sel);

                ObservableCollection<ParentClass> wtsList = new ObservableCollection<ParentClass>();
                if (sel)
                {

                    //查询数据
                    int total = 0;
                    // The total returned here is not used after this call.
                    wtsList = LoadNoticelData(InputCollection(), NMax, 1, out total);

                    List<DateTime> kpDates = new List<DateTime>();
                    StringBuilder stb = new StringBuilder();


                    // Each loaded record adds one date and one quoted code, so stb is never empty
                    // when kpDates has entries.
                    foreach (var p in wtsList)
                    {
                        kpDates.Add((p as ckbgd).lj_date);
                        stb.Append(CmCodeValueItem((p as ckbgd).cmcode));
                    }

                    //有开票记录,更新商品编码，校验20160711修改逻辑
                    if (kpDates.Count() > 0)
                    {
                        IList<AdjustmentCommodityCode> acmList = _bizDataLogic.GetTableInfo<AdjustmentCommodityCode>("AdjustmentCmCode");
                        // Matches declarations to adjustment rows by trimmed cmcode and equal
                        // bgd_no. A non-empty adjusted code is added to the code filter and stored
                        // on the declaration as tz_cmcode.
                        var joins1 = from p in DeclarationsCollection.ToList()
                                     join acm in acmList on (p as ckbgd).cmcode.Trim() equals acm.cmcode.Trim()
                                     where (p as ckbgd).bgd_no == acm.bgd_no
                                     select new { dt1 = p, tz_cmcode = acm.tz_cmcode };

                        foreach (var b in joins1)
                        {
                            if (string.IsNullOrEmpty(b.tz_cmcode)) { continue; }
                            stb.Append(CmCodeValueItem(b.tz_cmcode));
                            (b.dt1 as ckbgd).tz_cmcode = b.tz_cmcode;
                        }

                        // The date arguments are the newest invoice date first, then the oldest.
                        // The trailing comma left by the last CmCodeValueItem is stripped, so
                        // ('A'),('B'), becomes ('A'),('B').
                        IList<CommodityCode> cmList = _bizDataLogic.GetTableCmdyInfo<CommodityCode>("CommodityCode",
                            kpDates.Max().ToString(CommonConstant.ConstDateFormat),
                            kpDates.Min().ToString(CommonConstant.ConstDateFormat),
                            stb.Remove(stb.Length - 1, 1).ToString());

                        // Keeps commodity rows whose cmcode equals a declaration's cmcode
                        // untrimmed, whose bcflag is not blank, and whose st_date..end_date window
                        // contains the declaration's lj_date. Each kept row is keyed by the
                        // declaration's bgd_no.
                        var joins = from p in DeclarationsCollection.ToList()
                                    join cm in cmList on (p as ckbgd).cmcode equals cm.cmcode
                                    where cm.bcflag.Trim() != ""
                                    && (p as ckbgd).lj_date <= cm.end_date
                                    && (p as ckbgd).lj_date >= cm.st_date
                                    select new
                                    {
                                        key = (p as ckbgd).bgd_no,
                                        cm = cm
                                    };
                        var cmCodeList = joins.ToList();

                        // Overwrites tsl and zsl on each loaded record that shares a bgd_no with a
                        // match. When there are several matches, the last one in cmCodeList wins.
                        foreach (var p in wtsList)
                        {
                            foreach (var pp in cmCodeList)
                            {
                                if ((p as ckbgd).bgd_no == pp.key)
                                {
                                    (p as ckbgd).tsl = pp.cm.cmtsl;
                                    (p as ckbgd).zsl = CommonFunctions.ToDecimal(pp.cm.zssl_set);
                                }
                            }
                        }
                    }

                    // SelectedDC is rebuilt from scratch, keyed by each record's primary key value
                    // as a string.
                    SelectedDC.Clear();
                    foreach (var item in wtsList)
                    {
                        SelectedDC.Add(item.GetPrimaryKeyValue().ToString(), item);
                    }
                }
                else
                {
                    SelectedDC.Clear();
                }

                // WaitImg is reset synchronously here and also in the exception handler, so the
                // indicator is cleared on both paths.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
            }
            catch (Exception ex)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                CommonFunctions.WriteExceptionLog(ex, "LoadTzdNotice error");
            }
        }

        /// <summary>
        /// Formats one code as a parenthesised, single-quoted item followed by a comma, doubling
        /// embedded quotes and treating null as empty. For example, AB'C gives ('AB''C'),.
        /// </summary>
        private static string CmCodeValueItem(string cmcode)
        {
            return "('" + (cmcode ?? string.Empty).Replace("'", "''") + "'),";
        }

        public ObservableCollection<ParentClass> LoadNoticelData(IList<Kp_Tzd_Ghs> list, int nmax, int npagenum, out int total)
        {

            ObservableCollection<ParentClass> wtsList = new ObservableCollection<ParentClass>();
            total = 0;

            IList<Kp_Tzd_Ghs> fkdataList = list;
            // With no input rows, total is set to nmax and an empty collection is returned;
            // otherwise total stays 0.
            if (fkdataList.Count <= 0)
            {
                total = nmax;
                return wtsList;
            }


            Entities.WM.RiskControlEntities.kp_tzd_glxx kpdata = null;

            // A copy is iterated: each source row is removed from the list inside the loop.
            foreach (Kp_Tzd_Ghs fkdata in fkdataList.ToList())
            {
                // Maps one source row. Item_Tax is scaled by 100, so 0.13 becomes tsl 13, and
                // InVoice_Date is parsed by ToDate and written back as ConstDateFormat text.
                kpdata = new Entities.WM.RiskControlEntities.kp_tzd_glxx()
                {
                    bgd_no = fkdata.Doc_No,
                    kp_no = fkdata.Bill_No,
                    fp_no = fkdata.InVoice_No,
                    part_no = fkdata.Item_No,
                    lj_date = CommonFunctions.ToDate(fkdata.InVoice_Date).ToString(CommonConstant.ConstDateFormat),
                    cmname = fkdata.Item_Name,
                    zffs = fkdata.PayWay,
                    gcode = fkdata.G_Code,
                    gname = fkdata.G_Name,
                    hsdj = CommonFunctions.ToDecimal(fkdata.Price),
                    sl = CommonFunctions.ToDecimal(fkdata.Qty),
                    hc = fkdata.Unit,
                    chc = fkdata.Unit_2,
                    cdjsl = CommonFunctions.ToDecimal(fkdata.Qty_2),
                    yshj = CommonFunctions.ToDecimal(fkdata.Tradar_Value),
                    tsl = CommonFunctions.ToDecimal(fkdata.Item_Tax) * 100,
                    se = CommonFunctions.ToDecimal(fkdata.Tax_Value),
                    hanse = CommonFunctions.ToDecimal(fkdata.Net_Value),
                    zsl = CommonFunctions.ToDecimal(fkdata.Item_Zs),
                    zs = CommonFunctions.ToDecimal(fkdata.Add_Tax),
                    bhsje = CommonFunctions.ToDecimal(fkdata.Add_Value),
                    //商品编码取值为空时取开票商品编码
                    cmcode = string.IsNullOrEmpty(fkdata.Item_Code) ? fkdata.cmcode : fkdata.Item_Code,
                };

                // tycflag is true when the tax rate is zero or negative, and false when it is
                // positive.
                if (CommonFunctions.ToDecimal(fkdata.Item_Tax) > 0)
                {
                    kpdata.tycflag = false;
                }
                else { kpdata.tycflag = true; }


                // Removing each row leaves the caller's list empty once the loop ends. KpTzdData
                // is only appended to here, never cleared.
                list.Remove(fkdata);
                KpTzdData.Add(kpdata);
                wtsList.Add(kpdata);
            }

            return wtsList;
        }
    }
}
