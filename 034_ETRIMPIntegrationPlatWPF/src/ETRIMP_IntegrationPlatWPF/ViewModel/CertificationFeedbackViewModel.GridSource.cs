/*
 * Fills a feedback window's header fields and a one-row summary grid from a Declare record, and
 * shows lower-right warning popups that start refresh queries on other view models. Both Declare
 * overloads of UpdateSource store the record in the static _declare field, which every instance
 * shares, and then call InitDataGrid, which reads it. InitDataGrid also stores the business-logic
 * singleton in a static field that UpdateSourceOne reuses for cd6. ThreadUpdateSource sets the
 * success flag on the AuditingFeedbackViewModel singleton, which a later UpdateSource(Declare)
 * reads before it copies the verification count.
 */
using System;
using System.Collections.ObjectModel;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Command;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.Overdue.ViewModel;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 登记表-核销检查-反馈信息
    /// </summary>
    public partial class CertificationFeedbackViewModel : ObservableObject
    {
        #region 绑定属性
        /// <summary>
        /// 表号信息
        /// </summary>
        private string _designationText;
        /// <summary>
        /// 备案号信息
        /// </summary>
        private string _certNumberText;
        /// <summary>
        /// 核销时间信息
        /// </summary>
        private string _saveTimeText;
        /// <summary>
        /// 更新时间信息
        /// </summary>
        private string _updateTimeText;
        /// <summary>
        /// 企业代码信息
        /// </summary>
        private string _qyhgCodeText;
        /// <summary>
        /// 企业名称信息
        /// </summary>
        private string _sbymText;
        /// <summary>
        /// 表体信息
        /// </summary>
        private ObservableCollection<CertificationFeedBackEnties> _fkDataTableText;
        /// <summary>
        /// 创建登记表信息
        /// </summary>
        private static Declare _declare;
        /// <summary>
        /// 验证总数
        /// </summary>
        private string _verificationCount;
        #endregion

        #region 静态变量

        /// <summary>
        /// 定义为静态变量
        /// </summary>
        private static IntelligentBussinessInformationCheckScore _intelligentBussinessInformationCheckScoreBLL = null;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="designationText">表号</param>
        /// <param name="certNumberText">备案号</param>
        /// <param name="saveTimeText">核销时间</param>
        /// <param name="updateTimeText">更新时间</param>
        public CertificationFeedbackViewModel(string designationText, string certNumberText, string saveTimeText,
            string updateTimeText)
        {

        }

        #region 绑定属性




        /// <summary>
        /// 验证总数
        /// </summary>
        public string VerificationCount
        {
            // The setter always raises change notification, even when the value is unchanged; the
            // event carries the name as a literal string, so renaming the property means updating
            // that string too.
            get { return _verificationCount; }
            set
            {
                _verificationCount = value;
                RaisePropertyChangedEvent("VerificationCount");
            }
        }
        #endregion

        #region 绑定行为
        /// <summary>
        /// 表体操作
        /// </summary>
        public void InitDataGrid()
        {
            // Builds a fresh collection and assigns it to FkDataTableText as a whole, rather than
            // changing the old one. If _declare is null, the NullReferenceException is caught and
            // FkDataTableText keeps its previous value.
            try
            {
                // The singleton is fetched and cast on every call, and kept in a static field so
                // UpdateSourceOne's cd6 branch can call TsCount without fetching it again.
                _intelligentBussinessInformationCheckScoreBLL = (IntelligentBussinessInformationCheckScore)IntelligentBussinessInformationCheckScore.Instance();
                ObservableCollection<CertificationFeedBackEnties> dtable = new ObservableCollection<CertificationFeedBackEnties>();
                // DbfName is compared with ordinal, case-sensitive equality. A value matching none
                // of the branches still assigns an empty collection, so the grid shows no rows.
                if (_declare.DbfName == "cd8")
                {
                    #region 有通用参数的，写这里
                    // TabMean is right-padded to 12 characters with the full-width ideographic
                    // space so names line up in the grid; longer names are left as they are. Num
                    // is left-padded to 6 with ASCII spaces, so Num 5 gives "     5/14".
                    dtable.Add(new CertificationFeedBackEnties()
                    {
                        TabMeanText = _declare.TabMean.PadRight(12, '　'),
                        CountText = _declare.Num.ToString().PadLeft(6, ' ') + string.Format("/14"),
                        OtherText = ""
                    });
                    #endregion
                }
                else if (_declare.DbfName == "cd6")
                {
                    // cd6 is the only branch whose denominator is read at run time, from TsCount
                    // over the named workbook; every other branch appends a fixed number.
                    var cd6XzCount = _intelligentBussinessInformationCheckScoreBLL.TsCount("cd6_xz.xlsx");
                    dtable.Add(new CertificationFeedBackEnties()
                    {
                        TabMeanText = _declare.TabMean.PadRight(12, '　'),
                        CountText = _declare.Num.ToString().PadLeft(6, ' ') + string.Format("/{0}",cd6XzCount),
                        OtherText = ""
                    });
                }
                else if (_declare.DbfName == "cd3")
                {
                    // Same row layout as cd8, with a different fixed denominator.
                    dtable.Add(new CertificationFeedBackEnties()
                    {
                        TabMeanText = _declare.TabMean.PadRight(12, '　'),
                        CountText = _declare.Num.ToString().PadLeft(6, ' ') + string.Format("/29"),
                        OtherText = ""
                    });
                }
                else if (_declare.DbfName == "cd4")
                {
                    // Same row layout, fixed denominator.
                    dtable.Add(new CertificationFeedBackEnties()
                    {
                        TabMeanText = _declare.TabMean.PadRight(12, '　'),
                        CountText = _declare.Num.ToString().PadLeft(6, ' ') + string.Format("/77"),
                        OtherText = ""
                    });
                }
                else if (_declare.DbfName == "cd1")
                {
                    // Same row layout, fixed denominator.
                    dtable.Add(new CertificationFeedBackEnties()
                    {
                        TabMeanText = _declare.TabMean.PadRight(12, '　'),
                        CountText = _declare.Num.ToString().PadLeft(6, ' ') + string.Format("/10"),
                        OtherText = ""
                    });
                }
                else if (_declare.DbfName == "cd0")
                {
                    // Same row layout, fixed denominator.
                    dtable.Add(new CertificationFeedBackEnties()
                    {
                        TabMeanText = _declare.TabMean.PadRight(12, '　'),
                        CountText = _declare.Num.ToString().PadLeft(6, ' ') + string.Format("/20"),
                        OtherText = ""
                    });
                }
                else if (_declare.DbfName == "cd7")
                {
                    // cd7 is the only branch that fills OtherText, with a fixed message.
                    dtable.Add(new CertificationFeedBackEnties()
                    {
                        TabMeanText = _declare.TabMean.PadRight(12, '　'),
                        CountText = _declare.Num.ToString().PadLeft(6, ' ') + string.Format("/32"),
                        OtherText = "验证信息中无数据"
                    });
                }
                // The collection is assigned only after its row is built, so an exception thrown
                // earlier in the method leaves the grid unchanged.
                FkDataTableText = dtable;
            }
            catch (Exception exception)
            {

            }
            
        }
        /// <summary>
        /// 绑定数据并显示窗口
        /// </summary>
        /// <param name="designationText">表号信息</param>
        /// <param name="certNumberText">备案号</param>
        /// <param name="saveTimeText">核销时间</param>
        /// <param name="updateTimeText">更新时间</param>
        /// <param name="qyhgCodeText">企业代码</param>
        /// <param name="sbymText">企业名称</param>
        public void UpdateSource(string designationText, string certNumberText, string saveTimeText, string updateTimeText,
            string qyhgCodeText,string sbymText)
        {
            // This overload only copies the six strings into the bound properties; it does not
            // touch _declare or the grid, and it starts no queries.
            this.DesignationText = designationText;
            this.CertNumberText = certNumberText;
            this.SaveTimeText = saveTimeText;
            this.UpdateTimeText = updateTimeText;
            this.QyhgCodeText = qyhgCodeText;
            this.SbymText = sbymText;
        }

        /// <summary>
        /// 绑定数据并显示窗口
        /// </summary>
        /// <param name="declare">登记表信息</param>
        public void UpdateSource(Declare declare)
        {
            try
            {
                // Must be assigned before InitDataGrid, which reads only this static field.
                // Because the field is static, the assignment also changes what any other
                // instance's InitDataGrid would see.
                _declare = declare;
                this.DesignationText = declare.TabMean;
                this.CertNumberText = declare.Code;
                this.SaveTimeText = declare.CreateTime.ToString();
                this.UpdateTimeText = declare.UpdateTime.ToString();
                // Declare supplies no enterprise code or name, so both fields are blanked rather
                // than left from an earlier call.
                this.QyhgCodeText = "";
                this.SbymText = "";
                //表体操作
                InitDataGrid();
                // VerificationText is always cleared, but VerificationCount changes only when the
                // audit flag is set; otherwise it keeps its earlier value.
                this.VerificationText = "";
                if (AuditingFeedbackViewModel.instance.IsSuccess)
                {
                    // Formats the singleton's count with the suffix, so a count of 12 becomes
                    // "12条".
                    this.VerificationCount = string.Format("{0}条", AuditingFeedbackViewModel.instance.VerificationCount);
                }
            }
            catch (Exception exception)
            {

            }
            
        }

        /// <summary>
        /// 绑定数据并显示窗口
        /// </summary>
        /// <param name="declare">登记表信息</param>
        public void UpdateSourceOne(Declare declare)
        {
            try
            {
                // Same header and grid setup as UpdateSource(Declare), but without the
                // verification fields; it then chooses follow-up work by DbfName.
                _declare = declare;
                this.DesignationText = declare.TabMean;
                this.CertNumberText = declare.Code;
                this.SaveTimeText = declare.CreateTime.ToString();
                this.UpdateTimeText = declare.UpdateTime.ToString();
                this.QyhgCodeText = "";
                this.SbymText = "";
                //表体操作
                InitDataGrid();
                if (declare.DbfName == "cd7")
                {
                    // cd7 and every DbfName other than cd6 start both refresh queries; cd6 starts
                    // neither and only rebuilds its row.
                    OverdueViewModel.instance.ThreadQuery();
                    DBTSViewModel.instance.QueryData();
                }
                else if (declare.DbfName == "cd6")
                {
                    // Relies on the static business-logic field that InitDataGrid set two lines
                    // earlier, and calls TsCount again rather than reusing the earlier count.
                    var cd6XzCount = _intelligentBussinessInformationCheckScoreBLL.TsCount("cd6_xz.xlsx");
                    // InitDataGrid has already added a cd6 row, so the collection is cleared first
                    // and after this call the grid holds a single cd6 row.
                    FkDataTableText.Clear();
                    FkDataTableText.Add(new CertificationFeedBackEnties()
                    {
                        TabMeanText = _declare.TabMean.PadRight(12, '　'),
                        CountText = _declare.Num.ToString().PadLeft(6, ' ') + string.Format("/{0}", cd6XzCount),
                        OtherText = ""
                    });
                }
                else
                {
                    OverdueViewModel.instance.ThreadQuery();
                    DBTSViewModel.instance.QueryData();
                }

            }
            catch (Exception exception)
            {

            }

        }

        /// <summary>
        /// 弹窗提示操作
        /// </summary>
        /// <param name="mullity">提示信息</param>
        /// <param name="serverNumber">验证总数</param>
        /// <param name="title">弹窗标题</param>
        public void ThreadUpdateSource(string mullity, int serverNumber,string title)
        {
            try
            {
                // The popup's text, title and explanation are fixed strings, so every call shows
                // the same warning whatever its arguments.
                ElraDor.WPFWindow.WinLowerRightMsg _winLowerRightMsg = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                ElraDor.ViewModel.LowerRightMsgViewModel _viewModel = new ElraDor.ViewModel.LowerRightMsgViewModel();
                _viewModel.Text = "已缺少UFC报文，无需验证";
                _viewModel.Title = "程序提示";
                _viewModel.ExplainText = "海关审核后会缺少UFC报文，无需验证。";
                _viewModel.ShowState = ElraDor.ViewModel.ShowState.Warning;
                _viewModel.IsEnableClick = false;
                _winLowerRightMsg.DataContext = _viewModel;
                _winLowerRightMsg.Show();
                // Writes the field directly on the AuditingFeedbackViewModel singleton; this is
                // the flag UpdateSource(Declare) checks before copying VerificationCount.
                AuditingFeedbackViewModel.instance._isSuccess = true;
                // serverNumber 3, 4, 5, 7 or 8 starts the overdue query and 6 starts the DBTS
                // query. Any other number, such as 2, only shows the popup.
                if (serverNumber == 3 || serverNumber == 4 || serverNumber == 5 || serverNumber == 7 || serverNumber == 8)
                {
                    OverdueViewModel.instance.ThreadQuery();
                }
                else if (serverNumber == 6)
                {
                    DBTSViewModel.instance.QueryData();
                }
            }
            catch (Exception exception)
            {

            }
            
        }
        /// <summary>
        /// 弹窗提示操作
        /// </summary>
        /// <param name="mullity">提示信息</param>
        /// <param name="submitter">操作人</param>
        /// <param name="famous">操作人</param>
        /// <param name="title">弹窗标题</param>
        public void ThreadUpdateSourceFamous(string mullity, string submitter,string famous,string title)
        {
            // Unlike ThreadUpdateSource, this method has no try/catch, so an exception from the
            // window or a query reaches the caller.
            ElraDor.WPFWindow.WinLowerRightMsg _winLowerRightMsg = new ElraDor.WPFWindow.WinLowerRightMsg();
            ElraDor.ViewModel.LowerRightMsgViewModel _viewModel = new ElraDor.ViewModel.LowerRightMsgViewModel();
            _viewModel.Text = submitter;
            _viewModel.Title = title;
            // The cb_ codes, "other" and "file" start the DBTS query; the bt_ codes start the
            // overdue query. The query starts before the popup is shown.
            if (mullity == "cb_ys" || mullity == "cb_ck" || mullity == "cb_dcd" || mullity == "cb_xz" || mullity == "other" || mullity=="file")
            {
                DBTSViewModel.instance.QueryData();
            }
            else if (mullity == "bt_ys" || mullity == "bt_ck" || mullity == "bt_dcd" || mullity == "bt_xz")
            {
                OverdueViewModel.instance.ThreadQuery();
            }
            else
            {
                // An unknown mullity starts no query and overwrites the submitter text and the
                // caller's title with an error message.
                _viewModel.Text = "程序错误";
                _viewModel.Title = "请检查程序逻辑";
            }
            // Set after the branch, so famous becomes the explanation in every case, including the
            // error case.
            _viewModel.ExplainText = famous;
            _viewModel.ShowState = ElraDor.ViewModel.ShowState.Warning;
            _viewModel.IsEnableClick = false;
            _winLowerRightMsg.DataContext = _viewModel;
            _winLowerRightMsg.Show();
        }
        #endregion
    }
}
