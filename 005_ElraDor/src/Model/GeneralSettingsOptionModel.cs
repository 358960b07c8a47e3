using System.Windows;
using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// 选项设置：常规设置（OptionViewModel.GeneralSettingsModel）
    /// </summary>
    public class GeneralSettingsOptionModel : ObservableObject
    {
        private bool _SbCmcode;
        public bool SbCmcode
        {
            get { return _SbCmcode; }
            set { _SbCmcode = value; RaisePropertyChanged("SbCmcode"); }
        }
        private decimal _ReasonableMaximum;
        public decimal ReasonableMaximum
        {
            get { return _ReasonableMaximum; }
            set { _ReasonableMaximum = value; RaisePropertyChanged("ReasonableMaximum"); }
        }
        private decimal _ReasonableMinimum;
        public decimal ReasonableMinimum
        {
            get { return _ReasonableMinimum; }
            set { _ReasonableMinimum = value; RaisePropertyChanged("ReasonableMinimum"); }
        }
        private string _TheDevicePassword;
        public string TheDevicePassword
        {
            get { return _TheDevicePassword; }
            set { _TheDevicePassword = value; RaisePropertyChanged("TheDevicePassword"); }
        }
        private bool _DigitalSignature;
        public bool DigitalSignature
        {
            get { return _DigitalSignature; }
            set { _DigitalSignature = value; RaisePropertyChanged("DigitalSignature"); }
        }
        private bool _DigitalSignatureEnable;
        public bool DigitalSignatureEnable
        {
            get { return _DigitalSignatureEnable; }
            set { _DigitalSignatureEnable = value; RaisePropertyChanged("DigitalSignatureEnable"); }
        }
        private bool _IsHaveShangDong;
        public bool IsHaveShangDong
        {
            get { return _IsHaveShangDong; }
            set { _IsHaveShangDong = value; RaisePropertyChanged("IsHaveShangDong"); }
        }
        private Visibility _ShangDongSettingVisibility;
        public Visibility ShangDongSettingVisibility
        {
            get { return _ShangDongSettingVisibility; }
            set { _ShangDongSettingVisibility = value; RaisePropertyChanged("ShangDongSettingVisibility"); }
        }
        private string _ErpAddress;
        public string ErpAddress
        {
            get { return _ErpAddress; }
            set { _ErpAddress = value; RaisePropertyChanged("ErpAddress"); }
        }
        private string _ExportPath;
        public string ExportPath
        {
            get { return _ExportPath; }
            set { _ExportPath = value; RaisePropertyChanged("ExportPath"); }
        }
        private string _DeclareSystemExportPath;
        public string DeclareSystemExportPath
        {
            get { return _DeclareSystemExportPath; }
            set { _DeclareSystemExportPath = value; RaisePropertyChanged("DeclareSystemExportPath"); }
        }
        private string _DeclareSystemExportPathCopy;
        public string DeclareSystemExportPathCopy
        {
            get { return _DeclareSystemExportPathCopy; }
            set { _DeclareSystemExportPathCopy = value; RaisePropertyChanged("DeclareSystemExportPathCopy"); }
        }
        private string _RemoteDeclaration;
        public string RemoteDeclaration
        {
            get { return _RemoteDeclaration; }
            set { _RemoteDeclaration = value; RaisePropertyChanged("RemoteDeclaration"); }
        }
        private string _LoginUsername;
        public string LoginUsername
        {
            get { return _LoginUsername; }
            set { _LoginUsername = value; RaisePropertyChanged("LoginUsername"); }
        }
        private string _LoginUserPassWord;
        public string LoginUserPassWord
        {
            get { return _LoginUserPassWord; }
            set { _LoginUserPassWord = value; RaisePropertyChanged("LoginUserPassWord"); }
        }
        private string _LoginUserPassWordNew;
        public string LoginUserPassWordNew
        {
            get { return _LoginUserPassWordNew; }
            set { _LoginUserPassWordNew = value; RaisePropertyChanged("LoginUserPassWordNew"); }
        }
        private string _AreaName;
        public string AreaName
        {
            get { return _AreaName; }
            set { _AreaName = value; RaisePropertyChanged("AreaName"); }
        }
        private Visibility _IsOnline;
        public Visibility IsOnline
        {
            get { return _IsOnline; }
            set { _IsOnline = value; RaisePropertyChanged("IsOnline"); }
        }
        private Visibility _IsSDepartNumberVisibility;
        public Visibility IsSDepartNumberVisibility
        {
            get { return _IsSDepartNumberVisibility; }
            set { _IsSDepartNumberVisibility = value; RaisePropertyChanged("IsSDepartNumberVisibility"); }
        }
    }
}
