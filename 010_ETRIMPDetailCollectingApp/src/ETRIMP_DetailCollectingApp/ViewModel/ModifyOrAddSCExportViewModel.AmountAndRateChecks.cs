/*
 * Runs field-level validation for an export record held in DataEntity. CheckFieldValue picks one
 * action by matching a control code against a fixed list. The check methods compare entity values
 * with reference data or with each other, and add messages to DataGridTwoItemsSource or
 * DataGridOneItemsSource. The last two checks also set flags on ErroEntity. The cmcodeRow field is
 * shared: FindCmcodeRow fills it, and hwck_sb_zssl_fv reuses it or loads it when it is still
 * empty.
 */
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    using ETRIMP_Common;
    using ElraDor.WPFWindow;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class ModifyOrAddSCExportViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Compares e with each control code in turn using ordinal equality; the first match runs
        /// and the rest are skipped, and a code that matches nothing does nothing.
        /// </summary>
        private void CheckFieldValue(string e, string o)
        {
            if (string.Equals(e, R.G_ControlCode.u54bH9gY3faCX8frM))
            {
                pb79qFa2k8();
            }
            else if (string.Equals(e, R.G_ControlCode.ger3Y2gY52siCEcE5w))
            {
                // When jxs_date has a value, tax_code is overwritten with that date formatted by
                // the R.Bu pattern.
                DateTime? TempCheckDate = DataEntity.jxs_date;
                if (TempCheckDate.HasValue)
                {
                    if (!string.IsNullOrEmpty(DataEntity.jxs_date.ToString()))
                    {
                        DataEntity.tax_code = Convert.ToDateTime(DataEntity.jxs_date).ToString(R.Bu);
                    }
                }
            }
            else if (string.Equals(e, R.G_ControlCode.ge4306gY3r3bBh6Vyw))
            {
                // Reloads cmcodeRow with flags true, false, so a later hwck_sb_zssl_fv compares
                // against this row rather than looking one up.
                FindCmcodeRow(out cmcodeRow, DataEntity.spencode, DataEntity.sb_cmcode, DataEntity.IeFlag, true, false);
            }
            else if (string.Equals(e, R.G_ControlCode.ge43IcgY3rFMDv0V1Q))
            {
                j3s93eWkTp(true);
            }
            else if (string.Equals(e, R.G_ControlCode.ger62fgY52WijOir42))
            {
                xD79AhGuHT();
            }
            else if (string.Equals(e, R.G_ControlCode.gerHC7Y5avOajZForo))
            {
                GXv9VUpvyq();
            }
            else if (string.Equals(e, R.G_ControlCode.ger3KRgY4DYbuAgqlU))
            {
                PZ39M70WuJ();
            }
            else if (string.Equals(e, R.G_ControlCode.geCshuck_sb_usd_hl_fv3Y2gY52siCEcE5w))
            {
                hW99HY6Ju3();
            }
            else if (string.Equals(e, R.G_ControlCode.geCshuck_sb_zssl_fv))
            {
                dmF9N5SjGW();
            }
            else if (string.Equals(e, R.G_ControlCode.geCshuck_sb_usd_amt_fv))
            {
                AQJ9fJT62r();
            }
            else if (string.Equals(e, R.G_ControlCode.geCshuck_ywlx_note_fv))
            {
                nSI9prUbGK();
            }
            else if (string.Equals(e, R.G_ControlCode.ger3FUgY4xiQGfMlFQQ))
            {
                // EtL9iBZtbr is filled from ywlx only when it is empty, so the first stored value
                // is kept on later calls.
                if (string.IsNullOrEmpty(EtL9iBZtbr))
                {
                    EtL9iBZtbr = DataEntity.ywlx;
                }
                caA9WN28C5(true, false);
            }
        }

        public void hwck_sb_usd_hl_fv()
        {
            decimal TempNowRat;
            IEnumerable<Entities.CurrencyType> TempNowCurrency;
            TempNowRat = DataEntity.usdccfzb;

            // Only the first currency that passes IsRecordCurrency is used; with no match the
            // check adds nothing.
            TempNowCurrency = BottomCollectionBicode.Where(IsRecordCurrency);
            if (TempNowCurrency.ToList().Count > 0)
            {
                // A limit of zero turns off that side of the range. With MaxRat 7.2 and MinRat 0,
                // a rate of 0.5 passes and 7.3 is reported.
                if (((TempNowRat > TempNowCurrency.First().MaxRat) && (TempNowCurrency.First().MaxRat != new decimal(0)))
                    || ((TempNowRat < TempNowCurrency.First().MinRat) && (TempNowCurrency.First().MinRat != new decimal(0))))
                {
                    // The message shows both limits rounded to 5 places, maximum first, then the
                    // minimum and a closing parenthesis.
                    this.DataGridTwoItemsSource.Add(R.Hl
                        + Math.Round(TempNowCurrency.First().MaxRat, 5, MidpointRounding.AwayFromZero).ToString()
                        + ","
                        + Math.Round(TempNowCurrency.First().MinRat, 5, MidpointRounding.AwayFromZero).ToString()
                        + ")");
                }
            }
        }
        public void hwck_sb_usd_amt_fv()
        {
            decimal TempCheckDecU = DataEntity.usdccfzb;
            decimal TempCheckAmt = DataEntity.usdzgzccfzb;
            decimal TempCheckUsdAmt = DataEntity.zddzb;
            decimal TempCheckGznum;
            if (TempCheckDecU != new decimal(0))
            {
                // Expected value is amount divided by rate, times 100, rounded to 2 places away
                // from zero. For example, 650 / 6.5 * 100 gives 10000.00, and zddzb must equal it
                // exactly.
                TempCheckGznum = Math.Round(TempCheckAmt / TempCheckDecU * 100, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                // A zero rate makes the expected value 0, which avoids dividing by zero.
                TempCheckGznum = new decimal(0);
            }
            if (TempCheckUsdAmt != TempCheckGznum)
            {
                this.DataGridTwoItemsSource.Add(R.mf);
            }
        }
        public void hwck_sb_zssl_fv()
        {
            string TempCheckNow;
            // Loads the row on demand with flags false, false. If no row is found, the check is
            // skipped without a message.
            if (cmcodeRow == null)
            {
                FindCmcodeRow(out cmcodeRow, DataEntity.spencode, DataEntity.sb_cmcode, DataEntity.IeFlag, false, false);
            }
            if (cmcodeRow == null)
            {
                return;
            }
            // Only the text before the first comma of the zssl column is compared.
            TempCheckNow = cmcodeRow[R.zssl].ToString().Split(',')[0];
            // Math.Round with no mode rounds half to even, so 12.5 becomes "12". The comparison is
            // textual and exact.
            string TempCheckS = Math.Round(DataEntity.nsl1, 0).ToString().Trim();
            if (!string.Equals(TempCheckNow, TempCheckS))
            {
                this.DataGridTwoItemsSource.Add(R.mg);
            }
        }

        public void ywlxcode_hzcz_fv()
        {
            string TempCheckB;
            decimal TempCheckUsd;
            decimal TempCheckCusfee;
            TempCheckB = DataEntity.ywlx;
            TempCheckCusfee = DataEntity.cusfee;
            TempCheckUsd = DataEntity.usdtczb;
            // Outside code "701", a zero usdtczb together with a positive cusfee is an error. The
            // return means only one ywlx message can be added per call.
            if ((TempCheckUsd == new decimal(0)) && (TempCheckCusfee > new decimal(0))
                && !string.Equals(TempCheckB.Trim(), "701"))
            {
                this.DataGridOneItemsSource.Add(R.Bn);
                ErroEntity.ywlx = true;
                return;
            }
            // For code "701", the opposite case is reported: a nonzero usdtczb or a cusfee that is
            // not positive.
            if (((TempCheckUsd != new decimal(0)) || (TempCheckCusfee <= new decimal(0)))
                && string.Equals(TempCheckB.Trim(), "701"))
            {
                this.DataGridOneItemsSource.Add("期初财务，加工费不为0");
                ErroEntity.ywlx = true;
            }
        }

        public void hwck_ywlx_note_fv()
        {
            // Only these three ywlx codes require a note. Only an exactly empty note is flagged,
            // so a null note passes this check.
            if (string.Equals(DataEntity.ywlx, "101") || string.Equals(DataEntity.ywlx, "102") || string.Equals(DataEntity.ywlx, "201"))
            {
                if (DataEntity.note == "")
                {
                    this.DataGridOneItemsSource.Add("一般贸易进口,正常情况[备注]栏应填报");
                    ErroEntity.note = true;
                }
            }
        }
    }
}
