/*
 * Turns a read-in customs declaration DataSet into one string dictionary per declaration goods
 * line, then checks and flags those entries against base data. wbsj_readxml takes the DataSet from
 * obj[0] and the target dictionary from obj[1], joins head rows to list rows and maps unit codes
 * to names. It adds an entry keyed by a fresh GUID plus declaration number and item number. It
 * then waits until isBaseDataLoaded is set before reading the cmcode and tdcode tables to fill
 * class names and the cmcode_flag and tdcode_flag values. Any exception along the way is logged
 * and ends the method, leaving whatever entries were already added in obj[1].
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class ReadInViewModel : ObservableObject
    {
        //解析数据
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void wbsj_readxml(object[] obj)
        {
            // s and t hold the GUID part and the declaration-plus-item part of each entry key.
            string s = "";
            string t = "";
            DataCheckTdcodeModel dt = null;
            try
            {
                // obj[1] is read later without a length check, so an array with only one element
                // ends in the catch block.
                if (obj.Length > 0 && obj[0] != null)
                {
                    DataSet ds = (DataSet)obj[0];

                    // Unit names are looked up by CODE for three different unit columns of the
                    // goods lines.
                    DataTable code = dbHelper.GetDataSet("SELECT CODE, NAME FROM UNIT_CODE").Tables[0];//单位表
                    // Head tables without a traf_name column get one, so the query below can read
                    // a["traf_name"] for every row. The new column's default is an empty string.
                    if (ds.Tables["bgd_head"].Columns.Contains("traf_name") == false)
                    {
                        ds.Tables["bgd_head"].Columns.Add("traf_name", typeof(string));
                        ds.Tables["bgd_head"].Columns["traf_name"].DefaultValue = "";
                    }

                    // Every head row is paired with every list row, and only pairs with the same
                    // bgd_no are kept. The three unit joins are left joins, so a code missing from
                    // UNIT_CODE gives an empty name. A code listed more than once in UNIT_CODE
                    // repeats the goods line once per match.
                    var list = from a in ds.Tables["bgd_head"].AsEnumerable()
                               from b in ds.Tables["bgd_list"].AsEnumerable()
                               join u1 in code.AsEnumerable() on b["fd_unit"].ToString() equals u1["CODE"].ToString()
                               into g1
                               from c1 in g1.DefaultIfEmpty()
                               join u2 in code.AsEnumerable() on b["no2_fd_unit"].ToString() equals u2["CODE"].ToString()
                               into g2
                               from c2 in g2.DefaultIfEmpty()
                               join u3 in code.AsEnumerable() on b["cj_unit"].ToString() equals u3["CODE"].ToString()
                               into g3
                               from c3 in g3.DefaultIfEmpty()
                               where a["bgd_no"].ToString() == b["bgd_no"].ToString()
                               select new
                               {
                                   // All values are taken as strings through ToString, so later
                                   // numeric steps must parse them again.
                                   hxd_no = a["hxd_no"].ToString(),
                                   bgd_no = a["bgd_no"].ToString(),
                                   spxh = b["spxh"].ToString(),
                                   tdcode = a["tdcode"].ToString(),
                                   yb_amt = b["yb_amt"].ToString(),
                                   cmcode = b["cmcode"].ToString(),
                                   cm_name = b["cm_name"].ToString(),
                                   yb_bz = b["yb_bz"].ToString(),
                                   traf_name = a["traf_name"].ToString(),
                                   bf = a["bf"].ToString(),
                                   bf_type = a["bf_type"].ToString(),
                                   bf_bz = a["bf_bz"].ToString(),
                                   yf = a["yf"].ToString(),
                                   yf_type = a["yf_type"].ToString(),
                                   yf_bz = a["yf_bz"].ToString(),
                                   zf = a["zf"].ToString(),
                                   zf_type = a["zf_type"].ToString(),
                                   zf_bz = a["zf_bz"].ToString(),
                                   fd_qnt = b["fd_qnt"].ToString(),
                                   fd_unit = c1 == null ? "" : c1["NAME"].ToString(),
                                   no2_fd_qnt = b["no2_fd_qnt"].ToString(),
                                   no2_fd_unit = c2 == null ? "" : c2["NAME"].ToString(),
                                   hgdjc_no = a["hgdjc_no"].ToString(),
                                   cj_qnt = b["cj_qnt"].ToString(),
                                   cj_unit = c3 == null ? "" : c3["NAME"].ToString(),
                                   cj_type = b["cj_type"].ToString(),
                                   lj_date = a["lj_date"].ToString(),
                                   ht_no = a["ht_no"].ToString()
                               };

                    // Entries are added to the caller's dictionary, which is also the collection
                    // that every later query in this method reads and updates.
                    Dictionary<string, Dictionary<string, string>> d = (Dictionary<string, Dictionary<string, string>>)obj[1];
                    foreach (var model in list)
                    {
                        //当前报关单商品的信息
                        Dictionary<string, string> bt = new Dictionary<string, string>();

                        // The GUID in "N" format has 32 hex digits and no hyphens. It also becomes
                        // the nb_Id value stored inside the entry.
                        Guid gu = Guid.NewGuid();
                        s = gu.ToString("N");
                        // The item number is padded to two digits: bgd_no "123" with spxh "5"
                        // gives "12305", while spxh "12" stays "12".
                        t = model.bgd_no + model.spxh.PadLeft(2, '0');
                        bt.Add("nb_Id", s);
                        bt.Add("bgd_no", model.bgd_no);//报关单编号
                        bt.Add("hgdjc_no", model.hgdjc_no);//海关单据编号
                        bt.Add("hxd_no", model.hxd_no);//核销单号
                        // Only an eight-character value is reformatted, split as 4-2-2, so
                        // "12345678" becomes "1234-56-78". Any other length is stored as an empty
                        // string.
                        bt.Add("lj_date", model.lj_date.Length == 8 ? model.lj_date.Substring(0, 4) + "-" + model.lj_date.Substring(4, 2) + "-" + model.lj_date.Substring(6, 2) : "");//归并日期
                        bt.Add("ht_no", model.ht_no);//合同号
                        bt.Add("cj_type", model.cj_type);//采集类型
                        bt.Add("yf", model.yf);//运费
                        bt.Add("yf_type", model.yf_type);//运费类型
                        // The three fee currency fields and the goods currency field are all
                        // passed through jx before they are stored.
                        bt.Add("yf_bz", jx(model.yf_bz));//运费币制
                        bt.Add("bf", model.bf);//保费
                        bt.Add("bf_type", model.bf_type);//保费类型
                        bt.Add("bf_bz", jx(model.bf_bz));//保费币制
                        bt.Add("zf", model.zf);//杂费
                        bt.Add("zf_type", model.zf_type);//杂费类型
                        bt.Add("zf_bz", jx(model.zf_bz));//杂费币制
                        bt.Add("tdcode", model.tdcode);//备案号
                        bt.Add("spxh", model.spxh);//商品序号
                        bt.Add("cmcode", model.cmcode);//商品编码
                        // ori_cmcode keeps the code exactly as read, and the second class-name
                        // pass joins on it.
                        bt.Add("ori_cmcode", model.cmcode);
                        bt.Add("cm_name", model.cm_name);//商品名称
                        bt.Add("yb_bz", jx(model.yb_bz));//清报币制
                        bt.Add("yb_amt", model.yb_amt);//实际清报数量
                        bt.Add("fd_unit", model.fd_unit);//法定单位
                        bt.Add("fd_qnt", model.fd_qnt);//法定数量
                        bt.Add("no2_fd_unit", model.no2_fd_unit);//第二法定单位
                        bt.Add("no2_fd_qnt", model.no2_fd_qnt);//第二法定数量
                        bt.Add("cj_unit", model.cj_unit);//采集单位
                        bt.Add("cj_qnt", model.cj_qnt);//采集数量
                        bt.Add("traf_name", model.traf_name);//运输工具
                        // Every new entry starts with is_check set to "0".
                        bt.Add("is_check", "0");

                        // Each of the three fees is scaled by its type: "TYPE_A" multiplies by
                        // 10000 and "TYPE_B" by 100. For example, yf "1.5" becomes "15000" or
                        // "150", and any other type keeps the value as read. A non-numeric value
                        // with one of these types makes Convert.ToDecimal throw, which ends the
                        // whole method.
                        if (model.yf_type.Equals("TYPE_A"))
                        {
                            bt["yf"] = ((Convert.ToDecimal(model.yf)) * Convert.ToDecimal(10000)).ToString();
                        }
                        else if (model.yf_type.Equals("TYPE_B"))
                        {
                            bt["yf"] = ((Convert.ToDecimal(model.yf)) * Convert.ToDecimal(100)).ToString();
                        }
                        if (model.bf_type.Equals("TYPE_A"))
                        {
                            bt["bf"] = ((Convert.ToDecimal(model.bf)) * Convert.ToDecimal(10000)).ToString();
                        }
                        else if (model.bf_type.Equals("TYPE_B"))
                        {
                            bt["bf"] = ((Convert.ToDecimal(model.bf)) * Convert.ToDecimal(100)).ToString();
                        }
                        if (model.zf_type.Equals("TYPE_A"))
                        {
                            bt["zf"] = ((Convert.ToDecimal(model.zf)) * Convert.ToDecimal(10000)).ToString();
                        }
                        else if (model.zf_type.Equals("TYPE_B"))
                        {
                            bt["zf"] = ((Convert.ToDecimal(model.zf)) * Convert.ToDecimal(100)).ToString();
                        }

                        // cmclass_name starts out equal to cm_name. The later passes treat that
                        // equality as meaning no class name has been found yet.
                        bt.Add("cmclass_name", model.cm_name);//商品分类名称

                        // The key is "nb" followed by the GUID and then t, so two goods lines with
                        // the same declaration and item number still get separate entries.
                        d.Add("nb" + s + t, bt);
                    }
                    // Polls every 500 ms with no timeout until the base data is flagged as loaded.
                    // The cmcode and tdcode tables read below depend on that data.
                    while (true)
                    {
                        if (isBaseDataLoaded)
                            break;
                        MyComFunc.Wait(500);
                    }

                    //按商品编码取分类名称
                    var list2 = from a in d.Values.AsEnumerable()
                                join b in cmcode.AsEnumerable() on a["cmcode"] equals b["CMCODE"].ToString()
                                where a["cmclass_name"] != b["CMCLASS_NAME"].ToString()
                                select new
                                {
                                    // item is the entry dictionary itself, so assigning to it
                                    // below changes the entry stored in d.
                                    item = a,
                                    cmname = b["CMCLASS_NAME"].ToString()
                                };
                    foreach (var model in list2)
                        model.item["cmclass_name"] = model.cmname;

                    // The second pass only covers entries whose class name still equals the goods
                    // name. It takes CMCLASS_NAME from the first cmcode row found for ori_cmcode.
                    var list3 = from a in d.Values.AsEnumerable().Where(m => m["cmclass_name"] == m["cm_name"])
                                join b in cmcode.AsEnumerable().GroupBy(m => m["CMCODE"].ToString(), m => m) on a["ori_cmcode"] equals b.Key
                                select new
                                {
                                    item = a,
                                    cmname = b.First()["CMCLASS_NAME"].ToString()
                                };
                    foreach (var model in list3)
                        model.item["cmclass_name"] = model.cmname;

                    //商品编码校验
                    var list4 = (from a in d.Values
                                 join b in cmcode.AsEnumerable() on a["cmcode"] equals b["CMCODE"].ToString()
                                 where b["IS_VALID"].ToString() == "0"
                                 select a).Distinct();
                    // An entry is flagged when any cmcode row with its code has IS_VALID "0".
                    // Distinct compares dictionaries by reference, so an entry matched by several
                    // rows is counted only once.
                    foreach (Dictionary<string, string> model in list4)
                        model["cmcode_flag"] = "1";

                    //备案号校验
                    var list5 = (from a in d.Values.Where(m => m["tdcode"] != "")
                                 join b in cmcode.AsEnumerable() on a["cmcode"] equals b["CMCODE"].ToString()
                                 where b["IS_TDCODE"].ToString() == "0"
                                 select a).Distinct();
                    foreach (Dictionary<string, string> model in list5)
                        model["tdcode_flag"] = "1";

                    // An entry is also flagged when its tdcode row in the tdcode table has
                    // IS_VALID "0", but only if its cmcode is found in the cmcode table.
                    var list6 = (from a in d.Values.Where(m => m["tdcode"] != "")
                                 join b in cmcode.AsEnumerable() on a["cmcode"] equals b["CMCODE"].ToString()
                                 join c in tdcode.AsEnumerable() on a["tdcode"] equals c["TDCODE"].ToString()
                                 where c["IS_VALID"].ToString() == "0"
                                 select a).Distinct();
                    foreach (Dictionary<string, string> model in list6)
                        model["tdcode_flag"] = "1";

                    // Entries whose tdcode row has any IS_VALID other than "0" are checked again
                    // against the tax-rebate code list.
                    var list7 = (from a in d.Values.Where(m => m["tdcode"] != "")
                                 join b in cmcode.AsEnumerable() on a["cmcode"] equals b["CMCODE"].ToString()
                                 join c in tdcode.AsEnumerable() on a["tdcode"] equals c["TDCODE"].ToString()
                                 where c["IS_VALID"].ToString() != "0"
                                 select a).Distinct();
                    // Count() runs the query once here and again in the foreach, because list7 is
                    // a deferred query.
                    if (list7.Count() > 0)
                    {
                        List<DataCheckTdcodeModel> tdcodeList = new List<DataCheckTdcodeModel>();
                        List<string> taxRebateTdcodes = new OptionXmlCommon().GetIsTaxRebateByTdcodes();
                        // Only Tdcode is set on each model, so IsCheck and IsTaxRebate keep the
                        // values that DataCheckTdcodeModel gives them.
                        taxRebateTdcodes.ForEach(m => tdcodeList.Add(new DataCheckTdcodeModel { Tdcode = m }));
                        foreach (Dictionary<string, string> item in list7)
                        {
                            // A tdcode that is not in the list is skipped, so its flag stays as
                            // the earlier checks left it.
                            dt = tdcodeList.Where(m => m.Tdcode == item["tdcode"]).FirstOrDefault();
                            if (dt == null)
                                continue;
                            // This step runs after the earlier checks, so an empty string here
                            // clears a "1" that an earlier check may have set. The flag ends as
                            // "1" only when IsCheck is true and IsTaxRebate is false.
                            if (!dt.IsCheck)
                                item["tdcode_flag"] = "";
                            else if (dt.IsTaxRebate)
                                item["tdcode_flag"] = "";
                            else
                                item["tdcode_flag"] = "1";
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                // A failure is logged and not rethrown, so the caller gets no signal beyond a
                // partly filled dictionary.
                Log.Error(ex, "解析核销单失败！");
            }
        }

    }
}
