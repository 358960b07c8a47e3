/*
 * Declares the state of the declaration logic class: a fixed batch size of 10000, two helper
 * objects created at construction, a query object, a data operation object supplied by the caller,
 * and public settings such as type, password, code, dates and key column, all starting empty or
 * false. An upload flag and message are exposed through plain properties, and several public lists
 * and dictionaries of field names start empty. No logic runs here beyond field initialisers and
 * storing the constructor argument.
 */
using System.Collections.Generic;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.ViewModel;
using EvmeBex;
using ICSharpCode.SharpZipLib.Zip;

using Entities;
using System.Collections.Concurrent;
using HtmlAgilityPack;
using ElraDor;
using Newtonsoft.Json;
using ETRIMP_InterfaceClassLibraryLogic;
using Word = Microsoft.Office.Interop.Word;
using DetailEntities;
using CylaVio;
using System.Windows.Controls;
using System.Windows;
using System.Security.Cryptography;
using System.Xml.Serialization;
using ThoughtWorks.QRCode.Codec;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Security.Policy;
using System.Windows.Automation.Provider;
using CaldaNia;
using Microsoft.Reporting.WinForms;
using System.Media;
namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        #region 变量初始化
        /// <summary>
        /// 单批导入数据数量
        /// </summary>
        public const int InportCount = 10000;

        /// <summary>
        /// 申报签核帮助类
        /// </summary>
        public readonly DeclareSignaturePDF _declareSignaturePDF = new DeclareSignaturePDF();

        /// <summary>
        /// 平台操作
        /// </summary>
        public readonly PlatformProcessing _platformProcessing = new PlatformProcessing();

        /// <summary>
        /// 数据操作
        /// </summary>
        private DataOperate dataOperate;

        /// <summary>
        /// queryBll
        /// </summary>
        private Query query = new Query();

        /// <summary>
        /// Starts as an empty string; nothing in this declaration fills it.
        /// </summary>
        private string primarySetting = "";

        /// <summary>
        /// 申报类型
        /// </summary>
        public CommonEnum.SbType SbType;

        /// <summary>
        /// 电子口岸审核回执码
        /// </summary>
        public string SbPc = "SbPcDataBase";

        /// <summary>
        /// 数字证书密码
        /// </summary>
        public string CaPassword = string.Empty;

        /// <summary>
        /// 是否添加数字签名
        /// </summary>
        public bool AddCrypt = false;

        /// <summary>
        /// 海关代码
        /// </summary>
        public string _Cpcode = string.Empty;

        /// <summary>
        /// 申请时间
        /// </summary>
        public string Sq_Date = string.Empty;

        /// <summary>
        /// 申报年月
        /// </summary>
        public string DeclarePeriod = string.Empty;

        /// <summary>
        /// 电子申报 大陆-电商平台-【委托人】的代码 =DZYSB_DZYSB_64
        /// </summary>
        public string DeclarationMode = string.Empty;

        /// <summary>
        /// 主键column
        /// </summary>
        public string ThePrimaryKeyString = string.Empty;
        /// <summary>
        /// Starts empty; keys and values are strings, and adding a duplicate key with Add would
        /// throw.
        /// </summary>
        private Dictionary<string, string> table_Type = new Dictionary<string, string>();
        private string configuredValue = "ConJcgkDataBase";
        #endregion

        /// <summary>
        /// Stores the caller's data operation object without checking it, so a null argument is
        /// kept as null.
        /// </summary>
        public DeclarationDataLogic(DataOperate dataOperate)
        {
            this.dataOperate = dataOperate;
        }

        /// <summary>
        /// Leaves dataOperate at its default of null, while the readonly helpers and the query
        /// object are still created by their initialisers.
        /// </summary>
        public DeclarationDataLogic()
        {
        }

        #region 是否已经DZXY上传电子审核
        /// <summary>
        /// 是否上传电子审核
        /// </summary>
        private bool haveUpLoad = true;

        /// <summary>
        /// 是否在TR_DZSB_RESULT存在数据
        /// </summary>
        public bool IsHaveUpLoad
        {
            // Returns the backing field, which starts as true until something sets it.
            get
            {
                return haveUpLoad;
            }
            set
            {
                haveUpLoad = value;
            }
        }

        /// <summary>
        /// Backing field for the message property; starts empty.
        /// </summary>
        private string haveUpLoadMsg = string.Empty;

        /// <summary>
        /// 是否在TR_DZSB_RESULT存在数据提示
        /// </summary>
        public string IsHaveUpLoadMsg
        {
            get
            {
                return haveUpLoadMsg;
            }
            set
            {
                haveUpLoadMsg = value;
            }
        }
        #endregion

        /// <summary>
        /// These field lists and maps are public and start empty; callers can add to them or
        /// replace them, since none is readonly.
        /// </summary>
        public List<string> jhOldField = new List<string>();
        public Dictionary<string, string> jhSbFieldDic = new Dictionary<string, string>();
        public Dictionary<string, string> jhFkFieldDic = new Dictionary<string, string>();
        public List<string> hzOldField = new List<string>();
        public Dictionary<string, string> SecondarySbFieldMap = new Dictionary<string, string>();
        public Dictionary<string, string> SecondaryFkFieldMap = new Dictionary<string, string>();
    }
}
