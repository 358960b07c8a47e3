/*
 * Runs entry checks for the add/modify export view model. Each public or private check reads
 * fields of DataEntity, sometimes looks up stored data through scExportData or the
 * BottomCollectionBicode list, and appends message text to DataGridOneItemsSource or
 * DataGridTwoItemsSource. Date checks on qyg_sj also set ErroEntity.qyg_sj when they add a
 * message. No check returns a result; callers read the two message lists afterwards.
 */
using System;
using System.Linq;
using System.Data;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ModifyOrAddSCExportViewModel : ElraDor.WPFWindow.AddUpdBaseVM
    {
        /// <summary>
        /// 检查关联数据提示一次
        /// </summary>
        public void qyg_ywlxcode_fv()
        {
            string ywlxname = DataEntity.ywlx_code;
            // The searched token has no commas, so the added commas do not narrow this test: any
            // ywlx_code containing the token anywhere passes.
            if (!("," + ywlxname + ",").Contains("FCJSBD"))
            {
                return;
            }
            string kzcmbm = DataEntity.qyg_gdm;
            DateTime date = DataEntity.fh_sbh;
            // Both dates are cut to day text; dateValue is used as both ends of the range, so the
            // query covers only rows input today.
            string dateText = date.ToString("yyyy-MM-dd");
            DateTime nowdata = System.DateTime.Now;
            string dateValue = nowdata.ToString("yyyy-MM-dd");
            // A missing attribute only adds a message; the remaining checks still run.
            if (string.IsNullOrEmpty(kzcmbm))
            {
                base.DataGridTwoItemsSource.Add("请选择当前业务的属性");
            }
            // Going through text drops the time of fh_sbh but not of Now. With Now at 10 Mar
            // 15:00, a date of 10 Jan becomes midnight, which is earlier than 10 Jan 15:00, so it
            // is flagged.
            if (Convert.ToDateTime(dateText) < System.DateTime.Now.AddMonths(-2))
            {
                base.DataGridTwoItemsSource.Add("该笔报关单日期早于两个月前，请核实");
            }
            DataSet kzshujv = scExportData.GetExistsKZCm<DetailEntities.SC.hwcksb_info>("true limit 1",
                " and kzlx_id=" + TorvoNix.KzlxType.AD1350.ToString() + " and ((input_date between '" + dateValue + "'and '" + dateValue + "'))");
            try
            {
                if (kzshujv != null && kzshujv.Tables.Count != 0)
                {
                    if (kzshujv.Tables[0].Rows.Count != 0)
                    {
                        // Only the first column of the first returned row is compared.
                        string kzValue = Convert.ToString(kzshujv.Tables[0].Rows[0][0]);
                        // Here the commas force a whole-token match: a value of "FCJ" gives
                        // ",FCJ,", which is not contained, so it is flagged; an empty value is
                        // flagged too.
                        if (!",FCJSBD,".Contains("," + kzValue + ","))
                        {
                            base.DataGridTwoItemsSource.Add("该笔报关单属性与当前业务选择属性不一致");
                        }
                    }
                }
            }
            finally
            {
                // Disposes the DataSet even when reading the rows throws.
                if (kzshujv != null)
                {
                    kzshujv.Dispose();
                }
            }
        }

        /// <summary>
        /// 申报日期的验证
        /// </summary>
        private void gVB9L0jLtv()
        {
            DateTime dtDate;
            // Only text of exactly ten characters is checked; any other length returns with no
            // message.
            if (DataEntity.qyg_sj.Length != 10)
            {
                return;
            }
            // A null provider means the current culture; text such as "2024-13-01" fails the exact
            // parse.
            if (!DateTime.TryParseExact(DataEntity.qyg_sj, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out dtDate))
            {
                base.DataGridOneItemsSource.Add("请输入正确的（yyyy-MM-dd）日期格式");
                ErroEntity.qyg_sj = true;
                return;
            }
            // A year more than one past the current one is rejected: in 2025, 2027 is flagged and
            // 2026 is not.
            if (dtDate.Year > DateTime.Now.Year + 1)
            {
                base.DataGridOneItemsSource.Add("年份不能超过" + DateTime.Now.ToString("yyyy-MM-dd"));
                ErroEntity.qyg_sj = true;
            }
            if (dtDate.Year < 2000)
            {
                base.DataGridOneItemsSource.Add("请输入正确的（yyyy-MM-dd）日期格式");
                ErroEntity.qyg_sj = true;
            }
        }

        /// <summary>
        /// 修改时申报日期的验证
        /// </summary>
        public void fqtms_sb_ym_fv()
        {
            try
            {
                string startDate = String.Empty;
                string endDate = String.Empty;
                string kzlx_code = String.Empty;
                string kzlx_value = String.Empty;
                string kzlx_jxcode = String.Empty;
                // Fills the three ref strings from the setting; the value and jxcode parts are
                // read as the start and end dates.
                scExportData.Getsys_kz(TorvoNix.KzlxType.DEVCONTINUATIONENABLEINPUTDAYS.ToString(), ref kzlx_code, ref kzlx_value, ref kzlx_jxcode);
                if (!string.IsNullOrEmpty(kzlx_code))
                {
                    startDate = Convert.ToDateTime(kzlx_value).ToString("yyyy-MM-dd");
                    endDate = Convert.ToDateTime(kzlx_jxcode).ToString("yyyy-MM-dd");
                }
                // An absent setting leaves both dates empty, so the check is skipped.
                if (Convert.ToString(startDate).Length < 10 || Convert.ToString(endDate).Length < 10)
                {
                    return;
                }
                string applicationDateStr = DataEntity.qyg_sj;
                if (Convert.ToString(applicationDateStr).Length < 6)
                {
                    return;
                }
                // The first six characters are read as year and month: "202403" becomes
                // 2024-03-01.
                string yearText = applicationDateStr.Substring(0, 4);
                string monthText = applicationDateStr.Substring(4, 2);
                if (Convert.ToDecimal(yearText) < 2000)
                {
                    return;
                }
                if (Convert.ToDecimal(monthText) > 12)
                {
                    return;
                }
                if (Convert.ToDecimal(monthText) < 1)
                {
                    return;
                }
                string originalDate = applicationDateStr.Substring(0, 4) + "-" + applicationDateStr.Substring(4, 2) + "-01";
                // Both bounds are strict. With start 2024-01-01 and end 2024-06-30, "202403" is
                // flagged, while "202401" gives 2024-01-01, which is not after start, and passes.
                if (Convert.ToDateTime(originalDate) < Convert.ToDateTime(endDate) && Convert.ToDateTime(originalDate) > Convert.ToDateTime(startDate))
                {
                    base.DataGridOneItemsSource.Add("进口通关申报日期不能早于" + Convert.ToDateTime(endDate).ToString("yyyy-MM-dd") + "天，不许作为历史数据补录。");
                    ErroEntity.qyg_sj = true;
                }
            }
            catch (Exception ex)
            {
                // Any conversion failure is logged and swallowed, and no message is added.
                FeatherLogHelper.Instance.Write(ex, "");
            }
        }

        /// <summary>
        /// 检查关联数据提示一次
        /// </summary>
        public void hwck_sb_cmcode_fv()
        {
            System.Data.DataRow cjjbxx = null;
            string qyg_gdm = "";
            DataSet assistantKzData = scExportData.GetExistsKYData(DataEntity.qyg_gdm, DataEntity.hwck_sb_cmcode, DataEntity.bb_trademode, DataEntity.qyg_sj);
            // Only the first row of the lookup is used.
            if (assistantKzData != null && assistantKzData.Tables.Count > 0 && assistantKzData.Tables[0].Rows.Count > 0)
            {
                cjjbxx = assistantKzData.Tables[0].Rows[0];
                qyg_gdm = cjjbxx["qyg_gdm"].ToString();
            }
            // Falls back to cmcodeRow only when the query returned no row.
            if (cjjbxx == null && this.cmcodeRow != null)
            {
                qyg_gdm = this.cmcodeRow["qyg_gdm"].ToString();
            }
            // An exact, case-sensitive comparison.
            if (qyg_gdm == "FCJYJBG")
            {
                base.DataGridTwoItemsSource.Add("查验结报关单与属性不一致");
            }
        }

        /// <summary>
        /// 检查关联数据提示一次
        /// </summary>
        public void hwck_sb_cmcode_51_fv()
        {
            if (DataEntity.bb_trademode == "BGYSA" || DataEntity.bb_trademode == "BGYSB")
            {
                if (DataEntity.fh_sbh.ToString() == "")
                {
                    base.DataGridTwoItemsSource.Add("BGYSA与BGYSB不允许录入当日报关单");
                }
                else if (Convert.ToDateTime(DataEntity.fh_sbh.ToString("yyyy-MM-dd")) < Convert.ToDateTime("2021-07-01"))
                {
                    base.DataGridTwoItemsSource.Add("BGYSA与BGYSB不允许录入当日报关单");
                }
            }
        }

        /// <summary>
        /// 外汇总单币制代码
        /// </summary>
        public void hwck_sb_yb_hl_fv()
        {
            decimal rate = DataEntity.ud_zyl;
            string bicode = DataEntity.bicode;
            if (string.IsNullOrEmpty(bicode))
            {
                return;
            }
            // When several entries share the bicode, only the first one's bounds apply.
            var bicodeResultData = BottomCollectionBicode.Where(x => x.Bicode == bicode).ToList();
            if (bicodeResultData.Count > 0)
            {
                decimal minCurrMul = bicodeResultData.First().CurrMulMin;
                decimal maxCurrMul = bicodeResultData.First().CurrMulMax;
                // A zero bound turns off that side of the check. With bounds 6.5 and 7.5, a rate
                // of 8 is flagged, and with min 0 any low rate passes.
                if ((rate < minCurrMul && minCurrMul != 0) || (rate > maxCurrMul && maxCurrMul != 0))
                {
                    // Bounds are shown rounded to five places away from zero: 7.123455 displays as
                    // 7.12346.
                    base.DataGridTwoItemsSource.Add("根据平台汇率折算结果：人民币=" + Math.Round(minCurrMul, 5, MidpointRounding.AwayFromZero).ToString() + "~" + Math.Round(maxCurrMul, 5, MidpointRounding.AwayFromZero).ToString() + "* 外币金额，请核实修改。");
                }
            }
        }
    }
}
