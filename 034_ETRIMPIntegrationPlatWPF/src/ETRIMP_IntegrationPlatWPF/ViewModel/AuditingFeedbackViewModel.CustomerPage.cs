/*
 * Keeps three bindable values that a caller sets before the feedback read-in window opens. Each
 * setter stores its value and then raises change notification under the property's own name, so
 * bound controls refresh. The two Set methods let callers pass a plain bool instead of building
 * the Visibility or setting the property.
 */
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 审核反馈：风控客户页打开反馈读入窗口前设置的成员（申诉意见、回复/申诉区显示、回退按钮可用）
    /// </summary>
    public partial class AuditingFeedbackViewModel
    {
        private string _appealOpinion;
        /// <summary>申诉意见</summary>
        public string AppealOpinion
        {
            get { return _appealOpinion; }
            set { _appealOpinion = value; RaisePropertyChanged("AppealOpinion"); }
        }

        /// <summary>
        /// Starts as Visible, so the area shows until a caller collapses it.
        /// </summary>
        private Visibility _replyAndAppealVisibility = Visibility.Visible;
        /// <summary>回复与申诉区</summary>
        public Visibility ReplyAndAppealVisibility
        {
            get { return _replyAndAppealVisibility; }
            set { _replyAndAppealVisibility = value; RaisePropertyChanged("ReplyAndAppealVisibility"); }
        }

        /// <summary>
        /// Starts as true, so the button is usable unless a caller turns it off.
        /// </summary>
        private bool _isReportBackEnable = true;
        /// <summary>回退申报按钮可用</summary>
        public bool IsReportBackEnable
        {
            get { return _isReportBackEnable; }
            set { _isReportBackEnable = value; RaisePropertyChanged("IsReportBackEnable"); }
        }

        public void SetReplyAndAppealVisibility(bool visible)
        {
            // false gives Collapsed rather than Hidden, so the area also gives up its layout
            // space.
            ReplyAndAppealVisibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        public void SetReportBackEnable(bool enable)
        {
            IsReportBackEnable = enable;
        }
    }
}
