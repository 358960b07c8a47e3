/*
 * Fills a spreadsheet row's personal-number fields from the Collections_Cmcode table for one
 * calendar day. When isSbcmcode is off and the row has an sbcmcode, that code is first mapped to a
 * cmcode. The row's ownercode is then looked up to fill cmcode, name and, when isSbcmcode is on,
 * sbcmcode. Lookups are memoized in xlxSiWJyUm, keyed by the code followed by the day as yyyyMMdd,
 * so repeated rows skip the table scan.
 */
using DetailEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_DetailCollectingApp;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 专门对应出离退回人员的个人编号等数据
        /// </summary>
        /// <param name="dic">表格行数据</param>
        /// <returns>是否需要继续处理当前的循环</returns>
        private bool setValue(Dictionary<string, object> dic, out DataRow drOut, string date)
        {

            DataRow dr;
            EnumerableRowCollection<DataRow> rows;
            // Only the day counts: rows are matched on lastupdatetime.Date, and the cache key uses
            // the eight-digit yyyyMMdd form, so any time of day for code "A100" gives the same
            // key.
            DateTime lj_date = CommonFunctions.ToDateTime(date).Date;
            //处理人社局人员编号数据的问题 
            if (dic.ContainsKey("sbcmcode") && !isSbcmcode)
            {
                if (!string.IsNullOrEmpty(dic["sbcmcode"].ToString()))
                {
                    //先在缓存里面进行查找解决数据库查询效率的问题
                    if (xlxSiWJyUm.ContainsKey(dic["sbcmcode"].ToString() + lj_date.ToString("yyyyMMdd")))
                    {
                        // A cached null marks an earlier miss, so a repeated unknown sbcmcode is
                        // not searched again but still gets cleared.
                        dr = xlxSiWJyUm[dic["sbcmcode"].ToString() + lj_date.ToString("yyyyMMdd")];
                        if (dr != null)
                        {
                            dic["cmcode"] = dr["cmcode"];
                        }
                        else
                        {
                            dic["sbcmcode"] = "";
                            dic["cmcode"] = "";
                        }
                    }
                    else
                    {
                        // The sbcmcode must match and the row's last update must fall on the same
                        // day; if several rows match, only the first is used.
                        rows = Collections_Cmcode.AsEnumerable().Where(P => P.Field<string>("sbcmcode") == dic["sbcmcode"].ToString()
                                && P.Field<DateTime>("lastupdatetime").Date == lj_date);
                        if(rows.Any())
                        {
                            xlxSiWJyUm.Add(dic["sbcmcode"].ToString() + lj_date.ToString("yyyyMMdd"),rows.FirstOrDefault());
                            dic["cmcode"] = rows.FirstOrDefault()["cmcode"];
                        }
                        else
                        {
                            // The miss is cached as null, so later rows with this sbcmcode and day
                            // take the cleared branch at once.
                            xlxSiWJyUm.Add(dic["sbcmcode"].ToString() + lj_date.ToString("yyyyMMdd"), null);
                            dic["sbcmcode"] ="";
                            dic["cmcode"] = "";
                        }
                    }
                }
                else
                {
                    // A blank sbcmcode also blanks cmcode, so no stale cmcode is carried into the
                    // owner lookup below.
                    dic["sbcmcode"] = "";
                    dic["cmcode"] = "";
                }
               
            }
            // Ownercode keys share the cache with sbcmcode keys; the value is the matching table
            // row, or null after a miss.
            if (xlxSiWJyUm.ContainsKey(dic["ownercode"].ToString() + lj_date.ToString("yyyyMMdd")))
            {


            dr = xlxSiWJyUm[dic["ownercode"].ToString() + lj_date.ToString("yyyyMMdd")];
                if (dr != null)
                {
                    //增加两个详细信息列 唯一部编号和个人编号
                    if (SelectedEntityName.Equals("_Leave") || SelectedEntityName.Equals("_Back"))
                    {
                        // For _Leave and _Back, a cmcode already present, such as one set from
                        // sbcmcode above, is kept. Other entities always take cmcode from the
                        // owner's row.
                        if (!dic.Keys.Contains("cmcode") || string.IsNullOrEmpty(dic["cmcode"].ToString()))
                        {
                            dic["cmcode"] = dr["cmcode"];
                        }
                    }
                    else
                    {
                        dic["cmcode"] = dr["cmcode"];
                    }
                    if (dic.Keys.Contains("name"))
                        dic["name"] = dr["name"];
                    //增加对敬带的处理
                    if (isSbcmcode)
                    {
                        // In this mode the sbcmcode step above was skipped. Here sbcmcode is set
                        // to the matched row's ownercode and cmcode is overwritten, whatever the
                        // entity.
                        if (dic.Keys.Contains("sbcmcode"))
                        {
                            dic["sbcmcode"] = dr["ownercode"];
                            dic["cmcode"] = dr["cmcode"];
                        }
                    }

                    drOut = dr;
                    return true;
                }
                else
                {
                    // False tells the caller that no row exists for this owner on this day.
                    drOut = null;
                    return false;
                }
            }
                // On a hit the row is cached. On no match nothing is cached, unlike the sbcmcode
                // path, so the same owner and day are searched again next time.
                EnumerableRowCollection<DataRow> result = Collections_Cmcode.AsEnumerable().Where(P => P.Field<string>("ownercode") == dic["ownercode"].ToString()
                               && P.Field<DateTime>("lastupdatetime").Date == lj_date);

                if (result.Any())
                {
                    xlxSiWJyUm.Add(dic["ownercode"].ToString() + lj_date.ToString("yyyyMMdd"), result.FirstOrDefault());
                    //增加两个详细信息列 唯一部编号和个人编号
                    if (SelectedEntityName.Equals("_Leave") || SelectedEntityName.Equals("_Back"))
                    {
                        if (!dic.Keys.Contains("cmcode") || string.IsNullOrEmpty(dic["cmcode"].ToString()))
                        {
                            dic["cmcode"] = result.First()["cmcode"];
                        }
                    }
                    else
                    {
                        dic["cmcode"] = result.First()["cmcode"];
                    }

                    if (dic.Keys.Contains("name"))
                        dic["name"] = result.First()["name"];
                    //增加对敬带的处理
                    if (isSbcmcode)
                    {
                        if (dic.Keys.Contains("sbcmcode"))
                        {
                            dic["sbcmcode"] = result.First()["ownercode"];
                            dic["cmcode"] = result.First()["cmcode"];
                        }
                    }
                    // The same row that was just cached is handed back through drOut.
                    drOut = result.First();
                    return true;
                }
                drOut = null;
                return false;

        }

    }
}
