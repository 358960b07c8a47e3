/*
 * Holds the state behind a data-import screen for Excel files: file paths, code tables and their
 * lookup dictionaries, an error log, and flags that show or hide the progress bar, error messages
 * and result flyouts. Each bindable property raises OnPropertyChanged with its own name, so the
 * view refreshes when the value is set. The exception is SelectTag, which notifies nothing.
 * ReadInViewModelTo reads SelectTag to choose the prompt text, then queues LoadCodeTables as a
 * task and returns without waiting for it.
 */
#region Imports
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows;
using System.ComponentModel;
using System.Collections.Concurrent;

using MiroMex;
using Entities;
using System.Security.AccessControl;
using System.Windows.Controls;
using System.Windows.Forms.VisualStyles;
using ElraDor.Helper;
using System.Threading.Tasks;
#endregion

namespace TelriRix.ViewModel
{
    public partial class ReadInViewModel : ObservableObject
    {

        #region [ 变量 ]
        private string textcmcodes;
        private DataTable cmcode;
        private DataTable tdcode;
        private DataTable bicode;

        /// <summary>
        /// Three string-keyed DataRow lookups. The constructor creates each one empty, so later
        /// code can add to them without a null check.
        /// </summary>
        private Dictionary<string, DataRow> cmCodeCache;
        private Dictionary<string, DataRow> DedPartDt;
        private Dictionary<string, DataRow> biCodeCache;
        private bool codesLoaded;

        /// <summary>
        /// Created empty in the constructor, so appending to it never meets a null builder.
        /// </summary>
        private StringBuilder errorLog;
        private Dictionary<string, Dictionary<string, string>> columnDefinitions;

        private int duplicateRowCount;
        private int processedRowCount;
        private string errowTextValue;
        //错误显示的Visibility
        private Visibility messageShowVisibility;

        private string _filepath;
        private string[] filePaths;
        private bool fileAccepted;
        private BackgroundWorker importWorker;
        /// <summary>
        /// A plain public field. Writing it raises no change notification, unlike the properties
        /// below.
        /// </summary>
        public bool DoWorkStop;
        //进度条visibility
        private Visibility progressBarVisibilityValue;
        //月份导入历史数据显示隐藏
        private Visibility lbViewVisibilityValue;
        private Visibility importErrowVisibilityValue;
        private bool flyImportResultOpen;
        private bool _FlyImportErrowIsOpen;
        private bool isConverting;
        private string importDataRowsMessage;
        private CustomerDeclarationQuery declarationQuery;
        private bool cancelRequested;
        private string remindMessage;
        private object selectTagValue;
        #endregion

        #region ====控制属性====


        /// <summary>
        /// 选项按钮标识
        /// </summary>
        public bool IsDLCKZM
        {
            // Compares the string form of SelectTag. A null SelectTag throws
            // NullReferenceException here. No notification is raised for this property, so
            // bindings re-read it only when something else refreshes them.
            get { return SelectTag.ToString() == "DLCKZM"; }
        }


        /// <summary>
        /// 错误信息弹窗
        /// </summary>
        public string ErrowText
        {
            get { return errowTextValue; }
            set
            {
                errowTextValue = value;
                // The string passed must match the property name exactly, or bindings on ErrowText
                // will not refresh. Every notifying property in this class follows the same
                // pattern.
                this.OnPropertyChanged("ErrowText");
            }
        }

        //错误弹窗显示的Visibility
        public Visibility MessageShowVis
        {
            get
            {
                return messageShowVisibility;
            }
            set
            {
                messageShowVisibility = value;
                this.OnPropertyChanged("MessageShowVis");

            }
        }



        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath
        {
            get { return _filepath; }
            set
            {
                _filepath = value;
                this.OnPropertyChanged("FilePath");
            }
        }

        /// <summary>
        /// 文件路径数组
        /// </summary>
        public string[] FilePaths
        {
            get { return filePaths; }
            set
            {
                filePaths = value;
                this.OnPropertyChanged("FilePaths");
            }
        }


        /// <summary>
        /// 条形等待进度条
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return progressBarVisibilityValue;
            }
            set
            {
                progressBarVisibilityValue = value;
                this.OnPropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 历史数据listview的显示隐藏
        /// </summary>
        public Visibility LbViewVisibility
        {
            get { return lbViewVisibilityValue; }
            set
            {
                lbViewVisibilityValue = value;
                this.OnPropertyChanged("LbViewVisibility");
            }
        }


        /// <summary>
        /// 错误信息的显示隐藏
        /// </summary>
        public Visibility ImportErrowVisibility
        {
            get
            {
                return importErrowVisibilityValue;
            }
            set
            {
                importErrowVisibilityValue = value;
                this.OnPropertyChanged("ImportErrowVisibility");
            }
        }

        /// <summary>
        /// 飞出页面的 导入结果 是否打开
        /// </summary>
        public bool FlyImportResultIsOpen
        {
            get { return flyImportResultOpen; }
            set
            {
                flyImportResultOpen = value;
                OnPropertyChanged("FlyImportResultIsOpen");
            }
        }
        /// <summary>
        /// 飞出页面的 导入错误信息 是否打开
        /// </summary>
        public bool FlyImportErrowIsOpen
        {
            get { return _FlyImportErrowIsOpen; }
            set
            {
                _FlyImportErrowIsOpen = value;
                OnPropertyChanged("FlyImportErrowIsOpen");
            }
        }
        /// <summary>
        /// 是否在转换中
        /// </summary>
        public bool IsConver
        {
            get { return isConverting; }
            set
            {
                isConverting = value;
                OnPropertyChanged("IsConver");
            }
        }

        /// <summary>
        /// 数据可转化数据
        /// </summary>
        public string ImportDataRowsMsg
        {
            get { return importDataRowsMessage; }
            set
            {
                importDataRowsMessage = value;
                OnPropertyChanged("ImportDataRowsMsg");
            }
        }

        public string RemindMsg
        {
            get
            {
                return remindMessage;
            }
            set
            {
                remindMessage = value;
                OnPropertyChanged("RemindMsg");
            }
        }

        public object SelectTag
        {
            get { return selectTagValue; }
            set
            {
                // Only stores the value and raises no notification, so a binding to SelectTag or
                // IsDLCKZM does not update when the tag changes.
                selectTagValue = value;
            }
        }
        #endregion


        /// <summary>
        /// 构造函数
        /// </summary>
        public ReadInViewModel()
        {
            textcmcodes = "";
            declarationQuery = new CustomerDeclarationQuery();
            fileAccepted = true;
            cmCodeCache = new Dictionary<string, DataRow>();
            DedPartDt = new Dictionary<string, DataRow>();
            biCodeCache = new Dictionary<string, DataRow>();
            // These go through the setters, so notifications fire. Visibility's default enum value
            // is Visible, so without these lines both elements would start shown. LbViewVisibility
            // and MessageShowVis are not set here and stay Visible.
            ProgressBarVisibility = Visibility.Collapsed;
            ImportErrowVisibility = Visibility.Collapsed;
            errorLog = new StringBuilder();
            // Assigned to the field rather than through RemindMsg, so no notification is raised.
            // The text is the same one the else-branch of ReadInViewModelTo sets.
            remindMessage = "请选择下单格式Excel(.xls)文件";
        }

        /// <summary>
        /// Updates the prompt to match the selected tag, then starts loading the code tables in the
        /// background.
        /// </summary>
        public void ReadInViewModelTo()
        {
            // SelectTag must be set before this call, or ToString throws. For example, a tag of
            // "DLCKZM" or "DLXTCK" selects the multi-file prompt, and any other tag such as "XD"
            // falls back to the single-file default.
            if (SelectTag.ToString() == "DLXTCK" || SelectTag.ToString() == "DLCKZM")
            {
                RemindMsg = "请选择进（出）口姓名文件，包含用户多个文件，文件类型为Excel(.xls)";
            }
            else
            {

                RemindMsg = "请选择下单格式Excel(.xls)文件";

            }

            // RemindMsg is set first, so the new prompt reaches the view before the table load
            // starts.
            RunOnUiThread();
        }

        private void RunOnUiThread()
        {
            // The Task that StartNew returns is neither stored nor awaited. This method returns at
            // once, and any exception thrown inside LoadCodeTables is not observed here.
            Task.Factory.StartNew(new Action(LoadCodeTables));
        }
    }
}
