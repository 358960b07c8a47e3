/*
 * Builds the report state of the certification feedback view model. LoadReportData queries
 * declarations using ConditionText and ContentText, pushes the unit code and sbym value to bound
 * properties, and rebuilds the feedback row collection through the UI dispatcher. valueValidation
 * checks that a directory string is non-blank before publish, which goes through tanHuang to
 * refresh the same two values. GetCopyString turns the same condition and content pair into a name
 * string, so both inputs must be set before the query or the naming runs.
 */
using System;
using System.Collections.Generic;
using ETRIMP_IntegrationPlatWPF.Model;
using System.Collections.ObjectModel;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using System.Windows.Threading;
using Microsoft.Reporting.WinForms;
using System.Runtime;
using System.Windows;
using ElraDor;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class CertificationFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// All CopCertificate queries run on the calling thread first, and only the UI updates go
        /// through the dispatcher. The feedback collection is replaced with a new instance, so
        /// earlier rows are dropped rather than added to.
        /// </summary>
        public void LoadReportData()
        {
            List<ETRIMP_BusinessLogic.Declare> QueryDeclareVos = CopCertificate.GetDeclares(ConditionText, ContentText);
            string qyhgCode = CopCertificate.GetCodeUnit();
            string sbym = CopCertificate.GetSbym();
            // Invoke waits until the dispatcher has run the delegate, so both properties are set
            // before any row is built.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                QyhgCodeText = qyhgCode;
                SbymText = sbym;
            }));
            FkDataTableText = new ObservableCollection<CertificationFeedBackEnties>();
            for (int i = 0; i < QueryDeclareVos.Count; i++)
            {
                ETRIMP_BusinessLogic.Declare declare = QueryDeclareVos[i];
                // Each row is created and added in its own synchronous dispatcher call, so the
                // collection only changes on the UI thread. declare is a new local on each pass,
                // so each closure captures its own item.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CertificationFeedBackEnties fb = new CertificationFeedBackEnties();
                    fb.TabMeanText = declare.TabMean;
                    // Num is right-aligned in six characters, and then the integer value of
                    // DeclareType.海关申报单 is appended; for example, Num 42 gives four spaces, then
                    // 42, then that value. Numbers longer than six digits are kept in full.
                    fb.CountText = Convert.ToString(declare.Num).PadLeft(6, ' ') + Convert.ToString((int)DeclareType.海关申报单);
                    fb.OtherText = "";
                    FkDataTableText.Add(fb);
                }));
            }
        }
        #region 页面属性
        /// <summary>
        /// 选择单证检索条件
        /// </summary>
        public String ConditionText
        {
            get;
            set;
        }
        /// <summary>
        /// 输入的比较内容
        /// </summary>
        public String ContentText
        {
            get;
            set;
        }
        /// <summary>
        /// 报关单摘要表的数据
        /// </summary>
        public ObservableCollection<CertificationFeedBackEnties> fkDataTableText;

        /// <summary>
        /// 报关单摘要表的数据
        /// </summary>
        public ObservableCollection<CertificationFeedBackEnties> fkDataTableDateText;
        public ObservableCollection<CertificationFeedBackEnties> FkDataTableDateText
        {
            get
            {
                return fkDataTableDateText;
            }
            set { fkDataTableDateText = value; OnPropertyChanged("FkDataTableDateText"); }
        }
        /// <summary>
        /// 记载最后选择的路径
        /// </summary>
        public string pathText;
        public string PathText
        {
            get
            {
                // Filled lazily from Business.ConvertStringCs on the first read. If that returns
                // null, the field stays null and the call is repeated on the next read.
                if (pathText == null)
                {
                    pathText = Business.ConvertStringCs();
                }
                return pathText;
            }
            set
            {
                pathText = value;
                OnPropertyChanged("SelectedLastPath");
            }
        }
        #endregion
        /// <summary>
        /// 生成单证归档记录
        /// </summary>
        private void publish()
        {
            tanHuang(1, null);
        }
        /// <summary>
        /// 刷新电子口岸企业检测与商品名称检测信息
        /// </summary>
        /// <param name="state"></param>
        /// <param name="args"></param>
        private void tanHuang(object state, object args)
        {
            // 电子口岸企业检测
            String qyhgCode = CopCertificate.GetCodeUnit();
            // 商品名称及编码协调制度申报检测
            String sbym = CopCertificate.GetSbym();
            // The two queries above run on the caller's thread, and only the assignments are
            // marshalled to the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                QyhgCodeText = qyhgCode;
                SbymText = sbym;
            }));
        }

        /// <summary>
        /// 错误验证
        /// </summary>
        public void valueValidation()
        {
            string path = CopCertificate.ConvertStringMethod();
            // A blank or whitespace-only path shows a message and returns, so publish is not run.
            if (string.IsNullOrWhiteSpace(path))
            {
                MessageBox.Show("请检查目录是否正确或创建!");
                return;
            }
            publish();
        }

        #region 报告生成复杂业务
        public string GetCopyString()
        {
            string copyDocumentsPath = "";
            // The first two branches share the same three condition values and differ only in
            // whether ContentText is blank. A condition outside every branch returns the empty
            // string.
            if ((ConditionText == "报检单号" || ConditionText == "进境通关单编号" || ConditionText == "查询条件") && (String.IsNullOrWhiteSpace(ContentText)))
            {
                copyDocumentsPath = "全部单证1";
            }
            else if ((ConditionText == "报检单号" || ConditionText == "进境通关单编号" || ConditionText == "查询条件") && (!String.IsNullOrWhiteSpace(ContentText)))
            {
                copyDocumentsPath = "未分类报检单2";
            }
            else if ((ConditionText == "报关单海关编号") && (String.IsNullOrWhiteSpace(ContentText)))
            {
                // Appends the current local date as eight digits in yyyyMMdd order.
                copyDocumentsPath = "进出口_" + DateTime.Now.ToString("yyyyMMdd");
            }
            else if ((ConditionText == "报关单海关编号") && (!String.IsNullOrWhiteSpace(ContentText)))
            {
                // Content is inserted as typed, without trimming; for example, ContentText "123"
                // gives "报关单编号_123".
                copyDocumentsPath = "报关单编号_" + ContentText;
            }
            return copyDocumentsPath;
        }
        #endregion
    }
}
