/*
 * Pairs each row of a DataTable with values read from named columns, giving one tuple per row in
 * table order: two decimal amounts per row for status sums, or a status string per row.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using MahApps.Metro;
using System;
using System.Data;
using System.Linq;

namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// Pas-联合疑点-业务实体
    /// </summary>
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        /// <summary>
        /// 获得状态关联的金额/数量
        /// </summary>
        /// <param name="tbSource"></param>
        /// <param name="strTypeColumnName"></param>
        /// <param name="strColumnSumName1"></param>
        /// <param name="strColumnSumName2"></param>
        /// <returns></returns>
        public Tuple<DataRow, decimal, decimal>[] GetSumByStatus(DataTable tbSource, string strTypeColumnName, string strColumnSumName1, string strColumnSumName2)
        {
            #region 检查检验

            #endregion

            // Field<decimal> throws when a cell holds DBNull, so both sum columns must be filled
            // in every row; an empty table yields an empty array.
            Tuple<DataRow, decimal, decimal>[] tps = tbSource.AsEnumerable().Select(e =>
                new Tuple<DataRow, decimal, decimal>(e, e.Field<decimal>(strColumnSumName1), e.Field<decimal>(strColumnSumName2))).ToArray();

            return tps;
        }

        /// <summary>
        /// 检索记录并结果用返回值返回
        /// </summary>
        /// <param name="e"></param>
        /// <param name="strTypeColumnName"></param>
        /// <returns></returns>
        public Tuple<DataRow, string>[] GetStatus(DataTable e, string strTypeColumnName)
        {
            #region 检查检验

            #endregion

            // A null column name falls back to DoubtfulData.strStatus; a DBNull cell gives a null
            // status string rather than an exception.
            Tuple<DataRow, string>[] tps = e.AsEnumerable().Select(o => 
                new Tuple<DataRow, string>(o, o.Field<string>(strTypeColumnName ?? DoubtfulData.strStatus))).ToArray();

            return tps;
        }
    }
}
