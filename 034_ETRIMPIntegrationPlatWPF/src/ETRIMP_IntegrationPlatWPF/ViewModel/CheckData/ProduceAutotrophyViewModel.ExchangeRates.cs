/*
 * Fills exchange rates onto a batch of export declaration records, then works out amount totals
 * for each declaration number. deal_hl first picks a rate table from global settings. It then
 * matches each record's five rate codes against the rate rows and writes the rates onto the
 * records in memory, queuing SQL updates for the yb and usd rates only. Next it reloads all rows
 * for the batch's bgd_no values, totals them and copies the totals back. The queued updates go out
 * in one ExcuteSql call at the end, and only if any were queued.
 */
using Entities;
using ETRIMP_Common;
using ElraDor.Model;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Entities.ExchangeRateEntities;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// 处理汇率
        /// </summary>
        /// <param name="_customList"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void deal_hl(IList<CustomsDeclarationForExportDataConfirm> _customList)
        {
            // Every branch below assigns this, so the joins always receive the result of a
            // SelectTableList call.
            IEnumerable<HlCodeEntity> _hlList = null;

            if (GlobalSystemParam.IsSelnoLixAI)
            {
                OptionXmlCommon optionXmlCommon = new OptionXmlCommon();
                // GetExchangeRate runs before CurrentExchangeRateType is read, so the checks below
                // see whatever state it leaves.
                optionXmlCommon.GetExchangeRate();

                // BID reads hl_code_cost. OA and every other type run the same query on hl_d_code,
                // keeping rows inserted today whose currency_code is neither null nor empty. Style
                // 23 compares dates as yyyy-mm-dd, so the time of day is ignored.
                if (GlobalSystemParam.CurrentExchangeRateType == CommonEnum.ExchangeRateType.BID)
                {
                    // The BID type reads the same hl_code_cost table as the path where IsSelnoLixAI
                    // is off.
                    _hlList = CommonFunction.SelectTableList<HlCodeEntity>("hl_code_cost");
                }
                else if (GlobalSystemParam.CurrentExchangeRateType == CommonEnum.ExchangeRateType.OA)
                {
                    //走自定义
                    _hlList = CommonFunction.SelectTableList<HlCodeEntity>("hl_d_code", "select * from hl_d_code where CONVERT(varchar(20),insertdate,23) = CONVERT(varchar(20),GETDATE(),23) and isnull(currency_code,'')<>''");
                }
                else
                {
                    //走中间价
                    _hlList = CommonFunction.SelectTableList<HlCodeEntity>("hl_d_code", "select * from hl_d_code where CONVERT(varchar(20),insertdate,23) = CONVERT(varchar(20),GETDATE(),23) and isnull(currency_code,'')<>''");
                }
            }
            else
            {
                // Without IsSelnoLixAI the rate type plays no part in choosing the table.
                _hlList = CommonFunction.SelectTableList<HlCodeEntity>("hl_code_cost");
            }

            // Holds UPDATE statements for yb_hl and usd_hl only; the yf, bf and zf rates change
            // only on the in-memory records.
            List<string> sqlList = new List<string>();

            // The MIDDLE branch and the other branch run the same five joins, so both give the
            // same result for a given rate list.
            if (GlobalSystemParam.CurrentExchangeRateType == CommonEnum.ExchangeRateType.MIDDLE)
            {
                // A cross join filtered on code yields one item for each record and rate row with
                // equal codes. A record with no matching code keeps its old yb_hl. If two rate
                // rows share a code, both are applied in turn: the later one stays in memory and
                // two updates are queued.
                var j_hlC = from ex in _customList
                            from hl in _hlList
                            where hl.code == ex.yb_hl_code
                            select new { ex = ex, hl = hl };
                foreach (var item in j_hlC)
                {
                    item.ex.yb_hl = item.hl.hl;
                    // The row is found by ckbgd_ID, and the rate is written as a quoted string.
                    sqlList.Add(string.Format("update CustomsDeclarationForExportDataConfirm set yb_hl='{0}' where ckbgd_ID='{1}'", item.hl.hl, item.ex.ckbgd_ID));
                }

                var j_hlA = from ex in _customList
                            from hl in _hlList
                            where hl.code == ex.usd_hl_code
                            select new { ex = ex, hl = hl };
                foreach (var item in j_hlA)
                {
                    item.ex.usd_hl = item.hl.hl;
                    sqlList.Add(string.Format("update CustomsDeclarationForExportDataConfirm set usd_hl='{0}' where ckbgd_ID='{1}'", item.hl.hl, item.ex.ckbgd_ID));
                }

                var j_hlG = from ex in _customList
                            from hl in _hlList
                            where hl.code == ex.yf_hl_code
                            select new { ex = ex, hl = hl };
                foreach (var item in j_hlG)
                {
                    // No SQL is queued here, so yf_hl, bf_hl and zf_hl are not saved by this
                    // method.
                    item.ex.yf_hl = item.hl.hl;
                }

                var j_hlT = from ex in _customList
                            from hl in _hlList
                            where hl.code == ex.bf_hl_code
                            select new { ex = ex, hl = hl };
                foreach (var item in j_hlT)
                {
                    item.ex.bf_hl = item.hl.hl;
                }

                var j_hlV = from ex in _customList
                            from hl in _hlList
                            where hl.code == ex.zf_hl_code
                            select new { ex = ex, hl = hl };
                foreach (var item in j_hlV)
                {
                    item.ex.zf_hl = item.hl.hl;
                }

            }
            else
            {
                var j_hlC = from ex in _customList
                            from hl in _hlList
                            where hl.code == ex.yb_hl_code
                            select new { ex = ex, hl = hl };
                foreach (var item in j_hlC)
                {
                    item.ex.yb_hl = item.hl.hl;
                    sqlList.Add(string.Format("update CustomsDeclarationForExportDataConfirm set yb_hl='{0}' where ckbgd_ID='{1}'", item.hl.hl, item.ex.ckbgd_ID));
                }

                var j_hlA = from ex in _customList
                            from hl in _hlList
                            where hl.code == ex.usd_hl_code
                            select new { ex = ex, hl = hl };
                foreach (var item in j_hlA)
                {
                    item.ex.usd_hl = item.hl.hl;
                    sqlList.Add(string.Format("update CustomsDeclarationForExportDataConfirm set usd_hl='{0}' where ckbgd_ID='{1}'", item.hl.hl, item.ex.ckbgd_ID));
                }

                var j_hlG = from ex in _customList
                            from hl in _hlList
                            where hl.code == ex.yf_hl_code
                            select new { ex = ex, hl = hl };
                foreach (var item in j_hlG)
                {
                    item.ex.yf_hl = item.hl.hl;
                }

                var j_hlT = from ex in _customList
                            from hl in _hlList
                            where hl.code == ex.bf_hl_code
                            select new { ex = ex, hl = hl };
                foreach (var item in j_hlT)
                {
                    item.ex.bf_hl = item.hl.hl;
                }

                var j_hlV = from ex in _customList
                            from hl in _hlList
                            where hl.code == ex.zf_hl_code
                            select new { ex = ex, hl = hl };
                foreach (var item in j_hlV)
                {
                    item.ex.zf_hl = item.hl.hl;
                }
            }

            //金额计算
            StringBuilder sb = new StringBuilder();
            foreach (CustomsDeclarationForExportDataConfirm item in _customList)
            {
                // Builds a SQL list of quoted declaration numbers, doubling any embedded quote; a
                // null number becomes an empty string. Example: A'1 and B give ,'A''1','B'.
                sb.AppendFormat(",'{0}'", (item.bgd_no ?? string.Empty).Replace("'", "''"));
            }
            if (sb.Length > 0)
            {
                // Drops the leading comma, giving 'A''1','B'. For an empty batch the string stays
                // empty.
                sb.Remove(0, 1);
            }
            List<CustomsDeclarationForExportDataConfirm> l_kx = CommonFunction.SelectCkbgdListAll<CustomsDeclarationForExportDataConfirm>(sb.ToString());
            // Rows whose zjh begins with SY_ are left out of the totals. Example: rows for X with
            // yb_amt 100 and 50, plus an SY_ row of 30, give sum_yb_amt 150 and countNum 2.
            var j_ex = from ex in l_kx.AsEnumerable()
                       where !ex.zjh.StartsWith("SY_")
                       group ex by ex.bgd_no into g
                       select new { bgd_no = g.Key, sum_yb_amt = g.Sum(t => t.yb_amt), countNum = g.Count() };
            foreach (var item in j_ex)
            {
                // Every batch record with that bgd_no gets the same totals. A record whose rows
                // were all SY_ or were not returned keeps its previous values.
                foreach (CustomsDeclarationForExportDataConfirm mm in _customList)
                {
                    if (mm.bgd_no == item.bgd_no)
                    {
                        mm.sum_yb_amt = item.sum_yb_amt;
                        mm.countNum = item.countNum;
                    }
                }
            }

            // The updates are sent only after all in-memory changes, including the totals, are
            // done.
            if (sqlList.Count > 0)
            {
                CommonFunction.ExcuteSql(sqlList);
            }
        }
    }
}
