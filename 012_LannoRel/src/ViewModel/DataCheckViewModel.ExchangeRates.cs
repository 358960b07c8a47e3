/*
 * Builds a per-month list of rate codes for the rows in wP9Y5fqPmE, renders the month keys as one
 * comma-separated string, and writes the list back through Fl3YFqmwFr. CheckRatesing must run
 * first: it rebuilds ComboBoxCollections_HL, which the other two methods read. InsertHLData also
 * rewrites each row's Ckbgds_Hl from that list. Changes to ComboBoxCollections_HL are marshalled
 * through newDispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ElraDor.Helper;
using LannoRel.Model;
using ExchangeRateEntities;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 资料检核 ViewModel
    /// </summary>
    public partial class DataCheckViewModel : ObservableObject
    {
        /// <summary>
        /// 检核代码是否存在
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckRatesing()
        {
            newDispatcher.Invoke(new Action(() => ComboBoxCollections_HL.Clear()));

            dwoY6Dpiq5 = Fl3YFqmwFr.GetTableInfo<HlCodeEntity>("");

            // Each row adds at most one entry per month, so rows sharing a month collapse into the
            // first one seen.
            foreach (GuidanceInvoiceCkbgd guidanceInvoiceCkbgd in wP9Y5fqPmE)
            {
                // The first six characters of the yyyyMMdd text are the year and month, in yyyyMM
                // form.
                string sbym = guidanceInvoiceCkbgd.Ckbgds_D_date.ToString("yyyyMMdd").Substring(0, 6);

                if (ComboBoxCollections_HL.Count(p => p.SBYM == sbym) > 0)
                {
                    continue;
                }

                // The entry takes the first matching HLCODE, or null when Collections_HL has no
                // row for that month.
                IEnumerable<HlCodeEntity> hl = Collections_HL.Where(p => p.SBYM == sbym);

                newDispatcher.Invoke(new Action(() => ComboBoxCollections_HL.Add(new HLModelEntity
                {
                    SBYM = sbym,
                    HLCODE = hl.Select(p => p.HLCODE).FirstOrDefault()
                })));
            }

            if (wP9Y5fqPmE.All(p => !string.IsNullOrEmpty(p.Ckbgds_Hl.ToString())))
            {
                // Pairs each row whose Ckbgds_Hl text equals an entry's SBYM with that entry,
                // keeping only the distinct pairs whose HLCODE converts to a different integer.
                var sbymOtherHl = wP9Y5fqPmE
                    .Join(ComboBoxCollections_HL.ToList()
                    , p => p.Ckbgds_Hl.ToString()
                    , m => m.SBYM, (m, p) => new { m, p })
                    .Where(m => m.m.Ckbgds_Hl != Convert.ToInt32(m.p.HLCODE))
                    .Select(p => new { HLMK = p.m.Ckbgds_Hl.ToString(), p.p.HLCODE })
                    .Distinct()
                    .ToList();

                if (sbymOtherHl.Count > 0)
                {
                    for (int i = 0; i < sbymOtherHl.Count; i++)
                    {
                        // The pair's HLCODE is added as a new SBYM key, with the row's old value
                        // as its code, unless that key already exists.
                        if (ComboBoxCollections_HL.Count(p => p.SBYM == sbymOtherHl[i].HLCODE) > 0)
                        {
                            continue;
                        }

                        // Invoke runs synchronously, so the lambda reads the current i before the
                        // loop advances.
                        newDispatcher.Invoke(new Action(() => ComboBoxCollections_HL.Add(new HLModelEntity
                        {
                            SBYM = sbymOtherHl[i].HLCODE,
                            HLCODE = sbymOtherHl[i].HLMK
                        })));
                    }
                }
            }
        }

        /// <summary>
        /// 手册中所用到的HL
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetParameterHL()
        {
            StringBuilder hlParameter = new StringBuilder();

            string maxhlnumber = string.Empty;

            // Max picks the greatest SBYM string, which is placed first. On an empty collection it
            // is null, and the method returns an empty string.
            maxhlnumber = ComboBoxCollections_HL.Select(p => p.SBYM).ToList().Max();
            hlParameter.Append(maxhlnumber);
            hlParameter.Append(",");

            foreach (var hlCode in ComboBoxCollections_HL)
            {
                // The check compares whole comma-separated keys already in the built text, so only
                // an identical key is skipped.
                if (hlParameter.ToString().Split(',').Contains(hlCode.SBYM))
                {
                    continue;
                }

                hlParameter.Append(hlCode.SBYM + ",");
            }

            // Drops the trailing comma. For keys 202301 and 202303 the result is "202303,202301".
            hlParameter.Remove(hlParameter.Length - 1, 1);

            return hlParameter.ToString();
        }

        /// <summary>
        /// 插入HL
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int InsertHLData()
        {
            try
            {
                List<string> strings = new List<string>();

                foreach (HLModelEntity hlModel in ComboBoxCollections_HL)
                {
                    strings.Add(Fl3YFqmwFr.HlCodeData(hlModel.SBYM, hlModel.HLCODE, hlModel.HLMC, hlModel.Beizhu));

                    // A null HLCODE converts to 0. Non-numeric text throws and ends in -1.
                    wP9Y5fqPmE.Where(p => p.Ckbgds_Hl.ToString() == hlModel.SBYM).ToList()
                        .ForEach(p => p.Ckbgds_Hl = Convert.ToInt32(hlModel.HLCODE));
                }

                if (strings.Count > 0)
                {
                    // Rows are updated before this call, so a -1 result does not restore their
                    // earlier values.
                    if (!Fl3YFqmwFr.UserDefineExecute(strings))
                        return -1;
                }

                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
