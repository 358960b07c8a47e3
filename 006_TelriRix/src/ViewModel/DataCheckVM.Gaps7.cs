using System;
using System.Collections.Generic;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    using DeclarationRow = DateRanges.DateRangeKey<CustomsDeclarationForExport, string, string, DateTime, DateTime, decimal, string>;
    using ReportRow = DateRangeFilters.DateRangeFilter<CustomsDeclarationForExport, string, string, DateTime, DateTime, decimal, string>;

    public partial class DataCheckVM
    {
        // The closure classes of the commodity-code check (CheckCmcode), declared nowhere: each
        // holds the state (parent) and the row of the loop, and gives the predicates and UI steps
        // the loop hands on.

        /// <summary>a check entry stands for the declaration's own (invalid) code and name</summary>
        private static bool IsSameInvalidCode(CustomsDeclarationForCheckCmcode m, CustomsDeclarationForExport declaration)
        {
            return m.cmcode_Invalid == declaration.cmcode && m.cmname_Invalid == declaration.cmname;
        }

        private static CustomsDeclarationForCheckCmcode NewCheckEntry(CustomsDeclarationForExport declaration, Dictionary<string, string> bgdNos)
        {
            CustomsDeclarationForCheckCmcode entry = new CustomsDeclarationForCheckCmcode();
            entry.bgd_no = bgdNos;
            entry.cmcode_Invalid = declaration.cmcode;
            entry.cmname_Invalid = declaration.cmname;
            entry.lj_date = declaration.lj_date.ToString("yyyyMMdd");
            entry.sb_date = declaration.sb_date.ToString("yyyyMMdd");
            return entry;
        }

        /// <summary>lines whose code several commodity records fit (the user picks the effective one)</summary>
        private sealed class ExportCheckContext
        {
            public CheckResultState parent;
            public DeclarationRow recordSource;

            public bool IsInvalidCodeMatch(CustomsDeclarationForCheckCmcode m)
            {
                return IsSameInvalidCode(m, recordSource.GetKey());
            }

            public void AddCmcodeRecord()
            {
                CustomsDeclarationForCheckCmcode entry = NewCheckEntry(recordSource.GetKey(), parent.BgdNoLookup);
                entry.cmcode_Effective = parent.cmcode;
                parent.DataCheckOwner.cmcodeChecks.Add(entry);
            }

            public bool MatchesExportRecord(CustomsDeclarationForExport e)
            {
                return e.ckbgd_ID == recordSource.GetKey().ckbgd_ID;
            }
        }

        /// <summary>lines whose code only a longer commodity code fits (warnings, with the fitting code)</summary>
        private sealed class CollectionCheckContext
        {
            public CheckResultState parent;
            public ReportRow recordSupplier;

            public bool MatchesInvalidCodeRecord(CustomsDeclarationForCheckCmcode m)
            {
                return IsSameInvalidCode(m, recordSupplier.GetKey());
            }

            public bool MatchesInvalidCodeEntry(CustomsDeclarationForCheckCmcode m)
            {
                return IsSameInvalidCode(m, recordSupplier.GetKey());
            }

            public void AddCmcodeSubRecord()
            {
                CustomsDeclarationForCheckCmcode entry = NewCheckEntry(recordSupplier.GetKey(), parent.BgdNoLookup);
                entry.cmcode_EffectiveSelected = recordSupplier.GetEffectiveCode();
                entry.cmname_EffectiveSelected = recordSupplier.GetEffectiveName();
                entry.tsl_EffectiveSelected = recordSupplier.GetAmount();
                parent.DataCheckOwner.cmcodeWarnings.Add(entry);
            }

            public bool MatchesExportSubRecord(CustomsDeclarationForExport e)
            {
                return e.ckbgd_ID == recordSupplier.GetKey().ckbgd_ID;
            }
        }

        /// <summary>the remaining lines against the commodity table (valid on the export date) and the adjustments</summary>
        private sealed class CommodityFilter
        {
            public CheckResultState parent;
            public CustomsDeclarationForExport export;

            public bool MatchesCommodityExport(CommodityCode c)
            {
                return c.cmcode != null && export.cmcode != null && c.cmcode.Trim() == export.cmcode.Trim()
                    && export.lj_date >= c.st_date && export.lj_date <= c.end_date;
            }

            public bool MatchesAdjustmentCode(AdjustmentCommodityCode a)
            {
                return a.bgd_no == export.bgd_no && a.cmcode == export.cmcode;
            }
        }

        private sealed partial class CheckResultState
        {
            /// <summary>lists the lines no commodity record and no adjustment covers</summary>
            public void BuildCmcodeRows()
            {
                foreach (CustomsDeclarationForExport export in ExportDeclarations)
                {
                    Dictionary<string, string> bgdNos = new Dictionary<string, string>();
                    bgdNos.Add(string.Concat(export.ckbgd_ID, GetResourceString(1048), export.bgd_no), export.spxh);
                    DataCheckOwner.archivedDeclarations.Add(NewCheckEntry(export, bgdNos));
                }
            }
        }
    }
}
