using System.Collections.Generic;

namespace DradaZo
{
    /// <summary>
    /// Table keys .SbYmChecks compares a checked table's name with (Get_all_sbym) and hands to SQLPackage.Check.MinmaxSbym.
    /// Internal, so 024's namespace Entity stays as it is for other assemblies; no other 011 file names Entity.X.
    /// </summary>
    internal static class Entity
    {
        /// <summary>The reward/punishment archive table: Get_all_sbym reads its periods from RPDATACUSTOMERARCHIVES.</summary>
        public const string K_REWARDPUNISH = "RPDATACUSTOMERARCHIVES";

        /// <summary>Prefix of the detail tables: Get_all_sbym looks them up as 'D' + table name.</summary>
        public const string K_DETAILBASAE = "D";
    }

    /// <summary>SQL of the .SbYmChecks checks, table and column names as .SbYmChecks's own SQL names them.</summary>
    internal static class SQLPackage
    {
        internal static class Check
        {
            /// <summary>Smallest and largest period of a checked table (Rows[0][0] = smallest).</summary>
            public static string MinmaxSbym(string tabName, string detailPrefix)
            {
                if (tabName == Entity.K_REWARDPUNISH)
                    return "SELECT MIN(NWIDETAILSPECIAL_SBYM), MAX(NWIDETAILSPECIAL_SBYM) FROM RPDATACUSTOMERARCHIVES";
                return "SELECT MIN(sb_ym), MAX(sb_ym) FROM " + detailPrefix + tabName;
            }

            /// <summary>The period's monthly customer records ({0} = period, formatted in by SelectTtshz).</summary>
            public const string TempCustomerInfo = "SELECT * FROM T_TEMP_MONTHLYCUSTOMERRECORD WHERE SBNE = '{0}'";

            /// <summary>Number of declarations of the period ({0} = period, formatted in by SelectBgdCount).</summary>
            public const string SelectEnounceCount = "SELECT COUNT(DISTINCT bgd_no) FROM t_ck_info WHERE sb_ym = '{0}'";
        }

        internal static class Declare
        {
            /// <summary>The declared detail rows of the period ({0} = period, formatted in by QueryDeclareTheDetailsList).</summary>
            public const string QueryDeclareTheDetailsList = "SELECT * FROM t_tssb_info WHERE sb_ym = '{0}'";
        }
    }

    /// <summary>
    /// Collects the offending values of one business-flow check (CheckMultikzlxCount) as rows of the caller's list:
    /// ColumnT = the value, ColumnDate = the period, ColumnState = the checked field.
    /// </summary>
    public class ColumnRowBuilder
    {
        /// <summary>The checked field (the caller assigns the flow-type name).</summary>
        public string IntValue { get; set; }

        /// <summary>The period.</summary>
        public string TextValue { get; set; }

        public List<Entities.ColumnTemp> Rows { get; set; }

        public void AddRow(string value)
        {
            if (Rows == null)
                Rows = new List<Entities.ColumnTemp>();
            Rows.Add(new Entities.ColumnTemp { ColumnT = value, ColumnDate = TextValue, ColumnState = IntValue, TableName = IntValue, ColumnName = value });
        }

        /// <summary>As AddRow, once per distinct value.</summary>
        public void AppendRow(string value)
        {
            if (Rows != null && Rows.Exists(r => r.ColumnT == value && r.ColumnState == IntValue && r.ColumnDate == TextValue))
                return;
            AddRow(value);
        }
    }

    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>The period (yyyyMM) moved by the given number of months.</summary>
        public static string AddMonthsToPeriod(string sb_ym, int months)
        {
            return Sb_ymAddMonth(sb_ym, months);
        }
    }

    public partial class DeclarationDataLogic
    {
        /// <summary>The summary declaration list (the same four inputs as GetTableSbDeclare).</summary>
        public object[] GetSBList_HZ(bool isAddCrypt, string caPwd, bool isHaveUp, string isHaveMsg)
        {
            return GetTableSbDeclare(isAddCrypt, caPwd, isHaveUp, isHaveMsg);
        }

        /// <summary>Prepares the period's data to declare (as SetDataDealWith).</summary>
        public void DataDealWith_HZ(string sb_ym)
        {
            SetDataDealWith(sb_ym);
        }
    }
}
