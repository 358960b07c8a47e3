using System.Text;

namespace MiroMex
{
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// One declaration update statement for the agent-proof confirmation (TelriRix
        /// ExportAgentProveConfirmVM.7 UpdataFlag / .11 AddSqlQueryWith(out)Code): sets one column of
        /// kjdl_info for the rows whose key column has the given value. The callers hand column, value
        /// and key column in (resource strings); the statements go together to UserDefineExecute.
        /// </summary>
        public StringBuilder UpdateModelToDataBase(object col, object colValue, object whereFile, string whereValue)
        {
            StringBuilder cmdsql = new StringBuilder();
            cmdsql.Append("update kjdl_info set ");
            cmdsql.Append(col + "='" + (System.Convert.ToString(colValue) ?? string.Empty).Replace("'", "''") + "'");
            cmdsql.Append(" where ");
            cmdsql.Append(whereFile);
            cmdsql.Append("='" + (whereValue ?? string.Empty).Replace("'", "''") + "'");
            cmdsql.Append(";");
            return cmdsql;
        }
    

        /// <summary>
        /// Code update of one declaration (TelriRix ExportAgentProveConfirmVM.6 UpdateCmcodeData, for the
        /// extension-code and formal-code lists): writes operator, sheet, customs code, the empty
        /// fifth value (cmcode) and declaration time to the kjdl_info row whose bgd_no is given.
        /// </summary>
        public StringBuilder Update_kjdl_Info(string operCode, string sheetNo, string cusNo, string bgdNo, string cmcode, string bgdTm)
        {
            StringBuilder cmdsql = new StringBuilder();
            cmdsql.Append("update kjdl_info set oper_code=" + Quote(operCode) + ", sheet_no=" + Quote(sheetNo)
                + ", cus_no=" + Quote(cusNo) + ", cmcode=" + Quote(cmcode) + ", bgd_tm=" + Quote(bgdTm));
            cmdsql.Append(" where bgd_no=" + Quote(bgdNo) + ";");
            return cmdsql;
        }

        /// <summary>
        /// Goods update of one declaration (ExportAgentProveConfirmVM.6, confirmed-code list): the code
        /// and goods fields of the kjdl_info row whose bgd_no is given.
        /// </summary>
        public StringBuilder Update_kjdl_Info(string operCode, string cmcode, string cusNo, string bgdNo, string gName, string gModel,
            string originPlace, string dutyRate, string originPref, string gdsInfoUrl, string bgdTm, string sheetNo)
        {
            StringBuilder cmdsql = new StringBuilder();
            cmdsql.Append("update kjdl_info set oper_code=" + Quote(operCode) + ", cmcode=" + Quote(cmcode)
                + ", cus_no=" + Quote(cusNo) + ", g_name=" + Quote(gName) + ", g_model=" + Quote(gModel)
                + ", origin_place=" + Quote(originPlace) + ", duty_rate=" + Quote(dutyRate) + ", origin_pref=" + Quote(originPref)
                + ", gds_info_url=" + Quote(gdsInfoUrl) + ", bgd_tm=" + Quote(bgdTm) + ", sheet_no=" + Quote(sheetNo));
            cmdsql.Append(" where bgd_no=" + Quote(bgdNo) + ";");
            return cmdsql;
        }

        /// <summary>
        /// Saves one customs exchange rate (ExportAgentProveConfirmVM.4 ProcessHlEntries): replaces the
        /// Exchange_Rate row of the currency and month, columns as in the rate insert of
        /// CustomerDeclarationQuery.5.
        /// </summary>
        public string CUSTOMSDECALRATIONHL_Query(string biName, string biCode, string sbYm, decimal frate)
        {
            return "delete from Exchange_Rate where BI_CODE=" + Quote(biCode) + " and SB_YM=" + Quote(sbYm) + ";"
                + " INSERT INTO Exchange_Rate (BI_CODE, BI_NAME, SB_YM, FRATE) VALUES (" + Quote(biCode) + ", " + Quote(biName)
                + ", " + Quote(sbYm) + ", " + frate.ToString(System.Globalization.CultureInfo.InvariantCulture) + ");";
        }
    }
}
