using System.Data;
using System.Windows;
using DDIT.OnlineDeclare;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using WelveLio;
using DradaZo;
using CylaVio;
using Microsoft.Reporting.WinForms;
using DetailEntities.SC;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 查验体系审核反馈ViewModel
    /// </summary>
    public partial class AuditingFeedbackViewModel : ETRIMP_ControlLibrary.Helper.ObservableObject
    {
        /// <summary>
        /// No initializer, so this is null until assigned; _Tgd_no likewise starts null.
        /// </summary>
        private BackgroundWorkerForm _bgWork;
        /// <summary>
        /// Each instance creates its own IntelligentReportDataCheckLogic when constructed.
        /// </summary>
        private IntelligentReportDataCheckLogic _djck = new IntelligentReportDataCheckLogic();
        private string _Tgd_no;
        /// <summary>
        /// Starts at zero, the same as the int default.
        /// </summary>
        private int numDjck = 0;
        /// <summary>
        /// 报关单表
        /// </summary>
        public DataTable m_pBgdHeadValTable;
        /// <summary>
        /// 报关单表体
        /// </summary>
        public DataTable m_pBgdBodyValTable;
        /// <summary>
        /// 运输单表
        /// </summary>
        public DataTable m_pYsdValTable;
        /// <summary>
        /// 发票单表
        /// </summary>
        public DataTable m_pFpdValTable;
        /// <summary>
        /// 装箱单表
        /// </summary>
        public DataTable m_pZxdValTable;
        /// <summary>
        /// 核注清单
        /// </summary>
        public DataTable m_pHhdValTable;
        /// <summary>
        /// 检测信息表
        /// </summary>
        public DataTable m_pJcxxValTable;
        /// <summary>
        /// 查验表
        /// </summary>
        public DataTable m_pCyData;
    }
}
