/*
 * Forwards calls to the shared YCSBWebService.Instance. Each public static method copies its
 * string arguments into a new request model from Entities.YCSBEntities and passes it to a service
 * method, which usually has the same name. The service's JObject result is returned without
 * further handling. The methods are grouped by tax area: an _UP call that submits data for a
 * period, a _SEL call that queries by sbID or by cpcode alone, often a _DOWN call, and a few paged
 * list queries. The class holds no state, so any id a caller needs between calls must be kept by
 * the caller. No argument is checked, and null or empty strings reach the model as given.
 */
using DDIT.OnlineDeclare;

using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using CaldaNia;

using Entities;
using Entities.YCSBEntities;

using DetailEntities;

namespace OnlineDeclarationAppAppBizLogic
{
    /// <summary>
    /// Holds only static wrappers and no fields. Each call builds a fresh model, so this class puts
    /// no order on the calls.
    /// </summary>
    public class YCSBInterfaceLogic
    {
        #region 土地使用税（城镇土地使用税、房产土地使用税）
        #region 申报
        /// <summary>
        /// 土地使用税（城镇土地使用税、房产土地使用税）
        /// </summary>
        public static JObject TSYS_UP(string cpcode, string sbYM, string sbPC, string atta)
        {
            // WZFTSYS_UP below uses the same TSYSUploadExpand shape and differs only in the
            // service method it calls.
            var model = new TSYSUploadExpand()
            {
                CPCODE = cpcode,
                SB_YM = sbYM,
                SB_PC = sbPC,
                ATTA = atta,
            };

            // No error or null check is made on the result, so any exception from the service
            // reaches the caller unchanged.
            return YCSBWebService.Instance.TSYS_UP(model);
        }
        #endregion 申报

        #region 上报结果反馈查询
        /// <summary>
        /// 土地使用税（城镇土地使用税、房产土地使用税）
        /// </summary>
        public static JObject TSYS_SEL(string cpcode, string sbID)
        {
            // Most _SEL and _DOWN calls in this class share this QueryExpand shape: cpcode plus
            // sbID, which names one submission.
            var model = new QueryExpand()
            {
                CPCODE = cpcode,
                SB_ID = sbID,
            };

            // Sends the TSYS query with no changes to the model.
            return YCSBWebService.Instance.TSYS_SEL(model);
        }
        #endregion 上报结果反馈查询

        #region 下载
        /// <summary>
        /// 土地使用税（城镇土地使用税、房产土地使用税）
        /// </summary>
        public static JObject TSYS_DOWN(string cpcode, string sbID)
        {
            // The request is built exactly as in TSYS_SEL. Only the service endpoint differs, so a
            // change to one request shape likely belongs in both.
            var model = new QueryExpand()
            {
                CPCODE = cpcode,
                SB_ID = sbID,
            };

            return YCSBWebService.Instance.TSYS_DOWN(model);
        }
        #endregion 下载

        #endregion

        #region 资源占用税
        #region 申报
        /// <summary>
        /// 资源占用税
        /// </summary>
        public static JObject TSZSSB_UP(string cpcode, string sbYM, string sbPC, string atta, string sbMode, string ysSbID)
        {
            // Adds SB_MODE and YS_SB_ID to the TSYS upload fields. Both are passed through unread,
            // so this class puts no limit on their values.
            var model = new TSZSUploadExpand()
            {
                CPCODE = cpcode,
                SB_YM = sbYM,
                SB_PC = sbPC,
                ATTA = atta,
                SB_MODE = sbMode,
                YS_SB_ID = ysSbID,
            };

            return YCSBWebService.Instance.TSZSSB_UP(model);
        }
        #endregion 申报

        #region 上报结果反馈查询
        /// <summary>
        /// 资源占用税
        /// </summary>
        public static JObject TSZSSB_SEL(string cpcode, string sbID)
        {
            // Same cpcode and sbID query shape as TSYS_SEL.
            var model = new QueryExpand()
            {
                CPCODE = cpcode,
                SB_ID = sbID,
            };

            return YCSBWebService.Instance.TSZSSB_SEL(model);
        }
        #endregion 上报结果反馈查询
        #endregion

        #region 抵增值（退）
        #region 抵（退）消费税证明上传
        /// <summary>
        /// 抵增值（退）
        /// </summary>
        public static JObject DZYS_UP(string cpcode, string sbYM, string dzType, string atta)
        {
            // Sets DZTYPE where the TSYS and TSZS uploads set SB_PC; no batch value goes into this
            // model.
            var model = new DZYSUploadExpand()
            {
                CPCODE = cpcode,
                SB_YM = sbYM,
                DZTYPE = dzType,
                ATTA = atta,
            };

            return YCSBWebService.Instance.DZYS_UP(model);
        }
        #endregion 抵（退）消费税证明上传

        #region 上报结果反馈查询
        /// <summary>
        /// 抵增值（退）
        /// </summary>
        public static JObject DZYS_SEL(string cpcode, string sbID)
        {
            // Queries the DZYS result for one submission by its sbID.
            var model = new QueryExpand()
            {
                CPCODE = cpcode,
                SB_ID= sbID,
            };

            return YCSBWebService.Instance.DZYS_SEL(model);
        }
        #endregion 上报结果反馈查询

        #region 下载证明
        /// <summary>
        /// 抵增值（退）
        /// </summary>
        public static JObject DZYS_DOWN(string cpcode, string sbID)
        {
            // Same request as DZYS_SEL, sent to the download endpoint instead.
            var model = new QueryExpand()
            {
                CPCODE = cpcode,
                SB_ID = sbID,
            };

            return YCSBWebService.Instance.DZYS_DOWN(model);
        }
        #endregion 下载证明

        #endregion

        #region 抵增值资源税（退）

        #region 申报
        /// <summary>
        /// 抵增值资源税
        /// </summary>
        public static JObject DZZSSB_UP(string cpcode, string sbYM, string dzType, string atta, string sbMode, string ysSbID)
        {
            // Combines the DZTYPE of DZYS_UP with the SB_MODE and YS_SB_ID pair of TSZSSB_UP.
            var model = new DZZSUploadExpand()
            {
                CPCODE = cpcode,
                SB_YM = sbYM,
                DZTYPE = dzType,
                ATTA = atta,
                SB_MODE = sbMode,
                YS_SB_ID = ysSbID,
            };

            return YCSBWebService.Instance.DZZSSB_UP(model);
        }
        #endregion 申报

        #region 上报结果反馈查询
        /// <summary>
        /// 抵增值资源税
        /// </summary>
        public static JObject DZZSSB_SEL(string cpcode, string sbID)
        {
            // Same cpcode and sbID query shape used by the other _SEL methods.
            var model = new QueryExpand()
            {
                CPCODE = cpcode,
                SB_ID = sbID,
            };

            return YCSBWebService.Instance.DZZSSB_SEL(model);
        }
        #endregion 上报结果反馈查询

        #endregion

        #region 应税报表查询

        /// <summary>
        /// 应税报表查询
        /// </summary>
        public static JObject YSB_LIST(string cpcode, string sbym, string ysbType, string pagePerNum, string pageNextNum)
        {
            // START_MAILDATE and END_MAILDATE are always sent as empty strings here, while
            // ZSSB_LIST takes them from the caller. Paging values stay strings, so a value such as
            // "20" is neither parsed nor range-checked.
            var model = new YSBQueryExpand()
            {
                CPCODE = cpcode,
                SB_YM = sbym,
                YSB_TYPE = ysbType,
                PAGE_PER_NUM = pagePerNum,
                PAGE_NEXT_NUM = pageNextNum,
                START_MAILDATE = "",
                END_MAILDATE = "",
            };

            // The service receives the model as built, with no paging defaults added.
            return YCSBWebService.Instance.YSB_LIST(model);
        }
        #endregion

        #region 证（缴）

        /// <summary>
        /// 证（缴）
        /// </summary>
        public static JObject ZSSB_LIST(string cpcode, string zssbType, string pagePerNum, string pageNextNum, string sDate, string eDate)
        {
            // Only list call whose date range comes from the caller. sDate and eDate go to
            // START_MAILDATE and END_MAILDATE unchecked.
            var model = new ZSSBQueryExpand()
            {
                CPCODE = cpcode,
                ZSSB_TYPE = zssbType,
                PAGE_PER_NUM = pagePerNum,
                PAGE_NEXT_NUM = pageNextNum,
                START_MAILDATE = sDate,
                END_MAILDATE = eDate,
            };

            return YCSBWebService.Instance.ZSSB_LIST(model);
        }
        #endregion

        #region 印花税

        #region 申报
        /// <summary>
        /// 印花税
        /// </summary>
        public static JObject TSFK_UP(string cpcode, string sbym)
        {
            // FK_CPCODE gets the same cpcode as CPCODE, and FK_SB_PC is always empty, so callers
            // cannot pick a batch for this upload.
            var model = new TsfkUpExpand()
            {
                CPCODE = cpcode,
                FK_CPCODE = cpcode,
                FK_SB_YM = sbym,
                FK_SB_PC = ""
            };

            return YCSBWebService.Instance.TSFK_UP(model);
        }
        #endregion 申报

        #region 上报结果反馈查询
        /// <summary>
        /// 印花税
        /// </summary>
        public static JObject TSFK_SEL(string cpcode)
        {
            // Takes only cpcode and copies it into both CPCODE and FK_CPCODE. No sbID is sent, so
            // the request names no single submission.
            var model = new YzqFKQueryExpand()
            {
                CPCODE = cpcode,
                FK_CPCODE = cpcode,
            };

            return YCSBWebService.Instance.TSFK_SEL(model);
        }
        #endregion 上报结果反馈查询

        #region 下载证明
        /// <summary>
        /// 印花税
        /// </summary>
        public static JObject TSFK_DOWN(string cpcode)
        {
            // Same request as TSFK_SEL, sent to the download endpoint.
            var model = new YzqFKQueryExpand()
            {
                CPCODE = cpcode,
                FK_CPCODE = cpcode,
            };

            return YCSBWebService.Instance.TSFK_DOWN(model);
        }
        #endregion 下载证明

        #endregion

        #region 车船税

        #region 扣缴情况报告
        /// <summary>
        /// 车船税
        /// </summary>
        public static JObject DZFK_UP(string cpcode, string sbym, string dzType)
        {
            // Follows the TSFK_UP pattern of copying cpcode into CPCODE and FK_CPCODE. It adds
            // DZTYPE and sets no FK_SB_PC.
            var model = new DzfkUpExpand()
            {
                CPCODE = cpcode,
                FK_CPCODE = cpcode,
                FK_SB_YM = sbym,
                DZTYPE = dzType,
            };

            return YCSBWebService.Instance.DZFK_UP(model);
        }
        #endregion 扣缴情况报

        #region 上报结果反馈查询
        /// <summary>
        /// 车船税
        /// </summary>
        public static JObject DZFK_SEL(string cpcode)
        {
            // Query by cpcode alone, built like TSFK_SEL.
            var model = new YzqFKQueryExpand()
            {
                CPCODE = cpcode,
                FK_CPCODE = cpcode,
            };

            return YCSBWebService.Instance.DZFK_SEL(model);
        }
        #endregion 上报结果反馈查询

        #region 下载证明
        /// <summary>
        /// 车船税
        /// </summary>
        public static JObject DZFK_DOWN(string cpcode)
        {
            // Same request as DZFK_SEL, sent to the download endpoint.
            var model = new YzqFKQueryExpand()
            {
                CPCODE = cpcode,
                FK_CPCODE = cpcode,
            };

            return YCSBWebService.Instance.DZFK_DOWN(model);
        }
        #endregion 下载证明

        #endregion

        #region 汇缴环境保护费信息

        #region 上报结果反馈查询
        /// <summary>
        /// 汇缴环境保护费信息
        /// </summary>
        public static JObject TSJD_LIST(string cpcode, string sbym, string pagePerNum, string pageNextNum)
        {
            // VALI_INFO comes from the GeTuiAppSettings.SBTB setting, not from the caller, so
            // changing that setting affects every TSJD_LIST request. ACC_NO is always empty.
            var model = new TSJDQueryExpand()
            {
                CPCODE = cpcode,
                SB_YM = sbym,
                VALI_INFO = GeTuiAppSettings.SBTB,
                ACC_NO = "",
                PAGE_PER_NUM = pagePerNum,
                PAGE_NEXT_NUM = pageNextNum,
            };

            return YCSBWebService.Instance.TSJD_LIST(model);
        }
        #endregion 上报结果反馈查询

        #endregion

        #region 征（缴）

        /// <summary>
        /// 征（缴）
        /// </summary>
        public static JObject ZSSB_SEL(string cpcode, string sbID)
        {
            // Called directly and also through ZSSB_LIST_SEL, so a change here affects both.
            var model = new QueryExpand()
            {
                CPCODE = cpcode,
                SB_ID = sbID,
            };

            return YCSBWebService.Instance.ZSSB_SEL(model);
        }
        #endregion

        /// <summary>
        /// 征（缴）：按申报编号查询已生成的申报表
        /// </summary>
        public static JObject ZSSB_LIST_SEL(string cpcode, string sbYM, string sbPC, string atta, string excelType, string sbID)
        {
            // Only cpcode and sbID are used. sbYM, sbPC, atta and excelType are accepted but
            // ignored, so the result matches ZSSB_SEL for the same pair.
            return ZSSB_SEL(cpcode, sbID);
        }

        /// <summary>
        /// 征（缴）：转申报
        /// </summary>
        public static JObject ZSSB_ZHUAN(string cpcode, string sbYM, string sbPC, string atta, string excelType, string ysSbID)
        {
            // ysSbID is sent as LC_ID, not YS_SB_ID, and excelType is not put into the model.
            var model = new QTZSUploadExpand()
            {
                CPCODE = cpcode,
                SB_YM = sbYM,
                SB_PC = sbPC,
                ATTA = atta,
                LC_ID = ysSbID,
            };

            // Goes to the service's ZSSB_UP endpoint; this class itself has no method named
            // ZSSB_UP.
            return YCSBWebService.Instance.ZSSB_UP(model);
        }

        #region 外资金融类企业城镇土地使用税

        #region 申报
        /// <summary>
        /// 外资金融类企业城镇土地使用税
        /// </summary>
        public static JObject WZFTSYS_UP(string cpcode, string sbYM, string sbPC, string atta)
        {
            // Builds the same model as TSYS_UP; only the endpoint called below differs.
            var model = new TSYSUploadExpand()
            {
                CPCODE = cpcode,
                SB_YM = sbYM,
                SB_PC = sbPC,
                ATTA = atta,
            };

            // The WZF endpoint receives a model that is field-for-field the TSYS upload.
            return YCSBWebService.Instance.WZFTSYS_UP(model);
        }
        #endregion 申报

        #region 上报结果反馈查询
        /// <summary>
        /// 外资金融类企业城镇土地使用税
        /// </summary>
        public static JObject WZFTSYS_SEL(string cpcode, string sbID)
        {
            // Same cpcode and sbID query shape as TSYS_SEL.
            var model = new QueryExpand()
            {
                CPCODE = cpcode,
                SB_ID = sbID,
            };

            return YCSBWebService.Instance.WZFTSYS_SEL(model);
        }
        #endregion 上报结果反馈查询

        #region 下载
        /// <summary>
        /// 外资金融类企业城镇土地使用税
        /// </summary>
        public static JObject WZFTSYS_DOWN(string cpcode, string sbID)
        {
            // Same request as WZFTSYS_SEL, sent to the download endpoint.
            var model = new QueryExpand()
            {
                CPCODE = cpcode,
                SB_ID = sbID,
            };

            return YCSBWebService.Instance.WZFTSYS_DOWN(model);
        }
        #endregion 下载

        #endregion

        #region 外资金融类企业资源占用税

        #region 申报
        /// <summary>
        /// 外资金融类企业资源占用税
        /// </summary>
        public static JObject WZFTSZSSB_UP(string cpcode, string sbYM, string sbPC, string atta, string sbMode, string ysSbID)
        {
            // Mirrors TSZSSB_UP field for field, including SB_MODE and YS_SB_ID.
            var model = new TSZSUploadExpand()
            {
                CPCODE = cpcode,
                SB_YM = sbYM,
                SB_PC = sbPC,
                ATTA = atta,
                SB_MODE = sbMode,
                YS_SB_ID = ysSbID,
            };

            return YCSBWebService.Instance.WZFTSZSSB_UP(model);
        }
        #endregion 申报

        #region 上报结果反馈查询
        /// <summary>
        /// 外资金融类企业资源占用税
        /// </summary>
        public static JObject WZFTSZSSB_SEL(string cpcode, string sbID)
        {
            // Same cpcode and sbID query shape as TSZSSB_SEL.
            var model = new QueryExpand()
            {
                CPCODE = cpcode,
                SB_ID = sbID,
            };

            return YCSBWebService.Instance.WZFTSZSSB_SEL(model);
        }
        #endregion 上报结果反馈查询
        #endregion

        #region 外资金融类企业印花税

        #region 申报
        /// <summary>
        /// 外资金融类企业印花税
        /// </summary>
        public static JObject WZFTSFK_UP(string cpcode, string sbym)
        {
            // Sets CPCODE, the month and an empty FK_SB_PC. It does not set FK_CPCODE, which
            // TSFK_UP does set.
            var model = new YzqWZFFKSQExpand()
            {
                CPCODE = cpcode,
                FK_SB_YM = sbym,
                FK_SB_PC = "",
            };

            return YCSBWebService.Instance.WZFTSFK_UP(model);
        }
        #endregion 申报

        #region 上报结果反馈查询
        /// <summary>
        /// 外资金融类企业印花税
        /// </summary>
        public static JObject WZFTSFK_SEL(string cpcode)
        {
            // Query by cpcode alone, copied into CPCODE and FK_CPCODE, as in TSFK_SEL.
            var model = new YzqFKQueryExpand()
            {
                CPCODE = cpcode,
                FK_CPCODE = cpcode,
            };

            return YCSBWebService.Instance.WZFTSFK_SEL(model);
        }
        #endregion 上报结果反馈查询

        #region 下载证明
        /// <summary>
        /// 外资金融类企业印花税
        /// </summary>
        public static JObject WZFTSFK_DOWN(string cpcode)
        {
            // Same request as WZFTSFK_SEL, sent to the download endpoint.
            var model = new YzqFKQueryExpand()
            {
                CPCODE = cpcode,
                FK_CPCODE = cpcode,
            };

            return YCSBWebService.Instance.WZFTSFK_DOWN(model);
        }
        #endregion 下载证明

        #endregion
        
        /// <summary>
        /// 费率查询表
        /// </summary>
        public static JObject FLZL_SEL(string cpcode, string sbId)
        {
            // Uses FlzlQueryExpand rather than QueryExpand, though it carries the same CPCODE and
            // SB_ID pair.
            var model = new FlzlQueryExpand()
            {
                CPCODE = cpcode,
                SB_ID = sbId
            };
            return YCSBWebService.Instance.FLZL_SEL(model);
        }
            #region 进料加工核销反馈 (joined from 037 TalviFen/YCSBInterfaceLogic.cs)
        /// <summary>
        /// Submits for the month sbym, with cpcode in both CPCODE and FK_CPCODE. This group uses
        /// full type names and separate property assignments, which set the same values an object
        /// initializer would.
        /// </summary>
        public static JObject JLJGFK_UP(string cpcode, string sbym)
        {
            Entities.YCSBEntities.YzqJLJGHXFKSQExpand jljgfkupExpand = new Entities.YCSBEntities.YzqJLJGHXFKSQExpand();
            jljgfkupExpand.CPCODE = cpcode;
            jljgfkupExpand.FK_CPCODE = cpcode;
            jljgfkupExpand.FK_SB_YM = sbym;
            // The explicit cast to JObject throws InvalidCastException if the service returns any
            // other runtime type; a null result passes through as null.
            return (JObject) YCSBWebService.Instance.JLJGFK_UP(jljgfkupExpand);
        }

        /// <summary>
        /// Query by cpcode alone, mirroring TSFK_SEL, with no sbID in the request.
        /// </summary>
        public static JObject JLJGFK_SEL(string cpcode)
        {
            Entities.YCSBEntities.YzqFKQueryExpand jljgfkSelExpand = new Entities.YCSBEntities.YzqFKQueryExpand();
            jljgfkSelExpand.CPCODE = cpcode;
            jljgfkSelExpand.FK_CPCODE = cpcode;
            // Uses the same cast as JLJGFK_UP, so a non-JObject result throws here.
            return (JObject) YCSBWebService.Instance.JLJGFK_SEL(jljgfkSelExpand);
        }

        /// <summary>
        /// Download counterpart of JLJGFK_SEL, with an identical request model.
        /// </summary>
        public static JObject JLJGFK_DOWN(string cpcode)
        {
            Entities.YCSBEntities.YzqFKQueryExpand jljgfkDownExpand = new Entities.YCSBEntities.YzqFKQueryExpand();
            jljgfkDownExpand.CPCODE = cpcode;
            jljgfkDownExpand.FK_CPCODE = cpcode;
            return (JObject) YCSBWebService.Instance.JLJGFK_DOWN(jljgfkDownExpand);
        }
        #endregion
    }
}
