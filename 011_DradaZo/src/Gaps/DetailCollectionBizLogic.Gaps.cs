// DetailCollectionBizLogic members 010 (detail collection screens) calls that the class lacks,
// written from those calls and the class's own look-ups: GetUsdhl reads the monthly rate table
// tbBihl that 010 reads for the other currencies (AddUpdGjysSbViewModel), CheckCode is the general
// form of CheckBicode/CheckYwlx reporting through the screen's error list and error entity as
// CheckScShFlag does. The other members 010 calls are still open.
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ETRIMP_Common;

namespace DradaZo
{
    public partial class DetailCollectionBizLogic
    {
        /// <summary>USD rate of a declaration month from tbBihl (bicode "USD"); 0 when the month has none.</summary>
        public decimal GetUsdhl(string sbym)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("sb_ym", sbym ?? string.Empty);
            dic.Add("bicode", "USD");
            DataTable dtHl = overDueLogic.SelectFromTableName("tbBihl", dic);
            if (dtHl.Rows.Count > 0)
            {
                return CommonFunctions.ToDecimal(dtHl.Rows[0]["hl"].ToString());
            }
            return 0m;
        }

        /// <summary>
        /// Checks that a code stands in the code table. An empty code passes; an unknown one adds
        /// "caption 无对应代码" to the error list and marks the field on the error entity.
        /// </summary>
        public bool CheckCode(DataTable dtCode, string codeColumn, string caption, string value, string fieldName, ObservableCollection<string> ListErrorOne, object errorEntiy)
        {
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }
            if (dtCode != null && dtCode.AsEnumerable().Any(row => value.Equals(row[codeColumn].ToString())))
            {
                return true;
            }
            ListErrorOne.Add(caption + "无对应代码");
            SetPValue(errorEntiy, fieldName, true);
            return false;
        }

        #region 010's import (ImportViewModel, ImportDBTSViewModel): another product's sheet kinds
        /// <summary>是否检查申报商品码: the flag of bgbm_info (IntelligentReportDataCheckLogic.SelectSbCmcode)</summary>
        public bool GetIsSbcmcode()
        {
            return new IntelligentReportDataCheckLogic().SelectSbCmcode();
        }

        // Called only in the branches of another product's sheet kinds (010 ImportViewModel's HYRS/CYRS constants, the
        // DBTS form "DBTS涉案物品处理情况登记表"), which no entity of this product is: the code tables and columns they
        // read (H2010CommCode, the kinds' type column) stand nowhere, so each reports that.

        public void ImportDataDefalutFlag(string tableName, string typeValues, List<string> sqlList) { throw NotShown("ImportDataDefalutFlag"); }

        public bool CheckUnionCmcodeForDBTS(System.DateTime date, string codeTable, Dictionary<string, object> row, ref string message, ref Entities.CommodityCode cmcode, bool isSbcmcode) { throw NotShown("CheckUnionCmcodeForDBTS"); }

        public bool ChekHwlxcode(Dictionary<string, object> row, List<Entities.BusinessTypeCode> typeCodes, ref string message) { throw NotShown("ChekHwlxcode"); }

        public bool CheckYwlxForDBTS(Dictionary<string, object> row, List<Entities.BusinessTypeCode> businessTypes, Entities.CommodityCode cmcode, ref string message) { throw NotShown("CheckYwlxForDBTS"); }

        private static System.NotSupportedException NotShown(string statement)
        {
            return new System.NotSupportedException(statement + ": another product's check, whose tables stand nowhere");
        }
        #endregion
    }
}
