namespace SyneTia.ViewModel
{
    /// <summary>
    /// 批量编辑的字段名与控件名 (BatchEditViewModel reads them; they stand nowhere in the repository): each holds the
    /// name it is given, as the entity description (XMLInfo/EntityInfo.xml) and the tables name their attributes and columns.
    /// </summary>
    public static class Parameter
    {
        /// <summary>业务类型 field</summary>
        public const string KEY_of_YWLX = "ywlx";
        /// <summary>ShowControl: the value is chosen in a combo box / typed in a text box</summary>
        public const string ComboBox = "ComboBox";
        public const string Text = "Text";
        /// <summary>entity-description attributes of a column</summary>
        public const string IscanbeComboBox = "IscanbeComboBox";
        public const string IsCheck = "IsCheck";
        public const string Context = "Context";
        /// <summary>date text of record numbers</summary>
        public const string TimeFormat = "yyyy-MM-dd";
        /// <summary>columns and tables the batch edit treats apart</summary>
        public const string FN_AXG = "FN_AXG";
        public const string FEX_XH = "FEX_XH";
        public const string FN_RECORDNO = "FN_RECORDNO";
        public const string OTHERFORMEDTB = "OTHERFORMEDTB";
        public const string AFFIDAVITEDTB = "AFFIDAVITEDTB";
    }
}
