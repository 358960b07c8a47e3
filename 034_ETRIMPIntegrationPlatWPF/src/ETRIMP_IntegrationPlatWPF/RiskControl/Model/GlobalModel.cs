/*
 * Holds a static lookup from entity names (keys prefixed DD_) to UI screen names. The static
 * constructor builds it once, and it is exposed through the read-only EntityToUIName field.
 * Several entities share one screen: for example, DD_BillDelay, DD_BillDelayALL and DD_ExportType
 * all map to WinFundReceptQuery. The mapping is therefore many-to-one and cannot be reversed
 * uniquely. The instance constructor does nothing, and all state is static and shared by every
 * caller.
 */
using System.Collections.Generic;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// 全局model
    /// </summary>
    public class GlobalModel
    {
        public GlobalModel()
        {
        }

        /// <summary>
        /// The static constructor runs once, before EntityToUIName is first read, so readers see
        /// the filled dictionary. Dictionary.Add throws on a repeated key, so a duplicate entry
        /// here would make the type fail to initialize.
        /// </summary>
        static GlobalModel()
        {
            //key：实体名称
            var entityToUIName = new Dictionary<string, string>();
            // Keys must stay unique but values may repeat: this entry and the next both resolve to
            // EjectRemittance.
            entityToUIName.Add("DD_YCSDepClearing", "EjectRemittance");
            entityToUIName.Add("DD_YCSContractClearing", "EjectRemittance");
            entityToUIName.Add("DD_YCSDepClearingAll", "EjectRemittanceQuery");
            entityToUIName.Add("DD_YCSState", "EjectRemittanceQuery");
            entityToUIName.Add("DD_YCSInterface", "SysInterfaceMan");
            entityToUIName.Add("DD_Person", "WinEmployee");
            entityToUIName.Add("DD_DeclareCheck", "OnlineDeclareCheck");
            entityToUIName.Add("DD_FundAchieveQuery", "WinFundReceptQuery");
            entityToUIName.Add("DD_BillDelay", "WinFundReceptQuery");
            entityToUIName.Add("DD_BillDelayALL", "WinFundReceptQuery");
            entityToUIName.Add("DD_ExportType", "WinFundReceptQuery");
            entityToUIName.Add("DD_ExportState", "WinExportStateQuery");
            entityToUIName.Add("DD_PayType", "WinExportStateQuery");
            entityToUIName.Add("DD_InsureBillQuery", "WinIsuranceDetailQuery");
            entityToUIName.Add("DD_InsuranceBillPrint", "WinIsuranceDetailsPrint");
            entityToUIName.Add("DD_InsureRegisterSum", "WinIsuranceDetailsPrint");
            entityToUIName.Add("DD_ExportNotify", "WinReleaseNotifyQuery");
            entityToUIName.Add("DD_ExportNotifyALL", "WinReleaseNotifyQuery");
            entityToUIName.Add("DD_VcardHead", "VcardBalanceQuery");
            // The ALL variant maps to a different screen here (VcardAB rather than
            // VcardBalanceQuery), unlike DD_BillDelayALL and DD_ExportNotifyALL, which share their
            // base entity's screen.
            entityToUIName.Add("DD_VcardHeadALL", "VcardAB");
            entityToUIName.Add("DD_HeadExSum", "WinExtractAndPaymentQuery");
            entityToUIName.Add("DD_HeadExType", "WinGetPayTypeQuery");
            entityToUIName.Add("DD_HeadType", "WinExtactTypeQuery");
            entityToUIName.Add("DD_HeadExHeader", "WinExtractApplyQuery");
            entityToUIName.Add("DD_HeadExDenunci", "WinExtractApplyAccuseQuery");
            entityToUIName.Add("DD_HeadExHeadService", "WinServiceAnserQuery");
            entityToUIName.Add("DD_HeadExState", "WinHeadState");
            entityToUIName.Add("DD_ExpenseLinkCouFisType", "WinCouFisTypeQuery");
            entityToUIName.Add("DD_Channel", "WinChannel");
            entityToUIName.Add("DD_ServicesAnalyzeView", "WinServiceAnalysisQuery");
            entityToUIName.Add("DD_ChannelYcsid", "WinChannelYcsid");
            entityToUIName.Add("DD_TonYuan", "WinBoundedWarehouse");
            entityToUIName.Add("DD_CommitBook164", "FormBook164");
            entityToUIName.Add("DD_CommitBook342", "Cusdec342Query");
            entityToUIName.Add("DD_ImportState", "WinBusinessProcessing");
            entityToUIName.Add("DD_ImportType", "BusinessType");
            entityToUIName.Add("DD_CicMapHead", "WinCicMapHeadQuery");
            entityToUIName.Add("DD_ServicesOrder", "WinServiceHandleQuery");
            entityToUIName.Add("DD_ServiceStatus", "WinServiceHandle");
            entityToUIName.Add("DD_ServicesResType", "WinServiceTypeQuery");
            entityToUIName.Add("DD_ServicesCompType", "WinServiceResultTypeQuery");
            entityToUIName.Add("DD_ServiceSalary", "WinPersonalServiceRate");
            entityToUIName.Add("DD_ServicesSalaryTotal", "WinServiceRate");
            entityToUIName.Add("DD_ServicesServicesOrderFine", "WinServiceDisposeAccuse");
            entityToUIName.Add("DD_QueueTask", "WinEvenQueueQuery");
            entityToUIName.Add("DD_ServicesOrderDispute", "WinInvolvedInMediationHandle");
            entityToUIName.Add("DD_QueueOrder", "WinEvenQueue");
            entityToUIName.Add("DD_ServiceTime", "WinServiceTime");
            entityToUIName.Add("DD_ServicesOrderReply", "WinSerAnswer");
            entityToUIName.Add("DD_ServicesBrCuledFileType", "WinServiceTestType");
            entityToUIName.Add("DD_ServicesBrCuledFile", "WinServiceTestFlight");
            // This key is present with an empty screen name, so TryGetValue returns true here
            // while the value names no screen.
            entityToUIName.Add("DD_ServicesOrderSatisfaction", "");
            entityToUIName.Add("DD_ServicesOrderSuspend", "WinServiceResultTypeQuery");
            // The field is set only after every entry is added, and being readonly it cannot be
            // reassigned later, though the dictionary it references stays mutable.
            EntityToUIName = entityToUIName;
        }

        /// <summary>
        /// 生意系实体 - UI界面映射字典
        /// </summary>
        public static readonly Dictionary<string, string> EntityToUIName;
    }
}
