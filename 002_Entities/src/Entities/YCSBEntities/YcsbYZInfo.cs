namespace Entities.YCSBEntities
{
    /// <summary>
    /// 地区府厅局医疗机构信息 实体层
    /// </summary>
    public class YcsbYZInfo
    {
        #region "==========变量 Define==========="
        /// <summary>
        /// 地区代码[key]
        /// </summary>
        public string dqdm { get; set; }
        /// <summary>
        /// 地区名称[key]
        /// </summary>
        public string dqmc { get; set; }
        /// <summary>
        /// 省报系统版本[key]
        /// </summary>
        public string sbxt_version { get; set; }
        /// <summary>
        /// 统筹系统版本[key]
        /// </summary>
        public string xtts_version { get; set; }
        /// <summary>
        /// 成品兼容版本标志[key]
        /// </summary>
        public string ycsb_flag { get; set; }
        /// <summary>
        /// 险种代码[key]
        /// </summary>
        public string xmdm { get; set; }
        /// <summary>
        /// 统筹系统Plus版本[key]
        /// </summary>
        public string xtts_plus_version { get; set; }
        /// <summary>
        /// 统筹系统Pro版本[key]
        /// </summary>
        public string xtts_pro_version { get; set; }
        /// <summary>
        /// 统筹系统A版本[key]
        /// </summary>
        public string xtts_a_version { get; set; }
        /// <summary>
        /// 统筹系统最低版本[key]
        /// </summary>
        public string xtts_min_version { get; set; }
        /// <summary>
        /// 统筹系统无障碍版本[key]
        /// </summary>
        public string xtts_wzf_version { get; set; }
        /// <summary>
        /// 移动统筹版本[key]
        /// </summary>
        public string yxts_version { get; set; }
        /// <summary>
        /// 移动统筹Plus版本[key]
        /// </summary>
        public string yxts_plus_version { get; set; }
        /// <summary>
        /// 移动统筹Pro版本[key]
        /// </summary>
        public string yxts_pro_version { get; set; }
        /// <summary>
        /// 移动统筹A版本[key]
        /// </summary>
        public string yxts_a_version { get; set; }
        /// <summary>
        /// 移动统筹无障碍版本[key]
        /// </summary>
        public string yxts_wzf_version { get; set; }
        /// <summary>
        /// 移动统筹成品兼容版本标志[key]
        /// </summary>
        public string yxts_ycsb_flag { get; set; }
        /// <summary>
        /// 混搭系统版本标志[key]
        /// </summary>
        public string hzc_flag { get; set; }
        #endregion
        #region "==========方法 Define==========="
        /// <summary>
        /// 构造函数
        /// </summary>
        public YcsbYZInfo()
        {
            // All fields start as empty strings rather than null, so a region loaded with missing
            // columns still reads as empty.
            dqdm = "";
            dqmc = "";
            // Each version is a string; comparing versions needs parsing elsewhere, since string
            // order differs from numeric order.
            sbxt_version = "";
            xtts_version = "";
            // ycsb_flag, yxts_ycsb_flag and hzc_flag are strings, not booleans; an empty value
            // means unset, not false.
            ycsb_flag = "";
            xmdm = "";
            xtts_plus_version = "";
            xtts_pro_version = "";
            xtts_a_version = "";
            // xtts_min_version is kept apart from the other versions; nothing here checks it
            // against them.
            xtts_min_version = "";
            xtts_wzf_version = "";
            // The mobile versions mirror the desktop set but lack a minimum-version field, so only
            // desktop has a lower bound here.
            yxts_version = "";
            yxts_plus_version = "";
            yxts_pro_version = "";
            yxts_a_version = "";
            yxts_wzf_version = "";
            yxts_ycsb_flag = "";
            hzc_flag = "";
        }
        #endregion
        public string Sbfs { get; set; }
        public string Swjgzzjgdm { get; set; }
        public string GATACCTNO { get; set; }
        public string HXLB { get; set; }
        public string MKQXPZ { get; set; }
        public string IsHackerProcess { get; set; }
        public string SZQYBH { get; set; }
        /// <summary>申报方式: "1" = agent declaration (034 IntegrationPlatViewModel.CommonInfo SetCommonInfo)</summary>
        public string SBFS { get; set; }
    }
}
