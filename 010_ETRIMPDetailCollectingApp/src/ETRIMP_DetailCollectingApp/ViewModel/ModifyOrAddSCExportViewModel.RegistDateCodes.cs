/*
 * Looks up the code row that applies on a registration date and copies its codes and tax values
 * into the entity being edited. InitJxsDate fills JxsDate once from a six-part text value.
 * UpdateCodeByRegistDate and GetSbCmcodeRow build the same registration key and date, then keep
 * only rows of the i3647BgYWhcvXSwnPpyT table whose start column is on or before that date and
 * whose end column is on or after it. GetSbCmcodeRow can fall back to a query through
 * scExportData. It can also post error messages to DataGridOneItemsSource and set flags on
 * ErroEntity.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using DetailData = DetailEntities.SC.hwcksb_info;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TorvoNix;
using ETRIMP_DetailCollectingApp.Model;
using System.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ModifyOrAddSCExportViewModel : AddUpdBaseVM
    {
        #region 方法=========================================================

        private void InitJxsDate()
        {
            // A value that is already set is kept, so later calls never recompute it.
            var jxsDate = JxsDate;
            if (jxsDate.HasValue)
            {
                return;
            }
            // The text from Oci9JkOKUs is cut into a four-character head at position 0 and a
            // two-character middle at position 4, and the later steps read these two pieces.
            var strHeard = (string)hs4fIxgrNtppBb70k946(XifmV9ggzd6BhHbiRl4r(Oci9JkOKUs), 0, 4);
            var strMiddle = (string)hs4fIxgrNtppBb70k946(XifmV9ggzd6BhHbiRl4r(Oci9JkOKUs), 4, 2);
            var strJCDateTxt = "";
            // The middle part must pass both checks, against 12 and against 0, or JxsDate stays
            // unset.
            if (!nrdggOgYc6wr6y1upD1Y(PQCxyDgrblyWt9uDLOcJ(strMiddle), new decimal(12)))
            {
                return;
            }
            if (!VTc7RIgrRmlp9ibBqkX1(PQCxyDgrblyWt9uDLOcJ(strMiddle), new decimal(0)))
            {
                return;
            }
            if (rTYbU0grnKSbkm990uhU(strMiddle, HiddenString(9276)))
            {
                strJCDateTxt = (string)yLmnkVgYSdGP7AaqISUE(strHeard, HiddenString(61268));
            }
            else
            {
                // The middle value plus one is joined with the head to build a date text. The date
                // parsed from it is moved back one day. For a middle of 05, for example, the text
                // is built with 6.
                strJCDateTxt = (string)YPH3vsgrMnGPkFRe9e3d(strHeard, HiddenString(60156), (UQya8vgru8AmS9Auvsmo(strMiddle) + 1).ToString(), HiddenString(61284));
                var jcDate = hWsPJjgr8S1nGoOeNxqn(strJCDateTxt).AddDays(-1);
                strJCDateTxt = jcDate.ToString();
            }
            JxsDate = hWsPJjgr8S1nGoOeNxqn(strJCDateTxt);
        }

        /// <summary>
        /// When isSetCode is false a matching row changes nothing. Only the absence of a match has
        /// an effect, clearing SbCmcodeText.
        /// </summary>
        private void UpdateCodeByRegistDate(bool isSetCode)
        {
            // The key is built from yns97NOs5j, the entity date in the HiddenString(6520) format
            // and a second entity value. The lookup date comes from that key.
            var registryNo = (string)vyfwI1gYDHKqZCpb1W8D(yns97NOs5j, Y0yn4GggpVLS6HTm8Jqk(DataEntity).ToString((string)HiddenString(6520)), XifmV9ggzd6BhHbiRl4r(DataEntity));
            var lj_date = ivyA6rgYjUQTo955TyGD(registryNo);
            if (vL4JXugglyw9wkPKUOVM(r1vg60gg0lHNM6skpO4B(DataEntity)))
            {
                return;
            }
            // Both bounds are inclusive, so a row whose start or end equals lj_date still matches.
            var lst = ((DataTable)i3647BgYWhcvXSwnPpyT()).AsEnumerable().Where(x=> 
            {
                return Convert.ToDateTime(x[(string)HiddenString(56765)]) 
                <= lj_date && 
                Convert.ToDateTime(x[(string)HiddenString(14399)]) 
                >= lj_date;
                }).ToList();

            if (lst.Any())
            {
                if (isSetCode)
                {
                    // Only the first matching row is used, so the table's row order decides
                    // between overlapping ranges.
                    FuHcrrggxm51VFtcJCZJ(DataEntity, lst.First()[(string)HiddenString(10130)].ToString());
                }
            }
            else
            {
                SbCmcodeText = string.Empty;
            }
        }

        /// <summary>
        /// Returns the matching code row through row, or null when none is found. When isFillTax is
        /// set, it also writes codes, rate and tax values into DataEntity. When isMarkError is set,
        /// it records error messages.
        /// </summary>
        private void GetSbCmcodeRow(out DataRow row, DateTime defaultDate, string cmcode, string relatedCode, bool isFillTax, bool isMarkError)
        {
            var lj_date = defaultDate;
            // The flag stays true for the whole lookup and is set back to false at the end.
            _isGetPopValueSbCmcode = true;
            var registryNo = (string)vyfwI1gYDHKqZCpb1W8D(yns97NOs5j, Y0yn4GggpVLS6HTm8Jqk(DataEntity).ToString((string)HiddenString(6520)), XifmV9ggzd6BhHbiRl4r(DataEntity));
            lj_date = ivyA6rgYjUQTo955TyGD(registryNo);

            var lst = ((DataTable)i3647BgYWhcvXSwnPpyT()).AsEnumerable().Where(x =>
            {
                return Convert.ToDateTime(x[(string)HiddenString(56765)])
                <= lj_date &&
                Convert.ToDateTime(x[(string)HiddenString(14399)])
                >= lj_date;
            }).ToList();

            if (lst.Any())
            {
                row = lst.First();
            }
            else
            {
                // With no row in the date range, the fallback query is filtered by entity values.
                // relatedCode chooses which of two keys is added: one when it is empty, the other
                // when it is not.
                var param = new Dictionary<string, object>();
                param.Add((string)HiddenString(19970), Kp8xssggLd2VONmG707q(DataEntity));
                param.Add((string)HiddenString(21860), Y0yn4GggpVLS6HTm8Jqk(DataEntity).ToString((string)HiddenString(6520)));
                var isRelatedEmpty = vL4JXugglyw9wkPKUOVM(relatedCode);
                if (isRelatedEmpty)
                {
                    param.Add((string)HiddenString(6554), XOfq56grVZRlm0XisO6x(DataEntity));
                }
                else
                {
                    param.Add((string)HiddenString(6570), LXnh3kgryoSY69TvdBS3(DataEntity));
                }
                var table = scExportData.SelectFromTableName((string)HiddenString(6938), param);
                if (RMsTvdgrgViWvg60klrY(WPVkZcgrf72ipNL7wJlL(table)) > 0)
                {
                    // Only the first result row is read. Its code is matched again against the
                    // local table, which must also cover lj_date.
                    var code = DTsKtrgrYBhYugE4c1iU(q3RdyxgrrF2BV1PHqhUj(WPVkZcgrf72ipNL7wJlL(table), 0), HiddenString(21878)).ToString();
                    var codeLst = ((DataTable)i3647BgYWhcvXSwnPpyT()).AsEnumerable().Where(x =>
                    {
                        return x[(string)HiddenString(21878)].ToString() == code &&
                        Convert.ToDateTime(x[(string)HiddenString(56765)])
                        <= lj_date &&
                        Convert.ToDateTime(x[(string)HiddenString(14399)])
                        >= lj_date;
                    }).ToList();

                    if (codeLst.Any())
                    {
                        // The two fields are written here only when relatedCode is empty. The
                        // shared block below writes them again whenever isFillTax holds.
                        if (isRelatedEmpty && isFillTax)
                        {
                            N2g22Zgg2o4Rsw3cXvOb(DataEntity, DTsKtrgrYBhYugE4c1iU(codeLst.First(), HiddenString(10130)).ToString());
                            LmlMCWggiCID5rCMWjuZ(DataEntity, DTsKtrgrYBhYugE4c1iU(codeLst.First(), HiddenString(10146)).ToString());
                        }
                        row = codeLst.First();
                    }
                    else
                    {
                        // Both failure paths add the same message and set the same ErroEntity
                        // flag.
                        if (isMarkError)
                        {
                            DataGridOneItemsSource.Add((string)HiddenString(35658));
                            YD41y6gYyBfSD0CsKKDB(ErroEntity, true);
                        }
                        row = null;
                    }
                }
                else
                {
                    if (isMarkError)
                    {
                        DataGridOneItemsSource.Add((string)HiddenString(35658));
                        YD41y6gYyBfSD0CsKKDB(ErroEntity, true);
                    }
                    row = null;
                }
            }

            if (row != null && isFillTax)
            {
                LmlMCWggiCID5rCMWjuZ(DataEntity, DTsKtrgrYBhYugE4c1iU(row, HiddenString(10146)).ToString());
                N2g22Zgg2o4Rsw3cXvOb(DataEntity, DTsKtrgrYBhYugE4c1iU(row, HiddenString(10130)).ToString());

                // When IithLqgg1y5qLGSO1VM9 gives more than 2 for the rate text, only the part
                // before the first comma is kept. For example, "9,13" gives "9".
                var rateText = DTsKtrgrYBhYugE4c1iU(row, HiddenString(34960)).ToString();
                object rate = IithLqgg1y5qLGSO1VM9(rateText) <= 2
                    ? rateText
                    : ((string[])EJcCJXgg4RmYwE9k4Pmd(rateText, new[] { ',' }))[0];
                kGI3NlgYEpdmM1aQPh4s(DataEntity, Ro26TrgrkUE6Mudm0yvn(rate));

                // The tax lookup uses the code column, an entity value, the row's column 33228 and
                // lj_date in the HiddenString(6520) format.
                var taxes = SimplifyMergeTax.Get_tz_slSC(
                    DTsKtrgrYBhYugE4c1iU(row, HiddenString(19970)).ToString(),
                    YKDQLpgrsZHJudl1aQ8d(DataEntity).ToString(),
                    DTsKtrgrYBhYugE4c1iU(row, HiddenString(33228)).ToString(),
                    lj_date.ToString((string)HiddenString(6520)));
                // Non-empty tax results overwrite the rate written just above and supply the
                // second value. Without them, the second value falls back to the row's column
                // 33228.
                if (taxes != null && WEmTs3gYNIm0P4ARrboA(taxes) > 0)
                {
                    kGI3NlgYEpdmM1aQPh4s(DataEntity, Ro26TrgrkUE6Mudm0yvn(taxes[(string)HiddenString(20364)]));
                    iexmYbgYbd0oytLJc6f5(DataEntity, Ro26TrgrkUE6Mudm0yvn(taxes[(string)HiddenString(10446)]));
                }
                else
                {
                    iexmYbgYbd0oytLJc6f5(DataEntity, Ro26TrgrkUE6Mudm0yvn(DTsKtrgrYBhYugE4c1iU(row, HiddenString(33228)).ToString()));
                }

                // SbCmcodeText is filled from the row only when ayt9cgVjl4 is set and the text is
                // still empty, so existing text is never replaced.
                if (ayt9cgVjl4 && vL4JXugglyw9wkPKUOVM(SbCmcodeText))
                {
                    SbCmcodeText = DTsKtrgrYBhYugE4c1iU(row, HiddenString(19970)).ToString();
                }
            }

            // These checks run whether or not a row was found. Each one reads the first two
            // characters of an entity value, but only when the value is non-null and measures at
            // least 2.
            if (isMarkError)
            {
                if (Kp8xssggLd2VONmG707q(DataEntity) != null
                    && IithLqgg1y5qLGSO1VM9(Kp8xssggLd2VONmG707q(DataEntity)) >= 2
                    && P7p66fgYTrwmKtvsJHIX(hs4fIxgrNtppBb70k946(Kp8xssggLd2VONmG707q(DataEntity), 0, 2), HiddenString(61156)))
                {
                    DataGridOneItemsSource.Add((string)HiddenString(61164));
                    YD41y6gYyBfSD0CsKKDB(ErroEntity, true);
                }
                if (r1vg60gg0lHNM6skpO4B(DataEntity) != null
                    && IithLqgg1y5qLGSO1VM9(r1vg60gg0lHNM6skpO4B(DataEntity)) >= 2
                    && P7p66fgYTrwmKtvsJHIX(hs4fIxgrNtppBb70k946(r1vg60gg0lHNM6skpO4B(DataEntity), 0, 2), HiddenString(61156)))
                {
                    DataGridOneItemsSource.Add((string)HiddenString(61216));
                    // This second check sets a different ErroEntity flag from the first one.
                    rjQE9ngYAmEQLro1u7GC(ErroEntity, true);
                }
            }

            _isGetPopValueSbCmcode = false;
        }

        #endregion 方法======================================================
    }
}
