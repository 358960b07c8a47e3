/*
 * Validates a batch of imported rows before they are written, appending one message per problem to
 * the supplied StringBuilder and returning true only when nothing blocks the import. Each element
 * of mergedDic is one row, held as a dictionary from column name to value. It first waits for
 * StatusLongTime, then loads the reference tables that the selected entity needs and runs
 * batch-wide checks. Next it walks the rows, checking each one and filling derived columns back
 * into the same dictionaries. It finishes with aggregate checks and lets the user confirm any soft
 * warnings in the modify form.
 */
namespace DetailCollecting.ViewModel
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows;

    using DetailCollecting.Util;

    using ETRIMP_BusinessLogic;

    using ETRIMP_Common;

    using ElraDor.Helper;

    using WelsaBexApp.Model;

    using TorvoNix;

    #endregion

    /// <summary>
    ///     The import data validate view model.
    /// </summary>
    internal partial class ImportDataValidateViewModel : ObservableObject
    {
        #region Methods

        /// <summary>
        /// The backgronund work fun.
        /// </summary>
        /// <param name="checkResult">
        /// The check result.
        /// </param>
        /// <param name="mergedDic">
        /// The merged dictionary.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool BackgronundWorkFun(StringBuilder checkResult, Dictionary<string, Dictionary<string, object>> mergedDic)
        {
            // These out and ref targets are shared by every check in the loop, and each call
            // overwrites them. A message therefore has to be appended before the next check runs,
            // or it is lost.
            string errMsg = string.Empty;
            // CheckBicode sets this to the matched currency row. It is null-checked before use
            // because a passing check can still leave it null.
            DataRow bicodeRow = null;
            DataRow ywlxRow = null;
            // Receives the list of messages from the CheckTotalamt-style calls and from the
            // aggregate checks after the loop. Each message is appended separately.
            List<string> msgTotalamt = null;
            // One business-logic instance serves every row and every aggregate check, so all
            // validation goes through the same object.
            var detailCollectionBizLogic = new DetailCollectionBizLogic();

            #region tabel Datable

            // Each of these tables is filled only for particular values of SelectedEntityName and
            // stays null otherwise. The row branch that reads a table must belong to the same
            // entity name that loaded it, or it would enumerate null.
            DataTable sbFpsj;
            DataTable reFpsj;
            DataTable yshktb;
            DataTable yslbType;

            DataTable existMb;
            DataTable existHt;
            DataTable existLsck;
            DataTable sbymType;
            #endregion

            try
            {
                #region 一、验证数据存在性

                // Polls every 500 ms until StatusLongTime becomes true and blocks the calling
                // thread until then. Because of this the method must not run on the UI thread, and
                // the later Dispatcher.Invoke is what reaches the UI.
                while (!this.StatusLongTime)
                {
                    Thread.Sleep(500);
                }

                // When Getysfw does not return DataBase.YSJS, a message is added here. Since any
                // message makes the method return false at the end, the whole import is refused in
                // that mode.
                if (!this.FrmBusinessInstance.Getysfw().Equals(DataBase.YSJS))
                {
                    checkResult.AppendLine("预算控制系统：系统自动关闭本业务填报审核功能");
                }

                // Grouping by ht_no and keeping only the keys gives the distinct contract numbers.
                // For example, rows with A, A, B give [A, B], so each number is queried once.
                var htNumbers =
                    mergedDic.GroupBy(m => m.Value["ht_no"].ToString()).Select(n => n.Key).ToList();

                // ImportDataTable holds the records already stored under TransCode for these
                // contract numbers. In declare mode, PE_YFSJ and ca_lsck merge in rows from a
                // second source, so the row checks compare against both sets.
                this.ImportDataTable = this.FrmBusinessInstance.QueryWhereIn(this.TransCode, "ht_no", htNumbers);
                if (this.SelectedEntityName.Equals("PE_YFSJ") && this.IsDeclare)
                {
                    this.ImportDataTable.Merge(this.FrmBusinessInstance.QueryWhereIn("A_HKYSHT", "ht_no", htNumbers));
                }

                if (this.SelectedEntityName.Equals("ca_lsck") && this.IsDeclare)
                {
                    this.ImportDataTable.Merge(this.FrmBusinessInstance.QueryWhereIn("AV_LSCK", "ht_no", htNumbers));
                }

                if (this.IsDataImportDelete)
                {
                    // In delete mode the stored rows are discarded. CheckTotalamt and
                    // CheckHtNoLsck then see an empty table, and CheckHtNo is skipped outright for
                    // that mode.
                    this.ImportDataTable.Clear();
                }

                // Collects soft warnings separately from checkResult. Unlike hard errors, these
                // are shown to the user for confirmation at the end and fail the import only if
                // the user does not confirm.
                var checkHasFp = new StringBuilder();
                // Exchange rates per contract number. GetBicodeHl reads them later when filling
                // US_BICODE_AMT and US_BUY_BICODE_AMT.
                this.CurrencyTable = this.FrmBusinessInstance.QueryWhereIn("a_huilv", "ht_no", htNumbers);

                yshktb = null;
                existHt = null;
                // For ca_lsck, the N_CA_FPXX table is loaded for UnionFpInfo. The yshktb lookup
                // table comes from two merged sources in declare mode and from a single source
                // otherwise, keyed by the rows' distinct ys_htbh values.
                if (this.SelectedEntityName.Equals("ca_lsck"))
                {
                    var ysNum = mergedDic.GroupBy(m => m.Value["ys_htbh"].ToString()).Select(n => n.Key).ToList();
                    existHt = this.FrmBusinessInstance.SelectFromTableName("N_CA_FPXX", string.Empty, string.Empty);
                    if (this.IsDeclare)
                    {
                        yshktb = this.FrmBusinessInstance.QueryWhereIn("A_HKYSHT_CUR", "SRCBILLNO", ysNum);
                        yshktb.Merge(this.FrmBusinessInstance.QueryWhereIn("A_HKYSHT", "SRCBILLNO", ysNum));
                    }
                    else
                    {
                        yshktb = this.FrmBusinessInstance.QueryWhereIn("A_HKYSHT_POINT", "SRCBILLNO", ysNum);
                    }
                }

                reFpsj = null;
                if (this.SelectedEntityName.Equals("PE_YFSJ"))
                {
                    // For PE_YFSJ, yshktb is replaced by the result of Getdata_ht_no, which
                    // CheckHtNoLsck uses per row. reFpsj supplies the already recorded Re_usd_amt
                    // per contract for the cumulative total check below.
                    var ysNums = mergedDic.GroupBy(m => m.Value["ys_htbh"].ToString()).Select(n => n.Key).ToList();
                    yshktb = this.FrmBusinessInstance.Getdata_ht_no(ysNums).Tables[0];

                    if (!this.IsDataImportDelete)
                    {
                        // Outside delete mode only the ys_htbh list is passed. In delete mode the
                        // contract numbers are passed as well.
                        reFpsj = this.FrmBusinessInstance.Get_lsck_sum_usd_amt(ysNums, null, null, null).Tables[0];
                    }
                    else
                    {
                        var noList = mergedDic.GroupBy(m => m.Value["ht_no"].ToString()).Select(n => n.Key).ToList();
                        reFpsj = this.FrmBusinessInstance.Get_lsck_sum_usd_amt(ysNums, noList, null, null).Tables[0];
                    }

                    // Finds the distinct ht_no and ys_htbh pairs whose ys_htbh is null or blank.
                    // Any such pair stops the cumulative amount check and lists its contract
                    // number instead.
                    var zhNos =
                        mergedDic
                            .GroupBy(
                                m =>
                                new
                                    {
                                        ht_no = m.Value["ht_no"].ToString(),
                                        ys_htbh = m.Value["ys_htbh"]
                                    })
                            .Where(
                                n =>
                                n.Key.ys_htbh == null || string.IsNullOrWhiteSpace(n.Key.ys_htbh.ToString()))
                            .Select(b => b.Key);
                    // zhNos is a deferred LINQ query, so Count() and the foreach each run the
                    // grouping again over mergedDic. The results match because mergedDic does not
                    // change between the two calls.
                    if (zhNos.Count() > 0)
                    {
                        checkResult.AppendLine("汇票专户台账存在待约匹配的汇票信息,请维护完成以下待约匹配的汇票信息后再导入!");
                        foreach (var zh in zhNos)
                        {
                            checkResult.AppendLine(zh.ht_no.ToString());
                        }
                    }
                    else
                    {
                        // Per contract, usd_total is taken from the first row only, while usd_amt
                        // is summed over all of that contract's rows. For example, rows of 30 and
                        // 50 with a first-row usd_total of 100 give usd_amt 80 and usd_total 100.
                        var resultAmt =
                            mergedDic.GroupBy(m => new { ht_no = m.Value["ht_no"].ToString() })
                                .Select(
                                    m =>
                                    new
                                        {
                                            ht_no = m.Key,
                                            usd_total = ETRIMP_Common.CommonFunctions.ToDecimal(m.First().Value["usd_total"].ToString()),
                                            usd_amt = m.Sum(n => ETRIMP_Common.CommonFunctions.ToDecimal(n.Value["usd_amt"].ToString()))
                                        });
                        foreach (var ht in resultAmt)
                        {
                            decimal bicodeHl = 0;
                            var htTotal = ht.usd_total;
                            // The group key is an anonymous object, so the contract string is
                            // ht.ht_no.ht_no. A missing reFpsj row leaves the recorded amount at
                            // 0.
                            var reAmt = reFpsj.AsEnumerable().Where(m => m["HT_NO"].ToString().Equals(ht.ht_no.ht_no));
                            if (reAmt.Any())
                            {
                                bicodeHl = ETRIMP_Common.CommonFunctions.ToDecimal(reAmt.First()["Re_usd_amt"].ToString());
                            }

                            // The cumulative amount is the recorded amount plus the amount being
                            // imported. With a recorded 40 and the 80 above, the result is 120,
                            // which exceeds 100 and produces the message with both values
                            // formatted as 120.00 and 100.00.
                            bicodeHl = bicodeHl + ht.usd_amt;
                            if (bicodeHl > htTotal)
                            {
                                checkResult.AppendLine(
                                    "合同号:" + ht.ht_no + "累计金额为:" + bicodeHl.ToString("#0.00") + ",大于总额:"
                                    + htTotal.ToString("#0.00") + "，请重新进行填报!");
                            }
                        }
                    }
                }

                DateTime cksjStart = DateTime.MinValue;
                DateTime cksjEnd = DateTime.MinValue;
                string cksjFlag = string.Empty;
                string cksjStartText = string.Empty;
                string cksjEndText = string.Empty;
                // Getsys_kz fills the enable flag and the start and end texts through ref
                // parameters. The window is parsed only when the flag converts to true, so
                // DateTime.MinValue in cksjStart means the control is off.
                this.FrmBusinessInstance.Getsys_kz(
                    KzlxType.出口收结汇期限控制.ToString(), ref cksjFlag, ref cksjStartText, ref cksjEndText);
                if (CommonFunctions.StrToBool(cksjFlag))
                {
                    cksjStart = CommonFunctions.ToDateTime(cksjStartText);
                    cksjEnd = CommonFunctions.ToDateTime(cksjEndText);
                }

                DateTime sbjsStart = DateTime.MinValue;
                DateTime sbjsEnd = DateTime.MinValue;
                string sbjsFlag = string.Empty;
                string sbjsStartText = string.Empty;
                string sbjsEndText = string.Empty;
                // The same pattern loads a second, independent date window. DateTime.MinValue in
                // sbjsStart again means disabled.
                this.FrmBusinessInstance.Getsys_kz(
                    KzlxType.汇票专户收结汇期限控制.ToString(), ref sbjsFlag, ref sbjsStartText, ref sbjsEndText);
                if (CommonFunctions.StrToBool(sbjsFlag))
                {
                    sbjsStart = CommonFunctions.ToDateTime(sbjsStartText);
                    sbjsEnd = CommonFunctions.ToDateTime(sbjsEndText);
                }

                // Each distinct contract number is converted to a date and tested against both
                // windows. A hit requires the date to be strictly after the start and strictly
                // before the end, so the two boundary dates themselves pass.
                foreach (string htno in htNumbers)
                {
                    DateTime htNoTime = CommonFunctions.ToDateTime(htno);
                    if (!cksjStart.Equals(DateTime.MinValue) && htNoTime < cksjEnd && htNoTime > cksjStart)
                    {
                        checkResult.AppendLine(
                            "出口开始时间小于:" + cksjEnd.ToString("yyyy-MM-dd") + ".不允许录入!");
                    }

                    if (!sbjsStart.Equals(DateTime.MinValue) && htNoTime < sbjsEnd && htNoTime > sbjsStart)
                    {
                        checkResult.AppendLine(
                            "汇票收汇开始时间小于:" + Convert.ToDateTime(sbjsEnd).ToString("yyyy-MM-dd") + ".不允许录入!");
                    }
                }

                yslbType = null;
                if (this.SelectedEntityName.Equals("DWJ_201"))
                {
                    // DWJ_201 rows are later matched against this table's PE_HTH column to find
                    // the PE_SBYM of the original contract.
                    var dwyslb = new SpecialCodeTable();
                    yslbType = dwyslb.Get_yslb_mb().Tables[0];
                }

                sbymType = null;
                if (this.SelectedEntityName.Equals("h_da_hkysht_cur"))
                {
                    // For h_da_hkysht_cur, sbymType holds the stored row per ht_no whose fields
                    // the imported rows must agree with. In delete mode the contract numbers are
                    // passed as an extra argument.
                    var ysNums = mergedDic.Values.GroupBy(m => m["ys_htbh"].ToString()).Select(n => n.Key).ToList();
                    if (this.IsDataImportDelete)
                    {
                        sbymType = this.FrmBusinessInstance.QueryHkysQszd(ysNums, htNumbers, null);
                    }
                    else
                    {
                        sbymType = this.FrmBusinessInstance.QueryHkysQszd(ysNums, null, null);
                    }
                }

                existMb = null;
                if (this.SelectedEntityName.Equals("NJ_401"))
                {
                    // A grouped view holding one row per ht_no, ys_htbh, YWLX and gbcode
                    // combination for NJ_401. Row checks use it both to prove a prior record
                    // exists and to supply missing ywlx and gbcode values.
                    existMb = this.FrmBusinessInstance.SelectGroupTableByNoList(
                        "V_NJ_401_GROUP",
                        htNumbers,
                        "ht_no",
                        new[] { "ht_no", "ys_htbh", "YWLX", "gbcode" });
                }

                existLsck = null;
                if (this.SelectedEntityName.Equals("ca_yfsj_mx"))
                {
                    // Same role as existMb, but for ca_yfsj_mx, read from its own grouped view.
                    existLsck = this.FrmBusinessInstance.SelectGroupTableByNoList(
                        "V_CA_YFSJ_MX_GROUP",
                        htNumbers,
                        "ht_no",
                        new[] { "ht_no", "ys_htbh", "YWLX", "gbcode" });
                }

                sbFpsj = null;
                if (this.SelectedEntityName.Equals("ca_yfsj") || this.SelectedEntityName.Equals("h_da_hkysht_point"))
                {
                    // sbFpsj is loaded here but used only by the two aggregate checks after the
                    // row loop, which run for the same two entity names.
                    var ysNos = mergedDic.GroupBy(m => m.Value["ys_htbh"].ToString()).Select(n => n.Key).ToList();
                    if (this.IsDataImportDelete)
                    {
                        sbFpsj = this.FrmBusinessInstance.yfsj_sb_sk_rmb_amt(this.TransCode, ysNos, htNumbers, null, null);
                    }
                    else
                    {
                        sbFpsj = this.FrmBusinessInstance.yfsj_sb_sk_rmb_amt(this.TransCode, ysNos, null, null, null);
                    }

                    // Rows are grouped by sb_ym, ht_no and CMCODE, and any group with more than
                    // one row is a duplicate declaration. Two rows sharing all three values
                    // produce one header line plus one detail line. Rows without an sb_ym key are
                    // left out.
                    var repeatRows =
                        mergedDic.Values.Where(m => m.ContainsKey("sb_ym"))
                            .GroupBy(
                                m =>
                                new
                                    {
                                        sb_ym = m["sb_ym"].ToString(),
                                        ht_no = m["ht_no"].ToString(),
                                        cmcode = m["CMCODE"].ToString()
                                    })
                            .Where(n => n.Count() > 1);
                    if (repeatRows.Count() > 0)
                    {
                        checkResult.AppendLine("以下数据存在重复的申报信息,请检查后再导入!");
                    }

                    foreach (var repeatRow in repeatRows)
                    {
                        checkResult.AppendLine(
                            string.Format(
                                "申报年月:{0},合同号:{1},办理日期:{2}",
                                repeatRow.Key.sb_ym,
                                repeatRow.Key.ht_no,
                                repeatRow.Key.cmcode));
                    }
                }

                #endregion

                #region 二、循环每行数据执行导入验证规则

                // For h_da_hkysht_cur rows that have no stored record, this remembers the first
                // imported row per HT_NO. Later rows with the same number must match its CMCODE,
                // buycurrency, GBCODE, YWHTBZ, BSHTNO and SECTCODE.
                var checkStart = new Dictionary<string, Dictionary<string, object>>();
                // Row numbering in messages starts at 2, so the first dictionary in mergedDic is
                // reported as row 2. The counter advances once per row at the end of the loop
                // body.
                int unitIndex = 2;

                foreach (Dictionary<string, object> dataRow in mergedDic.Values)
                {
                    // A non-blank sb_ym must be at most six characters and match four digits
                    // followed by two digits. A seven-character value fails the length test, and a
                    // value like ABCD12 fails the pattern.
                    if (dataRow.Keys.Contains("sb_ym") && !string.IsNullOrWhiteSpace(dataRow["sb_ym"].ToString()))
                    {
                        if (dataRow["sb_ym"].ToString().Length > 6)
                        {
                            checkResult.AppendLine(string.Format("第{0},行金额无效！", unitIndex));
                        }
                        else
                        {
                            if (!Regex.IsMatch(dataRow["sb_ym"].ToString(), "^\\d{4}\\d{2}$"))
                            {
                                checkResult.AppendLine(string.Format("第{0}行金额无效!", unitIndex));
                            }
                        }
                    }

                    // Runs for every row, whatever the entity, and passes ht_no with its field
                    // label to CheckSbym, which writes any message into checkResult itself.
                    detailCollectionBizLogic.CheckSbym(checkResult, unitIndex, dataRow["ht_no"].ToString(), "合同号");
                    // isLevel is blank for users with delete authority and carries a no-permission
                    // text otherwise. The inner test is always true in the else branch.
                    if (this.HasDeleteAuthority)
                    {
                        dataRow["isLevel"] = string.Empty;
                    }
                    else
                    {
                        if (!this.HasDeleteAuthority)
                        {
                            dataRow["isLevel"] = "无资料删除权限";
                        }
                    }

                    // Collection entities branch by SelectedEntityName. PE_YFSJ and ca_lsck are
                    // handled in the else-if chain further down, and any other name gets only the
                    // common checks.
                    if (this.IsCollectionEntity)
                    {
                        if (this.SelectedEntityName.Equals("SYS_YWLX"))
                        {
                            // A failure here goes to checkHasFp rather than checkResult, so it is
                            // a soft warning the user can confirm. The expected value shown comes
                            // from the field definition's CsfwRiqi entry for CMCODE.
                            if (!this.DetailBizLogic.CheckYBRZXGMNSRRD(
                                    CommonFunctions.ToDateTime(dataRow["CMCODE"].ToString()), this.TransDate))
                            {
                                checkHasFp.AppendLine(
                                    string.Format(
                                        "第{0}行操作日期无效，操作日期应等于{1}",
                                        unitIndex,
                                        this.GetFieldDefine()["CMCODE"][DataBase.CsfwRiqi],
                                        "操作日期无效"));
                            }

                            if (dataRow.Keys.Contains("ss_year"))
                            {
                                detailCollectionBizLogic.CheckSsYear(checkResult, unitIndex, dataRow["ss_year"].ToString(), dataRow["ht_no"].ToString());

                                if (string.IsNullOrEmpty(dataRow["ss_year"].ToString()))
                                {
                                    // A blank ss_year defaults to the first four characters of
                                    // ht_no. An ht_no shorter than four characters makes Substring
                                    // throw, and the catch block below then fails the whole
                                    // validation.
                                    dataRow["ss_year"] = dataRow["ht_no"].ToString().Substring(0, 4);
                                }
                            }

                            if (!detailCollectionBizLogic.ValidateCmCode(this.TransCode, this.GetBeginCmCode(), dataRow, dataRow["CMCODE"].ToString(), out errMsg, "办理业务时间不正确"))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }

                            if (!detailCollectionBizLogic.CheckNo(dataRow, out errMsg))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }

                            // CheckBicode validates the currency code and returns its reference
                            // row. Only when that succeeds and a row was found does the code
                            // derive the exchange-rate column.
                            if (!detailCollectionBizLogic.CheckBicode(this.BicodeData, dataRow["buycurrency"].ToString(), out errMsg, out bicodeRow))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }
                            else
                            {
                                if (bicodeRow != null)
                                {
                                    // US_BICODE_AMT is filled only when it is absent or converts
                                    // to 0. The contract-specific rate from CurrencyTable is
                                    // preferred, and a 0 result falls back to the reference row's
                                    // MIDRATENVALUE. For example, 0 from GetBicodeHl and 7.1 in
                                    // MIDRATENVALUE store "7.1".
                                    if (!dataRow.Keys.Contains("US_BICODE_AMT")
                                        || CommonFunctions.ToDecimal(dataRow["US_BICODE_AMT"].ToString()) == 0)
                                    {
                                        decimal bicodeHl = detailCollectionBizLogic.GetBicodeHl(
                                            this.CurrencyTable,
                                            dataRow["buycurrency"].ToString(),
                                            dataRow["ht_no"].ToString());
                                        if (bicodeHl == 0)
                                        {
                                            bicodeHl = CommonFunctions.ToDecimal(bicodeRow["MIDRATENVALUE"].ToString());
                                        }

                                        dataRow["US_BICODE_AMT"] = bicodeHl.ToString();
                                    }
                                }
                            }
                        }
                        else if (this.SelectedEntityName.Equals("ca_yfsj"))
                        {
                            // ca_yfsj runs the same ss_year defaulting and date checks as
                            // SYS_YWLX. It adds contract, country, total-amount and two currency
                            // lookups, and stores MIDRATECODE codes instead of rates.
                            if (dataRow.Keys.Contains("ss_year"))
                            {
                                detailCollectionBizLogic.CheckSsYear(checkResult, unitIndex, dataRow["ss_year"].ToString(), dataRow["ht_no"].ToString());

                                if (string.IsNullOrEmpty(dataRow["ss_year"].ToString()))
                                {
                                    dataRow["ss_year"] = dataRow["ht_no"].ToString().Substring(0, 4);
                                }
                            }

                            if (!this.DetailBizLogic.CheckYBRZXGMNSRRD(
                                CommonFunctions.ToDateTime(dataRow["CMCODE"].ToString()), this.TransDate))
                            {
                                checkHasFp.AppendLine(
                                    string.Format(
                                        "第{0}行操作日期无效，操作日期应等于{1}", 
                                        unitIndex, 
                                        this.GetFieldDefine()["CMCODE"][DataBase.CsfwRiqi],
                                        "操作日期无效"));
                            }

                            if (!detailCollectionBizLogic.ValidateCmCode(
                                this.TransCode, 
                                this.GetBeginCmCode(), 
                                dataRow, 
                                dataRow["CMCODE"].ToString(), 
                                out errMsg, 
                                "办理业务时间不正确"))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }

                            // CheckHtNo compares the row with the stored records in
                            // ImportDataTable. It is skipped in delete mode because that table was
                            // cleared above.
                            if (!this.IsDataImportDelete && !detailCollectionBizLogic.CheckHtNo(this.ImportDataTable, dataRow, out errMsg))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }

                            if (!detailCollectionBizLogic.CheckGbcode(dataRow["gbcode"].ToString(), out errMsg))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }

                            // CheckTotalamt can report several problems at once, and each is
                            // prefixed with the row number.
                            if (!detailCollectionBizLogic.CheckTotalamt(this.ImportDataTable, dataRow, out msgTotalamt))
                            {
                                foreach (var m in msgTotalamt)
                                {
                                    checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, m));
                                }
                            }

                            // The counter-currency lookup writes its MIDRATECODE into
                            // conuttertype, and the buy-currency lookup below writes into
                            // MIDRATECODE. A failed lookup leaves the target column unchanged.
                            if (!detailCollectionBizLogic.CheckBicode(this.BicodeData, dataRow["Conutterccy"].ToString(), out errMsg, out bicodeRow))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }
                            else
                            {
                                if (bicodeRow != null)
                                {
                                    dataRow["conuttertype"] = bicodeRow["MIDRATECODE"];
                                }
                            }

                            if (!detailCollectionBizLogic.CheckBicode(this.BicodeData, dataRow["buycurrency"].ToString(), out errMsg, out bicodeRow))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }
                            else
                            {
                                if (bicodeRow != null)
                                {
                                    dataRow["MIDRATECODE"] = bicodeRow["MIDRATECODE"];
                                }
                            }
                        }
                        else if (this.SelectedEntityName.Equals("NJ_401"))
                        {
                            if (dataRow.Keys.Contains("ss_year"))
                            {
                                detailCollectionBizLogic.CheckSsYear(checkResult, unitIndex, dataRow["ss_year"].ToString(), dataRow["ht_no"].ToString());

                                if (string.IsNullOrEmpty(dataRow["ss_year"].ToString()))
                                {
                                    dataRow["ss_year"] = dataRow["ht_no"].ToString().Substring(0, 4);
                                }
                            }

                            // The row must already have a grouped record in existMb with the same
                            // ht_no, or the preliminary amount check fails. A match also fills a
                            // blank or missing ywlx or gbcode from the first matching record.
                            var rowList =
                                existMb.AsEnumerable()
                                    .Where(m => m["ht_no"].ToString().Equals(dataRow["ht_no"].ToString()));
                            if (rowList.Count() == 0)
                            {
                                checkResult.AppendLine(string.Format("第{0}行金额初审校验失败,请先录入出口或含汇预算申报表！", unitIndex));
                            }
                            else
                            {
                                if (!dataRow.ContainsKey("ywlx") || string.IsNullOrEmpty(dataRow["ywlx"].ToString()))
                                {
                                    dataRow["ywlx"] = rowList.First()["YWLX"];
                                }

                                if (!dataRow.ContainsKey("gbcode") || string.IsNullOrEmpty(dataRow["gbcode"].ToString()))
                                {
                                    dataRow["gbcode"] = rowList.First()["gbcode"];
                                }
                            }

                            if (!detailCollectionBizLogic.CheckBicode(this.BicodeData, dataRow["buycurrency"].ToString(), out errMsg, out bicodeRow))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }
                            else
                            {
                                if (bicodeRow != null)
                                {
                                    dataRow["MIDRATECODE"] = bicodeRow["MIDRATECODE"];
                                }
                            }
                        }
                        else if (this.SelectedEntityName.Equals("DWJ_201"))
                        {
                            detailCollectionBizLogic.CheckSbym(checkResult, unitIndex, dataRow["sb_ym"].ToString(), "分割行申报月份");
                            // The row's HT_NO_OLD must appear as PE_HTH in yslbType. The first
                            // match's PE_SBYM is copied into old_sb_ym, and no match adds an
                            // error.
                            var zhList =
                                yslbType.AsEnumerable()
                                    .Where(m => m["PE_HTH"].Equals(dataRow["HT_NO_OLD"].ToString())).ToList();
                            if (zhList.Count > 0)
                            {
                                dataRow["old_sb_ym"] = zhList[0]["PE_SBYM"];
                            }
                            else
                            {
                                checkResult.AppendLine(
                                    string.Format(
                                        "第{0}行拆分前合同号在预算来源表NSHT->PE_HTH里不存在请确定合同号存在再进行此操作!", unitIndex));
                            }
                        }
                        else if (this.SelectedEntityName.Equals("h_da_hkysht_cur"))
                        {
                            // When a stored record exists for this ht_no, each of six fields
                            // follows one rule: a non-blank imported value must equal the stored
                            // value, and a blank one is filled from the stored record. The
                            // imported row therefore always ends up carrying the stored values.
                            var hkysRows =
                                sbymType.AsEnumerable()
                                    .Where(m => m["ht_no"].ToString().Equals(dataRow["ht_no"].ToString()));
                            if (hkysRows.Any())
                            {
                                var hkysRow = hkysRows.First();
                                // A CMCODE of "0" is treated like a blank value and replaced by
                                // the stored date. Any other value is compared with the stored
                                // date after both are converted.
                                if (!string.IsNullOrWhiteSpace(dataRow["CMCODE"].ToString()) && !dataRow["CMCODE"].Equals("0"))
                                {
                                    DateTime hkysCmcode = CommonFunctions.ToDateTime(hkysRow["CMCODE"].ToString());
                                    if (!hkysCmcode.Equals(CommonFunctions.ToDateTime(dataRow["CMCODE"].ToString())))
                                    {
                                        // The expected date is formatted by casting the stored
                                        // CMCODE directly to DateTime, so this path assumes that
                                        // column holds a DateTime value.
                                        checkResult.AppendLine(
                                            string.Format(
                                                "第{0}行操作日期无效，操作日期应等于{1}", unitIndex,
                                                ((DateTime)hkysRow["CMCODE"]).ToString("yyyy-MM-dd")));
                                    }
                                }
                                else
                                {
                                    dataRow["CMCODE"] = hkysRow["CMCODE"];
                                }

                                if (!string.IsNullOrWhiteSpace(dataRow["buycurrency"].ToString()))
                                {
                                    if (!hkysRow["buycurrency"].ToString().Equals(dataRow["buycurrency"].ToString()))
                                    {
                                        checkResult.AppendLine(
                                            string.Format(
                                                "第{0}行与出口保持一致，{2}应等于'{1}'", unitIndex,
                                                hkysRow["buycurrency"].ToString(),
                                                this.GetFieldDefine()["buycurrency"][DataBase.CsfwRiqi]));
                                    }
                                }
                                else
                                {
                                    dataRow["buycurrency"] = hkysRow["buycurrency"];
                                }

                                if (!string.IsNullOrWhiteSpace(dataRow["GBCODE"].ToString()))
                                {
                                    if (!hkysRow["GBCODE"].ToString().Equals(dataRow["GBCODE"].ToString()))
                                    {
                                        checkResult.AppendLine(
                                            string.Format(
                                                "第{0}行与出口保持一致，{2}应等于'{1}'", unitIndex,
                                                hkysRow["GBCODE"].ToString(),
                                                this.GetFieldDefine()["GBCODE"][DataBase.CsfwRiqi]));
                                    }
                                }
                                else
                                {
                                    dataRow["GBCODE"] = hkysRow["GBCODE"];
                                }

                                if (!string.IsNullOrWhiteSpace(dataRow["YWHTBZ"].ToString()))
                                {
                                    if (!hkysRow["YWHTBZ"].ToString().Equals(dataRow["YWHTBZ"].ToString()))
                                    {
                                        checkResult.AppendLine(
                                            string.Format(
                                                "第{0}行与出口保持一致，{2}应等于'{1}'", unitIndex,
                                                hkysRow["YWHTBZ"].ToString(),
                                                this.GetFieldDefine()["YWHTBZ"][DataBase.CsfwRiqi]));
                                    }
                                }
                                else
                                {
                                    dataRow["YWHTBZ"] = hkysRow["YWHTBZ"];
                                }

                                if (!string.IsNullOrWhiteSpace(dataRow["BSHTNO"].ToString()))
                                {
                                    if (!hkysRow["BSHTNO"].ToString().Equals(dataRow["BSHTNO"].ToString()))
                                    {
                                        checkResult.AppendLine(
                                            string.Format(
                                                "第{0}行与出口保持一致，{2}应等于'{1}'", unitIndex,
                                                hkysRow["BSHTNO"].ToString(),
                                                this.GetFieldDefine()["BSHTNO"][DataBase.CsfwRiqi]));
                                    }
                                }
                                else
                                {
                                    dataRow["BSHTNO"] = hkysRow["BSHTNO"];
                                }

                                if (!string.IsNullOrWhiteSpace(dataRow["SECTCODE"].ToString()))
                                {
                                    if (!hkysRow["SECTCODE"].ToString().Equals(dataRow["SECTCODE"].ToString()))
                                    {
                                        // A blank stored SECTCODE is shown as a placeholder word
                                        // in the message, so the expected value is never printed
                                        // as an empty pair of quotes.
                                        checkResult.AppendLine(
                                            string.Format(
                                                "第{0}行与出口保持一致，{2}应等于'{1}'", unitIndex,
                                                string.IsNullOrWhiteSpace(hkysRow["SECTCODE"].ToString()) ? "空" : hkysRow["SECTCODE"].ToString(),
                                                this.GetFieldDefine()["SECTCODE"][DataBase.CsfwRiqi]));
                                    }
                                }
                                else
                                {
                                    dataRow["SECTCODE"] = hkysRow["SECTCODE"];
                                }
                            }
                            else
                            {
                                // Without a stored record, each of the six fields is validated on
                                // its own through CheckInputData against the field definitions.
                                // errMsg is passed by ref and overwritten by each call.
                                if (!this.BatchModifyingInstance.CheckInputData(this.GetFieldDefine(), "CMCODE", dataRow["CMCODE"].ToString(), ref errMsg, true, this.TransCode))
                                {
                                    checkResult.AppendLine(string.Format("第{0}行操作日期无效，操作日期应等于{1}", unitIndex, this.GetFieldDefine()["CMCODE"][DataBase.CsfwRiqi], errMsg));
                                }

                                if (!this.BatchModifyingInstance.CheckInputData(this.GetFieldDefine(), "buycurrency", dataRow["buycurrency"].ToString(), ref errMsg, true, this.TransCode))
                                {
                                    checkResult.AppendLine(string.Format("第{0}行操作日期无效，操作日期应等于{1}", unitIndex, this.GetFieldDefine()["buycurrency"][DataBase.CsfwRiqi], errMsg));
                                }

                                if (!this.BatchModifyingInstance.CheckInputData(this.GetFieldDefine(), "GBCODE", dataRow["GBCODE"].ToString(), ref errMsg, true, this.TransCode))
                                {
                                    checkResult.AppendLine(string.Format("第{0}行操作日期无效，操作日期应等于{1}", unitIndex, this.GetFieldDefine()["GBCODE"][DataBase.CsfwRiqi], errMsg));
                                }

                                if (!this.BatchModifyingInstance.CheckInputData(this.GetFieldDefine(), "YWHTBZ", dataRow["YWHTBZ"].ToString(), ref errMsg, true, this.TransCode))
                                {
                                    checkResult.AppendLine(string.Format("第{0}行操作日期无效，操作日期应等于{1}", unitIndex, this.GetFieldDefine()["YWHTBZ"][DataBase.CsfwRiqi], errMsg));
                                }

                                if (!this.BatchModifyingInstance.CheckInputData(this.GetFieldDefine(), "BSHTNO", dataRow["BSHTNO"].ToString(), ref errMsg, true, this.TransCode))
                                {
                                    checkResult.AppendLine(string.Format("第{0}行操作日期无效，操作日期应等于{1}", unitIndex, this.GetFieldDefine()["BSHTNO"][DataBase.CsfwRiqi], errMsg));
                                }

                                if (!this.BatchModifyingInstance.CheckInputData(this.GetFieldDefine(), "SECTCODE", dataRow["SECTCODE"].ToString(), ref errMsg, true, this.TransCode))
                                {
                                    checkResult.AppendLine(string.Format("第{0}行操作日期无效，操作日期应等于{1}", unitIndex, this.GetFieldDefine()["SECTCODE"][DataBase.CsfwRiqi], errMsg));
                                }

                                // Rows sharing an HT_NO must agree with the first such row. For
                                // example, if the second row for a contract has a different GBCODE
                                // from the first, it gets a consistency message naming the first
                                // row's value.
                                if (checkStart.Keys.Contains(dataRow["HT_NO"].ToString()))
                                {
                                    var check = checkStart[dataRow["HT_NO"].ToString()];
                                    DateTime checkCmcode = CommonFunctions.ToDateTime(check["CMCODE"].ToString());
                                    if (!checkCmcode.Equals(CommonFunctions.ToDateTime(dataRow["CMCODE"].ToString())))
                                    {
                                        checkResult.AppendLine(
                                            string.Format(
                                                "第{0}行操作日期无效，操作日期应等于{1}", unitIndex,
                                                checkCmcode.ToString("yyyy-MM-dd")));
                                    }

                                    if (!check["buycurrency"].ToString().Equals(dataRow["buycurrency"].ToString()))
                                    {
                                        checkResult.AppendLine(
                                            string.Format(
                                                "第{0}行与出口保持一致，{2}应等于'{1}'", unitIndex,
                                                check["buycurrency"].ToString(),
                                                this.GetFieldDefine()["buycurrency"][DataBase.CsfwRiqi]));
                                    }

                                    if (!check["GBCODE"].ToString().Equals(dataRow["GBCODE"].ToString()))
                                    {
                                        checkResult.AppendLine(
                                            string.Format(
                                                "第{0}行与出口保持一致，{2}应等于'{1}'", unitIndex,
                                                check["GBCODE"].ToString(),
                                                this.GetFieldDefine()["GBCODE"][DataBase.CsfwRiqi]));
                                    }

                                    if (!check["YWHTBZ"].ToString().Equals(dataRow["YWHTBZ"].ToString()))
                                    {
                                        checkResult.AppendLine(
                                            string.Format(
                                                "第{0}行与出口保持一致，{2}应等于'{1}'", unitIndex,
                                                check["YWHTBZ"].ToString(),
                                                this.GetFieldDefine()["YWHTBZ"][DataBase.CsfwRiqi]));
                                    }

                                    if (!check["BSHTNO"].ToString().Equals(dataRow["BSHTNO"].ToString()))
                                    {
                                        checkResult.AppendLine(
                                            string.Format(
                                                "第{0}行与出口保持一致，{2}应等于'{1}'", unitIndex,
                                                check["BSHTNO"].ToString(),
                                                this.GetFieldDefine()["BSHTNO"][DataBase.CsfwRiqi]));
                                    }

                                    if (!check["SECTCODE"].ToString().Equals(dataRow["SECTCODE"].ToString()))
                                    {
                                        checkResult.AppendLine(
                                            string.Format(
                                                "第{0}行与出口保持一致，{2}应等于'{1}'", unitIndex,
                                                string.IsNullOrWhiteSpace(check["SECTCODE"].ToString()) ? "空" : check["SECTCODE"].ToString(),
                                                this.GetFieldDefine()["SECTCODE"][DataBase.CsfwRiqi]));
                                    }
                                }
                                else
                                {
                                    // The first row seen for an HT_NO becomes the reference. Later
                                    // rows are compared with it but never replace it, so order in
                                    // mergedDic decides which values count.
                                    checkStart.Add(dataRow["HT_NO"].ToString(), dataRow);
                                }
                            }

                            // After the field checks, the buy currency is validated and
                            // US_BICODE_AMT is derived with the same rate preference used for
                            // SYS_YWLX.
                            if (!detailCollectionBizLogic.CheckBicode(this.BicodeData, dataRow["buycurrency"].ToString(), out errMsg, out bicodeRow))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }
                            else
                            {
                                if (bicodeRow != null)
                                {
                                    if (!dataRow.Keys.Contains("US_BICODE_AMT")
                                        || CommonFunctions.ToDecimal(dataRow["US_BICODE_AMT"].ToString()) == 0)
                                    {
                                        decimal bicodeHl = detailCollectionBizLogic.GetBicodeHl(
                                            this.CurrencyTable,
                                            dataRow["buycurrency"].ToString(),
                                            dataRow["ht_no"].ToString());
                                        if (bicodeHl == 0)
                                        {
                                            bicodeHl = CommonFunctions.ToDecimal(bicodeRow["MIDRATENVALUE"].ToString());
                                        }

                                        dataRow["US_BICODE_AMT"] = bicodeHl.ToString();
                                    }
                                }
                            }
                        }
                        else if (this.SelectedEntityName.Equals("SYS_BICODE_RATE"))
                        {
                            // SYS_BICODE_RATE runs only the buy-currency validation and rate fill,
                            // with none of the date or contract checks.
                            if (!detailCollectionBizLogic.CheckBicode(
                                this.BicodeData, dataRow["buycurrency"].ToString(), out errMsg, out bicodeRow))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }
                            else
                            {
                                if (bicodeRow != null)
                                {
                                    if (!dataRow.Keys.Contains("US_BICODE_AMT")
                                        || CommonFunctions.ToDecimal(dataRow["US_BICODE_AMT"].ToString()) == 0)
                                    {
                                        decimal bicodeHl = detailCollectionBizLogic.GetBicodeHl(
                                            this.CurrencyTable,
                                            dataRow["buycurrency"].ToString(),
                                            dataRow["ht_no"].ToString());
                                        if (bicodeHl == 0)
                                        {
                                            bicodeHl = CommonFunctions.ToDecimal(bicodeRow["MIDRATENVALUE"].ToString());
                                        }

                                        dataRow["US_BICODE_AMT"] = bicodeHl.ToString();
                                    }
                                }
                            }
                        }
                        else if (this.SelectedEntityName.Equals("h_da_hkysht_point"))
                        {
                            // h_da_hkysht_point combines the ss_year, date, number, contract,
                            // country and total-amount checks of ca_yfsj with CheckNo. It also
                            // derives exchange rates for both currencies.
                            if (dataRow.Keys.Contains("ss_year"))
                            {
                                detailCollectionBizLogic.CheckSsYear(checkResult, unitIndex, dataRow["ss_year"].ToString(), dataRow["ht_no"].ToString());

                                if (string.IsNullOrEmpty(dataRow["ss_year"].ToString()))
                                {
                                    dataRow["ss_year"] = dataRow["ht_no"].ToString().Substring(0, 4);
                                }
                            }

                            if (!this.DetailBizLogic.CheckYBRZXGMNSRRD(
                                CommonFunctions.ToDateTime(dataRow["CMCODE"].ToString()), this.TransDate))
                            {
                                checkHasFp.AppendLine(
                                    string.Format(
                                        "第{0}行操作日期无效，操作日期应等于{1}",
                                        unitIndex,
                                        this.GetFieldDefine()["CMCODE"][DataBase.CsfwRiqi],
                                        "操作日期无效"));
                            }

                            if (!detailCollectionBizLogic.ValidateCmCode(
                                this.TransCode, 
                                this.GetBeginCmCode(), 
                                dataRow, 
                                dataRow["CMCODE"].ToString(), 
                                out errMsg, 
                                "办理业务时间不正确"))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }

                            if (!detailCollectionBizLogic.CheckNo(dataRow, out errMsg))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }

                            if (!this.IsDataImportDelete && !detailCollectionBizLogic.CheckHtNo(this.ImportDataTable, dataRow, out errMsg))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }

                            if (!detailCollectionBizLogic.CheckGbcode(dataRow["gbcode"].ToString(), out errMsg))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }

                            if (!detailCollectionBizLogic.CheckTotalamt(this.ImportDataTable, dataRow, out msgTotalamt))
                            {
                                foreach (var m in msgTotalamt)
                                {
                                    checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, m));
                                }
                            }

                            if (!detailCollectionBizLogic.CheckBicode(this.BicodeData, dataRow["Conutterccy"].ToString(), out errMsg, out bicodeRow))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }
                            else
                            {
                                if (bicodeRow != null)
                                {
                                    // The counter currency fills US_BUY_BICODE_AMT with the same
                                    // rule as US_BICODE_AMT: keep a non-zero value, otherwise use
                                    // the contract rate, and fall back to MIDRATENVALUE when that
                                    // rate is 0.
                                    if (!dataRow.Keys.Contains("US_BUY_BICODE_AMT")
                                      || CommonFunctions.ToDecimal(dataRow["US_BUY_BICODE_AMT"].ToString()) == 0)
                                    {
                                        decimal bicodeHl = detailCollectionBizLogic.GetBicodeHl(
                                            this.CurrencyTable,
                                            dataRow["Conutterccy"].ToString(),
                                            dataRow["ht_no"].ToString());
                                        if (bicodeHl == 0)
                                        {
                                            bicodeHl = CommonFunctions.ToDecimal(bicodeRow["MIDRATENVALUE"].ToString());
                                        }

                                        dataRow["US_BUY_BICODE_AMT"] = bicodeHl.ToString();
                                    }
                                }
                            }

                            if (!detailCollectionBizLogic.CheckBicode(this.BicodeData, dataRow["buycurrency"].ToString(), out errMsg, out bicodeRow))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }
                            else
                            {
                                if (bicodeRow != null)
                                {
                                    if (!dataRow.Keys.Contains("US_BICODE_AMT")
                                     || CommonFunctions.ToDecimal(dataRow["US_BICODE_AMT"].ToString()) == 0)
                                    {
                                        decimal bicodeHl = detailCollectionBizLogic.GetBicodeHl(
                                            this.CurrencyTable,
                                            dataRow["buycurrency"].ToString(),
                                            dataRow["ht_no"].ToString());
                                        if (bicodeHl == 0)
                                        {
                                            bicodeHl = CommonFunctions.ToDecimal(bicodeRow["MIDRATENVALUE"].ToString());
                                        }

                                        dataRow["US_BICODE_AMT"] = bicodeHl.ToString();
                                    }
                                }
                            }

                            // htzzt is validated against BussinessTypeEnum, and on success its
                            // DA_CODEVALUE is stored on the row.
                            if (!detailCollectionBizLogic.CheckYwlx(this.BussinessTypeEnum, dataRow["htzzt"].ToString(), out errMsg, out ywlxRow))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }
                            else
                            {
                                dataRow["DA_CODEVALUE"] = ywlxRow["DA_CODEVALUE"];
                            }
                        }
                        else if (this.SelectedEntityName.Equals("ca_yfsj_mx"))
                        {
                            if (dataRow.Keys.Contains("ss_year"))
                            {
                                detailCollectionBizLogic.CheckSsYear(checkResult, unitIndex, dataRow["ss_year"].ToString(), dataRow["ht_no"].ToString());

                                if (string.IsNullOrEmpty(dataRow["ss_year"].ToString()))
                                {
                                    dataRow["ss_year"] = dataRow["ht_no"].ToString().Substring(0, 4);
                                }
                            }

                            // Same lookup as NJ_401 but against existLsck. It must run before
                            // CheckGbcode below, because a blank gbcode is first filled from the
                            // grouped record and only then validated.
                            var rowList =
                                existLsck.AsEnumerable()
                                    .Where(m => m["ht_no"].ToString().Equals(dataRow["ht_no"].ToString()));
                            if (rowList.Count() == 0)
                            {
                                checkResult.AppendLine(string.Format("第{0}行金额初审校验失败,请先录入出口或含汇预算申报表！", unitIndex));
                            }
                            else
                            {
                                if (!dataRow.ContainsKey("ywlx") || string.IsNullOrEmpty(dataRow["ywlx"].ToString()))
                                {
                                    dataRow["ywlx"] = rowList.First()["YWLX"];
                                }

                                if (!dataRow.ContainsKey("gbcode") || string.IsNullOrEmpty(dataRow["gbcode"].ToString()))
                                {
                                    dataRow["gbcode"] = rowList.First()["gbcode"];
                                }
                            }

                            if (!detailCollectionBizLogic.CheckBicode(this.BicodeData, dataRow["buycurrency"].ToString(), out errMsg, out bicodeRow))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }
                            else
                            {
                                if (bicodeRow != null)
                                {
                                    if (!dataRow.Keys.Contains("US_BICODE_AMT")
                                     || CommonFunctions.ToDecimal(dataRow["US_BICODE_AMT"].ToString()) == 0)
                                    {
                                        decimal bicodeHl = detailCollectionBizLogic.GetBicodeHl(
                                            this.CurrencyTable,
                                            dataRow["buycurrency"].ToString(),
                                            dataRow["ht_no"].ToString());
                                        if (bicodeHl == 0)
                                        {
                                            bicodeHl = CommonFunctions.ToDecimal(bicodeRow["MIDRATENVALUE"].ToString());
                                        }

                                        dataRow["US_BICODE_AMT"] = bicodeHl.ToString();
                                    }
                                }
                            }

                            if (!detailCollectionBizLogic.CheckGbcode(dataRow["gbcode"].ToString(), out errMsg))
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                            }
                        }
                    }
                    else if (this.SelectedEntityName.Equals("PE_YFSJ"))
                    {
                        // sb_month is left-padded to two characters, so "3" becomes "03" and "12"
                        // stays unchanged.
                        if (dataRow.Keys.Contains("sb_month"))
                        {
                            dataRow["sb_month"] = dataRow["sb_month"].ToString().PadLeft(2, '0');
                        }

                        // Only a six-character ht_no is turned into a date. The first four
                        // characters become the year and the next two the month, with day 01, so
                        // YYYYMM becomes YYYY-MM-01, which ValidateCmCode then checks.
                        if (dataRow["ht_no"].ToString().Length == 6
                            && !detailCollectionBizLogic.ValidateCmCode(
                                this.TransCode,
                                this.GetBeginCmCode(),
                                dataRow,
                                string.Format("{0}-{1}-01", dataRow["ht_no"].ToString().Substring(0, 4), dataRow["ht_no"].ToString().Substring(4, 2)),
                                out errMsg,
                                "办理业务时间不正确"))
                        {
                            checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                        }

                        // CheckHtNoLsck checks the row against both the stored records and the
                        // yshktb table loaded for PE_YFSJ.
                        if (!detailCollectionBizLogic.CheckHtNoLsck(this.ImportDataTable, yshktb, dataRow, out errMsg))
                        {
                            checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                        }

                        if (!detailCollectionBizLogic.CheckYwlx(this.BussinessTypeEnum, dataRow["htzzt"].ToString(), out errMsg, out ywlxRow))
                        {
                            checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                        }
                        else
                        {
                            dataRow["DA_CODEVALUE"] = ywlxRow["DA_CODEVALUE"];
                        }

                        if (!detailCollectionBizLogic.CheckTotalamtLsck(dataRow, out msgTotalamt))
                        {
                            foreach (var m in msgTotalamt)
                            {
                                checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, m));
                            }
                        }

                        // FPAMT and HKAMT may be zero but not negative.
                        if (CommonFunctions.ToDecimal(dataRow["FPAMT"].ToString()) < 0)
                        {
                            checkResult.AppendLine(string.Format("第{0}行美元金额不能小于0!", unitIndex, errMsg));
                        }

                        if (CommonFunctions.ToDecimal(dataRow["HKAMT"].ToString()) < 0)
                        {
                            checkResult.AppendLine(string.Format("第{0}行原币种金额不能小于0!", unitIndex));
                        }

                        if (!detailCollectionBizLogic.CheckGbcode(dataRow["gbcode"].ToString(), out errMsg))
                        {
                            checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                        }
                    }
                    else if (this.SelectedEntityName.Equals("ca_lsck"))
                    {
                        // yshktb here is the table loaded for ca_lsck. Rows are matched with
                        // object Equals on HT_NO, so the stored and imported values must have the
                        // same type as well as the same content.
                        var yfsjmxList =
                            yshktb.AsEnumerable()
                                .Where(m => m["HT_NO"].Equals(dataRow["HT_NO"])).ToList();
                        if (yfsjmxList.Count() == 0)
                        {
                            checkResult.AppendLine(string.Format("第{0}行预算基础信息表中不可找到，请先录入相关信息！", unitIndex));
                        }

                        if (dataRow.Keys.Contains("sb_month"))
                        {
                            dataRow["sb_month"] = dataRow["sb_month"].ToString().PadLeft(2, '0');
                        }

                        if (dataRow["ht_no"].ToString().Length == 6
                            && !detailCollectionBizLogic.ValidateCmCode(
                                this.TransCode,
                                this.GetBeginCmCode(),
                                dataRow,
                                string.Format("{0}-{1}-01", dataRow["ht_no"].ToString().Substring(0, 4), dataRow["ht_no"].ToString().Substring(4, 2)),
                                out errMsg,
                                "办理业务时间不正确"))
                        {
                            checkResult.AppendLine(string.Format("第{0}行{1}", unitIndex, errMsg));
                        }

                        // UnionFpInfo receives the N_CA_FPXX table loaded earlier together with
                        // the row dictionary.
                        detailCollectionBizLogic.UnionFpInfo(existHt, dataRow);
                        // A present ht_no of any length other than 22 requires an SBYM of at least
                        // 15 characters. A missing SBYM key fails the same way as a short one.
                        if (dataRow.ContainsKey("ht_no") && dataRow["ht_no"].ToString().Length != 22)
                        {
                            if (!dataRow.ContainsKey("SBYM") || (dataRow["SBYM"].ToString().Length < 15))
                            {
                                checkResult.AppendLine(string.Format("第{0}行分割时申报年月必须输入且不少于15位", unitIndex));
                            }
                        }

                        // DWJESP converting to exactly 0 is rejected. Negative values pass this
                        // check.
                        if (CommonFunctions.ToDecimal(dataRow["DWJESP"].ToString()) == 0)
                        {
                            checkResult.AppendLine(string.Format("第{0}行单位金额不能为0", unitIndex));
                        }
                    }

                    // CheckExists runs only while checkResult is still empty. Once any message has
                    // been added, whether by a batch check or an earlier row, this lookup is
                    // skipped for this and all remaining rows.
                    if (checkResult.Length == 0)
                    {
                        if (!this.CheckExists(this.TransCode, dataRow))
                        {
                            checkResult.AppendLine(string.Format("第{0}行系统中没有找到对应的业务资料！", unitIndex));
                        }
                    }

                    unitIndex++;
                }

                // These aggregate checks see the whole batch at once and compare it with sbFpsj.
                // Their messages carry no row prefix.
                if (this.SelectedEntityName.Equals("h_da_hkysht_point") || this.SelectedEntityName.Equals("ca_yfsj"))
                {
                    if (!detailCollectionBizLogic.CheckSkrmbamt(sbFpsj, mergedDic, out msgTotalamt))
                    {
                        foreach (var m in msgTotalamt)
                        {
                            checkResult.AppendLine(m);
                        }
                    }

                    if (!detailCollectionBizLogic.CheckAndUnionyYfsjSbRmbAmt(sbFpsj, mergedDic, out msgTotalamt))
                    {
                        foreach (var m in msgTotalamt)
                        {
                            checkResult.AppendLine(m);
                        }
                    }
                }

                // Any hard error ends validation here, and soft warnings in checkHasFp are then
                // neither shown nor added.
                if (checkResult.Length > 0)
                {
                    return false;
                }

                if (checkHasFp.Length > 0)
                {
                    bool? modifyResult = false;
                    // Dispatcher.Invoke runs the modify form on the UI thread and waits for it.
                    // The user's choice is copied into a local so this thread can read it
                    // afterwards.
                    Application.Current.Dispatcher.Invoke(
                        new Action(
                            () =>
                                {
                                    this.showModifyForm();
                                    modifyResult = this.ModifyResult;
                                }),
                        new object[0]);

                    // Only an explicit true accepts the warnings. A result of false or null
                    // appends the collected warnings to checkResult and fails the validation.
                    if (modifyResult != true)
                    {
                        checkResult.Append(checkHasFp);
                        return false;
                    }
                }

                return true;

                #endregion
            }
            catch (Exception ex)
            {
                // Any exception is logged and replaced by one generic message. Messages already
                // appended stay in checkResult, so the caller sees both the partial results and
                // the failure note.
                CommonFunctions.WriteExceptionLog(ex, "BackgronundWorkFun");
                checkResult.AppendLine("数据校验过程中出现异常,请查看日志!");
                return false;
            }
        }

        #endregion
    }
}
