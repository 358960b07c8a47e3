using System;
using System.Collections.ObjectModel;
using Entities.CustomsDeclaration;

namespace TelriRix.ViewModel
{
    /// <summary>数据检查的页签 (the data check's tabs, in the order the constructor adds them)</summary>
    public enum TabMenu
    {
        数据统计,
        业务关联,
        汇率配置,
        商品代码,
        折算数量,
        商品类型,
        价值申明,
        备注申明,
    }

    /// <summary>页签标题: the tab headers, indexed by TabMenu (each tab is titled with its name)</summary>
    public static class ConstTabMenu
    {
        public static readonly string[] Menu = Enum.GetNames(typeof(TabMenu));
    }

    /// <summary>汇率检查类别 (the kinds of the rate/stock check, DataCheckVM.CheckType)</summary>
    public enum HLCheckType
    {
        ShipmentInventory,
        TXStock,
        Stock,
    }

    /// <summary>提示文字 of the data check (plain texts: nothing in the code gives them)</summary>
    public static class UcResource
    {
        public const string AppPromptMsg_ResultNull = "没有查询到数据";
        public const string AppPromptMsg_ResultNullContents = "没有查询到需要检查的数据";
    }

    /// <summary>检查进度文字 (plain text: nothing in the code gives it)</summary>
    public static class Info
    {
        public const string 布控商品比对中 = "布控商品比对中...";
    }

    public partial class DataCheckVM
    {
        public HLCheckType CheckType { get; set; }
        public ObservableCollection<CustomsDeclarationForImport> CustomsDeclarationForImportCollection { get; set; }
        public ObservableCollection<CustomsDeclarationForImport> CustomsDeclarationForImportCollectionCIQ { get; set; }
        public ObservableCollection<CustomsDeclarationForExport> CustomsDeclarationForExportCollection { get; set; }
    }
}

namespace TelriRix
{
    /// <summary>
    /// Stand-in for the numbered text table (LanguageUtil.GetValue(n)): hidden strings; it holds no
    /// texts and no decoder, every lookup returns string.Empty.
    /// </summary>
    public static class LanguageUtil
    {
        public static string GetValue(int id)
        {
            return string.Empty;
        }
    }
}
