/*
 * Validation handlers for a purchase-detail view model. Each check reads DataEntity and adds a
 * message to DataGridOneItemsSource, setting the matching ErroEntity flag, or adds a notice to
 * DataGridTwoItemsSource without setting a flag. The SKU routine looks up candidate code rows,
 * picks one, and stores the lookup state in tzcmcode and FRdILvN9lo. It stops there while
 * _isInital is set; otherwise it goes on to fill PAY_CODE, HSCODE, TB_UNIT, TAX_RATE and
 * VAT_MONEY.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using DetailEntities.WM;
using ETRIMP_ControlLibrary;
using ETRIMP_Common;
using TorvoNix;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_DetailCollectingApp.Model;
using System.Runtime.CompilerServices;
using ElraDor.WPFWindow;
using ETRIMP_BusinessLogic;
using Entities;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class AddUpdPurchaseDetailViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Parameter o decides whether failures add messages and error flags, and e decides whether
        /// PAY_CODE, HSCODE and the tax fields are written.
        /// </summary>
        private void OnPropertyChanged(bool e, bool o)
        {
            if (string.IsNullOrEmpty(this.DataEntity.SKU))
                return;

            DataTable table = caRIAimVeA.GetCodeID(hAlIZwyCot, "", this.DataEntity.SKU);
            // When isDeclare is set, rows from a second lookup are merged in, so both result sets
            // are searched together.
            if (isDeclare)
            {
                table.Merge(caRIAimVeA.GetCodeID("", "", this.DataEntity.SKU));
            }

            if (table.Rows.Count == 0)
            {
                if (o)
                {
                    this.DataGridOneItemsSource.Add("");
                    this.ErroEntity.IsTaxTypeErro = true;
                }
                return;
            }

            // The filter expression is built from TZCODE, so only rows matching the entity's
            // current TZCODE remain.
            DataRow[] rows = table.Select("" + this.DataEntity.TZCODE);
            if (rows.Length == 0)
            {
                if (o)
                {
                    this.DataGridOneItemsSource.Add("未查询到该商品的对应HSCODE，请确定是否该类商品已经回归市场");
                    this.ErroEntity.IsErro = true;
                }
                return;
            }

            DataRow codeRow = rows.FirstOrDefault();
            DataRow pay_code_find_row = null;
            // With one matching row, the out value from ACN7EpX132 is used as is and may be null.
            if (rows.Length <= 1)
            {
                ACN7EpX132(out pay_code_find_row, Convert.ToInt32(codeRow["APPLY_STATUS"].ToString()), codeRow["HSCode"].ToString(), codeRow["TAXRATE"].ToString(), false, true);
            }
            else
            {
                DataRow selectedRow = null;
                // Rows whose ACN7EpX132 result is null are skipped, and the result with the lowest
                // REGAPP_UNIT is kept. On a tie the earlier row wins, so units 5, 3, 3 keep the
                // second row. codeRow follows the winning row because its APPLY_STATUS is passed
                // on later.
                foreach (DataRow row in rows)
                {
                    ACN7EpX132(out pay_code_find_row, Convert.ToInt32(row["APPLY_STATUS"].ToString()), row["HSCode"].ToString(), row["TAXRATE"].ToString(), false, true);
                    if (pay_code_find_row == null)
                        continue;

                    if (selectedRow == null)
                    {
                        selectedRow = pay_code_find_row;
                        codeRow = row;
                    }
                    else if (Convert.ToDecimal(pay_code_find_row["REGAPP_UNIT"].ToString()) < Convert.ToDecimal(selectedRow["REGAPP_UNIT"].ToString()))
                    {
                        selectedRow = pay_code_find_row;
                        codeRow = row;
                    }
                }
                // If every row gave null, this stays null and is reported by the check below.
                pay_code_find_row = selectedRow;
            }

            // The cache is written before the _isInital return, so it is filled during
            // initialisation as well.
            tzcmcode = this.DataEntity.TZCODE;
            FRdILvN9lo = pay_code_find_row;
            if (_isInital)
                return;

            if (pay_code_find_row == null)
            {
                if (o)
                {
                    this.DataGridOneItemsSource.Add("");
                    this.ErroEntity.IsErro = true;
                }
                return;
            }

            string stopStatus = pay_code_find_row[""].ToString();
            string noticeStatus = pay_code_find_row[""].ToString();
            if (stopStatus.Equals(""))
            {
                if (o)
                {
                    this.DataGridOneItemsSource.Add("");
                    this.ErroEntity.IsErro = true;
                }
                return;
            }

            if (noticeStatus.Contains(""))
            {
                this.DataGridTwoItemsSource.Add("");
            }

            decimal firstRate = decimal.Parse(pay_code_find_row[""].ToString());
            decimal secondRate = decimal.Parse(pay_code_find_row[""].ToString());

            object rateValue;
            // Values longer than two characters keep only the text before the first comma. For
            // example, "13,9" becomes "13", while "9" is kept whole.
            if (pay_code_find_row["SimplyTaxRate"].ToString().Length > 2)
                rateValue = pay_code_find_row["SimplyTaxRate"].ToString().Split(',')[0];
            else
                rateValue = pay_code_find_row["SimplyTaxRate"].ToString();
            decimal taxRate = Convert.ToDecimal(rateValue);
            decimal unit = Convert.ToDecimal(pay_code_find_row["REGAPP_UNIT"].ToString());

            if (e)
            {
                this.DataEntity.PAY_CODE = pay_code_find_row["HSCode"].ToString();
                if (string.IsNullOrEmpty(this.DataEntity.HSCODE))
                {
                    this.DataEntity.HSCODE = pay_code_find_row[""].ToString();
                }
            }

            if (this.DataEntity.REPORT_ORDER_STATUS == "")
            {
                if (firstRate == 0.0M && secondRate == 0.0M)
                {
                    if (o)
                    {
                        this.DataGridOneItemsSource.Add("");
                        this.ErroEntity.IsErro = true;
                    }
                }
                else
                {
                    // If exactly one rate is zero, TAX_RATE takes the other one; for example, 0
                    // and 0.09 give 0.09. If both are non-zero, TAX_RATE is left unchanged, and
                    // TB_UNIT is cleared in either case.
                    if (firstRate == 0.0M || secondRate == 0.0M)
                    {
                        this.DataEntity.TAX_RATE = secondRate != 0.0M ? secondRate : firstRate;
                    }
                    this.DataEntity.TB_UNIT = 0.0M;
                }
            }

            // The rest runs only when e is true and the status branch above was taken. It
            // overwrites the TB_UNIT and TAX_RATE values set there.
            if (this.DataEntity.REPORT_ORDER_STATUS != "" || !e)
                return;

            this.DataEntity.TB_UNIT = unit;
            this.DataEntity.TAX_RATE = taxRate;

            // The declare date is passed as yyyy-MM-dd text together with the chosen row's values.
            string expirydate = this.DataEntity.DECLARY_DATE.ToString("yyyy-MM-dd");

            Dictionary<string, string> taxMerage = SimplifyMergeTax.Get_tz_slWM("1", pay_code_find_row["APPLY_STATUS"].ToString()
            , tzcmcode, this.DataEntity.SKU, taxRate.ToString(), unit.ToString(), expirydate, codeRow["APPLY_STATUS"].ToString(), "98", this.DataEntity.ORDERCODE, 0.00M, this.DataEntity.NUM_MANY);

            // The merged result replaces the unit and rate only when it is non-null and has
            // entries; otherwise the row values stay.
            if (taxMerage != null && taxMerage.Count > 0)
            {
                this.DataEntity.TB_UNIT = Convert.ToDecimal(taxMerage[""]);
                this.DataEntity.TAX_RATE = Convert.ToDecimal(taxMerage[""]);
            }

            // A VAT_MONEY that is already non-zero is kept; only a zero value is filled in.
            if (this.DataEntity.VAT_MONEY != 0.0M)
                return;

            if (Check_zyfp(this.DataEntity.NUM_MANY))
            {
                // When Check_zyfp accepts NUM_MANY, RETURN_RATE 17 maps to 6.8 and 13 to 5.2, and
                // any other rate is copied as is.
                if (this.DataEntity.RETURN_RATE == 17)
                {
                    this.DataEntity.VAT_MONEY = 6.8M;
                }
                else if (this.DataEntity.RETURN_RATE == 13)
                {
                    this.DataEntity.VAT_MONEY = 5.2M;
                }
                else
                {
                    this.DataEntity.VAT_MONEY = this.DataEntity.RETURN_RATE;
                }
            }
            else
            {
                this.DataEntity.VAT_MONEY = this.DataEntity.RETURN_RATE;
            }
        }

        private void OntxnumChanged()
        {
            // A NUM_MANY of exactly 22 characters, or a TAXNUM of at least 15, passes. Anything
            // else is flagged.
            if (this.DataEntity.NUM_MANY.Length == 22)
                return;

            if (this.DataEntity.TAXNUM.Length >= 15)
                return;

            this.DataGridOneItemsSource.Add("");
            this.ErroEntity.IsTaxNumErro = true;
        }

        private void OnPAY_ITEM4Changed()
        {
            // The two checks are independent, so one change can add two messages.
            if (this.DataEntity.PAY_ITEM4 < 0)
            {
                this.DataGridOneItemsSource.Add("");
                this.ErroEntity.IsPayItemErro = true;
            }

            if (this.DataEntity.REPORT_ORDER_STATUS == "")
            {
                if (this.DataEntity.PAY_ITEM4 > this.DataEntity.ITEM_FEEAMOUNT_RMB)
                {
                    this.DataGridOneItemsSource.Add("");
                    this.ErroEntity.IsPayItemErro = true;
                }
            }
        }

        private void CheckProductRecord()
        {
            // 获取企业备案关系
            DataTable _dataTable = caRIAimVeA.GetProductRecord(this.DataEntity.SKU, this.DataEntity.CUSTOMERENT, this.LoadSplashScreen, this.ShowSplashScreen, this.CloseSplashScreen);
            // Any returned row is treated as an error.
            if (_dataTable.Rows.Count > 0)
            {
                this.DataGridOneItemsSource.Add("");
                this.ErroEntity.IsRecordErro = true;
            }
        }

        private void CheckDeclared()
        {
            // 查询之前是否已经预缴款申报
            int _row_Num = caRIAimVeA.IfAcjog(this.DataEntity.SKU, "85030", this.DataEntity.TAX_PERIOD, this.LoadSplashScreen, this.ShowSplashScreen, this.CloseSplashScreen);
            // A positive count only adds a notice, so no error flag is set.
            if (_row_Num > 0)
            {
                this.DataGridTwoItemsSource.Add("当前SKU已有预缴款申报成功,不必重复申报");
            }
        }

        private void OnTaxPeriodChanged()
        {
            // Only six-character input is validated, so shorter partial entries are not flagged.
            if (this.DataEntity.TAX_PERIOD.Length != 6)
                return;

            DateTime period;
            if (!DateTime.TryParseExact(this.DataEntity.TAX_PERIOD, "", null, DateTimeStyles.None, out period))
            {
                this.DataGridOneItemsSource.Add("");
                this.ErroEntity.IsPeriodErro = true;
                return;
            }

            // The two year bounds are checked separately. If the current year is 2025, a period in
            // 2027 is flagged but one in 2026 is not.
            if (period.Year > DateTime.Now.Year + 1)
            {
                this.DataGridOneItemsSource.Add("" + DateTime.Now.ToString("yyyy-MM-dd"));
                this.ErroEntity.IsPeriodErro = true;
            }

            if (period.Year < 2000)
            {
                this.DataGridOneItemsSource.Add("");
                this.ErroEntity.IsPeriodErro = true;
            }
        }

        private void OnReportStatusChanged()
        {
            // When the status matches either literal, RGqIe1VUSh(false, true) runs again; any
            // other status is flagged.
            if (this.DataEntity.REPORT_ORDER_STATUS == "" || this.DataEntity.REPORT_ORDER_STATUS == "")
            {
                RGqIe1VUSh(false, true);
                return;
            }

            this.DataGridOneItemsSource.Add("");
            this.ErroEntity.IsTaxTypeErro = true;
        }
    }
}
