/*
 * Holds the detail-collection options with the same setter pattern throughout: store the value,
 * then call RaisePropertyChanged with the literal property name. Two Visibility properties let the
 * view show or hide parts of the screen; the rest are flags, text and one whole-number value, none
 * validated here.
 */
using System.Windows;
using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// 选项设置：明细采集设置（OptionViewModel.DetailCollectionModel）
    /// </summary>
    public class DetailCollectionOptionModel : ObservableObject
    {
        private string _DetailCollectingImportContent;
        public string DetailCollectingImportContent
        {
            get { return _DetailCollectingImportContent; }
            set { _DetailCollectingImportContent = value; RaisePropertyChanged("DetailCollectingImportContent"); }
        }
        /// <summary>
        /// Visibility.Visible is the enum's zero value, so both Visibility properties start as
        /// Visible until a value is set.
        /// </summary>
        private Visibility _IsSCVisibility;
        public Visibility IsSCVisibility
        {
            get { return _IsSCVisibility; }
            set { _IsSCVisibility = value; RaisePropertyChanged("IsSCVisibility"); }
        }
        private Visibility _IsSCAVisibility;
        public Visibility IsSCAVisibility
        {
            get { return _IsSCAVisibility; }
            set { _IsSCAVisibility = value; RaisePropertyChanged("IsSCAVisibility"); }
        }
        private bool _IsEnableDelegateEntrust;
        public bool IsEnableDelegateEntrust
        {
            get { return _IsEnableDelegateEntrust; }
            set { _IsEnableDelegateEntrust = value; RaisePropertyChanged("IsEnableDelegateEntrust"); }
        }
        private bool _AutoCreateDecl;
        public bool AutoCreateDecl
        {
            get { return _AutoCreateDecl; }
            set { _AutoCreateDecl = value; RaisePropertyChanged("AutoCreateDecl"); }
        }
        /// <summary>
        /// Free text; nothing here limits it to a set of known values.
        /// </summary>
        private string _SystemWay;
        public string SystemWay
        {
            get { return _SystemWay; }
            set { _SystemWay = value; RaisePropertyChanged("SystemWay"); }
        }
        private bool _IsPrintHoming;
        public bool IsPrintHoming
        {
            get { return _IsPrintHoming; }
            set { _IsPrintHoming = value; RaisePropertyChanged("IsPrintHoming"); }
        }
        private bool _IsAutoCreateMatching;
        public bool IsAutoCreateMatching
        {
            get { return _IsAutoCreateMatching; }
            set { _IsAutoCreateMatching = value; RaisePropertyChanged("IsAutoCreateMatching"); }
        }
        /// <summary>
        /// Independent flags: setting AllReserved does not change DutyExempt or any other property.
        /// </summary>
        private bool _AllReserved;
        public bool AllReserved
        {
            get { return _AllReserved; }
            set { _AllReserved = value; RaisePropertyChanged("AllReserved"); }
        }
        private bool _DutyExempt;
        public bool DutyExempt
        {
            get { return _DutyExempt; }
            set { _DutyExempt = value; RaisePropertyChanged("DutyExempt"); }
        }
        /// <summary>
        /// Plain int starting at 0; negative values are accepted because the setter does no range
        /// check.
        /// </summary>
        private int _IaAcListProcedureTime;
        public int IaAcListProcedureTime
        {
            get { return _IaAcListProcedureTime; }
            set { _IaAcListProcedureTime = value; RaisePropertyChanged("IaAcListProcedureTime"); }
        }
        /// <summary>
        /// Address and port are both kept as text and never combined or parsed here; WebApiPort may
        /// hold any string, including empty.
        /// </summary>
        private string _WebApiIp;
        public string WebApiIp
        {
            get { return _WebApiIp; }
            set { _WebApiIp = value; RaisePropertyChanged("WebApiIp"); }
        }
        private string _WebApiPort;
        public string WebApiPort
        {
            get { return _WebApiPort; }
            set { _WebApiPort = value; RaisePropertyChanged("WebApiPort"); }
        }
    }
}
