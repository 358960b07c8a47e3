using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 风控录入对话框：单证页打开对话框时调用的新增/加载入口与所属窗口
    /// </summary>
    public partial class RCAddUpdBaseViewModel
    {
        /// <summary>新增：清空记录键后初始化（Initial 按 KeyValue 载入，空键即新记录）</summary>
        public void InitAdd()
        {
            KeyValue = string.Empty;
            Initial();
        }

        /// <summary>修改: the product list's entity (its type picks the list's columns, as AsEntity)</summary>
        public object gsInfo
        {
            get { return AsEntity; }
            set { AsEntity = value; }
        }

        /// <summary>修改: queries the record's product list (QueryData over the dialog's QueryExecuteData)</summary>
        public void LoadProductInfo()
        {
            QueryData();
        }

        /// <summary>修改: the record's stored attachment name (its fj_name column, where the record has one), as the sibling dialogs keep it in SrcFjName</summary>
        public void LoadAttachments()
        {
            var fjName = NewItem == null ? null : NewItem.GetType().GetProperty("fj_name");
            SrcFjName = fjName == null ? string.Empty : (fjName.GetValue(NewItem, null) as string ?? string.Empty);
        }

        /// <summary>审核: the dialog was opened from an audit menu</summary>
        public bool IsAudit { get; set; }

        /// <summary>The record the customer page's add dialog enters (set by the opener, read back when the dialog closes)</summary>
        public Entities.ParentClass EntityModel { get; set; }

        /// <summary>对话框窗口（ThisWin）</summary>
        public Window OwnerWindow
        {
            get { return ThisWin; }
            set { ThisWin = value; }
        }
    }

    /// <summary>
    /// 单证资料页新增时的菜单标记（与修改时 ShowUpdateView 所按的标记相同）
    /// </summary>
    public static class RC_Def
    {
        public const string packingList = "menu127_zhd";          // 装箱单
        public const string post_receipt = "menu127_yzsj";        // 场站收据
        public const string railway_bill = "menu127_tlyd";        // 铁路运单
        public const string shipping_list = "menu127_zxd";        // 配舱清单
        public const string waybill = "menu127_hkyd";             // 航空运单
        public const string bill_lading = "menu127_childmenu6";   // 海运提单
        public const string sctax = "menu127_childmenu7";         // 国内运输凭证
        public const string scitaxtable = "menu127_childmenu3";   // 内贸报关单
        public const string invoice = "menu127_childmenu1";       // 出口电子发票
    }
}
