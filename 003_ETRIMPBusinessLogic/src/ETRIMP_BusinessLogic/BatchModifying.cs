/*
 * Turns a fee-type code string into its Chinese display label using one switch statement.
 * GetFkTypeCertification holds no state and calls no other method, so it can be called at any
 * point in any order. The codes fall into groups by their leading character: plain digit codes,
 * then codes starting with B, K and S, plus two Chinese keys that map to themselves. The B, K and
 * S labels are built as a fund source or department, a hyphen, then the expense item. Any code not
 * listed gives an empty string rather than an error.
 */
using Entities.YCSBEntities;
using DetailEntities;
using Entities.PlatFormEntities;
using ETRIMP_Common;

namespace ETRIMP_BusinessLogic
{
    public partial class BatchModifying
    {
        /// <summary>
        /// Finds the label by an exact, case-sensitive match on the whole string, with no trimming
        /// or case folding, so "b11" or " B11" fall through to the default branch and return "".
        /// Example: "B13" matches its case and returns "财政资金-直接费用-差旅费", while "B13 " with a
        /// trailing space returns "". Every branch assigns a string literal, so the result is never
        /// null.
        /// </summary>
        public string GetFkTypeCertification(string fkType)
        {
            string str = "";
            // A null fkType matches none of the labels below and goes to default, so null input
            // returns "" instead of throwing. C# requires case labels to be unique, so their order
            // here has no effect on which label a code gets.
            switch (fkType)
            {
                // Digit-only codes are compared as text, not as numbers, so "1" matches but "01"
                // or "1.0" do not. The codes up to "860" carry no fund-source prefix in their
                // labels.
                case "1":
                    str = "商务部";
                    break;
                case "100":
                    str = "外商";
                    break;
                case "103":
                    str = "科技部";
                    break;
                case "121":
                    str = "省各市";
                    break;
                case "2":
                    str = "驻外";
                    break;
                // "300" and "301" label amounts of funds rather than spending items, unlike the
                // 400 to 860 codes that follow.
                case "300":
                    str = "境外已使用资金";
                    break;
                case "301":
                    str = "自投资金额";
                    break;
                case "400":
                    str = "基础设备材料";
                    break;
                case "500":
                    str = "人员经费";
                    break;
                case "600":
                    str = "市场采购";
                    break;
                case "700":
                    str = "咨询经费";
                    break;
                case "800":
                    str = "开发费用";
                    break;
                // "810" here and "850" further down both return "调查". A label therefore cannot be
                // mapped back to one code.
                case "810":
                    str = "调查";
                    break;
                case "814":
                    str = "境内检测试验";
                    break;
                case "815":
                    str = "境外检测调剂";
                    break;
                case "816":
                    str = "设备加工";
                    break;
                case "819":
                    str = "文献资料费";
                    break;
                case "822":
                    str = "研究设计";
                    break;
                case "823":
                    str = "试验设备费";
                    break;
                case "828":
                    str = "道具费";
                    break;
                case "829":
                    str = "耗材费";
                    break;
                case "830":
                    str = "设备费";
                    break;
                case "831":
                    str = "差旅费";
                    break;
                case "832":
                    str = "国内会议费";
                    break;
                case "833":
                    str = "国际合作与交流费";
                    break;
                case "834":
                    str = "出版/文献/信息传播/知识产权事务费";
                    break;
                case "835":
                    str = "劳务费";
                    break;
                case "836":
                    str = "专家咨询费";
                    break;
                case "837":
                    str = "其他支出";
                    break;
                // "838" and "839" both return "管理费", so this is a second label shared by two
                // codes.
                case "838":
                    str = "管理费";
                    break;
                case "839":
                    str = "管理费";
                    break;
                case "840":
                    str = "机器设备";
                    break;
                case "850":
                    str = "调查";
                    break;
                case "860":
                    str = "试制费用";
                    break;
                // For the B group, the text before the first hyphen names the fund source. B11–B19
                // use "财政资金", B21–B24 use "自筹", B31–B37 use "企业自筹资金", and B41–B59 use "地方财政资金". A
                // few labels add a second hyphen level, such as "直接费用".
                case "B11":
                    str = "财政资金-管理费";
                    break;
                case "B12":
                    str = "财政资金-直接费用-设备费";
                    break;
                case "B13":
                    str = "财政资金-直接费用-差旅费";
                    break;
                case "B14":
                    str = "财政资金-直接费用-会议费";
                    break;
                case "B15":
                    str = "财政资金-直接费用-国际合作与交流费";
                    break;
                case "B16":
                    str = "财政资金-直接费用-出版/文献/信息传播/知识产权事务费";
                    break;
                case "B17":
                    str = "财政资金-直接费用-劳务费";
                    break;
                // "B17-1" is its own key and is not a range under "B17". Its label is "人员费", while
                // "B17" returns "劳务费". The "-1" suffix must be present exactly for this case to
                // match.
                case "B17-1":
                    str = "财政资金-直接费用-人员费";
                    break;
                case "B18":
                    str = "财政资金-直接费用-专家咨询费";
                    break;
                case "B19":
                    str = "财政资金-直接费用-其他支出";
                    break;
                case "B21":
                    // Some labels hold long parenthesised lists that themselves contain slashes
                    // and Chinese commas. Text after the fund-source hyphen can therefore contain
                    // other separators.
                    str = "自筹-基础设备材料(含专用设备费、备品备件费、办公费、外事费、差旅费、会议费、劳务费等)";
                    break;
                case "B22":
                    str = "自筹-市场采购(含外购零部件/元器件/原材料/燃料动力/低值易耗品/专用工具/标准件/软件等)";
                    break;
                case "B23":
                    str = "自筹-人员经费";
                    break;
                case "B24":
                    str = "自筹-咨询经费";
                    break;
                case "B31":
                    str = "企业自筹资金-出版/文献/信息传播/知识产权事务费";
                    break;
                case "B32":
                    str = "企业自筹资金-国内会议费";
                    break;
                case "B33":
                    str = "企业自筹资金-差旅费";
                    break;
                case "B34":
                    str = "企业自筹资金-国际合作与交流费";
                    break;
                case "B35":
                    str = "企业自筹资金-人员费";
                    break;
                case "B36":
                    str = "企业自筹资金-专家咨询费";
                    break;
                case "B37":
                    str = "企业自筹资金-其他支出";
                    break;
                case "B41":
                    str = "地方财政资金-基础设备材料(含专用设备费、备品备件费、办公费、外事费、差旅费、会议费、劳务费等)";
                    break;
                case "B42":
                    str = "地方财政资金-市场采购(含外购零部件/元器件/原材料/燃料动力/低值易耗品/专用工具/标准件/软件等)";
                    break;
                case "B43":
                    str = "地方财政资金-人员经费";
                    break;
                case "B44":
                    str = "地方财政资金-咨询经费";
                    break;
                case "B45":
                    str = "地方财政资金-开发费用(材料费)";
                    break;
                case "B46":
                    str = "地方财政资金-开发费用(设备折旧费)";
                    break;
                case "B47":
                    str = "地方财政资金-开发费用(差旅费)";
                    break;
                case "B48":
                    str = "地方财政资金-开发费用(会议费)";
                    break;
                case "B49":
                    str = "地方财政资金-开发费用(国际合作与交流费)";
                    break;
                case "B50":
                    str = "地方财政资金-开发费用(出版/文献/信息传播/知识产权事务费)";
                    break;
                case "B51":
                    str = "地方财政资金-开发费用(劳务费)";
                    break;
                case "B52":
                    str = "地方财政资金-开发费用(专家咨询费)";
                    break;
                case "B53":
                    str = "地方财政资金-开发费用(其他支出)";
                    break;
                case "B54":
                    str = "地方财政资金-开发费用(管理费)";
                    break;
                case "B55":
                    str = "地方财政资金-调剂(国内检验调剂)";
                    break;
                case "B56":
                    str = "地方财政资金-调剂(国际检验调剂)";
                    break;
                case "B57":
                    str = "地方财政资金-调剂(仪器设备加工费)";
                    break;
                case "B58":
                    str = "地方财政资金-开发费用(检验费)";
                    break;
                case "B59":
                    str = "地方财政资金-开发费用(间接费用)";
                    break;
                // Every K label starts with "科技部-". For K11 and K13 to K19, the two-digit code is
                // the "开发费用" form of an item. Adding 1 gives the "试制费用" form and adding 2 gives
                // the "中试费用" form. For example, "K14" gives 开发费用(材料费), "K141" gives 试制费用(材料费) and
                // "K142" gives 中试费用(材料费).
                case "K11":
                    str = "科技部-开发费用(原料费/耗材费)";
                    break;
                case "K111":
                    str = "科技部-试制费用(原料费/耗材费)";
                    break;
                case "K112":
                    str = "科技部-中试费用(原料费/耗材费)";
                    break;
                case "K12":
                    str = "科技部-开发费用(仪器设备)";
                    break;
                // K12 has no suffix-1 or suffix-2 variants. Its three-digit codes K122 to K124
                // name separate equipment items instead.
                case "K122":
                    str = "科技部-专用设备";
                    break;
                case "K123":
                    str = "科技部-通用设备";
                    break;
                case "K124":
                    str = "科技部-安装调试费";
                    break;
                case "K13":
                    str = "科技部-开发费用(试验费)";
                    break;
                case "K131":
                    str = "科技部-试制费用(试验费)";
                    break;
                case "K132":
                    str = "科技部-中试费用(试验费)";
                    break;
                // K133 and K134 do not follow the K13 pattern: they name separate items rather
                // than a further stage of "试验费". K143 below does the same for K14.
                case "K133":
                    str = "科技部-调查";
                    break;
                case "K134":
                    str = "科技部-境外试验检测";
                    break;
                case "K14":
                    str = "科技部-开发费用(材料费)";
                    break;
                case "K141":
                    str = "科技部-试制费用(材料费)";
                    break;
                case "K142":
                    str = "科技部-中试费用(材料费)";
                    break;
                case "K143":
                    str = "科技部-加工费";
                    break;
                case "K15":
                    str = "科技部-开发费用(设备折旧费)";
                    break;
                case "K151":
                    str = "科技部-试制费用(设备折旧费)";
                    break;
                case "K152":
                    str = "科技部-中试费用(设备折旧费)";
                    break;
                // For K15 to K19, a third digit of 3 gives the "委托外单位开发" form of the same item.
                // Example: "K163" returns 委托外单位开发(差旅费).
                case "K153":
                    str = "科技部-委托外单位开发(设备折旧费)";
                    break;
                case "K16":
                    str = "科技部-开发费用(差旅费)";
                    break;
                case "K161":
                    str = "科技部-试制费用(差旅费)";
                    break;
                case "K162":
                    str = "科技部-中试费用(差旅费)";
                    break;
                case "K163":
                    str = "科技部-委托外单位开发(差旅费)";
                    break;
                case "K17":
                    str = "科技部-开发费用(会议费)";
                    break;
                case "K171":
                    str = "科技部-试制费用(会议费)";
                    break;
                case "K172":
                    str = "科技部-中试费用(会议费)";
                    break;
                case "K173":
                    str = "科技部-委托外单位开发(会议费)";
                    break;
                case "K18":
                    str = "科技部-开发费用(国际合作与交流费)";
                    break;
                case "K181":
                    str = "科技部-试制费用(国际合作与交流费)";
                    break;
                case "K182":
                    str = "科技部-中试费用(国际合作与交流费)";
                    break;
                case "K183":
                    str = "科技部-委托外单位开发(国际合作与交流费)";
                    break;
                case "K19":
                    str = "科技部-开发费用(出版/文献/信息传播/知识产权事务费)";
                    break;
                case "K191":
                    str = "科技部-试制费用(出版/文献/信息传播/知识产权事务费)";
                    break;
                case "K192":
                    str = "科技部-中试费用(出版/文献/信息传播/知识产权事务费)";
                    break;
                case "K193":
                    str = "科技部-委托外单位开发(出版/文献/信息传播/知识产权事务费)";
                    break;
                // K21 to K36 stand alone. Only "K221" adds a "试制" variant, here of the "K22"
                // expert-consultation item.
                case "K21":
                    str = "科技部-试制(人员费)";
                    break;
                case "K22":
                    str = "科技部-专家咨询费";
                    break;
                case "K221":
                    str = "科技部-试制(专家咨询费)";
                    break;
                case "K23":
                    str = "科技部-其他支出";
                    break;
                case "K36":
                    str = "科技部-间接费用";
                    break;
                // Every S label starts with "地方科技主管部门-". As in the K group, S1x is the "开发费用"
                // form, S1x1 is the "试制费用" form and S1x2 is the "中试费用" form. For example, "S14",
                // "S141" and "S142" give the three stages of 差旅费.
                case "S11":
                    str = "地方科技主管部门-开发费用(研发设计费/研究设计费)";
                    break;
                case "S111":
                    str = "地方科技主管部门-试制费用(研发设计费/研究设计费)";
                    break;
                case "S112":
                    str = "地方科技主管部门-中试费用(研发设计费/研究设计费)";
                    break;
                // "S22" sits between the S11 and S12 families in the switch, but this changes
                // nothing, since matching does not depend on case order.
                case "S22":
                    str = "地方科技主管部门-正式投产费用(遗留费用)";
                    break;
                case "S12":
                    str = "地方科技主管部门-开发费用(试验设备费)";
                    break;
                // The S12 family is an exception to the pattern. Its 试制 and 中试 variants are "S122"
                // and "S123", so "S121" returns "".
                case "S122":
                    str = "地方科技主管部门-试制费用(试验设备费)";
                    break;
                case "S123":
                    str = "地方科技主管部门-中试费用(试验设备费)";
                    break;
                case "S13":
                    str = "地方科技主管部门-开发费用(原料费/材料费)";
                    break;
                case "S131":
                    str = "地方科技主管部门-试制费用(原料费/材料费)";
                    break;
                case "S132":
                    str = "地方科技主管部门-中试费用(原料费/材料费)";
                    break;
                case "S14":
                    str = "地方科技主管部门-开发费用(差旅费)";
                    break;
                case "S141":
                    str = "地方科技主管部门-试制费用(差旅费)";
                    break;
                case "S142":
                    str = "地方科技主管部门-中试费用(差旅费)";
                    break;
                case "S15":
                    str = "地方科技主管部门-开发费用(会议费)";
                    break;
                case "S151":
                    str = "地方科技主管部门-试制费用(会议费)";
                    break;
                case "S152":
                    str = "地方科技主管部门-中试费用(会议费)";
                    break;
                case "S16":
                    str = "地方科技主管部门-开发费用(国际合作与交流费)";
                    break;
                case "S161":
                    str = "地方科技主管部门-试制费用(国际合作与交流费)";
                    break;
                case "S162":
                    str = "地方科技主管部门-中试费用(国际合作与交流费)";
                    break;
                case "S17":
                    str = "地方科技主管部门-开发费用(出版/文献/信息传播/知识产权事务费)";
                    break;
                case "S171":
                    str = "地方科技主管部门-试制费用(出版/文献/信息传播/知识产权事务费)";
                    break;
                case "S172":
                    str = "地方科技主管部门-中试费用(出版/文献/信息传播/知识产权事务费)";
                    break;
                case "S18":
                    str = "地方科技主管部门-开发费用(劳务费)";
                    break;
                case "S181":
                    str = "地方科技主管部门-试制费用(劳务费)";
                    break;
                case "S182":
                    str = "地方科技主管部门-中试费用(劳务费)";
                    break;
                case "S19":
                    str = "地方科技主管部门-开发费用(外协加工费)";
                    break;
                case "S191":
                    str = "地方科技主管部门-试制费用(外协加工费)";
                    break;
                case "S192":
                    str = "地方科技主管部门-中试费用(外协加工费)";
                    break;
                // The tenth item of the S1 series is "S110". Its stage variants are written
                // "S110-1" and "S110-2", so "S1101" and "S1102" return "". Because matching is on
                // the whole string, "S110" never matches "S11" or "S11" matches "S110".
                case "S110":
                    str = "地方科技主管部门-开发费用(其他支出)";
                    break;
                case "S110-1":
                    str = "地方科技主管部门-试制费用(其他支出)";
                    break;
                case "S110-2":
                    str = "地方科技主管部门-中试费用(其他支出)";
                    break;
                case "S25":
                    str = "地方科技主管部门-管理费";
                    break;
                // "SCO" returns the bare "开发费用" with no department prefix, unlike the S-prefixed
                // codes above.
                case "SCO":
                    str = "开发费用";
                    break;
                // These two keys are the same as their labels, so passing either one returns it
                // unchanged. Passing any other label text returns "".
                case "试制费用":
                    str = "试制费用";
                    break;
                case "中试费用":
                    str = "中试费用";
                    break;
                // Unlisted codes, null, "" and codes with different case or extra whitespace all
                // end here. The result is "", which callers can tell apart from any listed label
                // because every listed label is non-empty.
                default:
                    str = "";
                    break;
            }
            // The single return point hands back whichever label the switch chose.
            return str;
        }
    }
}
