/*
 * Reloads the in-memory collections behind the document-matching grids from the database. When its
 * flag is true, RefreshMatchingDocumentsData rebuilds the bgd collections: it queries them through
 * GetDataBgdInfo, sorts them, resets tz_ydje, overlays values from the Get_Sysinfo_kz rows whose
 * matchingzdbh is "kdje", enriches the rows from CollectionCmcodeInfo and then derives the DBTS
 * subset. When the flag is false, it rebuilds the Fp collections from GetDataFpInfo and, if
 * IsHaveDZPDFunction is set, pairs each invoice with ledger rows from GetDataFpInfo_Dz. Every
 * result is written into shared GlobalSystemParam collections through
 * DataGridQuickUpdate.CopyCollection. UpdateKzlx reads the same Get_Sysinfo_kz data, joins its
 * first column into a comma-separated string and passes that to RdxxFkUpdInfo, while Get_qylxcode
 * builds a fixed table in memory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Data;
using System.Net;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using System.Web.Script.Serialization;
using System.Drawing.Imaging;
using System.Collections;
using HtmlAgilityPack;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Data.OleDb;
using ThoughtWorks.QRCode.Codec;
using ZXing.Common;
using WelveLio;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ExchangeRateEntities;
using EvmeBex;
using Entities.PlatFormEntities;
using DetailEntities;
using DataAccess_SystemInfo;
using System.Data.Common;
using Entities.YCSBEntities;
using ETRIMP_InterfaceClassLibraryLogic;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        #region 更新匹配单据
        #region 更新报关单匹配信息
        /// <summary>
        /// 报关单匹配单证信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshMatchingDocumentsData(bool _isBgd)
        {
            // Any exception is shown through PubFuncHelper.ShowError and the method returns
            // normally, so a caller cannot tell a partial refresh from a complete one.
            try
            {
                // True refreshes only the bgd collections and false only the Fp collections; the
                // other set is left untouched.
                if (_isBgd)
                {
                    var newcollection = GlobalSystemParam.BgdCollectionNew;

                    IList<NewMatchingBgdModel> listBgd = GetDataBgdInfo<NewMatchingBgdModel>();
                    // Sorting by tz_djbh and then tz_bgdh fixes the row order in BgdCollectionNew
                    // and in every collection later derived from it.
                    var lBgd = listBgd.OrderBy(l => l.tz_djbh).ThenBy(l => l.tz_bgdh);
                    // The rows are copied into the existing collection instance rather than
                    // replacing it, so anything holding a reference to BgdCollectionNew keeps the
                    // same object.
                    DataGridQuickUpdate.CopyCollection(newcollection, new ObservableCollection<NewMatchingBgdModel>(lBgd));

                    //报关单号匹配金额赋值重置
                    foreach (NewMatchingBgdModel item in GlobalSystemParam.BgdCollectionNew)
                    {
                        // Seeding tz_ydje with TzCmcode gives every row a value; rows that no kdje
                        // setting matches below keep this default.
                        item.tz_ydje = item.TzCmcode;
                    }

                    //报关单号匹配输入单证
                    using (DataSet dsBgd = Get_Sysinfo_kz())
                    {
                        // A null or empty DataSet skips the overlay, so the TzCmcode defaults
                        // remain.
                        if (dsBgd != null && dsBgd.Tables != null && dsBgd.Tables.Count > 0)
                        {
                            var bgdcoll = GlobalSystemParam.BgdCollectionNew.AsEnumerable();
                            var SysInfoCollection = dsBgd.Tables[0].AsEnumerable();
                            // This is an inner join, so only rows whose TzCmcode equals a
                            // setting's mainzdbh, with matchingzdbh "kdje", take part. If several
                            // settings match one row, they are applied in turn and the last
                            // non-blank zdlx wins.
                            var listBgdkd = from r1 in bgdcoll
                                            join r2 in SysInfoCollection
                                            on r1.TzCmcode equals r2.Field<string>("mainzdbh")
                                            where r2.Field<string>("matchingzdbh") == "kdje"
                                            select new { r1, zdlx = r2.Field<string>("zdlx") };
                            foreach (var item in listBgdkd)
                            {
                                // A blank zdlx leaves the existing tz_ydje in place instead of
                                // clearing it.
                                if (string.IsNullOrWhiteSpace(item.zdlx))
                                {
                                    continue;
                                }

                                item.r1.tz_ydje = item.zdlx;
                            }
                        }
                    }
                    //税则名称匹配单证信息
                    var CmcodeListBgd = GlobalSystemParam.BgdCollectionNew.AsEnumerable();
                    var CmcodeListFp = GlobalSystemParam.CollectionCmcodeInfo.AsEnumerable();

                    // The group join is flattened with "from p in ps", so rows with no matching
                    // Code1 yield no pairs and stay unchanged. A row that matches several entries
                    // is overwritten by each of them in order.
                    var cmcodeJoinList = from r1 in CmcodeListBgd
                                         join r2 in CmcodeListFp
                                         on r1.TzCmcode equals r2.Code1 into ps
                                         from p in ps
                                         select new { r1, p };

                    if (cmcodeJoinList != null && cmcodeJoinList.Any())
                    {
                        foreach (var item in cmcodeJoinList)
                        {
                            if (item.p == null)
                                continue;

                            item.r1.tz_djbh = item.p.MRN;
                            // Name is URL-decoded before it is assigned for display.
                            item.r1.tz_cmcode_mc = WebUtility.UrlDecode(item.p.Name);
                            item.r1.tz_cmcode_num = item.p.HsUnit;
                            item.r1.tz_cmcode_Unit = item.p.HsUnitNm;
                        }
                    }

                    // The DBTS subset is taken after tz_djbh may have been replaced by MRN above,
                    // so it reflects the enriched values. The test is case-insensitive through
                    // ToUpper; for example "abc-dbts-1" qualifies, and a null tz_djbh is excluded.
                    DataGridQuickUpdate.CopyCollection(GlobalSystemParam.BgdCollectionNewDbts, new ObservableCollection<NewMatchingBgdModel>(GlobalSystemParam.BgdCollectionNew.Where(a => a.tz_djbh != null && a.tz_djbh.ToUpper().IndexOf("DBTS", 0) >= 0)));
                }
                else
                {
                    #region MyRegion

                    // The Zdpd, Dbts and Zyck collections are filled from this same result, each
                    // as its own copy.
                    var listFp = GetDataFpInfo<NewMatchingFpModel>();
                    DataGridQuickUpdate.CopyCollection(GlobalSystemParam.FpCollectionNew, new ObservableCollection<NewMatchingFpModel>(listFp));

                    //发票清单赋值生成
                    DataGridQuickUpdate.CopyCollection(GlobalSystemParam.FpCollectionNewDbts, new ObservableCollection<NewMatchingFpModel>(GlobalSystemParam.FpCollectionNew));

                    //借用变量
                    DataGridQuickUpdate.CopyCollection(GlobalSystemParam.FpCollectionNewZyck, new ObservableCollection<NewMatchingFpModel>(GlobalSystemParam.FpCollectionNew));

                    //增值税发票底账赋值
                    if (GlobalSystemParam.IsHaveDZPDFunction)
                    {
                        //增值税发票底账赋值
                        DataGridQuickUpdate.CopyCollection(GlobalSystemParam.FpCollectionNewZdpd, new ObservableCollection<NewMatchingFpModel>(GlobalSystemParam.FpCollectionNew));

                        // This builds the IN-list for the ledger query from invoice_code plus
                        // invoice_no, doubling embedded single quotes. For example, code "A1" with
                        // number "0007" appends ,'A10007', and the leading comma is removed at the
                        // query call.
                        StringBuilder sbFpNo = new StringBuilder();
                        foreach (NewMatchingFpModel item in GlobalSystemParam.FpCollectionNewZdpd)
                        {
                            sbFpNo.AppendFormat(",'{0}'", (item.invoice_code + item.invoice_no).Replace("'", "''"));
                        }

                        // The length is zero only when FpCollectionNewZdpd is empty; in that case
                        // no query runs and the collection is reset to empty.
                        if (sbFpNo.Length > 0)
                        {
                            var listDz = GetDataFpInfo_Dz<NewMatchingFpModel>(sbFpNo.Remove(0, 1).ToString()).ToList();

                            //增值税底账
                            for (int i = GlobalSystemParam.FpCollectionNewZdpd.Count - 1; i >= 0; i--)
                            {
                                // The loop runs backwards so that RemoveAt(i) does not shift
                                // indices still to be visited. The match compares invoice_no and
                                // invoice_code as separate fields, not the concatenated key used
                                // in the query.
                                var queryDz = from dz in listDz
                                              where dz.invoice_no == GlobalSystemParam.FpCollectionNewZdpd[i].invoice_no
                                              && dz.invoice_code == GlobalSystemParam.FpCollectionNewZdpd[i].invoice_code //联查
                                              select dz;
                                // A matched invoice gets all of its ledger rows in VatInvoiceDz,
                                // and an unmatched one is removed. As a result,
                                // FpCollectionNewZdpd ends up holding only invoices that have
                                // ledger rows.
                                if (queryDz.Any())
                                {
                                    //赋值
                                    GlobalSystemParam.FpCollectionNewZdpd[i].VatInvoiceDz = queryDz.ToList();
                                }
                                else
                                {
                                    GlobalSystemParam.FpCollectionNewZdpd.RemoveAt(i);
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            DataGridQuickUpdate.CopyCollection(GlobalSystemParam.FpCollectionNewZdpd, new ObservableCollection<NewMatchingFpModel>());
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The error is reported here and not rethrown, so collections refreshed before the
                // failure keep their new contents.
                PubFuncHelper.ShowError(ex, "刷新匹配单据！");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> GetDataBgdInfo<T>()
        {
            // The BGD_LIST text runs unfiltered through a new DataOperate, which maps its rows to
            // T.
            string strSql = BaseSqlText.BGD_LIST;

            DataOperate daOper = new DataOperate();
            IList<T> list = daOper.QueryData<T>(strSql);
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> GetDataFpInfo<T>()
        {
            // The FP_LIST text runs unfiltered in the same way as the bgd query.
            string strSql = BaseSqlText.FP_LIST;

            DataOperate daOper = new DataOperate();
            IList<T> list = daOper.QueryData<T>(strSql);
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> GetDataFpInfo_Dz<T>(string zyfp = "")
        {
            string strSql = BaseSqlText.VATINVOICE_LIST_Dz;
            //搜索条件
            if (!string.IsNullOrEmpty(zyfp))
            {
                // The caller must pass values that are already quoted and comma-separated; an
                // empty zyfp returns the unfiltered list.
                strSql += string.Format(" where zyfp in ({0}) ", zyfp);
            }
            DataOperate daOper = new DataOperate();
            IList<T> list = daOper.QueryData<T>(strSql);
            return list;
        }
        #endregion

        #region 系统信息参数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Get_qylxcode()
        {
            // The four rows each map one tz_cmcode field to the zdlx "qylx". Each row's mainzdbh
            // primary key is a fresh GUID, so the rows never collide.
            DataSet ds = new DataSet();
            DataTable dt = null;
            dt = new DataTable();

            dt.Columns.Add("mainzdbh", Type.GetType("System.String"));
            dt.PrimaryKey = new DataColumn[]
             {
                 dt.Columns["mainzdbh"]
             };

            dt.Columns.Add("matchingzdbh", Type.GetType("System.String"));
            dt.Columns.Add("zdlx", Type.GetType("System.String"));

            dt.Rows.Add(new object[] { Guid.NewGuid().ToString(), "tz_cmcode", "qylx" });
            dt.Rows.Add(new object[] { Guid.NewGuid().ToString(), "tz_cmcode_mc", "qylx" });
            dt.Rows.Add(new object[] { Guid.NewGuid().ToString(), "tz_cmcode_num", "qylx" });
            dt.Rows.Add(new object[] { Guid.NewGuid().ToString(), "tz_cmcode_Unit", "qylx" });

            ds.Tables.Add(dt);
            // The table is renamed to "qylxcode", so callers can look it up by that name.
            ds.Tables[0].TableName = "qylxcode";
            return ds;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Get_Sysinfo_kz()
        {
            string sql;

            sql = new BaseSqlText().lSql_SysInfo_Kz;
            // The result is cast to DataSet, so a null result passes through as null, which the
            // callers check for.
            object ctrl = sqlHelper.ExecuteDataSet(sql);

            return (DataSet)ctrl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RdxxFkUpdInfo(string kzlx)
        {
            string sql;

            // kzlx is inserted into the RdxxFkUpdInfo template with string.Format, and the
            // template decides how it is used.
            sql = string.Format(new BaseSqlText().RdxxFkUpdInfo, kzlx);
            sqlHelper.ExecuteSql(sql);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateKzlx()
        {
            DataSet dsSysInfo;
            String strSysInfo = string.Empty;

            // A null DataSet, a DataSet with no tables or a table with no rows all lead to
            // RdxxFkUpdInfo being called with an empty string.
            dsSysInfo = Get_Sysinfo_kz();
            if (dsSysInfo == null)
            {
                RdxxFkUpdInfo(strSysInfo);
                return;
            }

            if (dsSysInfo.Tables.Count == 0)
            {
                RdxxFkUpdInfo(strSysInfo);
                return;
            }

            if (dsSysInfo.Tables[0].Rows.Count == 0)
            {
                RdxxFkUpdInfo(strSysInfo);
                return;
            }

            if (dsSysInfo.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsSysInfo.Tables[0].Rows)
                {
                    // The first column of each row is appended with a trailing comma. For example,
                    // rows "a" and "b" give "a,b,", which TrimEnd turns into "a,b".
                    strSysInfo = strSysInfo + dr[0].ToString() + ",";
                }

                RdxxFkUpdInfo(strSysInfo.TrimEnd(','));
            }
            else
            {
                RdxxFkUpdInfo(strSysInfo);
            }
        }
        #endregion

        #endregion
    }
}
