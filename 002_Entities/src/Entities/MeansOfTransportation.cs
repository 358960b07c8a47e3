/*
 * Holds one record as string properties. All of them except ysfsname read and write a named
 * private field, while ysfsname is an auto-property with no named field. None of the setters check
 * or convert their input, so values, including null, come back exactly as assigned.
 */
namespace Entities
{
    /// <summary>
    /// 运输工具
    /// </summary>
    public class MeansOfTransportation
    {
        private string _ysfscodeId;

        private string _ysfscode;

        private string _sourceName;

        /// <summary>
        /// xy_flag and yx_flag sit in separate fields and share no logic, so setting one never
        /// changes the other.
        /// </summary>
        private string _xyFlag;

        private string _yxFlag;

        /// <summary>
        /// 运输工具ID
        /// </summary>
        /// <summary>
        /// 运输方式名称
        /// </summary>
        public string ysfsname { get; set; }

        /// <summary>
        /// ysfscode_ID, ysfscode and SourceName are independent, and none of them is derived from
        /// another.
        /// </summary>
        public string ysfscode_ID
        {
            get
            {
                return _ysfscodeId;
            }
            set
            {
                _ysfscodeId = value;
            }
        }

        /// <summary>
        /// 运输工具代码
        /// </summary>
        public string ysfscode
        {
            get
            {
                return _ysfscode;
            }
            set
            {
                _ysfscode = value;
            }
        }

        /// <summary>
        /// 运输工具名称
        /// </summary>
        public string SourceName
        {
            get
            {
                return _sourceName;
            }
            set
            {
                _sourceName = value;
            }
        }

        public string xy_flag
        {
            get
            {
                return _xyFlag;
            }
            set
            {
                _xyFlag = value;
            }
        }

        /// <summary>
        /// 有效标记
        /// </summary>
        public string yx_flag
        {
            get
            {
                return _yxFlag;
            }
            set
            {
                _yxFlag = value;
            }
        }
    }
}
