// Entities of the e-tax platform client (DDIT.OnlineDeclare), absent from the repository: the members
// are the ones the callers set and read; they travel as JSON under these names.
using System.Collections.Generic;
using Entities.PlatFormEntities;

namespace DDIT.OnlineDeclare.Entities.ETAX
{
    /// <summary>企业信息 sent with every request.</summary>
    public class CompanyInfo
    {
        public string cpcode { get; set; }
        public string uuid { get; set; }
        public string cpname { get; set; }
        public string shxy_no { get; set; }
        public string nsrdj { get; set; }
        public string sfzddl { get; set; }
        public string DJZCLX { get; set; }
        public string LoginName { get; set; }
        /// <summary>Carrier code, company number and name the customs message download sends.</summary>
        public string SCAC { get; set; }
        public string COMPNO { get; set; }
        public string COMPNAME { get; set; }

        /// <summary>Takes the company's numbers and name from the system info.</summary>
        public void SetCompanyinfoBySysInfo(SystemInfoEntities.SystemInfoEntity sysInfo)
        {
            if (sysInfo == null)
            {
                return;
            }
            cpcode = sysInfo.Cpcode;
            uuid = sysInfo.uuid;
            cpname = sysInfo.Cpname;
            shxy_no = sysInfo.Shxy_no;
            nsrdj = sysInfo.Nsrdj_no;
        }
    }

    /// <summary>Answer of the platform: CODE and MSG.</summary>
    public class ETaxResultEntity
    {
        public string CODE { get; set; }
        public string MSG { get; set; }
    }

    /// <summary>Answer of FK_SEL: state of a feedback request.</summary>
    public class ETaxFkStatuseEntity : ETaxResultEntity
    {
        public string fk_flag { get; set; }
        public string fk_msg { get; set; }
        public string filename { get; set; }
        /// <summary>State of the authenticated-invoice request (RZFP_SEL).</summary>
        public ETaxFpSelEntity FpSel { get; set; }
    }

    /// <summary>Flag and message of an authenticated-invoice request.</summary>
    public class ETaxFpSelEntity
    {
        public string flag { get; set; }
        public string msg { get; set; }
    }

    /// <summary>Answer of FP_Exist_Query: the invoices found with their authentication states.</summary>
    public class ETaxFpExistResultEntity : ETaxResultEntity
    {
        public List<ETaxFpExistItem> fpList { get; set; }
    }

    /// <summary>One invoice of FP_Exist_Query: code, number, date and the two authentication states.</summary>
    public class ETaxFpExistItem
    {
        public string fpDm { get; set; }
        public string invNo { get; set; }
        public string kprq { get; set; }
        public string rzfpcx { get; set; }
        public string xffpcx { get; set; }
    }

    /// <summary>Answer of FK_DOWN: the feedback file.</summary>
    public class ETaxFkResultEntity : ETaxResultEntity
    {
        /// <summary>The file, sent Base64-encoded in the JSON answer.</summary>
        public byte[] fileContent { get; set; }
    }

    /// <summary>One declared form (已申报) of ZSSB_LIST / GetTaxData.</summary>
    public class ETaxZSSBResultEntity
    {
        public string id { get; set; }
        public string filename { get; set; }
        public string zsindNo { get; set; }
        public string sssqQ { get; set; }
        public string zsxm { get; set; }
        public string sbxh { get; set; }
        public string shFlag { get; set; }
        public string body { get; set; }
        public string sbYm { get; set; }
        public string sbPc { get; set; }
        public string maildate { get; set; }
        public string lcId { get; set; }
        public string lcName { get; set; }
        public string lcslid { get; set; }
    }

    /// <summary>Answer of BGD_UP: the request's id.</summary>
    public class ETaxBgdSQResultEntity : ETaxResultEntity
    {
        public string UUID { get; set; }
    }

    /// <summary>Answer of BGD_SEL: the request's state flag and message.</summary>
    public class ETaxBgdStatuseEntity : ETaxResultEntity
    {
        public string COM_FLAG { get; set; }
        public string BODY { get; set; }
    }

    /// <summary>Answer of BGD_DOWN: the declaration file (content and name).</summary>
    public class ETaxBgdDownResultEntity : ETaxResultEntity
    {
        public string ATTACHMENT { get; set; }
        public string FILENAME { get; set; }
    }

    /// <summary>Answer of DLZM_QUERY: the agent-export certificates (代理出口证明) found.</summary>
    public class ETaxDlzmListResultEntity : ETaxResultEntity
    {
        public List<ETaxDlzmResultEntity> dlzmList { get; set; }
    }

    /// <summary>One agent-export certificate line of DLZM_QUERY, with the fields TelriRix's DlzmDownloadVM stores.</summary>
    public class ETaxDlzmResultEntity
    {
        public string uuid { get; set; }
        public string dlzmNo { get; set; }
        public string baNo { get; set; }
        public string bgdNo { get; set; }
        public string hxdNo { get; set; }
        public string htNo { get; set; }
        public string ljDate { get; set; }
        public string ym { get; set; }
        public string cpcode { get; set; }
        public string cpname { get; set; }
        public string wtCpcode { get; set; }
        public string wtCpname { get; set; }
        public string nsrdjNo { get; set; }
        public string nsrsbh { get; set; }
        public string shxyDm { get; set; }
        public string hgcode { get; set; }
        public string kacode { get; set; }
        public string gbcode { get; set; }
        public string tdcode { get; set; }
        public string cmcode { get; set; }
        public string cmname { get; set; }
        public string cmunit { get; set; }
        public string dwcode { get; set; }
        public string dwcode2 { get; set; }
        public string bgQnt { get; set; }
        public string bgQnt2 { get; set; }
        public string bicode { get; set; }
        public string cjfs { get; set; }
        public string cjbz { get; set; }
        public string cjzj { get; set; }
        public string ybAmt { get; set; }
        public string usdAmt { get; set; }
        public string rmbAmt { get; set; }
        public string yfFlag { get; set; }
        public string yfbz { get; set; }
        public string yfl { get; set; }
        public string bfFlag { get; set; }
        public string bfbz { get; set; }
        public string bfl { get; set; }
        public string zfFlag { get; set; }
        public string zfbz { get; set; }
        public string zfl { get; set; }
        public string note { get; set; }
    }

    public class ETaxZSSBListResultEntity : ETaxResultEntity
    {
        /// <summary>Code and text of the tax-data query answer (GetTaxData).</summary>
        public string msgCode { get; set; }
        public string msgInfo { get; set; }
        public List<ETaxZSSBResultEntity> ysbList { get; set; }
    }

    /// <summary>One pre-declaration form (预申报) of YSB_LIST.</summary>
    public class ETaxYsbResultEntity
    {
        public string id { get; set; }
        public string sbId { get; set; }
        public string filename { get; set; }
        public string sbYm { get; set; }
        public string sbPc { get; set; }
        public string shFlag { get; set; }
        public string body { get; set; }
        public string maildate { get; set; }
    }

    public class ETaxYsbListResultEntity : ETaxResultEntity
    {
        public List<ETaxYsbResultEntity> ysbList { get; set; }
    }

    /// <summary>Answer of YSB_RESULT: the declaration's review state.</summary>
    public class ETaxSbResultEntity : ETaxResultEntity
    {
        public string SBZT { get; set; }
        public string SBRESULTMSG { get; set; }
        public string SBJGMS { get; set; }
        public string SBRQ { get; set; }
    }

    /// <summary>One attached document (附列资料) of FLZL_SEL.</summary>
    /// <summary>Answer of the feedback inquiry: the feedback document's bytes.</summary>
    public class ETaxFkInquiryResultEntity : ETaxZSSBListResultEntity
    {
        public byte[] pdf416MessageBody { get; set; }
    }

    public class ETaxFlzlInfo
    {
        public string lcId { get; set; }
        public string subId { get; set; }
        public string slzlId { get; set; }
        public string slzlCode { get; set; }
        public string slzlName { get; set; }
        public string flzlCode { get; set; }
        public string flzlName { get; set; }
        public string slFlag { get; set; }
        public string bzFlag { get; set; }
        public string zfFlag { get; set; }
    }

    /// <summary>Answer of FLZL_UP: the platform's ids of the sent document.</summary>
    public class ETaxFlzlUpResultEntity : ETaxResultEntity
    {
        public string slzlId { get; set; }
        public string subId { get; set; }
    }

    public class ETaxFlzlQueryResultEntity : ETaxResultEntity
    {
        public List<ETaxFlzlInfo> flzlList { get; set; }
    }
}
