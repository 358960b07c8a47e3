/*
 * Adds two data-access methods for customs declarations, both handing their SQL to the shared
 * dataOperate object. One runs a grouped, sorted, paged query of import declaration rows. The
 * other stamps a declaration month and batch onto product rows whose month is still '000000'.
 */
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using EvmeBex;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {

        /// <summary>
        /// 导出进口报关单数据
        /// </summary>
        /// <param name="Condition">查询条件</param>
        /// <param name="groupby">分组条件</param>
        /// <param name="recordOut">总记录数</param>
        /// <param name="orderby">排序字段和升降序</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="currentIndex">当前页的索引</param>
        /// <returns>商品信息集合</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CustomsDeclarationForImport> GetImportBgdDataOnConditionGroupby(string Condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby)
        {
            // The base SELECT comes from BgdSqlManager, keyed by the bill-type enum cast to int;
            // recordOut is filled by the paging call.
            return this.dataOperate.QueryAndPagingGroupBy<CustomsDeclarationForImport>(BgdSqlManager.GetSql((int)BgdSqlManager.enum_BgdSqlBillType.enum_GetImportBgdDataOnCondition), Condition, groupby, orderby, pageSize, currentIndex, out recordOut);
        }
        /// <summary>
        /// 将申报月份、批次写入商品信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int UpdSbFlag_WuXXInfo(string sb_ym, string sb_pc)
        {
            string sql = "update 商品自编号 set 申报月份 = ?, 申报批次 = ? where 申报月份 = '000000';update 商品自编号 set 申报月份 = ?, 申报批次 = ? where 申报月份 = '000000';";
            // The "?" placeholders bind by position, so month and batch repeat in the same order
            // as in the SQL text.
            string[] param = new string[] { sb_ym,sb_pc,sb_ym,sb_pc };
            // Returns whatever integer SqlExecuteNonQuery reports for the batch.
            return this.dataOperate.SqlExecuteNonQuery(sql, param);
        }
    }
}
