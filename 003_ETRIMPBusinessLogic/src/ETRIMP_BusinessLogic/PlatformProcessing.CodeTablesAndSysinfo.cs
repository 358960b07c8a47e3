/*
 * Loads platform-wide settings into GlobalSystemParam and SysInformation from the local database
 * and the option XML. The settings are the area code and declaration channel, a switch code valid
 * for the current date, code-table lists, business type lists, the newest system-info row and the
 * configuration row. GetAreaCode feeds SetGloabalAreaInfo, which uses the cloud setting when
 * present. Otherwise it checks the database area against GlobalSystemParam.AreaCodeDictionary and
 * the option XML, and calls InterfaceClassLibrary only when they disagree. Methods with a catch
 * log the exception through CommonFunctions.WriteExceptionLog and keep whatever globals were
 * already set.
 */
using System;
using ETRIMP_Common;
using EvmeBex;
using System.Linq;
using System.Collections.Generic;
using static Entities.PlatFormEntities.SystemInfoEntities;
using System.Data;
using Entities;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities.YCSBEntities;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 业务平台通用处理
    /// </summary>
    public partial class PlatformProcessing
    {
        /// <summary>
        /// 获取入境口岸缓存
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetRdxxSwcode()
        {
           
            // ExecuteScalar yields the first column of the first row, so with several rdxx rows
            // only the first is used; no row gives null and thus an empty string.
            var o = commonDataOperate.ExecuteScalar("select swcode from rdxx");
            if (o == null)
                return string.Empty;

            return o.ToString();
        }

        /// <summary>
        /// 获取理货区域
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetAreaCode()
        {
           
            DataSet areadataTmp = null;

            string returnvalue = "";

            try
            {
                // The text held in SysConstManager's CONST_RILDY constant is what GetDataSet
                // receives; the result is read only from its first table and first row.
                string RildyPath = SysConstManager.Instance.CONST_RILDY;

                areadataTmp = commonDataOperate.GetDataSet(RildyPath);

                // Each of these three guards returns an empty string, which SetGloabalAreaInfo
                // treats as "no database area" and answers with the option XML values.
                if (areadataTmp == null)
                    return returnvalue;

                if (areadataTmp.Tables.Count <= 0)
                    return returnvalue;

                if (areadataTmp.Tables[0].Rows.Count <= 0)
                    return returnvalue;

                // CWHSS wins only when the column exists and its first-row value is non-empty. For
                // example, if CWHSS holds "" and SWCODE holds a code, SWCODE's code is returned.
                // If neither column exists, the SWCODE lookup throws and the catch returns an
                // empty string.
                if (areadataTmp.Tables[0].Columns.Contains("CWHSS")
                    && !string.IsNullOrEmpty(areadataTmp.Tables[0].Rows[0]["CWHSS"].ToString()))
                {
                    returnvalue = areadataTmp.Tables[0].Rows[0]["CWHSS"].ToString();
                }
                else
                {
                    returnvalue = areadataTmp.Tables[0].Rows[0]["SWCODE"].ToString();
                }
            }
            catch (Exception ex)
            {
                // Because returnvalue is assigned only on success, any failure here still ends
                // with an empty string being returned.
                CommonFunctions.WriteExceptionLog(ex, "获取理货区域-GetAreaCode");
            }

            return returnvalue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetGloabalAreaInfo()
        {
            try
            {
                // In the cloud version the option XML and database are not consulted at all. A
                // null XTTSAISettings returns with TheAreaCode and DeclarationWays left as they
                // were.
                if (GlobalSystemParam.IsCloudVersion)
                {
                    if (GlobalSystemParam.XTTSAISettings == null)
                        return;

                    GlobalSystemParam.TheAreaCode = GlobalSystemParam.XTTSAISettings.ToString();
                    GlobalSystemParam.DeclarationWays = CommonEnum.DeclarationWays.Cloud;
                    return;
                }

                OptionXMLManager optionXMlManager = new OptionXMLManager();

                // GetAreaCode never throws and returns an empty string on any failure, so database
                // problems land in the fallback branch below.
                var swcode = GetAreaCode();

                var areaCode = optionXMlManager.GetYcsbYZOption("areaCode");
                var DeclarationWays = optionXMlManager.GetYcsbYZOption("YZ");

                // With no database area the option XML area is taken as is. The channel changes
                // only when the YZ option is non-empty, and Enum.Parse throws for a name that is
                // not a DeclarationWays member, after TheAreaCode is already set.
                if (string.IsNullOrEmpty(swcode))
                {
                    GlobalSystemParam.TheAreaCode = areaCode;

                    if (string.IsNullOrEmpty(DeclarationWays))
                        return;

                    GlobalSystemParam.DeclarationWays = (CommonEnum.DeclarationWays)Enum.Parse(typeof(CommonEnum.DeclarationWays), DeclarationWays);
                    return;
                }

                //查找表中是否有合法数据
                var temDic = GlobalSystemParam.AreaCodeDictionary;
                // Matching tries dictionary keys first and then values. A swcode equal to some
                // entry's value still finds that entry, and its key is what gets compared below.
                var matched = temDic.Where((dic) => (dic.Key == swcode));

                if (matched.Count() == 0)
                    matched = temDic.Where((dic) => (dic.Value == swcode));

                // The stored option values are trusted only if the first matched entry's key
                // equals the saved areaCode. Here Enum.Parse receives YZ without an empty check,
                // so an empty or unknown value throws into the catch after TheAreaCode is set.
                if (matched.Count() != 0 && areaCode == matched.ToList()[0].Key)
                {
                    GlobalSystemParam.TheAreaCode = areaCode;
                    GlobalSystemParam.DeclarationWays = (CommonEnum.DeclarationWays)Enum.Parse(typeof(CommonEnum.DeclarationWays), DeclarationWays);
                    return;
                }

                //查询云服务器信息替换
                InterfaceClassLibrary classInterFace = new InterfaceClassLibrary();
                // The remote lookup runs only when nothing matched or the saved key differs. A
                // null answer falls back to the option XML pair, exactly as the branch above does.
                var returncode = classInterFace.GetYcsbYZInfo(swcode);

                if (returncode == null)
                {
                    GlobalSystemParam.TheAreaCode = areaCode;
                    GlobalSystemParam.DeclarationWays = (CommonEnum.DeclarationWays)Enum.Parse(typeof(CommonEnum.DeclarationWays), DeclarationWays);
                    return;
                }

                //税务局代码
                GlobalSystemParam.TheAreaCode = returncode.Swjgzzjgdm;

                //设置申报通道
                if (returncode.Sbfs == "1")
                    GlobalSystemParam.DeclarationWays = CommonEnum.DeclarationWays.Cloud;
                else
                    GlobalSystemParam.DeclarationWays = CommonEnum.DeclarationWays.Client;

                // Only this remote branch writes the channel name and area code back through
                // OptionXMLManager; the other branches read the option XML and leave it unchanged.
                optionXMlManager.SaveYcsbYZValue(GlobalSystemParam.DeclarationWays.ToString(), GlobalSystemParam.TheAreaCode);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "设置理货区域信息-SetGloabalAreaInfo");

                
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetFlglCodeInfo()
        {
            try
            {
                // The zero-padded yyyy-MM-dd form makes string comparison agree with date order,
                // so a row qualifies when kssj is on or before today and jssj is on or after it.
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                var switchTable = "select * from t_bas_fljgqh where fuzsj='QDHGX' and kssj<='" + today + "' and jssj>='" + today + "'";

                // With select *, ExecuteScalar returns whatever column comes first in the first
                // qualifying row. If no row qualifies, the TXXGFL constant from MsgConstManager is
                // used instead.
                object dtQDHGX = commonDataOperate.ExecuteScalar(switchTable);


                if (dtQDHGX != null)
                {
                    GlobalSystemParam.FlglCode = dtQDHGX.ToString().Trim();
                }
                else
                {
                    GlobalSystemParam.FlglCode = MsgConstManager.Instance.GetConstContentByName("TXXGFL");
                }

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "设置通讯海关分关局信息-SetFlglCodeInfo");
            }
        }

       #region "初始化码表"
        /// <summary>
        /// 初始化码表数据
        /// </summary>
        /// <param name="tableNameArr">码表表名数组</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void InitMB(string[] tableNameArr)
        {
            try
            {
                string findSqLstr = null;

                // A null array throws here and is logged. Since the try wraps the whole loop, a
                // failing query also skips every entry after it.
                for (int i = 0; i < tableNameArr.Length; i++)
                {

                    findSqLstr = tableNameArr[i];


                    // Entries are whole SQL texts matched exactly and case-sensitively against
                    // these cases. Any other text, including a different spacing or casing, falls
                    // to default and loads nothing.
                    switch (findSqLstr)
                    {
                        case "Select * From TradeMode":
                            GlobalSystemParam.TdCodeList = commonDataOperate.Query<TradeMode>("Select * From TradeMode");
                            break;
                        case "Select * From DeparturePort":
                            GlobalSystemParam.KaCodeList = commonDataOperate.Query<DeparturePort>("Select * From DeparturePort");
                            break;
                        case "Select * From ExternalCurrencyType":
                            GlobalSystemParam.ZhbiCodeList = commonDataOperate.Query<ExternalCurrencyType>("Select * From ExternalCurrencyType");
                            break;
                        case "Select * From MeansOfTransportation":
                            GlobalSystemParam.YsfsCodeList = commonDataOperate.Query<MeansOfTransportation>("Select * From MeansOfTransportation");
                            break;
                        case "Select * From ExchangeSettlement":
                            GlobalSystemParam.JhfsCodeList = commonDataOperate.Query<ExchangeSettlement>("Select * From ExchangeSettlement");
                            break;
                        case "Select * From DomesticSources":
                            GlobalSystemParam.GndqdmCodeList = commonDataOperate.Query<DomesticSources>("Select * From DomesticSources");
                            break;
                        case "Select * From Countries":
                            GlobalSystemParam.GbCodeList = commonDataOperate.Query<Countries>("Select * From Countries");
                            break;
                        case "Select * From TaxKinds":
                            GlobalSystemParam.ZmxzCodeList = commonDataOperate.Query<TaxKinds>("Select * From TaxKinds");
                            break;
                        case "Select * From PackageType":
                            GlobalSystemParam.BzzlCodeList = commonDataOperate.Query<PackageType>("Select * From PackageType");
                            break;
                        case "Select * From ExemptionMode":
                            GlobalSystemParam.ZmfsCodeList = commonDataOperate.Query<ExemptionMode>("Select * From ExemptionMode");
                            break;
                        case "Select * From DestinationPort":
                            GlobalSystemParam.GkhxCodeList = commonDataOperate.Query<DestinationPort>("Select * From DestinationPort");
                            break;
                        case "Select * From UnitType":
                            GlobalSystemParam.UnitCodeList = commonDataOperate.Query<Entities.UnitType>("Select * From UnitType");
                            break;
                        case "Select * From CommodityCode":
                            GlobalSystemParam.CmCodeList = commonDataOperate.Query<Entities.CommodityCode>("Select * From CommodityCode");
                            break;
                        case "Select * From Registration":
                            // The Registration query fills BiCodeList with CurrencyType entities,
                            // and is the one case that passes the array entry rather than a
                            // literal.
                            GlobalSystemParam.BiCodeList = commonDataOperate.Query<Entities.CurrencyType>(findSqLstr);
                            break;
                        default:
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "加载码表-InitMB");
            }
        }

        #endregion

        
        /// <summary>
        /// 设置业务类型代码表
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<BusinessTypeCode> GetCollectionYwlx()
        {
            // Rows come back ordered by typecode, and both lists below keep that order because
            // Where preserves it.
            var YWLXDTResult = commonDataOperate.Query<BusinessTypeCode>("select typecode, typecodedesc from BusinessTypecode order by typecode");

            var CONSTYWLXEXCLUDE_ZYCK = string.Empty;

            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.zycksbsystem)
                CONSTYWLXEXCLUDE_ZYCK = "(TYPECODE<>'0' AND TYPECODE<>'3' and TYPECODE<>'L')";

            var CONSTYWLXEXCLUDE_WZF = "(TYPECODE<>'6')"; //外综服的业务类型

            // CollectionYwlx drops eleven codes: 4, 5, 6, K, O, P, T, 0, 3, L and 1. It is
            // filtered the same way whatever the current declaration system type is.
            GlobalSystemParam.CollectionYwlx = YWLXDTResult.Where((m) => m.Typecode != "4" && m.Typecode != "5"
                                                                   && m.Typecode != "6" && m.Typecode != "K"
                                                                   && m.Typecode != "O" && m.Typecode != "P" && m.Typecode != "T"
                                                                   && m.Typecode != "0" && m.Typecode != "3" && m.Typecode != "L"&&
                                                                   m.Typecode!="1").ToList();

            // CollectionYwlxWzf keeps every business type except code 6.
            GlobalSystemParam.CollectionYwlxWzf = YWLXDTResult.Where((m) => m.Typecode != "6").ToList();
            // The lists reach callers only through GlobalSystemParam; the return value is always
            // null.
            return null;

        }

        /// <summary>
        /// 设置第五个参数里税局下发海关码表电子版本
        /// </summary>
       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetCommonSysinfo()
        {
            try
            {
                // The newest systeminfo row by row_Create_Time is kept. An empty table sets
                // SysInfo to null and leaves CurrCmCodeVesion at its previous value.
                SysInformation.SysInfo = commonDataOperate.Query<SystemInfoEntity>("systeminfo", "1=1 order by row_Create_Time desc").FirstOrDefault();

                if (SysInformation.SysInfo != null)
                    GlobalSystemParam.CurrCmCodeVesion = SysInformation.SysInfo.Maxverid;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "系统参数-SetCommonSysinfo");
            }
        }



        /// <summary>
        /// 更新企业的UUID: stores the enterprise GUID a portal login returned in the system-info table
        /// (systeminfo, the table SetCommonSysinfo loads SysInformation.SysInfo from) and in the loaded SysInfo.
        /// </summary>
        public void UpdateQyUuid(string uuid)
        {
            try
            {
                // The update passes only the uuid value and no condition of its own. The in-memory
                // copy is updated afterwards, and only if SetCommonSysinfo has already loaded a
                // row.
                commonDataOperate.Update("systeminfo", new Dictionary<string, object> { { "uuid", uuid } });
                if (SysInformation.SysInfo != null)
                    SysInformation.SysInfo.uuid = uuid;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "系统参数-UpdateQyUuid");
            }
        }

        /// <summary>
        /// The first working day of a month given as yyyyMM, as yyyy-MM-dd: the month's first day from
        /// Monday to Friday (no holiday calendar stands in the repository).
        /// </summary>
        public string GetFirstWorkingDay(string yyyyMM)
        {
            // ParseExact throws FormatException for anything but six digits forming a valid year
            // and month, and this method has no catch.
            DateTime day = DateTime.ParseExact(yyyyMM + "01", "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            // Only weekends are skipped. A month starting on Saturday yields the 3rd, one starting
            // on Sunday yields the 2nd, and any weekday start yields the 1st.
            while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                day = day.AddDays(1);
            return day.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// The platform's business query text handed to InterfaceClassLibrary.GetYCSBXX. Like the other SQL
        /// texts of the platform it is a hidden text of the product: empty, so the caller falls back to the
        /// option XML (AmbientEnvirManageUnit), as it does when the platform gives none.
        /// </summary>
        public string GetPlatFormBusinessSql()
        {
            // The shared BaseSqlText value is returned unchanged, with no database access.
            return BaseSqlText.PlatFormBusinessSql;
        }

        #region 设置系统第五个参数里的通用配置信息
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetCommonSysCfgInfo()
        {
            
            try
            {
                // Only the first table of the result is used, and it is read as the whole
                // T_SYS_CONFIGURATION table.
                DataTable dt = commonDataOperate.ExecuteDataSet("select * from T_SYS_CONFIGURATION").Tables[0];

                // With zero rows SysCfgInfo keeps its previous value instead of being cleared.
                if (dt.Rows.Count > 0)
                {
                    // The first mapped row is completed by hand. The three columns below are read
                    // by name from that same first row, and a missing column throws before
                    // SysCfgInfo is assigned.
                    Entities.PlatFormEntities.SystemConfigurationEntity sce = commonDataOperate.DataTableToList<Entities.PlatFormEntities.SystemConfigurationEntity>(dt).FirstOrDefault();

                    // A fresh CloudInfo replaces whatever the mapping produced for CheckDiskType,
                    // so only the two file-path columns fill it.
                    sce.CheckDiskType = new Entities.PlatFormEntities.CloudInfo();
                    sce.CheckDiskType.AllowedPackagesFilePath = dt.Rows[0]["AllowedPackagesFilePath"].ToString();
                    sce.CheckDiskType.AllowedPackagesFilePathOwn = dt.Rows[0]["AllowedPackagesFilePathOwn"].ToString();
                    sce.CheckWithOutExport = dt.Rows[0]["CheckWithOutExport"].ToString();

                    SysInformation.SysCfgInfo = sce;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "系统参数-SetCommonSysCfgInfo");
            }
        }
        #endregion
    }
}
