/*
 * Validates a replacement commodity code picked for a declaration row, then fills in its name and
 * tsl value from commodity records valid on the row's lj_date. CheckCmcode clears the picked
 * values when the code is under eight characters, when no record matches, or when an exception
 * occurs. Otherwise it writes the looked-up values to the row. It also copies them to rows in
 * CollectionsCmdy_Cmcode that share its cmcode_Invalid and have no pick yet. GetCmname fetches
 * records through ConfirmSetSceneApplicationService and filters them by code, flag and date.
 */
using System;
using System.Windows;
using TelriRix.Helper;
using TelriRix.Model;
using System.Collections.Generic;
using Entities;
using MiroMex;
using System.Linq;
using ElraDor.Helper;

using Microsoft.Reporting.WinForms;
using ETRIMP_Common;
using System.Collections.Concurrent;

namespace TelriRix.ViewModel
{
    public partial class ExportAgentProveConfirmVM : ElraDor.Helper.ObservableObject
    {
        public void CheckCmcode(TelriRix.Model.CustomsDeclarationForCheckCmcode m)
        {
            try
            {
                // A null code counts as empty, so null or a seven-character code such as "1234567"
                // is cleared without any lookup.
                if ((m.cmcode_EffectiveSelected ?? "").Length < 8)
                {
                    m.cmcode_EffectiveSelected = "";
                    m.cmname_EffectiveSelected = "";
                    m.tsl_EffectiveSelected = 0;
                }
                else
                {
                    decimal tsl_Effective = 0;
                    string cmname_Effective = GetCmname(m.cmcode_EffectiveSelected ?? "", m.lj_date, out tsl_Effective);
                    // An empty name is GetCmname's signal that no valid record was found, and the
                    // pick is reset as if the code were too short.
                    if (string.IsNullOrEmpty(cmname_Effective))
                    {
                        m.cmcode_EffectiveSelected = "";
                        m.cmname_EffectiveSelected = "";
                        m.tsl_EffectiveSelected = 0;
                    }
                    else
                    {
                        m.cmcode_EffectiveSelected = m.cmcode_EffectiveSelected ?? "";
                        m.cmname_EffectiveSelected = cmname_Effective;
                        m.tsl_EffectiveSelected = tsl_Effective;

                        // Only a tsl_Invalid of exactly 1 is overwritten with the looked-up value;
                        // any other value is kept.
                        if (m.tsl_Invalid == 1)
                        {
                            m.tsl_Invalid = tsl_Effective;
                        }
                        // Rows that already hold a picked code keep it, so one valid pick fills
                        // only the still-empty rows with the same invalid code.
                        foreach (TelriRix.Model.CustomsDeclarationForCheckCmcode item in this.CollectionsCmdy_Cmcode)
                        {
                            if (item.cmcode_Invalid == m.cmcode_Invalid && string.IsNullOrEmpty(item.cmcode_EffectiveSelected))
                            {
                                item.cmcode_EffectiveSelected = m.cmcode_EffectiveSelected;
                                item.cmname_EffectiveSelected = cmname_Effective;
                                item.tsl_EffectiveSelected = tsl_Effective;
                                if (item.tsl_Invalid == 1)
                                {
                                    item.tsl_Invalid = tsl_Effective;
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {
                // An exception resets only m; rows already updated by the loop keep their new
                // values.
                m.cmcode_EffectiveSelected = "";
                m.cmname_EffectiveSelected = "";
                m.tsl_EffectiveSelected = 0;
            }
        }
        public string GetCmname(string cmcode, DateTime lj_date, out decimal tsl)
        {
            List<CommodityCode> ccList = new ConfirmSetSceneApplicationService().GetCmname(cmcode);
            ccList = ccList.Where(e =>
            {
                // Only records whose code matches exactly and whose trimmed bcflag is non-blank
                // pass.
                if (e.bcflag.Trim() == "" || e.cmcode != cmcode)
                {
                    return false;
                }
                // Both ends are inclusive, so an lj_date equal to st_date or end_date counts as
                // valid.
                if(lj_date >= e.st_date && lj_date <= e.end_date)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }).ToList();
            if (ccList == null)
            {
                tsl = 0;
                return "";
            }
            else if (ccList.Count == 0)
            {
                tsl = 0;
                return "";
            }
            else
            {
                // When several records pass, the first in the service's order wins. A null
                // checkperiod gives tsl 0 while the name is still returned.
                tsl = ccList[0].checkperiod ?? 0;
                return ccList[0].gtext;
            }
        }
    }
}
