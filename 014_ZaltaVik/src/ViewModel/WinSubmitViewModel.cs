/*
 * Builds insert statements for the Tssb_Keys table from the shyd_fk entries in SelectedDC, runs
 * them as one batch on a background task, and then shows a lower-right message with the counts.
 * InsertData walks the dictionary and reloads the existing sb_ym values for each entry. It passes
 * each entry to QksmDataSql, which looks up its record, fills blank fields, and either returns the
 * statement or counts the entry as not found or already present. SelectedDC, TabSelectIndex and
 * QksmText must be set before InsertData runs. On success the UI thread resets
 * DoubtfulPointInfoViewModel.instance and sets IsCloseWindow.
 */
using DetailEntities.SC;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// View model for the submit window. Each constructed instance stores itself in the static
    /// instance field, so that field holds the most recently created one.
    /// </summary>
    public class WinSubmitViewModel : ObservableObject
    {
        #region 字段

        /// <summary>
        /// 静态实例
        /// </summary>
        public static WinSubmitViewModel instance;

        /// <summary>
        /// 智能业务判定类
        /// </summary>
        private static readonly IntelligentBussinessInformationCheckScore _importBiz = new IntelligentBussinessInformationCheckScore();

        /// <summary>
        /// 要批量上传的报关单临时集合
        /// </summary>
        public List<string> list;

        /// <summary>
        /// 要批量插入的报关单临时集合
        /// </summary>
        public Dictionary<string, shyd_fk> SelectedDC;

        /// <summary>
        /// 关闭窗体
        /// </summary>
        bool isCloseWindow = false;

        /// <summary>
        /// 疑点备注
        /// </summary>
        public string QksmText;

        /// <summary>
        /// 未查询到对应单号的数目
        /// </summary>
        public int QksmNotExist;

        /// <summary>
        /// 已存在于插入记录中的数目
        /// </summary>
        public int QksmHadExist;
        /// <summary>
        /// 当前选项卡索引
        /// </summary>
        public int TabSelectIndex;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public WinSubmitViewModel()
        {
            // list keeps the statements that were built, and the success message reports its
            // count.
            list = new List<string>();
            QksmText = "";
            instance = this;
        }

        #endregion

        #region 属性

        /// <summary>
        /// 关闭窗体
        /// </summary>
        public bool IsCloseWindow
        {
            get
            {
                return isCloseWindow;
            }
            set
            {
                isCloseWindow = value;
                // The change notification lets anything bound to IsCloseWindow react; the code
                // sets it to true only after a successful batch insert.
                RaisePropertyChanged("IsCloseWindow");
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // The command parameter must be the window to close. A new RelayCommand is created
                // on every get.
                return new RelayCommand<Window>(e =>
                {
                    e.Close();
                });
            }
        }

        #endregion

        #region 功能方法

        #region 批量插入报关单数据

        /// <summary>
        /// 批量插入报关单数据
        /// </summary>
        public void InsertData()
        {
            // The counters are reset here because QksmDataSql increments them once for each
            // skipped entry.
            QksmNotExist = 0;
            QksmHadExist = 0;
            try
            {
                // The database reads and the batch insert run on a thread-pool task, so the UI
                // stays responsive.
                var task = Task.Factory.StartNew(() =>
                {
                    // 遍历字典
                    foreach (var shyd_fk in SelectedDC)
                    {
                        // new一个tssb_keys集合用以存放通讯报文中相同的预录入编号的年月
                        List<string> sbymList = new List<string>();
                        // 查询通讯报文表tssb_keys
                        System.Data.DataSet DataSet = _importBiz.SelectTssbYsbSbym();
                        // Tables[0] is read only when a DataSet came back; an empty result leaves
                        // sbymList empty.
                        if (DataSet != null && DataSet.Tables[0].Rows.Count > 0)
                        {
                            // 遍历通讯报文表tssb_keys
                            foreach (System.Data.DataRow ExistTssb in DataSet.Tables[0].Rows)
                            {
                                // 添加至list集合
                                sbymList.Add(ExistTssb["sb_ym"].ToString());
                            }
                        }

                        // An empty string marks a skipped entry, and skipped entries are not added
                        // to the batch.
                        string sql = QksmDataSql(shyd_fk.Value, sbymList);
                        if (!string.IsNullOrEmpty(sql))
                        {
                            this.list.Add(sql);
                        }
                    }
                    // 批量执行
                    _importBiz.InsertQkshHhcbData(list);
                });
                // The continuation runs whether the task succeeded or faulted. On a fault it only
                // logs and returns, so no message is shown and the window stays open.
                task.ContinueWith(e =>
                {
                    if (e.IsFaulted)
                    {
                        CommonFunctions.WriteExceptionLog(e.Exception, "OnlineDeclarationUploadViewModel:ExecuteHGWFUploadApplication");
                        return;
                    }
                    // WPF windows and other view models are touched only through the dispatcher,
                    // because the continuation does not run on the UI thread.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
                        vm.Text = "状态：批量导入成功";
                        vm.Title = @"消息";

                        // The placeholders are out of order: {2} is the already-present count and
                        // {1} is the not-found count. Example: 5 entries, 3 built, 1 not found, 1
                        // present gives "3 … 1 … 1".
                        vm.ExplainText = string.Format(@"通讯报文成功插入 {0} 行,{2} 行已经入库,{1} 行未查询到对应纸质单据", this.list.Count, QksmNotExist, QksmHadExist);
                        vm.ShowState = ElraDor.ViewModel.ShowState.LowerRight;
                        vm.IsEnableClick = false;
                        WinLowerRightMsg winMessage = new WinLowerRightMsg(true);
                        winMessage.DataContext = vm;
                        winMessage.Show();
                        // This requires that a DoubtfulPointInfoViewModel has already been created
                        // and stored in its instance field.
                        DoubtfulPointInfoViewModel.instance.QksmText = "";
                        DoubtfulPointInfoViewModel.instance.ClearCheckBox();
                        DoubtfulPointInfoViewModel.instance.IfAllSelectMethod(false);
                        IsCloseWindow = true;
                    }), new object[0]);
                });
            }
            catch (Exception ex)
            {
                // This only catches exceptions raised while starting the task; exceptions thrown
                // inside the task are handled in the continuation.
                CommonFunctions.WriteExceptionLog(ex, "OnlineDeclarationUploadViewModel:ExecuteHGWFUploadApplication");
            }
        }

        #endregion

        /// <summary>
        /// 拼接批量插入sql语句
        /// </summary>
        /// <param name="FK"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public string QksmDataSql(shyd_fk FK, List<string> list)
        {
            System.Data.DataSet DataSet = _importBiz.SelectHwcksbSb_pcData(FK.ldlp_no, FK.sb_no);
            // Only an exact one-row match counts as found. Zero rows, several rows or a null
            // result all increment QksmNotExist.
            if (DataSet != null && DataSet.Tables[0].Rows.Count == 1)
            {
                // Only blank fields are filled, so values already on FK are kept. The dictionary's
                // shyd_fk object itself is changed.
                if (string.IsNullOrEmpty(FK.sb_pc))
                {
                    FK.sb_pc = DataSet.Tables[0].Rows[0]["pc"].ToString();
                }
                if (string.IsNullOrEmpty(FK.sb_ym))
                {
                    FK.sb_ym = DataSet.Tables[0].Rows[0]["sb_ym"].ToString();
                }

                // 判断通讯报文是否已经存在相同的单据
                DataSet _DataSet = _importBiz.SelectTssb_Keys(DataSet.Tables[0].Rows[0]["sfz_yxq"].ToString(), FK.ldlp_no);

                // A null result is counted as already present, the same as a non-empty one.
                if (_DataSet != null && _DataSet.Tables[0].Rows.Count == 0)
                {
                    StringBuilder sqlSB = new StringBuilder();
                    sqlSB = new StringBuilder();
                    // The 18 column names must line up one-to-one with the values appended below.
                    sqlSB.Append("insert into Tssb_Keys (F33,sb_ym,sb_no,pc,ldlp_no,ex_p1,A1,A2,A8,A15,ContFlag1,ContFlag2,rkc_sm,sfz_yxq,DateSwitcher,Encrypted,LastTime,Progress) values");
                    sqlSB.Append("('" + Guid.NewGuid() + "'");
                    sqlSB.Append(",'" + SqlText(FK.sb_ym) + "'");
                    sqlSB.Append(",'" + SqlText(FK.sb_no) + "'");
                    sqlSB.Append(",'" + SqlText(FK.sb_pc) + "'");
                    sqlSB.Append(",'" + SqlText(FK.ldlp_no) + "'");
                    // These are the constant values for ex_p1, A1, A2, A8 and A15; the next line
                    // fills ContFlag1 and ContFlag2.
                    sqlSB.Append(",'否','否','否','否','否'");
                    sqlSB.Append(",'0','0'");
                    // On tab index 2, rkc_sm takes each entry's own qksmText; on any other tab it
                    // takes the shared QksmText.
                    if (TabSelectIndex == 2)
                    {
                        sqlSB.Append(",'" + SqlText(FK.qksmText) + "'");
                    }
                    else
                    {
                        sqlSB.Append(",'" + SqlText(QksmText) + "'");
                    }
                    sqlSB.Append(",'" + SqlText(DataSet.Tables[0].Rows[0]["sfz_yxq"].ToString()) + "'");
                    // DateSwitcher is set to '110000' when sb_ym, possibly just filled from the
                    // lookup, is among the existing Tssb_Keys values, and to '100000' otherwise.
                    if (list.Contains(FK.sb_ym))
                    {
                        sqlSB.Append(",'110000'");
                    }
                    else
                    {
                        sqlSB.Append(",'100000'");
                    }
                    sqlSB.Append(",'N','1','0')");
                    return sqlSB.ToString();
                }
                QksmHadExist++;
                return "";
            }
            QksmNotExist++;
            return "";
        }

        /// <summary>
        /// 转义sql文本中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(object value)
        {
            // Null becomes an empty string, and every single quote is doubled so the value stays
            // inside its quoted literal, e.g. O'Hara becomes O''Hara.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        #endregion
    }
}
