using System.Net.Mail; //邮件
using System.Data; //数据集

namespace ETRIMP_BusinessLogic { //邮件实体模型类

    /// <summary>
    /// 邮件实体模型类
    /// 整合发邮件必需的信息字段
    /// </summary>
    public class EmailModel {
        public string[] EMailToAddress { get; set; }          //主送地址
        public string[] EMailToUserName { get; set; }    //主送人姓名
        public string[] EMailToCcAddress { get; set; }       //抄送地址
        public string EMailTitle { get; set; }             //邮件标题
        public string EMailBoby { get; set; }              //邮件正文
        public string[] EMailAttachments { get; set; }        //邮件附件
        public string nsrdj_no { get; set; }                 //纳税人代码
        public string name { get; set; }                          //企业名称
        public string khxx_ID { get; set; }                          //内部唯一ID
        /// <summary>构造函数
        /// </summary>
        public EmailModel() {
            // Body starts as an empty string rather than null, so string operations on it work
            // before anything is assigned; an empty body marks that there is nothing to send.
            this.EMailBoby = "";           //默认为没有要发送的邮件信息
            // Every new model carries this default subject until a caller replaces it.
            this.EMailTitle = "大井干箱客户通知平台的信息推送。";
        }

    } //class EmailModel


}
