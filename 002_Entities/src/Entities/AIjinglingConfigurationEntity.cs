/*
 * Holds one set of configuration values as plain strings and has no logic of its own. Each
 * property only reads or writes its own field or an auto-property, with no validation, conversion
 * or default. Every value is therefore null until a caller sets it. Values named as times, months
 * or flags are kept as text, so any format rule lives with the code that fills or reads the
 * object.
 */
using System.Runtime.CompilerServices;

namespace Entities
{
    public class AIjinglingConfigurationEntity
    {
        /// <summary>
        /// Backing field for qyId. The field and property names differ, so code that finds members
        /// by name through reflection sees qyId, not enterpriseId.
        /// </summary>
        private string enterpriseId;
        
        /// <summary>
        /// Backing field for yhId, named apart from its property in the same way as enterpriseId.
        /// </summary>
        private string userId;
        
        private string taxpayerRegistrationNo;
        
        private string creditCode;
        
        /// <summary>
        /// Each field with a leading underscore backs the lower-case property of the same name
        /// without the underscore: cpcode, invType, notyfyType, isInit, appUuid and userName.
        /// </summary>
        private string _cpcode;
        
        private string enterpriseName;
        
        private string enterpriseType;
        
        private string telephone;
        
        private string _invType;
        
        private string cardPassword;
        
        private string changeAddress;
        
        private string email;
        
        private string serviceName;
        
        private string protocolRule;
        
        /// <summary>
        /// ServerTime, ExtractDate, DownloadTime and LastReportMonth are stored as raw text. No
        /// parsing takes place here, so a malformed value only shows up in code that later converts
        /// it.
        /// </summary>
        private string serverTime;
        
        private string firstDeclarePeriod;
        
        private string _notyfyType;
        
        private string taxDevicePassword;
        
        /// <summary>
        /// isInit is a string, not a bool, so any text can be stored. The class does not limit it
        /// to a fixed set of values.
        /// </summary>
        private string _isInit;
        
        private string extractDate;
        
        private string downloadTime;
        
        private string _appUuid;
        
        private string _userName;
        
        private string lastReportMonth;
        
        /// <summary>
        /// Outside code and any name-based mapping see these property names. Renaming a property
        /// changes that contract, while renaming its backing field does not.
        /// </summary>
        public string qyId
        {
            
            get { return this.enterpriseId; }
            
            set { this.enterpriseId=value; }
        }
        
        public string yhId
        {
            
            get { return this.userId; }
            
            set { this.userId=value; }
        }
        
        public string TaxpayerRegistrationNo
        {
            
            get { return this.taxpayerRegistrationNo; }
            
            set { this.taxpayerRegistrationNo=value; }
        }
        
        public string CreditCode
        {
            
            get { return this.creditCode; }
            
            set { this.creditCode=value; }
        }
        
        public string cpcode
        {
            
            get { return this._cpcode; }
            
            set { this._cpcode=value; }
        }
        
        public string EnterpriseName
        {
            
            get { return this.enterpriseName; }
            
            set { this.enterpriseName=value; }
        }
        
        public string EnterpriseType
        {
            
            get { return this.enterpriseType; }
            
            set { this.enterpriseType=value; }
        }
        
        public string Telephone
        {
            
            get { return this.telephone; }
            
            set { this.telephone=value; }
        }
        
        public string invType
        {
            
            get { return this._invType; }
            
            set { this._invType=value; }
        }
        
        public string CardPassword
        {
            
            get { return this.cardPassword; }
            
            set { this.cardPassword=value; }
        }
        
        public string ChangeAddress
        {
            
            get { return this.changeAddress; }
            
            set { this.changeAddress=value; }
        }
        
        public string Email
        {
            
            get { return this.email; }
            
            set { this.email=value; }
        }
        
        public string ServiceName
        {
            
            get { return this.serviceName; }
            
            set { this.serviceName=value; }
        }
        
        public string ProtocolRule
        {
            
            get { return this.protocolRule; }
            
            set { this.protocolRule=value; }
        }
        
        public string ServerTime
        {
            
            get { return this.serverTime; }
            
            set { this.serverTime=value; }
        }
        
        public string FirstDeclarePeriod
        {
            
            get { return this.firstDeclarePeriod; }
            
            set { this.firstDeclarePeriod=value; }
        }
        
        public string notyfyType
        {
            
            get { return this._notyfyType; }
            
            set { this._notyfyType=value; }
        }
        
        public string TaxDevicePassword
        {
            
            get { return this.taxDevicePassword; }
            
            set { this.taxDevicePassword=value; }
        }
        
        public string isInit
        {
            
            get { return this._isInit; }
            
            set { this._isInit=value; }
        }
        
        public string ExtractDate
        {
            
            get { return this.extractDate; }
            
            set { this.extractDate=value; }
        }
        
        public string DownloadTime
        {
            
            get { return this.downloadTime; }
            
            set { this.downloadTime=value; }
        }
        
        public string appUuid
        {
            
            get { return this._appUuid; }
            
            set { this._appUuid=value; }
        }
        
        public string userName
        {
            
            get { return this._userName; }
            
            set { this._userName=value; }
        }
        
        public string LastReportMonth
        {
            
            get { return this.lastReportMonth; }
            
            set { this.lastReportMonth=value; }
        }
        
        /// <summary>
        /// swcode and the properties below are auto-properties with no named field. They can be
        /// reached only through their accessors and are likewise null until set.
        /// </summary>
        public string swcode
        {
            
            get;
            
            set;
        }
        public string ydwhid { get; set; }
        public string EntId { get; set; }
        public string BaseObj { get; set; }
        public string EnterpriseAuthId { get; set; }
        /// <summary>
        /// These property names contain non-ASCII characters. They are legal C# identifiers, and
        /// any name-based mapping must match them exactly.
        /// </summary>
        public string CFX关区代码 { get; set; }
        public string CFX汇率 { get; set; }
        public string CFX申报锁定时间 { get; set; }
        public string DataChanel { get; set; }
        public string Token { get; set; }
    }
}
