/*
 * Flags export declaration records as checked in EDEC.IMPCOPBPGPLAN and offers a login check.
 * SetCkbgdSbzt fetches records through the shared logic object and joins their quoted declaration
 * numbers into one IN list. It builds five UPDATE statements and a COMMIT, then passes them back
 * to that object to run. QuoteLiteral escapes each number before it is joined.
 */
using IntelligentReportDataCheckLogic = DradaZo.IntelligentReportDataCheckLogic;
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Collections.Generic;
using ElraDor.WPFWindow;
using DetailEntities.SC;
using OnlineDeclarationAppAppBizLogic;
using System.Linq;
using ElraDor.Helper;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// Shared logic object that both supplies the declaration records and runs the statement
        /// list.
        /// </summary>
        private IntelligentReportDataCheckLogic uhuddlyWoD = new IntelligentReportDataCheckLogic();
        
        public void SetCkbgdSbzt()
        {
            ObservableCollection<hwcksb_info> CkbgdsData = null;
            List<string> sqlList = null;
            StringBuilder sbStr = null;
            // All records returned by GetCkbgdData are read into a collection that is only
            // iterated.
            CkbgdsData = new ObservableCollection<hwcksb_info>(uhuddlyWoD.GetCkbgdData<hwcksb_info>());
            sqlList = new List<string>();
            sbStr = new StringBuilder();
            foreach (hwcksb_info model in CkbgdsData)
            {
                // Each record's declaration number becomes one quoted item plus a comma, e.g. two
                // records give 'a','b', before trimming.
                sbStr.Append(string.Format(@"'{0}',", QuoteLiteral(model.bgd_no)));
            }
            // With no records nothing is quoted, so only COMMIT reaches UpdateCkbgdSbzt.
            if (sbStr.Length > 0)
            {
                // Remove trims the trailing comma in place, so the four later statements reuse the
                // trimmed list, e.g. 'a','b', becomes 'a','b'.
                sqlList.Add(string.Concat(@"UPDATE EDEC.IMPCOPBPGPLAN SET CHECK_SUCCEED = 'Y' WHERE cop_dec_no IN (", sbStr.Remove(sbStr.Length - 1, 1).ToString(), ")"));
                sqlList.Add(string.Concat(@"UPDATE EDEC.IMPCOPBPGPLAN SET REAL_BLANCE_FLAG = 'Y' WHERE cop_dec_no IN (", sbStr.ToString(), ")"));
                sqlList.Add(string.Concat(@"UPDATE EDEC.IMPCOPBPGPLAN SET CHECK_FLAG = 'Y' WHERE cop_dec_no IN (", sbStr.ToString(), ")"));
                sqlList.Add(string.Concat(@"UPDATE EDEC.IMPCOPBPGPLAN SET CHECK_DATE = SYSDATE WHERE cop_dec_no IN (", sbStr.ToString(), ")"));
                sqlList.Add(string.Concat(@"UPDATE EDEC.IMPCOPBPGPLAN SET DEC_STATUS = 'Y' WHERE cop_dec_no IN (", sbStr.ToString(), ")"));
            }
            sqlList.Add(@"COMMIT");
            uhuddlyWoD.UpdateCkbgdSbzt(sqlList);
        }

        private static string QuoteLiteral(string value)
        {
            // Doubling single quotes keeps a number like O'K inside its literal as 'O''K'; a null
            // number becomes the empty literal ''.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns true whenever the try block completes; each handler shows a message and returns
        /// false.
        /// </summary>
        public bool LoginSysinf(string cpcode, string nsrdj_no, string shxy_no = "")
        {
            try
            {
                return true;
            }
            catch (System.UnauthorizedAccessException)
            {
                ETRIMP_MessageBoxWPF.Show(null, "没有访问权限，请使用管理员权限运行跳工具");
                return false;
            }
            catch (Exception)
            {
                ETRIMP_MessageBoxWPF.Show(null, "登陆海关业务系统发生错误，请登陆系统管理员处理");
                return false;
            }
        }
    }
}
