/*
 * Runs the ledger check behind the fifth status ball (BallEntity5). It first resets temporary and
 * output tables for the current DateOfIssue and Batch. When ledger rows exist, it joins ledger,
 * customs declaration and invoice records into MatchingTemp rows, gives them serial numbers
 * (ldlp_no), adjusts codes, units and amounts, groups them into export and purchase detail
 * entities, inserts those, and marks the matched declarations and invoices. Both branches then
 * count TSSB/TSJH rows and add red or green result lines, followed by a count cross-check and an
 * optional KZ repeat check. Result lines gather in a local collection that the finally block shows
 * only if the run was not cancelled; a red result there also cancels the shared CheckDataBase
 * token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Transactions;
using System.Runtime.CompilerServices;
using Entities;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP_Common;
using DradaZo;
using DetailEntities.WM;
using Entities.MatchingDocuments;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Threading;
using Entities.CustomsDeclaration;
using System.Xml.Linq;
using System.Windows.Input;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using ElraDor.Model;
using System.Web;
using Newtonsoft.Json;
using System.Windows.Controls;
using DDIT.OnlineDeclare;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// Hidden-string lookup by number, through the provider that returns string.Empty.
        /// </summary>
        private static string GetResourceText(int id)
        {
            // Every caller in this file passes a fixed number, and the returned text is used as a
            // format template, a comparison value, a dictionary key, an id seed or a user message,
            // depending on the call site.
            return StringResources.HiddenStrings.Get(id);
        }

        #region 账册核对

        /// <summary>
        /// 账册核对
        /// </summary>
        /// <param name="CancellationTokenNew">取消标记</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void LedgerMatch(CancellationTokenSource CancellationTokenNew)
        {
            // Result lines gather here and reach the UI only in the finally block, and only when
            // the run was not cancelled, so lines added before a cancellation return are never
            // shown.
            ObservableCollection<BallInformationDataBase> ModelEntity = new ObservableCollection<BallInformationDataBase>();

            // All working lists are declared outside the try so that the finally block can clear
            // whichever were loaded, no matter which return or exception ended the run; lists
            // never loaded stay null and are skipped there.
            IList<Ledger> LedgerLst = null;
            IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> RecordInfoLst = null;
            IList<Entities.MatchingDocuments.Invoice> InvoiceLst = null;
            IList<DetailEntities.WM.cmdy_info> cmdy_info = null;
            IList<Entities.JbsCmcode> CmcodesLst = null;
            List<MatchingTemp> TempList = null;
            IList<DetailEntities.WM.ExportDetailDeclarationEntity> ExportDetails = null;
            IList<DetailEntities.WM.PurchaseDetailDeclarationEntity> PurchaseDetails = null;
            IList<DetailEntities.WM.ExportDetailDeclarationEntity> tssb = null;
            IList<DetailEntities.WM.PurchaseDetailDeclarationEntity> tsjh = null;

            try
            {
                //定义页面状态
                ChangeBallActionAndColor(BallEntity5, ActionEnum.Go, Model.BallColorEnum.Green);
                Thread.Sleep(1000);

                // Green is the starting result; later failures overwrite _ballColorEnum with Red
                // or Orange, and the finally block uses whatever value is left to set the ball's
                // finish state.
                _ballColorEnum = SetBallColor(BallEntity5, Model.BallColorEnum.Green);
                if (CancellationTokenNew.IsCancellationRequested)
                    return;

                // These three table operations run in this order before any counting: delete keyed
                // by date and batch, insert keyed by date only, then a second delete keyed by date
                // and batch, so output from an earlier run of the same date and batch does not add
                // to the counts below.
                DeletetTssbTsjhTmp(IntegrationPlatformBizLogic, DateOfIssue, Batch);
                InsertTssbTsjhTmp(IntegrationPlatformBizLogic, DateOfIssue);
                DeletetTssbTsjh(IntegrationPlatformBizLogic, DateOfIssue, Batch);

                if (CancellationTokenNew.IsCancellationRequested)
                    return;

                // LdlpCount chooses the path: above zero runs the full matching branch; zero or
                // less skips matching and only runs the rule check and the counts in the else
                // branch.
                int LdlpCount = GetLdlpCount(IntegrationPlatformBizLogic);
                if (CancellationTokenNew.IsCancellationRequested)
                    return;

                //语言包默认值
                string CatchErrorMsg = (string)GetOptionXmlContent(new OptionXmlCommon(), @"Resources/OPTION[@id='CatchErrorMsg']");
                // A missing or empty option falls back to a built-in message; the same text is
                // passed to GetMaxLdlpNo and CheckDeclarationRules and is formatted into the
                // serial prefix in numbering mode 4.
                CatchErrorMsg = (string)(string.IsNullOrEmpty(CatchErrorMsg) ? @"出现意外错误" : CatchErrorMsg);

                // Index 0 picks the numbering mode (DeclarationSystem), and indexes 1 and 2 fill
                // CustomNoAgent and IsLdlpNoOfCustom; in mode 6 both shift one slot right. The
                // array needs at least 3 entries, or 4 in mode 6, otherwise the index error goes
                // to the outer catch. When the property is null, the mode becomes 0 and the other
                // two fields keep their earlier values.
                string[] SysOption = (string[])Application.Current.Properties["SysOption"];
                if (SysOption == null)
                {
                    DeclarationSystem = 0;
                }
                else
                {
                    DeclarationSystem = Convert.ToInt32(SysOption[0]);
                    CustomNoAgent = SysOption[1];
                    IsLdlpNoOfCustom = SysOption[2];

                    // Mode 6 has no case in the numbering switch below, so it falls to the default
                    // case with an empty prefix.
                    if (DeclarationSystem == 6)
                    {
                        CustomNoAgent = SysOption[2];
                        IsLdlpNoOfCustom = SysOption[3];
                    }
                }

                if (LdlpCount > 0)
                {
                    // Every source is loaded into memory in full; the join that follows is LINQ to
                    // Objects, not a database join.
                    LedgerLst = IntegrationPlatformBizLogic.QueryLedgerMatching<Ledger>();
                    RecordInfoLst = IntegrationPlatformBizLogic.GetCustomsDeclaration();
                    InvoiceLst = IntegrationPlatformBizLogic.GetInvoice();
                    cmdy_info = IntegrationPlatformBizLogic.GetAdjustmentCommodityCode();
                    CmcodesLst = IntegrationPlatformBizLogic.QueryJbsCmcode<JbsCmcode>();
                    // IsAdjustBatch later decides whether sbcmcode and sbcmname are copied onto
                    // export entities, and it is also passed to the export insert.
                    IsAdjustBatch = IsAdjustBatchGroupTable(IntegrationPlatformBizLogic);
                    TempList = new List<MatchingTemp>();

                    if (CancellationTokenNew.IsCancellationRequested)
                        return;

                    // Left outer join from ledger to declaration (YbylId = YBYL_ID), then from the
                    // declaration's InvoiceNo to invoice fp_no; the conditional avoids
                    // dereferencing a missing declaration. Multiple matches multiply rows: one
                    // ledger row with 2 declarations, each matching 3 invoices, yields 6 results.
                    var LedgerData = from a in LedgerLst
                                     join b in RecordInfoLst on a.YbylId equals b.YBYL_ID into pdata
                                     from c in pdata.DefaultIfEmpty()
                                     join d in InvoiceLst on (c == null ? null : c.InvoiceNo) equals d.fp_no into idata
                                     from f in idata.DefaultIfEmpty()
                                     select new { Ledger = a, Declaration = c, Invoice = f };

                    foreach (var data in LedgerData)
                    {
                        // Rows missing either the declaration or the invoice are skipped, so only
                        // complete ledger–declaration–invoice triples become MatchingTemp rows.
                        if (data.Declaration == null)
                            continue;
                        if (data.Invoice == null)
                            continue;

                        // CodeTS fills cmcode, hgcmcode and sbcmcode; only sbcmcode may be
                        // replaced later from cmdy_info. The invoice quantity fills both qnt and
                        // sl, and later steps treat qnt differing from sl as a changed quantity. A
                        // RecordDate that Convert.ToDateTime cannot parse throws to the outer
                        // catch.
                        MatchingTemp temp = new MatchingTemp();
                        temp.ywlx = data.Ledger.BusinessType;
                        temp.ywlxcode = data.Ledger.BusinessTypeCode;
                        temp.cmcode = data.Declaration.CodeTS;
                        temp.hgcmcode = data.Declaration.CodeTS;
                        temp.cmname = data.Declaration.GName;
                        temp.hgcmname = data.Declaration.GModel;
                        temp.cj_type = data.Ledger.TransMode;
                        temp.yb_bz = data.Declaration.TradeCurr;
                        temp.cmunit = data.Declaration.GUnit;
                        temp.bgd_no = data.Declaration.EntryId;
                        temp.fpcode_ID = string.Concat(data.Invoice.fp_dm, data.Invoice.fp_no);
                        temp.dpcode = data.Ledger.DeptCode;
                        temp.hgdjc_no = data.Declaration.ContrNo;
                        temp.lj_date = Convert.ToDateTime(data.Ledger.RecordDate);
                        temp.sb_ym = DateOfIssue;
                        temp.sb_pc = Batch;
                        temp.inv_no = data.Declaration.InvoiceNo;
                        temp.fp_dm = data.Invoice.fp_dm;
                        temp.fp_no = data.Invoice.fp_no;
                        temp.kpdate = data.Invoice.kpdate;
                        temp.usd_hl = data.Declaration.UsdRate;
                        temp.price = data.Invoice.dj;
                        temp.amt = data.Invoice.je;
                        temp.qnt = data.Invoice.sl;
                        temp.sl = data.Invoice.sl;
                        temp.sbcmcode = data.Declaration.CodeTS;
                        temp.yb_amt = data.Declaration.DeclTotal;
                        temp.usd_amt = data.Declaration.UsdTotal;
                        TempList.Add(temp);
                    }

                    // With no complete triples, numbering, inserts and ledger updates are all
                    // skipped, and the code goes straight to counting the TSSB/TSJH tables.
                    if (TempList.Count > 0)
                    {
                        // InvtQty is the current serial string; the switch reads its trailing
                        // digits at fixed positions, so cases 0 to 4 need it to be at least 10
                        // characters long, and case 5 needs it to be entirely numeric.
                        string InvtQty = (string)GetMaxLdlpNo(EnterpriseInfo, DateOfIssue, Batch, IsLdlpNoOfYear, IsLdlpNoOfYearDp, CatchErrorMsg, "", IsLdlpNoOfCustom);

                        string NewSerialNumber = string.Empty;
                        int mNumber = 0;
                        int mBit = 0;
                        bool IsSaveSerialNoDefault = false;
                        // The option defaults to false when it is missing or not a valid boolean;
                        // false selects one of the two per-row schemes below, and true selects
                        // per-NewKey numbering followed by merging rows that share a YbylId.
                        string WNoResult = (string)GetOptionXmlContent(new OptionXmlCommon(), @"Resources/OPTION[@id='IsSaveSerialNoDefault']");
                        if (!string.IsNullOrEmpty(WNoResult))
                            bool.TryParse(WNoResult, out IsSaveSerialNoDefault);
                        // Each mode sets the prefix (NewSerialNumber), the last number used
                        // (mNumber) and the digit width (mBit). For example, in mode 1 with
                        // DateOfIssue "202405", Batch "1" and InvtQty "2405100012", the prefix is
                        // "24051", mNumber is 12 and the width is 4.
                        switch (DeclarationSystem)
                        {
                            case 0: //自动追加报关单流水号.
                                NewSerialNumber = DateOfIssue;
                                mNumber = Convert.ToInt32(InvtQty.Substring(6, 4)); //截取报关单的流水号
                                mBit = 4;
                                break;
                            case 1: //按年份顺序重新排列流水号.
                                NewSerialNumber = DateOfIssue.Substring(2, 4) + Batch;
                                mNumber = Convert.ToInt32(InvtQty.Substring(6, 4)); //截取报关单的流水号
                                mBit = 4;
                                break;
                            case 2: //按年份顺序加企业自定义读取流水号.
                                // The prefix is a resource template filled with characters 2–5 of
                                // DateOfIssue, and the last five characters of InvtQty give the
                                // number.
                                NewSerialNumber = string.Format(GetResourceText(250384), DateOfIssue.Substring(2, 4));
                                mNumber = Convert.ToInt32(InvtQty.Substring(5, 5)); //截取报关单的流水号
                                mBit = 5;
                                break;
                            case 3: //自动生成年份+批次号+企业自定义流水号
                                // Batch needs at least two characters. For example, DateOfIssue
                                // "202405", Batch "B1" and CustomNoAgent "7" give "2405" + "1" +
                                // "07" = "2405107", with a three-digit number taken from
                                // characters 7–9 of InvtQty.
                                NewSerialNumber = string.Concat(DateOfIssue.Substring(2, 4), Batch.Substring(1, 1), CustomNoAgent.PadLeft(2, '0'));
                                mNumber = Convert.ToInt32(InvtQty.Substring(7, 3)); //截取报关单的流水号
                                mBit = 3;
                                break;
                            case 4: //年份+ 业务类型 + 按年份顺序读取流水号
                                NewSerialNumber = string.Format(GetResourceText(74432), CatchErrorMsg, DateOfIssue.Substring(2, 4));
                                mNumber = Convert.ToInt32(InvtQty.Substring(5, 5)); //截取报关单的流水号
                                mBit = 5;
                                break;
                            case 5: //按入库单的流水号续编
                                // The whole InvtQty is read as the number, with width 10, and the
                                // prefix comes from a template filled with an empty argument.
                                NewSerialNumber = string.Format(GetResourceText(131166), "");
                                mNumber = Convert.ToInt32(InvtQty);
                                mBit = 10;
                                break;
                            default:
                                // Unknown modes, including 6, leave mNumber and mBit at 0, so
                                // later numbers are not padded.
                                NewSerialNumber = "";
                                break;
                        }

                        if (!IsSaveSerialNoDefault)
                        {
                            Dictionary<string, List<string>> NewIvtrs = new Dictionary<string, List<string>>();
                            Dictionary<string, List<string>> YbylTypIds = new Dictionary<string, List<string>>();
                            // Each dictionary maps a grouping key to the cmcodes of its rows; only
                            // the key counts are used below, to tell whether any NewKey or YbylId
                            // repeats.
                            NewIvtrs = TempList.GroupBy(g => g.NewKey).ToDictionary(d => d.Key, d => d.Select(s => s.cmcode).ToList());
                            YbylTypIds = TempList.GroupBy(g => g.YbylId).ToDictionary(d => d.Key, d => d.Select(s => s.cmcode).ToList());
                            // When no NewKey and no YbylId repeats, every row gets its own serial
                            // number in list order.
                            if (TempList.Count() == NewIvtrs.Count() && TempList.Count() == YbylTypIds.Count())
                            {
                                // The used count is mNumber − 1 when positive. If that count plus
                                // the number of new keys exceeds 9999, numbering switches to a
                                // 6-digit width under a prefix of characters 2–5 of DateOfIssue.
                                // For example, mNumber 9990 and 20 keys gives 9989 + 20 = 10009,
                                // so the switch happens.
                                if ((mNumber > 0 ? mNumber - 1 : mNumber) + NewIvtrs.Count() > 9999)
                                {
                                    NewSerialNumber = DateOfIssue.Substring(2, 4);
                                    // The query asks for the highest existing serial under the new
                                    // prefix for this date; both values have their quotes doubled
                                    // because they are placed directly into SQL text.
                                    object TmpSNo = IntegrationPlatformBizLogic.QueryScalar(string.Format(ETRIMP_Common.CommonSqls.GetLdlp_NoMax, EscapeSql(NewSerialNumber), EscapeSql(DateOfIssue)));
                                    if (TmpSNo != null && !string.IsNullOrEmpty(TmpSNo.ToString()) && Convert.ToInt64(TmpSNo.ToString()) > 0)
                                    {
                                        // The prefix is removed from the stored serial before
                                        // parsing, and one is added. For example, "2405000123"
                                        // with prefix "2405" leaves "000123", so mNumber becomes
                                        // 124. If the query returns nothing, mNumber keeps its old
                                        // value while the width still changes to 6.
                                        mNumber = Convert.ToInt32(TmpSNo.ToString().Replace(NewSerialNumber, "")) + 1;
                                    }
                                    mBit = 6;
                                    InvtQty = string.Format(GetResourceText(74432), NewSerialNumber, mNumber.ToString().PadLeft(mBit, '0'));
                                }
                                // The first row takes InvtQty exactly as it stands (the
                                // GetMaxLdlpNo value, or the rebuilt one after an overflow
                                // switch). Each later row gets the template filled with the
                                // incremented number, e.g. 12 → "0013", "0014" with width 4.
                                foreach (MatchingTemp item in TempList)
                                {
                                    item.ldlp_no = InvtQty;
                                    mNumber++;
                                    InvtQty = string.Format(GetResourceText(74432), NewSerialNumber, mNumber.ToString().PadLeft(mBit, '0'));
                                }
                            }
                            else
                            {
                                // Same overflow rule as above, but here the switch needs both the
                                // NewKey total and the YbylId total to pass 9999; serial
                                // assignment itself is done by FillCnct from the prefix, starting
                                // number and width, without InvtQty.
                                int DeclgeneratedCnt = mNumber > 0 ? mNumber - 1 : mNumber;
                                if (DeclgeneratedCnt + NewIvtrs.Count() > 9999 && DeclgeneratedCnt + YbylTypIds.Count() > 9999)
                                {
                                    NewSerialNumber = DateOfIssue.Substring(2, 4);
                                    object TmpSNo = IntegrationPlatformBizLogic.QueryScalar(string.Format(ETRIMP_Common.CommonSqls.GetLdlp_NoMax, EscapeSql(NewSerialNumber), EscapeSql(DateOfIssue)));
                                    if (TmpSNo != null && !string.IsNullOrEmpty(TmpSNo.ToString()) && Convert.ToInt64(TmpSNo.ToString()) > 0)
                                    {
                                        mNumber = Convert.ToInt32(TmpSNo.ToString().Replace(NewSerialNumber, "")) + 1;
                                    }
                                    mBit = 6;
                                }
                                FillCnct(TempList, NewSerialNumber, mNumber, mBit);
                            }
                        }
                        else
                        {
                            // GroupBy keeps the order in which keys first appear, so serial
                            // numbers follow the first row of each NewKey group.
                            var NewIvtrs = TempList.GroupBy(g => g.NewKey);
                            int NewKeyCount = NewIvtrs.Count();
                            // YbylCount counts YbylId values shared by more than one row. Those
                            // groups are merged onto one serial number below, so the overflow
                            // estimate subtracts them from the group count.
                            int YbylCount = TempList.GroupBy(g => g.YbylId).Where(w => w.Count() > 1).Count();

                            if ((mNumber > 0 ? mNumber - 1 : mNumber) + (NewKeyCount - YbylCount) > 9999)
                            {
                                NewSerialNumber = DateOfIssue.Substring(2, 4);
                                object TmpSNo = IntegrationPlatformBizLogic.QueryScalar(string.Format(ETRIMP_Common.CommonSqls.GetLdlp_NoMax, EscapeSql(NewSerialNumber), EscapeSql(DateOfIssue)));
                                if (TmpSNo != null && !string.IsNullOrEmpty(TmpSNo.ToString()) && Convert.ToInt64(TmpSNo.ToString()) > 0)
                                {
                                    mNumber = Convert.ToInt32(TmpSNo.ToString().Replace(NewSerialNumber, "")) + 1;
                                }
                                mBit = 6;
                                InvtQty = string.Format(GetResourceText(74432), NewSerialNumber, mNumber.ToString().PadLeft(mBit, '0'));
                            }

                            // All rows in a NewKey group share one ldlp_no, and the counter
                            // advances once per group, not once per row.
                            foreach (var NewKey in NewIvtrs)
                            {
                                foreach (MatchingTemp exp in NewKey)
                                {
                                    exp.ldlp_no = InvtQty;
                                }
                                mNumber++;
                                InvtQty = string.Format(GetResourceText(74432), NewSerialNumber, mNumber.ToString().PadLeft(mBit, '0'));
                            }
                            //YBYL_ID
                            var YbylTypIds = TempList.GroupBy(g => g.YbylId).Where(w => w.Count() > 1);
                            // Rows that share a YbylId are all moved to the smallest ldlp_no among
                            // them, using the default string comparer; zero-padded numbers of
                            // equal width under the same prefix sort in numeric order, so "…0013"
                            // wins over "…0015".
                            foreach (var NewKey in YbylTypIds)
                            {
                                string MinLdlpNo = NewKey.Min(m => m.ldlp_no);
                                foreach (MatchingTemp exp in NewKey)
                                {
                                    exp.ldlp_no = MinLdlpNo;
                                }
                            }
                        }

                        if (CancellationTokenNew.IsCancellationRequested)
                            return;

                        // TempList is not empty here, so Min cannot throw. Only commodity infos
                        // effective on or before the earliest record date qualify. The filter is
                        // lazy and is evaluated inside the join below.
                        DateTime MinDeclDate = TempList.Min(m => m.lj_date);
                        var CmcodeInfos = ETRIMP_Common.GlobalSystemParam.CollectionCmcodeInfo.Where(w => w.EffectiveDate <= MinDeclDate);

                        // Inner join on cmcode that keeps only cmdy_info rows whose z7 is "1"; a
                        // non-empty mapped code replaces sbcmcode, and if several entries match,
                        // the last one enumerated wins.
                        var customs_declaration1 = from a in TempList.AsEnumerable()
                                                   join b in cmdy_info.AsEnumerable() on a.cmcode equals b.cmcode
                                                   where b.z7 == Convert.ToString("1")
                                                   select new
                                                   {
                                                       Temp = a,
                                                       GoodsCodeValue = b.sbcmcode
                                                   };

                        foreach (var pData in customs_declaration1)
                        {
                            if (string.IsNullOrEmpty(pData.GoodsCodeValue))
                                continue;
                            pData.Temp.sbcmcode = pData.GoodsCodeValue;
                        }

                        if (CancellationTokenNew.IsCancellationRequested)
                            return;

                        // This catch only rethrows, so failures here still reach the outer catch,
                        // which logs and reports the generic error.
                        try
                        {
                            // Msg holds a resource prefix plus the cmcode of the row being
                            // processed, so the error log names the last row reached before the
                            // failure.
                            string Msg = string.Empty;
                            try
                            {
                                // The group join followed by "from c in g" works as an inner join
                                // on sbcmcode = Code: rows without a matching code info are left
                                // unchanged, and a code with several infos processes the same row
                                // once per info.
                                var customs_declaration = from a in TempList
                                                          join b in CmcodeInfos on a.sbcmcode equals b.Code into g
                                                          from c in g
                                                          select new { Temp = a, Code = c };
                                foreach (var Data in customs_declaration)
                                {
                                    Msg = GetResourceText(250396) + Data.Temp.cmcode;
                                    // A row changes only when its unit equals the code's Unit and
                                    // differs from the code's LegalUnit; it then takes the
                                    // legal-unit code, name and quantity.
                                    if (Data.Temp.cmunit != Data.Code.Unit)
                                        continue;
                                    if (Data.Temp.cmunit == Data.Code.LegalUnit)
                                        continue;

                                    Data.Temp.hgunit = Data.Code.LegalUnitCode;
                                    Data.Temp.hgunit_name = Data.Code.LegalUnitName;
                                    Data.Temp.tsunit = Data.Code.LegalUnitCode;
                                    Data.Temp.tsl = Data.Code.LegalQuantity;
                                    // A zero quantity is replaced by the code's DefaultQuantity.
                                    // Amounts are price × quantity / 100, rounded to 2 decimals
                                    // with halves away from zero; for example, price 12.5 and qnt
                                    // 3 give 0.375, which rounds to 0.38. ts_amt uses qnt and se
                                    // uses the invoice quantity sl.
                                    if (Data.Temp.qnt == 0)
                                        Data.Temp.qnt = Convert.ToDecimal(Data.Code.DefaultQuantity);
                                    if (Data.Temp.qnt != Data.Temp.sl)
                                        Data.Temp.tsl = Data.Temp.qnt;
                                    Data.Temp.ts_amt = Math.Round(Data.Temp.price * Data.Temp.qnt / 100, 2, MidpointRounding.AwayFromZero);
                                    Data.Temp.se = Math.Round(Data.Temp.price * Data.Temp.sl / 100, 2, MidpointRounding.AwayFromZero);
                                    if (Data.Temp.se == 0)
                                        Data.Temp.note = GetResourceText(187564);
                                }
                            }
                            catch (Exception Ex)
                            {
                                Log.WriteException(Ex, "账册核对错误：商品编码更新出错_");
                                Log.WriteException(new Exception(Msg + "｜常规检查商品信息账册检查错误"), "商品信息_错误");
                                _ballColorEnum = SetBallColor(BallEntity5, Model.BallColorEnum.Red);
                                ModelEntity.Clear();
                                ModelEntity.Add(CreateBallInformation(GetResourceText(250492), "", Model.BallColorEnum.Red, null));
                                return;
                            }

                            // GetUnitConversion runs lazily for every row inside the loop,
                            // including rows the previous step did not touch. Its first keyed
                            // value overwrites tsl, and its second is added to qnt before both
                            // amounts are recomputed.
                            var UnitConversions = from p in TempList
                                                  select new { Temp = p, Conversion = GetUnitConversion(p) };
                            foreach (var Data in UnitConversions)
                            {
                                Data.Temp.tsl = Convert.ToDecimal(Data.Conversion[GetResourceText(19402)]);
                                Data.Temp.qnt = Data.Temp.qnt + Convert.ToDecimal(Data.Conversion[GetResourceText(31510)]);
                                if (Data.Temp.qnt != Data.Temp.sl)
                                    Data.Temp.tsl = Data.Temp.qnt;
                                Data.Temp.ts_amt = Math.Round(Data.Temp.price * Data.Temp.qnt / 100, 2, MidpointRounding.AwayFromZero);
                                Data.Temp.se = Math.Round(Data.Temp.price * Data.Temp.sl / 100, 2, MidpointRounding.AwayFromZero);
                            }

                            if (CancellationTokenNew.IsCancellationRequested)
                                return;

                            // One export entity is built per (ldlp_no, cmcode) pair. Each field
                            // comes from the group's first row, so quantities and amounts of the
                            // other rows in the group are not carried over, unlike the purchase
                            // grouping below, which sums them.
                            ExportDetails = new List<DetailEntities.WM.ExportDetailDeclarationEntity>();
                            var ExportGroups = from p in TempList.AsEnumerable()
                                               group p by new { p.ldlp_no, p.cmcode } into g
                                               select new
                                               {
                                                   ywlx = g.Select(s => s.ywlx),
                                                   ywlxcode = g.Select(s => s.ywlxcode),
                                                   cj_type = g.Select(s => s.cj_type),
                                                   yb_bz = g.Select(s => s.yb_bz),
                                                   lj_date = g.Select(s => s.lj_date),
                                                   sb_ym = g.Select(s => s.sb_ym),
                                                   sb_pc = g.Select(s => s.sb_pc),
                                                   inv_no = g.Select(s => s.inv_no),
                                                   bgd_no = g.Select(s => s.bgd_no),
                                                   hgdjc_no = g.Select(s => s.hgdjc_no),
                                                   dpcode = g.Select(s => s.dpcode),
                                                   ldlp_no = g.Select(s => s.ldlp_no),
                                                   cmcode = g.Select(s => s.cmcode),
                                                   cmname = g.Select(s => s.cmname),
                                                   qnt = g.Select(s => s.qnt),
                                                   yb_amt = g.Select(s => s.yb_amt),
                                                   usd_amt = g.Select(s => s.usd_amt),
                                                   hgcmname = g.Select(s => s.hgcmname),
                                                   sbcmcode = g.Select(s => s.sbcmcode),
                                                   sbcmname = g.Select(s => s.sbcmname),
                                                   cmunit = g.Select(s => s.cmunit),
                                                   usd_hl = g.Select(s => s.usd_hl),
                                                   item_no = g.Select(s => s.item_no)
                                               };
                            // Ids chain: the first comes from GetNewId of a resource seed, and
                            // each later id comes from GetNewId of the previous one.
                            string ExportId = GetResourceText(17446);
                            foreach (var Data in ExportGroups)
                            {
                                ExportId = IntegrationPlatformBizLogic.GetNewId(ExportId);
                                DetailEntities.WM.ExportDetailDeclarationEntity Export = new DetailEntities.WM.ExportDetailDeclarationEntity();
                                // Creation time is the local clock formatted with a resource
                                // format string, taken separately for each entity.
                                Export.create_time = DateTime.Now.ToString(GetResourceText(19012));
                                Export.ldlp_no = Data.ldlp_no.FirstOrDefault();
                                Export.id = ExportId;
                                Export.dpcode = Data.dpcode.FirstOrDefault();
                                Export.sb_ym = Data.sb_ym.FirstOrDefault();
                                Export.item_no = Data.item_no.FirstOrDefault();
                                Export.sb_pc = Data.sb_pc.FirstOrDefault();
                                Export.inv_no = Data.inv_no.FirstOrDefault();
                                Export.lj_date = Data.lj_date.FirstOrDefault();
                                Export.bgd_no = Data.bgd_no.FirstOrDefault();
                                Export.usd_amt = Data.usd_amt.FirstOrDefault();
                                Export.usd_hl = Data.usd_hl.FirstOrDefault();
                                Export.cmcode = Data.cmcode.FirstOrDefault();
                                Export.cmname = Data.cmname.FirstOrDefault();
                                Export.hgcmname = Data.hgcmname.FirstOrDefault();
                                if (IsAdjustBatch)
                                {
                                    Export.sbcmcode = Data.sbcmcode.FirstOrDefault();
                                    Export.sbcmname = Data.sbcmname.FirstOrDefault();
                                }
                                Export.cmunit = Data.cmunit.FirstOrDefault();
                                Export.qnt = Data.qnt.FirstOrDefault();
                                // When the first row's currency equals a resource value, business
                                // type code, name and note are overwritten with fixed resource
                                // texts; a null currency makes ToString throw, and the outer catch
                                // handles it.
                                if (Data.yb_bz.FirstOrDefault().ToString() == GetResourceText(187572))
                                {
                                    Export.ywlxcode = GetResourceText(187582);
                                    Export.ywlx = GetResourceText(187590);
                                    Export.note = GetResourceText(187582);
                                }
                                else
                                {
                                    Export.ywlxcode = Data.ywlxcode.FirstOrDefault();
                                    Export.ywlx = Data.ywlx.FirstOrDefault();
                                }
                                // The declared yb_amt is kept only when the transaction mode and
                                // the currency both match resource values and the amount is
                                // positive. Otherwise it becomes usd_amt × usd_hl / 100, rounded
                                // to 2 decimals; for example, 1000 × 710.5 / 100 = 7105.00.
                                if (Data.cj_type.FirstOrDefault() == GetResourceText(157468) && Data.yb_bz.FirstOrDefault() == GetResourceText(187572) && Data.yb_amt.FirstOrDefault() > 0)
                                {
                                    Export.yb_amt = Data.yb_amt.FirstOrDefault();
                                }
                                else
                                {
                                    Export.yb_amt = Math.Round(Export.usd_amt * Export.usd_hl / 100, 2, MidpointRounding.AwayFromZero);
                                }
                                Export.hgdjc_no = Data.hgdjc_no.FirstOrDefault();
                                ExportDetails.Add(Export);
                            }

                            if (CancellationTokenNew.IsCancellationRequested)
                                return;

                            // Purchase entities group by invoice code, invoice number, ldlp_no and
                            // cmcode, summing amt, se, ts_amt and qnt, while every other field
                            // comes from the first row. For example, two rows with qnt 2 and 3
                            // become one entity with qnt 5.
                            PurchaseDetails = new List<DetailEntities.WM.PurchaseDetailDeclarationEntity>();
                            var PurchaseGroups = from p in TempList.AsEnumerable()
                                                 group p by new { p.fp_dm, p.fp_no, p.ldlp_no, p.cmcode } into g
                                                 select new
                                                 {
                                                     fpcode_ID = g.Select(s => s.fpcode_ID),
                                                     sb_ym = g.Select(s => s.sb_ym),
                                                     cmname = g.Select(s => s.cmname),
                                                     dpcode = g.Select(s => s.dpcode),
                                                     yb_bz = g.Select(s => s.yb_bz),
                                                     cmcode = g.Select(s => s.cmcode),
                                                     ywlx = g.Select(s => s.ywlx),
                                                     item_no = g.Select(s => s.item_no),
                                                     kpdate = g.Select(s => s.kpdate),
                                                     sb_pc = g.Select(s => s.sb_pc),
                                                     zyfp_no = g.Select(s => s.zyfp_no),
                                                     ghfns_no = g.Select(s => s.ghfns_no),
                                                     sl = g.Select(s => s.sl),
                                                     ywlxcode = g.Select(s => s.ywlxcode),
                                                     fp_dm = g.Select(s => s.fp_dm),
                                                     cmunit = g.Select(s => s.cmunit),
                                                     tsl = g.Select(s => s.tsl),
                                                     amt = g.Sum(s => s.amt),
                                                     se = g.Sum(s => s.se),
                                                     ts_amt = g.Sum(s => s.ts_amt),
                                                     qnt = g.Sum(s => s.qnt),
                                                     ldlp_no = g.Select(s => s.ldlp_no),
                                                     note = g.Select(s => s.note),
                                                     sz = g.Select(s => s.sz)
                                                 };
                            // The purchase id chain starts again from the same seed used for
                            // exports.
                            string PurchaseId = GetResourceText(17446);
                            foreach (var Data in PurchaseGroups)
                            {
                                PurchaseId = IntegrationPlatformBizLogic.GetNewId(PurchaseId);
                                DetailEntities.WM.PurchaseDetailDeclarationEntity Purchase = new DetailEntities.WM.PurchaseDetailDeclarationEntity();
                                Purchase.create_time = DateTime.Now.ToString(GetResourceText(19012));
                                Purchase.ldlp_no = Data.ldlp_no.FirstOrDefault();
                                Purchase.item_no = Data.item_no.FirstOrDefault();
                                Purchase.id = PurchaseId;
                                Purchase.sz = Data.sz.FirstOrDefault();
                                Purchase.dpcode = Data.dpcode.FirstOrDefault();
                                Purchase.sb_ym = Data.sb_ym.FirstOrDefault();
                                Purchase.sb_pc = Data.sb_pc.FirstOrDefault();
                                Purchase.fpcode_ID = Data.fpcode_ID.FirstOrDefault();
                                Purchase.fp_dm = Data.fp_dm.FirstOrDefault();
                                Purchase.zyfp_no = Data.zyfp_no.FirstOrDefault();
                                Purchase.ghfns_no = Data.ghfns_no.FirstOrDefault();
                                Purchase.kpdate = Data.kpdate.FirstOrDefault();
                                Purchase.cmcode = Data.cmcode.FirstOrDefault();
                                Purchase.cmname = Data.cmname.FirstOrDefault();
                                Purchase.cmunit = Data.cmunit.FirstOrDefault();
                                Purchase.qnt = Data.qnt;
                                Purchase.amt = Data.amt;
                                Purchase.sl = Data.sl.FirstOrDefault();
                                Purchase.se = Data.se;
                                Purchase.ts_amt = Data.ts_amt;
                                // The note from the first row is kept unless the currency branch
                                // below overwrites it.
                                Purchase.note = Data.note.FirstOrDefault();
                                if (Data.yb_bz.FirstOrDefault().ToString() == GetResourceText(187572))
                                {
                                    Purchase.ywlxcode = GetResourceText(187582);
                                    Purchase.ywlx = GetResourceText(187590);
                                    Purchase.note = GetResourceText(187582);
                                }
                                else
                                {
                                    Purchase.ywlxcode = Data.ywlxcode.FirstOrDefault();
                                    Purchase.ywlx = Data.ywlx.FirstOrDefault();
                                }
                                Purchase.tsl = Data.tsl.FirstOrDefault();
                                PurchaseDetails.Add(Purchase);
                            }

                            if (CancellationTokenNew.IsCancellationRequested)
                                return;

                            // Both insert methods add their statements to the same list, and
                            // ExcuteSql runs them in one call; ledger status is updated only when
                            // it reports more than zero affected rows.
                            List<string> SqlList = new List<string>();
                            IntegrationPlatformBizLogic.InsertExportDetailDeclaration(ExportDetails, IsAdjustBatch, SqlList);
                            IntegrationPlatformBizLogic.InsertPurchaseDetailDeclaration(PurchaseDetails, SqlList);
                            bool IsInserted = IntegrationPlatformBizLogic.ExcuteSql(SqlList) > 0;

                            if (CancellationTokenNew.IsCancellationRequested)
                                return;

                            if (IsInserted)
                            {
                                List<string> LedgerSqls = new List<string>();
                                StringBuilder DeclarationIds = new StringBuilder();
                                List<string> DeclarationIdList = new List<string>();
                                StringBuilder DeclarationItems = new StringBuilder();
                                List<string> DeclarationItemList = new List<string>();
                                StringBuilder FullInvoices = new StringBuilder();
                                List<string> FullInvoiceList = new List<string>();
                                StringBuilder PartInvoices = new StringBuilder();
                                List<string> PartInvoiceList = new List<string>();
                                int DeclarationCount = 0;

                                // A declaration counts as matched when its EntryId equals the
                                // bgd_no of any export entity; it appears once for each matching
                                // export, so ids can repeat in the batches.
                                var MatchedDeclarations = from a in RecordInfoLst
                                                          join b in ExportDetails on new { key = a.EntryId } equals new { key = b.bgd_no }
                                                          select a;
                                // Each value is formatted with a resource template, and the first
                                // character of each finished batch is removed. Batches are flushed
                                // after every 1000th item, so 2500 declarations give batches of
                                // 1000, 1000 and 500.
                                foreach (var dec in MatchedDeclarations)
                                {
                                    DeclarationCount++;
                                    DeclarationIds.Append(string.Format(GetResourceText(187602), dec.YBYL_ID));
                                    // The item key is EntryId followed by GNo left-padded with
                                    // zeros to three characters, e.g. GNo "7" becomes "007".
                                    DeclarationItems.Append(string.Format(GetResourceText(187602), dec.EntryId + dec.GNo.PadLeft(3, '0')));
                                    if (DeclarationCount % 1000 != 0)
                                        continue;
                                    DeclarationIdList.Add(DeclarationIds.Remove(0, 1).ToString());
                                    DeclarationIds.Clear();
                                    DeclarationItemList.Add(DeclarationItems.Remove(0, 1).ToString());
                                    DeclarationItems.Clear();
                                }
                                // The loop flushes only at exact multiples of 1000, so whatever
                                // remains is flushed here.
                                if (DeclarationIds.Length > 0)
                                {
                                    DeclarationIdList.Add(DeclarationIds.Remove(0, 1).ToString());
                                }
                                if (DeclarationItems.Length > 0)
                                {
                                    DeclarationItemList.Add(DeclarationItems.Remove(0, 1).ToString());
                                }
                                foreach (string ids in DeclarationIdList)
                                {
                                    LedgerSqls.Add(IntegrationPlatformBizLogic.GetDeclarationLedgerSql(ids));
                                }

                                // Grouping and then flattening with "from m in g" yields one entry
                                // per TempList row with that row's amt, not one total per invoice,
                                // so an invoice can be classified and listed more than once.
                                var InvoiceAmounts = from p in TempList.AsEnumerable()
                                                     group p by new { p.fp_dm, p.fp_no } into g
                                                     from m in g
                                                     select new { g.Key.fp_dm, g.Key.fp_no, m.amt };
                                int FullCount = 0;
                                int PartCount = 0;
                                foreach (var item in InvoiceAmounts)
                                {
                                    var Invoices = InvoiceLst.Where(w => w.fp_dm == item.fp_dm && w.fp_no == item.fp_no);
                                    if (!Invoices.Any())
                                        continue;
                                    // Only the first invoice with that code and number is used. It
                                    // counts as full when je − amt ≤ yhx_amt: je 1000, amt 400 and
                                    // yhx_amt 600 give 600 ≤ 600, so full; yhx_amt 500 makes it
                                    // partial.
                                    if (Invoices.First().je - item.amt <= Invoices.First().yhx_amt)
                                    {
                                        FullCount++;
                                        FullInvoices.Append(string.Format(GetResourceText(187602), item.fp_dm + item.fp_no));
                                        if (FullCount % 1000 != 0)
                                            continue;
                                        FullInvoiceList.Add(FullInvoices.Remove(0, 1).ToString());
                                        FullInvoices.Clear();
                                    }
                                    else
                                    {
                                        PartCount++;
                                        PartInvoices.Append(string.Format(GetResourceText(187602), item.fp_dm + item.fp_no));
                                        if (PartCount % 1000 != 0)
                                            continue;
                                        PartInvoiceList.Add(PartInvoices.Remove(0, 1).ToString());
                                        PartInvoices.Clear();
                                    }
                                }
                                if (FullInvoices.Length > 0)
                                {
                                    FullInvoiceList.Add(FullInvoices.Remove(0, 1).ToString());
                                }
                                if (PartInvoices.Length > 0)
                                {
                                    PartInvoiceList.Add(PartInvoices.Remove(0, 1).ToString());
                                }
                                // Full-invoice batches go in as the first argument and partial
                                // ones as the second, each call carrying one batch of up to 1000
                                // entries.
                                foreach (string fps in FullInvoiceList)
                                {
                                    LedgerSqls.Add(IntegrationPlatformBizLogic.GetInvoiceLedgerSql(fps, ""));
                                }
                                foreach (string fps in PartInvoiceList)
                                {
                                    LedgerSqls.Add(IntegrationPlatformBizLogic.GetInvoiceLedgerSql("", fps));
                                }
                                foreach (string items in DeclarationItemList)
                                {
                                    LedgerSqls.Add(IntegrationPlatformBizLogic.GetDeclarationItemLedgerSql(items));
                                }
                                // The statements are applied in one call, in this order:
                                // declaration ids, full invoices, partial invoices, declaration
                                // items; nothing is called when the list is empty.
                                if (LedgerSqls.Count() > 0)
                                {
                                    IntegrationPlatformBizLogic.UpdateLedgerStatus(LedgerSqls);
                                }
                                LedgerSqls.Clear();
                                LedgerSqls = null;
                                DeclarationIds.Clear();
                                DeclarationIds = null;
                                DeclarationIdList.Clear();
                                DeclarationIdList = null;
                                DeclarationItems.Clear();
                                DeclarationItems = null;
                                DeclarationItemList.Clear();
                                DeclarationItemList = null;
                                FullInvoices.Clear();
                                FullInvoices = null;
                                FullInvoiceList.Clear();
                                FullInvoiceList = null;
                                PartInvoices.Clear();
                                PartInvoices = null;
                                PartInvoiceList.Clear();
                                PartInvoiceList = null;
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }

                        if (CancellationTokenNew.IsCancellationRequested)
                            return;
                        // The declaration rule check runs after matching only when the option
                        // enables it; the else branch runs the same check.
                        if (IsCheckRuleEnabled(new OptionXmlCommon()))
                        {
                            CheckDeclarationRules(IntegrationPlatformBizLogic, DateOfIssue, Batch, IsLdlpNoOfYear, IsLdlpNoOfYearDp, CatchErrorMsg, IsLdlpNoOfCustom);
                        }
                        if (CancellationTokenNew.IsCancellationRequested)
                            return;
                    }

                    // Both tables are reloaded after the inserts, and only rows with CUD "C" are
                    // counted. customs_declarati is a lazy filter, so each Count below enumerates
                    // tssb again.
                    tssb = IntegrationPlatformBizLogic.SelectTssb<DetailEntities.WM.ExportDetailDeclarationEntity>();
                    tsjh = IntegrationPlatformBizLogic.SelectTsjh<DetailEntities.WM.PurchaseDetailDeclarationEntity>();
                    var customs_declarati = tssb.Where(w => w.CUD == Convert.ToString("C"));

                    ExportTssbCount = customs_declarati.Count();
                    PurchaseTsjhCount = tsjh.Count(i => i.CUD == Convert.ToString("C"));
                    // Any counted export row whose RLTNO is one of the four listed values ends the
                    // check red; next, any with TRADENO "V" does. The first failing test returns,
                    // which skips the count cross-check and the KZ check.
                    var customs_declaratio1 = customs_declarati.Count(i => (new[] { "进口", "国内", "非进境", "非报关" }.Contains(i.RLTNO)));
                    if (customs_declaratio1 > 0)
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, Model.BallColorEnum.Red);
                        ModelEntity.Add(CreateBallInformation(GetResourceText(187618), Convert.ToString(""), Model.BallColorEnum.Red, null));
                        return;
                    }
                    var customs_declaratio2 = customs_declarati.Count(i => (new[] { "V" }.Contains(i.TRADENO)));
                    if (customs_declaratio2 > 0)
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, Model.BallColorEnum.Red);
                        ModelEntity.Add(CreateBallInformation(GetResourceText(187672), Convert.ToString(""), Model.BallColorEnum.Red, null));
                        return;
                    }
                    // Count lines have a fixed text suffix appended; the third line appears only
                    // when the resource-named table has rows for this date and batch.
                    ModelEntity.Add(CreateBallInformation(GetResourceText(187524), Convert.ToString(ExportTssbCount + Convert.ToString("条数据")), Model.BallColorEnum.Green, null));
                    ModelEntity.Add(CreateBallInformation(GetResourceText(187544), Convert.ToString(PurchaseTsjhCount + Convert.ToString("条数据")), Model.BallColorEnum.Green, null));
                    var s = IntegrationPlatformBizLogic.QueryCount(GetResourceText(14140), string.Format(GetResourceText(92370), EscapeSql(DateOfIssue), EscapeSql(Batch)));
                    if (s > 0)
                    {
                        ModelEntity.Add(CreateBallInformation(GetResourceText(250576), Convert.ToString(s + Convert.ToString("条数据")), Model.BallColorEnum.Green, null));
                    }
                }
                else
                {
                    // No ledger rows means no matching: only the optional rule check runs, and the
                    // counts come from whatever the table rebuild left.
                    if (IsCheckRuleEnabled(new OptionXmlCommon()))
                    {
                        CheckDeclarationRules(IntegrationPlatformBizLogic, DateOfIssue, Batch, IsLdlpNoOfYear, IsLdlpNoOfYearDp, CatchErrorMsg, IsLdlpNoOfCustom);
                    }
                    if (CancellationTokenNew.IsCancellationRequested)
                        return;

                    //统计数量
                    tssb = IntegrationPlatformBizLogic.SelectTssb<DetailEntities.WM.ExportDetailDeclarationEntity>();
                    tsjh = IntegrationPlatformBizLogic.SelectTsjh<DetailEntities.WM.PurchaseDetailDeclarationEntity>();
                    var customs_declarati = tssb.Where(w => w.CUD == Convert.ToString("C"));
                    ExportTssbCount = customs_declarati.Count();
                    PurchaseTsjhCount = tsjh.Count(i => i.CUD == Convert.ToString("C"));
                    var ss = IntegrationPlatformBizLogic.QueryCount(GetResourceText(14140), string.Format(GetResourceText(92370), EscapeSql(DateOfIssue), EscapeSql(Batch)));
                    // The run fails red when both counts, ExportTsjh + PurchaseTsjh, and the extra
                    // table count are all zero; the next two tests fail when only one side, export
                    // or purchase, has rows.
                    if (ExportTssbCount + PurchaseTsjhCount == 0 && ExportTsjh + PurchaseTsjh == 0 && ss == 0)
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, Model.BallColorEnum.Red);
                        ModelEntity.Add(CreateBallInformation(GetResourceText(250596), Convert.ToString(""), Model.BallColorEnum.Red, null));
                        return;
                    }
                    if (ExportTssbCount < 1 && PurchaseTsjhCount > 0)
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, Model.BallColorEnum.Red);
                        ModelEntity.Add(CreateBallInformation(GetResourceText(250690), Convert.ToString(""), Model.BallColorEnum.Red, null));
                        return;
                    }
                    if (ExportTssbCount > 0 && PurchaseTsjhCount < 1)
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, Model.BallColorEnum.Red);
                        ModelEntity.Add(CreateBallInformation(GetResourceText(250728), Convert.ToString(""), Model.BallColorEnum.Red, null));
                        return;
                    }
                    // The same RLTNO and TRADENO value tests as in the matching branch run here
                    // after the empty-side tests.
                    var customs_declaratio1 = customs_declarati.Count(i => (new[] { "进口", "国内", "非进境", "非报关" }.Contains(i.RLTNO)));
                    if (customs_declaratio1 > 0)
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, Model.BallColorEnum.Red);
                        ModelEntity.Add(CreateBallInformation(GetResourceText(187618), Convert.ToString(""), Model.BallColorEnum.Red, null));
                        return;
                    }
                    var customs_declaratio2 = customs_declarati.Count(i => (new[] { "V" }.Contains(i.TRADENO)));
                    if (customs_declaratio2 > 0)
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, Model.BallColorEnum.Red);
                        ModelEntity.Add(CreateBallInformation(GetResourceText(187672), Convert.ToString(""), Model.BallColorEnum.Red, null));
                        return;
                    }
                    ModelEntity.Add(CreateBallInformation(GetResourceText(187524), Convert.ToString(ExportTssbCount + Convert.ToString("条数据")), Model.BallColorEnum.Green, null));
                    ModelEntity.Add(CreateBallInformation(GetResourceText(187544), Convert.ToString(PurchaseTsjhCount + Convert.ToString("条数据")), Model.BallColorEnum.Green, null));
                    if (ss > 0)
                    {
                        ModelEntity.Add(CreateBallInformation(GetResourceText(250576), Convert.ToString(ss + Convert.ToString("条数据")), Model.BallColorEnum.Green, null));
                    }
                }

                // Reached only when neither branch returned early. Any rows returned are numbered
                // 1..n, earlier result lines are replaced by one red message, and the ball's link
                // opens them.
                var CheckCounting = IntegrationPlatformBizLogic.CheckCkmxCompareJhmx(DateOfIssue, Batch);

                if (CheckCounting != null && CheckCounting.Count() > 0)
                {
                    int SerialNumber = 0;
                    foreach (ColumnTemp data in CheckCounting)
                    {
                        data.SerialNumber = (++SerialNumber).ToString();
                    }
                    _ballColorEnum = SetBallColor(BallEntity5, Model.BallColorEnum.Red);
                    ModelEntity.Clear();
                    ModelEntity.Add(CreateBallInformation(GetResourceText(187920), "", Model.BallColorEnum.Red, null));
                    BallEntity5.LinkVisibility = Visibility.Visible;
                    BallEntity5.LinkContent = "查看错误";
                    // The command captures CheckCounting and opens a modal dialog owned by the
                    // main window when the link is clicked, after this method has finished.
                    BallEntity5.LinkCommand = new ElraDor.Helper.RelayCommand(() =>
                    {
                        VerificationTallyingResults Vt = new VerificationTallyingResults(CheckCounting, VerificationTallyingResults.VerificationType.核注清单_报关单_核对计数);
                        Vt.Owner = CommonMainWindow.MView; Vt.ShowDialog();
                    });
                }
                else
                {
                    /*一车一证KZ相关规定*/
                    IEnumerable<Entities.PlatFormEntities.EnterpriseKZEntity> SysEnterprKZ = null;
                    // The KZ check runs only when the cross-check found nothing, and only for list
                    // entries with S_ENTRST 0, S_CONTACT "428" and S_ENTID 0; only the first
                    // entry's BeginTime and EndTime are read.
                    if (ETRIMP_Common.GlobalSystemParam.SysinfKZList != null)
                    {
                        SysEnterprKZ = ETRIMP_Common.GlobalSystemParam.SysinfKZList.Where(w => w.S_ENTRST.Equals(0) && w.S_CONTACT == "428" && w.S_ENTID.Equals(0));
                    }
                    if (SysEnterprKZ != null && SysEnterprKZ.Count() > 0)
                    {
                        int KzErrorCount = 0;
                        DateTime Min_time = Convert.ToDateTime(SysEnterprKZ.First().BeginTime);
                        DateTime Max_time = Convert.ToDateTime(SysEnterprKZ.First().EndTime);
                        // Groups TSSB and TSJH rows for this date and batch by LEDGER_NO and
                        // LDLP_NO, keeping groups whose counts fall at or beyond limits formatted
                        // from BeginTime and EndTime with a resource format.
                        List<SerialNumberToRepeatEntity> RepeatList = new List<SerialNumberToRepeatEntity>(IntegrationPlatformBizLogic.QueryFieldTableSql<SerialNumberToRepeatEntity>(string.Concat(new string[] { "SELECT LEDGER_NO,LDLP_NO,COUNT(*) AS SERIAL_NUMBER_COUNT FROM TSSB WHERE DEC_DATE='", EscapeSql(DateOfIssue), "' AND TAX_NO='", EscapeSql(Batch), "'  GROUP BY LEDGER_NO,LDLP_NO HAVING COUNT(2)<=", Min_time.ToString(GetResourceText(18836)), " OR COUNT(2)>=", Max_time.ToString(GetResourceText(18836)), " UNION SELECT LEDGER_NO,LDLP_NO,COUNT(*) AS SERIAL_NUMBER_COUNT FROM TSJH WHERE DEC_DATE='", EscapeSql(DateOfIssue), "' AND TAX_NO='", EscapeSql(Batch), "'  GROUP BY LEDGER_NO,LDLP_NO HAVING COUNT(2)<=", Min_time.ToString(GetResourceText(18836)), " OR COUNT(2)>=", Max_time.ToString(GetResourceText(18836)), ") NEWT" })));
                        if (RepeatList != null && RepeatList.Count() > 0)
                        {
                            KzErrorCount = RepeatList.Count();
                        }

                        // A hit turns the ball orange rather than red, so the finally block will
                        // not cancel the shared token; the link opens the listed rows in a modal
                        // dialog.
                        if (KzErrorCount > 0)
                        {
                            _ballColorEnum = SetBallColor(BallEntity5, Model.BallColorEnum.Orange);
                            ModelEntity.Add(CreateBallInformation(GetResourceText(217296), "", Model.BallColorEnum.Orange, null));
                            BallEntity5.LinkVisibility = Visibility.Visible;
                            BallEntity5.LinkContent = GetResourceText(76734);
                            BallEntity5.LinkCommand = new ElraDor.Helper.RelayCommand(() =>
                            {
                                VerificationTallyingResults Vt = new VerificationTallyingResults(RepeatList, VerificationTallyingResults.VerificationType.KZ_单一窗口同批次情况检查);
                                Vt.Owner = CommonMainWindow.MView; Vt.ShowDialog();
                            });
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Any uncaught failure ends the check red with the catch-all message and replaces
                // any result lines gathered so far.
                _ballColorEnum = SetBallColor(BallEntity5, Model.BallColorEnum.Red);
                Log.WriteException(Ex, "账册核对报错");
                ModelEntity.Clear();
                ModelEntity.Add(CreateBallInformation(CatchErrorMsg, "", Model.BallColorEnum.Red, null));
            }
            finally
            {
                // Every loaded list is cleared and released whatever path ended the run; lists
                // left null were never loaded and are skipped.
                if (LedgerLst != null)
                {
                    LedgerLst.Clear();
                    LedgerLst = null;
                }
                if (RecordInfoLst != null)
                {
                    RecordInfoLst.Clear();
                    RecordInfoLst = null;
                }
                if (InvoiceLst != null)
                {
                    InvoiceLst.Clear();
                    InvoiceLst = null;
                }
                if (cmdy_info != null)
                {
                    cmdy_info.Clear();
                    cmdy_info = null;
                }
                if (CmcodesLst != null)
                {
                    CmcodesLst.Clear();
                    CmcodesLst = null;
                }
                if (TempList != null)
                {
                    TempList.Clear();
                    TempList = null;
                }
                if (ExportDetails != null)
                {
                    ExportDetails.Clear();
                    ExportDetails = null;
                }
                if (PurchaseDetails != null)
                {
                    PurchaseDetails.Clear();
                    PurchaseDetails = null;
                }
                if (tssb != null)
                {
                    tssb.Clear();
                    tssb = null;
                }
                if (tsjh != null)
                {
                    tsjh.Clear();
                    tsjh = null;
                }
                // After a cancellation, the collected lines and color are discarded without
                // touching the ball. Otherwise the results are shown, and a red ball cancels the
                // shared static CheckDataBase token, resets progress to zero and sets a resource
                // progress text.
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    BallEntity5.ItemsSource = ModelEntity;
                    ChangeBallActionAndColor(BallEntity5, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // The test compares the ball's stored color text with the Red enum name, not
                    // _ballColorEnum directly.
                    if (BallEntity5.BallColor == Model.BallColorEnum.Red.ToString())
                    {
                        CheckDataBase.CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.ProgressValue = 0d;
                        IntegrationPlatViewModel.instance.ProgressText = GetResourceText(184532);
                    }
                }
            }
        }

        private static string EscapeSql(string value)
        {
            // Doubles every single quote so that a value can sit inside a quoted SQL literal, e.g.
            // "a'b" becomes "a''b"; null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
