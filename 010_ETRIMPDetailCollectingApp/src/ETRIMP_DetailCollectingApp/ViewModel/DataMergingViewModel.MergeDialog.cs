/*
 * Backs a WPF dialog that merges the rows listed in DataCollection under an issue date and a batch
 * number. The OK command checks both inputs against the newest ColumnDate in DataCollection. It
 * then builds a UNION ALL query to look for repeated associations, and either raises MessageIsOpen
 * so the user can confirm with the continue command or goes straight to RunData. RunData runs
 * HandleData on a worker task, which builds and executes update and delete SQL through
 * DataBizLogic, then fills two row counts for the result popup. The caller must fill
 * DataCollection and DataIsDeclare before any command runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ElraDor.Helper;
using Entities;
using TorvoNix;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using ElraDor;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_Common;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// View model for the merge dialog; each command receives the dialog Window so it can close it
    /// through DialogResult.
    /// </summary>
    public class DataMergingViewModel : ObservableObject
    {
        #region 数据层
        /// <summary>
        /// 公共的Xml操作类
        /// </summary>
        readonly CommonXmlManager _xmlManager;
        /// <summary>
        /// 数据操作类
        /// </summary>
        readonly DataBizLogic _DalOper;
        /// <summary>
        /// 这里存的是未经过排序的 原始的数据
        /// </summary>
        public List<ColumnTemp> DataCollection;
        #endregion

        #region 界面绑定属性
        /// <summary>
        /// Holds the issue date as typed; BtnOkExcute accepts only exactly six ASCII digits here.
        /// </summary>
        private string _DateOfIssue;
        /// <summary>
        /// 开票日期
        /// </summary>
        public string DateOfIssue
        {
            get { return _DateOfIssue; }
            set
            {
                _DateOfIssue = value;
                this.RaisePropertyChanged("DateOfIssue");
            }
        }
        /// <summary>
        /// Holds the batch as typed; losing focus left-pads a single character to two, and OK
        /// accepts only digits.
        /// </summary>
        private string _Batch;
        /// <summary>
        /// 批次
        /// </summary>
        public string Batch
        {
            get { return _Batch; }
            set
            {
                _Batch = value;
                this.RaisePropertyChanged("Batch");
            }
        }
        private string _ErrorText;
        /// <summary>
        /// 错误提示信息
        /// </summary>
        public string ErrorText
        {
            get { return _ErrorText; }
            set
            {
                _ErrorText = value;
                this.RaisePropertyChanged("ErrorText");
            }
        }
        /// <summary>
        /// Starts Collapsed; RunData makes it Visible while the background merge runs and collapses
        /// it again when the result window is shown.
        /// </summary>
        private Visibility _ProgressBarVisibility;
        /// <summary>
        /// 进度条显示
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set
            {
                _ProgressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        /// <summary>
        /// Set to true by BtnOkExcute when the duplicate check finds matches; RunData sets it back
        /// to false when the merge starts.
        /// </summary>
        private bool _MessageIsOpen;
        /// <summary>
        /// 是否显示关系重复的提示
        /// </summary>
        public bool MessageIsOpen
        {
            get { return _MessageIsOpen; }
            set
            {
                _MessageIsOpen = value;
                this.RaisePropertyChanged("MessageIsOpen");
            }
        }
        #endregion

        #region 内部属性
        /// <summary>
        /// 是否为申报数据
        /// </summary>
        public bool DataIsDeclare = false;
        /// <summary>
        /// 已执行合并或已取消的标记
        /// </summary>
        bool _ErrorPosition;
        /// <summary>
        /// 正在MS Sql Server数据库中插入第？行数据
        /// </summary>
        int _DBrows = 0;
        /// <summary>
        /// 正在Access数据库中插入第？行数据
        /// </summary>
        int _ABrows = 0;
        #endregion

        #region 构造函数
        /// <summary>
        /// 判断合并数据的表格并查看对应表头
        /// </summary>
        public DataMergingViewModel()
        {
            Batch = string.Empty;
            ErrorText = string.Empty;
            DateOfIssue = string.Empty;
            _DalOper = new DataBizLogic();
            _xmlManager = new CommonXmlManager();
            // The progress bar stays hidden until a merge actually starts.
            this.ProgressBarVisibility = Visibility.Collapsed;
            // Starts empty; the code that opens the dialog must add rows before OK is pressed,
            // because BtnOkExcute takes the Max of ColumnDate, which throws on an empty list.
            DataCollection = new List<ColumnTemp>();
        }
        #endregion

        #region 绑定命令
        /// <summary>
        /// 关闭编辑窗口  方法直接调用绑定对应的    
        /// </summary>
        public RelayCommand<Window> CancelCommand { get { return new RelayCommand<Window>(Cancel); } }
        /// <summary>
        /// Each property read builds a new RelayCommand around the same handler, so the binding
        /// holds no shared command state.
        /// </summary>
        public RelayCommand<Window> BtnOkCommand { get { return new RelayCommand<Window>(BtnOkExcute); } }
        public RelayCommand<Window> BtnContinueCommand { get { return new RelayCommand<Window>(BtnContinueExcute); } }
        /// <summary>
        /// 数据批次FoucsLost事件
        /// </summary>
        public RelayCommand BatchLostFocusCommand
        {
            get { return new RelayCommand(BatchLostFocusExcute); }
        }
        #endregion

        #region 方法

        /// <summary>
        /// Runs when the batch box loses focus: an empty batch only sets the error text, and a
        /// one-character batch such as "5" becomes "05".
        /// </summary>
        void BatchLostFocusExcute()
        {
            if (string.IsNullOrEmpty(Batch))
            {
                ErrorText = "对应数据的批次不能为空！";
            }
            else
            {
                if (Batch.Length < 2)
                {
                    Batch = Batch.PadLeft(2, '0');
                }
            }
        }
        /// <summary>
        /// 关闭编辑窗口  方法直接绑定对应的
        /// </summary>
        void Cancel(Window e)
        {
            // Marks the dialog as finished, so a later OK click returns after validation without
            // merging.
            _ErrorPosition = true;
            if (e != null)
            {
                e.DialogResult = false;
            }
        }
        /// <summary>
        /// Validation runs in a fixed order and stops at the first failure, leaving one message in
        /// ErrorText.
        /// </summary>
        void BtnOkExcute(Window e)                                                                              //点击完成按钮
        {
            // Clears the previous message so that a successful pass leaves no stale error on
            // screen.
            ErrorText = string.Empty;
            #region 验证输入的 开票日期和批次
            // Requires exactly six characters, all ASCII digits, so an empty date fails here.
            // Longer strings fail this check too. Because the string is all digits, the integer
            // comparisons below are meaningful.
            if (DateOfIssue.Length != 6 || DateOfIssue.Any(c => c < '0' || c > '9'))                     //开票日期验证
            {
                ErrorText = "开票日期必须为6位数！";
                return;
            }
            // Accepts any run of ASCII digits of length one or more, so "0" and "007" both pass.
            if (Batch.Length < 1 || Batch.Any(c => c < '0' || c > '9'))  //批次为空验证
            {
                ErrorText = "批次必须为正整数！";
                return;
            }
            #region 查询开票日期进行限制
            // ColumnDate strings are compared as strings here; for six-digit values this matches
            // numeric order.
            string maxDate = DataCollection.Max(c => c.ColumnDate);
            // The issue date may not be earlier than the newest row date: if maxDate is "123402",
            // then "123401" fails and "123402" passes.
            if (CommonFunctions.ToInt(DateOfIssue) < CommonFunctions.ToInt(maxDate))
            {
                ErrorText = "开票日期不得小于数据所属日期！";
                return;
            }
            // Compares only the first four characters, so the issue date may be later than maxDate
            // but must share its leading four digits or be smaller.
            if (CommonFunctions.ToInt(DateOfIssue.Substring(0, 4)) > CommonFunctions.ToInt(maxDate.Substring(0, 4)))
            {
                ErrorText = "开票日期（年份）不得大于数据所属年份！";
                return;
            }
            #endregion
            // Set by Cancel or by an earlier RunData, so a dialog that has already merged or been
            // cancelled stops here.
            if (_ErrorPosition)
            {
                return;
            }
            #endregion
            #region 检查关系是否重复
            // Builds one query from every row: for three rows the text is Q1 union all Q2 union
            // all Q3, with the separator left off after the last row.
            StringBuilder unionSql = new StringBuilder();
            int index = 0;
            foreach (ColumnTemp item in DataCollection)
            {
                index++;
                unionSql.Append(_DalOper.GetUnionSql(DataIsDeclare, item.ColumnDate, item.ColumnInt));
                if (index != DataCollection.Count)
                {
                    unionSql.Append(" union all ");
                }
            }
            #endregion
            // A positive count means some associations already exist, so the user must confirm
            // through the continue command before the merge runs.
            if (_DalOper.GetAssociationRepetition(unionSql.ToString()) > 0)
            {
                MessageIsOpen = true;
                return;
            }
            RunData(e);
        }
        /// <summary>
        /// Runs after the user confirms the duplicate warning; it skips validation and the
        /// duplicate check, relying on the OK pass that raised the warning.
        /// </summary>
        void BtnContinueExcute(Window e)                                                          //点击继续按钮
        {
            RunData(e);
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Starts the merge without blocking the UI thread, then shows a result popup and closes
        /// the dialog whether the merge succeeded or failed.
        /// </summary>
        private void RunData(Window e)
        {
            try
            {
                // Set before the task starts, so clicking OK again during or after the merge
                // cannot start a second run.
                _ErrorPosition = true;
                MessageIsOpen = false;
                ProgressBarVisibility = Visibility.Visible;
                Func<bool> backWork = () => { return HandleData(); };

                // The continuation runs on a pool thread, so every window and bound-property
                // change inside it is marshalled through the application Dispatcher.
                Task.Factory.StartNew(backWork).ContinueWith((t) =>
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        WinLowerRightMsg win = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel model = win.DataContext as LowerRightMsgViewModel;
                        ProgressBarVisibility = Visibility.Collapsed;
                        model.Title = GlobalConfigMsg.MergeDataErrTitle;
                        // HandleData catches its own exceptions and returns false, so t.Result
                        // here carries the outcome and does not rethrow.
                        if (t.Result == false)
                        {
                            model.Text = GlobalConfigMsg.MergeDataError;
                            model.ShowState = ShowState.AutoHid;
                            model.IsEnableClick = false;
                            model.ExplainText = "";
                        }
                        else
                        {
                            model.Text = GlobalConfigMsg.MergeDataSuccessTitle;
                            // The two counts come from the queries HandleData ran just before it
                            // returned true.
                            model.ExplainText =
                                string.Format(GlobalConfigMsg.MergeDataSuccess, _ABrows, _DBrows);
                            model.IsEnableClick = false;
                        }
                        win.Show();
                        // Closes the dialog with a true result after the popup is shown, on both
                        // the success and the failure path.
                        e.DialogResult = true;
                    }));
                });


            }
            catch (Exception ex)
            {
                // Only exceptions thrown while starting the task reach this block; failures inside
                // HandleData are logged there instead.
                _ErrorPosition = false;
                ProgressBarVisibility = Visibility.Collapsed;
                CommonFunctions.WriteExceptionLog(ex, GlobalConfigMsg.CollectDataErrLog);
            }
        }
        /// <summary>
        /// 执行合并数据
        /// </summary>
        private bool HandleData()
        {
            // Builds every statement first and runs them together through a single ExcuteSql call;
            // any exception is logged and turns into false.
            try
            {
                //声明将要设置的数据属性的合并
                List<string> setDataProper = new List<string>() { "cast(t_lb as varchar) as t_lb", "t_lrlx", "t_btssr", "t_xzqhdm1", "t_xzqhdm2" };
                // Declared data gets one extra field, t_dylx, so the list holds six names in that
                // case and seven otherwise.
                if (DataIsDeclare)
                {
                    setDataProper.Add("t_dylx");
                }
                else
                {
                    setDataProper.Add("t_ruleid");
                    setDataProper.Add("t_gzlbdm");
                }
                List<string> sqlList = new List<string>();
                StringBuilder strTemp = new StringBuilder();
                StringBuilder strTemp3 = new StringBuilder();
                // strTemp gathers quoted keys made from ColumnDate followed by ColumnInt, and
                // strTemp3 gathers quoted dates only, each preceded by a comma.
                DataCollection.ForEach(c =>
                {
                    strTemp.Append("," + QuoteLiteral(c.ColumnDate + c.ColumnInt));
                    strTemp3.Append("," + QuoteLiteral(c.ColumnDate));
                });
                //去掉第一个字符“，”
                if (strTemp.Length > 0)
                {
                    // Both builders receive one entry per row, so checking the first one's length
                    // is enough to trim the leading comma from both.
                    strTemp.Remove(0, 1);
                    strTemp3.Remove(0, 1);
                }
                foreach (string setDataPro in setDataProper)
                {
                    // The t_dylx field is built by a dedicated DataBizLogic method; every other
                    // field goes through the generic GetUpdateDataMerging.
                    if (setDataPro == "t_dylx")
                    {
                        sqlList.Add(_DalOper.GetUpdateDataMergingTssbDsb(DateOfIssue, Batch, strTemp.ToString()));
                        continue;
                    }
                    sqlList.Add(_DalOper.GetUpdateDataMerging(setDataPro, DateOfIssue, Batch, strTemp.ToString()));
                }
                // The delete statement is added after all the updates, so it runs last within the
                // batch.
                sqlList.Add(_DalOper.GetDELETEDataMerging(strTemp.ToString()));

                #region 存在第二选项卡
                // Covers ckba records only when the merge option file turns the second tab on; if
                // that file cannot be read, ReadOptionXml returns false and this step is skipped.
                if (ReadOptionXml())
                {
                    List<DetailEntities.WM.ckba_info> ckba_Info = _DalOper.GetCkbaInfoInCkmx(DataIsDeclare, strTemp3.ToString(), strTemp.ToString()) as List<DetailEntities.WM.ckba_info>;

                    StringBuilder strckbaId = new StringBuilder();
                    ckba_Info.ForEach(c =>
                    {
                        strckbaId.Append("," + QuoteLiteral(c.ckba_ID));
                    });
                    //去掉第一个字符“，”
                    if (strckbaId.Length > 0)
                    {
                        strckbaId.Remove(0, 1);
                        sqlList.Add(_DalOper.GetUpdateDataMergingCkba(DateOfIssue, strckbaId.ToString()));
                    }
                }
                #endregion

                if (sqlList.Count() > 0)
                {
                    //重新设置已经被合并的数据（Access标记数据）   成功标记
                    if (_DalOper.ExcuteSql(sqlList) > 0)
                    {
                        string tbName = string.Empty;
                        // Declared data uses one table name and other data uses another; the same
                        // name feeds both count queries and the reordering call.
                        if (DataIsDeclare)
                        {
                            tbName = "xxx_wlzyhy_sbsjjj";
                        }
                        else
                        {
                            tbName = "xxx_wlzyhy_jdsjsb";
                        }

                         // Doubled single quotes keep user text from ending the SQL string
                         // literals it is formatted into.
                         _ABrows =
                           _DalOper.QueryTableCount(string.Format(@"select count(*)
                                    from f_free_ex_pi_create where (b1 = ""t"") and (m1 = '{0}') 
                          and (key2='{1}') ", tbName, DateOfIssue.Replace("'", "''"), Batch.Replace("'", "''")));
                         _DBrows =
                          _DalOper.QueryTableCount(string.Format(@"select count(*) from [{0}] where 
                              t_kprq = '{1}' and batch ='{2}'",
                          tbName, DateOfIssue.Replace("'", "''"), Batch.Replace("'", "''")));

                        // Reads a separate option through OptionXmlCommon; when it is on,
                        // association numbers are reordered for this date and batch.
                        if (new OptionXmlCommon().GetAssociationNoOrderByWays())                                   //关系自动编排
                        {
                            _DalOper.AssociationNoOrderBy(DateOfIssue, Batch, tbName);
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GlobalConfigMsg.CollectDataErrLog);
                return false;
            }
        }
        /// <summary>
        /// 生成带单引号的SQL字符串常量
        /// </summary>
        private static string QuoteLiteral(object value)
        {
            // Wraps a value as a SQL string literal and doubles any single quote inside it, so
            // O'Brien becomes 'O''Brien'.
            return "'" + Convert.ToString(value).Replace("'", "''") + "'";
        }
        /// <summary>
        /// 读取合并选项配置，判断第二选项卡是否为开启状态
        /// </summary>
        public bool ReadOptionXml()
        {
            bool isOpen = false;
            XmlReader reader = null;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlReaderSettings xmlsetting = new XmlReaderSettings();
                xmlsetting.IgnoreComments = true;//忽略文档里面的注释
                reader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + AllProgramModule.MergedXmlPath, xmlsetting);
                xmlDoc.Load(reader);
                #region 第二选项卡
                if (xmlDoc.DocumentElement != null)
                {
                    // Only the direct children of the root element are checked; if several match
                    // MergerOptionsNode, the last one decides the result.
                    foreach (XmlElement item in xmlDoc.DocumentElement.ChildNodes)
                    {
                        if (item.Name == AllProgramModule.MergerOptionsNode)                                //查看是否为开启状态节点(文件里的节点属性是否为true)
                        {
                            // Reads the attribute named by ReadXmlNodeItemValue on the SynergyText
                            // child; a missing node or a value other than true or false throws and
                            // leads to false.
                            isOpen = Convert.ToBoolean((item).SelectSingleNode(AllProgramModule.SynergyText).Attributes[AllProgramModule.ReadXmlNodeItemValue].Value.ToLower());
                        }
                    }
                }
                #endregion
                return isOpen;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GlobalConfigMsg.ReadXmlLogPath);
                return false;
            }
            finally
            {
                // Closes the reader whether loading succeeded or failed, so the file handle is
                // released.
                if (reader != null) reader.Close();
            }
        }
        #endregion
    }
}
