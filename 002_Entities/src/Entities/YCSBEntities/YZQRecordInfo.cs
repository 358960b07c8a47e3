namespace Entities.YCSBEntities
{
    /// <summary>
    /// 下发记录表 实体层
    /// </summary>
    public class YZQRecordInfo
    {
        #region "==========变量 Define==========="
        /// <summary>
        /// 任务ID
        /// </summary>
        public string yzqfk_record_ID { get; set; }
        /// <summary>Where a check ran (016 trade feedback: the signed-in check is told the step).</summary>
        public string Context { get; set; }
        /// <summary>
        /// 业务类型
        /// </summary>
        public string ywlx { get; set; }
        /// <summary>
        /// 上报年月[key]
        /// </summary>
        public string sb_ym { get; set; }
        /// <summary>
        /// 文件名[key]
        /// </summary>
        public string filename { get; set; }
        /// <summary>
        /// 反馈状态[key]
        /// </summary>
        public string fkzt { get; set; }
        /// <summary>
        /// 反馈详细[key]
        /// </summary>
        public string fkxx { get; set; }
        /// <summary>
        /// 状态[key]
        /// </summary>
        public string flag { get; set; }
        /// <summary>
        /// 执行表类型[key]
        /// </summary>
        public string tabType { get; set; }
        /// <summary>
        /// 添加用户ID[key]
        /// </summary>
        public string AddUserID { get; set; }
        /// <summary>
        /// 添加时间[key]
        /// </summary>
        public string AddTime { get; set; }
        /// <summary>
        /// 更新用户ID[key]
        /// </summary>
        public string UpdateUserID { get; set; }
        /// <summary>
        /// 更新时间[key]
        /// </summary>
        public string UpdateTime { get; set; }
        #endregion
        #region "==========方法 Define==========="
        /// <summary>
        /// 构造函数
        /// </summary>
        public YZQRecordInfo()
        {
            // Every field starts as an empty string, so callers can read or concatenate without
            // null checks.
            yzqfk_record_ID = "";
            ywlx = "";
            // sb_ym and the time fields are plain strings; no format or range is checked when they
            // are set.
            sb_ym = "";
            filename = "";
            // fkzt, fkxx and flag are free strings; any allowed value set is enforced outside this
            // class.
            fkzt = "";
            fkxx = "";
            flag = "";
            tabType = "";
            // The user and time fields are not filled automatically; whoever creates or updates a
            // record must set them.
            AddUserID = "";
            AddTime = "";
            UpdateUserID = "";
            UpdateTime = "";
        }
        #endregion

        #region 其他版本的名称 (014 WinYZQFKViewModel.CommandsAndTimer/.UpdateAndConfirm): the same columns
        public string ID { get { return yzqfk_record_ID; } set { yzqfk_record_ID = value; } }
        public string Ctype { get { return yzqfk_record_ID; } set { yzqfk_record_ID = value; } }
        public string SBYM { get { return sb_ym; } set { sb_ym = value; } }
        public string STATUS { get { return fkzt; } set { fkzt = value; } }
        public string YZQFEEDBACKFLAG { get { return fkzt; } set { fkzt = value; } }
        public string CONTENT { get { return fkxx; } set { fkxx = value; } }
        public string Templet { get { return fkxx; } set { fkxx = value; } }
        public string REMARK { get { return flag; } set { flag = value; } }
        public string CHANGETYPE { get { return tabType; } set { tabType = value; } }
        public string DownFileName { get { return filename; } set { filename = value; } }
        /// <summary>the processing-trade feedback's names (016 TradeFeedbackViewModel.TimerAndDownload): the month handled, the step, its state and text, the file</summary>
        public string HandleWord { get { return sb_ym; } set { sb_ym = value; } }
        public string OperateType { get { return ywlx; } set { ywlx = value; } }
        public string Status { get { return fkzt; } set { fkzt = value; } }
        public string Feedback { get { return fkxx; } set { fkxx = value; } }
        public string FileName { get { return filename; } set { filename = value; } }
        public string CODE { get; set; }
        public string ErrMsg { get; set; }
        #endregion
    }
}
