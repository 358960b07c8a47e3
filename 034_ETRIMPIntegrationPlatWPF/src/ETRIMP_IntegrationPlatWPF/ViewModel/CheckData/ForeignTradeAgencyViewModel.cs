using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows;
using DradaZo;
using Entities.MatchingDocuments;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {

        #region 声明全局变量

        /// <summary>
        /// 全局对象
        /// </summary>
        public static readonly ForeignTradeAgencyViewModel instance = new ForeignTradeAgencyViewModel();

        /// <summary>
        /// Set and read outside this part of the class; nothing shown here gives it a value, so it
        /// starts false.
        /// </summary>
        private bool isEx;

        /// <summary>
        /// 数据接口智能核查
        /// </summary>
        private readonly IntelligentReportDataCheckLogic intelligentReportDataCheckLogic = new IntelligentReportDataCheckLogic();

        /// <summary>
        /// 平台加工接口
        /// </summary>
        private readonly PlatformProcessing platformProcessing = new PlatformProcessing();

        /// <summary>
        /// Created once with the view model. Because instance is static, every user of the screen
        /// shares this one helper for the life of the process.
        /// </summary>
        private readonly CommonXmlManager commonXmlManager = new CommonXmlManager();

        /// <summary>
        /// Public and mutable, unlike the other state fields. Code outside this part of the class
        /// can change it without raising any change notice.
        /// </summary>
        public BallColorEnum _ballColorEnum;
        /// <summary>
        /// 类型名称
        /// </summary>
        private string typeName;
        /// <summary>
        /// 业务IsEnabled
        /// </summary>
        private bool businessIsEnabled;
        /// <summary>
        /// 报文编号内容
        /// </summary>
        private string businessNo;

        /// <summary>
        /// Fully qualified as System.Data.DataTable even though System.Data is already imported.
        /// Starts null until a column set is assigned.
        /// </summary>
        private System.Data.DataTable columnsDataTable;

        /// <summary>
        /// 导出全部EXCEL  是否可见
        /// </summary>
        private bool exportAllVisibility;

        /// <summary>
        /// 核查数量
        /// </summary>
        private int handleCount;
        /// <summary>
        /// 验证数量
        /// </summary>
        private int verifyCount;
        /// <summary>
        /// 开票数量
        /// </summary>
        private int invoiceConut;
        /// <summary>
        /// 报核关系匹配是否大于0
        /// </summary>
        private bool isReportRelationCountMoreThanZero;
        /// <summary>
        /// 单关
        /// </summary>
        private int singleLeveaSsCount;

        /// <summary>
        /// Handle for the background check task. Null means that check has not been started. The
        /// other task fields below follow the same rule, one per kind of check.
        /// </summary>
        private Task workSurveyTask = null;

        private Task priceExceptionTask = null;

        private Task classificationTask = null;

        private Task customsExceptionTask = null;

        private Task ledgerVerificationTask = null;

        private Task singleMeritTask = null;

        private Task exceptionTask = null;

        /// <summary>
        /// 查询条件
        /// </summary>
        private IList<object> queryCondition;

        /// <summary>
        /// 是否有报表
        /// </summary>
        public bool IsNoReport;

        /// <summary>
        /// 底账集合
        /// </summary>
        private ObservableCollection<Ledger> observableLedger = new ObservableCollection<Ledger>();

        /// <summary>
        /// Public list that starts empty and is never reassigned here. Callers add to it and read
        /// it in place, so clear it before a new check if old entries must not carry over.
        /// </summary>
        public List<String> ckfphEmptyList = new List<string>();

        /// <summary>
        /// 异常情况 显示
        /// </summary>
        private Visibility visibilityException;

        /// <summary>
        /// 异常情况 隐藏
        /// </summary>
        private Visibility unVisibilityException;

        /// <summary>
        /// 报文重复信息
        /// </summary>
        public List<SerialNumberToRepeatEntity> infoCollections = new List<SerialNumberToRepeatEntity>();

        /// <summary>
        /// 是否含零税率商品
        /// </summary>
        public bool isHaveZeroTaxRate;

        /// <summary>
        /// 零税率方法
        /// </summary>
        private readonly ZeroTaxRateDataCheck zeroTaxRateDataCheck = new ZeroTaxRateDataCheck();

        /// <summary>
        /// 日志编号
        /// </summary>
        private int logId;
        /// <summary>
        /// 进口预录入数量
        /// </summary>
        private int importPreCount;
        #endregion
    }
}
