/*
 * Fills the export confirmation records in confirmExports with converted amounts and matched
 * commodity data. A single settings row from a declaration query decides whether amounts are
 * reduced to a FOB figure and how the yf, bf and zf percentage charges are scaled. Each record
 * then gets an item key, FOB, RMB and USD amounts, and confirm fields copied from its declared
 * values. After the data set is disposed, records are joined with Collections_Cmdy to replace the
 * confirm code and name, and with Collections_Cmcode to set the matched name and unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ElraDor.Helper;
using TelriRix.Model;
using Entities;
using Entities.MatchingDocuments;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// Changes the records in confirmExports in place and also sets the isReady field. Rows[0]
        /// is read without a count check, so an empty first table throws before any record is
        /// touched.
        /// </summary>
        public void BuildExportConfirmationData()
        {
            // The cast throws if GetTableInfo2 returns something other than a DataSet. A null
            // result passes the cast and reaches the null check in finally.
            DataSet ofDc = (DataSet)GetTableInfo2(declarationQuery, BuildSql(declarationQuery, GetResourceString(43916), ""));
            try
            {
                #region 运保杂费折算
                DataRow row = ofDc.Tables[0].Rows[0];
                bool convertFob = false;
                // TryParse leaves convertFob false for text that is not a boolean, so an
                // unreadable setting means amounts are copied unconverted.
                bool.TryParse(GetRowField(row, GetResourceString(46512)).ToString(), out convertFob);
                // Unlike the boolean settings, Convert.ToInt32 throws on empty or non-numeric
                // text. Only modes 1, 2 and 3 are handled, and any other mode leaves the amount at
                // 0.
                int yfMode = Convert.ToInt32(GetRowField(row, GetResourceString(44010)).ToString());
                // The factor stays as text and is parsed only when mode 3 is used.
                string yfFactor = GetRowField(row, GetResourceString(44032)).ToString();
                int bfMode = Convert.ToInt32(GetRowField(row, GetResourceString(44054)).ToString());
                string bfFactor = GetRowField(row, GetResourceString(44076)).ToString();
                int zfMode = Convert.ToInt32(GetRowField(row, GetResourceString(44098)).ToString());
                string zfFactor = GetRowField(row, GetResourceString(44120)).ToString();
                // isReady is a field, not a local, so this row sets state for the whole view
                // model. It is false when the text is not a boolean.
                bool.TryParse(GetRowField(row, GetResourceString(44692)).ToString(), out isReady);
                foreach (CustomsDeclarationForExportDataConfirm cdexdc in confirmExports)
                {
                    string itemKey = string.Empty;
                    DateTime ljDate = GetLjDate(cdexdc);
                    if (ljDate.ToString().Length != 0)
                    {
                        // The key is the bgd number, a separator and the spxh value left-padded
                        // with '0' to two characters, so "7" becomes "07".
                        itemKey = string.Concat(GetBgdNo(cdexdc), GetResourceString(2278), PadLeftText(GetSpxh(cdexdc), 2, '0'));
                    }
                    SetItemKey(cdexdc, itemKey);
                    decimal fobAmount = 0;
                    decimal yfAmount = 0;
                    decimal bfAmount = 0;
                    decimal zfAmount = 0;
                    if (convertFob)
                    {
                        // Both values are read once per record and used by the rate-converted
                        // branches of all three charges.
                        decimal baseRate = GetYbRate2(cdexdc);
                        decimal sumAmount = GetSumYbAmount(cdexdc);

                        string yfType = (string)GetYfType(cdexdc);
                        // Percentage branch: mode 1 scales by one hundredth, mode 2 by one
                        // thousandth and mode 3 by the configured factor. With YbAmount2 1000 and
                        // yf 5, mode 1 gives 50 and mode 2 gives 5.
                        if (TextEquals(yfType, GetResourceString(2890)))
                        {
                            switch (yfMode)
                            {
                                case 1:
                                    yfAmount = GetYbAmount2(cdexdc) * GetYf(cdexdc) * 0.01m;
                                    break;
                                case 2:
                                    yfAmount = GetYbAmount2(cdexdc) * GetYf(cdexdc) * 0.001m;
                                    break;
                                case 3:
                                    yfAmount = GetYbAmount2(cdexdc) * GetYf(cdexdc) * ParseDecimal(yfFactor);
                                    break;
                            }
                        }
                        else if (TextEquals(yfType, GetResourceString(4828)))
                        {
                            // A fixed amount is scaled by GetYf, then converted by GetYfRate over
                            // baseRate. With 10 × 20 = 200, rate 700 and baseRate 650, the result
                            // is about 215.38. A zero baseRate gives 0 instead of dividing.
                            yfAmount = GetYfBase(cdexdc) * GetYf(cdexdc);
                            yfAmount = baseRate != 0 ? yfAmount * GetYfRate(cdexdc) / baseRate : 0;
                        }
                        else if (TextEquals(yfType, GetResourceString(27514)))
                        {
                            // The total charge is split by this record's share of the summed
                            // amount. YbAmount2 300, yf 60 and sum 1200 give 15 before rate
                            // conversion. A zero sum gives 0.
                            yfAmount = sumAmount != 0 ? GetYbAmount2(cdexdc) * (GetYf(cdexdc) / sumAmount) : 0;
                            yfAmount = baseRate != 0 ? yfAmount * GetYfRate(cdexdc) / baseRate : 0;
                        }
                        else
                        {
                            yfAmount = 0;
                        }

                        // bf has only the percentage and share branches. A type that matches the
                        // yf fixed-amount branch falls through to 0 here.
                        string bfType = (string)GetBfType(cdexdc);
                        if (TextEquals(bfType, GetResourceString(2890)))
                        {
                            switch (bfMode)
                            {
                                case 1:
                                    bfAmount = GetYbAmount2(cdexdc) * GetBf(cdexdc) * 0.01m;
                                    break;
                                case 2:
                                    bfAmount = GetYbAmount2(cdexdc) * GetBf(cdexdc) * 0.001m;
                                    break;
                                case 3:
                                    bfAmount = GetYbAmount2(cdexdc) * GetBf(cdexdc) * ParseDecimal(bfFactor);
                                    break;
                            }
                        }
                        else if (TextEquals(bfType, GetResourceString(27514)))
                        {
                            bfAmount = sumAmount != 0 ? GetYbAmount2(cdexdc) * (GetBf(cdexdc) / sumAmount) : 0;
                            bfAmount = baseRate != 0 ? bfAmount * GetBfRate(cdexdc) / baseRate : 0;
                        }
                        else
                        {
                            bfAmount = 0;
                        }

                        // zf follows the same two branches as bf, with its own mode and factor.
                        string zfType = (string)GetZfType(cdexdc);
                        if (TextEquals(zfType, GetResourceString(2890)))
                        {
                            switch (zfMode)
                            {
                                case 1:
                                    zfAmount = GetYbAmount2(cdexdc) * GetZf(cdexdc) * 0.01m;
                                    break;
                                case 2:
                                    zfAmount = GetYbAmount2(cdexdc) * GetZf(cdexdc) * 0.001m;
                                    break;
                                case 3:
                                    zfAmount = GetYbAmount2(cdexdc) * GetZf(cdexdc) * ParseDecimal(zfFactor);
                                    break;
                            }
                        }
                        else if (TextEquals(zfType, GetResourceString(27514)))
                        {
                            zfAmount = sumAmount != 0 ? GetYbAmount2(cdexdc) * (GetZf(cdexdc) / sumAmount) : 0;
                            zfAmount = baseRate != 0 ? zfAmount * GetZfRate(cdexdc) / baseRate : 0;
                        }
                        else
                        {
                            zfAmount = 0;
                        }

                        // 成交方式
                        string cjType = (string)GetCjType(cdexdc);
                        // The first compared type keeps all three charges. The next three clear
                        // specific charges, and an unmatched type also keeps all of them.
                        if (!TextEquals(cjType, GetResourceString(44302)))
                        {
                            if (TextEquals(cjType, GetResourceString(44312)))
                            {
                                bfAmount = 0;
                                zfAmount = 0;
                            }
                            else if (TextEquals(cjType, GetResourceString(44322)))
                            {
                                yfAmount = 0;
                                zfAmount = 0;
                            }
                            else if (TextEquals(cjType, GetResourceString(28016)))
                            {
                                bfAmount = 0;
                                zfAmount = 0;
                                yfAmount = 0;
                            }
                        }

                        // yf and bf are subtracted and zf is added. For example, 1000 − 50 − 3 + 2
                        // = 949. Rounding is to two places away from zero, so 0.125 becomes 0.13.
                        fobAmount = GetYbAmount2(cdexdc) - yfAmount - bfAmount + zfAmount;
                        SetFobAmount(cdexdc, Math.Round(fobAmount, 2, MidpointRounding.AwayFromZero));
                    }
                    else
                    {
                        // Without conversion, FOB is the raw amount with no rounding.
                        SetFobAmount(cdexdc, GetYbAmount2(cdexdc));
                    }

                    string remark = string.Empty;
                    // The value is read back so both branches share the currency steps below.
                    fobAmount = GetFobAmount(cdexdc);
                    decimal ybRate = GetYbRate2(cdexdc);
                    decimal usdRate = GetUsdRate2(cdexdc);
                    // ybRate is applied per 100 units. FOB 949 at rate 650 gives 6168.50, and at
                    // usdRate 710 the USD amount is 6168.50 / 710 × 100 ≈ 868.80. A zero usdRate
                    // gives 0.
                    decimal rmbAmount = fobAmount * ybRate / 100;
                    rmbAmount = Math.Round(rmbAmount, 2, MidpointRounding.AwayFromZero);
                    decimal usdAmount = usdRate != 0 ? rmbAmount / usdRate * 100 : 0;
                    SetUsdAmount(cdexdc, Math.Round(usdAmount, 2, MidpointRounding.AwayFromZero));
                    SetRmbAmount(cdexdc, Math.Round(rmbAmount, 2, MidpointRounding.AwayFromZero));
                    SetRemark(cdexdc, remark);
                    // The confirm values start as copies of the declared values.
                    SetConfirmValue1(cdexdc, GetDeclaredValue1(cdexdc));
                    SetConfirmValue2(cdexdc, GetDeclaredValue2(cdexdc));
                    // YbAmount receives the rounded FOB figure, while ConfirmYbAmount on the next
                    // line takes GetYbAmount2.
                    SetYbAmount(cdexdc, Math.Round(fobAmount, 2, MidpointRounding.AwayFromZero));
                    SetConfirmYbAmount(cdexdc, GetYbAmount2(cdexdc));
                    // These code and name values may be replaced by the Collections_Cmdy pass
                    // below.
                    SetConfirmCmcode(cdexdc, GetCmcode(cdexdc));
                    SetConfirmCmname(cdexdc, GetCmname2(cdexdc));
                }
                #endregion
            }
            finally
            {
                // The set is disposed even when a parse throws, but records already updated in the
                // loop keep their changes.
                if (ofDc != null) ((IDisposable)ofDc).Dispose();
            }

            // Holds the IDs of records matched in the first classification pass, so the second
            // pass can exclude them.
            List<string> dhlist = new List<string>();
            #region 校验代化码
            // This is an inner join, so records with no dhcode entry, or only entries whose flags
            // are null, keep their confirm code and name. A record matching several entries ends
            // with the last one's values.
            var join_Cmdy = from o in confirmExports
                            join a in Collections_Cmdy on o.VODPOfDecHeadCommodityCode equals a.dhcode
                            where a.flags != null
                            select new { item = o, code = a.dhcode, name = a.dhname };
            foreach (var item in join_Cmdy)
            {
                // Empty or null codes are skipped, leaving the values copied in the loop above.
                if (item.code != null && item.code.Length > 0)
                {
                    SetConfirmCmcode(item.item, item.code);
                    SetConfirmCmname(item.item, item.name);
                }
            }
            #endregion

            #region 校验归类
            var join_Cmcode = from cm in confirmExports
                              join o in Collections_Cmcode on cm.VODPOfDecHeadCommodityCode equals o.cmcode
                              where cm.VODPOfDecHeadCommodityCode.Equals(o.cmcode)
                              select new { item = cm, id = cm.ID, cmunit = o.cmunit, cmname = o.cmname };

            foreach (var item in join_Cmcode)
            {
                // An ID is added once per matching pair, so a record that matches several cmcode
                // entries appears more than once.
                dhlist.Add(item.id);
                SetMatchedName(item.item, item.cmname);
                SetMatchedUnit(item.item, item.cmunit);
            }

            // This repeats the join but keeps only pairs whose record ID was not added to dhlist
            // above.
            var t = from cm in confirmExports
                    join o in Collections_Cmcode on cm.VODPOfDecHeadCommodityCode equals o.cmcode
                    where !dhlist.Contains(cm.ID)
                    select new { item = cm, cmunit = o.cmunit, cmname = o.cmname };

            foreach (var item in t)
            {
                SetMatchedName(item.item, item.cmname);
                SetMatchedUnit(item.item, item.cmunit);
            }
            #endregion
        }

    }
}
