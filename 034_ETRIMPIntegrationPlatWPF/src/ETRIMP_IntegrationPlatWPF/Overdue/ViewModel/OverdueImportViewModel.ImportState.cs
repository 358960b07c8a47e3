/*
 * Holds the state of the overdue import view model: the Excel path and loaded tables, checking
 * tables and error maps, a background worker with a public stop flag, counters, result strings and
 * visibility values for the window. Only fields and one property are declared here. Several
 * collections start as null and must be created before use, while the string builder and the
 * transfer map are created at declaration.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using ElraDor.Helper;
using ElraDor.ViewModel;
using DradaZo;
using Newtonsoft.Json;
using System.Windows.Media.Animation;
using CaldaNia;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    /// 滞纳金
    /// </summary>
    public partial class OverdueImportViewModel : ObservableObject
    {
        /// <summary>
        /// excel路径
        /// </summary>
        private string _filePath;

        /// <summary>
        /// Not created at declaration, so it stays null until it is assigned.
        /// </summary>
        private DradaZo.OverDueLogic overDueLogic;

        /// <summary>
        /// excel数据
        /// </summary>
        private DataTable ExcelTable = null;

        /// <summary>
        /// excel数据 转换
        /// </summary>
        private Dictionary<string, DataTable> ExceCheckTable = null;

        private bool _isshow = false;

        /// <summary>
        /// excel数据 转换
        /// </summary>
        private Dictionary<string, DataTable> ExceCheckTable1 = null;

        /// <summary>
        /// 错误数据
        /// </summary>
        private Dictionary<string, string> ExceCheckResult = null;
        /// <summary>
        /// 错误数据_帮助排除重复
        /// </summary>
        private List<string> ExceCheckResult_dataif = null;

        /// <summary>
        /// Starts as null and has to be assigned before any batch call goes through it.
        /// </summary>
        private ETRIMP_BusinessLogic.BatchModifying batchs = null;

        /// <summary>
        /// Null until a worker is created, so the worker has to exist before it is started or
        /// cancelled.
        /// </summary>
        private BackgroundWorker workPlanBgWk = null;

        /// <summary>
        /// Public, so code outside the view model can set it; it starts false.
        /// </summary>
        public bool DoWorkStop = false;        

        private bool _DataIsAdvance = false;

        private Visibility _advanceVisi;

        /// <summary>
        /// 用于保存历史数据,
        /// 用于异步保存数据
        /// </summary>
        private List<string> _ExportPKidList = null;

        /// <summary>
        /// Starts visible, unlike the send-wait picture, which starts collapsed.
        /// </summary>
        private Visibility _btnLabelVisi = Visibility.Visible;

        /// <summary>
        /// 用于保存数据的 StringBuilder
        /// </summary>
        private StringBuilder _ListStr = new StringBuilder();

        /// <summary>
        /// Counter that starts at zero.
        /// </summary>
        private int _Count = 0;

        private int _socc = 0;

        /// <summary>
        /// Starts as an empty string rather than null, so it can be appended to or compared without
        /// a null check.
        /// </summary>
        private string _sucList = "";

        private string _failList = "";

        private bool _isRightPieces = false;

        /// <summary>
        /// Starts visible.
        /// </summary>
        private Visibility _failPicVisi = Visibility.Visible;

        private string _failStr = "";

        private string _errorIndex = "";

        /// <summary>
        /// 正确，错误列名
        /// </summary>
        private string[] _rightColumnNames = null;

        /// <summary>
        /// Starts collapsed, so it stays hidden until something sets it visible.
        /// </summary>
        private Visibility _SendWaitPicVisi = Visibility.Collapsed;

        private bool _isSendWait = false;

        private bool _splitChecked = false;

        private bool _markChecked = false;

        private string _busekind = "";

        /// <summary>
        /// 转移被校验字段
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _TransErrors = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// 成功数据
        /// </summary>
        private Dictionary<string, string> _dataSuccess = null;
        /// <summary>
        /// 失败数据
        /// </summary>
        private Dictionary<string, string> _dataFail = null;

#pragma warning disable

        /// <summary>
        /// 当前窗体
        /// </summary>
        public System.Windows.Window ThisWindow { get; set; }

#pragma warning restore
    }
}
