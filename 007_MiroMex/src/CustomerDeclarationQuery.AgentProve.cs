namespace MiroMex
{
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// One declaration update statement for the agent-proof confirmation (TelriRix
        /// ExportAgentProveConfirmVM.GridEditingAndCmname UpdataFlag / .RowPairJoinHelpers AddSqlQueryWith(out)Code): sets one column of
        /// kjdl_info for the rows whose key column has the given value. The callers hand column, value
        /// and key column in (resource strings); the statements go together to UserDefineExecute, the
        /// values beside each statement as its parameters (Statement).
        /// </summary>
        public string UpdateModelToDataBase(object col, object colValue, object whereFile, string whereValue)
        {
            return Statement("update kjdl_info set " + col + "=? where " + whereFile + "=?;", System.Convert.ToString(colValue), whereValue);
        }
    

        /// <summary>
        /// Code update of one declaration (TelriRix ExportAgentProveConfirmVM.SaveCheck UpdateCmcodeData, for the
        /// extension-code and formal-code lists): writes operator, sheet, customs code, the empty
        /// fifth value (cmcode) and declaration time to the kjdl_info row whose bgd_no is given.
        /// </summary>
        public string Update_kjdl_Info(string operCode, string sheetNo, string cusNo, string bgdNo, string cmcode, string bgdTm)
        {
            return Statement("update kjdl_info set oper_code=?, sheet_no=?, cus_no=?, cmcode=?, bgd_tm=? where bgd_no=?;",
                operCode, sheetNo, cusNo, cmcode, bgdTm, bgdNo);
        }

        /// <summary>
        /// Goods update of one declaration (ExportAgentProveConfirmVM.SaveCheck, confirmed-code list): the code
        /// and goods fields of the kjdl_info row whose bgd_no is given.
        /// </summary>
        public string Update_kjdl_Info(string operCode, string cmcode, string cusNo, string bgdNo, string gName, string gModel,
            string originPlace, string dutyRate, string originPref, string gdsInfoUrl, string bgdTm, string sheetNo)
        {
            return Statement("update kjdl_info set oper_code=?, cmcode=?, cus_no=?, g_name=?, g_model=?, origin_place=?, duty_rate=?, origin_pref=?,"
                + " gds_info_url=?, bgd_tm=?, sheet_no=? where bgd_no=?;",
                operCode, cmcode, cusNo, gName, gModel, originPlace, dutyRate, originPref, gdsInfoUrl, bgdTm, sheetNo, bgdNo);
        }

        /// <summary>
        /// Saves one customs exchange rate (ExportAgentProveConfirmVM.HlEntries ProcessHlEntries): replaces the
        /// Exchange_Rate row of the currency and month, columns as in the rate insert of
        /// CustomerDeclarationQuery.UpdateStatements.
        /// </summary>
        public string CUSTOMSDECALRATIONHL_Query(string biName, string biCode, string sbYm, decimal frate)
        {
            return EvmeBex.DataOperationFunctions.WithValues("delete from Exchange_Rate where BI_CODE=? and SB_YM=?;"
                + " INSERT INTO Exchange_Rate (BI_CODE, BI_NAME, SB_YM, FRATE) VALUES (?, ?, ?, ?);",
                biCode ?? string.Empty, sbYm ?? string.Empty, biCode ?? string.Empty, biName ?? string.Empty, sbYm ?? string.Empty, frate);
        }
    }
}
