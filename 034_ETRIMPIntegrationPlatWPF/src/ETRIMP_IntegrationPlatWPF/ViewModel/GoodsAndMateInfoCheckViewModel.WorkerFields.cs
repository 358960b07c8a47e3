/*
 * Defines the goods and material check view model as fields only: a background worker, a
 * check-logic object made per instance, a single-check flag that starts true, a number string, a
 * counter, and public DataTables for the declaration head and body, transport, invoice, packing
 * and 核注 list data.
 */
using LiveCharts;
using LiveCharts.Wpf;
using System.Data;
using System.Windows;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using CylaVio;
using DetailEntities.SC;
using DradaZo;
using ETRIMP_ControlLibrary.Model;//2016.10.21
using DDIT.OnlineDeclare;
using Microsoft.Reporting.WinForms;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// Derives from the control library's ObservableObject.
    /// </summary>
    public class GoodsAndMateInfoCheckViewModel : ETRIMP_ControlLibrary.Helper.ObservableObject
    {
        private BackgroundWorkerForm _bgWork;
        private IntelligentReportDataCheckLogic _djck = new IntelligentReportDataCheckLogic();
        /// <summary>
        /// Starts true, so single-document checking is the default until it is changed.
        /// </summary>
        private bool _isSingleCheck = true;//是否为单证逐一查验
        private string _Tgd_no;
        /// <summary>
        /// Counter that starts at zero for each instance.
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
        /// 声明还是预录入
        /// </summary>
        public string m_zsysl = "";
    }
}
