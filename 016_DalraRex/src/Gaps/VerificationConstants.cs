using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Names and messages the verification screens (PIMVerificationViewModel, JhfplViewModel) use; written from their
    /// callers (their texts stand nowhere in the repository).
    /// </summary>
    public static class Constant
    {
        /// <summary>The planning allocation rate entities; JhfplViewModel switches on AsEntity.GetType().ToString().</summary>
        public const string EntFPLBA = "Entities.SC.PIMVerificationEntities.jlba_info";
        public const string EntFPLBG = "Entities.SC.PIMVerificationEntities.jlbg_info";

        /// <summary>Tables whose rows of the month (checkSbInfoCount's shape: table, month, checked only) block saving / editing.</summary>
        public const string CheckPermissionSql = "jlba_info";
        public const string CheckPermissionSqlBG = "jlbg_info";

        /// <summary>The batch save's update: SqlParM + table + SqlParN + value + SqlParX + key + SqlParF.</summary>
        public const string SqlParM = "update ";
        public const string SqlParN = " set rsv_str = '";
        public const string SqlParX = "' where id = '";
        public const string SqlParF = "'";

        /// <summary>Columns the export and template leave out: the row number and the check box.</summary>
        public const string CJ_XH = "cj_xh";
        public const string IsCheck = "IsCheck";
        /// <summary>The BA table's summed footer column.</summary>
        public const string CL_BBSL = "cl_bbsl";

        /// <summary>The generate dialog's tab tags and declare types.</summary>
        public const string Jhfpl_Tab_Declare = "Declare";
        public const string Jhfpl_Tab_Tab2Declare = "Tab2Declare";
        public const string Declare_Type_Declare = "1";
        public const string Declare_Type_Tab2Declare = "2";

        /// <summary>Filing status "not filed".</summary>
        public const string filing_status_0 = "0";
        /// <summary>The declaration table whose qd_id names the generating row.</summary>
        public const string Table_Declaration = "jlsb_info";

        public const string ErrorTitle = "错误";
        public const string PleaseSelectData = "请选择数据！";
        public const string 数据处理错误_Faile = "数据处理错误！";
        public const string NoSavePermission = "该申报年月已有数据，不能保存！";
        public const string NoEditPermission = "该申报年月的数据已审核，不能修改！";
        public const string NoExportData = "没有可导出的数据！";
        public const string Choose_one_data_FPLBA_FPLBG_FPLBFO = "请选择一条计划分配率数据！";
        public const string Can_only_be_revoked_when_the_filing_status = "只有已备案的数据才能撤销！";
        public const string Generated_declaration_cannot_be_revoked = "已生成申报的数据不能撤销！";
    }

    /// <summary>
    /// The verification stages (CheckRadioBtn) and codes PIMVerificationViewModel switches on.
    /// The start sets CheckRadioBtn to MODULE_SECONDARY when nothing was checked yet (mapping), else MODULE_PRIMARY.
    /// </summary>
    public static class PIMVerificationModel
    {
        public const string MappingVerification = "MODULE_SECONDARY";
        public const string EmsVerificationNextTime = "MODULE_PRIMARY";
        /// <summary>Also compared with AsEntity.GetType().Name, whose rows are then cast to jltz_info.</summary>
        public const string VerificationAllocation = "jltz_info";
        public const string tradeLitleSCF = "tradeLitleSCF";
        /// <summary>The command parameter that opens the trade feedback on its import page.</summary>
        public const string tradeImport = "tradeImport";

        public const string WrongTypeCode1 = "1";
        public const string WrongTypeCode2 = "2";
        public const string WrongTypeText1 = "数量错误";
        public const string WrongTypeText2 = "金额错误";
        /// <summary>jlfk_info.qy_data_type of real allocation rows.</summary>
        public const string RealAllocationType = "1";
    }

    /// <summary>The verification tabs OnShowAll is handed by description.</summary>
    public enum EnumItemTab
    {
        [Description("jlck_info_single")] JLCK_INFO_SINGLE,
        [Description("jlsb_nosort")] JLSB_NOSORT,
        [Description("hxsq")] HXSQ,
        [Description("hxbgd")] HXBGD,
        [Description("szchx")] SZCHX,
        [Description("fktl")] FKTL,
        [Description("jljk_info")] JLJK_INFO,
        [Description("jltz_info")] JLTZ_INFO,
    }

    public static class EnumItemTabExtensions
    {
        /// <summary>The member's Description attribute, else its name.</summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            var attr = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attr == null ? value.ToString() : attr.Description;
        }
    }

    /// <summary>Entity (table) names of the declaration tables and of the verification system's imported tables.</summary>
    public static class TableClassInfo
    {
        public static readonly List<string> M_ImportMasterList_Report = new List<string> { "jlsb_info", "jlck_info", "jljk_info" };
        public static readonly List<string> M_ImportMasterList_Verification = new List<string> { "szchx_fk", "jlfk_info", "hxbgd_fk" };
    }

    public static class TCQuery
    {
        public static class BizLogicSQL
        {
            /// <summary>Rows of the table {0} ordered by the column {1} (declaration number renumbering).</summary>
            public const string sbNoSort = "select * from {0} order by {1}";
            /// <summary>The feedback table: its month must have the day's rates before the FPL excess is registered.</summary>
            public const string getSystemQuotaDef = "jlfk_info";
        }
    }

    public static class TCEntity
    {
        public static class DbEntitySQL
        {
            public const string jle_info = "jlsb_info";
        }
    }

    /// <summary>
    /// The trial calculation's tax queries (TryCalculateViewModel). The caller appends the quoted declaration numbers,
    /// then "@1" / "IM_IntegratedExchangeRate", directly after the text.
    /// </summary>
    public static class InteriorSQLStatement
    {
        public const string TryCalcSQL_3 = "select sapmtno, year, sapimptaxamt, sapadtaxamt, stdimptaxamt, stdadtaxamt from im_preTaxCal_tax where sapmtno in (";
        public const string TryCalcSQL_2 = "select sapmtno, DutyParameters, PricingCoefficient, sapimptaxamt, sapadtaxamt from im_preTaxCal_ssjs where sapmtno in (";
    }

    /// <summary>Settings the verification screens log under.</summary>
    public static class AppSetting
    {
        /// <summary>The application name the exception log is written under.</summary>
        public const string MdbPathSC = "DalraRex";
    }
}
