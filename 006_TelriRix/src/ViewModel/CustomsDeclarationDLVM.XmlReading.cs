/*
 * Parses a customs declaration XML message into a DataSet and flattens it into one dictionary per
 * goods line, keyed by declaration number plus a three-digit item sequence. Each Body row is
 * paired with the Head row that shares its bgd_no, and its unit codes are looked up in
 * GlobalSystemParam.UnitCodeList. Fields are copied under Chinese display keys, with dates
 * reformatted and fee rates scaled by their type code. An option read through OptionXMLManager
 * decides whether the record number field is included. Malformed XML, a missing table, a null
 * field or a duplicate key is logged, and the whole result becomes null.
 */
using Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using ETRIMP_Common;
using ElraDor.Helper;
using EvmeBex;
using System.IO;



namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationDLVM : ObservableObject
    {

        #region 读取报文返回Dictionary

        /// <summary>
        /// 读取xml返回dic
        /// </summary>
        /// <param name="xmlstr"></param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, object>> ReadJsonXmlForDic(string xmlstr)
        {
            // Everything below is inside this try, including the deferred query that only runs in
            // the foreach, so any exception ends in the catch and returns null rather than a
            // partial dictionary.
            try
            {
                DataSet ds = new DataSet();

                // ReadXml infers tables from element names. The code below expects tables named
                // "Body" and "Head", and if either is absent the indexer returns null and the next
                // access throws.
                ds.ReadXml(new StringReader(xmlstr));

                Dictionary<string, Dictionary<string, object>> dic = new Dictionary<string, Dictionary<string, object>>();

                if (ds != null)
                {
                    //根据商品备案批文序号来确分是否要显示备案号。返回结果放到这两个变量里面。
                    bool HtNoFlag = false;
                    bool InvNoFlag = false;
                    OptionXMLManager opxmlmanager = new OptionXMLManager();
                    // Both flags are filled from stored options; only HtNoFlag is read further
                    // down.
                    opxmlmanager.GetHtNoForInvNo(out HtNoFlag, out InvNoFlag);

                    #region 临时增加的逻辑，如果表头里面没有这一列，先增加一列。

                    //判断表中是否含有列
                    if (!ds.Tables["Body"].Columns.Contains("traf_name"))
                    {
                        // Field<string>("traf_name") in the query throws when the column does not
                        // exist, so the column is created here for messages that lack it.
                        ds.Tables["Body"].Columns.Add("traf_name", Type.GetType("System.String"));
                        //放上默认值
                        ds.Tables["Body"].Columns["traf_name"].DefaultValue = "";
                    }


                    #endregion

                    // Every Body row is paired with every Head row, and the where clause keeps
                    // only pairs with equal bgd_no. A body line with no matching head is dropped,
                    // and one matching two heads appears twice. Each unit code is left-joined to
                    // UnitCodeList, so a code with no entry, including a null code, becomes "". A
                    // code listed twice in UnitCodeList repeats the row.
                    var QueryList = from od in ds.Tables["Body"].AsEnumerable()
                                    from hd in ds.Tables["Head"].AsEnumerable()
                                    join u in GlobalSystemParam.UnitCodeList.AsEnumerable()
                                    on od.Field<string>("fd_unit") equals u.unitcode
                                    into gj
                                    from fdUnit in gj.DefaultIfEmpty()
                                    join u1 in GlobalSystemParam.UnitCodeList.AsEnumerable()
                                    on od.Field<string>("no2_fd_unit") equals u1.unitcode
                                    into gj1
                                    from no2Unit in gj1.DefaultIfEmpty()
                                    join u2 in GlobalSystemParam.UnitCodeList.AsEnumerable()
                                    on od.Field<string>("cj_unit") equals u2.unitcode
                                    into gj2
                                    from cjUnit in gj2.DefaultIfEmpty()
                                    where hd.Field<string>("bgd_no") == od.Field<string>("bgd_no")
                                    select new
                                    {
                                        bgd_no = od.Field<string>("bgd_no"),
                                        hgdjc_no = hd.Field<string>("hgdjc_no"),
                                        hxd_no = hd.Field<string>("hxd_no"),
                                        lj_date = hd.Field<string>("lj_date"),
                                        ht_no = hd.Field<string>("ht_no"),
                                        cj_type = hd.Field<string>("cj_type"),
                                        yf = hd.Field<string>("yf"),
                                        yf_type = hd.Field<string>("yf_type"),
                                        yf_bz = hd.Field<string>("yf_bz"),
                                        bf = hd.Field<string>("bf"),
                                        bf_type = hd.Field<string>("bf_type"),
                                        bf_bz = hd.Field<string>("bf_bz"),
                                        zf = hd.Field<string>("zf"),
                                        zf_type = hd.Field<string>("zf_type"),
                                        zf_bz = hd.Field<string>("zf_bz"),
                                        tdcode = hd.Field<string>("tdcode"),
                                        spxh = od.Field<string>("spxh"),
                                        cmcode = od.Field<string>("cmcode"),
                                        cm_name = od.Field<string>("cm_name"),
                                        yb_bz = od.Field<string>("yb_bz"),
                                        yb_amt = od.Field<string>("yb_amt"),
                                        fd_unit = fdUnit == null ? "" : fdUnit.unitcode,
                                        fd_qnt = od.Field<string>("fd_qnt"),
                                        no2_fd_unit = no2Unit == null ? "" : no2Unit.unitcode,
                                        no2_fd_qnt = od.Field<string>("no2_fd_qnt"),
                                        cj_unit = cjUnit == null ? "" : cjUnit.unitcode,
                                        cj_qnt = od.Field<string>("cj_qnt"),
                                        traf_name = od.Field<string>("traf_name")
                                    };

                    // The query is executed here, one joined row at a time.
                    foreach (var item in QueryList)
                    {
                        Dictionary<string, object> dicaa = new Dictionary<string, object>();
                        string guid = Guid.NewGuid().ToString("D");
                        // spxh is left-padded with zeros to three characters, so bgd_no "X1" with
                        // spxh "7" gives key "X1007". A repeated key makes dic.Add throw, which
                        // turns the whole read into null.
                        string key = item.bgd_no + item.spxh.PadLeft(3, '0');
                        dicaa.Add("guid", guid);
                        dicaa.Add("黄页序号", item.bgd_no);
                        dicaa.Add("待处理单号", item.hgdjc_no);
                        dicaa.Add("运抵报关单", item.hxd_no);
                        // Only an eight-character value laid out as YYYYMMDD is split into
                        // YYYY-MM-DD. Any other length gives "", and a null date throws.
                        dicaa.Add("录入日期", item.lj_date.Length != 8 ? "" : item.lj_date.Substring(0, 4) + "-" + item.lj_date.Substring(4, 2) + "-" + item.lj_date.Substring(6, 2));
                        dicaa.Add("合同编号", item.ht_no);
                        dicaa.Add("运费(QRS)", item.ht_no);
                        // Deal type "3" is stored as "2"; every other code passes through
                        // unchanged.
                        if (item.cj_type.Equals("3"))
                        {
                            dicaa.Add("成交方式", "2");
                        }
                        else
                        {
                            dicaa.Add("成交方式", item.cj_type);
                        }
                        dicaa.Add("成交费率", item.yf);
                        dicaa.Add("成交费率类型", item.yf_type);
                        // ToUpper throws on a null currency code, and this aborts the whole read
                        // through the catch; the same holds for the other currency fields below.
                        dicaa.Add("成交费率币制", item.yf_bz.ToUpper());
                        dicaa.Add("成交保费", item.bf);
                        dicaa.Add("成交保费类型", item.bf_type);
                        dicaa.Add("成交保费币制", item.bf_bz.ToUpper());
                        dicaa.Add("成交杂费", item.zf);
                        dicaa.Add("成交杂费类型", item.zf_type);
                        dicaa.Add("成交杂费币制", item.zf_bz.ToUpper());
                        dicaa.Add("贸易国", item.tdcode);
                        dicaa.Add("商品序号", item.spxh);
                        dicaa.Add("原产国", item.cmcode);
                        dicaa.Add("产销国", item.cmcode);
                        dicaa.Add("原产国(地区)名称", item.cm_name);
                        dicaa.Add("成交币种", item.yb_bz.ToUpper());
                        dicaa.Add("成交总价", item.yb_amt);
                        dicaa.Add("计量单位(申报数量)", item.fd_unit);
                        dicaa.Add("申报数量", item.fd_qnt);
                        dicaa.Add("计量单位(第2法定数量)", item.no2_fd_unit);
                        dicaa.Add("第2法定数量", item.no2_fd_qnt);
                        dicaa.Add("计量单位(成交数量)", item.cj_unit);
                        dicaa.Add("成交数量", item.cj_qnt);
                        dicaa.Add("traf_name", item.traf_name);


                        // Type "4" divides by 10000 and type "2" divides by 100, so a yf of "500"
                        // becomes 0.05 with type 4 and 5 with type 2. Any other type keeps the raw
                        // string, so this entry may hold either a string or a decimal.
                        if (item.yf_type == "4")//如果运费类型为百分比就让他除以10000
                        {
                            dicaa["成交费率"] = CommonFunctions.ToDecimal(item.yf) / 10000;
                        }
                        else if (item.yf_type == "2")
                        {
                            dicaa["成交费率"] = CommonFunctions.ToDecimal(item.yf) / 100;
                        }

                        // The insurance fee is scaled by the same rule, using bf_type.
                        if (item.bf_type == "4")
                        {
                            dicaa["成交保费"] = CommonFunctions.ToDecimal(item.bf) / 10000;
                        }
                        else if (item.bf_type == "2")
                        {
                            dicaa["成交保费"] = CommonFunctions.ToDecimal(item.bf) / 100;
                        }

                        // The miscellaneous fee is scaled by the same rule, using zf_type.
                        if (item.zf_type == "4")
                        {
                            dicaa["成交杂费"] = CommonFunctions.ToDecimal(item.zf) / 10000;
                        }
                        else if (item.zf_type == "2")
                        {
                            dicaa["成交杂费"] = CommonFunctions.ToDecimal(item.zf) / 100;
                        }

                        dicaa.Add("商品名称", item.cm_name);
                        // Both classification status values are fixed here and are not read from
                        // the message.
                        dicaa.Add("归类状态", "D");
                        dicaa.Add("归类状态代码", "2");

                        // The record number key exists only when the option flag is set, so
                        // readers of the dictionary cannot assume it is present.
                        if (HtNoFlag)
                        {
                            dicaa.Add("备案号", item.ht_no);

                        }

                        // Each goods line is stored once under its composed key.
                        dic.Add(key, dicaa);

                    }
                    return dic;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                // The error is logged and null is returned in place of the dictionary, so callers
                // must handle a null result.
                CommonFunctions.WriteExceptionLog(e, "转换报文通过复制海关筛选数据出错!");
                return null;
            }
        }

        #endregion

    }
}
