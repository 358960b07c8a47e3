/*
 * Holds the application's process-wide state as static members of a partial class: feature flags,
 * keys and passwords, code-table lists, login and company identity, URLs, messages, and database
 * table and field names. Most members are plain fields or auto-properties that other code assigns
 * and reads. Some getters build a dictionary or list on first read and then return that same
 * instance. Four code-table getters wait until another thread assigns their value. SetGlobalParams
 * parses a semicolon-separated startup argument into the company fields, and InitGlobalParams then
 * copies those fields into GlobalParams, so the two must run in that order.
 */
using Entities;
using Entities.CodeTable;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using Entities.PlatFormEntities;
using Entities.SC;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows;

namespace ETRIMP_Common
{
    public partial class GlobalSystemParam
    {
        public const string CPInfoXML = "CKTSCpinfo.xml";
        /// <summary>
        /// Compared against an error code string returned by the cloud service. Being const, its
        /// value is compiled into every assembly that references it, so changing it needs those
        /// assemblies rebuilt too.
        /// </summary>
        public const string CloudErrCode_RequestTimeTooSkewed = "RequestTimeTooSkewed";
        /// <summary>
        /// Composite format template for String.Format: {0} takes the server base address and {1}
        /// the parameter value. The value is inserted unchanged, so any escaping must happen before
        /// formatting.
        /// </summary>
        public const string File_CloudUrl_UserAuth = "{0}/dditax/xtts/encryt/getUserAuth?param={1}";
        public const string ltShxy_no = "91210200736441124Y";
        /// <summary>
        /// Selects which of the two identifiers FavoriteId returns. It is read on every access, so
        /// changing it later changes the results of later reads.
        /// </summary>
        public static bool IsYxtsVersion = false;
        public static bool IsNeedFlzl = false;
        public static bool IsETaxDeclare { get; set; } = false;
        public static bool IsStartInvoiceInherit { get; set; } = false;
        public static bool IsStartDepartNumber { get; set; } = false;
        public static bool IsSynchronizeExportInvoiceDate { get; set; } = false;
        public static bool IsSdtsMode { get; set; } = false;  // 是否山东统刷

        public static bool IsWelviZoSwitch { get; set; } = false;  // 保存登录开关
        public static string WelviZoErpAddress { get; set; }  // 保存ERP地址URL
        public static bool IsSelnoLixAI { get; set; } = false;  // 保存是否是使用单证AI
        /// <summary>
        /// Collapsed by default like the other Visibility switches here; unlike Hidden, Collapsed
        /// also removes the bound WPF element from layout, so it takes no space until set to
        /// Visible.
        /// </summary>
        public static Visibility ZZKPVisibility { get; set; } = Visibility.Collapsed;
        /// <summary>
        /// Three-state flag: null means not decided yet and is distinct from false, so readers test
        /// HasValue before using Value.
        /// </summary>
        public static bool? IsXtaiBgdFirst = null;
        public static Visibility BillingNoticeVisibility { get; set; } = Visibility.Collapsed;
        public static Visibility ForeignServiceVisibility { get; set; } = Visibility.Collapsed;
        public static CertificateResult CurrentSerialCertificate;
        /// <summary>
        /// Filled from the sixth part of the startup argument by SetGlobalParams and copied into
        /// GlobalParams by InitGlobalParams. It stays empty if the argument has too few parts.
        /// </summary>
        public static string ModulePermissions = string.Empty;
        public static bool Serial_sy_flag = false;

        /// <summary>
        /// Returns one of two fixed identifiers depending on IsYxtsVersion at the moment of the
        /// read; the result is not cached.
        /// </summary>
        public static string FavoriteId
        {
            get
            {
                string fid = "";
                if (IsYxtsVersion)
                {
                    fid = "77707ACA59817880424944";
                }
                else
                {
                    fid = "3DCA8F9C59817880FB2E80";
                }
                return fid;
            }
        }
        public static Visibility HdqkBallVisibility { get; set; } = Visibility.Collapsed;
        public static bool IsHaveJyhxFunction = false;
        public static bool IsHaveDZPDFunction = false;
        public const int KaPwdErrorMaxCount = 3;
        /// <summary>
        /// The function modules (per module key: declaration type, ports, name); empty until a module list is filled.
        /// </summary>
        public static Dictionary<string, List<string>> FunctionMoudleList { get; set; } = new Dictionary<string, List<string>>();// 比较暴力,调用其他模块或功能点时新建即可
        /// <summary>
        /// Builds a one-character string from UTF-16 code unit 61639 on every read. The same
        /// character is the first element of GetParam's result and of GlobalParams.
        /// </summary>
        public static string CheckMark
        {
            get
            {
                char check = (Convert.ToChar(61639));
                return check.ToString();
            }
        }

        /// <summary>
        /// Starts at XtVersionType.NULL and keeps that value until other code assigns one.
        /// </summary>
        public static CommonEnum.XtVersionType versionType = CommonEnum.XtVersionType.NULL;
        public static bool FENTALIXCompanyUsing = false;
        public static bool isHzcSbEnabled = false;
        /// <summary>
        /// Null until assigned. DBPassword dereferences it whenever ScriptAssistant.exe exists in
        /// the base directory.
        /// </summary>
        public static EncryptEntity EncryptInfo = null;
        /// <summary>
        /// Null until assigned. New_Crypt_Key returns this field in the default ZTZO mode, so
        /// reading that key before assignment yields null.
        /// </summary>
        public static string Three_DES_Crypt_Key;
        public static string[] Three_DES_Crypt_Keys;
        public static string Three_DES_Crypt_Key_DBTS;

        /// <summary>
        /// EIDesktop使用的key
        /// </summary>
        public static string Crypt_key
        {
            // Also returned by New_Crypt_Key when DeclareFeldVerwirrung is ZNZO.
            get { return "<CRYPT_KEY>"; }
        }

        /// <summary>
        /// 其他应用使用的key
        /// </summary>
        public static string Encrypt_key
        {
            get { return "<ENCRYPT_KEY>"; }
        }

        /// <summary>
        /// 其他应用使用的key
        /// </summary>
        public static string Dencrypt_key
        {
            get { return "<DECRYPT_KEY>"; }
        }

        public static string PUBLICKEY
        {
            get
            {
                // Returns an RSA public key in the XML RSAKeyValue layout (Modulus and Exponent
                // elements) read by RSA FromXmlString. The two literals are concatenated into one
                // string on each read.
                return "<RSAKeyValue><Modulus>PUBLIC_KEY_MODULUS_PLACEHOLDER</Modulus>" +
                                              "<Exponent>AQAB</Exponent></RSAKeyValue>";
            }
        }
        public static string PRIVATEKEY
        {
            get
            {
                return "<RSA_PRIVATE_KEY_PLACEHOLDER>";
            }
        }

        /// <summary>
        /// RSA密码 
        /// </summary>
        public static string RsaPassword
        {
            get { return "<RSA_PASSWORD>"; }
        }

        /// <summary>
        /// 1.0.0.7版本需求，金税刷新跑空加密/解密密钥
        /// </summary>
        public static string New_Crypt_Key
        {
            get
            {
                string key = "";
                // Picks the key from DeclareFeldVerwirrung on each read. ZTZO, the default,
                // returns Three_DES_Crypt_Key; ZNZO returns Crypt_key; OZZO returns a fixed
                // string; any other enum value returns an empty string. Switching the mode
                // switches the key at once.
                switch (DeclareFeldVerwirrung)
                {
                    case CommonEnum.FeldVerwirrungVersion.ZTZO:  // 系统内置跑空
                        key = Three_DES_Crypt_Key;
                        break;
                    case CommonEnum.FeldVerwirrungVersion.ZNZO:  // 系统外置跑空
                        key = Crypt_key;
                        break;
                    case CommonEnum.FeldVerwirrungVersion.OZZO:  // 直报跑空
                        key = "<OZZO_CRYPT_KEY>";
                        break;
                    default:
                        key = "";
                        break;
                }

                return key;
            }
        }

        public static string SignKey
        {
            get { return "<SIGN_KEY>"; }
        }

        public static int SignFlag
        {
            get { return 4194307; }
        }

        /// <summary>
        /// 数据库加密密钥
        /// </summary>
        public static string DES_Crypt_Key
        {
            get { return "<DES_CRYPT_KEY>"; }
        }

        /// <summary>
        /// AES加密密钥
        /// </summary>
        public static string DES_CBC_Crypt_Key
        {
            get { return "<DES_CBC_CRYPT_KEY>"; }
        }

        /// <summary>
        /// SQL注入加解密密钥
        /// </summary>
        public static string SqlKey
        {
            get { return "<SQL_KEY>"; }
        }

        /// <summary>
        /// 数据库加密新密钥
        /// </summary>
        public static string DBPassword
        {
            get
            {
                // The result depends on whether ScriptAssistant.exe sits in the application base
                // directory, checked on every read. If the file is present, EncryptInfo.DBKey is
                // returned, so EncryptInfo must be assigned first or a NullReferenceException
                // follows. If the file is absent, the result is null.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe"))
                {
                    return EncryptInfo.DBKey;
                }
                else
                {
                    return null;
                }
            }
        }

        public static string[] DBPasswordCollection
        {
            get
            {
                // Same file test as DBPassword. When the file is present, a new two-element array
                // is created on each read, so a caller changing its copy does not affect later
                // reads.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe"))
                {
                    return new string[2] {"<DB_PASSWORD>",""};
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 全局参数
        /// </summary>
        public static object[] systemParams = new object[5] { CheckMark, SysInfoCpcode, TheAreaCode, TaxpayerRegistrationNo, SocialCreditCode };

        /// <summary>
        /// 报关单集合
        /// </summary>
        public static ObservableCollection<NewMatchingBgdModel> BgdCollectionNew { get; set; } = new ObservableCollection<NewMatchingBgdModel>();

        /// <summary>
        /// 导出单据集合
        /// </summary>
        public static ObservableCollection<NewMatchingBgdModel> BgdCollectionNewDbts { get; set; } = new ObservableCollection<NewMatchingBgdModel>();
        /// <summary>
        /// 发票集合
        /// </summary>
        public static ObservableCollection<NewMatchingFpModel> FpCollectionNew { get; set; } = new ObservableCollection<NewMatchingFpModel>();

        /// <summary>
        /// 导入单据集合
        /// </summary>
        public static ObservableCollection<NewMatchingFpModel> FpCollectionNewDbts { get; set; } = new ObservableCollection<NewMatchingFpModel>();
        /// <summary>
        /// 只用于转贸形式发票的发票集合
        /// </summary>
        public static ObservableCollection<NewMatchingFpModel> FpCollectionNewZyck { get; set; } = new ObservableCollection<NewMatchingFpModel>();

        /// <summary>
        /// 自动匹配公司集合
        /// </summary>
        public static ObservableCollection<NewMatchingFpModel> FpCollectionNewZdpd { get; set; } = new ObservableCollection<NewMatchingFpModel>();
        /// <summary>
        /// Starts with two fixed entries. The public setter and the mutable list let other code
        /// replace or extend it, and every reader sees the change.
        /// </summary>
        public static List<string> ZDPDCompanyList { get; set; } = new List<string>
        {
            "<ZDPD_COMPANY_1>",
            "<ZDPD_COMPANY_2>"
        };

        /// <summary>
        /// 智能匹配 提单号非空匹配的情况
        /// </summary>
        public static List<string> ZNPDNoteSpxhList { get; set; } = new List<string>
        {
            "<ZNPD_NOTE_01>",
            "<ZNPD_NOTE_02>",
            "<ZNPD_NOTE_03>",
            "<ZNPD_NOTE_04>",
            "<ZNPD_NOTE_05>",
            "<ZNPD_NOTE_06>",
            "<ZNPD_NOTE_07>",
            "<ZNPD_NOTE_08>",
            "<ZNPD_NOTE_09>",
            "<ZNPD_NOTE_10>",
            "<ZNPD_NOTE_11>",
            "<ZNPD_NOTE_12>",
            "<ZNPD_NOTE_13>",
            "<ZNPD_NOTE_14>",
            "<ZNPD_NOTE_15>",
            "<ZNPD_NOTE_16>",
            "<ZNPD_NOTE_17>",
            "<ZNPD_NOTE_18>",
            "<ZNPD_NOTE_19>",
            "<ZNPD_NOTE_20>"
        };

        /// <summary>
        /// These code-table lists start null and stay null until loading code assigns them, so any
        /// read before loading gets null.
        /// </summary>
        public static IList<TradeMode> TdCodeList;
        public static IList<DeparturePort> KaCodeList;
        public static IList<ExternalCurrencyType> ZhbiCodeList;
        public static IList<MeansOfTransportation> YsfsCodeList;
        public static IList<ExchangeSettlement> JhfsCodeList;
        public static IList<DomesticSources> GndqdmCodeList;
        public static IList<Countries> GbCodeList;
        public static IList<TaxKinds> ZmxzCodeList;
        public static IList<PackageType> BzzlCodeList;
        public static IList<ExemptionMode> ZmfsCodeList;
        public static IList<DestinationPort> GkhxCodeList;
        public static IList<UnitType> UnitCodeList;
        public static IList<CommodityCode> CmCodeList;
        /// <summary>
        /// Backing field for DTCmcodeInfo, whose getter waits for as long as this stays null.
        /// </summary>
        private static DataTable _dtCmcodeInfo;
        public static IList<CurrencyType> BiCodeList;
        public static IList<flzlcode_info> FlzlCodeList;
        public static SystemConfigurationEntity SystmeConfig;
        public static string Cpcode;
        /// <summary>
        /// Set from the fourth semicolon-separated part of the startup argument by SetGlobalParams.
        /// </summary>
        public static string TaxpayerRegistrationNo;
        public static string Cpname;
        /// <summary>
        /// Set from the fifth semicolon-separated part of the startup argument by SetGlobalParams.
        /// </summary>
        public static string SocialCreditCode;
        /// <summary>
        /// Set from the second semicolon-separated part (index 1) of the startup argument by
        /// SetGlobalParams; GlobalParams holds it at index 1.
        /// </summary>
        public static string SysInfoCpcode;
        public static AIjinglingConfigurationEntity XTTSAISettings = new AIjinglingConfigurationEntity();

        /// <summary>
        /// Created lazily by FxdjDic; it is null only before the first read.
        /// </summary>
        private static Dictionary<string, string> _fxdjDic;
        /// <summary>
        /// 发票类型和发票登记映射关系
        /// </summary>
        public static Dictionary<string, string> FxdjDic
        {
            get
            {
                // Filled with five invoice-type codes on the first read, then the same instance is
                // returned. The dictionary stays mutable, so edits by any caller are seen by all.
                // Looking up a code other than 01, 02, 03, 04 or 91 with the indexer throws
                // KeyNotFoundException.
                if (_fxdjDic == null)
                {
                    _fxdjDic = new Dictionary<string, string>();
                    _fxdjDic.Add("01", "正票红冲");
                    _fxdjDic.Add("02", "红票被冲");
                    _fxdjDic.Add("03", "负数发票");
                    _fxdjDic.Add("04", "作废发票");
                    _fxdjDic.Add("91", "丢失发票--");
                }

                return _fxdjDic;
            }
        }

        /// <summary>
        /// 智报舞激活地址
        /// </summary>
       public static string ZBWebVerPath { get; } = "https://portal.example:9091/ldp/activate/open/";
        /// <summary>
        /// 智报舞页面地址
        /// </summary>
        public static string ZBHomePage { get; } = "https://portal.example:9091/ldp/open/dpIn?ldp=";
        /// <summary>
        /// Public backing field of Swcode_FXFK; writing either one changes what the other returns.
        /// </summary>
        public static string _Swcode_FXFK = "<SWCODE_FXFK>";
        public static string Swcode_FXFK
        {
            get
            {

                return _Swcode_FXFK;
            }
            set
            {
                _Swcode_FXFK = value;
            }
        }
        public static string khdaFilePath
        {
            get
            {
                // Resolved on each read. In a 32-bit process on 64-bit Windows,
                // SpecialFolder.ProgramFiles gives the x86 Program Files folder.
                return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }
        }
        public static string khdaFileName { get; } = "khda";

        public static string DLServer_Regist_ID = "";
        public static string DLServerFavoriteId
        {
            get
            {
                return "9322D64256965066A719BE";
            }
        }
        public static string CreateSeverDBName { get; set; } = "<SERVER_DB_NAME>";
        public static string LocalLicName
        {
            get
            {
                return "jclmc.qpt";
            }
        }

        public static List<role_info> UserRoleMB
        {
            get
            {
                // Built once on first read with three roles, R001, R002 and R003. The backing
                // field is declared further down the class, which C# allows.
                if (_userRoleMB == null)
                {
                    _userRoleMB = new List<role_info>();
                    _userRoleMB.Add(new role_info() { Role_ID = "R001", Role_Name = "操作员" });
                    _userRoleMB.Add(new role_info() { Role_ID = "R002", Role_Name = "查询员" });
                    _userRoleMB.Add(new role_info() { Role_ID = "R003", Role_Name = "管理员" });
                }
                return _userRoleMB;
            }
        }

        public static List<role_info> UserRoleMBAnyUser
        {
            get
            {
                // Same pattern as UserRoleMB, but the operator and query roles use R004 and R005
                // while the administrator keeps R003, so both lists share one administrator ID.
                if (_userRoleMBAnyUser == null)
                {
                    _userRoleMBAnyUser = new List<role_info>();
                    _userRoleMBAnyUser.Add(new role_info() { Role_ID = "R004", Role_Name = "操作员" });
                    _userRoleMBAnyUser.Add(new role_info() { Role_ID = "R005", Role_Name = "查询员" });
                    _userRoleMBAnyUser.Add(new role_info() { Role_ID = "R003", Role_Name = "管理员" });
                }
                return _userRoleMBAnyUser;
            }
        }

        /// <summary>
        /// 20182012服务器接口密钥(统刷模式)
        /// </summary>
        public static string SDWebInterfaceKey
        {
            get
            {
                return "<SD_WEB_INTERFACE_KEY>";
            }
        }


        /// <summary>
        /// 用户初始密码
        /// </summary>
        public static string UserDefaultPwd { get; set; } = "<DEFAULT_USER_PASSWORD>";

        /// <summary>
        /// 15009钥匙文件加密解密秘钥
        /// </summary>
        public static string YD_Data { get; set; } = "<YD_DATA_KEY>";

        /// <summary>
        /// 网模15009钥匙文件加密解密秘钥
        /// </summary>
        public static string WMYD_Data { get; set; } = "<WMYD_DATA_KEY>";

        /// <summary>
        /// 输出15010钥匙文件臃错解密秘钥
        /// </summary>
        public static string SCYDCL_Data { get; set; } = "<SCYDCL_DATA_KEY>";

        /// <summary>
        /// 网模15010钥匙文件臃错解密秘钥
        /// </summary>
        public static string WMYDCL_Data { get; set; } = "<WMYDCL_DATA_KEY>";

        public static string YDTSAreaCode { get; } = "330196";


        private static Dictionary<string, string> _areaCodeDictionary = null;
        public static Dictionary<string, string> AreaCodeDictionary
        {
            get
            {
                // Filled on first read with 34 codes, 331001 through 331034, each mapped to its
                // name. The indexer throws KeyNotFoundException for any other code, so a lookup of
                // YDTSAreaCode finds nothing here.
                if (_areaCodeDictionary == null)
                {
                    _areaCodeDictionary = new Dictionary<string, string>();
                    _areaCodeDictionary.Add("331001", "杭州关区竞赛统计专用221");
                    _areaCodeDictionary.Add("331002", "杭州关区竞赛统计专用222");
                    _areaCodeDictionary.Add("331003", "杭州关区竞赛统计专用223");
                    _areaCodeDictionary.Add("331004", "杭州关区竞赛统计专用224");
                    _areaCodeDictionary.Add("331005", "杭州关区竞赛统计专用225");
                    _areaCodeDictionary.Add("331006", "杭州关区竞赛统计专用226");
                    _areaCodeDictionary.Add("331007", "杭州关区竞赛统计专用227");
                    _areaCodeDictionary.Add("331008", "义乌海关");
                    _areaCodeDictionary.Add("331009", "杭州关区竞赛统计专用229");
                    _areaCodeDictionary.Add("331010", "杭州关区竞赛统计专用230");
                    _areaCodeDictionary.Add("331011", "杭州关区竞赛统计专用231");
                    _areaCodeDictionary.Add("331012", "杭州关区竞赛统计专用232");
                    _areaCodeDictionary.Add("331013", "杭州关区竞赛统计专用233");
                    _areaCodeDictionary.Add("331014", "杭州关区竞赛统计专用234");
                    _areaCodeDictionary.Add("331015", "杭州关区竞赛统计专用235");
                    _areaCodeDictionary.Add("331016", "杭州关区竞赛统计专用236");
                    _areaCodeDictionary.Add("331017", "杭州关区竞赛统计专用237");
                    _areaCodeDictionary.Add("331018", "杭州关区竞赛统计专用238");
                    _areaCodeDictionary.Add("331019", "杭州关区竞赛统计专用239");
                    _areaCodeDictionary.Add("331020", "杭州关区竞赛统计专用240");
                    _areaCodeDictionary.Add("331021", "杭州关区竞赛统计专用241");
                    _areaCodeDictionary.Add("331022", "杭州关区竞赛统计专用242");
                    _areaCodeDictionary.Add("331023", "杭州关区竞赛统计专用243");
                    _areaCodeDictionary.Add("331024", "杭州关区竞赛统计专用244");
                    _areaCodeDictionary.Add("331025", "杭州关区竞赛统计专用245");
                    _areaCodeDictionary.Add("331026", "杭州关区竞赛统计专用246");
                    _areaCodeDictionary.Add("331027", "杭州关区竞赛统计专用247");
                    _areaCodeDictionary.Add("331028", "杭州关区竞赛统计专用248");
                    _areaCodeDictionary.Add("331029", "杭州关区竞赛统计专用249");
                    _areaCodeDictionary.Add("331030", "杭州关区竞赛统计专用250");
                    _areaCodeDictionary.Add("331031", "杭州关区竞赛统计专用251");
                    _areaCodeDictionary.Add("331032", "杭州关区竞赛统计专用252");
                    _areaCodeDictionary.Add("331033", "杭州关区竞赛统计专用253");
                    _areaCodeDictionary.Add("331034", "杭州关区竞赛统计专用254");
                }

                return _areaCodeDictionary;
            }
        }

        /// <summary>
        /// 用于标识易筛币查点系统在做错数据时的提示信息
        /// </summary>
        public static string YcsbError1 { get; } = "<YCSB_ERROR_1>";  // 数量超标

        public static string YcsbError2 { get; } = "<YCSB_ERROR_2>";  // 数量与要求不符

        /// <summary>
        /// 是否差额征收的时候，要跳过选择关联特定的系统
        /// </summary>
        public static bool IsRelationDeclareSystem { get; set; } = false;

        public static string MinimumVersion { get; } = "0.0.0.1";
        public static string CopyTssbVersiion { get; } = "0.0.0.1";
        public static string GetVersionInfoAddress { get; } = "http://localhost:9196";
        public static string EncryptCode
        {
            get;set;
        }

        public static string FilePath
        {
            get;set;
        }

        public static string EncodeKey
        {
            get;set;
        }
        public static string EncodeKeyEx
        {
            get; set;
        }
        /// <summary>
        /// Default value behind FlglCode; the property only reads and writes this field.
        /// </summary>
        private static string _flglCode = "03";
        public static string FlglCode
        {
            get
            {
                return _flglCode;
            }
            set
            {
                _flglCode = value;
            }
        }
        /// <summary>
        /// Splits sysinfo on semicolons and keeps the first two parts. A missing second part throws
        /// IndexOutOfRangeException, a null argument throws NullReferenceException, and an empty
        /// second part becomes tbgq. For example, ABC; gives {CheckMark, ABC, tbgq}, and ABC;X;Y
        /// gives {CheckMark, ABC, X} with Y ignored.
        /// </summary>
        public static object[] GetParam(string sysinfo)
        {
            string cpcode = sysinfo.Split(';')[0];
            string lastpart = sysinfo.Split(';')[1];
            if (string.IsNullOrEmpty(lastpart))
            {
                lastpart = "tbgq";
            }
            return new object[3] { CheckMark, cpcode, lastpart };
        }

        /// <summary>
        /// Copies six values into a new GlobalParams array in a fixed order: CheckMark,
        /// SysInfoCpcode, TheAreaCode, TaxpayerRegistrationNo, SocialCreditCode, ModulePermissions.
        /// It reads them at call time, so it must run after SetGlobalParams, and later changes to
        /// those fields show up only after it runs again.
        /// </summary>
        public static void InitGlobalParams()
        {
            List<object> paramList = new List<object>();
            paramList.Add(CheckMark);
            paramList.Add(SysInfoCpcode);
            paramList.Add(TheAreaCode);
            paramList.Add(TaxpayerRegistrationNo);
            paramList.Add(SocialCreditCode);
            paramList.Add(ModulePermissions);
            GlobalParams = paramList.ToArray();
        }

        /// <summary>
        /// Reads only args[0], a semicolon-separated string. Part 0 is skipped, and parts 1 to 5
        /// fill SysInfoCpcode, TheAreaCode, TaxpayerRegistrationNo, SocialCreditCode and
        /// ModulePermissions in that order. For x;C;A;T;S;M each field gets the matching letter.
        /// </summary>
        public static void SetGlobalParams(string[] args)
        {
            try
            {
                // The string is split again for each assignment. Any exception is swallowed, so
                // with no args or too few parts the fields before the missing part keep their new
                // values and the rest keep their old ones.
                SysInfoCpcode = args[0].Split(';')[1];
                TheAreaCode = args[0].Split(';')[2];
                TaxpayerRegistrationNo = args[0].Split(';')[3];
                SocialCreditCode = args[0].Split(';')[4];
                ModulePermissions = args[0].Split(';')[5];
            }
            catch
            {
            }
        }

        /// <summary>
        /// 服务器登录IP，端口
        /// </summary>
        public static string serverIP = "";
        public static string serverPort = "";
        public static string ErrServersMessage = "";

        /// <summary>
        /// 当前的登陆状态
        /// </summary>
        public static CommonEnum.LoginStatus CurrentLoginStatus = CommonEnum.LoginStatus.NormalClient;
        public static bool isNotServers = true;
        /// <summary>
        /// Starts as an empty user_info rather than null; GetUserInfo still handles null in case it
        /// is reassigned.
        /// </summary>
        public static user_info LoginUser = new user_info();

        public static int user_count = 0;
        /// <summary>
        /// 选择服务器登录时供应用进行选择的系统数据库
        /// </summary>
        public static string SeverBaseName = "<SERVER_DB_NAME>";
        public static string LocalBaseName = "ETrimp";
        public static string sbjzMonth { get; } = "1";
        public static string sbjzDay { get; } = "26";

        /// <summary>
        /// 报关单逾期提醒天数
        /// </summary>
        public static int BgdOverdueRemindDays
        {
            // Wraps _bgdOverdueRemindDays, which starts at 90. Nothing here range-checks it, so
            // zero or negative values pass through unchanged.
            get
            {
                return _bgdOverdueRemindDays;
            }
            set
            {
                _bgdOverdueRemindDays = value;
            }
        }

        /// <summary>
        /// 记录报关单逾期提醒日期
        /// </summary>
        public static DateTime BgdOverdueRemindDate
        {
            // Wraps _bgdOverdueRemindDate, which starts at January 1 of the year in which the
            // class was initialized.
            get
            {
                return _bgdOverdueRemindDate;
            }
            set
            {
                _bgdOverdueRemindDate = value;
            }
        }
        public static string GetGDPrintDataAddress { get; } = "http://localhost:8082";

        #region 智能报表模块

        /// <summary>
        /// 记录服务器信息及登录人服务器拥有的角色
        /// </summary>
        private static List<role_info> _userRoleMB;
        private static List<role_info> _userRoleMBAnyUser;

        /// <summary>
        /// 登录公司列表
        /// </summary>
        public static List<khda_info> LoginCompanyList = new List<khda_info>();

        /// <summary>
        /// 是否是复杂登录模式
        /// </summary>
        public static bool IsDLClientLogin = false;

        /// <summary>
        /// 是复杂登录模式(是否是通用客户端用户不分公司登录)
        /// </summary>
        public static bool IsAnyCompanyLogin = true;
        #endregion
        /// <summary>
        /// 单据查询次数限制
        /// </summary>
        public static int KhxxInterfaceMaxCount = 100;

        /// <summary>
        /// 在线使用的素质编码列表(目前仅用于外贸模式中)
        /// </summary>
        public static List<string> OnlineAreaCodeList;

        public static CommonEnum.FeedBackSourceType FeedBackSourceType = CommonEnum.FeedBackSourceType.YS;
        public static CommonEnum.FeedBackLXType UIBackStatusFkType = CommonEnum.FeedBackLXType.YSFK;
        /// <summary>
        /// Shared mutable lists. Every caller adds to the same instances, so their content persists
        /// between uses until some code clears it.
        /// </summary>
        public static List<string> listSql_Fk = new List<string>();
        public static List<string> listCol = new List<string>();
        public static string PDF_TYPE = string.Empty;
        public static bool PDF_IsShowPreview = false;
        /// <summary>
        /// Typed as object, so callers cast to the concrete viewer type; null until assigned.
        /// </summary>
        public static object PDFViewerWindows = null;
        public static object PDFViewerFunction = null;
        /// <summary>
        /// Set from the third semicolon-separated part of the startup argument by SetGlobalParams;
        /// starts as an empty string.
        /// </summary>
        public static string TheAreaCode = string.Empty;

        /// <summary>
        /// 要素管理模块中要素养护页面要操作的要素数据表名称
        /// </summary>
        public static string YcsbTabName = "";

        /// <summary>
        /// 要素管理模块中要素养护页面要操作的要素类型
        /// </summary>
        public static string YcsbTabType = "";

        /// <summary>
        /// 标记当前是否为要素维护工具的测试版
        /// </summary>
        public static bool IsYCSBTest = false;

        /// <summary>
        /// 在进入报关单申报模拟界面之前，每次新建tab页的时候传递给单据配置模块的单据配置个数最大值[默认值]
        /// </summary>
        public static int CreateTabXmlFbNum = 500;

        #region 版本需求修改参数

        public static bool IsExit = false;
        public static bool IsUnSave = false;

        /// <summary>
        /// 系统升级程序下载路径
        /// </summary>
        public static string sysDownloadPath = string.Empty;
        public static string sysDownLoadFileName = string.Empty;
        /// <summary>
        /// 当前系统运行的版本号
        /// </summary>
        public static string CurrSysVersion = string.Empty;
        /// <summary>
        /// 最新的系统版本号
        /// </summary>
        public static string NewSysVersion = string.Empty;

        /// <summary>
        /// 是否所有的脚本都执行了，2015-03-11登录成功后执行所有的脚本，如果所有的脚本中的语句都执行了的话，直接进入应用程序，如果没有执行的话提示用户执行，直到达到条件
        /// </summary>
        public static bool IsAllExecuteTheScript = true;

        /// <summary>
        /// 2015-03-19兼容  修改皮肤存储方式的使用的实体
        /// </summary>
        public static PlatformSkinEntity Currentskin;

        /// <summary>
        /// 2015-04-10导出文件存储的路径
        /// </summary>
        public static string ExportFilePath = string.Empty;
        #endregion

        /// <summary>
        /// 第二个参数为公司注册码。
        /// </summary>
        public static object[] GlobalParams;

        /// <summary>
        /// D008983 公司证书到期提醒
        /// 接收到期时间前多少天开始提醒，0为不启用提醒功能
        /// </summary>
        public static string ExpirationReminderDays = "";

        /// <summary>
        /// 数据库脚本文件存放路径
        /// </summary>
        public static string DBScriptPath;

        #region 提单核注
        /// <summary>
        /// 提单核注计算通用参数实体
        /// </summary>
        public static TshzCalEntity CommonTshzCalEntiy = new TshzCalEntity();
        #endregion

        private static int _bgdOverdueRemindDays = 90;
        /// <summary>
        /// Computed once when the class initializes, so it stays at that year's January 1 even if
        /// the process keeps running into the next year.
        /// </summary>
        private static DateTime _bgdOverdueRemindDate = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-01-01");

        public static CommonEnum.EnterpriseExportType TheEnterpriseExportType;
        public static CommonEnum.UserRights UserRight = CommonEnum.UserRights.xttsVersion;
        public static CommonEnum.DeclarationWays DeclarationWays = CommonEnum.DeclarationWays.Local;
        public static CommonEnum.YcsbDzType YcsbDzType;
        public static CommonEnum.DeclareSystemType CurrentSBVersionType = CommonEnum.DeclareSystemType.ForeignTrade;
        /// <summary>
        /// Decides which key New_Crypt_Key returns; ZTZO by default.
        /// </summary>
        public static CommonEnum.FeldVerwirrungVersion DeclareFeldVerwirrung = CommonEnum.FeldVerwirrungVersion.ZTZO;
        public static CommonEnum.XTAccessRulesNumber CurrentAccessRulesType = CommonEnum.XTAccessRulesNumber.ZS;
        public static CommonEnum.ExchangeRateType CurrentExchangeRateType = CommonEnum.ExchangeRateType.FocusDay;
        public static CommonEnum.InvoiceDownLoadSource InvoiceDWType = CommonEnum.InvoiceDownLoadSource.VatInvoice;

        private static Dictionary<CommonEnum.UserRights, string> _userRightDic;
        public static Dictionary<CommonEnum.UserRights, string> UserRightDic
        {
            get
            {
                // Built once on first read with seven entries, one for each listed UserRights
                // member. A UserRights value not listed is absent, so the indexer throws
                // KeyNotFoundException for it.
                if (_userRightDic == null)
                {
                    _userRightDic = new Dictionary<CommonEnum.UserRights, string>();
                    _userRightDic.Add(CommonEnum.UserRights.xttsVersion, "<USER_RIGHT_XTTS>");
                    _userRightDic.Add(CommonEnum.UserRights.xttsPlusVersion, "<USER_RIGHT_XTTS_PLUS>");
                    _userRightDic.Add(CommonEnum.UserRights.xttsAVersion, "<USER_RIGHT_XTTS_A>");
                    _userRightDic.Add(CommonEnum.UserRights.xttsWZFVersion, "<USER_RIGHT_XTTS_WZF>");
                    _userRightDic.Add(CommonEnum.UserRights.xttsProVersion, "<USER_RIGHT_XTTS_PRO>");
                    _userRightDic.Add(CommonEnum.UserRights.xttsAENHVersion, "<USER_RIGHT_XTTS_A_ENH>");
                    _userRightDic.Add(CommonEnum.UserRights.xttsWZFENHVersion, "<USER_RIGHT_XTTS_WZF_ENH>");
                }
                return _userRightDic;
            }
        }

        public static DataTable DTCmcodeInfo
        {
            get
            {
                // Blocks the calling thread, sleeping 500 ms between checks, until the setter has
                // stored a non-null table. The read does not return for as long as the field stays
                // null, and setting null later makes later reads wait again.
                while (_dtCmcodeInfo == null)
                {
                    Thread.Sleep(500);
                }
                return _dtCmcodeInfo;
            }
            set
            {
                _dtCmcodeInfo = value;
            }
        }

        private static List<CommodityCode> _collectionCmcodeInfo;
        public static List<CommodityCode> CollectionCmcodeInfo
        {
            get
            {
                // Same wait-until-set loop as DTCmcodeInfo, here for the commodity code list.
                while (_collectionCmcodeInfo == null)
                {
                    Thread.Sleep(500);
                }
                return _collectionCmcodeInfo;
            }
            set
            {
                _collectionCmcodeInfo = value;
            }
        }

        private static List<BusinessTypeCode> _collectionYwlxWzf;
        public static List<BusinessTypeCode> CollectionYwlxWzf
        {
            get
            {
                // Same wait-until-set loop, here for the business type list; the caller is held in
                // 500 ms steps until a value is assigned.
                while (_collectionYwlxWzf == null)
                {
                    Thread.Sleep(500);
                }
                return _collectionYwlxWzf;
            }
            set
            {
                _collectionYwlxWzf = value;
            }
        }

        private static List<BusinessTypeCode> _collectionYwlx;
        public static List<BusinessTypeCode> CollectionYwlx
        {
            get
            {
                // Same wait-until-set loop as CollectionYwlxWzf, for the other business type list.
                while (_collectionYwlx == null)
                {
                    Thread.Sleep(500);
                }
                return _collectionYwlx;
            }
            set
            {
                _collectionYwlx = value;
            }
        }

        public static List<Type> AppTypes { get; set; } = new List<Type>();

        /// <summary>
        /// Searched by GetSysinfKZ, which treats null as no extension entries at all.
        /// </summary>
        public static IList<EnterpriseKZEntity> SysinfKZList;

        /// <summary>
        /// 企业扩展属性中类型(kzlx)为该类型名称的一条，未开通时为null
        /// </summary>
        public static EnterpriseKZEntity GetSysinfKZ(EnterpriseKZEnumType kzType)
        {
            if (SysinfKZList == null)
            {
                return null;
            }
            // Linear scan that returns the first entry whose kzlx equals the enum member name
            // exactly, case-sensitively. For a member named Abc, only kzlx Abc matches, not abc.
            // With duplicate kzlx values, the later ones are never returned.
            foreach (EnterpriseKZEntity kz in SysinfKZList)
            {
                if (kz.kzlx == kzType.ToString())
                {
                    return kz;
                }
            }
            return null;
        }
        public static List<CertificateResult> SerialCertificateList;

        public static string ErrTipsText { get; } = "<ERR_TIPS_TEXT>";
        public static string ExportOutOfMemoryTest { get; } = "<EXPORT_OUT_OF_MEMORY_TEXT>";
        public static string SysName { get; set; } = "<SYS_NAME>";
        public static string SysTitle { get; set; } = "<SYS_TITLE>";
        public static string AppBase { get; set; } = "<APP_BASE>";
        public static string ExportRebateWebsite { get; set; } = "<EXPORT_REBATE_WEBSITE>";
        public static string UpdatePage { get; set; } = "<UPDATE_PAGE>";
        public static string LocalFirstWorkingDayFileName { get; } = "<FIRST_WORKING_DAY_FILE_NAME>";
        public static string CopyRight { get; set; } = "<COPYRIGHT>";

        public static int DownBGDTimeout = 180000;
        public static int KpRevortDeadLine = 180;
        /// <summary>
        /// 10485760 is 10 × 1024 × 1024, declared as long.
        /// </summary>
        public static long FjMaxSize = 10485760L;
        public static int OnlinePageSize = 100;
        public static int BgdInfoDetectMaxCount = 1000;
        public static int FpInfoDetectMaxCount = 1000;
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public static Dictionary<string, List<string>> FirstWorkingDayDic = null;
        public static string CloudUrl_ServerName = "<CLOUD_URL_SERVER_NAME>";

        public static string JaldazaTokenRSA_PUBLIC_KEY { get; } = "<JALDAZA_TOKEN_RSA_PUBLIC_KEY>";
        public static string client_id { get; set; } = "<CLIENT_ID>";
        public static string app_secret { get; set; } = "<APP_SECRET>";
        public static string SkpPassword = "";
        public static bool FpDownLoadUseHX = false;
        public static string app_accessToken { get; set; } = "<APP_ACCESS_TOKEN>";
        public static string SkpSocialCreditCode = "";
        public static string HYTheAreaCode { get; set; } = "<HY_AREA_CODE>";
        public static string znpd_flag { get; set; } = "<ZNPD_FLAG>";

        public static string CurrCmCodeVesion = string.Empty;
        public static string NewCmCodeVesion = string.Empty;
        public static string cmcodeDownloadPath = string.Empty;
        public static string cmcodeDownLoadFileName = string.Empty;

        public static string BucketName { get; } = "<BUCKET_NAME>";
        public static string UpgradeCmcodeFolder { get; } = "<UPGRADE_CMCODE_FOLDER>";
        public static string UpgradeCmcodeXml { get; } = "<UPGRADE_CMCODE_XML>";
        public static string LocalCmcodeFilePathName { get; } = "<LOCAL_CMCODE_FILE_PATH_NAME>";

        private static Dictionary<string, CommonEnum.SlzlTableNameEnum> _flzlTableNameDic;
        public static Dictionary<string, CommonEnum.SlzlTableNameEnum> FlzlTableNameDic
        {
            get
            {
                // Built on first read with six table-name keys, each mapped to one
                // SlzlTableNameEnum member; any other name is absent from the dictionary.
                if (_flzlTableNameDic == null)
                {
                    _flzlTableNameDic = new Dictionary<string, CommonEnum.SlzlTableNameEnum>();
                    _flzlTableNameDic.Add("<FLZL_TABLE_1>", CommonEnum.SlzlTableNameEnum.委托出口证明);
                    _flzlTableNameDic.Add("<FLZL_TABLE_2>", CommonEnum.SlzlTableNameEnum.代理出口证明);
                    _flzlTableNameDic.Add("<FLZL_TABLE_3>", CommonEnum.SlzlTableNameEnum.来料加工证明);
                    _flzlTableNameDic.Add("<FLZL_TABLE_4>", CommonEnum.SlzlTableNameEnum.退运已补税证明);
                    _flzlTableNameDic.Add("<FLZL_TABLE_5>", CommonEnum.SlzlTableNameEnum.准予免税购进卷烟证明申请);
                    _flzlTableNameDic.Add("<FLZL_TABLE_6>", CommonEnum.SlzlTableNameEnum.出口货物转内销证明申请);
                }
                return _flzlTableNameDic;
            }
        }

        public static string ErrorMsgE01 = "<ERROR_MSG_E01>";
        public static string ErrorMsgE02 = "<ERROR_MSG_E02>";
        public static string ErrorMsgE03 = "<ERROR_MSG_E03>";
        public static string ErrorMsgE04 = "<ERROR_MSG_E04>";
        public static string ErrorMsgE05 = "<ERROR_MSG_E05>";
        public static int StatusQueryInternal = 20000;
        public static int ETaxDetectMaxCount = 500;

        /// <summary>
        /// 智报举在线请求次数，2次限制，超过地址错误弹出激活码激活
        /// </summary>
        public static int GhsQueryRemainCount = 0;

        public static bool IsHaveEnhancePermission = false;

        #region 调用方使用的参数

        public static string NsrdjNo = string.Empty;
        public static string skpShxy_no = string.Empty;
        public static string skpPwd = string.Empty;
        public static string ShxyNo = string.Empty;
        public static string USER_NSRSBH = string.Empty;
        public static string Token = string.Empty;
        public static string CurrentLoginCode = string.Empty;
        public static string TheLoginName = string.Empty;
        public static string DownBGDUserID = string.Empty;
        public static string SharePath = string.Empty;
        public static bool IsUseSharePath = false;
        public static string IP = string.Empty;
        public static string PortNumber = string.Empty;
        public static string CPAPortNumber = string.Empty;
        public static string CPAPortNumberTest = string.Empty;
        public static string LocalCustomID = string.Empty;
        public static string urm_declaretype = string.Empty;

        /// <summary>
        /// 按业务大类取申报小类（urm_declaretype）的表信息：进出口申报的明细表名为小类名加 "_mx"；
        /// 不认识的大类没有明细表
        /// </summary>
        public static DeclareSmallType GetSmallTypeByBigType(BigType bigType, string smallType)
        {
            // Only BigType.ImportExportDeclare is accepted; any other value throws
            // ArgumentOutOfRangeException carrying the rejected value. Mx_tab is smallType plus
            // _mx, so exp_decl gives exp_decl_mx and a null smallType gives just _mx. Only Mx_tab
            // is set here.
            if (bigType != BigType.ImportExportDeclare)
                throw new ArgumentOutOfRangeException("bigType", bigType, "no declaration detail table");
            return new DeclareSmallType { Mx_tab = smallType + "_mx" };
        }
        public static string CurrentVersion = string.Empty;
        public static string[] ServiceParam;
        public static DataSet SysinfDs;
        public static int MxBgd_ShsthFlag = 0;

        public static bool CAGJCompanyUsing = false;
        public static bool ExistYcsbMessage = false;
        public static bool IsAIStart = false;
        public static bool IsManageProject = false;
        public static bool IsBeldatecVersion = false;
        public static bool IsAutoCheck = false;
        public static bool isY = false;
        public static bool backupToDatabaseFLT = false;
        public static bool IsXTTSAI = false;
        public static bool IsRateManager = false;
        public static bool IsNeedTaxNoCheck = false;
        public static bool IsCloudVersion = false;
        public static bool IsAutoUpload = false;
        public static bool ISHzcSb = false;
        public static bool AgentOpenFunciion = false;
        public static Visibility InvoiceMatchVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// 异常日志文件名
        /// </summary>
        public const string ExceptionLogFile = "IETRIMPExceptionLog.txt";

        /// <summary>
        /// 选项配置文件
        /// </summary>
        public static string OptionXmlFileName
        {
            // BaseDirectory normally ends with a path separator, so plain concatenation gives a
            // file inside the application folder; it is recomputed on each read.
            get { return AppDomain.CurrentDomain.BaseDirectory + "Option.xml"; }
        }

        public static string SetupDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static string StorTempFilePath
        {
            // Path.GetTempPath returns the current user's temporary folder, ending with a
            // separator.
            get { return Path.GetTempPath(); }
        }

        public static string SystemDiskLocalPath
        {
            // Root of the drive holding the Windows system folder, for example C:\ when that
            // folder is C:\Windows\System32.
            get { return Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)); }
        }

        public static string YcsbError = string.Empty;
        public static string YcsbNoMoreServer = string.Empty;
        public static string YcsbServerErr = string.Empty;
        public static string YcsbMessage = string.Empty;
        public static string YcsbNetMessage = string.Empty;
        public static string ErrorMsgE24 = string.Empty;
        public static string Actualnumberofexport = string.Empty;
        public static string pgSaveSubmitText = string.Empty;
        public static string Look = string.Empty;
        public static string STR_ExportSucceed = string.Empty;
        public static string ExportColumnSelectionTipContent = string.Empty;
        /// <summary>
        /// Type.Name gives the short name OutOfMemoryException, without the System namespace.
        /// </summary>
        public static string ExportOutOfMemoryException = typeof(OutOfMemoryException).Name;
        public static string FileExportWriteLogStr = string.Empty;
        /// <summary>
        /// Produces 14 digits: a four-digit year, then month, day, hour, minute and second, each
        /// two zero-padded digits. HH rather than hh gives the 24-hour clock, so morning and
        /// afternoon times differ.
        /// </summary>
        public static string commonDateTimeFormat = "yyyyMMddHHmmss";
        public static string ImportXml = string.Empty;
        public static string ReadInFeedbackFileName = string.Empty;
        public static string ConfigForMonitoring = string.Empty;
        public static string ConfigOverdueMonitoring = string.Empty;
        public static string DeclareMode_New = string.Empty;
        public static string DataCollecetBase = string.Empty;
        public static string STR_DCY_STATE = string.Empty;
        /// <summary>
        /// The four-letter text NULL, not a null reference.
        /// </summary>
        public static string Null = "NULL";
        public static string OperateOr = ",";

        public static string LoginHttp = string.Empty;
        public static string YCSBQSearchHttp = string.Empty;
        public static string LoginYCSBDataPageHttpHead = string.Empty;
        public static string DownBGDUrl = string.Empty;
        public static string GDPrintUrl = string.Empty;
        public static string GDPrintServer = string.Empty;
        public static string SdEeportDownFlowStrURL = string.Empty;
        public static string ShouyingDeclare_CommonPageDownLoadSite = string.Empty;

        public const string SOAP_URL = "SOAP_URL";
        public const string SOAP_PARAM = "SOAP_PARAM";
        public const string SOAP_SERVICE_PARAM_INTERFACECODE = "interfaceCode";
        public const string SOAP_SERVICE_PARAM_OPERATIONCODE = "operationCode";
        public const string SOAP_SERVICE_PARAM_ISREFRESHMENU = "isRefreshMenu";
        public const string SOAP_SERVICE_PARAM_TICKET = "ticket";

        public static string DEFAULT_USEBM = string.Empty;
        public static string DEFAULT_USEAREACODE = string.Empty;
        /// <summary>
        /// Year as text, taken once when the class initializes; it keeps that year if the process
        /// runs past year end.
        /// </summary>
        public static string DEFAULT_USEYEAR = DateTime.Now.Year.ToString();
        public static string DM_THSJLX_CONTENT_NDST = string.Empty;
        public static string DM_THSJLX_CODE_YEAR = string.Empty;
        public static string DM_SBFL_CONTENT_PUBDYDW = string.Empty;
        public static string DM_SBFL_CODE_PUBSB = string.Empty;
        public static Dictionary<string, string> DB_VALUE_LIST = new Dictionary<string, string>();

        #region 明细采集表名及字段名
        public const string NAME_ExportDetailDeclaration = "Export_Detail_Declaration";
        public const string NAME_ExportDetail = "export_detail";
        public const string NAME_ExportDeclaration = "export_declaration";
        public const string NAME_DpcodeInfo = "dpcode_info";
        public const string NAME_CmcodeInfoMonths = "cmcode_info_months";
        public const string NAME_CmcodeLmits = "cmcode_limits";
        public const string COLUMN_NAME__DETAIL_ID = "detail_id";
        public const string COLUMN_NAME__DATETIME = "datetime";
        public const string COLUMN_NAME__IS_DELETE = "is_delete";
        public const string FIELD_NAME__QTY_PERCENT = "qty_percent";
        public const string FIELD_NAME__E_QTY_PERCENT = "e_qty_percent";
        public const string field_is_qty_change = "is_qty_change";
        public const string field_is_change = "is_change";
        public const string FIELD_NAME_e_code_ts = "e_code_ts";
        public const string FIELD_NAME_e_g_no = "e_g_no";
        public const string FIELD_NAME_e_dclqty = "e_dclqty";
        public const string FIELD_NAME_e_de_qty = "e_de_qty";
        public const string FIELD_NAME_e_gqty = "e_gqty";
        public const string FIELD_NAME_e_cmcode_edi = "e_cmcode_edi";
        public const string FIELD_NAME_e_qty = "e_qty";
        public const string FIELD_NAME_e_cmcode = "e_cmcode";
        public const string FIELD_NAME_e_sb_cmcode = "e_sb_cmcode";
        public const string FIELD_NAME_e_boxqty = "e_boxqty";
        public const string FIELD_NAME_e_jzqty = "e_jzqty";
        public const string FIELD_NAME_e_sumqty = "e_sumqty";
        /// <summary>
        /// Holds the same text as FIELD_NAME__E_QTY_PERCENT, so both constants name one field.
        /// </summary>
        public const string FIELD_NAME_e_qty_percent = "e_qty_percent";
        public const string FIELD_NAME_ljdate = "ljdate";
        public const string FIELD_NAME_c_seqid = "c_seqid";
        #endregion

        /// <summary>
        /// 删除数据的表类型
        /// </summary>
        public enum DelEntryType
        {
            /// <summary>
            /// Members take values 0 to 14 in declaration order, so inserting or reordering members
            /// changes the number of every later member wherever numbers are stored. SHYDFK and
            /// SHYD_FK are separate members with different values.
            /// </summary>
            HWCKSB,
            CYSM,
            CKSB,
            BNSH,
            CJSB,
            CKBA,
            HDQK,
            HWCKBA,
            JLJG,
            NSB,
            QKSM,
            SHYDFK,
            SHYD_FK,
            TSHZ,
            TSZL
        }

        public enum BaseType
        {
            /// <summary>
            /// Values 0, 1 and 2 follow declaration order.
            /// </summary>
            GoodsDetail_Base,
            TSHZ_Base,
            TSHZ_FB
        }

        public enum PlateFormEnum
        {
            /// <summary>
            /// Only member, so PlateForm can hold no other named value.
            /// </summary>
            RENLEBEX
        }

        public static PlateFormEnum PlateForm = PlateFormEnum.RENLEBEX;

        /// <summary>
        /// 查询框提示
        /// </summary>
        public static class SearchUI
        {
            public static string Qksm = string.Empty;
        }

        public static class VersionFileName
        {
            public static string CO_FILE_NAME = string.Empty;
        }

        /// <summary>
        /// Four integer year and month fields, all 0 until assigned; nothing here checks that
        /// months fall between 1 and 12.
        /// </summary>
        public class CheckParam
        {
            public int BeginYear { get; set; }
            public int BeginMonth { get; set; }
            public int CurrentSelectedItemYear { get; set; }
            public int CurrentSelectedItemMonth { get; set; }
        }

        /// <summary>
        /// One shared instance, so changes by any caller are visible to all.
        /// </summary>
        public static CheckParam CheckParamInstance = new CheckParam();

        public class RCtaxDeal
        {
            public DataTable Resource_Table_DataControlDataSet_recaclulate_droplisttype { get; set; }
        }

        /// <summary>
        /// Null until the risk-control data is loaded; readers check for null.
        /// </summary>
        public static RCtaxDeal RCtaxDealData;

        public class RiskControlSetting
        {
            /// <summary>
            /// False until assigned.
            /// </summary>
            public bool RiskControlFlt { get; set; }
        }

        public static RiskControlSetting setting = new RiskControlSetting();

        public class SysCfg
        {
            public string BackCloudDataTimes { get; set; }
        }

        public static SysCfg SysCfgInfo = new SysCfg();

        public class FeedbackRecord
        {
            /// <summary>
            /// Both fields start as empty strings rather than null, so string operations on them
            /// need no null check.
            /// </summary>
            public string djxh { get; set; } = string.Empty;
            public string sbbh { get; set; } = string.Empty;
        }

        public static FeedbackRecord CurRecord = new FeedbackRecord();

        public class DeptInfo
        {
            public string sname { get; set; } = string.Empty;
        }

        public class MachineInfo
        {
            /// <summary>
            /// Created together with MachineInfo, so LocalMachineInfo.deptinfo.sname reads as an
            /// empty string before any data is loaded.
            /// </summary>
            public DeptInfo deptinfo { get; set; } = new DeptInfo();
        }

        public static MachineInfo LocalMachineInfo = new MachineInfo();

        public class SysVersionInfo
        {
            public string SysInfo { get; set; }
        }

        /// <summary>
        /// Null until the version information is loaded; readers check for null.
        /// </summary>
        public static SysVersionInfo SysInformation;

        public class UserInfo
        {
            public string Userzh { get; set; }
        }

        /// <summary>
        /// 当前登录用户的账号
        /// </summary>
        public static UserInfo GetUserInfo()
        {
            // Builds a new UserInfo on each call. A null LoginUser gives an empty account;
            // otherwise User_LogName is copied as it is, including a null value.
            return new UserInfo() { Userzh = LoginUser == null ? string.Empty : LoginUser.User_LogName };
        }

        /// <summary>
        /// 是否隐藏单证备案(DBTS)功能
        /// </summary>
        public static bool IsDBTSHidden()
        {
            // Always returns false, so callers never hide the DBTS features.
            return false;
        }

        /// <summary>
        /// A NetTcpBinding with default settings, typed as the base Binding class so another
        /// binding can be assigned; one instance is shared by every reader.
        /// </summary>
        public static System.ServiceModel.Channels.Binding ConnectServicesBindingMethod = new System.ServiceModel.NetTcpBinding();

        /// <summary>
        /// 应用中心的结果、选项标志(风控按钮交给 MainWindow.CheckOption)
        /// </summary>
        public static bool ApplicationHubResult = false;
        public static bool OptionFlag = false;

        #endregion
    }
}
