/*
 * Models a nested web-service reply about accompanying files. A wrapper holds a list of records,
 * and each record carries a key and its own list of file-category entries. All of these are plain
 * get/set properties with no validation or defaults.
 */
using System.Collections.Generic;

namespace Entities.YCSBEntities
{
    /// <summary>
    /// 随附文件ws返回
    /// </summary>
    public class BgdExistExpand : Expand
    {
        /// <summary>
        /// There is no initializer, so TABLE stays null until it is assigned, and callers must
        /// check it before iterating.
        /// </summary>
        private List<BgdExist> _TABLE;

        public List<BgdExist> TABLE
        {
            get { return _TABLE; }
            set { _TABLE = value; }
        }
    }
    /// <summary>
    /// 随附文件ws返回列表
    /// </summary>
    public class BgdExist : Expand
    {
        /// <summary>
        /// 表主键
        /// </summary>
        private string _XH;

        public string XH
        {
            get { return _XH; }
            set { _XH = value; }
        }

        /// <summary>
        /// 随附文件类别
        /// </summary>
        private List<BgdNo> _BGD_NO;

        /// <summary>
        /// The property is exposed as BGD_NOS while its backing field is _BGD_NO. Like TABLE, the
        /// list is null until it is set.
        /// </summary>
        public List<BgdNo> BGD_NOS
        {
            get { return _BGD_NO; }
            set { _BGD_NO = value; }
        }
    }

    /// <summary>
    /// 附件列表
    /// </summary>
    public class BgdNo
    {
        /// <summary>
        /// 附件类别名称
        /// </summary>
        private string _BGD_NO;

        public string BGD_NO
        {
            get { return _BGD_NO; }
            set { _BGD_NO = value; }
        }
    }
}
