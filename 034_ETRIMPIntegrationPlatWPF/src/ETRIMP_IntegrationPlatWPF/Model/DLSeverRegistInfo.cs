/*
 * Carries the details a company registers with the server: customs code, credit code, name and an
 * account count, all kept as strings in plain properties.
 */
using System.Web;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 记录向DL模块向服务器注册的公司信息
    /// </summary>
    public partial class DLSeverRegistInfo
    {
        /// <summary>
        /// 注册公司的海关编码
        /// </summary>
        private string _m_ser_cpcode;
        /// <summary>
        /// These accessors only store and return the value, with no validation and no change
        /// notification, so a bound view will not refresh when a value changes.
        /// </summary>
        public string m_ser_cpcode
        {
            get
            {
                return _m_ser_cpcode;
            }
            set
            {
                _m_ser_cpcode = value;
            }
        }
        /// <summary>
        /// 统一社会信用码
        /// </summary>
        private string _m_ser_nsrdj_no;
        public string m_ser_nsrdj_no
        {
            get
            {
                return _m_ser_nsrdj_no;
            }

            set
            {
                _m_ser_nsrdj_no = value;
            }
        }

        /// <summary>
        /// 公司名称
        /// </summary>
        private string _m_tc_name;
        public string m_tc_name
        {
            get
            {
                return _m_tc_name;
            }
            set
            {
                _m_tc_name = value;
            }
        }

        /// <summary>
        /// 整个服务器上，数据归集包括注册账号的所有账号数量
        /// </summary>
        private string _user_count;
        /// <summary>
        /// The count is kept as text; callers must parse it before doing arithmetic, and null or
        /// non-numeric text is accepted as is.
        /// </summary>
        public string user_count
        {
            get
            {
                return _user_count;
            }
            set
            {
                _user_count = value;
            }
        }

    }
}
