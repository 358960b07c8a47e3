/*
 * Holds the state of a WPF view model for importing risk-control model results. This includes a
 * business-logic object and a background worker created with each instance, and a total and
 * current count for import progress. It also holds message lists with their visibility values,
 * string-keyed mapping dictionaries and a list of risk entries. The class is declared partial and
 * derives from ElraDor.Helper.ObservableObject.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Threading;
using ElraDor.Helper;
using DradaZo;
using Microsoft.Reporting.WinForms;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCDataImportViewModel : ElraDor.Helper.ObservableObject
    {
        #region Initialization
        /// <summary>
        /// Default text for the menu name; the property setter below only stores the value and
        /// raises no change notification.
        /// </summary>
        private string _MenuName = "风控模型计算结果整合";
        public string MenuName
        {
            get { return _MenuName; }
            set { _MenuName = value; }
        }
        private string _Title;
        //用来搜索的关键字 判断值是否是主栏目字段
        public string[] UpperFileds;
        /// <summary>
        /// Created by the field initializer, so each view model instance gets its own logic object.
        /// </summary>
        DradaZo.RiskControlBizLogic systemLogic = new RiskControlBizLogic();
        //多线程加载数据的线程
        System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
        //控制线程停止
        public bool DoWorkStop = false;
        //大数据量或者大Excel导入的进度条
        private bool _ShowData;
        //导入数据执行结果的信息界面
        private Visibility _MessageListVisibility;
        //导入数据执行结果的信息界面绑定的数据
        private List<string> _MessageList;
        private List<string> _MessageErrorList;
        private Visibility _MessageErrorListVisibility;
        //导入数据执行结果的信息界面 文本绑定 在多线程刷新
        private System.Text.StringBuilder _BeanListUpdateStr;
        //导入Excel的总进度
        private int _Count;
        //导入Excel的当前进度
        private int _CurrentCount;
        private string _Path;
        private string _AllImportInfo;
        //导入界面左上角可选择的Excel表信息绑定的表格控件
        private string[] _SheetsWithorder;
        //导入界面前台选择的Excel类型
        private string _SelectedExcels;
        //当前点击的按钮所绑定的样式信息 当前按钮
        private string _CurrentCollapsedButton;
        private string _showDataSource;
        private Visibility _ShowErrorGrid;
        //是否允许修改导入版本
        private bool _SelectedResouceEable;
        private bool _copyWating;
        private bool _FOIWating;
        private string _FOIP;
        private int _CurrentIndex;
        #endregion
        #region RuleTree
        /// <summary>
        /// Two-level lookup keyed by string, whose inner dictionary maps string to string; it has
        /// no initializer, so it is null until assigned.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> UploadRules;
        //上传数据源
        public Dictionary<string, string[]> Excel2DB; //Excel与数据表的对应
        /// <summary>
        /// Same shape as Excel2DB, a string key mapped to an array of strings, and also null until
        /// assigned.
        /// </summary>
        public Dictionary<string, string[]> Excel2Keyword;
        #endregion
        #region Param 导入正式集成平台字段
        /// <summary>
        /// Public list with no initializer, so readers must expect null before it is set.
        /// </summary>
        public List<Entities.RiskInfo> RiskData; //风控风险点
        #endregion
        #region DataS
        private System.Data.DataTable _A;
        private System.Data.DataTable _B;
        private System.Data.DataTable _C;
        private System.Data.DataTable _D;
        private System.Data.DataTable _E;
        private System.Data.DataTable _F;
        private System.Data.DataTable _G;
        private System.Data.DataTable _H;
        private System.Data.DataTable _I;
        private System.Data.DataTable _J;
        private System.Data.DataTable _K;
        private System.Data.DataTable _L;
        private System.Data.DataTable _M;
        private System.Data.DataTable _N;
        private System.Data.DataTable _O;
        private System.Data.DataTable _P;
        private System.Data.DataTable _Q;
        private System.Data.DataTable _R;
        private System.Data.DataTable _S;
        private System.Data.DataTable _T;
        #endregion
        /// <summary>
        /// Window reference with no initializer, null until assigned.
        /// </summary>
        private Window CurrentWindow;
    }
}
