namespace DetailEntities
{
    /// <summary>
    /// 可勾选的明细行：按主键名、主键值识别
    /// </summary>
    public interface Selected
    {
        bool Selected { get; set; }

        string GetPrimaryKeyName();

        /// <summary>
        /// 主键
        /// </summary>
        string GetPrimaryKeyValue();

        // 勾选与行键 (the detail-collection screen's selection map is keyed by these)
        bool IsSelected { get; set; }
        bool IsChecked { get; set; }
        bool Checked { get; set; }
        void SetKey();
        string GetKey();
        string GetUniqueKey();
        string RelevancyCodeKey { get; }
        /// <summary>行键 as the detail screen's column ticks read it (DetailCollectingViewModel.WindowOpeners SelectedColumnChecked)</summary>
        string ColumnCode { get; }

        // 申报单勾选键的组成部分 (DetailCollectingViewModel.QueryDeclarations joins them)
        string SelectedType { get; set; }
        string PageNO { get; set; }
        string ItemNO { get; set; }
        string DetailNO { get; set; }
        string DeclarationFormNO { get; set; }
        int SelectedStatus { get; set; }

        // 勾选与行键 under the names the DBTS tab reads (DBTSViewModel.QueryAndInput/.NOSortAndLeftShow): the same tick, and the unique key
        bool select { get; set; }
        bool Select { get; set; }
        string uuid { get; }
        bool IsModuleSelected { get; set; }
    }
}
