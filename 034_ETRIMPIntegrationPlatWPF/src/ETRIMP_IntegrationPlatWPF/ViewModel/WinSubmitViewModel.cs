/*
 * Builds and runs database inserts for the shyd_fk items selected in a submit dialog. InsertData
 * starts a background task that loads reference sb_ym values and calls QksmDataSql for each entry
 * in SelectedDC. QksmDataSql looks each item up, fills in missing fields, counts items that are
 * not found or already stored, and returns an INSERT statement. All statements are then passed to
 * checkScore in one call. A UI-thread continuation either logs the failure or shows a summary,
 * resets AuditingFeedbackViewModel.instance and sets IsCloseWindow.
 */
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ETRIMP_Common;
using DetailEntities.SC;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class WinSubmitViewModel : ObservableObject
    {
        /// <summary>
        /// Holds the most recently constructed instance, because the constructor overwrites it each
        /// time.
        /// </summary>
        public static WinSubmitViewModel instance;

        private bool _isCloseWindow;
        
        /// <summary>
        /// Shared by all instances and used from the background task for every query and for the
        /// final insert.
        /// </summary>
        private static readonly IntelligentBussinessInformationCheckScore checkScore = new IntelligentBussinessInformationCheckScore();

        /// <summary>
        /// Collects the generated INSERT statements, and its Count is reported as the number
        /// inserted.
        /// </summary>
        public List<string> list;

        /// <summary>
        /// Must be assigned before InsertData runs, because the loop over it throws if it is null.
        /// QksmDataSql changes its values in place.
        /// </summary>
        public Dictionary<String, shyd_fk> SelectedDC;

        public bool IsCloseWindow
        {
            get
            {
                return this._isCloseWindow;
            }
            set
            {
                this._isCloseWindow = value;

                this.RaisePropertyChanged("IsCloseWindow");
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                // Expects the Window as the command parameter, and creates a new command object on
                // every read.
                return new RelayCommand<Window>(b => { b.Close(); });
            }
        }

        /// <summary>
        /// 构造参数
        /// </summary>
        public WinSubmitViewModel()
        {
            list = new List<string>();
            QksmText = "";
            instance = this;
        }

        public string QksmText;

        /// <summary>
        /// Both counters are reset in InsertData, incremented by QksmDataSql on the background
        /// thread, and read afterwards for the summary text.
        /// </summary>
        public int QksmNotExist = 0;//企考证件
        public int QksmHadExist = 0;//企考证件

        /// <summary>
        /// When this is 2, each row gets its item's own qksmText; otherwise every row gets the
        /// shared QksmText.
        /// </summary>
        public int TabSelectIndex;//解剖窗口TabControl的Index

        /// <summary>the dialog's start (AuditingFeedbackViewModel.InsertQksmData calls it before ShowDialog): writes the selected explanations</summary>
        public void LoadData()
        {
            InsertData();
        }

        public void InsertData()
        {
            Task t = null;

            try
            {
                QksmNotExist = 0;
                QksmHadExist = 0;

                // Queries and the insert run off the UI thread, and only the continuation touches
                // UI objects.
                t = Task.Factory.StartNew(() =>
                {
                    List<string> psblist = new List<string>();//存储判断是否有重复证件的字符串,如医疗器械,如果有2个证件的相同检验报告编号（guid不一样），则仍然会插入数据，
                                                               //然后，在查询时候却会变成多条数据而不是显示一条，屏蔽掉该问题
                    DataSet standardDataSet = checkScore.SelectTssbYsbSbym();

                    if (standardDataSet != null)
                    {
                        // These sb_ym values later decide whether a row's last value is 2 or 1.
                        foreach (System.Data.DataRow stRow in standardDataSet.Tables[0].Rows)
                        {
                            psblist.Add(stRow["sb_ym"].ToString());
                        }
                    }

                    foreach (var dicshfk in SelectedDC)
                    {
                        string str = QksmDataSql(dicshfk.Value, psblist);//详细数据
                        // An empty result means the item was not found or is already stored, so it
                        // is skipped.
                        if (string.IsNullOrEmpty(str)) continue;

                        list.Add(str);

                    }

                    checkScore.InsertQkshHhcbData(list);
                });

                // Runs whether the task succeeded or failed and is marshalled to the UI thread. On
                // failure the error is logged and the window stays open.
                t.ContinueWith(pp => App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (pp.IsFaulted)
                    {
                        CommonFunctions.WriteExceptionLog(pp.Exception.GetBaseException(), "InsertData");
                        return;
                    }

                    ElraDor.WPFWindow.WinLowerRightMsg win = new WinLowerRightMsg(true);

                    LowerRightMsgViewModel msgViewModel = new LowerRightMsgViewModel()
                    {
                        ShowState = ShowState.Normal,
                        IsEnableClick = false,
                        Title = "注意：已成功",
                        Text = "已向数据库写入数据!",
                        ExplainText = string.Format("已插入{0}条数据,{1}条企考证件未找到,{2}条企考证件已存在!", list.Count, QksmNotExist, QksmHadExist),
                    };
                    win.DataContext = msgViewModel;
                    win.Show();

                    // Clears the caller's selection state so the next submit starts empty.
                    AuditingFeedbackViewModel.instance.QksmText = "";
                    AuditingFeedbackViewModel.instance.ClearCheckBox();
                    AuditingFeedbackViewModel.instance.IfAllSelectMethod(false);
                    this.IsCloseWindow = true;
                })));
            }
            catch (Exception e)
            {
                // Only catches errors raised while starting the task, because errors inside it
                // reach the continuation instead.
                CommonFunctions.WriteExceptionLog(e, "InsertData");
            }
        }

        /// <summary>
        /// 查询插入语句
        /// </summary>
        public string QksmDataSql(shyd_fk FK, List<string> list)
        {
            DataSet hwcksbData = checkScore.SelectHwcksbSb_pcData(FK.ldlp_no, FK.sb_no);

            // Exactly one matching row is required, and none or several count as not found.
            if (hwcksbData !=null && hwcksbData.Tables[0].Rows.Count == 1)
            {
                // Only blank fields are filled, and the change stays on the shyd_fk object held in
                // SelectedDC.
                if (string.IsNullOrEmpty(FK.sb_pc))
                {
                    FK.sb_pc = hwcksbData.Tables[0].Rows[0]["Sb_PC"].ToString();//企考检验报告编号
                }

                if (string.IsNullOrEmpty(FK.sb_ym))
                {
                    FK.sb_ym = hwcksbData.Tables[0].Rows[0]["sb_ym"].ToString();//通用名字
                }
            }
            else
            {
                QksmNotExist++;
                return "";
            }

            //保存时会重复保存QksmHh
            ////标准表已经包含,防止重复保存
            DataSet standardDataSet = checkScore.SelectTssb_Keys(hwcksbData.Tables[0].Rows[0]["ld_Key"].ToString(), FK.ldlp_no);

            // A null result also goes to the else branch and is counted as already existing.
            if (standardDataSet != null && standardDataSet.Tables[0].Rows.Count == 0)
            {
                StringBuilder insertSql = new StringBuilder();
                insertSql = new StringBuilder();

                insertSql.Append("INSERT INTO [ES_sbres_qksh]");
                insertSql.Append("([Guid],[SB_Ym],[SB_No],[sb_pc],[ld_Lp_No],[QksmHh],[WcDz],[ld_Key])");
                insertSql.Append(" VALUES");
                insertSql.Append("( '" + Guid.NewGuid() + "'");
                insertSql.Append(",'" + SqlText(FK.sb_ym) + "'");
                insertSql.Append(",'" + SqlText(FK.sb_no) + "'");
                insertSql.Append(",'" + SqlText(FK.sb_pc) + "'");
                insertSql.Append(",'" + SqlText(FK.ldlp_no) + "'");
                insertSql.Append(",''");
                insertSql.Append(",''");
                if (TabSelectIndex == 2)
                {
                    insertSql.Append(",'" + SqlText(FK.qksmText) + "'");
                }
                else
                {
                    insertSql.Append(",'" + SqlText(QksmText) + "'");
                }
                insertSql.Append(",'" + SqlText(hwcksbData.Tables[0].Rows[0]["ld_Key"].ToString()) + "'");

                // For example, if FK.sb_ym is "A" and "A" was among the values loaded in
                // InsertData, 2 is appended; otherwise 1.
                if (list.Contains(FK.sb_ym))
                {
                    insertSql.Append(",2");
                }
                else
                {
                    insertSql.Append(",1");
                }
                insertSql.Append(")");

                return insertSql.ToString();
            }
            else
            {
                QksmHadExist++;
                return "";
            }

        }

        private static string SqlText(string value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal, so a'b
            // becomes a''b. Null stays null, and concatenation then yields an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
