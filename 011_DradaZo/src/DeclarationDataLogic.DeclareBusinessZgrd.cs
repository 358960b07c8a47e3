/*
 * Checks and prepares a batch of ZGRD declarations, and writes a QR code value into KT60.
 * DeclareBusinessLogic_ZGRD picks a list of Declare entries by sbType and stores a QR code built
 * from the chosen print flag. It then joins the optional primary keys into one string and passes
 * everything to check_zgrdsb, which fills a dictionary of boolean results. Those results are
 * tested in a fixed order, and the first failed test returns false with a message. UpdRdxxEwmcode
 * writes a QR value into KT60's 申报字段1 column, encrypting it when it is not blank.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Text;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 单位信息申报
        /// </summary>
        public object[] DeclareBusinessLogic_ZGRD(string _sq_date, CommonEnum.SbType sbType, bool isGoOn, List<string> primaryKeyList = null)
        {
            // Everything runs inside this try, so a missing dictionary key, a failed cast or a
            // database error is logged and turned into a generic failure result instead of
            // propagating.
            try
            {
                string resultStr = string.Empty;
                string flag = string.Empty;
                string sbDate = string.Empty;
                string checkParam = string.Empty;
                string ewm = string.Empty;

                // Every Declare is built here even though only some join the list, because the
                // checks below read Num on several of them whatever sbType was chosen.
                Declare declare_rdxx = new Declare("KT60", "KT20", "", null, DeclareType.ORIGIN, null, BagType.KT60);
                Declare declare_zgsj = new Declare("KT20", "KT20_KT801KM_ZGSJ", "单位明细数据申报及更新(变更)或者注销\r\n请确认在岗人员明细全部申报成功后再执行本操作\r\n\r\n确定要申报吗？", null, DeclareType.ORIGIN, new string[] { "KT801KM_ZGSJ", "KT802KM_ZGSJ" }, BagType.KT20);
                Declare declare_cbzg = new Declare("KT20_KT801KM_ZGSJ", "p_ZGRDZT", "", null, DeclareType.ORIGIN, new string[] { "KT801KM", "KT802KM" }, BagType.KT801KM);
                Declare declare_cbzgjsxx = new Declare("KT801KM", "KT20_KT801KM_CBZGJSXX", "", null, DeclareType.EVERYTIME, new string[] { "KT801KM", "KT802KM" }, BagType.KT60);
                Declare declare_bgzgxx = new Declare("KT20_KT802KM_ZGJZ", "p_bgzgxx", "单位职工停缴批量申报（缴费基数变更）\r\n\r\n确定要申报吗？", null, DeclareType.EVERYTIME, new string[] { "KT802KM", "KT20_KT801KM_ZGJZ" }, BagType.KT60);
                Declare declare_bgzgxx_dw = new Declare("KT20_KT803KM_ZXDW", "Sb_TempTableDetail", "单位职工停缴批量申报（单位注销）\r\n\r\n确定要申报吗？", null, DeclareType.EVERYTIME, new string[] { "KT803KM", "KT20_KT803KM_ZXDW" }, BagType.KT60);
                Declare declare_cbzgZx_qd = new Declare("KT20_KT802KM_ZXDW", "p_cbzgqd", "", null, DeclareType.ORIGIN, new string[] { "KT803KM", "KT20_KT803KM_ZXDW" }, BagType.KT802KM);
                Declare declare_cbzgZx = new Declare("KT20_KT802KM_ZXDW", "Sb_TempTableDetail", "单位在册参保职工清单（单位变更注销）\r\n\r\n确定要申报吗？", null, DeclareType.EVERYTIME, new string[] { "KT803KM", "KT20_KT803KM_ZXDW" }, BagType.KT60);
                Declare declare_cbzgmxxx = new Declare("KT20_KT801KM_CBZGJSXX", "KT20_KT801KM_CBZGMXXX", "用工人数与人员明细不符\r\n\r\n请确认在岗人员明细全部申报成功后再执行本操作\r\n\r\n确定要申报吗？", null, DeclareType.EVERYTIME, new string[] { "KT801KM", "KT802KM" }, BagType.KT60);
                Declare declare_cbzgq = new Declare("KT20_KT801KM_ZGJZ", "p_cbzgqd", "单位在册参保职工清单（缴费基数变更）\r\n\r\n确定要申报吗？", null, DeclareType.EVERYTIME, new string[] { "KT802KM", "KT20_KT801KM_ZGJZ" }, BagType.KT60);
                Declare declare_cbzgZx_bg = new Declare("KT20_KT803KM_ZXDW", "p_zxzgxx", "单位职工注销批量申报\r\n\r\n确定要申报吗？", null, DeclareType.EVERYTIME, new string[] { "KT803KM", "KT20_KT803KM_ZXDW" }, BagType.KT60);
                List<Declare> declares = new List<Declare>();
                // declare_rdxx starts in the list for every type. Only ZGRD_CBZG removes it, and
                // an sbType that matches no case leaves it alone with an empty flag and
                // checkParam.
                declares.Add(declare_rdxx);

                //依据申报类型生成申报 Bag
                switch (sbType)
                {
                    case CommonEnum.SbType.ZGRD_CBZG:
                        // This is the only case that replaces declare_rdxx instead of adding to
                        // it, and its QR code is stored through UpdRdxxEwmcode rather than
                        // UpdSysinfEwmcode.
                        declares.Remove(declare_rdxx);
                        declares.Add(declare_zgsj);
                        flag = CommonEnum.PrintZGRDFlag.ZGSJ_CB.ToString();
                        // GlobalSystemParam is shared static state. Only ZGRD_CBZG and ZGRD_CBDWBG
                        // set YcsbTabName and YcsbTabType; every other type leaves the values from
                        // an earlier call in place.
                        GlobalSystemParam.YcsbTabName = "DWGK";
                        GlobalSystemParam.YcsbTabType = "已参保职工";
                        break;
                    case CommonEnum.SbType.ZGRD_CBZGJZ:
                        declares.Add(declare_cbzg);
                        flag = CommonEnum.PrintZGRDFlag.CB_JZ.ToString();
                        break;
                    case CommonEnum.SbType.ZGRD_CBZGJZQDGR: //根据（初报职工缴费基数）清单申报
                        declares.Add(declare_cbzgjsxx);
                        declares.Add(declare_cbzgmxxx);
                        flag = CommonEnum.PrintZGRDFlag.CBZGJZ_QD.ToString();
                        break;
                    case CommonEnum.SbType.ZGRD_CBZGJZBG:
                        declares.Add(declare_bgzgxx);
                        flag = CommonEnum.PrintZGRDFlag.CBZGJZ_BG.ToString();
                        break;
                    case CommonEnum.SbType.ZGRD_CBDWBG: //参保单位变更批量申报
                        declares.Add(declare_bgzgxx_dw);
                        flag = CommonEnum.PrintZGRDFlag.CBDW_BG.ToString();
                        GlobalSystemParam.YcsbTabName = "DWGK";
                        GlobalSystemParam.YcsbTabType = "参保单位变更";
                        // checkParam is non-empty only for this type; it reaches check_zgrdsb as
                        // the third element of os1.
                        checkParam = "ZGRD_CBDWBG";
                        break;
                    case CommonEnum.SbType.ZGRD_YCBZGZXQD:
                        declares.Add(declare_cbzgZx_qd);
                        flag = CommonEnum.PrintZGRDFlag.YCB_ZX_QD.ToString();
                        break;
                    case CommonEnum.SbType.ZGRD_YCBZGZX:
                        declares.Add(declare_cbzgZx);
                        flag = CommonEnum.PrintZGRDFlag.YCB_ZX.ToString();
                        break;
                    case CommonEnum.SbType.ZGRD_CBZGQD:
                        declares.Add(declare_cbzgq);
                        flag = CommonEnum.PrintZGRDFlag.CBZG_QD.ToString();
                        break;
                    case CommonEnum.SbType.ZGRD_YCBZGZXBG:
                        declares.Add(declare_cbzgZx_bg);
                        flag = CommonEnum.PrintZGRDFlag.YCB_ZX_BG.ToString();
                        break;
                }

                //生成二维码
                ewm = GetEwmcode(flag);

                // The QR code is stored before any validation runs, so it is written even when the
                // method later returns false.
                if (sbType == CommonEnum.SbType.ZGRD_CBZG)
                {
                    UpdRdxxEwmcode(ewm);
                }
                else
                {
                    UpdSysinfEwmcode(ewm);
                }

                #region 明细人员唯一性过滤
                // Joins the keys with a leading comma and then drops the first character:
                // ["A","B"] builds ",A,B" and then "A,B". A null or empty list gives an empty
                // string. Keys are not quoted or de-duplicated here.
                StringBuilder concatkey = new StringBuilder();
                if (primaryKeyList != null)
                {
                    primaryKeyList.ForEach(key =>
                    {
                        concatkey.Append(",");
                        concatkey.Append(key);
                    });
                }
                if (concatkey.Length > 0)
                {
                    concatkey.Remove(0, 1);
                }
                #endregion

                var parameterSet = new Dictionary<string, object>();
                // The array is positional. parameterSet is passed in empty and is read back by key
                // below, so check_zgrdsb must fill every key used there.
                object[] os1 = { declares, parameterSet, checkParam, concatkey.ToString(), _sq_date };
                check_zgrdsb(os1);
                // Each value is cast with (bool). A missing key or a non-bool value throws and
                // ends in the catch block's generic message.
                bool verifypass1 = (bool)parameterSet["verifypass1"];
                bool ChkIsSource = (bool)parameterSet["ChkIsSource"];
                bool ChkCount = (bool)parameterSet["ChkCount"];
                bool ChkCount_1 = (bool)parameterSet["ChkCount_1"];
                bool ChkCount_2 = (bool)parameterSet["ChkCount_2"];
                bool ChkCount_3 = (bool)parameterSet["ChkCount_3"];
                bool ChkCount_9 = (bool)parameterSet["ChkCount_9"];
                bool ChkCount_23 = (bool)parameterSet["ChkCount_23"];
                bool ChkExist_bgzgxx_dw = (bool)parameterSet["ChkExist_bgzgxx_dw"];
                bool PassVerify = (bool)parameterSet["PassVerify"];
                
                if (!verifypass1)
                {
                    // Both branches reject the same failure; only the guidance text differs, and
                    // it depends on which screen the user starts from for these two types.
                    if (sbType == CommonEnum.SbType.ZGRD_CBZGJZ || sbType == CommonEnum.SbType.ZGRD_CBDWBG)
                    {
                        resultStr = "申报对象必须通过逻辑校验\r\n\r\n请选择人员明细进行“人员逻辑校验”等操作，校验通过后再执行本业务";
                    }
                    else
                    {
                        resultStr = "申报对象必须通过逻辑校验\r\n\r\n请点击<单位信息>按钮,<人员明细>按钮，再点击<逻辑校验>等按钮，校验通过后再执行本业务";
                    }
                    return new object[] { false, resultStr };
                }

                // These checks run only when declare_cbzg reports a positive Num after
                // check_zgrdsb. Any KT20_KT801KM_ZGSJ row whose 申报字段2 is not 01, 03 or 04 blocks
                // the submission.
                if (declare_cbzg.Num > 0)
                {
                    if (dataOperate.GetDataAmount("KT20_KT801KM_ZGSJ", "申报字段2 NOT IN ('01','03','04')") > 0)
                    {
                        resultStr = "当前明细数据正确性：未处理;\r\n对于该类型数据:必须修改成“正常”\r\n\r\n请依次点击“单位信息”、“人员明细”菜单后输入相应不符合事项再执行本业务";
                        return new object[] { false, resultStr };
                    }
                    if (Chk_field_name() > 0)
                    {
                        resultStr = "部分人员明细数据变更人员“经办人”为空，请将变更人员的“经办人”填上姓名";
                        return new object[] { false, resultStr };
                    }
                }
                // declare_cbzgmxxx may not be declared alone; it needs at least one
                // declare_cbzgjsxx alongside it.
                if (declare_cbzgmxxx.Num > 0 && declare_cbzgjsxx.Num <= 0)
                {
                    resultStr = "补申报(方式)不能单独声明，需要增加个常规的职工变更或新增的附属业务";
                    return new object[] { false, resultStr };
                }
                // Each of these six declarations may appear at most once per submission.
                // declare_rdxx, declare_cbzg, declare_bgzgxx, declare_bgzgxx_dw and
                // declare_cbzgZx_bg are not limited by this check.
                if (declare_zgsj.Num > 1 || declare_cbzgjsxx.Num > 1 || declare_cbzgmxxx.Num > 1 || declare_cbzgZx.Num > 1 || declare_cbzgq.Num > 1 || declare_cbzgZx_qd.Num > 1)
                {
                    resultStr = "一次职工申报暂时只允许一种增减类型及多一个附属申报类型的业务";
                    return new object[] { false, resultStr };
                }
                if (!ChkIsSource)
                {
                    resultStr = "没有发现待申报的缴费人员数据，请检查人员明细数据是否准备好\r\n\r\n请点击<人员明细>菜单后再执行本菜单";
                    return new object[] { false, resultStr };
                }
                if (declare_bgzgxx.Num > 0)
                {
                    // The two counts are separate, so one row with 单位编号 and another with 停缴原因 pass
                    // together. A row with both fields is not required.
                    if (dataOperate.GetDataAmount(declare_bgzgxx.TabName, "单位编号<>'' and 单位编号 is not null") <= 0)
                    {
                        resultStr = "一个业务中有附属业务：不合规职工停缴\r\n\r\n对于该附属业务：必须录入“单位编号”\r\n\r\n请点击<单位信息>按钮，再点击<附属业务声明>按钮";
                        return new object[] { false, resultStr };
                    }
                    if (dataOperate.GetDataAmount(declare_bgzgxx.TabName, "停缴原因<>'' and 停缴原因 is not null") <= 0)
                    {
                        resultStr = "一个业务中有附属业务：不合规职工停缴\r\n\r\n对于该附属业务：必须录入“停缴原因”\r\n\r\n请点击<单位信息>按钮，再点击<附属业务声明>按钮";
                        return new object[] { false, resultStr };
                    }
                }
                // The unit-change data check applies only to ZGRD_CBDWBG. For other types
                // ChkExist_bgzgxx_dw is read but ignored.
                if (sbType == CommonEnum.SbType.ZGRD_CBDWBG && !ChkExist_bgzgxx_dw)
                {
                    resultStr = "没有发现待申报的单位变更数据\r\n\r\n请点击<单位信息>按钮，确认单位变更数据准备好后再执行本业务";
                    return new object[] { false, resultStr };
                }
                // The count flags are tested in the order 23, 2, plain, 1, 3, 9. When several
                // fail, only the first message is shown, so reordering changes what the user is
                // told.
                if (!ChkCount_23)
                {
                    resultStr = "没有发现待申报的数据\r\n\r\n请检查缴费人员中标注的“外来零时保”、“离开业务程序”待申报的数据是否存在";
                    return new object[] { false, resultStr };
                }
                if (!ChkCount_2)
                {
                    resultStr = "没有发现待申报的数据\r\n\r\n请检查缴费人员中标注的“新纳入（社保减免）”待申报的数据是否存在";
                    return new object[] { false, resultStr };
                }
                if (!ChkCount)
                {
                    resultStr = "“缴费人员数”和“缴费人员明细数”不一致\r\n\r\n请确认缴费人员明细全部申报成功后再执行本操作";
                    return new object[] { false, resultStr };
                }
                if (!ChkCount_1)
                {
                    resultStr = "没有发现待申报的数据\r\n\r\n请检查缴费人员中标注的“外来零时保”、“离开业务程序”待申报的数据是否存在";
                    return new object[] { false, resultStr };
                }
                if (!ChkCount_3)
                {
                    resultStr = "没有发现待申报的数据\r\n\r\n请检查缴费人员中标注的“安徽省临时外来施工单位”待申报的数据是否存在";
                    return new object[] { false, resultStr };
                }
                if (!ChkCount_9)
                {
                    resultStr = "没有发现待申报的数据\r\n\r\n请检查缴费人员中标注的“收养一子女扣费”、“退（离）休未缴满15年”待申报的数据是否存在";
                    return new object[] { false, resultStr };
                }
                // PassVerify is the last gate. Its message gives no detail, so any more specific
                // failure must be caught by an earlier check.
                if (!PassVerify)
                {
                    resultStr = "没有通过检验";
                    return new object[] { false, resultStr };
                }
                // Only for ZGRD_CBDWBG, and only after every check has passed, is the latest
                // period from Get_wtdb_max_sb_ym written through UpdateSysInfoYsb.
                if (sbType == CommonEnum.SbType.ZGRD_CBDWBG)
                {
                    sbDate = Get_wtdb_max_sb_ym();
                    UpdateSysInfoYsb(sbDate, "");
                }

                // A success result has three elements: true, the declares list and the flag.
                // Failure results have two, with a message at index 1, so callers must test index
                // 0 before reading the rest.
                return new object[] { true, declares, flag };
            }
            catch (Exception ex)
            {
                // The original exception goes only to the log; the caller gets a fixed retry
                // message with no detail.
                CommonFunctions.WriteExceptionLog(ex, "DeclarationDataLogic.DeclareBusinessLogic_ZGRD");
                return new object[] { false, "单位明细及人员明细数据校验报错，请重试" };
            }
        }

        /// <summary>
        /// 更新单位参保信息表二维码，无需申报到规范
        /// </summary>
        /// <param name="ewm"></param>
        public void UpdRdxxEwmcode(string ewm)
        {
            string updsql = String.Empty;
            // A blank or null value is stored without encryption, with null written as an empty
            // string. Any other value is first passed through GetEncryptEwmcode.
            if (CommonFunctions.IsNullOrWhiteSpace(ewm))
            {
                // Single quotes are doubled so the value stays inside the SQL string literal.
                updsql = "UPDATE KT60 SET 申报字段1 = '" + (ewm ?? string.Empty).Replace("'", "''") + "'";
            }
            else
            {
                ewm = GetEncryptEwmcode(ewm);
                updsql = "UPDATE KT60 SET 申报字段1 = '" + (ewm ?? string.Empty).Replace("'", "''") + "'";
            }
            // The UPDATE has no WHERE clause, so it sets 申报字段1 on every row of KT60.
            dataOperate.ExecuteSql(updsql);
        }
    }
}
