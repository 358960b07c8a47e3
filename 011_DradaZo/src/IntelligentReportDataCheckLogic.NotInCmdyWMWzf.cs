/*
 * Finds warehousing declaration rows for one declaration month and batch that match neither a
 * dated commodity code nor a single-HS change record, and counts the rows of a named table for a
 * month and batch. The first method reads the wh_c_impdec rows and loads CommodityCode rows whose
 * GS_DateS lies between the smallest and largest dates taken from those rows. It also loads the
 * wh_single_hs_change rows that have no entry in c_no_issue_goods_conf. It then filters in two
 * rounds of join followed by group join, and returns only the rows left over from the second
 * round. Values from callers pass through EscapeSqlLiteral, and table names through
 * IsValidTableName, before they go into SQL text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using DetailEntities.WM;
using ETRIMP_Common;
using Entities;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// Returns null, not an empty list, when the month and batch have no warehousing rows.
        /// Otherwise it returns a list that may be empty, and each entry carries only bgd_no, sb_no
        /// and cmcode.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ExportDetailDeclarationEntity> SelectNotInCmdyCmcode_WM_WZF(string sb_ym, string sb_pc)
        {
            List<ExportDetailDeclarationEntity> warehousingResult = new List<ExportDetailDeclarationEntity>();
            string sql = "select ietype,sb_ym,sb_pc,bgd_no,sb_no,cmcode,cmdy_name from wh_c_impdec where sb_ym='" + EscapeSqlLiteral(sb_ym) +
                "' and sb_pc='" + EscapeSqlLiteral(sb_pc) + "' order by cmdy_name";

            List<ExportDetailDeclarationEntity> warehousingList = new List<ExportDetailDeclarationEntity>(dataOperate.QueryData<ExportDetailDeclarationEntity>(sql));
            if (warehousingList.Count < 1)
            {
                return null;
            }
            else
            {
                // s_dsbsj is the upper bound and x_dsbsj the lower bound. Both are formatted as
                // yyyyMMdd and placed as quoted literals in the GS_DateS range.
                string s_dsbsj = warehousingList.Max(p => ParseDateField(p)).ToString("yyyyMMdd");
                string x_dsbsj = warehousingList.Min(p => ParseDateTimeField(p)).ToString("yyyyMMdd");
                string strSqlComNo = "select CodeTS,GNo,SOPCode,SOPKind,Name,GName,NoDangerFlag,UnitCode,Unit1,Unit2,Qty1,Qty2,SecondQty,ThirdQty,FourthQty,FifthQty,SourceTradeCountry,DestinationCountry"
                                            + ", CustomsSupervision, CiqCode,SecondFlag, GNote, BusinessMode, GS_DateS, GR_DateE from CommodityCode where GS_DateS<='" + s_dsbsj + "' and GS_DateS>='" + x_dsbsj + "' order by Name";
                List<CommodityCode> comList = new List<CommodityCode>(dataOperate.QueryData<CommodityCode>(strSqlComNo));

                // The left join, together with the c.code_ts is null filter, keeps only single-HS
                // change rows whose code_ts has no match in c_no_issue_goods_conf.
                string sqlSingleHs = string.Format("select n.ietype,n.sb_ym,n.sb_pc,n.cmdy_name,n.code_ts,n.chg_tmscls_mark,c.name,c.code_t,c.code_ts,c.in_ts_chk_id,c.creator from wh_single_hs_change n left join c_no_issue_goods_conf c on n.code_ts=c.code_ts where n.sb_ym='{0}' and n.sb_pc='{1}' and c.code_ts is null", EscapeSqlLiteral(sb_ym), EscapeSqlLiteral(sb_pc));
                List<cmdy_info> sinHsList = new List<cmdy_info>(dataOperate.QueryData<cmdy_info>(sqlSingleHs));

                // An inner join yields one pair for each matching commodity code. A warehousing
                // row with no match yields no pair, and a row with three matches yields three.
                var cmdyJoinList = from n in warehousingList
                                   join c in comList
                                   on ReadSbNo(n) equals ReadDlzmNo(c)
                                   select CreateCommodityPair(n, c);
                var matchedIdList = from p in cmdyJoinList
                                    where IsWithinStDate(p)
                                    select WrapTssbId(p);
                // The group join keeps every warehousing row, including rows whose group of
                // date-filtered matches is empty. The next query keeps a row only when HasNoItems
                // holds for it.
                var detailGroupList = from n in warehousingList
                                      join p in matchedIdList
                                      on ToTssbId(n) equals GetItemId(p) into temp
                                      select CreateEntityGroup(n, temp);
                var unmatchedKeyList = from c in detailGroupList
                                       where HasNoItems(c)
                                       select CreateQuadruple(c);

                var singleHsJoinList = from n in unmatchedKeyList
                                       join c in sinHsList
                                       on GetCommodityCode2(n) equals ToText(c)
                                       select PairWithCommodity(n, c);
                var singleHsIdList = from p in singleHsJoinList
                                     where HasSameBgdNo(p)
                                     select WrapCommodityId(p);
                // Repeats the group-join pattern against the single-HS change rows. Only groups
                // that pass HasNoQuadruples reach the result.
                var keyGroupList = from n in unmatchedKeyList
                                   join p in singleHsIdList
                                   on GetQuadrupleId(n) equals GetWrappedId(p) into temp
                                   select CreateQuadrupleGroup(n, temp);
                var EnumResult = from p in keyGroupList
                                 where HasNoQuadruples(p)
                                 select CreateTriple(p);

                // The LINQ queries above are deferred and are evaluated only when this loop
                // enumerates EnumResult.
                foreach (var d in EnumResult)
                {
                    warehousingResult.Add(new ExportDetailDeclarationEntity()
                    {
                        bgd_no = d.BatchNumber,
                        sb_no = d.SerialNumber,
                        cmcode = d.cmcode
                    });
                }
                return warehousingResult;

            }
        }

        /// <summary>
        /// 统计指定表中某申报年月、批次的记录数
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="sb_ym">申报年</param>
        /// <param name="sb_pc">申报批次</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Chk_ym_no_pc(string tabName,string sb_ym, string sb_pc)
        {
            string strWhere;
            string strSQL;

            object obj;

            strWhere = string.Format(" where sb_ym = '{0}' and sb_pc = '{1}'", EscapeSqlLiteral(sb_ym), EscapeSqlLiteral(sb_pc));
            // A table name cannot be escaped as a quoted literal, so it is checked character by
            // character before it is concatenated into the statement.
            if (!IsValidTableName(tabName))
            {
                throw new ArgumentException("Invalid table name.", "tabName");
            }
            strSQL = "select count(1) from " + tabName + strWhere;
            obj = dataOperate.GetScalarData(strSQL);
            // A null scalar gives 0. Otherwise the value's text is converted by
            // ObjectHelper.SafeToInt.
            if (obj != null)
            {
                return ObjectHelper.SafeToInt(obj.ToString());
            }

            return 0;
        }

        /// <summary>
        /// Accepts only non-empty names made of letters, digits, '_', '.', '$' and '#'. For
        /// example, "dbo.wh_c_impdec" passes, while a name containing a space or a quote fails.
        /// </summary>
        private static bool IsValidTableName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            foreach (char ch in name)
            {
                if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != '.' && ch != '$' && ch != '#')
                {
                    return false;
                }
            }
            return true;
        }


    }
}
