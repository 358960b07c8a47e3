/*
 * Two jobs are handled here: refilling the shared _riskinfos list with risk records fetched in
 * batches of ids, and a family of Check methods that find a reference row whose column equals a
 * given value. Each Check method scans the whole table, returns true with the first matching row
 * in dr, or false with dr null. msg always ends up empty. Each compared column must hold strings,
 * since Field<string> throws on a missing column or a non-string type. Comparison is ordinal and
 * case-sensitive, and a null key matches DBNull cells because Field<string> turns them into null.
 */
using ElraDor;
using ElraDor.Helper;
using DradaZo;
using Entities;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCDataImportViewModel : ObservableObject
    {
        #region DataProvider

        /// <summary>
        ///  根据传递的hdgs_ids 相关的设置风险数据(风险期间设置、级别设置)
        /// </summary>
        /// <param name="hdgs_ids"></param>
        private void LoadSRisk(List<string> hdgs_ids)
        {
            // Clearing first means _riskinfos holds only this call's results; an empty id list
            // leaves it empty without any query.
            _riskinfos.Clear();
            if (hdgs_ids.Count > 0)
            {
                // Worked example: with 250 ids the loop fetches 100, then another 100, and the
                // final call after the loop fetches the last 50. With exactly 100 ids the loop is
                // skipped and one call takes all 100.
                int lNum = 100;//sqlserver 2100个参数数量限制
                //去除100个参数传递

                List<string> hdgs_id = null;
                List<RiskInfo> riskinfos = null;
                // The loop trims the caller's own list in place, so after return hdgs_ids holds
                // only the last batch (at most 100 ids).
                while (hdgs_ids.Count > lNum)//每次判断是否大于100条记录：运用是否大于0是因为存在delete方法
                {
                    // GetRange returns a separate list, so the batch passed to the query is not
                    // affected when RemoveRange then drops those same ids from the source.
                    hdgs_id = hdgs_ids.GetRange(0, lNum);

                    // A null result for a batch is skipped rather than added, so a batch that
                    // returns nothing does not stop later batches.
                    riskinfos = RiskControlBiz.GetRiskInfo(true, hdgs_id);
                    if (riskinfos != null)
                    {
                        _riskinfos.AddRange(riskinfos);
                    }
                    //移除已转换的企业
                    hdgs_ids.RemoveRange(0, lNum);
                }

                //转换企业数量大于0条记录，进行转换
                List<RiskInfo> riskinfo = RiskControlBiz.GetRiskInfo(true, hdgs_ids);
                // This call always runs once the list is non-empty, and it covers the leftover
                // batch of 1 to 100 ids.
                if (riskinfo != null)
                {
                    _riskinfos.AddRange(riskinfo);
                }
            }

        }
        #endregion

        #region 是否属于规范合同数据
        /// <summary>
        /// Looks up xmht_no. On a hit dr is the first matching row even if the table holds
        /// duplicates.
        /// </summary>
        public bool CheckXmht(System.Data.DataTable dt, string xmht_no, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            dr = null;
            //获取是否属于规范数据
            List<DataRow> drs = dt.AsEnumerable().Where(p => p.Field<string>("xmht_no") == xmht_no).ToList();
            if (drs.Count == 0)
            {
                msg = "";
                dr = null;
                return false;
            }
            dr = drs.First();
            return true;
        }
        #endregion

        #region 是否属于规范英文简称数据
        /// <summary>
        /// The key is compared against the ysfscode column.
        /// </summary>
        public bool CheckYsfs(System.Data.DataTable dt, string ysfscode, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            dr = null;
            //获取是否属于规范数据
            List<DataRow> drs = dt.AsEnumerable().Where(p => p.Field<string>("ysfscode") == ysfscode).ToList();
            if (drs.Count == 0)
            {
                msg = "";
                dr = null;
                return false;
            }
            dr = drs.First();
            return true;

        }
        #endregion

        #region 是否属于规范付款方式
        /// <summary>
        /// The fkfs argument is compared against the fkfscode column, not a column named fkfs.
        /// </summary>
        public bool CheckFkfs(System.Data.DataTable dt, string fkfs, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            dr = null;
            //获取是否属于规范数据
            List<DataRow> drs = dt.AsEnumerable().Where(p => p.Field<string>("fkfscode") == fkfs).ToList();
            if (drs.Count == 0)
            {
                msg = "";
                dr = null;
                return false;
            }
            dr = drs.First();
            return true;
        }
        #endregion

        #region 是否属于规范监管银行网点
        /// <summary>
        /// The key is compared against the BICode column, with that exact casing of the column
        /// name.
        /// </summary>
        public bool CheckBicode(System.Data.DataTable dt, string bicode, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            dr = null;
            //获取是否属于规范数据
            List<DataRow> drs = dt.AsEnumerable().Where(p => p.Field<string>("BICode") == bicode).ToList();
            if (drs.Count == 0)
            {
                msg = "";
                dr = null;
                return false;
            }
            dr = drs.First();
            return true;
        }
        #endregion

        #region 是否属于规范国别
        /// <summary>
        /// The key is compared against the gbcode column.
        /// </summary>
        public bool CheckGbcode(System.Data.DataTable dt, string gbcode, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            dr = null;
            //获取是否属于规范数据
            List<DataRow> drs = dt.AsEnumerable().Where(p => p.Field<string>("gbcode") == gbcode).ToList();
            if (drs.Count == 0)
            {
                msg = "";
                dr = null;
                return false;
            }
            dr = drs.First();
            return true;
        }

        /// <summary>
        /// Matches on the NSRDJ_NO column, the same column CheckGhs uses, so the two differ only in
        /// which table the caller passes.
        /// </summary>
        public bool CheckHdgs(System.Data.DataTable dt, string nsrdjNo, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            dr = null;
            //获取是否属于合单公司
            List<DataRow> drs = dt.AsEnumerable().Where(p => p.Field<string>("NSRDJ_NO") == nsrdjNo).ToList();
            if (drs.Count == 0)
            {
                msg = "";
                dr = null;
                return false;
            }
            else
            {
                msg = "";
                dr = drs.First();//获取全部信息
            }
            return true;
        }
        #endregion

        #region 是否属于规范合单计划协议
        /// <summary>
        /// Matches on xy_no, the same column CheckYsxy uses; the table passed in decides which kind
        /// of record is found.
        /// </summary>
        public bool CheckHdxy(System.Data.DataTable dt, string xy_no, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            dr = null;
            //获取是否属于规范数据
            List<DataRow> drs = dt.AsEnumerable().Where(p => p.Field<string>("xy_no") == xy_no).ToList();
            if (drs.Count == 0)
            {
                msg = "";
                dr = null;
                return false;
            }
            dr = drs.First();
            return true;
        }
        #endregion

        #region 是否属于规范公司合同
        /// <summary>
        /// The key is compared against the ht_no column.
        /// </summary>
        public bool CheckGxHt(System.Data.DataTable dt, string ht_no, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            dr = null;
            //获取是否属于规范数据
            List<DataRow> drs = dt.AsEnumerable().Where(p => p.Field<string>("ht_no") == ht_no).ToList();
            if (drs.Count == 0)
            {
                msg = "";
                dr = null;
                return false;
            }
            msg = "";
            dr = drs.First();
            return true;
        }
        #endregion

        #region 是否属于规范开户户名
        /// <summary>
        /// All three of acc_no, khh_mc and hdgs_id must match on one row; a row matching only the
        /// account number is not accepted.
        /// </summary>
        public bool CheckKhh(System.Data.DataTable dt, string acc_no, string khh_mc, string hdgs_id, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            dr = null;
            //获取是否属于规范数据
            List<DataRow> drs = dt.AsEnumerable().Where(p => p.Field<string>("acc_no") == acc_no && p.Field<string>("khh_mc") == khh_mc && p.Field<string>("hdgs_id") == hdgs_id).ToList();
            if (drs.Count == 0)
            {
                msg = "";
                dr = null;
                return false;
            }
            msg = "";
            dr = drs.First();
            return true;
        }
        #endregion

        #region 是否属于规范研究室信息
        /// <summary>
        /// Same xy_no lookup as CheckHdxy, run against whatever table the caller supplies.
        /// </summary>
        public bool CheckYsxy(System.Data.DataTable dt, string xy_no, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            dr = null;
            //获取是否属于规范数据
            List<DataRow> drs = dt.AsEnumerable().Where(p => p.Field<string>("xy_no") == xy_no).ToList();
            if (drs.Count == 0)
            {
                msg = "";
                dr = null;
                return false;
            }
            msg = "";
            dr = drs.First();
            return true;
        }
        #endregion

        #region 是否属于规范港口
        /// <summary>
        /// The key is compared against the NSRDJ_NO column.
        /// </summary>
        public bool CheckGhs(System.Data.DataTable dt, string nsrdj_no, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            dr = null;
            //获取是否属于规范数据
            List<DataRow> drs = dt.AsEnumerable().Where(p => p.Field<string>("NSRDJ_NO") == nsrdj_no).ToList();
            if (drs.Count == 0)
            {
                msg = "";
                dr = null;
                return false;
            }
            msg = "";
            dr = drs.First();
            return true;
        }
        #endregion

        #region 是否属于规范港口，根据港口企业名称
        /// <summary>
        /// The nsrmc argument is compared with the htgs_qymc column as a whole string, so a partial
        /// or differently spaced name finds nothing.
        /// </summary>
        public bool CheckGhsByNsrmc(System.Data.DataTable dt, string nsrmc, out string msg, out DataRow dr)
        {
            msg = string.Empty;
            dr = null;
            //获取是否属于规范数据
            List<DataRow> drs = dt.AsEnumerable().Where(p => p.Field<string>("htgs_qymc") == nsrmc).ToList();

            // A miss returns false with dr null, as in every other Check method.
            if (drs.Count == 0)
            {
                msg = "";
                dr = null;
                return false;
            }
            msg = "";
            dr = drs.First();
            return true;
        }
        #endregion
    }
}
