/*
 * Builds one ExportDetails row for each entry in DateGroupSummaries and one ImportDetails row for
 * each entry in TripleGroupSummaries, and adds every row to Owner's ExportDetailss or
 * ImportDetailss list. Each row takes the first value of most of its group's sequences. It also
 * takes a serial number from Owner.Calculation_sbno and the period, batch and business-type values
 * held on Owner. On page 6 a per-row filter object matches the row's office code against
 * Owner.DpcodeCollection to fill in the office name. After both loops, four totals are formatted
 * into Owner.SumValues, and the wait flag and submit flyout flag are switched.
 */
using System;
using System.Linq;
using Entities;
using Entities.MatchingDocuments;
using ElraDor.Helper;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed partial class DetailAccessors
        {
            /// <summary>
            /// Rows are added to Owner's lists, not replaced, so any rows already there stay, and
            /// the totals at the end include them.
            /// </summary>
            public void PopulateDocumentDetails()
            {
                foreach (var exportGroup in DateGroupSummaries)
                {
                    DpCodeFilter exportFilter = new DpCodeFilter();
                    exportFilter.Source = this;
                    // The current MaxSbNo goes into Calculation_sbno, and the result is stored
                    // back and becomes this row's sb_no, so the numbering carries on from row to
                    // row; import rows keep their own counter in MaxSerialNo.
                    MaxSbNo = Owner.Calculation_sbno(MaxSbNo);
                    exportFilter.TargetCode = new ExportDetails();

                    ExportDetails export_detail = exportFilter.TargetCode;
                    // The row id is a fresh GUID, formatted with the format string that
                    // HiddenString returns.
                    export_detail.tssb_id = Guid.NewGuid().ToString((string)HiddenString(18586));
                    // FirstOrDefault takes the group's first value; if the group's sequence is
                    // empty, the field gets the type's default instead.
                    export_detail.ldlp_no = exportGroup.ldlp_no.FirstOrDefault();
                    export_detail.sb_ym = Owner.DifferenceThreshold;
                    export_detail.sb_no = MaxSbNo;
                    export_detail.sb_pc = Owner.associationNoValue;

                    string inv_no = exportGroup.inv_no.FirstOrDefault();
                    export_detail.inv_no = inv_no;
                    Owner.InvNo = inv_no;

                    export_detail.lj_date = exportGroup.lj_date.FirstOrDefault();
                    export_detail.bgd_no = exportGroup.bgd_no.FirstOrDefault();
                    export_detail.usd_amt = exportGroup.usd_amt.FirstOrDefault();
                    export_detail.usd_hl = exportGroup.usd_hl.FirstOrDefault();
                    export_detail.cmcode = exportGroup.cmcode.FirstOrDefault();
                    export_detail.cmname = exportGroup.cmname.FirstOrDefault();
                    export_detail.hgcmname = exportGroup.hgcmname.FirstOrDefault();
                    // Declared commodity code and name are copied only when ConfigFlag is
                    // set; otherwise they stay unset.
                    if (ConfigFlag)
                    {
                        export_detail.sbcmcode = exportGroup.sbcmcode.FirstOrDefault();
                        export_detail.sbcmname = exportGroup.sbcmname.FirstOrDefault();
                    }
                    export_detail.cmunit = exportGroup.cmunit.FirstOrDefault();
                    // qnt is copied as a single group-level value rather than the first of a
                    // sequence, and it is what the export quantity total at the end sums.
                    export_detail.qnt = exportGroup.qnt;

                    string codes = Owner.businessTypeCodes;
                    string marker = (string)HiddenString(10552);
                    // Business type is rewritten only when the group's first ywlx equals this
                    // HiddenString value. If Owner's codes are non-empty, split into fewer than
                    // three comma parts and lack the marker, both code and name get a suffix. For
                    // example, "A,B" splits into 2 parts and takes the suffix, but "A,B,C" splits
                    // into 3 and matches none of the branches, so ywlxcode and ywlx stay unset. If
                    // the codes already contain the marker, they are kept as they are. If they are
                    // empty, the marker itself becomes the code. Every matched branch sets note to
                    // the marker.
                    if (exportGroup.ywlx.FirstOrDefault() == (string)HiddenString(18220))
                    {
                        if (!string.IsNullOrEmpty(codes) && codes.Split(',').Length > 0 && codes.Split(',').Length < 3 && !codes.Contains(marker))
                        {
                            export_detail.ywlxcode = codes + (string)HiddenString(18196);
                            export_detail.ywlx = Owner._businessTypeName + (string)HiddenString(18206);
                            export_detail.note = marker;
                        }
                        else if (!string.IsNullOrEmpty(codes) && codes.Contains(marker))
                        {
                            export_detail.ywlxcode = codes;
                            export_detail.ywlx = Owner._businessTypeName;
                            export_detail.note = marker;
                        }
                        else if (string.IsNullOrEmpty(codes))
                        {
                            export_detail.ywlxcode = marker;
                            export_detail.ywlx = (string)HiddenString(10566);
                            export_detail.note = marker;
                        }
                    }
                    else
                    {
                        // Any other business type copies Owner's codes and name unchanged and
                        // leaves note unset.
                        export_detail.ywlxcode = codes;
                        export_detail.ywlx = Owner._businessTypeName;
                    }

                    // The customs-office code and name are filled only on page 6. Substring(4, 2)
                    // needs DocumentNo to have at least 6 characters, or it throws
                    // ArgumentOutOfRangeException.
                    if (Owner.pageIndex == 6)
                    {
                        export_detail.dpcode = DocumentNo.Substring(4, 2);
                        var listMatchBasisByFp = Owner.DpcodeCollection.Where(exportFilter.MatchesDpCode);
                        if (listMatchBasisByFp.Any())
                        {
                            export_detail.dpname = listMatchBasisByFp.First().dpname;
                        }
                    }

                    // rmb_amt is usd_amt times usd_hl divided by 100, rounded to 2 places with
                    // halves going away from zero. For example, 1000 × 712.5 / 100 gives 7125.00,
                    // and a raw 0.125 becomes 0.13.
                    export_detail.rmb_amt = Math.Round(export_detail.usd_amt * export_detail.usd_hl / 100, 2, MidpointRounding.AwayFromZero);
                    export_detail.hgdjc_no = exportGroup.hgdjc_no.FirstOrDefault();
                    // The row is added only after every field, including dpname, has been set.
                    Owner.ExportDetailss.Add(export_detail);
                }

                foreach (var importGroup in TripleGroupSummaries)
                {
                    // Import rows follow the same pattern as export rows, using their own filter
                    // type, MaxSerialNo counter and tsjh_id key.
                    ImportDpCodeFilter importFilter = new ImportDpCodeFilter();
                    importFilter.Source = this;
                    MaxSerialNo = Owner.Calculation_sbno(MaxSerialNo);
                    importFilter.TargetCode = new ImportDetails();

                    ImportDetails import_detail = importFilter.TargetCode;
                    import_detail.tsjh_id = Guid.NewGuid().ToString((string)HiddenString(18586));
                    import_detail.ldlp_no = importGroup.ldlp_no.FirstOrDefault();
                    import_detail.sb_ym = Owner.DifferenceThreshold;
                    import_detail.sb_no = MaxSerialNo;
                    import_detail.sb_pc = Owner.associationNoValue;
                    import_detail.sz = importGroup.sz.FirstOrDefault();
                    import_detail.zyfp_no = importGroup.zyfp_no.FirstOrDefault();
                    import_detail.fp_dm = importGroup.fp_dm.FirstOrDefault();
                    import_detail.fpcode_id = importGroup.fpcode_id.FirstOrDefault();
                    import_detail.ghfns_no = importGroup.ghfns_no.FirstOrDefault();
                    import_detail.kpdate = importGroup.kpdate.FirstOrDefault();
                    import_detail.cmcode = importGroup.cmcode.FirstOrDefault();
                    import_detail.cmname = importGroup.cmname.FirstOrDefault();
                    import_detail.cmunit = importGroup.cmunit.FirstOrDefault();
                    import_detail.qnt = importGroup.qnt;
                    import_detail.amt = importGroup.amt;
                    import_detail.sl = importGroup.sl.FirstOrDefault();
                    import_detail.se = importGroup.se;
                    import_detail.ts_amt = importGroup.ts_amt;
                    import_detail.note = importGroup.note.FirstOrDefault();
                    // Unlike the export loop, Owner's business-type code and name are copied
                    // first, and the branch below then adjusts these copied values in place.
                    import_detail.ywlxcode = Owner.businessTypeCodes;
                    import_detail.ywlx = Owner._businessTypeName;
                    import_detail.tsl = importGroup.tsl.FirstOrDefault();
                    import_detail.bgd_no = importGroup.bgd_no.FirstOrDefault();

                    string marker = (string)HiddenString(10552);
                    if (importGroup.ywlx.FirstOrDefault() == (string)HiddenString(18220))
                    {
                        // The emptiness test reads Owner.businessTypeCodes while the split reads
                        // import_detail.ywlxcode; the two hold the same string at this point. With
                        // fewer than three comma parts and no marker, the suffixes are added to
                        // both code and name.
                        if (!string.IsNullOrEmpty(Owner.businessTypeCodes) && import_detail.ywlxcode.Split(',').Length > 0 && import_detail.ywlxcode.Split(',').Length < 3 && !import_detail.ywlxcode.Contains(marker))
                        {
                            import_detail.ywlxcode = import_detail.ywlxcode + (string)HiddenString(18196);
                            import_detail.ywlx = import_detail.ywlx + (string)HiddenString(18206);
                            import_detail.note = marker;
                        }
                        else if (!string.IsNullOrEmpty(import_detail.ywlxcode) && import_detail.ywlxcode.Contains(marker))
                        {
                            // When the copied code already holds the marker, only note changes;
                            // the code and name copied from Owner stay as they are.
                            import_detail.note = marker;
                        }
                        else if (string.IsNullOrEmpty(import_detail.ywlxcode))
                        {
                            // With no codes on Owner, the marker becomes the code and a fixed name
                            // replaces the empty one.
                            import_detail.ywlxcode = marker;
                            import_detail.ywlx = (string)HiddenString(10566);
                            import_detail.note = marker;
                        }
                    }

                    if (Owner.pageIndex == 6)
                    {
                        // Same page-6 rule and 6-character requirement on DocumentNo as for
                        // export rows.
                        import_detail.dpcode = DocumentNo.Substring(4, 2);
                        var listMatchBasisByFp = Owner.DpcodeCollection.Where(importFilter.MatchesImportDpCode);
                        if (listMatchBasisByFp.Any())
                        {
                            import_detail.dpname = listMatchBasisByFp.First().dpname;
                        }
                    }

                    Owner.ImportDetailss.Add(import_detail);
                }

                // Each total runs over the whole of Owner's lists through the Read* helpers, so it
                // covers the rows just added and any added earlier.
                object[] parms = new object[]
                {
                    Owner.ExportDetailss.Sum(detail => ReadExportQuantity(detail)),
                    Owner.ImportDetailss.Sum(detail => ReadImportQuantity(detail)),
                    Owner.ImportDetailss.Sum(detail => ReadImportAmount(detail)),
                    Owner.ImportDetailss.Sum(detail => ReadImportTsAmount(detail))
                };
                // Each sum is written with exactly two decimals, so 1234.5 shows as "1234.50", and
                // the lines are separated by newlines.
                Owner.SumValues = string.Format("进口成交总额：{0:0.00}\n进口折美元总额：{1:0.00}\n进口数量之和：{2:0.00}\n进口总金额之和：{3:0.00}", parms);
                // The busy indicator is cleared only after all rows and totals are ready; then the
                // submit flyout is opened.
                Owner.WaitImg = false;

                Owner.IsOpenFlyoutsSubmit = true;
            }
        }
    }
}
