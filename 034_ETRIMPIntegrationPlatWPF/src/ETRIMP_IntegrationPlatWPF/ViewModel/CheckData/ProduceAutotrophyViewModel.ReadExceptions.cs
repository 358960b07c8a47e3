/*
 * Supports a partial WPF view model that checks declaration data before quick declaration,
 * covering the dialogs that step runs and the small callbacks its queries use. SelectDateOfIssue
 * asks the user for a declaration year-month and stores it on the shared
 * IntegrationPlatViewModel.instance; cancelling cancels the shared CheckDataBase.CancellationToken
 * and resets progress and state. The predicates and projections take object and cast it, so
 * callers must pass the exact runtime type or an InvalidCastException follows. The error builders
 * append to the shared bgdErrorCollections, and the exchange-rate helpers pair a declaration row
 * with an HlCodeEntity and keep pairs whose month and currency code match.
 */
using System;
using System.Threading.Tasks;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.Model;
using System.Windows;
using ETRIMP_Common;
using Entities.ExchangeRateEntities;
using Entities.CustomsDeclaration;
using DetailEntities.SC;
namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        #region 属性
        /// <summary>
        /// 放弃修改时的返回事件
        /// </summary>
        public RelayCommand DeclareTheDetailsGoBackCommand => new RelayCommand(DeclareTheDetailsGoBack);

        #endregion




        #region 线程数据处理
        /// <summary>
        /// 选择申报年月
        /// </summary>
        private void SelectDateOfIssue()
        {
            YearOfDeclarationViewModel yearViewModel = new YearOfDeclarationViewModel();
            double a = 0;
            // TryParse leaves a at 0 when WCPosition is not a valid number, so the dialog is
            // seeded with 0 rather than throwing.
            double.TryParse(instance.WCPosition, out a);
            yearViewModel.GetDataByTemporary(a);
            WinYearOfDeclaration winYearOfDeclaration = new WinYearOfDeclaration();
            winYearOfDeclaration.Owner = Application.Current.MainWindow;
            winYearOfDeclaration.DataContext = yearViewModel;
            // ShowDialog returns a nullable bool; only true counts as a confirmed choice, while
            // false and null (window closed) both go to the cancel branch.
            if (winYearOfDeclaration.ShowDialog() == true)
            {
                // The chosen SbYM is written to the shared platform view model first and then
                // copied locally, so this view model's DateOfIssue always mirrors the global
                // value.
                IntegrationPlatViewModel.instance.DateOfIssue = yearViewModel.SbYM.ToString();
                DateOfIssue = IntegrationPlatViewModel.instance.DateOfIssue;
            }
            else
            {
                // Cancelling the shared token signals other checks sharing
                // CheckDataBase.CancellationToken to stop; progress and state text are then reset
                // so the UI shows no partial run.
                CheckDataBase.CancellationToken.Cancel();
                IntegrationPlatViewModel.instance.RapidDeclarationProgress = 0;
                IntegrationPlatViewModel.instance.RapidDeclarationState = (string)IntegrationPlatWPFCommon.FindText(184532);
                IntegrationPlatViewModel.instance.IsRapidDeclarationDateOfIssueSC = false;
                return;
            }

            // Both branches clear IsRapidDeclarationDateOfIssueSC, the cancel branch just before
            // its early return, so the flag never stays set after the dialog closes.
            IntegrationPlatViewModel.instance.IsRapidDeclarationDateOfIssueSC = false;
        }

        /// <summary>
        /// 打开编号重排窗口
        /// </summary>
        private static void ShowNumberRearrangement()
        {
            // Modal and owned by the main window; the dialog result is not read, so the caller
            // continues the same way whatever the user does.
            WinNumberRearrangement winNumberRearrangement = new WinNumberRearrangement();
            winNumberRearrangement.Owner = Application.Current.MainWindow;
            winNumberRearrangement.ShowDialog();
        }

        /// <summary>
        /// 添加检查
        /// </summary>
        /// <param name="obj"></param>
        private void CheckReadExceptionData(Task obj)
        {
            // Clearing before adding leaves frS64QQFFdt as the single entry in WaitTaskingList;
            // the Task argument is not consulted.
            WaitTaskingList.Clear();
            WaitTaskingList.Add(frS64QQFFdt);
        }



        /// <summary>
        /// 未取得异常报告单
        /// </summary>
        private static void NoReadExceptionThreadMethod()
        {
            // Owner is null, so the box is not tied to a window; afterwards the state text is set
            // to the same resource 184532 used when the year-month dialog is cancelled.
            ETRIMP_MessageBoxWPF.Show(null, (string)IntegrationPlatWPFCommon.FindText(222790), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
            IntegrationPlatViewModel.instance.RapidDeclarationState = (string)IntegrationPlatWPFCommon.FindText(184532);
        }
        /// <summary>
        /// 是否继续
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static bool whereThread(object a)
        {

            // A null, empty or whitespace-only bgdh all give false, so only rows with a real value
            // in bgdh pass.
            return !String.IsNullOrWhiteSpace(((hwcksb_info)a).bgdh);
        }

        /// <summary>
        /// premiss已填写但bgdh未填写
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static bool whereThread2(object a)
        {

            // Passes rows that have premiss text but no bgdh; because premiss is non-blank here,
            // BgdErrorPremiss_SC can read premiss.Length without a null check.
            return !String.IsNullOrWhiteSpace(((hwcksb_info)a).premiss) && String.IsNullOrWhiteSpace(((hwcksb_info)a).bgdh);
        }

        /// <summary>
        /// 信息不齐错误集合添加 信息不齐栏位18位，检查premiss
        /// </summary>
        /// <param name="b"></param>
        private void BgdErrorPremiss_SC(hwcksb_info b)
        {
            // Only premiss longer than 18 characters produces an entry; one of 18 or fewer adds
            // nothing, and a null premiss throws here. For a 20-character value ending in "07",
            // Data is the first 18 characters and RowNumber is "07".
            if (b.premiss.Length > 18)
            {
                bgdErrorCollections.Add(new BgdErrorShowEntity
                {
                    BgdErrorType = BgdErrorType.信息不齐数据,
                    Data = b.premiss.Substring(0, 18),
                    RowNumber = b.premiss.Substring(b.premiss.Length - 2),
                    InfoChangeTime = b.InfoChangeTime,
                    DeclarationEnterpriseName = b.DeclarationEnterpriseName
                });
            }
        }

        /// <summary>
        /// 是否已填写bgdh
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static bool whereThread3(object a)
        {

            // Same blank test as whereThread, applied to CustomsDeclarationForExportDataConfirm
            // rows.
            return !String.IsNullOrWhiteSpace(((CustomsDeclarationForExportDataConfirm)a).bgdh);
        }

        /// <summary>
        /// 没有申报的数据错误集合添加
        /// </summary>
        /// <param name="b"></param>
        private void BgdErrorList_SC(CustomsDeclarationForExportDataConfirm b)
        {
            // Marks the row as undeclared, using the receipt code as Data and cs_listID as
            // RowNumber, both converted to text.
            bgdErrorCollections.Add(new BgdErrorShowEntity
            {
                BgdErrorType = BgdErrorType.未申报数据,
                Data = b.customsReceiptCode.ToString(),
                RowNumber = b.cs_listID.ToString(),
                InfoChangeTime = b.InfoChangeTime,
                DeclarationEnterpriseName = b.DeclarationEnterpriseName
            });
        }

        /// <summary>
        /// 没有申报的数据错误集合添加
        /// </summary>
        /// <param name="b"></param>
        private void BgdErrorList_KJDL(kjdl_info b)
        {
            // Unlike BgdErrorList_SC, RowNumber is not set, so it keeps whatever default
            // BgdErrorShowEntity gives it.
            bgdErrorCollections.Add(new BgdErrorShowEntity
            {
                BgdErrorType = BgdErrorType.未申报数据,
                Data = b.customsReceiptCode,
                InfoChangeTime = b.InfoChangeTime,
                DeclarationEnterpriseName = b.DeclarationEnterpriseName
            });
        }

        /// <summary>
        /// 打开申报系统提醒窗口，隐藏按钮
        /// </summary>
        private static void ShowDelareSystemReminderCollapsed()
        {
            // The cast on the next line needs the window to create a
            // WinDelareSystemReminderViewModel as its own DataContext; visibility is set before
            // ShowDialog so the buttons are already hidden when the window appears.
            WinDelareSystemReminder winDelareSystemReminder = new WinDelareSystemReminder();
            winDelareSystemReminder.Owner = Application.Current.MainWindow;
            ((WinDelareSystemReminderViewModel)winDelareSystemReminder.DataContext).ButtonVisibility = Visibility.Collapsed;
            winDelareSystemReminder.ShowDialog();
        }

        /// <summary>
        /// 打开申报系统提醒窗口
        /// </summary>
        private static void ShowDelareSystemReminder()
        {
            // Same reminder window as above, but the buttons keep their default visibility.
            WinDelareSystemReminder winDelareSystemReminder = new WinDelareSystemReminder();
            winDelareSystemReminder.Owner = Application.Current.MainWindow;
            winDelareSystemReminder.ShowDialog();
        }

        #endregion
        #region 环保的数据处理

        /// <summary>
        /// 信息变更时间
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static DateTime ImportExportTimeDate(object a)
        {
            // Returns InfoChangeTime of a kjdl_info, a shape that fits a sort or key selector; any
            // other runtime type throws on the cast.
            return ((kjdl_info)a).InfoChangeTime;
        }

        /// <summary>
        /// 信息变更时间
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static DateTime DeclarationTimeDate(object a)
        {

            // Returns the same InfoChangeTime value as ImportExportTimeDate.
            return ((kjdl_info)a).InfoChangeTime;
        }

        /// <summary>
        /// 出口的汇率是否正确
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static bool whereHlCode(object a)
        {
            // Compares kzlx with the enum member's name text, so the stored value must be spelled
            // exactly like SysinfoKzlx.申报子表.
            return ((sb_hbpara)a).kzlx == CommonEnum.SysinfoKzlx.申报子表.ToString();
        }

        /// <summary>
        /// 检查出口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        private static Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> GetBjExportHLData(object b, object c)
        {
            // Two-argument pairing callback: casts the declaration row and the rate entry and
            // wraps them in a tuple for the where and select steps below.
            return new Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)b, (HlCodeEntity)c);
        }
        /// <summary>
        /// 检查出口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static bool whereGetBjExportHLData(Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> b)
        {
            // A pair matches when the row's lj_date, formatted as yyyyMM, equals sb_ym and yb_bz
            // equals bicode; for a lj_date in month 5, sb_ym must read as the four-digit year
            // followed by "05", so a value like "yyyy-5" never matches.
            return b.Item1.lj_date.ToString("yyyyMM") == b.Item2.sb_ym && b.Item1.yb_bz == b.Item2.bicode;
        }

        /// <summary>
        /// 检查出口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> selectNewGetBjExportHLData(Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> b)
        {
            // Builds a new tuple over the same two items; the row and rate objects themselves are
            // shared, not copied.
            return new Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(b.Item1, b.Item2);
        }
        /// <summary>
        /// 检查出口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        private static Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> GetSelectClause2ExportHLData(object b, object c)
        {
            // Same cast-and-pair step as GetBjExportHLData.
            return new Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)b, (HlCodeEntity)c);
        }

        /// <summary>
        /// 检查出口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static bool wheregetSelectClause2ExportHLData(Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> b)
        {
            // Unlike the other rate matches, no currency field of the row is compared; any rate
            // entry of the same month whose bicode is "3" matches.
            return b.Item1.lj_date.ToString("yyyyMM") == b.Item2.sb_ym && b.Item2.bicode == "3";
        }

        /// <summary>
        /// 检查出口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> selcectClausegetBjExportHLData(Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> b)
        {
            // Projects the pair unchanged into a new tuple.
            return new Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(b.Item1, b.Item2);
        }
        /// <summary>
        /// 检查出口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        private static Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> getWhereorderbyGetBjExportHLData(object b, object c)
        {
            // Cast-and-pair step feeding the import-side rate predicates.
            return new Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)b, (HlCodeEntity)c);
        }
        /// <summary>
        /// 检查进口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static bool whereBjImportHLData(Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> b)
        {
            // Same month test as the export check but matched on yf_bz; whereBjImportHLDataBf and
            // whereBjImportHLData2 repeat it with bf_bz and zf_bz, so each currency field needs
            // its own rate entry for that month.
            return b.Item1.lj_date.ToString("yyyyMM") == b.Item2.sb_ym && b.Item1.yf_bz == b.Item2.bicode;
        }

        /// <summary>
        /// 检查进口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> selectClauseBjImportHLData(Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> b)
        {
            // New tuple holding the same row and rate.
            return new Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(b.Item1, b.Item2);
        }

        /// <summary>
        /// 检查进口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        private static Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> WhereClauseBjImportHLData(object b, object c)
        {
            // Cast-and-pair step for the bf_bz match.
            return new Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)b, (HlCodeEntity)c);
        }

        /// <summary>
        /// 检查进口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static bool whereBjImportHLDataBf(Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> b)
        {
            // Month plus bf_bz must both equal the rate entry's sb_ym and bicode.
            return b.Item1.lj_date.ToString("yyyyMM") == b.Item2.sb_ym && b.Item1.bf_bz == b.Item2.bicode;
        }

        /// <summary>
        /// 检查进口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> getGroupByBjImportHLData(Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> b)
        {

            // Returns a new tuple of the same items, usable as a grouping or select key.
            return new Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(b.Item1, b.Item2);
        }
        /// <summary>
        /// 检查进口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> WhereBjImportHLData1(object b, object c)
        {
            // Cast-and-pair step for the zf_bz match.
            return new Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)b, (HlCodeEntity)c);
        }
        /// <summary>
        /// 检查进口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static bool whereBjImportHLData2(Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> b)
        {
            // Month plus zf_bz must both equal the rate entry's sb_ym and bicode.
            return b.Item1.lj_date.ToString("yyyyMM") == b.Item2.sb_ym && b.Item1.zf_bz == b.Item2.bicode;
        }

        /// <summary>
        /// 检查进口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private static Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> getGrouByBjImportHLData(Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> b)
        {

            // Returns the pair unchanged in a new tuple.
            return new Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(b.Item1, b.Item2);
        }
        /// <summary>
        /// 检查进口申报汇率存在、填写
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        private static Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> GetTheLastBjImportHLData(object b, object c)
        {
            // Final cast-and-pair step; passing anything other than these two entity types throws
            // InvalidCastException.
            return new Tuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)b, (HlCodeEntity)c);
        }
        #endregion
    }
}
