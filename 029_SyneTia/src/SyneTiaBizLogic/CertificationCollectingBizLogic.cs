using System.Collections.Generic;
using System.Linq;
using ETRIMP_Common;
using System.Collections.ObjectModel;
using Entities;
using OnlineDeclarationAppAppBizLogic;
using TalviFen;

namespace SyneTiaBizLogic
{
    /// <summary>
    /// 证明单证采集 业务逻辑: the entity descriptions of XMLInfo/EntityInfo.xml (GetEntityProperty,
    /// GetEntityColums, LoadEntitiesDictionary) stand in TalviFen.BizXMLLogic and are taken from there;
    /// the audit-feedback readers stand in TalviFen.BizLogic, the system information in
    /// OnlineDeclarationAppAppBizLogic.DeclarationProgressBizLogic: the members below hand over to them.
    /// </summary>
    public partial class CertificationCollectingBizLogic : BizXMLLogic
    {
        /// <summary>读取审核生产企业反馈信息</summary>
        public ObservableCollection<T> ReadSCAuditingFeedbackDataList<T>()
        {
            return new BizLogic().ReadSCAuditingFeedbackDataList<T>();
        }

        /// <summary>读取审核外贸企业反馈信息</summary>
        public ObservableCollection<T> ReadWMAuditingFeedbackDataList<T>()
        {
            return new BizLogic().ReadWMAuditingFeedbackDataList<T>();
        }

        /// <summary>系统信息 (SysInformation.SysInfo)</summary>
        public void InitSysInfo()
        {
            new DeclarationProgressBizLogic().InitSysInfo();
        }

        // The declaration settings below are read as 042 DeclarationProgressBizLogic.AuditingFeedbackAndOnlinePre (not built there) reads them.
        private readonly EvmeBex.DataOperate dataOperate = new EvmeBex.DataOperate();

        private string CodeValue(string sql, string current)
        {
            object obj = dataOperate.QueryValue(sql);
            return obj != null ? obj.ToString() : current;
        }

        public string GetJsMode()
        {
            string jsMode = CodeValue("select v from t_tycode where dic_id='WM_DM132' AND D='Y' AND  code='0YS'", "");
            return CodeValue("select v from t_tycode where dic_id='WM_DM118' AND D='Y' AND  code='301'", jsMode);
        }

        public string GetFlglcd()
        {
            string flglcd = CodeValue("select v from t_tycode where dic_id='WM_DM130' AND D='Y' AND  code='3'", "");
            return CodeValue("select v from t_tycode where dic_id='WM_DM044' AND D='Y' AND  code='02'", flglcd);
        }

        public string GetJlMode()
        {
            return CodeValue("select v from t_tycode where dic_id='DZSWJBXX_DM021' AND D='Y' AND  code='0'", null);
        }

        public IList<YdCode> GetDZcodeShydfk()
        {
            return dataOperate.QueryData<YdCode>("SELECT [code] as ydcode, name as ytcode from [t_tycode] where dic_id = 'DZSWJBXX_DM002' and D='Y' and code='6' order by ydcode ");
        }

        /// <summary>读取审核生产企业反馈信息(打印): the same records as the screen lists</summary>
        public ObservableCollection<T> ReadSCAuditingFeedbackDataListPrint<T>()
        {
            return ReadSCAuditingFeedbackDataList<T>();
        }

        /// <summary>读取审核外贸企业反馈信息(打印)</summary>
        public ObservableCollection<T> ReadWMAuditingFeedbackDataListPrint<T>()
        {
            return ReadWMAuditingFeedbackDataList<T>();
        }

        /// <summary>读取反馈前: the system information the feedback print shows (SysInformation.SysInfo) is loaded</summary>
        public void ExcutSCByCore()
        {
            InitSysInfo();
        }

        /// <summary>单证领取联系方式: the competent tax office (SysInformation.SysInfo.Swjg_mc)</summary>
        public string GetContactInfo()
        {
            return SysInformation.SysInfo == null ? string.Empty : SysInformation.SysInfo.Swjg_mc ?? string.Empty;
        }

        /// <summary>反馈预警日期: the latest feedback date (dzydfk_info.fkrq)</summary>
        public string GetYJDate()
        {
            System.Data.DataSet ds = dataOperate.Query("dzydfk_info", new System.Tuple<string, EvmeBex.QueryCondition, object>[0]);
            return ds.Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => r["fkrq"].ToString()).DefaultIfEmpty(string.Empty).Max();
        }

        /// <summary>最大总包版本 (SysInformation.SysInfo.Maxverid); "N" when none is known</summary>
        public string GetMaxZBVersion()
        {
            string version = SysInformation.SysInfo == null ? null : SysInformation.SysInfo.Maxverid;
            return string.IsNullOrEmpty(version) ? "N" : version;
        }

        /// <summary>字段的取值范围: the codes of the code table (t_tycode) kept under the field's name</summary>
        public IEnumerable<string> GetEntityProperty(string fieldName)
        {
            System.Data.DataSet ds = dataOperate.Query("t_tycode", new[] { System.Tuple.Create("dic_id", EvmeBex.QueryCondition.等于, (object)fieldName) });
            return ds.Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => r["code"].ToString()).ToList();
        }
    }
}
