/*
 * Fills exchange-rate fields on export customs declarations, then attaches per-declaration totals
 * read from the database. deal_hl loads the currently valid rates for the location of platform
 * '16' and copies the rate whose CodeTS equals each currency code into the matching field. It then
 * queries item sums and counts for declarations whose numbers pass IsNumericKey and writes them
 * back onto the same objects in the list.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ExchangeRateEntities;
using Entities.CustomsDeclaration;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {

        public void deal_hl(IList<Entities.CustomsDeclaration.CustomsDeclarationForExportDataConfirms> _customList)
        {
            //美金汇率
            List<HlCodeEntity> Collections_HL = dataOperate.QueryData<HlCodeEntity>(@" SELECT Hl.[CodeTS],Hl.[HL],Hl.locationCode FROM HlCodeEntity Hl WHERE GETDATE() BETWEEN Hl.beginDate AND Hl.endDate AND Hl.locationCode=(SELECT TP.LocationCode FROM TD_Platform TP WHERE TP.PlatformNum='16') AND hl.QTypeCode=2 ORDER BY Hl.ModifyTime DESC").ToList();

            //遍历查询

            //美元币制
            var interMeiYuan = _customList.SelectMany(xc => Collections_HL, (bgd, hl) => new { bgd, hl }).Where(a => a.bgd.yb_code == a.hl.CodeTS).Select(x => x);
            // The cross join pairs every declaration with every rate, so when several rates share
            // one code each is assigned in turn and the last in the list wins, which is the oldest
            // ModifyTime given the DESC order.
            foreach (var item in interMeiYuan)
            {
                item.bgd.yb_hl = item.hl.hl;
            }

            // yb_code is matched again here, so usd_hl gets the same rate as yb_hl.
            var inter = _customList.SelectMany(xc => Collections_HL, (bgd, hl) => new { bgd, hl }).Where(a => a.bgd.yb_code == a.hl.CodeTS).Select(x => x);
            foreach (var item in inter)
            {
                item.bgd.usd_hl = item.hl.hl;
            }
            //录入单申报单价格币制--美元
            var interPrice = _customList.SelectMany(xc => Collections_HL, (bgd, hl) => new { bgd, hl }).Where(a => a.bgd.bg_cur == a.hl.CodeTS).Select(x => x);
            foreach (var item in interPrice)
            {
                item.bgd.yf_hl = item.hl.hl;
            }
            //应征关税币制--美元
            var interTax = _customList.SelectMany(xc => Collections_HL, (bgd, hl) => new { bgd, hl }).Where(a => a.bgd.gd_cur == a.hl.CodeTS).Select(x => x);
            foreach (var item in interTax)
            {
                item.bgd.bf_hl = item.hl.hl;
            }
            //毛重币制--美元
            var interwgrossweight = _customList.SelectMany(xc => Collections_HL, (bgd, hl) => new { bgd, hl }).Where(a => a.bgd.fee_cur == a.hl.CodeTS).Select(x => x);
            foreach (var item in interwgrossweight)
            {
                item.bgd.zf_hl = item.hl.hl;
            }

            StringBuilder sbbgdWhere = new StringBuilder();

            // Only all-digit numbers are kept because they go into the SQL IN list unquoted; 1001
            // and 1002 give ",1001,1002" and the leading comma is removed below.
            foreach (var item in _customList)
            {
                string bgdNo = Convert.ToString(item.bgd_no);
                if (!IsNumericKey(bgdNo))
                    continue;
                sbbgdWhere.AppendFormat(",{0}", bgdNo);
            }
            if (sbbgdWhere.Length > 0)
                sbbgdWhere.Remove(0, 1);
            // sum_yb_amt divides each item's od_amt by its yb_hl, skipping null or zero rates;
            // countNum counts items whose ordr_num is not '0'.
            string sql = string.Format(@"SELECT t.bgd_no,(select sum(od_amt/yb_hl) from web_export_bgd_list where bgd_no=t.bgd_no and isnull(yb_hl,0)>0) sum_yb_amt,(select  count(0) from web_export_bgd_list where bgd_no=t.bgd_no and ordr_num<>'0') countNum from web_export_bgd t where t.bgd_no in ({0})", sbbgdWhere.ToString());
            var result = dataOperate.QueryData<CustomsDeclarationForExportDataConfirms>(sql);

            // Declarations with no such items are dropped, so their fields in the list stay
            // unchanged.
            var res = result.AsEnumerable().Where(a => a.countNum != 0).GroupBy(x => x.bgd_no).Select(a => new { bgd_no = a.Key, sum_yb_amt = a.Sum(x => Convert.ToDecimal(x.sum_yb_amt)), countNum = a.First().countNum });
            //报关单美元总价与金额对应 
            foreach (var item in res)
            {
                foreach (var item2 in _customList)
                {
                    if (item2.bgd_no == item.bgd_no)
                    {
                        item2.sum_yb_amt = item.sum_yb_amt;
                        item2.countNum = item.countNum;
                    }
                }
            }

        }

        /// <summary>
        /// True only for a non-empty string of ASCII digits; "12a", "-5" and null give false.
        /// </summary>
        private static bool IsNumericKey(string value)
        {
            return !string.IsNullOrEmpty(value) && value.All(c => c >= '0' && c <= '9');
        }
    }
}
