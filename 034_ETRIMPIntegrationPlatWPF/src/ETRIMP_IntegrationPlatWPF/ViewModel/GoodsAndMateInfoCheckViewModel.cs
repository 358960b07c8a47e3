/*
 * Holds the state of the goods and material check view model: a worker, a check-logic object
 * created per instance, a single-check flag that starts true, a number string and a counter.
 * Public DataTable fields carry the declaration head and body, transport, invoice, packing and 核注
 * list tables, and m_zsysl starts as an empty string.
 */
using ElraDor.Helper;
using LiveCharts;
using LiveCharts.Wpf;
using System.Data;
using System.Windows;
using CaldaNia;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using System.Management;
using MahApps.Metro.Controls.Dialogs;
using CylaVio;
using DetailEntities.SC;
using DradaZo;
using ElraDor.Model;//2016.10.21
using System.Net.NetworkInformation;
using DDIT.OnlineDeclare;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// Derives from ElraDor.Helper.ObservableObject.
    /// </summary>
    public class GoodsAndMateInfoCheckViewModel : ElraDor.Helper.ObservableObject
    {
        private BackgroundWorkerForm _bgWork;
        /// <summary>
        /// Each instance builds its own check-logic object when it is constructed.
        /// </summary>
        private IntelligentReportDataCheckLogic _djck = new IntelligentReportDataCheckLogic();
        /// <summary>
        /// Starts true, so single-document checking is the default.
        /// </summary>
        private bool _isSingleCheck = true;//是否为单证逐一查验
        private string _Tgd_no;
        /// <summary>
        /// Counter that starts at zero.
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
