namespace Entities.PlatFormEntities
{

    /// <summary>
    /// 企业扩展属性实体类
    /// </summary>
    public class EnterpriseKZEntity
    {
        /// <summary>
        /// 扩展属性标识
        /// </summary>
        private string sysinfKzId;
        /// <summary>
        /// 扩展属性标识
        /// </summary>
        public string sysinf_kz_ID
        {
            // Every member is a plain string with no checks, so null, empty or malformed values
            // are stored unchanged and any validation rests with the callers.
            set { sysinfKzId = value; }
            get { return sysinfKzId; }
        }
        /// <summary>
        /// 扩展属性类型
        /// </summary>
        private string kzType;
        /// <summary>
        /// 扩展属性类型
        /// </summary>
        public string kzlx
        {
            // The public name kzlx differs from the backing field kzType, so code that reads or
            // writes members by name has to use the property name.
            set { kzType = value; }
            get { return kzType; }
        }
        /// <summary>
        /// 扩展属性信息
        /// </summary>
        private string kzInfo;
        /// <summary>
        /// 扩展属性信息
        /// </summary>
        public string kz_info
        {
            set { kzInfo = value; }
            get { return kzInfo; }
        }
        /// <summary>
        /// 生效日期
        /// </summary>
        private string startDate;
        /// <summary>
        /// 生效日期
        /// </summary>
        public string st_date
        {
            // The effective date is kept as text, not as a DateTime, so no format is enforced and
            // ordering against end_date is never checked here.
            set { startDate = value; }
            get { return startDate; }
        }
        /// <summary>
        /// 失效日期
        /// </summary>
        private string endDate;
        /// <summary>
        /// 失效日期
        /// </summary>
        public string end_date
        {
            get { return endDate; }
            set { endDate = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string note
        {
            get { return remark; }
            set { remark = value; }
        }
        /// <summary>
        /// 申报标志
        /// </summary>
        private string sbFlag;
        /// <summary>
        /// 申报标志
        /// </summary>
        public string sb_flag
        {
            // The filing, review, validity and bsy flags are free strings with no fixed set of
            // values, and no flag affects any other member.
            set { sbFlag = value; }
            get { return sbFlag; }
        }
        /// <summary>
        /// 审核标志
        /// </summary>
        private string shFlag;
        /// <summary>
        /// 审核标志
        /// </summary>
        public string sh_flag
        {
            set { shFlag = value; }
            get { return shFlag; }
        }
        /// <summary>
        /// 有效标志
        /// </summary>
        private string validFlag;
        /// <summary>
        /// 有效标志
        /// </summary>
        public string flag
        {
            set { validFlag = value; }
            get { return validFlag; }
        }
        /// <summary>
        /// 备审余标志
        /// </summary>
        private string bsyFlag;
        /// <summary>
        /// 备审余标志
        /// </summary>
        public string bsy
        {
            set { bsyFlag = value; }
            get { return bsyFlag; }
        }
        /// <summary>
        /// 新增操作员
        /// </summary>
        private string addUserId;
        /// <summary>
        /// 新增操作员
        /// </summary>
        public string AddUserID
        {
            get { return addUserId; }
            set { addUserId = value; }
        }
        /// <summary>
        /// 新增时间
        /// </summary>
        private string addTime;
        /// <summary>
        /// 新增时间
        /// </summary>
        public string AddTime
        {
            get { return addTime; }
            set { addTime = value; }
        }
        /// <summary>
        /// 修改操作员
        /// </summary>
        private string updateUserId;
        /// <summary>
        /// 修改操作员
        /// </summary>
        public string UpdateUserID
        {
            get { return updateUserId; }
            set { updateUserId = value; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        private string updateTime;
        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime
        {
            get { return updateTime; }
            set { updateTime = value; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        private string entityName;
        /// <summary>
        /// 名称
        /// </summary>
        public string name
        {
            get { return entityName; }
            set { entityName = value; }
        }
    }
}
