// The enterprise/registration readers and writer that 034's registration view model (UserCtrlNewRegisterVM.InitAndCountdown, .Obpwf)
// calls on IntelligentReportDataCheckLogic but that stand in no piece. Written from their uses:
// - GetEnterpriseBaseInfo: the own-company record (first row of EntbaseInfo, as 034 AddedValueTaxInvoiceVM reads it),
//   its columns named as the caller reads them (Name, DutyParagraph, CustomsCode, LegalCode) from the
//   EntbaseInfo columns of 043 EnterpriceRDXXEntity (name, nsrdj_no 税务登记证号, code 企业简码, sb_ym 社会统一信用代码).
// - The registration values live in the local table Registration (named by PlatformProcessing.CodeTablesAndSysinfo's code-table load),
//   with the columns the callers read and write: QuestionContent, DeclareMode, NameOrForeign, AreaCode, CustomsCode,
//   RegistCode, AgentCode and the four Show...VerificationCode texts.
// The registration values go in as parameters. Nothing here writes or checks a key: the registration check stays where it is.
using System.Data;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>The own-company base record; <paramref name="where"/> narrows it when given (its only caller,
        /// the registration, gives none, so no value goes into the text).</summary>
        public DataSet GetEnterpriseBaseInfo(string where)
        {
            string sql = "SELECT name AS Name, nsrdj_no AS DutyParagraph, code AS CustomsCode, sb_ym AS LegalCode FROM EntbaseInfo";
            if (!string.IsNullOrEmpty(where))
            {
                sql += " WHERE " + where;
            }
            return dataOperate.QueryData(sql);
        }

        /// <summary>The saved company kind ("2"/"3") for the question content, or empty.</summary>
        public string GetNameOrForeign(string questionContent)
        {
            return GetRegistValue("NameOrForeign", questionContent);
        }

        /// <summary>The saved declare mode ("0"/"1") for the question content, or empty.</summary>
        public string GetDeclareMode(string questionContent)
        {
            return GetRegistValue("DeclareMode", questionContent);
        }

        /// <summary>The saved verification texts for the question content.</summary>
        public DataSet GetRegistInfo(string questionContent)
        {
            return dataOperate.SqlQuery("SELECT ShowRegistVerificationCode, ShowExportVerificationCode, ShowRegistHisDataVerificationCode, ShowExportHisDataVerificationCode FROM Registration WHERE QuestionContent = ?",
                new[] { questionContent ?? "" });
        }

        /// <summary>Saves the region, customs, registration and agent codes of the registered company.</summary>
        public bool SaveRegistInfo(string areaCode, string customsCode, string registCode, string agentCode)
        {
            string[] values = { areaCode ?? "", customsCode ?? "", registCode ?? "", agentCode ?? "" };
            int n = dataOperate.SqlExecuteNonQuery("UPDATE Registration SET AreaCode = ?, CustomsCode = ?, RegistCode = ?, AgentCode = ?", values);
            if (n <= 0)
            {
                n = dataOperate.SqlExecuteNonQuery("INSERT INTO Registration (AreaCode, CustomsCode, RegistCode, AgentCode) VALUES (?, ?, ?, ?)", values);
            }
            return n > 0;
        }

        private string GetRegistValue(string column, string questionContent)
        {
            using (DataSet ds = dataOperate.SqlQuery("SELECT " + column + " FROM Registration WHERE QuestionContent = ?", new[] { questionContent ?? "" }))
            {
                if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                {
                    return string.Empty;
                }
                return ds.Tables[0].Rows[0][0].ToString();
            }
        }
    }
}
