using System;
using Entities;
using System.Data.SqlClient;

namespace Entities.PlatFormEntities
{
    /// <summary>
    /// 实体类：YqsbEntity 申报信息表
    /// </summary>
    [Serializable]
    public class YqsbEntity : ParentClass
    {
        /// <summary>
        /// 外勤申报流水号
        /// </summary>
        private string _yqsb_ID;

        /// <summary>
        /// 申报页码
        /// </summary>
        private string _sb_ym;

        /// <summary>
        /// 申报编号
        /// </summary>
        private string _sb_no;

        /// <summary>
        /// 报关单编号
        /// </summary>
        private string _bgd_no;

        /// <summary>
        /// 电子账册/清单编号
        /// </summary>
        private string _dlzm_no;

        /// <summary>
        /// 理精日期
        /// </summary>
        private DateTime _lj_date;

        /// <summary>
        /// 财码
        /// </summary>
        private string _cmcode;

        /// <summary>
        /// 财码名称
        /// </summary>
        private string _cmname;

        /// <summary>
        /// 异常原因
        /// </summary>
        private string _yqyy;

        /// <summary>
        /// 搜油异常原因
        /// </summary>
        private string _yqyy_name;

        /// <summary>
        /// 自用发票编号
        /// </summary>
        private string _zyfp_no;

        /// <summary>
        /// 发票编号
        /// </summary>
        private string _inv_no;

        /// <summary>
        /// 备注说明
        /// </summary>
        private string _note;

        /// <summary>
        /// 申报标记
        /// </summary>
        private string _sb_flag;

        /// <summary>
        /// 审核标记
        /// </summary>
        private string _sh_flag;

        /// <summary>
        /// 回退标记
        /// </summary>
        private string _flag;

        /// <summary>
        /// The add time is held as a string, not a DateTime, so no date format is enforced when it
        /// is stored.
        /// </summary>
        private string _AddTime;

        private string _UpdateTime;

        #region 属性（同时对应SQL语句的字段）

        /// <summary>
        /// 按规则生成,作为唯一主键,通过WEB可以查询该申报单
        /// </summary>
        [Property("Key")]
        public string yqsb_ID
        {
            get { return _yqsb_ID; }
            set { _yqsb_ID = value; }
        }

        /// <summary>
        /// 申报页码
        /// </summary>
        public string sb_ym
        {
            get { return _sb_ym; }
            set { _sb_ym = value; }
        }

        /// <summary>
        /// 申报编号
        /// </summary>
        public string sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; }
        }

        /// <summary>
        /// 报关单编号
        /// </summary>
        public string bgd_no
        {
            // Read-only. The declaration form number has no setter, so callers cannot change it
            // through this property.
            get { return _bgd_no; }
        }

        /// <summary>
        /// 财码
        /// </summary>
        public string cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; }
        }

        /// <summary>
        /// 财码名称
        /// </summary>
        public string cmname
        {
            get { return _cmname; }
            set { _cmname = value; }
        }

        /// <summary>
        /// 异常原因
        /// </summary>
        public string yqyy
        {
            get { return _yqyy; }
            set { _yqyy = value; }
        }

        /// <summary>
        /// 自用发票编号
        /// </summary>
        public string zyfp_no
        {
            get { return _zyfp_no; }
            set { _zyfp_no = value; }
        }

        /// <summary>
        /// 发票号
        /// </summary>
        public string inv_no
        {
            get { return _inv_no; }
            set { _inv_no = value; }
        }

        /// <summary>
        /// 备注信息
        /// </summary>
        public string note
        {
            get { return _note; }
            set { _note = value; }
        }

        /// <summary>
        /// 审核标志
        /// </summary>
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; }
        }

        /// <summary>
        /// 退回标志
        /// </summary>
        public string flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        public string AddTime
        {
            // Read-only. It returns whatever string is in the field, or null if the field was
            // never set.
            get { return this._AddTime; }
        }

        public string UpdateTime
        {
            get { return this._UpdateTime; }
        }

        #endregion

        public string dlzm_no
        {
            get { return this._dlzm_no; }
            set { this._dlzm_no = value; }
        }

        public DateTime lj_date
        {
            get { return this._lj_date; }
            set { this._lj_date = value; }
        }

        public string yqyy_name
        {
            get { return this._yqyy_name; }
            set { this._yqyy_name = value; }
        }
    }
}
