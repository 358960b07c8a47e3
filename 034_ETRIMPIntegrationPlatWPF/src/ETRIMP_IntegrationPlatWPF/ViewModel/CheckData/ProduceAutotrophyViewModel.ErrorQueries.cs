/*
 * Builds error entries and the small delegates used by this partial view model's data checks.
 * queryOutputFail, Unit_goods and Output_charges each append one SerialNumberToRepeatEntity to the
 * shared infoCollections list, tagged with an InfoTableNames category and a message chosen by
 * Common.GetStrValueAccordingLanguage. The static predicates and selectors read members from
 * untyped items through dynamic binding or DataRow.Field, so a missing member or an incompatible
 * value fails only when the delegate runs. Three methods open modal windows whose DataContext
 * comes from WinOtherTableErrorInfoViewModel.instance.GetSpecialInfor().
 */
namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using DetailEntities.SC;
    using ETRIMP_Common;
    using ETRIMP_IntegrationPlatWPF.Model;

    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        private void queryOutputFail(hwcksb_info b)
        {
            // error_list is the same list object as infoCollections, so the Add below changes the
            // shared collection rather than a copy.
            List<SerialNumberToRepeatEntity> error_list = infoCollections;
            var error = new SerialNumberToRepeatEntity();
            error.Category = InfoTableNames.出口不能收汇;
            error.Nformation = b.outputorderno;
            error.Specs = b.outputitemno;
            error.Illustrate = Common.GetStrValueAccordingLanguage("企业提交数据为空", InfoErrorStatus.缺少数据.ToString());
            error_list.Add(error);
        }

        /// <summary>
        /// Matches the entries queryOutputFail adds, because both use the same category; any object
        /// that is not a SerialNumberToRepeatEntity makes the cast throw InvalidCastException.
        /// </summary>
        private static bool queryResultNullableOutputFail(object b)
        {
            return ((SerialNumberToRepeatEntity)b).Category == InfoTableNames.出口不能收汇;
        }

        private void Unit_goods(hwcksb_info b)
        {
            List<SerialNumberToRepeatEntity> error_list = infoCollections;
            var error = new SerialNumberToRepeatEntity();
            error.Category = InfoTableNames.商品码调整;
            // Falls back to the order number when goodsno is blank or whitespace; for example "  "
            // trims to length 0, so outputorderno is used. A null goodsno throws on Trim.
            error.Nformation = b.goodsno.Trim().Length < 1 ? b.outputorderno : b.goodsno;
            error.Specs = b.outputitemno;
            error.Name = b.goodsgname;
            error.Illustrate = Common.GetStrValueAccordingLanguage("企业提交数据为空", InfoErrorStatus.缺少数据.ToString());
            error_list.Add(error);
        }

        /// <summary>
        /// Selects the entries created by Unit_goods, using the same category comparison.
        /// </summary>
        private static bool queryResultNullableGoodsAdjust(object b)
        {
            return ((SerialNumberToRepeatEntity)b).Category == InfoTableNames.商品码调整;
        }

        private void Output_charges(string b)
        {
            List<SerialNumberToRepeatEntity> error_list = infoCollections;
            var error = new SerialNumberToRepeatEntity();
            error.Category = InfoTableNames.备案单证;
            error.Nformation = b;
            // No item number applies to this entry, so Specs is set to an empty string and not
            // left unset.
            error.Specs = "";
            error.Illustrate = Common.GetStrValueAccordingLanguage("备案单证数据未获取,请检查企业是否有未生成的进出口报关单通过。。。！", InfoErrorStatus.缺少数据.ToString());
            error_list.Add(error);
        }

        /// <summary>
        /// Reads InputVoucher through run-time binding; a null value passes the string cast, while
        /// a non-string value throws when the delegate runs.
        /// </summary>
        private static string queryResultNullableOutputCharges(object b)
        {
            return (string)((dynamic)b).InputVoucher;
        }

        private static string queryResultNullableInputCharges(object b)
        {
            return (string)((dynamic)b).InputVoucher;
        }

        /// <summary>
        /// Exact complement of isRepeat: for any Status string, exactly one of the two returns
        /// true.
        /// </summary>
        private static bool IsExistRepeatWarning(object b)
        {
            return (string)((dynamic)b).Status == InfoErrorStatus.序号重复.ToString();
        }

        private static bool isRepeat(object b)
        {
            return (string)((dynamic)b).Status != InfoErrorStatus.序号重复.ToString();
        }

        private static bool queryResultNullableRepeat(object b)
        {
            return (string)((dynamic)b).Status == InfoErrorStatus.序号为空.ToString();
        }

        /// <summary>
        /// ShowDialog blocks the caller until the window is closed.
        /// </summary>
        private static void ShowSpecialType()
        {
            WinOtherTableErrorInfo child_info = new WinOtherTableErrorInfo();
            child_info.DataContext = WinOtherTableErrorInfoViewModel.instance.GetSpecialInfor();
            child_info.ShowDialog();
        }

        /// <summary>
        /// The conversion from dynamic to decimal happens at run time, so a null SalesVolume throws
        /// instead of yielding zero.
        /// </summary>
        private static decimal queryResultNullableSalesVolume(object b)
        {
            return (decimal)((dynamic)b).SalesVolume;
        }

        private static decimal queryResultNullableProduceSalesVolume(object b)
        {
            return (decimal)((dynamic)b).ProduceSalesVolume;
        }

        /// <summary>
        /// True only when all four hold: Kzlx equals the 储运管委会 name, AdvanceControl and
        /// BeforeControl are "True", and Kzzt is "False"; any other combination, including "true"
        /// in lower case, returns false at the first failing check.
        /// </summary>
        private static bool IsOutputRiskWarning(object b)
        {
            if ((string)((dynamic)b).Kzlx != ETRIMP_Common.CommonEnum.SysinfoKzlx.储运管委会.ToString())
            {
                return false;
            }
            if ((string)((dynamic)b).AdvanceControl != Boolean.TrueString)
            {
                return false;
            }
            if ((string)((dynamic)b).BeforeControl != Boolean.TrueString)
            {
                return false;
            }
            return (string)((dynamic)b).Kzzt == Boolean.FalseString;
        }

        private bool IsOutputSulfur(Entities.PlatFormEntities.EnterpriseKZEntity b)
        {
            // dateTime holds the Ywsj value and datetime holds the Sfyx value; the two names
            // differ only in letter case.
            DateTime dateTime = ConvertUtility.Convert2DateTime(b.Ywsj), datetime = ConvertUtility.Convert2DateTime(b.Sfyx);
            // Fixed-width yyyyMMdd strings sort ordinally in date order, so this compares calendar
            // days and ignores time of day; the result is true only when Ywsj is on or before
            // DateOfIssue and Sfyx is on or after it, with both ends inclusive.
            if (string.Compare(dateTime.ToString("yyyyMMdd"), DateOfIssue, StringComparison.Ordinal) > 0)
            {
                return false;
            }
            return string.Compare(datetime.ToString("yyyyMMdd"), DateOfIssue, StringComparison.Ordinal) >= 0;
        }

        private void ShowTszlInfo()
        {
            WinTSZL child_info = new WinTSZL();
            // The cast on the next line assumes GetSpecialInfor returns a WinTSZLViewModel; any
            // other type throws InvalidCastException before the window opens.
            child_info.DataContext = WinOtherTableErrorInfoViewModel.instance.GetSpecialInfor();
            ((WinTSZLViewModel)child_info.DataContext).DateOfIssue = DateOfIssue;
            child_info.ShowDialog();
        }

        private static string SelectText(object b)
        {
            return (string)((dynamic)b).Text;
        }

        /// <summary>
        /// Any Flag other than the literal "None", including null, counts as flagged.
        /// </summary>
        private static bool HasFlag(object b)
        {
            return (string)((dynamic)b).Flag != "None";
        }

        private static bool IsChecked(object b)
        {
            return (string)((dynamic)b).Status == "Checked";
        }

        private static bool IsRepeatStatus(object b)
        {
            return (string)((dynamic)b).Status == InfoErrorStatus.序号重复.ToString();
        }

        private static bool IsPendingRow(object b)
        {
            // A row is pending unless its Status is exactly "Checked" or "Ignored"; a null Status
            // counts as pending.
            return ((DataRow)b).Field<string>("Status") != "Checked" && ((DataRow)b).Field<string>("Status") != "Ignored";
        }

        private static Tuple<string, string> GroupKeyOfRow(object b)
        {
            // Tuple uses value equality, so rows that share both ItemNo and Status land in the
            // same group when this is used as a GroupBy key.
            return Tuple.Create(((DataRow)b).Field<string>("ItemNo"), ((DataRow)b).Field<string>("Status"));
        }

        private static Tuple<string, string> KeyOfGroup(IGrouping<Tuple<string, string>, DataRow> b)
        {
            // Returns a new tuple equal to the group key, so it compares equal to keys produced by
            // GroupKeyOfRow.
            return Tuple.Create(b.Key.Item1, b.Key.Item2);
        }

        private static bool queryResultNullableRiskWarning(object b)
        {
            return (string)((dynamic)b).Kzlx == ETRIMP_Common.CommonEnum.SysinfoKzlx.储运管委会.ToString();
        }

        private static void ShowZeroTaxRateError()
        {
            WinZeroTaxRateErrorInfo child_info = new WinZeroTaxRateErrorInfo();
            child_info.DataContext = WinOtherTableErrorInfoViewModel.instance.GetSpecialInfor();
            child_info.ShowDialog();
        }

        private static bool IsRepeatStatusOfItem(object b)
        {
            return (string)((dynamic)b).Status == InfoErrorStatus.序号重复.ToString();
        }

        private static bool IsEmptyStatusOfItem(object b)
        {
            return (string)((dynamic)b).Status == InfoErrorStatus.序号为空.ToString();
        }

        private static bool IsNotTypeZero(object b)
        {
            // Type is compared as text, so a null Type counts as not "0".
            return (string)((dynamic)b).Type != "0";
        }

        private static string SelectCode(object b)
        {
            return (string)((dynamic)b).Code;
        }

        private static bool IsTypeOne(object b)
        {
            return (string)((dynamic)b).Type == "1";
        }

        private static string SelectCodeOfTypeOne(object b)
        {
            return (string)((dynamic)b).Code;
        }

        private static bool IsTypeTwo(object b)
        {
            return (string)((dynamic)b).Type == "2";
        }

        private static string SelectCodeOfTypeTwo(object b)
        {
            return (string)((dynamic)b).Code;
        }

        private static bool IsTypeEmpty(object b)
        {
            // Treats both an empty string and the literal text "NULL" as an empty type; an actual
            // null Type returns false.
            return (string)((dynamic)b).Type == "" || (string)((dynamic)b).Type == "NULL";
        }

        private static string SelectCodeOfEmptyType(object b)
        {
            return (string)((dynamic)b).Code;
        }

        private static string SelectShortCode(object b)
        {
            // Substring(0, 18) throws ArgumentOutOfRangeException when Code is shorter than 18
            // characters, and throws on a null Code.
            return ((string)((dynamic)b).Code).Substring(0, 18);
        }

        private static string SelectShortCodeOfItem(object b)
        {
            return ((string)((dynamic)b).Code).Substring(0, 18);
        }

        private static string SelectCodeOfItem(object b)
        {
            return (string)((dynamic)b).Code;
        }

        /// <summary>
        /// Each of the decimal selectors from here on throws at run time when its member is null or
        /// cannot convert to decimal.
        /// </summary>
        private static decimal SelectAmount(object b)
        {
            return (decimal)((dynamic)b).Amount;
        }

        private static decimal SelectQuantity(object b)
        {
            return (decimal)((dynamic)b).Quantity;
        }

        private static decimal SelectWeight(object b)
        {
            return (decimal)((dynamic)b).Weight;
        }

        private static decimal SelectPrice(object b)
        {
            return (decimal)((dynamic)b).Price;
        }

        private static decimal SelectTax(object b)
        {
            return (decimal)((dynamic)b).Tax;
        }

        private static decimal SelectFreight(object b)
        {
            return (decimal)((dynamic)b).Freight;
        }

        private static decimal SelectTotal(object b)
        {
            return (decimal)((dynamic)b).Total;
        }

        private static decimal SelectAmountForSum(object b)
        {
            return (decimal)((dynamic)b).Amount;
        }

        private static decimal SelectQuantityForSum(object b)
        {
            return (decimal)((dynamic)b).Quantity;
        }

        private static decimal SelectWeightForSum(object b)
        {
            return (decimal)((dynamic)b).Weight;
        }

        private static decimal SelectPriceForSum(object b)
        {
            return (decimal)((dynamic)b).Price;
        }

        private static decimal SelectTaxForSum(object b)
        {
            return (decimal)((dynamic)b).Tax;
        }

        private static decimal SelectFreightForSum(object b)
        {
            return (decimal)((dynamic)b).Freight;
        }

        private static decimal SelectTotalForSum(object b)
        {
            return (decimal)((dynamic)b).Total;
        }

        private static string SelectName(object b)
        {
            return (string)((dynamic)b).Name;
        }

        private static void RequirementNoCheck()
        {
            // The query is wrapped in a lambda, so it, including the GetDatabaseId call, runs only
            // when OpenApplication invokes the callback.
            IntegrationPlatViewModel.instance.OpenApplication("TriggerUpdate.xml", () =>
            {
                OutboundWarrantInfoViewModel.QueryUpdateType(GetDatabaseId(), "restrict", "restrict");
            });
        }
    }
}
