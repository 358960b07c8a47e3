/*
 * Builds the month's commodity declaration rows for hwck_sb_kjdl from a table of purchase lines
 * and saves them, returning whether the save succeeded. qr_hwck_sb_kjdl adds the working columns
 * and then calls dtkjdldatetohwckadd. That helper works on the same DataTable in place: it cuts
 * codes to 20 characters, applies commodity-code overrides from kj_dl_spec_cmcode, then matches
 * the commodity catalogue passed in and computes se and tz_se. Only rows that get a tz_se value go
 * on to become declaration rows. Each of those rows gets a new fid, a sequential sbno and the last
 * day of the month as kj_date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using System.Data;//1、引用DataTable相关类库文件，该类库位于System.Data.dll
using ETRIMP_Common;

using Entities;
using Entities.PlatFormEntities;
using DataAccess_SystemInfo;
using System.Data.SqlClient;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>
        /// 公司报账--进项管理--财务管理--一般纳税人
        /// </summary>
        /// <param name="tmp_fyjs"></param>
        /// <param name="Sb_ym"></param>
        /// <returns></returns>
        public bool qr_hwck_sb_kjdl(DataTable tmp_fyjs, string Sb_ym, IList<Entities.CommodityCode> cm)
        {
            try
            {
                // If the stored show_sl_kjdl value is missing or does not parse as a boolean,
                // TryParse leaves show_sl false, and ex_sl and ex_se are written as blanks.
                bool show_sl = false;
                string tmp_value = GetAnyFiled("show_sl_kjdl", "hwck_sb_kjdl", "");
                bool.TryParse(tmp_value, out show_sl);

                // These columns are written by dtkjdldatetohwckadd, so they must exist before it
                // is called. tz_se starts as DBNull on every row.
                tmp_fyjs.Columns.Add("tz_cmcode", typeof(decimal));
                tmp_fyjs.Columns.Add("ex_sl", typeof(decimal));
                tmp_fyjs.Columns.Add("ex_se", typeof(decimal));
                tmp_fyjs.Columns.Add("ex_slv", typeof(decimal));

                tmp_fyjs.Columns.Add("tz_se", typeof(decimal));

                dtkjdldatetohwckadd(tmp_fyjs, Sb_ym, cm);
                // This limit is set after the helper runs, because the helper truncates the codes
                // first and setting it on longer existing codes would fail.
                tmp_fyjs.Columns["cm_code"].MaxLength = 20;

                DateTime dt;
                // Works out the last day of the month given as yyyyMM. It takes the first day of
                // the next month and steps back one day, so "202402" gives 2024-02-29. December
                // rolls the year: "202312" goes to 2024-01-01 and then to 2023-12-31.
                if (CommonFunctions.ToInt(Sb_ym.Substring(4, 2)) != 12)
                {
                    dt = Convert.ToDateTime(Sb_ym.Substring(0, 4) + "-" + (CommonFunctions.ToInt(Sb_ym.Substring(4, 2)) + 1) + "-01");
                }
                else
                {
                    dt = Convert.ToDateTime((CommonFunctions.ToInt(Sb_ym.Substring(0, 4)) + 1) + "-01-01");
                }
                DateTime dd = dt.AddDays(-1);

                // Starts from the largest sbno already saved for this month, or "" if there is
                // none, so new numbers carry on after the existing ones.
                string maxsbno = SelectMaxField("sbno", "hwck_sb_kjdl", "select sbno from hwck_sb_kjdl where sb_ym='" + Sb_ym.Replace("'", "''") + "'");
                // TOP 0 returns no rows, only the table's columns. That gives an empty DataTable
                // shaped like hwck_sb_kjdl, which new rows are added to before the save.
                DataTable sb_no = dataoper.QueryData("SELECT TOP 0 [fid],[sb_ym],[sbno],[tz_date],[tz_cmcode],[tz_cmname],[tz_dw],[ex_sl],[ex_se],[ex_slv],[tz_sl],[tz_se],[ex_tfse],[kj_se],[kj_date],[ex_sc],[tzlx],[tfsl],[sl],[hs],[se],[gj_bh],[year_xxkj],[unit_no]  FROM hwck_sb_kjdl").Tables[0];
                // tz_se is set only on rows the helper matched to the catalogue. Rows without a
                // catalogue match, or with an empty or non-positive sl, are skipped.
                DataRow[] tmp_fyjs_row = tmp_fyjs.Select(" tz_se IS NOT NULL ");
                for (int i = 0; i < tmp_fyjs_row.Length; i++)
                {
                    // Each row passes the previous number to Calculation_sbno, so numbers follow
                    // one another within this call.
                    maxsbno = CommonFunctions.Calculation_sbno(maxsbno);
                    DataRow sb_no_row = sb_no.NewRow();
                    sb_no_row["fid"] = Guid.NewGuid().ToString();
                    sb_no_row["sb_ym"] = Sb_ym;
                    sb_no_row["sbno"] = maxsbno;

                    sb_no_row["tz_date"] = tmp_fyjs_row[i]["tz_date"].ToString();
                    sb_no_row["kj_date"] = dd;
                    sb_no_row["tz_cmname"] = tmp_fyjs_row[i]["cm_name"].ToString();
                    sb_no_row["gj_bh"] = tmp_fyjs_row[i]["cm_code"].ToString();
                    sb_no_row["tz_dw"] = tmp_fyjs_row[i]["tz_dw"].ToString();
                    sb_no_row["tz_sl"] = tmp_fyjs_row[i]["tz_sl"].ToString();
                    if (show_sl)
                    {
                        sb_no_row["ex_sl"] = tmp_fyjs_row[i]["ex_sl"].ToString();
                        sb_no_row["ex_se"] = tmp_fyjs_row[i]["ex_se"].ToString();
                    }
                    else
                    {
                        sb_no_row["ex_sl"] = "";
                        sb_no_row["ex_se"] = "";
                    }
                    sb_no_row["tz_se"] = tmp_fyjs_row[i]["tz_se"].ToString();
                    sb_no_row["ex_tfse"] = tmp_fyjs_row[i]["sxse"].ToString();
                    sb_no_row["kj_se"] = tmp_fyjs_row[i]["sjse"].ToString();
                    sb_no_row["ex_slv"] = tmp_fyjs_row[i]["ke_kouse"].ToString();
                    // Computed from the raw tfsl before tfsl is overwritten with a rate just
                    // below. For example, tfsl 30 and ke_kouse 200 give 15.00. When ke_kouse is
                    // not positive the result is 0.
                    sb_no_row["ex_sc"] = (CommonFunctions.ToDecimal(tmp_fyjs_row[i]["ke_kouse"].ToString()) > 0 ? CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(tmp_fyjs_row[i]["tfsl"].ToString()) / CommonFunctions.ToDecimal(tmp_fyjs_row[i]["ke_kouse"].ToString()) * 100, 2) : 0);
                    sb_no_row["tfsl"] = tmp_fyjs_row[i]["tfsl"].ToString();
                    sb_no_row["sl"] = tmp_fyjs_row[i]["sl"].ToString();
                    // Turns tfsl into a percentage of sl rounded to five places, for example 13 /
                    // 1000 * 100 = 1.3. It is 0 when sl is not positive, and the raw empty value
                    // is kept when tfsl is empty.
                    if (!string.IsNullOrEmpty(tmp_fyjs_row[i]["tfsl"].ToString()))
                   {
                       sb_no_row["tfsl"] = (CommonFunctions.ToDecimal(tmp_fyjs_row[i]["sl"].ToString()) > 0 ? CommonFunctions.RoundDecimal(CommonFunctions.ToDecimal(tmp_fyjs_row[i]["tfsl"].ToString()) / CommonFunctions.ToDecimal(tmp_fyjs_row[i]["sl"].ToString()) * 100, 5) : 0);
                   }
                   else
                   {
                       sb_no_row["tfsl"] = tmp_fyjs_row[i]["tfsl"].ToString();
                   }
                    // hs and se are written only when the source has a value, so empty ones stay
                    // DBNull. sl and tz_se were already copied above, so their checks write the
                    // same value again.
                    if (!string.IsNullOrEmpty(tmp_fyjs_row[i]["hs"].ToString() ))
                   {
                       sb_no_row["hs"] = tmp_fyjs_row[i]["hs"].ToString();
                    }
                   if (!string.IsNullOrEmpty(tmp_fyjs_row[i]["se"].ToString()))
                   {
                       sb_no_row["se"] = tmp_fyjs_row[i]["se"].ToString();
                   }
                   if (!string.IsNullOrEmpty( tmp_fyjs_row[i]["sl"].ToString()))
                   {
                       sb_no_row["sl"] = tmp_fyjs_row[i]["sl"].ToString();
                    }
                   if (!string.IsNullOrEmpty(tmp_fyjs_row[i]["tz_se"].ToString()))
                   {
                       sb_no_row["tz_se"] = tmp_fyjs_row[i]["tz_se"].ToString();
                   }
                   // The year is the first four characters of Sb_ym.
                   sb_no_row["year_xxkj"] = Sb_ym.Substring(0,4);
                   sb_no.Rows.Add(sb_no_row);

                }
                bool flag = false;
                // Update_vfp reports success through the ref flag, and that flag becomes the
                // method's result.
                Update_vfp(sb_no, "hwck_sb_kjdl", ref flag);
                return flag;
            }
            catch (Exception ex)
            {

            }
            // Any exception in the steps above is swallowed, and the caller gets false.
            return false;
        }

        /// <summary>
        /// The greatest value of a field among the rows a query of the table returns ("" when there is
        /// none); declaration numbers are fixed-width codes, so they are compared as text.
        /// </summary>
        private string SelectMaxField(string field, string tableName, string sql)
        {
            DataSet ds = dataoper.QueryData(sql);
            if (ds == null || ds.Tables.Count == 0)
                return "";
            // DefaultIfEmpty makes Last return "" for an empty result instead of throwing. Ordinal
            // order puts "0009" before "0010", which matches numeric order only for equal-width
            // codes.
            return ds.Tables[0].AsEnumerable().Select(r => Convert.ToString(r[field])).DefaultIfEmpty("").OrderBy(v => v, StringComparer.Ordinal).Last();
        }

        /// <summary>
        /// Works through three passes over tmp_fyjs, changing it in place: code truncation,
        /// override lookup, then catalogue matching with tax amounts. Rows that match nothing in
        /// the last pass keep a null tz_se.
        /// </summary>
        public void dtkjdldatetohwckadd(DataTable tmp_fyjs, string Sb_ym, IList<Entities.CommodityCode> collections_Cmcode)
        {

            foreach (DataRow dr in tmp_fyjs.Rows)
            {


                decimal temp_dj = CommonFunctions.ToDecimal(dr["tz_se"].ToString());
                string cm_code_temp = dr["cm_code"].ToString(); 

                // Codes are cut to 20 characters to fit the MaxLength set on cm_code after this
                // helper. A longer code left in that column would make setting the limit fail.
                if (cm_code_temp.Length > 20)
                {
                    cm_code_temp = cm_code_temp.Substring(0, 20);
                }
                DateTime today = Convert.ToDateTime(Sb_ym.Substring(0, 4) + "-" + Sb_ym.Substring(4, 2) + "-01");
                DateTime firstDateOfNextMonth = today.AddMonths(1);
                DateTime firstDateOfThisMonth = firstDateOfNextMonth.AddDays(-1);
                dr["cm_code"] = cm_code_temp;
                dr["ex_sl"] = dr["ex_sl"];
                dr["tz_se"] = dr["tz_se"];
                dr["ex_tfse"] = dr["ex_tfse"];
            }
            //判断是否需要单独匹配特殊商品 
            // 查询税目表 是否有重新定义的 优先使用 重新定义的值
            DataTable dt_cmcode = dataoper.QueryData("select cm_code,name,tz_cmcode,state from kj_dl_spec_cmcode ").Tables[0];
            // Adds cm_code and tz_cmname as text columns when the table has no cm_code column.
            if (!tmp_fyjs.Columns.Contains("cm_code"))
            {
                tmp_fyjs.Columns.Add("cm_code");
                tmp_fyjs.Columns.Add("tz_cmname");
            }
            // tz_cmcode is filled from cm_code first. The override join matches on tz_cmcode and
            // the catalogue join on cm_code.
            foreach (DataRow dr in tmp_fyjs.Rows)
            {
                // For example, "7208510000" becomes 7208510000. Its string form is what the
                // override join compares, so override codes must be stored in that same form to
                // match.
                dr["tz_cmcode"] = CommonFunctions.ToDecimal(dr["cm_code"].ToString());
                dr["tz_cmname"] = dr["tz_cmname"];
            }

            // Only override rows whose state reads as empty are used. DBNull.ToString() is "", so
            // a null state counts as empty too.
            var matchingRows_dtkjdl4 = from DataRow row1 in tmp_fyjs.AsEnumerable()
                                       join DataRow row2 in dt_cmcode.AsEnumerable() on Convert.ToString(row1["tz_cmcode"]) equals Convert.ToString(row2["tz_cmcode"])
                                       where row2["state"].ToString()==""
                                       select new { dt1 = row1, tz_cmcode = Convert.ToString(row2["cm_code"]), tz_cmname = Convert.ToString(row2["name"]) };

            // Replaces cm_code and tz_cmname when the override row has a non-empty code. tz_cmcode
            // is left as it was here and is recomputed in the catalogue pass.
            foreach (var rowPair in matchingRows_dtkjdl4)
            {
                if (rowPair.tz_cmcode != null && rowPair.tz_cmcode.Length > 0)
                {
                    rowPair.dt1["cm_code"] = rowPair.tz_cmcode;
                    rowPair.dt1["tz_cmname"] = rowPair.tz_cmname;
                }
            }

            //首先匹配国家编码和关境编码是否一致，如果不一致采用关境编码。
            var matchingRow1 = from DataRow dr1 in tmp_fyjs.AsEnumerable()//采用linq to dataset 类似于etlmp 里面的 linq to sql语法
                               join Entities.CommodityCode cmcode2 in collections_Cmcode.AsEnumerable() on Convert.ToString(dr1["cm_code"]) equals cmcode2.EntCode//2, 钢带，钢板（含钢带钢板）这张报表的一般贸易表头(hwck_list)字段“commodityCode”里面存的是关境编码，“cd_commodity_code”里面存的是国家执行代码， 进项代码中存储的是关境编码，需要和商品编码库对照，获取实际的商品（附件155）。进行商品匹配
                               where Convert.ToString(dr1["sl"]) != "" && CommonFunctions.ToDecimal(dr1["sl"].ToString()) > new decimal(0) && Convert.ToInt16(cmcode2.EntState) > 0
                               select new
                               {
                                   dt1 = dr1,
                                   zssl = Convert.ToString(cmcode2.EntZssl),
                                   cmname = Convert.ToString(cmcode2.EntName),
                                   cmunit = Convert.ToString(cmcode2.EntUnit),
                                   tsl = CommonFunctions.ToDecimal(Convert.ToString(cmcode2.EntTsl))
                               };
            // Catalogue matches need a positive sl and an EntState above 0. Count() enumerates the
            // query once, and the foreach enumerates it again.
            if (matchingRow1.Count() > 0)
            {
                foreach (var rowPair in matchingRow1)
                {

                    // Looks up a special-commodity profile from the code, the catalogue rates and
                    // the month of tz_date. A null or empty result means the catalogue rates are
                    // used instead.
                    IDictionary<string, string> profileDic = SimplifyMergeTax.Get_tz_slSC(rowPair.dt1["cm_code"].ToString(),
                                                                       rowPair.zssl.ToString(),
                                                                       rowPair.tsl.ToString(), CommonFunctions.ToDateTime(rowPair.dt1["tz_date"].ToString()).ToString("MM"));
                    if (profileDic != null && profileDic.Count > 0)//特殊商品
                    {
                        rowPair.dt1["cm_code"] = profileDic["cmcode"];
                        rowPair.dt1["tz_cmcode"] = CommonFunctions.ToDecimal(profileDic["tz_cmcode"]);
                        // se is the rate difference applied to sl, and tz_se is the tsl part, both
                        // rounded to 2 places away from zero. For example, sl 1000, zssl 13 and
                        // tsl 9 give se 40.00 and tz_se 90.00.
                        rowPair.dt1["se"] = Math.Round(CommonFunctions.ToDecimal(rowPair.dt1["sl"].ToString()) * (CommonFunctions.ToDecimal(profileDic["zssl"]) - CommonFunctions.ToDecimal(profileDic["tsl"])) / 100, 2, MidpointRounding.AwayFromZero);
                        rowPair.dt1["tz_se"] =  Math.Round(CommonFunctions.ToDecimal(rowPair.dt1["sl"].ToString()) * CommonFunctions.ToDecimal(profileDic["tsl"]) / 100, 2, MidpointRounding.AwayFromZero);
                    }
                    else//普通商品
                    {
                        rowPair.dt1["cm_code"] = rowPair.dt1["cm_code"].ToString();
                        // For ordinary goods the code is kept and tz_cmcode is set from it. The
                        // amounts use the catalogue's zssl and tsl with the same formula as above.
                        rowPair.dt1["tz_cmcode"] = CommonFunctions.ToDecimal(rowPair.dt1["cm_code"].ToString());
                        rowPair.dt1["se"] = Math.Round(CommonFunctions.ToDecimal(rowPair.dt1["sl"].ToString()) * (CommonFunctions.ToDecimal(rowPair.zssl) - rowPair.tsl) / 100, 2, MidpointRounding.AwayFromZero);
                        rowPair.dt1["tz_se"] = Math.Round(CommonFunctions.ToDecimal(rowPair.dt1["sl"].ToString()) * rowPair.tsl / 100, 2, MidpointRounding.AwayFromZero);
                    }
                    // The name and unit come from the catalogue in both branches, overwriting any
                    // name set by the override pass.
                    rowPair.dt1["tz_cmname"] = rowPair.cmname;
                    rowPair.dt1["unit_no"] = rowPair.cmunit;

                }
            }
        }

    }
}
