/*
 * A bindable data holder for six text fields: contact person, contact details, customs code,
 * organization code, unified social credit code and user type number. Each field is a string with
 * a private backing field. Each setter stores the new value and then calls RaisePropertyChanged
 * with the property's name, so any listener is notified only after the value is already in place.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 反馈信息实体类
    /// </summary>
    public class FeedBackInfoEntity:ObservableObject
    {
        private string _contactWay;
        /// <summary>
        /// 联系人
        /// </summary>
        public string ContactWay
        {
            get { return _contactWay; }
            set
            {
                _contactWay = value;
                // The notification name is a string literal and must match the property name
                // exactly. It is raised on every assignment, even when the value has not changed.
                this.RaisePropertyChanged("ContactWay");
            }
        }

        private string _contactNum;
        /// <summary>
        /// 联系方式 
        /// </summary>
        public string ContactNum
        {
            get { return _contactNum; }
            set
            {
                _contactNum = value;
                this.RaisePropertyChanged("ContactNum");
            }
        }

        private string _cpcode;
        /// <summary>
        ///海关编码
        /// </summary>
        public string Cpcode
        {
            get { return _cpcode; }
            set
            {
                _cpcode = value;
                this.RaisePropertyChanged("Cpcode");
            }
        }

        private string _nsrdjNo;
        /// <summary>
        /// 组织机构编码
        /// </summary>
        public string NsrdjNo
        {
            get { return _nsrdjNo; }
            set
            {
                _nsrdjNo = value;
                this.RaisePropertyChanged("NsrdjNo");
            }
        }
        private string _shxyNo;
        /// <summary>
        /// 统一社会信用代码
        /// </summary>
        public string ShxyNo
        {
            get { return _shxyNo; }
            set
            {
                _shxyNo = value;
                this.RaisePropertyChanged("ShxyNo");
            }
        }
        private string _typeId;
        /// <summary>
        /// 用户属性编号 
        /// </summary>
        public string TypeId
        {
            get { return _typeId; }
            set
            {
                _typeId = value;
                this.RaisePropertyChanged("TypeId");
            }
        }

        /// <summary>
        /// All six strings stay null until they are set.
        /// </summary>
        public FeedBackInfoEntity()
        {
        }

    }
}
