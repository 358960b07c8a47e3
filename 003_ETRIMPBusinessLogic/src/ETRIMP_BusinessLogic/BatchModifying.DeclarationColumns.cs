/*
 * Supplies two helpers for batch-editing customs declarations: one lists which declaration columns
 * may be edited, the other validates a declaration year-month string. LoadDataBgdColumns loads two
 * column-attribute dictionaries through LoadEntitiesDictionary. It then keeps only the entries
 * whose keys appear in a fixed whitelist, preferring the T_DATA_SJ source. CheckSbym checks the
 * year and then the month, and returns the first error message it finds, or an empty string when
 * the input passes or is blank.
 */
using System;
using System.Collections.Generic;
using ETRIMP_Common;
using EvmeBex;

namespace ETRIMP_BusinessLogic
{
    public partial class BatchModifying
    {
        /// <summary>
        /// 加载报关单可修改的字段列
        /// </summary>
        /// <returns>键为表名，值为字段列</returns>
        public Dictionary<string, Dictionary<string, string>> LoadDataBgdColumns()
        {
            //从表结构查出关联表字段属性值
            Dictionary<string, Dictionary<string, string>> dicT_DATA_SJ = LoadEntitiesDictionary("T_DATA_SJ", "columnText");
            // Both tables are loaded in full before the whitelist is applied; the second one
            // matters only for columns missing from the first.
            Dictionary<string, Dictionary<string, string>> dicT_DATA_SJS = LoadEntitiesDictionary("T_DATA_SJS", "columnText");
            //添加到返回值
            Dictionary<string, Dictionary<string, string>> dicReturn = new Dictionary<string, Dictionary<string, string>>();

            //添加报关单可修改字段
            Dictionary<string, string> dicT_DATA_CD = new Dictionary<string, string>();
            // The keys are the column names looked up in the loaded dictionaries, while the
            // Chinese labels stay in this local map and are not copied into the result. Each key
            // must be distinct, because Add throws ArgumentException on a duplicate key.
            dicT_DATA_CD.Add("CLASSAFICATIONCODE", "监管方式");
            dicT_DATA_CD.Add("TRADECODE", "成交方式");
            dicT_DATA_CD.Add("CountryOrigin", "起运国");
            dicT_DATA_CD.Add("DESTINATIONCOUNTRYCODE", "运抵国");
            dicT_DATA_CD.Add("CURRCODE", "币制");
            dicT_DATA_CD.Add("TRANSCODE", "运输工具");
            dicT_DATA_CD.Add("PACKTYPECODE", "包装种类");
            dicT_DATA_CD.Add("TRANSCODE_ZY", "转运方式");
            dicT_DATA_CD.Add("ISCODE_TS", "特殊关系确认");
            dicT_DATA_CD.Add("ISCODE_DZ", "价格影响确认");
            dicT_DATA_CD.Add("ISCODE_DISCOUNT", "支付特许权使用费确认");
            dicT_DATA_CD.Add("ISCODE_PURPOSE", "自报自缴确认");
            dicT_DATA_CD.Add("FDFSCODE", "启运地");
            dicT_DATA_CD.Add("CITYCODE", "指运地");
            dicT_DATA_CD.Add("PORTCODE_I", "进境口岸");
            dicT_DATA_CD.Add("PORTCODE_E", "出境口岸");
            dicT_DATA_CD.Add("DISTRICTCODE", "主管海关");
            dicT_DATA_CD.Add("CIQORGCODE", "境内目的地");
            dicT_DATA_CD.Add("NOTETYPECODE", "备案类型");
            dicT_DATA_CD.Add("owner_name", "消费使用单位/生产销售单位名称");
            dicT_DATA_CD.Add("STOCKCODE", "保税货物库位");
            dicT_DATA_CD.Add("BSCODE", "行业归类 ");
            dicT_DATA_CD.Add("DepartmentCode", "核算单位");
            dicT_DATA_CD.Add("BGD_PPHBBZ", "品牌类型");
            dicT_DATA_CD.Add("BGD_Package_Unit", "外包装件数单位");
            dicT_DATA_CD.Add("Wrap_Type", "外包装种类");
            dicT_DATA_CD.Add("Packno_Unit", "木质包装材料");
            dicT_DATA_CD.Add("Logis_No", "物流企业代码");
            dicT_DATA_CD.Add("RELATIVESHIPPINGNO", "海运委托书编码");
            dicT_DATA_CD.Add("BILLNO", "运输工具提单编号");
            dicT_DATA_CD.Add("CONTAINERNO", "集装箱号");
            dicT_DATA_CD.Add("F_NUM", "集装箱数量");
            dicT_DATA_CD.Add("RELATIVECONTRACTNO", "合同协议号");
            dicT_DATA_CD.Add("TRADEFEE", "运保杂费");
            dicT_DATA_CD.Add("RELATIVEINVOICENO", "发票编号");
            dicT_DATA_CD.Add("TRADEFEERATE", "运费");
            dicT_DATA_CD.Add("INSURFEERATE", "保费");
            dicT_DATA_CD.Add("PRISEFEERATE", "杂费");
            dicT_DATA_CD.Add("PACKNOSUM", "总件数");
            dicT_DATA_CD.Add("SPECIALRELATIONSTATUSCODE", "特殊关系ID");                                    //加上ID
            dicT_DATA_CD.Add("SPECIALRELATIONSTATUS", "特殊关系确认内容");
            dicT_DATA_CD.Add("PRICEINFLUENCECODE", "价格影响ID");                                           //加上ID
            dicT_DATA_CD.Add("PRICEINFLUENCE", "价格影响确认内容");
            dicT_DATA_CD.Add("ROYALTYPAYCODE", "支付特许权使用费ID");                                       //加上ID
            dicT_DATA_CD.Add("ROYALTYPAY", "支付特许权使用费确认内容");
            dicT_DATA_CD.Add("NETWL_OCCUPYMENT_TYPE", "侵占行为种类");
            dicT_DATA_CD.Add("NETWL_DEAL_MODE", "侵占行为处理方式");
            dicT_DATA_CD.Add("TRADEMARK", "侵犯商标权内容");
            dicT_DATA_CD.Add("COPYRIGHT", "侵犯著作权内容");
            dicT_DATA_CD.Add("PATENT", "侵犯专利权内容");
            dicT_DATA_CD.Add("GEOGRAPHICALINDICATION", "侵犯地理标志内容");
            dicT_DATA_CD.Add("SEEDSMANAGEMENT", "侵犯植物新品种权内容");
            dicT_DATA_CD.Add("OTHERS", "侵犯其他知识产权内容");
            dicT_DATA_CD.Add("LAWANDREVOCATION", "法律撤销内容");
            dicT_DATA_CD.Add("PACKNUM", "查验外包装件数");
            dicT_DATA_CD.Add("INSPMONEY", "查验金额");
            dicT_DATA_CD.Add("REMARK4_LY", "舱单归并合单");
            dicT_DATA_CD.Add("REMARK4_LYS", "舱单归并拆单");
            dicT_DATA_CD.Add("CHECKSTS", "报关单查验情况");
            dicT_DATA_CD.Add("CAPITAL_CLEARANCE", "资金占用清算");
            dicT_DATA_CD.Add("PaperNo_YCBGD", "转出报关单号");
            dicT_DATA_CD.Add("PaperNo_RKBGD", "转入报关单号");
            dicT_DATA_CD.Add("PaperNo_CCBGD", "出仓报关单号");
            dicT_DATA_CD.Add("PaperNo_FJBGD", "返仓报关单号");

            //按可修改字段取出对应的字段属性值
            foreach (string strkey in dicT_DATA_CD.Keys)
            {
                // A column found in T_DATA_SJ takes that table's attributes even if T_DATA_SJS
                // also has it. A column found in neither table is left out, so the result can hold
                // fewer entries than the whitelist.
                if (dicT_DATA_SJ.ContainsKey(strkey))
                {
                    dicReturn.Add(strkey, dicT_DATA_SJ[strkey]);
                }
                else if (dicT_DATA_SJS.ContainsKey(strkey))
                {
                    dicReturn.Add(strkey, dicT_DATA_SJS[strkey]);
                }
            }


            // Each value is the inner attribute dictionary taken from the loaded data, keyed by
            // the whitelisted column name.
            return dicReturn;
        }


        /// <summary>
        /// 检查输入的申报年月
        /// </summary>
        /// <param name="date">输入的申报年月</param>
        /// <returns>成功返回空字符，不成功返回错误提示</returns>
        public string CheckSbym(string date)
        {
            // Blank input counts as valid, so the caller gets no error when no year-month is
            // entered.
            if (string.IsNullOrEmpty(date))
            {
                return "";
            }
            // Only the first six characters are checked, so longer input such as 2024051 passes
            // when its first six do (year 2024, month 05).
            if (date.Length < 6)
            {
                return "请输入长度为6的申报年月";
            }
            string str年 = date.Substring(0, 4);
            decimal dec年;
            // Non-numeric text is rejected with the year message. The upper limit is one year
            // past the current year, so in 2024 the years 2000 through 2025 are accepted.
            if (!decimal.TryParse(str年, out dec年) || dec年 > DateTime.Now.Year + 1)
            {
                return "申报年应大于2000年";
            }
            // Re-reads text that TryParse has already accepted, so it cannot throw here. For
            // example, 1999 fails this lower bound while 2000 passes.
            if (System.Convert.ToDecimal(str年) < 2000)
            {
                return "申报年应大于2000年";
            }
            // The length check above guarantees that characters five and six exist, so Substring
            // cannot go out of range.
            string str月 = date.Substring(4, 2);
            decimal dec月;
            // Example: 202413 gives month 13, which exceeds 12 and fails here.
            if (!decimal.TryParse(str月, out dec月) || dec月 > 12)
            {
                return "申报月应在1～12之间";
            }
            // Example: 202400 gives month 0 and fails this lower bound, while 202401 through
            // 202412 pass both month checks.
            if (System.Convert.ToDecimal(str月) < 1)
            {
                return "申报月应在1～12之间";
            }
            // Reached only when the year and month are both inside their ranges.
            return "";
        }
    }
}
