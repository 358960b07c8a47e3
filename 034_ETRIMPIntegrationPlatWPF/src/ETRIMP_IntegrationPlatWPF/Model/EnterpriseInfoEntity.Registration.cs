// The enterprise record as the registration pieces of the other version use it (UserCtrlNewRegisterVM.InitAndCountdown/.Registration/.Buttons/.FilingActions, .Obpwf):
// the region code read from the chosen region (SelectAreaCode.ColumnT, the key the customs code selects) and the
// registration / contact fields and shown verification codes, as plain notifying fields. Written from those uses.
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public partial class EnterpriseInfoEntity : ObservableObject
    {
        /// <summary>the start arguments' registration area (UserCtrlNewRegisterVM.Registration DirectRegister sets ColumnTemp.SbCompArea)</summary>
        public Entities.ColumnTemp ColumnTemp { get; set; }

        /// <summary>行政区划代码: the key of the chosen region (empty when none is chosen)</summary>
        public string AreaCode
        {
            get { return SelectAreaCode == null || SelectAreaCode.ColumnT == null ? "" : SelectAreaCode.ColumnT; }
        }

        private string _registCode = "";
        /// <summary>注册编号 (registration number)</summary>
        public string RegistCode { get { return _registCode; } set { _registCode = value; RaisePropertyChanged("RegistCode"); } }

        private string _agentCode = "";
        /// <summary>代理编号 (agent code)</summary>
        public string AgentCode { get { return _agentCode; } set { _agentCode = value; RaisePropertyChanged("AgentCode"); } }

        private string _icCard = "";
        /// <summary>身份证号 / 认证方式 (18-character ID, start argument AuthType)</summary>
        public string IcCard { get { return _icCard; } set { _icCard = value; RaisePropertyChanged("IcCard"); } }

        private string _userName = "";
        /// <summary>联系人</summary>
        public string UserName { get { return _userName; } set { _userName = value; RaisePropertyChanged("UserName"); } }

        private string _sbCompPhone = "";
        /// <summary>申报企业电话</summary>
        public string SbCompPhone { get { return _sbCompPhone; } set { _sbCompPhone = value; RaisePropertyChanged("SbCompPhone"); } }

        private string _sbCompAddress = "";
        /// <summary>申报企业地址</summary>
        public string SbCompAddress { get { return _sbCompAddress; } set { _sbCompAddress = value; RaisePropertyChanged("SbCompAddress"); } }

        private string _showQuestionContent = "";
        /// <summary>the question of the verification</summary>
        public string ShowQuestionContent { get { return _showQuestionContent; } set { _showQuestionContent = value; RaisePropertyChanged("ShowQuestionContent"); } }

        private string _showRegistVerificationCode = "";
        /// <summary>注册验证码 shown</summary>
        public string ShowRegistVerificationCode { get { return _showRegistVerificationCode; } set { _showRegistVerificationCode = value; RaisePropertyChanged("ShowRegistVerificationCode"); } }

        private string _showExportVerificationCode = "";
        /// <summary>导出验证码 shown</summary>
        public string ShowExportVerificationCode { get { return _showExportVerificationCode; } set { _showExportVerificationCode = value; RaisePropertyChanged("ShowExportVerificationCode"); } }

        private string _showRegistHisDataVerificationCode = "";
        /// <summary>历史数据注册验证码 shown</summary>
        public string ShowRegistHisDataVerificationCode { get { return _showRegistHisDataVerificationCode; } set { _showRegistHisDataVerificationCode = value; RaisePropertyChanged("ShowRegistHisDataVerificationCode"); } }

        private string _showExportHisDataVerificationCode = "";
        /// <summary>历史数据导出验证码 shown</summary>
        public string ShowExportHisDataVerificationCode { get { return _showExportHisDataVerificationCode; } set { _showExportHisDataVerificationCode = value; RaisePropertyChanged("ShowExportHisDataVerificationCode"); } }
    }
}
