using System;

namespace Entities.WM.RiskControlEntities
{
    //销售合同变更表
    public class xmht_bgb : ParentClass
    {       
        /// <summary>
        /// Fields back the properties one to one; each setter assigns first and then notifies
        /// through the base class, so listeners always read the new value when the notification
        /// arrives.
        /// </summary>
        private string reportId;
        private string projectContractId;
        private string projectContractNo;
        private string contractName;
        private string reportStatus;
        private string reportContent;
        private string reportRemark;
        private DateTime? bgDate;
        private string applicantName;
        private DateTime? sqDate;
        private string creatorName;
        private DateTime? cjDate;
        private string approverName;
        private DateTime? spDate;
        private string approvalOpinion;
        private string spFlag;
        private string opUser;
        private DateTime? opDate;
        private string tzUser;
        private DateTime? tzDate;
        private string _note;
        private string _flag;
        private string fjName;

        /// <summary>
        /// 变更ID(主键)
        /// </summary>
        [Property("Key")]
        public string bg_id
        {
            get { return reportId; }
            set
            {
                reportId = value;
                // Primary key marked by the Property("Key") attribute above; notified as "bg_id",
                // not by the C# property name.
                base.NotifyPropertyChanged("bg_id");
            }
        }


        /// <summary>
        /// 出口合同ID
        /// </summary>
        public string xmht_id
        {
            get { return projectContractId; }
            set
            {
                projectContractId = value;
                base.NotifyPropertyChanged("xmht_id");
            }
        }

        /// <summary>
        /// 贸易合同号
        /// </summary>
        public string xmht_no
        {
            get { return projectContractNo; }
            set
            {
                projectContractNo = value;
                base.NotifyPropertyChanged("xmht_no");
            }
        }

        /// <summary>
        /// 合同名称
        /// </summary>
        public string ht_mc
        {
            get { return contractName; }
            set
            {
                contractName = value;
                base.NotifyPropertyChanged("ht_mc");
            }
        }

        /// <summary>
        /// 变更事项
        /// </summary>
        public string bg_sx
        {
            get { return reportStatus; }
            set
            {
                reportStatus = value;
                // Despite the name, this holds the change item and notifies as "bg_sx".
                base.NotifyPropertyChanged("bg_sx");
            }
        }

        /// <summary>
        /// 变更前内容
        /// </summary>
        public string bg_qnr
        {
            get { return reportContent; }
            set
            {
                reportContent = value;
                // Holds the content before the change, notified as "bg_qnr".
                base.NotifyPropertyChanged("bg_qnr");
            }
        }


        /// <summary>
        /// 变更后内容
        /// </summary>
        public string bg_hnr
        {
            get { return reportRemark; }
            set
            {
                // Holds the content after the change, notified as "bg_hnr"; together with
                // bg_qnr it forms the before and after pair.
                reportRemark = value;
                base.NotifyPropertyChanged("bg_hnr");
            }
        }

        /// <summary>
        /// 变更日期
        /// </summary>
        public DateTime? bg_date
        {
            get { return bgDate; }
            set
            {
                bgDate = value;
                // Dates are nullable; null is stored as given and still raises a notification.
                base.NotifyPropertyChanged("bg_date");
            }
        }

        /// <summary>
        /// 申请人
        /// </summary>
        public string sqr
        {
            get { return applicantName; }
            set
            {
                applicantName = value;
                base.NotifyPropertyChanged("sqr");
            }
        }

        /// <summary>
        /// 申请日期
        /// </summary>
        public DateTime? sq_date
        {
            get { return sqDate; }
            set
            {
                sqDate = value;
                base.NotifyPropertyChanged("sq_date");
            }
        }

        /// <summary>
        /// 初级人
        /// </summary>
        public string cjr
        {
            get { return creatorName; }
            set
            {
                creatorName = value;
                // First-review person, notified as "cjr"; its time is kept separately in cj_date.
                base.NotifyPropertyChanged("cjr");
            }
        }

        /// <summary>
        /// 初审时间
        /// </summary>
        public DateTime? cj_date
        {
            get { return cjDate; }
            set
            {
                cjDate = value;
                base.NotifyPropertyChanged("cj_date");
            }
        }

        /// <summary>
        /// 审批人
        /// </summary>
        public string spr
        {
            get { return approverName; }
            set
            {
                approverName = value;
                // Approver, approval date, opinion and sp_flag are independent setters; nothing
                // here ties the flag to the presence of an approver or date.
                base.NotifyPropertyChanged("spr");
            }
        }

        /// <summary>
        /// 审批日期
        /// </summary>
        public DateTime? sp_date
        {
            get { return spDate; }
            set
            {
                spDate = value;
                base.NotifyPropertyChanged("sp_date");
            }
        }

        /// <summary>
        /// 审批意见
        /// </summary>
        public string spyj
        {
            get { return approvalOpinion; }
            set
            {
                approvalOpinion = value;
                base.NotifyPropertyChanged("spyj");
            }
        }

        /// <summary>
        /// 审批标识
        /// </summary>
        public string sp_flag
        {
            get { return spFlag; }
            set
            {
                spFlag = value;
                // Approval flag is a free string; no allowed values are enforced in this class.
                base.NotifyPropertyChanged("sp_flag");
            }
        }

        /// <summary>
        /// 操作员
        /// </summary>
        public string op_user
        {
            get { return opUser; }
            set
            {
                opUser = value;
                base.NotifyPropertyChanged("op_user");
            }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime? op_date
        {
            get { return opDate; }
            set
            {
                opDate = value;
                base.NotifyPropertyChanged("op_date");
            }
        }

        /// <summary>
        /// 调整操作员
        /// </summary>
        public string tz_user
        {
            get { return tzUser; }
            set
            {
                tzUser = value;
                base.NotifyPropertyChanged("tz_user");
            }
        }

        /// <summary>
        /// 调整时间
        /// </summary>
        public DateTime? tz_date
        {
            get { return tzDate; }
            set
            {
                tzDate = value;
                base.NotifyPropertyChanged("tz_date");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string note
        {
            get { return _note; }
            set
            {
                _note = value;
                base.NotifyPropertyChanged("note");
            }
        }

        /// <summary>
        /// 状态注释
        /// </summary>
        public string flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                // Status note kept as a free string, separate from sp_flag.
                base.NotifyPropertyChanged("flag");
            }
        }

        /// <summary>
        /// 附件名称（一个或多个）
        /// </summary>
        public string fj_name
        {
            // May hold one or more attachment names in a single string; any separator format is
            // left to the callers.
            get { return fjName; }
            set
            {
                fjName = value;
                base.NotifyPropertyChanged("fj_name");
            }
        }

    }
}
