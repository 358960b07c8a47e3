// ElraDor.Resources.Properties.Resources: the message and SQL texts 029's customs-declaration import
// (CustomsDeclarationImportViewModelJy) reads; the resource file stands nowhere in the repository, so each text is
// written plainly from its name and its use, with only the names that caller reads.
namespace ElraDor.Resources.Properties
{
    public static class Resources
    {
        /// <summary>导入完成 ({0}: the number of records)</summary>
        public const string SAVE_MORE_TIP4 = "成功导入{0}条数据";
        public const string IMPORTDATA = "导入数据";
        public const string IMPORT_NO_HK_DATA = "没有可导入的报关单数据";
        public const string IMPORT_RESTORE_SQL_ERROW = "导入数据还原出错";
        public const string IMPORT_EXCEL_SAVE_ERROW = "导入数据保存失败";
        /// <summary>申报年月 out of range (this year or last, month 01-12)</summary>
        public const string IMPORT_TEXT_TIP1 = "申报年月格式错误，如201601";
        /// <summary>申报年月 holds other than digits</summary>
        public const string IMPORT_TEXT_TIP2 = "申报年月只能为数字";
        /// <summary>申报年月 empty</summary>
        public const string IMPORT_TEXT_TIP4 = "申报年月不能为空";
        /// <summary>the imported declaration marked ({0}: the quoted status, {1}: the record's ckbgd_ID)</summary>
        public const string IMPORT_SQLSTR_UPDATE_STATU_CKBGD_IM = "update ckbgd_im set statu = {0} where ckbgd_ID = '{1}'";
    }
}
