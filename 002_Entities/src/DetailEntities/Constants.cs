/*
 * Holds the string names shared by the detail-collection code: entity names, view names,
 * attribute-group names and the text used for placeholder dates. Every value is a compile-time
 * const, so assemblies that use them bake the text in at build time and must be rebuilt when a
 * value changes.
 */
namespace DetailEntities
{
    /// <summary>
    /// 明细采集用到的实体名、属性组名和日期占位文本
    /// </summary>
    public static class Constants
    {
        #region 实体名
        /// <summary>
        /// Unlike most entity constants here, this value is a table name rather than the constant's
        /// own name, so comparisons must go by the value and not the identifier.
        /// </summary>
        public const string Entity_Return = "hwcksb_info";
        public const string Entity_Response = "Entity_Response";
        public const string Entity_Forewarning = "Entity_Forewarning";
        public const string Entity_Report = "Entity_Report";
        public const string Entity_Image = "Entity_Image";
        public const string Entity_Item_Payment = "Entity_Item_Payment";
        public const string Entity_Item_Invoice = "Entity_Item_Invoice";
        public const string Entity_Item_Order = "Entity_Item_Order";
        /// <summary>
        /// Holds the same text as the bnsh_info class name, so it points at that row type's table.
        /// </summary>
        public const string Entity_Item_Contract = "bnsh_info";
        public const string Entity_Item_Vehicle = "Entity_Item_Vehicle";
        public const string Entity_Item_Trans = "Entity_Item_Trans";
        public const string Entity_Item_Price_Component = "Entity_Item_Price_Component";
        #endregion

        #region 视图名
        public const string View_SubscriberDeclare = "View_SubscriberDeclare";
        public const string View_Qdggl = "View_Qdggl";
        public const string View_SbdItem = "View_SbdItem";
        #endregion

        #region 属性组名
        public const string Attribute_Declare = "Attribute_Declare";
        public const string Attribute_Detail = "Attribute_Detail";
        public const string Attribute_Image = "Attribute_Image";
        public const string Attribute_Bill = "Attribute_Bill";
        public const string Attribute_Trans = "Attribute_Trans";
        public const string Attribute_Price = "Attribute_Price";
        public const string Name = "Name";
        #endregion

        #region 日期占位
        /// <summary>
        /// 无日期时存的占位日期文本
        /// </summary>
        public const string StringDate = "1900-01-01";
        /// <summary>
        /// 系统空日期（DateTime.MinValue）的文本
        /// </summary>
        public const string SystemNullTime = "0001-01-01";
        #endregion
    }
}
