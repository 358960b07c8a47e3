/*
 * Builds SQL select-list fragments for the two inspection queries and steps a record-number code
 * up by one. Digits carry into a leading letter when they overflow.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ETRIMP_MatchingDocumentsApp.Model;
using System;
using System.Linq;
using System.Text;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        ///  生成 query_columns.
        /// </summary>
        /// <param name="BgdOrFP">标识生成的是BizPartsInspectBgd 还是 BizPartsInspectFP</param>
        /// <returns>Transact-SQL statement </returns>
        public string InputCollection(string BgdOrFP)
        {
            // Returns an empty string when BgdOrFP matches neither name. The comparison is ordinal
            // and case-sensitive.
            StringBuilder EverySqlStringb = new StringBuilder();

            if (BgdOrFP.Equals("BizPartsInspectBgd"))
            {
                if (!IsBgdRefreshNeeded)
                {
                    // This column is added only while IsBgdRefreshNeeded is false; otherwise the
                    // fragment starts with the comma below.
                    EverySqlStringb.Append(string.Format("{0}.{1}", GetComboItemKey(SelectedColumnsBgd), eTSEdhEeed));
                }
                EverySqlStringb.Append(",ROW_NUMBER() OVER (ORDER by T.MaheaderId) 'tempmatch_no',NULL as 'BgdMatchingNo'");
            }
            else if (BgdOrFP.Equals("BizPartsInspectFP"))
            {
                if (!IsFpRefreshNeeded)
                {
                    EverySqlStringb.Append(string.Format(",{0}", companyNameFilter));
                }

                if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.InputMatchingDocuments)
                {
                    EverySqlStringb.Append(string.Format(",{0}", companyNameFilter));
                }

                // The SubString call drops the last five characters of T.BgdMatchingNo, so a
                // 12-character value yields its first 7.
                EverySqlStringb.Append(",ROW_NUMBER() OVER (ORDER by T.MaheaderId) 'tempmatch_no',SubString(T.BgdMatchingNo,1,LEN(T.BgdMatchingNo)-5) as BgdMatchingNO,A.QuantityCount,A.Qty1Count");
            }

            return EverySqlStringb.ToString();
        }
        /// <summary>
        /// 生成备案序号
        /// </summary>
        /// <param name="sb_no"></param>
        /// <returns></returns>
        public string Calculation_sbno(string sb_no)
        {
            // sb_no must be non-empty, because sb_no[0] below throws on an empty string.
            int Allength = sb_no.Length;

            if (sb_no == "000000") //匹配000000
            {
                return "000001";
            }

            if (char.IsNumber(sb_no[0])) //首位为数字
            {
                // Convert.ToInt32 throws if a digit-led code holds any non-digit. Left padding
                // keeps the width, so "0099" becomes "0100".
                int allnumber = Convert.ToInt32(sb_no) + 1;
                if (allnumber.ToString().Length > Allength)
                {
                    // When the digits overflow, the width grows by one: "999" becomes "1000".
                    return "1".PadRight(Allength + 1, '0');
                }
                return allnumber.ToString().PadLeft(Allength, '0');
            }

            char current = sb_no[0];

            // A lone letter steps to the next character, while "Z" restarts at "000001".
            if (Allength == 1)
            {
                if (current != 'Z')
                {
                    current++;
                    return current.ToString();
                }
                return "000001";
            }

            string substr = sb_no.Substring(1);
            // The tail is incremented recursively, and if the result still fits, the leading
            // letter stays: "A12" gives "A13".
            string Newsb_no = Calculation_sbno(substr);

            if (Newsb_no.Length <= substr.Length)
            {
                return current + Newsb_no.PadLeft(Allength - 1, '0');
            }

            // On overflow the letter advances and the carry digit is dropped: "A99" has tail
            // result "100", giving "B00".
            if (current != 'Z')
            {
                current++;
                return current + Newsb_no.Substring(1);
            }
            // A leading 'Z' has nothing to carry into, so the sequence restarts.
            return "000001".PadRight(Allength + 1, '0');
        }
    }
}
