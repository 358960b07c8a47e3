/*
 * Builds SQL text for reading views and maps between display labels and column names for two
 * tables. Sel_DataSet chooses a view name by platform, adds the caller's condition or a condition
 * that is always false, and runs the query through declarationDataOperate. ReturnTsjhFieldDicWM
 * and ReturnHzFieldDicWM fill shared label lists once, then build a dictionary for the configured
 * version in one of two directions and cache it in a field per direction. ReturnFieldWM picks one
 * of those dictionaries by table name and looks up a single key. Get_sb_sqlWM gets statement text
 * from dataQuery.CreateSql and may append a where fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EvmeBex;
using ETRIMP_Common;
using System.Runtime.CompilerServices;

namespace ETRIMP_BusinessLogic
{
    public partial class DeclarationDataBusinessLogic
    {
        #region 业务申报单取数仓
        /// <summary>
        /// 分页查询，带参数，支持in
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Sel_DataSet(string tabName, params string[] args)
        {
            string sql;
            switch (GlobalSystemParam.PlateForm)
            {
                // On RENLEBEX the view name gets an "SW_" prefix and a "_v" suffix, so tabName
                // "ABC" reads [SW_ABC_v].
                case GlobalSystemParam.PlateFormEnum.RENLEBEX:
                    // 官网版投屏给用
                    sql = $"SELECT * FROM [SW_{tabName}_v] ";
                    // With no arguments the predicate 2=1 is false for every row, so the result
                    // has the view's columns but no rows.
                    if (args == null || args.Length == 0)
                    {
                        sql += " WHERE 2=1 ";
                    }
                    else
                    {
                        // Only args[0] is used, and it becomes the whole where condition, so it
                        // must be a complete SQL expression such as "ID IN ('1','2')". Any further
                        // arguments are ignored.
                        sql += $" WHERE {args[0]}";
                    }
                    return declarationDataOperate.GetDataSet(sql);
                // Every other platform reads [tabName_v] without the prefix and builds the
                // condition the same way.
                default:
                    // 数仓投屏给用
                    sql = $"SELECT * FROM [{tabName}_v] ";
                    if (args == null || args.Length == 0)
                    {
                        sql += " WHERE 2=1 ";
                    }
                    else
                    {
                        sql += $" WHERE {args[0]}";
                    }
                    return declarationDataOperate.GetDataSet(sql);
            }
        }
        #endregion

        #region<<方法>>
        #region 获取表头字段    
        /// <summary>
        /// 获取进货备案表对应的字段字典
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> ReturnTsjhFieldDicWM(bool isFk)
        {
            // A new dictionary is built on each call, but it is only kept and returned when no
            // cached dictionary for the requested direction already has entries.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The label list is filled only on the first call and reused afterwards. Its order
            // sets the numeric suffix used by version _0008.
            if (jhOldField.Count == 0)
            {
                jhOldField.Add("目的国China");
                jhOldField.Add("出发地Port of Loading");
                jhOldField.Add("目的地 Port of Discharge");
                jhOldField.Add("出运日期Departure Date");
                jhOldField.Add("ETD");
                jhOldField.Add("ETA");
                jhOldField.Add("到货日期Arrival Date");
                jhOldField.Add("仓储类型");
                jhOldField.Add("车牌号CAR NO");
                jhOldField.Add("司机DRIVER");
                jhOldField.Add("集装箱NO.");
                jhOldField.Add("送货地Deliver Market");
                jhOldField.Add("提运单号Bill of Loading No.");
                jhOldField.Add("海关NO.");
                jhOldField.Add("物流供应商");
                jhOldField.Add("航班号");
                jhOldField.Add("保税仓库");
                jhOldField.Add("ATD");
                jhOldField.Add("ATA");
                jhOldField.Add("物流公司");
                jhOldField.Add("申报日期Date");
                jhOldField.Add("境内代理企业");
                jhOldField.Add("供应商");
                jhOldField.Add("订单号P/O NO（合同号）");
                jhOldField.Add("发票号Invoice No");
                jhOldField.Add("进境关别Port");
                jhOldField.Add("钱包类型");
                jhOldField.Add("Box No");
                jhOldField.Add("进口口岸");
                jhOldField.Add("贸易方式");
                jhOldField.Add("征免性质");
                jhOldField.Add("监管方式");
                jhOldField.Add("最终目的国");
                jhOldField.Add("启运国(地区Country of origin");
                jhOldField.Add("Consignment NO 托运单号");
            }
            // Version _0008 names columns by position: index i becomes "i_wm" + (i + 1), so
            // "目的国China" at index 0 maps to "i_wm1" and "Consignment NO 托运单号" at index 34 maps to
            // "i_wm35". When isFk is true the keys are columns, otherwise the keys are labels.
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion._0008)
            {
                //v0008版本 套原样不调顺序
                for (int i = 0; i < jhOldField.Count; i++)
                {
                    if (isFk)
                    {
                        // This check runs on the first pass of the loop. When the cache already
                        // has entries, that same instance is returned, so a caller that changes it
                        // also changes what later calls receive.
                        if (jhFkFieldDic.Count > 0)
                        {
                            return jhFkFieldDic;
                        }
                        dic.Add("i_wm" + (i + 1),jhOldField[i]);
                    }
                    else
                    {
                        if (jhSbFieldDic.Count > 0)
                        {
                            return jhSbFieldDic;
                        }
                        dic.Add(jhOldField[i], "i_wm" + (i + 1));
                    }
                }


            }
            // Version _0101 uses each label as its own column name, except the four labels in a,
            // which are lowercased on the column side. ToLower only changes cased letters, so
            // "目的国China" becomes "目的国china" and "仓储类型" stays the same.
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion._0101)
            {
                string[] a = new string[]{
                    "目的国China",
                    "仓储类型",
                    "保税仓库",
                    "供应商"
                };
                //v0101版本
                for (int i = 0; i < jhOldField.Count; i++)
                {
                    if (isFk)
                    {
                        if (jhFkFieldDic.Count > 0)
                        {
                            return jhFkFieldDic;
                        }
                        if (a.Contains(jhOldField[i]))
                        {
                            dic.Add(jhOldField[i].ToLower(), jhOldField[i]);
                        }
                        else
                        {
                            dic.Add(jhOldField[i], jhOldField[i]);
                        }
                    }
                    else
                    {
                        if (jhSbFieldDic.Count > 0)
                        {
                            return jhSbFieldDic;
                        }

                        if (a.Contains(jhOldField[i]))
                        {
                            dic.Add(jhOldField[i], jhOldField[i].ToLower());
                        }
                        else
                        {
                            dic.Add(jhOldField[i], jhOldField[i]);
                        }
                    }
                }
            }
            // The result is cached whichever branch ran. If the version matches neither branch, an
            // empty dictionary is stored, the Count > 0 checks never return early, and every call
            // rebuilds it.
            if (isFk)
            {
                jhFkFieldDic = dic;
            }
            else
            {
                jhSbFieldDic = dic;
            }
            return dic;
        }
        /// <summary>
        /// 获取备案表对应的字段字典
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> ReturnHzFieldDicWM(bool isFk)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // "净重" and "毛重" each appear twice in this list. The label-keyed branches below guard
            // against these repeats so they do not throw on duplicate keys.
            if (hzOldField.Count == 0)
            {
                hzOldField.Add("ECCN编码");
                hzOldField.Add("监管条件");
                hzOldField.Add("申报价格RMB");
                hzOldField.Add("成本价RMB");
                hzOldField.Add("商品备案价格");
                hzOldField.Add("长");
                hzOldField.Add("宽");
                hzOldField.Add("高");
                hzOldField.Add("净重");
                hzOldField.Add("毛重");
                hzOldField.Add("实际库存");
                hzOldField.Add("库存");
                hzOldField.Add("成本库存");
                hzOldField.Add("毗邻口岸库存");
                hzOldField.Add("账册库存");
                hzOldField.Add("订单库存");
                hzOldField.Add("库龄");
                hzOldField.Add("外箱宽");
                hzOldField.Add("箱数");
                hzOldField.Add("入库日期Entry date");
                hzOldField.Add("外箱高");
                hzOldField.Add("净重");
                hzOldField.Add("库存修改");
                hzOldField.Add("账册编号");
                hzOldField.Add("毛重");
                hzOldField.Add("订单可用库存");
                hzOldField.Add("质保");
                hzOldField.Add("原产国（地区）");
                hzOldField.Add("客供原产国(地区)");
                hzOldField.Add("料件（成品）号码");
                hzOldField.Add("境内目的地");
                hzOldField.Add("国内报关单号");
                hzOldField.Add("联系人");
                hzOldField.Add("币制");
                hzOldField.Add("联系人座机");
                hzOldField.Add("快递单号");
                hzOldField.Add("贸易国");
                hzOldField.Add("注册号");
                hzOldField.Add("收货地");
                hzOldField.Add("产品型号");
                hzOldField.Add("零售限值");
                hzOldField.Add("零售限量");
                hzOldField.Add("提单号");
                hzOldField.Add("制造商");
                hzOldField.Add("装运港");
                hzOldField.Add("货源地");
                hzOldField.Add("采购方");
                hzOldField.Add("交货方式");
                hzOldField.Add("总价(RMB)");
                hzOldField.Add("留仓日期");
                hzOldField.Add("留仓至日期");
                hzOldField.Add("留仓时长");
                hzOldField.Add("障碍标志码");
                hzOldField.Add("商品品牌");
                hzOldField.Add("商品型号");
                hzOldField.Add("活动月份");
                hzOldField.Add("顺延运输类路由");
                hzOldField.Add("活动时间");
                hzOldField.Add("订单无数据时预警");
                hzOldField.Add("备注");
                hzOldField.Add("声明");
                hzOldField.Add("是否分批");
                hzOldField.Add("数量");
                hzOldField.Add("限制进出口类");
                hzOldField.Add("重复条码拆分标识");
                hzOldField.Add("导入人");
                hzOldField.Add("申报数量取整规则");
                hzOldField.Add("申报币制");
                hzOldField.Add("申报单位");
                hzOldField.Add("采购产品次数");
                hzOldField.Add("采购批次");
                hzOldField.Add("价格");
                hzOldField.Add("性能指标");
                hzOldField.Add("进口之5年内出口的情况");
                hzOldField.Add("质保期");
                hzOldField.Add("质保开始日期");
            }
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion._0008)
            {
                //v0008版本 套原样不调顺序
                for (int i = 0; i < hzOldField.Count; i++)
                {
                    if (isFk)
                    {
                        if (hzFkFieldDic.Count > 0)
                        {
                            return hzFkFieldDic;
                        }
                        // Positional keys are always unique, so both copies of a repeated label
                        // get their own column. "净重" at index 8 becomes "z_wm9" and at index 21
                        // becomes "z_wm22".
                        dic.Add("z_wm" + (i + 1), hzOldField[i]);
                    }
                    else
                    {
                        if (hzSbFieldDic.Count > 0)
                        {
                            return hzSbFieldDic;
                        }
                        // The first occurrence wins, so "净重" maps to "z_wm9" and "毛重" to "z_wm10".
                        // The later positions cannot be reached from the label side.
                        if (!dic.ContainsKey(hzOldField[i]))
                        {
                            dic.Add(hzOldField[i], "z_wm" + (i + 1));
                        }
                    }
                }
            }
            if (GlobalSystemParam.DeclareFeldVerwirrung == CommonEnum.FeldVerwirrungVersion._0101)
            {
                string[] a = new string[]{
                    "ECCN编码",
                    "监管条件",
                    "申报价格RMB",
                    "毗邻口岸库存",
                    "账册库存"
                };
                //v0101版本
                for (int i = 0; i < hzOldField.Count; i++)
                {
                    if (isFk)
                    {
                        if (hzFkFieldDic.Count > 0)
                        {
                            return hzFkFieldDic;
                        }
                        // The labels in a appear only once in the list, so Add is used for them.
                        // All other labels go through the indexer, so a repeated "净重" rewrites the
                        // same entry with the same value and does not throw.
                        if (a.Contains(hzOldField[i]))
                        {
                            dic.Add(hzOldField[i].ToLower(), hzOldField[i]);
                        }
                        else
                        {
                            dic[hzOldField[i]] = hzOldField[i];
                        }
                    }
                    else
                    {
                        if (hzSbFieldDic.Count > 0)
                        {
                            return hzSbFieldDic;
                        }
                        if (a.Contains(hzOldField[i]))
                        {
                            dic.Add(hzOldField[i], hzOldField[i].ToLower());
                        }
                        else
                        {
                            dic[hzOldField[i]] = hzOldField[i];
                        }
                    }
                }
            }
            // This uses the same per-direction caching as the purchase-record dictionary, with the
            // same behaviour when neither version matches.
            if (isFk)
            {
                hzFkFieldDic = dic;
            }
            else
            {
                hzSbFieldDic = dic;
            }
            return dic;
        }
        /// <summary>
        /// 根据表名获取表中列名与申报单字段对应字典
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>对应字段名，未找到则返回key</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReturnFieldWM(string key, bool isFk, string tableName)
        {
            // Starts empty so that an unrecognised table name still has a dictionary to search,
            // and the key is then returned unchanged.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // Only "TSJHBAB" and "TSHZGLP" are recognised. Each call may build and cache the
            // matching dictionary on first use.
            switch (tableName)
            {
                case "TSJHBAB":
                    dictionary = ReturnTsjhFieldDicWM(isFk);
                    break;
                case "TSHZGLP":
                    dictionary = ReturnHzFieldDicWM(isFk);
                    break;
            }
            //根据传入key值在字段字典中判断应选取哪个字段
            if (dictionary.ContainsKey(key))
            {
                return dictionary[key];
            }
            else
            {
                return key;
            }
        }
        #endregion
        #region 获取表结构（不取实际数据）
        /// <summary>
        /// 获取进货备案链表头
        /// </summary>
        /// <param name="ds">ds</param>
        /// <param name="filt">filt</param>
        /// <param name="ldlp_no">ldlp_no</param>
        /// <param name="TabName">表名</param>
        /// <returns>进货备案链表头</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Get_sb_sqlWM(string TabName, ref DataSet ds, string filt = "", params string[] ldlp_no)
        {
            // ds is passed to CreateSql by reference, so the caller sees whatever DataSet is left
            // there after the call.
            string returnSql = "";
            string sql = "";
            switch (GlobalSystemParam.PlateForm)
            {
                // The same "SW_" prefix rule as in Sel_DataSet applies here, but without the "_v"
                // suffix.
                case GlobalSystemParam.PlateFormEnum.RENLEBEX:
                    returnSql = dataQuery.CreateSql("", "SW_" + TabName, ref ds, "");
                    break;
                default:
                    returnSql = dataQuery.CreateSql("", TabName, ref ds, "");
                    break;
            }
            //表体
                if (SbType == CommonEnum.SbType.count)
                {
                    // When SbType is count, the generated statement is returned exactly as
                    // CreateSql produced it.
                    sql = returnSql + "";
                }
                else
                {
                    // A where fragment is added only when the text after the last underscore of
                    // TabName is "PARTEXT", so "X_PARTEXT" qualifies. A name with no underscore
                    // gives LastIndexOf -1, and Substring(0) then compares the whole name.
                    // WhereKeyv2 is used when the statement contains UpDateKeyv2; otherwise
                    // WhereKey is used.
                    sql = returnSql + (TabName.Substring(TabName.LastIndexOf("_") + 1) != "PARTEXT" ? "" : (returnSql.IndexOf(ETRIMP_Common.GlobalSystemParams.ERPSql.UpDateKeyv2) > -1 ? ETRIMP_Common.GlobalSystemParams.ERPSql.WhereKeyv2 : ETRIMP_Common.GlobalSystemParams.ERPSql.WhereKey));
                }
			
            // Returns only the SQL text. Any table structure comes back through ds.
            return sql;
        }
        #endregion
        #endregion
    }
}
