/*
 * Carries a customer's tax and bank details together with the matching details of a paying party
 * as plain string properties. There is no change notification and no validation. Each property
 * reads and writes only its own private field, and the fields with the zf prefix describe the
 * payer. The parameterless constructor leaves every value null until a caller sets it.
 */
namespace Entities.WM.WZFEntities.InterfaceEntities
{
    public class InterfaceWtdbInfo
    {
        private string _khxxID;   //客户信息ID
        private string _nsrdjNo;  //纳税人识别号
        private string _zfNsrdjNo;//支付方纳税人识别号
        private string _zfCpcode; //支付方编码
        private string _zfName;   //支付方名称
        private string _zfAreaCode;//支付方行政区划
        private string _dbtsxyNo; //担保协议号
        private string _bkname;   //银行名称
        private string _accNo;    //银行账号
        private string _areaCode; //行政区划
        private string _viewID;  //菜单ID

        /// <summary>
        /// Each property is spelled exactly like its field minus the underscore, so anything that
        /// binds or maps by name must use these lowercase spellings.
        /// </summary>
        public string khxxID
        {
            get { return _khxxID; }
            set { _khxxID = value; }
        }
        public string nsrdjNo
        {
            get { return _nsrdjNo; }
            set { _nsrdjNo = value; }
        }
        public string zfNsrdjNo
        {
            get { return _zfNsrdjNo; }
            set { _zfNsrdjNo = value; }
        }
        public string zfCpcode
        {
            get { return _zfCpcode; }
            set { _zfCpcode = value; }
        }
        public string zfName
        {
            get { return _zfName; }
            set { _zfName = value; }
        }
        public string zfAreaCode
        {
            get { return _zfAreaCode; }
            set { _zfAreaCode = value; }
        }
        public string dbtsxyNo
        {
            get { return _dbtsxyNo; }
            set { _dbtsxyNo = value; }
        }
        public string bkname
        {
            get { return _bkname; }
            set { _bkname = value; }
        }
        public string accNo
        {
            get { return _accNo; }
            set { _accNo = value; }
        }
        public string areaCode
        {
            get { return _areaCode; }
            set { _areaCode = value; }
        }
        public string viewID
        {
            get { return _viewID; }
            set { _viewID = value; }
        }

        /// <summary>
        /// Assigns nothing, so all eleven fields start as null and must be filled one by one, for
        /// example through an object initializer.
        /// </summary>
        public InterfaceWtdbInfo()
        {
        }
    }
}
