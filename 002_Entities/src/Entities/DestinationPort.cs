/*
 * Holds one record as six string properties, each a plain get/set over its own private field, with
 * no validation, trimming or conversion. Nothing is computed and no property depends on another,
 * so they may be set in any order. Every value stays null until it is assigned.
 */
namespace Entities
{
    /// <summary>
    /// 抵运港
    /// </summary>
    public class DestinationPort
    {
        /// <summary>
        /// Backing field for gkcode_ID. Like every field here, it starts as null and is changed
        /// only through its property.
        /// </summary>
        private string _gkcodeId;

        private string _gkcode;

        private string _gbcode;

        private string _gkname;

        private string _gkename;

        /// <summary>
        /// Flag is kept as a string, so any value the caller assigns, including empty or null,
        /// comes back unchanged.
        /// </summary>
        private string _flag;

        /// <summary>
        /// 抵运港ID
        /// </summary>
        public string gkcode_ID
        {
            get
            {
                return _gkcodeId;
            }
            set
            {
                _gkcodeId = value;
            }
        }

        /// <summary>
        /// 抵运港代码
        /// </summary>
        public string gkcode
        {
            get
            {
                return _gkcode;
            }
            set
            {
                _gkcode = value;
            }
        }

        /// <summary>
        /// 所属代码
        /// </summary>
        public string gbcode
        {
            get
            {
                return _gbcode;
            }
            set
            {
                _gbcode = value;
            }
        }

        /// <summary>
        /// 抵运港名称
        /// </summary>
        public string gkname
        {
            get
            {
                return _gkname;
            }
            set
            {
                _gkname = value;
            }
        }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string gkename
        {
            get
            {
                return _gkename;
            }
            set
            {
                _gkename = value;
            }
        }

        /// <summary>
        /// 标志
        /// </summary>
        public string Flag
        {
            get
            {
                return _flag;
            }
            set
            {
                _flag = value;
            }
        }
    }
}
