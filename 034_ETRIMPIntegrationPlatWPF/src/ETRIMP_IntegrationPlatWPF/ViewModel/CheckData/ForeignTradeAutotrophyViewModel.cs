/*
 * Holds the state of a check-data view model built on CheckDataBase: one static instance created
 * when the type is first initialized, helper logic objects, flags and counters for
 * company-mismatch, serial-number-repeat and zero-tax-rate checks, handles for background tasks,
 * and result data.
 */
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Text;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// 外贸自营实例
        /// </summary>
        public static readonly ForeignTradeAutotrophyViewModel instance = new ForeignTradeAutotrophyViewModel();

        /// <summary>
        /// Readonly helpers are created together with each instance and cannot be replaced
        /// afterwards, so every check run on the same instance reuses the same objects.
        /// </summary>
        private readonly IntelligentReportDataCheckLogic checkLogic = new IntelligentReportDataCheckLogic();
        private readonly PlatformProcessing platformProcessing = new PlatformProcessing();
        private readonly CommonXmlManager xmlManager = new CommonXmlManager();
        public BallColorEnum _ballColorEnum;

        /// <summary>
        /// 监管方式名称
        /// </summary>
        private StringBuilder tradeCodeName;

        /// <summary>
        /// 监管方式
        /// </summary>
        private StringBuilder tradeCode;

        /// <summary>
        /// 企业备案号
        /// </summary>
        private string companyRecordGuid;

        /// <summary>
        /// As plain fields, these flags start false, the counts start at zero, and the table and
        /// string start null until assigned.
        /// </summary>
        private bool hasResultCompanyUnmatch;

        private string companyNameString;

        private DataTable companyResult;

        private bool hasNoResultCompanyUnmatch;

        private int companyUnMatchErrorRowCount;

        private int serialNumberToRepeatCount;

        private int serialNumberToRepeatErrorRowCount;

        private bool haveMsg;

        private int checkCount;

        private string kjh_String;

        private string foundMrnInJG;

        /// <summary>
        /// Task handles stay null until assigned, and awaiting one that was never assigned throws a
        /// NullReferenceException.
        /// </summary>
        private Task checkTestLoop;

        private Task checkTestLoopCreatJg;

        private Task checkCREST;

        private Task serialNumberToRepeatTask;

        private Task checkTestLoopHaveN838382;

        private Task checkTimeOut;

        private Task checkTestFile;

        private Task checkTestFileTask;

        private Task checkJg;

        private Task selfJG1;

        private Task outData;

        private Task selectData;

        private IList<object> tempall;

        /// <summary>
        /// Public fields, unlike the private ones, can be read and written directly by other types,
        /// for example through the shared static instance.
        /// </summary>
        public bool IsNoReport;

        public List<string> ckfphEmptyList;

        private Visibility control_1;

        private Visibility control_2;

        public List<SerialNumberToRepeatEntity> infoCollections;

        /// <summary>
        /// 是否存在账册零税率料号异常
        /// </summary>
        public bool isHaveZeroTaxRate;

        /// <summary>
        /// Helper for the zero-tax-rate item check; the pass and error counts declared after it
        /// start at zero on each instance.
        /// </summary>
        private readonly ZeroTaxRateDataCheck zeroTaxRateDateCheckLogic = new ZeroTaxRateDataCheck();

        /// <summary>
        /// 账册零税率料号通过数
        /// </summary>
        private int _zeroTaxRatePassCount;
        /// <summary>
        /// 账册零税率料号错误数
        /// </summary>
        private int _zeroTaxRateErrorCount;
    }
}
