/*
 * Builds lookups from record ID to BGD number, split by whether a record's tdcode is in a filter
 * list, and also sets a string into a BgdNo. BuildBgdMappings reads Records and fills one of two
 * dictionaries given by the caller, so calls for several tdcodes add to the same maps.
 */
using System.Collections.Generic;
using System.Linq;
using Entities.YCSBEntities;
using BgdModels;

namespace DradaZo.YearEndSettlement
{
    public partial class MxDataBackstageLogic
    {
        private sealed class BgdNoCollector
        {
            /// <summary>
            /// Casts throw InvalidCastException unless target is a BgdNo and value is a string
            /// or null.
            /// </summary>
            internal static void SetBgdNo(object target, object value)
            {
                ((BgdNo)target).BGD_NO = (string)value;
            }
        }

        private sealed class CodeFilter
        {
            public List<string> Codes;
        }

        private sealed class BgdMappingBuilder
        {
            /// <summary>
            /// No field is set up here, and each is used without a null check.
            /// </summary>
            public CodeFilter Filter;
            public Dictionary<string, string> BgdNosById;
            public Dictionary<string, string> BgdNosByAlias;
            public List<BgdRecord<string, string, string, string>> Records;

            public void BuildBgdMappings(string tdcode)
            {
                // A tdcode in the list fills only the alias map; any other tdcode fills only the
                // ID map.
                if (Filter.Codes.Contains(tdcode))
                {
                    Records.Where(p => p.tdcode == tdcode).ToList().ForEach(p =>
                    {
                        // The first bgd_no for each ckbgd_ID is kept, so a repeated call or a
                        // duplicate record leaves the entry as it is instead of making Add throw.
                        if (!BgdNosByAlias.ContainsKey(p.ckbgd_ID))
                        {
                            BgdNosByAlias.Add(p.ckbgd_ID, p.bgd_no);
                        }
                    });
                }
                else
                {
                    Records.Where(p => p.tdcode == tdcode).ToList().ForEach(p =>
                    {
                        if (!BgdNosById.ContainsKey(p.ckbgd_ID))
                        {
                            BgdNosById.Add(p.ckbgd_ID, p.bgd_no);
                        }
                    });
                }
            }
        }
    }
}
