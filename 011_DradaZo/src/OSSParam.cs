using ElraDor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Runtime.InteropServices;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using Newtonsoft.Json;

namespace DradaZo
{
    public partial class OSSParam
    {
        public const string LocalBaseName = "JSdotnet.db";        //抱心库名称
        public static string UserID;      //登录用户ID
        public static string RestoreBaseName;//恢复用临时库名称    

        public static Thread SilentThread;     //静默后台线程

        public static string CloudUrl_ServerName;      //云Url服务器名称
        /// <summary>
        /// Each URL template takes the server name as {0} and an already encoded parameter as {1}.
        /// </summary>
        public const string CloudUrl_Registed = "{0}/lanrifen/auth/encryt/registed?param={1}";      //注册URL
        public const string CloudUrl_ModifyPW = "{0}/lanrifen/auth/encryt/modifyPassword?param={1}";      //修改密码URL
        public const string CloudUrl_ResetPW = "{0}/lanrifen/auth/encryt/resetPassword?param={1}";      //重置密码URL
        public const string CloudUrl_UserAuth = "{0}/lanrifen/auth/encryt/getUserAuth?param={1}";      //用户权限URL
        public const string CloudUrl_BackAccess = "{0}/lanrifen/auth/encryt/getAuthForUpload?param={1}";      //备份权限URL
        public const string RC_CloudUrl_UserAuth = "{0}/lanrifen/xtts/encryt/getUserAuth?param={1}";      //RC用户权限URL
        public static ETRIMP_BusinessLogic.OSSAccessDto ossAccessInfo;       //OSS访问信息
        public const int ConnectTimeOut = 20000;       //连接超时：20s

        public const string CloudErrCode_RequestTimeTooSkewed = "RequestTimeTooSkewed";//错误码：请求的时间有误

        public const string CloudFileNameHeader_Auto = "Auto_";     //自动备份文件名开头
        public const string CloudFileNameHeader_Manual = "Manual_";     //手动备份文件名开头
        /// <summary>
        /// Keep at most this many automatic backup files in the cloud, matched by the Auto_ file
        /// name prefix.
        /// </summary>
        public const int CloudFileCount_Auto = 3;       //自动备份云文件个数
        public const int CloudFileCount_Manual = 3;       //手动备份云文件个数

        public static string CloudDBPath;       //导入数据库目录(因从云端下载,此属性是存储目录)

        /// <summary>
        /// Fourteen digits, so names sorted as text also sort by time.
        /// </summary>
        public const string DateFmt = "yyyyMMddHHmmss";         //数据格式
        public static string CurrSysVersion;                    //当前系统版本

        public static string backUpFilePath;                    //备份文件路径

        public const string CurrNameSpace = "DradaZo";        //当前命名空间

        /// <summary>
        /// 每批次导入数量
        /// </summary>
        public const int InportCount = 10000;

        /// <summary>
        /// 程序的根目录
        /// </summary>
        public static string AppBase;

        /// <summary>
        /// 收原始单位编码
        /// </summary>
        public static string YSB_DZYSB;    //收原始单位编码

        /// <summary>
        /// 缓存映射对象
        /// </summary>
        public static Dictionary<string, CacheMB> SysCache;

        public static Dictionary<string, Dictionary<string,Dictionary<string,string>>> EntityXml;  //导入导出配置文件

        public static string LeadinData;//导入导出数据目录
        /// <summary>
        /// 恢复数据类型 (主库/年度库)
        /// </summary>
        public static string RestoreType;

        /// <summary>
        /// ZIP解压缩密钥
        /// </summary>
        public static string Crypt_key;

        /// <summary>
        /// RSA加密密钥
        /// </summary>
        public static string RsaPassword;

        #region 恢复
        /// <summary>
        /// 要恢复的数据库
        /// </summary>
        public static Dictionary<string, bool> RestoreDataBaseList;
        /// <summary>
        /// 导入数据容器
        /// </summary>
        public static DataSet dsInport;
        /// <summary>
        /// 节点名称
        /// </summary>
        public static string nodeName;
        /// <summary>
        /// 要恢复的数据库路径
        /// </summary>
        public static string RestoreDataBasePath;
        /// <summary>
        /// 是否进入恢复数据库
        /// </summary>
        public static bool isRestore;


        public static UpdState updState;//升级数据库,释放遍历节点

        /// <summary>
        /// Callback used during a database upgrade to report progress for a table number with a
        /// state text.
        /// </summary>
        public delegate void UpdState(int tabNo, string state);
        #endregion
        #region 计算PragmaSize
        static int PragmaSize;//静态参数只初始化一次
        /// <summary>
        /// 获得当前机器剩余的内存空间
        /// </summary>
        [DllImport("kernel32")]
        public static extern void GlobalMemoryStatus(ref MEMORY_INFO meminfo); //定义外部函数
        /// <summary>
        /// Holds the values getmemory reads through ETRIMP_Common's CommonFunctions.MEMORY_INFO, whose byte counts are
        /// pointer-sized as GlobalMemoryStatus writes them; here they are capped at uint.MaxValue.
        /// </summary>
        public struct MEMORY_INFO //定义结构
        {
            public uint dwLength; // Size of this structure, in bytes. 
            public uint dwMemoryLoad; // Percentage of physical memory in use. 
            public uint dwTotalPhys; // Total number of bytes of physical memory. 
            public uint dwAvailPhys; // Free bytes of physical memory. 
            public uint dwTotalPageFile; // Bytes of paging file. 
            public uint dwAvailPageFile;  // Free bytes of paging file. 
            public uint dwTotalVirtual; // Total number of bytes of virtual memory. 
            public uint dwAvailVirtual;  // Free bytes of virtual memory. 
        } 
        public static int Pragma_Cache_Size//获得当前机器剩余的内存空间
        {
            get
            {
                if (PragmaSize == 0)
                {
                    try
                    {
                        // Multiplied by a small constant this stays within int: 800 * 1048576 is
                        // 838860800, below int.MaxValue.
                        const int BYTE = 1048576;//1M约等于1048576个字节(1048576＝1024 ×1024)，相当于2^20
                        MEMORY_INFO MemInfo = getmemory();//调用用类库函数返回
                        // dwAvailPhys is a uint, so free memory above 4 GB cannot be represented
                        // in this structure; the widening to long only keeps the comparisons from
                        // overflowing int.
                        long STATUSLength = MemInfo.dwAvailPhys;//当前机器剩余物理内存大小
                        // switch (true) with when guards needs C# 7 pattern matching in the
                        // compiler, even though the target framework is .NET Framework 4.0.
                        switch (true)
                        {
                            // Thresholds are checked from largest down, so the first match wins:
                            // with 500 MB free, 500*1048576 is not above 800 MB but is above 350
                            // MB, giving 200000.
                            case true when STATUSLength > 800 * BYTE: PragmaSize = 500000; break;
                            case true when STATUSLength > 350 * BYTE: PragmaSize = 200000; break;
                            case true when STATUSLength > 15 * BYTE: PragmaSize = 8000; break;
                            // 15 MB of free physical memory or less yields -1, the same value as a
                            // failure.
                            default: PragmaSize = -1; break;
                        }
                    }
                    catch { PragmaSize = -1; }//发生异常，PragmaSize值为-1
                }
                return PragmaSize;
            }
        }

        /// <summary>
        /// 获取当前可用内存
        /// </summary>
        /// <returns></returns>
        public static OSSParam.MEMORY_INFO getmemory()
        {
            // dwLength is left at zero before the call; the structure is passed by reference and
            // filled in by GlobalMemoryStatus.
            OSSParam.MEMORY_INFO meminfo  = new OSSParam.MEMORY_INFO();
            ETRIMP_Common.CommonFunctions.MEMORY_INFO native = ETRIMP_Common.CommonFunctions.getmemory();//定义方法调用外部方法
            meminfo.dwLength = native.dwLength;
            meminfo.dwMemoryLoad = native.dwMemoryLoad;
            meminfo.dwTotalPhys = ToUInt(native.dwTotalPhys);
            meminfo.dwAvailPhys = ToUInt(native.dwAvailPhys);
            meminfo.dwTotalPageFile = ToUInt(native.dwTotalPageFile);
            meminfo.dwAvailPageFile = ToUInt(native.dwAvailPageFile);
            meminfo.dwTotalVirtual = ToUInt(native.dwTotalVirtual);
            meminfo.dwAvailVirtual = ToUInt(native.dwAvailVirtual);
            return meminfo;
        }

        private static uint ToUInt(UIntPtr value)
        {
            ulong v = value.ToUInt64();
            return v > uint.MaxValue ? uint.MaxValue : (uint)v;
        }
        #endregion
        public OSSParam() { }
        /// <summary>
        /// The static constructor runs once before first use of any static member, giving every
        /// field a non-null starting value except the thread and OSS access info, which start null.
        /// </summary>
        static OSSParam()
        {
            RestoreType = String.Empty;         //恢复数据类型(主库/年度库)

            RestoreBaseName = "";       //恢复用临时库名称

            Crypt_key = "bjskdsjt";
            nodeName = "Node";  //节点名称
            RestoreDataBasePath = "";      //恢复目录(会直接覆盖当前系统文件夹中的氢库)
            CloudUrl_ServerName = System.Configuration.ConfigurationManager.AppSettings["CloudUrl_ServerName"] ?? "http://127.0.0.1:7777";      //云Url服务器名称
            SilentThread = null;        //静默后台线程
            ossAccessInfo = null;       //OSS访问信息

            CloudDBPath = string.Empty;     //导入数据库目录(因从云端下载,此属性是存储目录)

            CurrSysVersion = string.Empty;  //当前系统版本

            backUpFilePath = string.Empty;  //备份文件路径

            AppBase = string.Empty;

            YSB_DZYSB = string.Empty;

            SysCache = new Dictionary<string, CacheMB>();

            EntityXml = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();//导入导出配置信息

            LeadinData = string.Empty;//导入导出数据目录
            #region  恢复
            RsaPassword = "lanrifen.rsa";     //RSA秘钥
            isRestore = false;

            #endregion
            PragmaSize = 0;
        }
    }
}
