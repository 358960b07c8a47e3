/*
 * Resolves the tariff-code row for an export detail and fills derived fields on the shared
 * DataEntity. Problems are reported through DataGridOneItemsSource and flags on ErroEntity. Each
 * lookup first searches the in-memory DtCmcode table for a row whose cmcode matches and whose
 * lj_date is on or before a reference date. When nothing matches, a query keyed on cmcode, the
 * invoice sequence and either the contract code or its sequence returns a replacement code,
 * cmcode10, which is searched for in the same way. checkSiDate validates the shipment date text,
 * and SetBusinessTypeCodeSetting rebuilds CT_TYPE_CODE from CT_TYPE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;

using ETRIMP_Common;


using TorvoNix;
using ETRIMP_DetailCollectingApp.Model;

using DetailEntities.WM;
using ElraDor.WPFWindow;
using Entities;

using System.Windows.Controls;


namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class AddUpdExportDetailViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// DtRow becomes the first matching row in table order, not the row with the latest
        /// lj_date. The match uses WEIGHT as the cmcode and SI_DATE as the date limit.
        /// </summary>
        private void setUIDataRowInit(out DataRow DtRow, DateTime SI_DATE, string WEIGHT, string CT_CODE_SEQ, string ERP_INVOICE_SEQ)
        {
            Dictionary<string, object> lwparameters = null;
            DataTable TbSbCmcode = null;
            List<DataRow> DsValue = null;

            DsValue = DtCmcode.AsEnumerable().Where(
                                   t => t.Field<DateTime>("lj_date") <= SI_DATE
                                && t.Field<string>("cmcode") == WEIGHT).ToList();
            if (DsValue.Count != 0)
            {
                DtRow = DsValue[0];
                return;
            }

            // 계약코드 + 관세청원장부호를 조건으로 세버코드 조회
            lwparameters = new Dictionary<string, object>();
            lwparameters.Add("cmcode", DataEntity.CMCODE);
            // The sequence is zero-padded to six digits, so 42 is sent as "000042".
            lwparameters.Add("cmh_seq", DataEntity.ERP_INVOICE_SEQ.ToString("000000"));
            // This method tests its ERP_INVOICE_SEQ parameter to pick the key. An empty value
            // sends ct_code; otherwise it sends cc_seq.
            if (string.IsNullOrEmpty(ERP_INVOICE_SEQ))
                lwparameters.Add("ct_code", DataEntity.CT_CODE);
            else
                lwparameters.Add("cc_seq", DataEntity.CT_CODE_SEQ);

            TbSbCmcode = FwaRQxluCy.SelectFromTableName("TC_GET_CMCODE10_SI_DATE", lwparameters);

            // Only an empty query result sets the error flag. If cmcode10 has no DtCmcode match,
            // DtRow is set to null below without any message.
            if (TbSbCmcode.Rows.Count == 0)
            {
                DataGridOneItemsSource.Add("No tariff code found for the contract.");
                ErroEntity.IsCMCODE_DATE_ERROR = true;
                DtRow = null;
                return;
            }

            // Only the cmcode10 of the first returned row is used.
            string sbCmcode = TbSbCmcode.Rows[0]["cmcode10"].ToString();

            DsValue = DtCmcode.AsEnumerable().Where(
                                   t => t.Field<DateTime>("lj_date") <= SI_DATE
                                && t.Field<string>("cmcode") == sbCmcode).ToList();
            if (DsValue.Count() == 0)
            {
                DtRow = null;
            }
            else
            {
                DtRow = DsValue[0];
            }
        }

        private void checkSiDate()
        {
            DateTime siDate;

            // Text that is not exactly 10 characters returns without reporting an error. Text of
            // the right length must parse exactly as yyyy-MM-dd, so "2021-13-01" fails.
            if (DataEntity.SI_DATE.Length != 10)
                return;

            if (!DateTime.TryParseExact(DataEntity.SI_DATE, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None
                                       , out siDate))
            {
                DataGridOneItemsSource.Add("Invalid shipment date.");
                ErroEntity.IsSI_DATE_ERROR = true;
                return;
            }

            // When the current year is N, year N+1 passes and year N+2 fails. This check and the
            // check for years before 2000 run independently.
            if (siDate.Year > DateTime.Now.Year + 1)
            {
                DataGridOneItemsSource.Add("Shipment date is after the allowed year: " + DateTime.Now.ToString("000000"));
                ErroEntity.IsSI_DATE_ERROR = true;
            }

            if (siDate.Year < 2000)
            {
                DataGridOneItemsSource.Add("Invalid shipment date.");
                ErroEntity.IsSI_DATE_ERROR = true;
            }
        }

        /// <summary>
        /// Uses the same two-step lookup as setUIDataRowInit. The date limit comes from GetLjDate
        /// rather than SI_DATE, and the cmcode tested is DataEntity.CMCODE. When a row is found,
        /// its ser_2014 and importgubun are copied into DataEntity.
        /// </summary>
        private void setSbCmcodeSetting(out DataRow DtRow, DateTime SI_DATE, string WEIGHT, string CT_CODE_SEQ)
        {
            Dictionary<string, object> lwparameters = null;
            DataTable TbSbCmcode = null;
            List<DataRow> DsValue = null;

            DateTime lj_date = SI_DATE;

            // _isGetPopValueSbCmcode stays true while this method runs and is cleared only at its
            // end.
            _isGetPopValueSbCmcode = true;

            string date = qYLRzJTFD2.GetLjDate(DataEntity.ERP_INVOICE_SEQ.ToString("000000"), DataEntity.SI_DATE);
            // Convert.ToDateTime throws on text it cannot parse.
            lj_date = Convert.ToDateTime(date);

            DsValue = DtCmcode.AsEnumerable().Where(
                              t => t.Field<DateTime>("lj_date") <= lj_date
                           && t.Field<string>("cmcode") == DataEntity.CMCODE).ToList();

            if (DsValue.Any())
            {
                DataEntity.SERNAME_2015 = DsValue.First()["ser_2014"].ToString();
                DataEntity.IMPORTGUBUN = DsValue.First()["importgubun"].ToString();
                // A direct match writes the matched cmcode to SbCmcodeText, while the fallback
                // path writes cmcode10. Both writes happen only when uf7RPEHRIk is true.
                if (uf7RPEHRIk)
                    SbCmcodeText = DsValue.First()["cmcode"].ToString();
                DtRow = DsValue.First();
            }
            else
            {
                // 계약코드 + 관세청원장부호를 조건으로 세버코드 조회
                lwparameters = new Dictionary<string, object>();
                lwparameters.Add("cmcode", DataEntity.CMCODE);
                lwparameters.Add("cmh_seq", DataEntity.ERP_INVOICE_SEQ.ToString("000000"));
                if (string.IsNullOrEmpty(CT_CODE_SEQ))
                    lwparameters.Add("ct_code", DataEntity.CT_CODE);
                else
                    lwparameters.Add("cc_seq", DataEntity.CT_CODE_SEQ);

                TbSbCmcode = FwaRQxluCy.SelectFromTableName("TC_GET_CMCODE10_SI_DATE", lwparameters);

                if (TbSbCmcode.Rows.Count <= 0)
                {
                    DtRow = null;
                }
                else
                {
                    string sbCmcode = TbSbCmcode.Rows[0]["cmcode10"].ToString();

                    DsValue = DtCmcode.AsEnumerable().Where(
                                      t => t.Field<DateTime>("lj_date") <= lj_date
                                   && t.Field<string>("cmcode") == sbCmcode).ToList();
                    if (!DsValue.Any())
                    {
                        DtRow = null;
                    }
                    else
                    {
                        DataEntity.SERNAME_2015 = DsValue.First()["ser_2014"].ToString();
                        DataEntity.IMPORTGUBUN = DsValue.First()["importgubun"].ToString();
                        if (uf7RPEHRIk)
                            SbCmcodeText = TbSbCmcode.Rows[0]["cmcode10"].ToString();
                        DtRow = DsValue.First();
                    }
                }
            }

            // If a row was found but SbCmcodeText is still empty, CMCODE is used as the text.
            if (DtRow != null && uf7RPEHRIk && string.IsNullOrEmpty(SbCmcodeText))
                SbCmcodeText = DataEntity.CMCODE;

            _isGetPopValueSbCmcode = false;
        }

        private void SetBusinessTypeCodeSetting()
        {
            // Cleared first so that no earlier value survives the early returns. Empty input or
            // more than three codes leaves it empty.
            DataEntity.CT_TYPE_CODE = string.Empty;

            // 건조건 코드가 없는 것은 리스트를 안뿌림.
            if (string.IsNullOrEmpty(DataEntity.CT_TYPE))
            {
                return;
            }

            // Codes are split without trimming, so in "A, B" the second code is " B" and does not
            // match "B".
            string[] eachCodes = DataEntity.CT_TYPE.Split(',');

            if (eachCodes.Length > 3)
                return;

            foreach (string eachCode in eachCodes)
            {
                var restCts = BusinessTypeCodes.Where(t => t.BUSINESS_CODE == eachCode);

                if (restCts.Count() > 0)
                    DataEntity.CT_TYPE_CODE = DataEntity.CT_TYPE_CODE + ("," + restCts.First().BUSINESS_CODE);
            }
        }

        private void setDataEntitySerName()
        {
            // lj_date is computed before the CMCODE check, so the conversion runs even when CMCODE
            // is empty.
            string date = qYLRzJTFD2.GetLjDate(DataEntity.ERP_INVOICE_SEQ.ToString("000000"), DataEntity.SI_DATE);
            DateTime lj_date = Convert.ToDateTime(date);

            if (string.IsNullOrEmpty(DataEntity.CMCODE))
            {
                DataEntity.SERNAME_2015 = "";
                return;
            }

            EnumerableRowCollection<DataRow> DsValue = DtCmcode.AsEnumerable().Where(
                                     t => t.Field<DateTime>("lj_date") <= lj_date
                                  && t.Field<string>("cmcode") == DataEntity.CMCODE);
            // With no match, SbCmcodeText is cleared and SERNAME_2015 keeps its previous value.
            if (!DsValue.Any())
            {
                SbCmcodeText = string.Empty;
            }
            else
            {
                DataEntity.SERNAME_2015 = DsValue.FirstOrDefault()["ser_2014"].ToString();
            }
        }
    }
}
