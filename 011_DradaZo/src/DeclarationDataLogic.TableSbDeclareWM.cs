/*
 * Builds the ordered list of table descriptors for a WM declaration and, separately, runs the
 * bookkeeping updates for a batch after it is declared. GetTableSbDeclareWM uses data checks to
 * decide which optional tables join the list and reports one of those checks back through isCksh.
 * SetDataDealWithWM runs its updates one after another, keyed by the declaration month and batch,
 * and finally reads the instance fields tb_bgd_pch and tb_bgd_je.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using System.Windows;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Schema;
using DradaZo;
using DetailEntities;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {


        /// <summary>
        /// The list always holds nine descriptors. The two TAX tables and AttachmentsDetails are
        /// added only when their checks pass, so the count ranges from 9 to 12. Returns null when
        /// any step throws.
        /// </summary>
        public List<DeclareWM> GetTableSbDeclareWM(string sb_ym, string sb_pc, ref bool isCksh)
        {
            try
            {
                DeclareWM declareWM_ImportGoodsDeclare = new DeclareWM("ImportGoodsDeclare", "进口商品备案申报表", "", null, DeclareType.MAIN, true);
                DeclareWM declareWM_ExportGoodsDeclare = new DeclareWM("ExportGoodsDeclare", "出口商品备案申报表", "1", null, DeclareType.MAIN, true);
                DeclareWM declareWM_CustomsDeclarationDeclare = new DeclareWM("CustomsDeclarationDeclare", "报关单申报表", "2", null, DeclareType.MAIN, true);
                DeclareWM declareWM_SettlementData = new DeclareWM("SettlementData", "结算表", "11", null, DeclareType.SUB, true);
                declareWM_SettlementData.BagType = BagTypeWM.无需打对象袋;
                DeclareWM declareWM_ContractData = new DeclareWM("ContractData", "合同表", "12", null, DeclareType.MAIN, true);
                DeclareWM declareWM_DeclareDocumentData = new DeclareWM("DeclareDocumentData", "通关单数据表", "15", null, DeclareType.MAIN, true);
                declareWM_ContractData.BagType = BagTypeWM.专项袋;
                declareWM_DeclareDocumentData.BagType = BagTypeWM.专项袋;
                DeclareWM declareWM_TAX_Export = new DeclareWM("TAX_Export", "出口配额证税率信息", "132", null, DeclareType.MAIN, true);
                DeclareWM declareWM_TAX_Import = new DeclareWM("TAX_Import", "进口配额证税率信息", "133", null, DeclareType.MAIN, true);
                declareWM_TAX_Export.BagType = BagTypeWM.专项袋;
                declareWM_TAX_Import.BagType = BagTypeWM.专项袋;
                DeclareWM declareWM_SettlementDataSource = new DeclareWM("SettlementDataSource", "货物分割单", "14", null, DeclareType.MAIN, true);
                DeclareWM declareWM_AttachmentsDetails = new DeclareWM("AttachmentsDetails", "支持文档", "22", null, DeclareType.SUB, true);
                // Only these two descriptors pass an extra column array, both naming GOODS_ID.
                DeclareWM declareWM_BGDSBZT_Import = new DeclareWM("BGDSBZT_Import", "进境", "142", null, DeclareType.SUB, true, new string[] { "GOODS_ID" }); //进境
                DeclareWM declareWM_BGDSBZT_Export = new DeclareWM("BGDSBZT_Export", "出境", "143", null, DeclareType.SUB, true, new string[] { "GOODS_ID" }); //出境
                // Descriptors not given a BagType here or above, the two BGDSBZT entries, keep
                // whatever the constructor sets.
                declareWM_ImportGoodsDeclare.BagType = BagTypeWM.无需打对象袋;
                declareWM_ExportGoodsDeclare.BagType = BagTypeWM.专项袋;
                declareWM_AttachmentsDetails.BagType = BagTypeWM.无需打对象袋;
                declareWM_CustomsDeclarationDeclare.BagType = BagTypeWM.专项袋;
                declareWM_SettlementDataSource.BagType = BagTypeWM.专项袋;
                List<DeclareWM> list = new List<DeclareWM>();
                list.Add(declareWM_ImportGoodsDeclare);
                list.Add(declareWM_ExportGoodsDeclare);
                list.Add(declareWM_CustomsDeclarationDeclare);
                list.Add(declareWM_SettlementData);
                list.Add(declareWM_ContractData);
                list.Add(declareWM_DeclareDocumentData);
                // Both TAX tables depend on this one check, so they are added or left out
                // together.
                if (new ZeroTaxRateDataCheck().IsHaveZeroRaxRate())
                {
                    list.Add(declareWM_TAX_Export);
                    list.Add(declareWM_TAX_Import);
                }
                list.Add(declareWM_BGDSBZT_Import);
                list.Add(declareWM_SettlementDataSource);
                // AttachmentsDetails goes between SettlementDataSource and BGDSBZT_Export when
                // this returns true.
                if (new IntelligentReportDataCheckLogic().ReadOptionXml())
                {
                    list.Add(declareWM_AttachmentsDetails);
                }
                list.Add(declareWM_BGDSBZT_Export);
                // isCksh is written only here, so if an earlier step throws, the caller's value
                // stays unchanged.
                isCksh = new IntelligentReportDataCheckLogic().isCksh_Wm();
                if (!isCksh)
                {
                    // These two tables stay in the list even when isCksh is false; only their
                    // ScFlag is cleared.
                    declareWM_ContractData.ScFlag = false;
                    declareWM_DeclareDocumentData.ScFlag = false;
                }
                return list;
            }
            catch (Exception ex)
            {
                // After logging, the method returns null, so callers must check for null before
                // using the list.
                CommonFunctions.WriteExceptionLog(ex, "DeclarationDataLogic.GetTableSbDeclareWM");
                return null;
            }
        }


        /// <summary>
        /// The steps run in a fixed order. If one throws, the later steps are skipped, earlier ones
        /// are not undone here, and the caller gets no signal beyond the log.
        /// </summary>
        public void SetDataDealWithWM(string sb_ym, string sb_pc)
        {
            string ewmcode = "";
            try
            {
                //更新核注清单编号为1
                UpdateSysInfoYsb(sb_ym, "1");
                //更新 对应表
                insert_sb_ysb("ContractData", "HTNO", sb_pc);
                // Each table is recorded against the batch sb_pc by its own key column.
                insert_sb_ysb("DeclareDocumentData", "XKZSXH", sb_pc);
                insert_sb_ysb("TAX_Export", "QUOTA_SEQNO", sb_pc);
                insert_sb_ysb("TAX_Import", "QUOTA_SEQNO", sb_pc);
                //更新报关单的原始申报编号，原二维码
                UpdateSbYmPcMt(sb_ym, sb_pc);
                // The code is computed once and then written twice, first per month and then to
                // the system info, so both places get the same value.
                ewmcode = ReturnEwmcode(CpinfoFlag());
                UpdEwmcode(sb_ym, ewmcode);
                UpdSysinfEwmcode(ewmcode);
                // The batch and amount come from instance fields rather than from sb_pc, so they
                // must already hold this batch's values.
                UpdateBgdSbzt(this.tb_bgd_pch, sb_ym, tb_bgd_je, "", "");
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "DeclarationDataLogic.SetDataDealWithWM");
            }
        }
    }
}
