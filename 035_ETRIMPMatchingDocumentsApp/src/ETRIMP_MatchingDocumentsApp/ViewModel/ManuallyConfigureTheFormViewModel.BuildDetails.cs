/*
 * Builds one dbts_info detail row from a matched invoice line and the declaration held by the
 * current Document, then appends it to the view model's ImportDetailssWzf collection. BuildDetails
 * reads its sources and fills the row through the small static accessors below, each of which
 * casts an object argument to a concrete entity type, so a value of the wrong type throws
 * InvalidCastException. The enclosing accessor object keeps running state across calls:
 * RemainingCount counts calls against PageCount, and PendingAmount sums the USD amounts already
 * given out. Calls for one declaration must run in sequence so that the last one can take the
 * remainder.
 */
using System;
using ETRIMP_Common;
using ElraDor.Helper;
using DetailEntities.WM;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.MatchingDocuments;
using Entities.CustomsDeclaration;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed partial class DataAccessHelpers
        {
            private sealed partial class FieldAccessors
            {
                /// <summary>
                /// Fills the row field by field. Declaration data comes from
                /// GetSourceBgd(Document), and invoice data comes from e.
                /// </summary>
                public void BuildDetails(NewMatchingFpModel e)
                {
                    DataAccessHelpers owner = Owner;
                    // Incremented before the PageCount test below. With PageCount 3, the third
                    // call is therefore the one treated as last.
                    RemainingCount++;
                    // The owner's Label is replaced on every call before it is stored as sb_no, so
                    // each row sees the label as updated by this call.
                    owner.Label = (string)CalculateSbnoLarge(owner.Label);

                    dbts_info wtlistdetail = new dbts_info();
                    // The detail ID is a fresh Guid formatted with the resource-supplied format
                    // string, so each built row gets its own ID.
                    SetDbtsId(wtlistdetail, NewGuid().ToString((string)HiddenString(18586)));
                    SetSbYm(wtlistdetail, owner.ViewModel.DifferenceThreshold);
                    SetSbPc(wtlistdetail, owner.ViewModel.associationNoValue);
                    SetSbNo(wtlistdetail, owner.Label);
                    SetWtNsrdjNo(wtlistdetail, GetInvoiceReference(e));
                    SetZyfpNo(wtlistdetail, GetZyspNumber(e));

                    object bgd = GetSourceBgd(Document);
                    // Joins the declaration number, a resource separator and spxh padded to two
                    // digits. An spxh of "3" becomes "03", while "123" is kept whole because
                    // PadLeft never truncates.
                    SetBgdNo(wtlistdetail, ConcatThree(GetBgdNo(bgd), HiddenString(3660), PadLeftWith(GetSpxh(bgd), 2, '0')));

                    // A floor date read from a resource string. Both lj_date and kpdate are raised
                    // to it when earlier, and a date equal to the floor is kept as is.
                    DateTime minDate = ParseDate(HiddenString(25316));
                    wtlistdetail.lj_date = IsEarlierThan(GetLjDate(bgd), minDate) ? minDate : GetLjDate(bgd);
                    SetCmcode(wtlistdetail, GetCmcode(bgd));
                    SetCmname(wtlistdetail, GetTzCmname(bgd));
                    // When owner.IsValid is false, the declared code and name are set to empty
                    // strings rather than left unset.
                    if (owner.IsValid)
                    {
                        SetSbcmcode(wtlistdetail, GetTzCmcode(bgd));
                        SetSbcmname(wtlistdetail, GetTzCmname(bgd));
                    }
                    else
                    {
                        SetSbcmcode(wtlistdetail, "");
                        SetSbcmname(wtlistdetail, "");
                    }
                    SetCmunit(wtlistdetail, GetTzCmunit(bgd));
                    SetQnt(wtlistdetail, GetQntUse(e));

                    // On every call except the one where the counter equals PageCount, the amount
                    // is the declaration's USD amount shared out by quantity and added to
                    // PendingAmount. On the matching call, that call takes what is left. For
                    // example, with usd_amt 100, fd_qnt 3 and three calls of QntUse 1, the rows
                    // get 33.33, 33.33 and 100 − 66.66 = 33.34, so they sum exactly to 100.
                    if (RemainingCount != PageCount)
                    {
                        // Computes usd_amt × QntUse ÷ fd_qnt, rounded to cents with midpoints away
                        // from zero. For example, 10.005 becomes 10.01.
                        decimal amount = RoundDecimal(Divide(Multiply(GetUsdAmt(bgd), GetQntUse(e)), GetFdQnt(bgd)), 2, MidpointRounding.AwayFromZero);
                        SetUsdAmt(wtlistdetail, amount);
                        PendingAmount = AddDecimal(PendingAmount, amount);
                    }
                    else
                    {
                        // The remainder here absorbs all earlier rounding. It depends on
                        // PendingAmount holding only this declaration's earlier shares.
                        SetUsdAmt(wtlistdetail, Subtract(GetUsdAmt(bgd), PendingAmount));
                    }

                    // kpdate is stored as text in yyyy-MM-dd form after the same floor clamp used
                    // for lj_date.
                    wtlistdetail.kpdate = (IsEarlierThan(GetInvoiceDate(e), minDate) ? minDate : GetInvoiceDate(e)).ToString("yyyy-MM-dd");
                    SetDbtsAmount(wtlistdetail, GetFpJeUse(e));
                    SetDbtsSl(wtlistdetail, GetFpTsjhSl(e));
                    SetDbtsSe(wtlistdetail, GetFpSeUse(e));
                    SetDbtsTsl(wtlistdetail, GetFpTsjhTsl(e));
                    SetDbtsTsAmount(wtlistdetail, GetFpTsAmount(e));
                    SetDbtsBusinessCode(wtlistdetail, GetBusinessType(bgd));
                    SetDbtsBusinessType(wtlistdetail, GetBusinessTypeName(bgd));
                    SetDbtsDeclarationType(wtlistdetail, GetDeclarationType(bgd));
                    SetDbtsDeclarationCode(wtlistdetail, GetDeclarationCode(bgd));
                    SetDbtsNote(wtlistdetail, GetMxNote(bgd));

                    // The business code, type and note are adjusted only when the declaration's
                    // export remark equals the resource value. Otherwise they keep the values
                    // copied above.
                    if (StringEquals(GetExportRemark(bgd), HiddenString(18220)))
                    {
                        // Suffixes are appended when the declaration has a business type and the
                        // copied code splits on commas into one or two parts without already
                        // containing the marker from key 10552. A code with three or more parts
                        // and no marker falls through every branch unchanged.
                        if (!IsNullOrEmptyText(GetBusinessType(bgd))
                            && ((Array)SplitText(GetDbtsBusinessCode(wtlistdetail), new[] { ',' })).Length > 0
                            && ((Array)SplitText(GetDbtsBusinessCode(wtlistdetail), new[] { ',' })).Length < 3
                            && !ContainsText(GetDbtsBusinessCode(wtlistdetail), HiddenString(10552)))
                        {
                            SetDbtsBusinessCode(wtlistdetail, ConcatText(GetDbtsBusinessCode(wtlistdetail), HiddenString(18196)));
                            SetDbtsBusinessType(wtlistdetail, ConcatText(GetDbtsBusinessType(wtlistdetail), HiddenString(18206)));
                            UpdateNote(wtlistdetail);
                        }
                        else if (ContainsText(GetDbtsBusinessCode(wtlistdetail), HiddenString(10552)))
                        {
                            UpdateNote(wtlistdetail);
                        }
                        else if (IsNullOrEmptyText(GetDbtsBusinessCode(wtlistdetail)))
                        {
                            SetDbtsBusinessCode(wtlistdetail, HiddenString(10552));
                            SetDbtsBusinessType(wtlistdetail, HiddenString(10566));
                            UpdateNote(wtlistdetail);
                        }
                    }

                    // The finished row is added to the view model's list only after all fields,
                    // including the remark adjustments, are set.
                    owner.ViewModel.ImportDetailssWzf.Add(wtlistdetail);
                }

                /// <summary>
                /// Sets an empty note to the key 10552 value. If the note is not empty, the key
                /// 18196 suffix is appended to the trimmed note, but only when the note's
                /// upper-cased text lacks that value and the trimmed note takes fewer than 8 bytes
                /// in the encoding from GetDefaultEncoding. Other notes are left untouched.
                /// </summary>
                private static void UpdateNote(object detail)
                {
                    if (IsNullOrEmptyText(GetDbtsNote(detail)))
                    {
                        SetDbtsNote(detail, HiddenString(10552));
                    }
                    else if (!ContainsText(ToUpperText(GetDbtsNote(detail)), HiddenString(10552))
                        && GetByteCountOf(GetDefaultEncoding(), TrimText(GetDbtsNote(detail))) < 8)
                    {
                        // The trim here also removes surrounding spaces from the stored note
                        // before the suffix is added.
                        SetDbtsNote(detail, ConcatText(TrimText(GetDbtsNote(detail)), HiddenString(18196)));
                    }
                }

                internal static object CalculateSbnoLarge(object value)
                {
                    return CommonFunctions.Calculation_sbno_Large((string)value);
                }

                internal static Guid NewGuid()
                {
                    return Guid.NewGuid();
                }

                /// <summary>
                /// Every resource text in this file is read through this key-based lookup.
                /// </summary>
                internal static object HiddenString(int key)
                {
                    return Formatting.CryptoHelper.DecryptResourceString(key);
                }

                internal static void SetDbtsId(object detail, object value)
                {
                    ((dbts_info)detail).dbts_ID = (string)value;
                }

                internal static void SetSbYm(object detail, object value)
                {
                    ((dbts_info)detail).sb_ym = (string)value;
                }

                internal static void SetSbPc(object detail, object value)
                {
                    ((dbts_info)detail).sb_pc = (string)value;
                }

                internal static void SetSbNo(object detail, object value)
                {
                    ((dbts_info)detail).sb_no = (string)value;
                }

                internal static object GetInvoiceReference(object invoice)
                {
                    return ((Invoice)invoice).xfswsbh;
                }

                internal static void SetWtNsrdjNo(object detail, object value)
                {
                    ((dbts_info)detail).wt_nsrdj_no = (string)value;
                }

                internal static object GetZyspNumber(object model)
                {
                    return ((NewMatchingFpModel)model).ZyspNo;
                }

                internal static void SetZyfpNo(object detail, object value)
                {
                    ((dbts_info)detail).zyfp_no = (string)value;
                }

                internal static object GetSourceBgd(object model)
                {
                    return ((MatchingModifyNewModel)model).Bgd;
                }

                internal static object GetBgdNo(object declaration)
                {
                    return ((CustomsDeclarationForExport)declaration).bgd_no;
                }

                internal static object GetSpxh(object declaration)
                {
                    return ((CustomsDeclarationForExport)declaration).spxh;
                }

                /// <summary>
                /// PadLeft only adds characters on the left and never shortens text that is already
                /// at or over totalWidth.
                /// </summary>
                internal static object PadLeftWith(object text, int totalWidth, char paddingChar)
                {
                    return ((string)text).PadLeft(totalWidth, paddingChar);
                }

                /// <summary>
                /// string.Concat treats a null part as empty, so a missing declaration number gives
                /// a value starting with the separator.
                /// </summary>
                internal static object ConcatThree(object first, object second, object third)
                {
                    return string.Concat((string)first, (string)second, (string)third);
                }

                internal static void SetBgdNo(object detail, object value)
                {
                    ((dbts_info)detail).bgd_no = (string)value;
                }

                internal static DateTime GetLjDate(object declaration)
                {
                    return ((CustomsDeclarationForExport)declaration).lj_date;
                }

                /// <summary>
                /// Convert.ToDateTime parses with the current culture, and a null string yields
                /// DateTime.MinValue.
                /// </summary>
                internal static DateTime ParseDate(object text)
                {
                    return Convert.ToDateTime((string)text);
                }

                /// <summary>
                /// The comparison is strict, so callers keep a date equal to the floor rather than
                /// replacing it.
                /// </summary>
                internal static bool IsEarlierThan(DateTime first, DateTime second)
                {
                    return first < second;
                }

                internal static object GetCmcode(object declaration)
                {
                    return ((CustomsDeclarationForExport)declaration).cmcode;
                }

                internal static void SetCmcode(object detail, object value)
                {
                    ((dbts_info)detail).cmcode = (string)value;
                }

                internal static object GetTzCmname(object model)
                {
                    return ((NewMatchingBgdModel)model).TzCmname;
                }

                internal static void SetCmname(object detail, object value)
                {
                    ((dbts_info)detail).cmname = (string)value;
                }

                internal static object GetTzCmcode(object model)
                {
                    return ((NewMatchingBgdModel)model).TzCmcode;
                }

                internal static void SetSbcmcode(object detail, object value)
                {
                    ((dbts_info)detail).sbcmcode = (string)value;
                }

                internal static void SetSbcmname(object detail, object value)
                {
                    ((dbts_info)detail).sbcmname = (string)value;
                }

                internal static object GetTzCmunit(object model)
                {
                    return ((NewMatchingBgdModel)model).TzCmunit;
                }

                internal static void SetCmunit(object detail, object value)
                {
                    ((dbts_info)detail).cmunit = (string)value;
                }

                internal static decimal GetQntUse(object model)
                {
                    return ((NewMatchingFpModel)model).QntUse;
                }

                internal static void SetQnt(object detail, decimal value)
                {
                    ((dbts_info)detail).qnt = value;
                }

                internal static decimal GetUsdAmt(object declaration)
                {
                    return ((CustomsDeclarationForExport)declaration).usd_amt;
                }

                /// <summary>
                /// In BuildDetails this produces the last row's amount, so a PendingAmount larger
                /// than usd_amt yields a negative value.
                /// </summary>
                internal static decimal Subtract(decimal first, decimal second)
                {
                    return first - second;
                }

                internal static void SetUsdAmt(object detail, decimal value)
                {
                    ((dbts_info)detail).usd_amt = value;
                }

                internal static decimal Multiply(decimal first, decimal second)
                {
                    return first * second;
                }

                /// <summary>
                /// Used as the divisor in the proportional share, so this quantity sets how usd_amt
                /// is split per unit of QntUse.
                /// </summary>
                internal static decimal GetFdQnt(object declaration)
                {
                    return ((CustomsDeclarationForExport)declaration).fd_qnt;
                }
            }
        }
    }
}
