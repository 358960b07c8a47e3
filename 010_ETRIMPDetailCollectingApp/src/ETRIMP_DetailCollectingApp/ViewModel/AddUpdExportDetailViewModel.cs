/*
 * Validates an export declaration before it is saved and collects the results in two lists.
 * Problems go into DataGridOneItemsSource, each with a matching flag on ErroEntity. Remarks go
 * into DataGridTwoItemsSource without a flag. CheckAllValue resets both lists and the flags,
 * checks the configured fields, dates, amounts and numbers, and then calls CheckSBD_CK,
 * CheckEnterpriseRecord and qyg_ywlxcode_fv, which add to the same lists. CheckSBD_CK must run
 * before CheckEnterpriseRecord because it supplies the row that CheckEnterpriseRecord reads.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using ETRIMP_Common;
using TorvoNix;
using ETRIMP_DetailCollectingApp.Model;
using ElraDor.WPFWindow;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 增加出口申报单
    /// </summary>
    public partial class AddUpdExportDetailViewModel : AddUpdBaseVM
    {
        #region 国贸内贸警告提示处理
        /// <summary>
        /// 判断数据是否正确
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void CheckAllValue()
        {
            DataGridOneItemsSource.Clear();
            DataGridTwoItemsSource.Clear();
            // A fresh entity clears every error flag from the previous run, so flags match only
            // the messages added in this pass.
            ErroEntity = new ExportIsErrorEntity();

            #region 自动获取配置文件中的字段
            // Only public properties that have an entry in _filedsInfo with the visible setting
            // equal to cIsVisiable are passed to CheckDateTimeInfo.
            PropertyInfo[] p = DataEntity.GetType().GetProperties();
            for (var i = 0; i < p.Length; i++)
            {
                PropertyInfo pTemp = p[i];
                if (!_filedsInfo.ContainsKey(pTemp.Name) || _filedsInfo[pTemp.Name][Globals.IsVisiable].ToString() != cIsVisiable)
                {
                    continue;
                }
                // A null string property is written back into DataEntity as an empty string so
                // that ToString below can be called. A null property of any other type is skipped.
                if (pTemp.GetValue(DataEntity, null) == null)
                {
                    if (!pTemp.PropertyType.Equals(typeof(string)))
                    {
                        continue;
                    }
                    pTemp.SetValue(DataEntity, string.Empty, null);
                }
                // DateTime values are passed as yyyy-MM-dd text. Every other type is passed
                // through ToString.
                if (pTemp.PropertyType.Equals(typeof(DateTime)))
                {
                    CheckDateTimeInfo(pTemp.Name, ((DateTime)pTemp.GetValue(DataEntity, null)).ToString("yyyy-MM-dd"), true, ErroEntity, false);
                }
                else
                {
                    CheckDateTimeInfo(pTemp.Name, pTemp.GetValue(DataEntity, null).ToString(), true, ErroEntity, false);
                }
            }
            #endregion

            //判断是否在实际开放期内
            if (!iDqRFyPFqp.IsGaugeOpening(DataEntity.BG_DATE))
            {
                DataGridTwoItemsSource.Add("报关日期不在当前企业实际开放期内");
            }
            EditChangeFlg();
            iDqRFyPFqp.CheckWmShFlag(DataEntity, DataGridOneItemsSource, ErroEntity, false);

            // Only the year is compared. For example, SBNY "202403" with BG_DATE 2023-12-20 gives
            // "2024" against "2023", which is flagged.
            if (!string.IsNullOrEmpty(DataEntity.SBNY) && DataEntity.SBNY.Length == 6)
            {
                if (DataEntity.SBNY.Substring(0, 4) != DataEntity.BG_DATE.ToString("yyyy"))
                {
                    DataGridOneItemsSource.Add("报关日期和申报单号中的年月不一致");
                    ErroEntity.BG_DATEIsError = true;
                }
            }

            // An existing row only produces a remark and sets no error flag.
            int iCount = FwaRQxluCy.GetTableCount(DataEntity.Company, "SBNY", DataEntity.SBNY, cMainDBName, cIEFlag, cAreaCode);
            if (iCount > 0)
            {
                DataGridTwoItemsSource.Add("备注：已存在本企业对应的出口申报单号，如果要更新请到【暂存订单查找】强制发送可以修改");
            }

            if (!string.IsNullOrEmpty(DataEntity.SBNY) && DataEntity.SBNY.Length == 6)
            {
                // TryParseExact turns yyyyMM into the first day of that month. Six characters that
                // are not a valid year and month are not compared here.
                DateTime dtMonth;
                // For example, SBNY "202403" becomes 2024-03-01 and AddMonths(1) gives 2024-04-01,
                // so any BG_DATE on or after 2024-04-01 is flagged.
                if (DateTime.TryParseExact(DataEntity.SBNY, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out dtMonth)
                    && dtMonth.AddMonths(1) <= DataEntity.BG_DATE)
                {
                    DataGridOneItemsSource.Add("报关日期超过申报年月");
                    ErroEntity.BG_DATEIsError = true;
                }
            }

            //根据订单状态检查是否可修改
            DataTable dtState = FwaRQxluCy.GetDataTableByXH(DataEntity.Company, DataEntity.DDDJXH, cMainDBName, cIEFlag, cAreaCode);
            // If any row comes back for DDDJXH, the declaration is treated as no longer editable
            // and BGD_SBDSNIsError is set.
            if (dtState.Rows.Count > 0)
            {
                DataGridOneItemsSource.Add("备注：本申报单警报状态已是不可修改，不能再修改数据和重发");
                ErroEntity.BGD_SBDSNIsError = true;
            }

            // JE, TSE and SL must be positive. TSL may be zero but not negative.
            if (DataEntity.JE <= 0)
            {
                DataGridOneItemsSource.Add("金额小于等于0,请手工修改。");
                ErroEntity.JEIsError = true;
            }
            if (DataEntity.TSL < 0)
            {
                DataGridOneItemsSource.Add("退税率小于0,请手工修改。");
                ErroEntity.TSLIsError = true;
            }
            if (DataEntity.TSE <= 0)
            {
                DataGridOneItemsSource.Add("退税额小于等于0,请手工修改。");
                ErroEntity.TSEIsError = true;
            }
            if (DataEntity.SL <= 0)
            {
                DataGridOneItemsSource.Add("数量小于等于0,请手工修改。");
                ErroEntity.SLIsError = true;
            }
            if (string.IsNullOrEmpty(DataEntity.SPDM))
            {
                DataGridOneItemsSource.Add("商品代码不能为空");
                ErroEntity.SPDMIsError = true;
            }

            // These branches are exclusive. If BAOGUANH is filled and BH_Head is present but not
            // 21 characters long, no branch runs and BH_Head is not checked.
            if (string.IsNullOrEmpty(DataEntity.BAOGUANH) && string.IsNullOrEmpty(DataEntity.BH_Head))
            {
                DataGridOneItemsSource.Add("报关单号和申报单号不能同时为空");
                ErroEntity.BAOGUANHIsError = true;
                ErroEntity.BH_HeadIsError = true;
            }
            else if (string.IsNullOrEmpty(DataEntity.BAOGUANH) && DataEntity.BH_Head.Length != 21)
            {
                DataGridOneItemsSource.Add("基本申报单号需要20位");
                ErroEntity.BH_HeadIsError = true;
            }
            else if (!string.IsNullOrEmpty(DataEntity.BH_Head) && DataEntity.BH_Head.Length == 21)
            {
                // Indexes are zero-based, so the last two characters must be "16" and the
                // character at index 18 must be "1".
                if (DataEntity.BH_Head.Substring(19, 2) != "16")
                {
                    DataGridOneItemsSource.Add("基本申报单号第19、20位不是16");
                    ErroEntity.BH_HeadIsError = true;
                }
                if (DataEntity.BH_Head.Substring(18, 1) != "1")
                {
                    DataGridOneItemsSource.Add("申报单号第19位不正确");
                    ErroEntity.BH_HeadIsError = true;
                }
            }

            //判断跨年度申报
            string sBGDH = string.Empty;
            if (!string.IsNullOrEmpty(DataEntity.BH_Head))
            {
                sBGDH = DataEntity.BH_Head;
            }
            // When both numbers are present, BAOGUANH overrides BH_Head.
            if (!string.IsNullOrEmpty(DataEntity.BAOGUANH))
            {
                sBGDH = DataEntity.BAOGUANH;
            }
            // The quotes are doubled so the values can sit inside the SQL string literals. The
            // cross-year check runs when there is no number or when no DDDJ row has this number
            // and SBNY.
            if (sBGDH == "" || FwaRQxluCy.GetCount("DDDJ", "BAOGUANH='" + sBGDH.Replace("'", "''") + "' AND SBNY='" + (DataEntity.SBNY ?? "").Replace("'", "''") + "'") <= 0)
            {
                DateTime dtNow = DateTime.Now;
                // MMdd read as an integer puts April 15 at 415. On April 16 (416), a BG_DATE from
                // an earlier year gets a remark. On April 15 it does not.
                if (Convert.ToInt32(dtNow.ToString("MMdd")) > 415 && DataEntity.BG_DATE.Year < DateTime.Now.Year)
                {
                    DataGridTwoItemsSource.Add("报关日期不是本年度，已超过上年度申报截止日期");
                }
            }

            // decimal.Round uses banker's rounding. For example, JE 1000 and TSL 13 give 130.00,
            // so a TSE of 129.99 produces this remark.
            if (DataEntity.TSE != decimal.Round(DataEntity.JE * DataEntity.TSL / 100, 2))
            {
                DataGridTwoItemsSource.Add("退税额与金额乘退税率不一致");
            }

            DataRow dr;
            // The row may be null. In that case CheckEnterpriseRecord falls back to C_BG.
            CheckSBD_CK(out dr, DataEntity.BG_DATE, DataEntity.C_BG, DataEntity.BH_Head, DataEntity.BAOGUANH);
            CheckEnterpriseRecord(dr);
            qyg_ywlxcode_fv();
        }
        #endregion

        #region 公用方法
        /// <summary>
        /// 检查企业备案和出境备案清单数据
        /// </summary>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckEnterpriseRecord(DataRow e)
        {
            // With no CLASS value, neither record check runs.
            if (string.IsNullOrEmpty(DataEntity.CLASS))
            {
                return;
            }
            // Items are matched whole against the enum names, so surrounding spaces prevent a
            // match.
            var classArr = DataEntity.CLASS.Split(',');

            string sXBJGSXYID = DataEntity.C_BG;
            if (e != null)
            {
                // The XBJGSXYID from the CheckSBD_CK row takes precedence over C_BG.
                sXBJGSXYID = e[Globals.XBJGSXYID].ToString();
            }

            if (classArr.Contains(Globals.PostClass.其他.ToString()))
            {
                DataTable dtEnterpriseInfo = FwaRQxluCy.GetDataTable(Globals.EntityPublic, "oper_code", sXBJGSXYID, "");
                if (dtEnterpriseInfo.Rows.Count == 0)
                {
                    DataGridOneItemsSource.Add("没有企业数据，请重新检查企业备案的数据");
                    ErroEntity.SerialNoIsError = true;
                }
            }
            // Both checks can apply to the same CLASS, and both set the same SerialNoIsError flag.
            if (classArr.Contains(Globals.PostClass.同进出境.ToString()))
            {
                DataTable dtLocalExportRegInfo = FwaRQxluCy.GetDataTable(Globals.LocalExportReg, "oper_code", sXBJGSXYID, "");
                if (dtLocalExportRegInfo.Rows.Count == 0)
                {
                    DataGridOneItemsSource.Add("没有对应的出境货物备案清单数据");
                    ErroEntity.SerialNoIsError = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// 检查业务类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void qyg_ywlxcode_fv()
        {
            string sClass = Convert.ToString(DataEntity.CLASS);
            // Wrapping the value in commas matches "04" only as a whole item. "03,04" matches, but
            // "104" does not. A null CLASS becomes ",," and returns here.
            if (!("," + sClass + ",").Contains(",04,"))
            {
                return;
            }

            string sBaoGuanH = Convert.ToString(DataEntity.BAOGUANH);
            DateTime dtBG = DataEntity.BG_DATE;
            string sBGDate = dtBG.ToString("yyyy-MM-dd");
            if (!string.IsNullOrWhiteSpace(sBaoGuanH))
            {
                DataGridTwoItemsSource.Add("备注：已填写报关单号，请核对报关单数据");
            }
            // Formatting and reparsing drops the time of day. A BG_DATE exactly two months ago is
            // at midnight, so it falls before the current time two months back and gets a remark.
            if (Convert.ToDateTime(sBGDate) < DateTime.Now.AddMonths(-2))
            {
                DataGridTwoItemsSource.Add("报关日期早于两个月前");
            }

            // The query selects export-type settings whose KSRQ to JSRQ range contains today's
            // date, compared as yyyy-MM-dd text.
            DataSet ds = FwaRQxluCy.GetDataSet("EDM01", "select KZLX_VALUE from KZLX_CONFIG where KZLX='" + KzlxType.出口.ToString()
                + "' and KSRQ<='" + DateTime.Now.ToString("yyyy-MM-dd") + "' and JSRQ>='" + DateTime.Now.ToString("yyyy-MM-dd") + "'");
            try
            {
                if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
                {
                    // Only the first row is read. The trimmed value passes only when it is exactly
                    // "1". When no row is returned, no remark is added.
                    if (!",1,".Contains("," + ds.Tables[0].Rows[0]["KZLX_VALUE"].ToString().Trim() + ","))
                    {
                        DataGridTwoItemsSource.Add("备注：当前业务类型不在可申报范围内");
                    }
                }
            }
            finally
            {
                // The finally block disposes the DataSet even if reading the row throws.
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }
    }
}
