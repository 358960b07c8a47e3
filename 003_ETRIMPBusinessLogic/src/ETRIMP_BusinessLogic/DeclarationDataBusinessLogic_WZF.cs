/*
 * Defines the WZF variant of the declaration flow. It builds the table descriptors for a
 * declaration, finalizes a sent batch, deletes every row of a batch, and produces the AI
 * declaration message. The methods share instance fields such as SbYm, SbPc, isXtaiAllData and
 * SbType with the rest of the partial class. XtaiDeclareData sets those fields before calling
 * GetTableSbDeclare and ToDeclarationData. Failures are written to the exception log instead of
 * being rethrown, except in DelSbData_WZF, which has no try block.
 */
using EvmeBex;
using Entities;
using Entities.MatchingDocuments;
using System;
using System.Text;
using ETRIMP_Common;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_InterfaceClassLibraryLogic;


namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 申报数据业务逻辑
    /// 报文申报
    /// </summary>
    public partial class DeclarationDataBusinessLogic
    {
        /// <summary>
        /// 获取申报表数据
        /// </summary>
        public List<DeclareWM> GetTableSbDeclareWM_WZF(string sb_ym, string sb_pc, ref bool isCksh)
        {
            try
            {
                // Only the first descriptor passes an empty id column and no extra column pair.
                // Each of the others passes its own id column plus a two-element array of its
                // other-id and seqno columns. Only the outbound-reduction descriptor uses
                // DeclareType.DBF.
                DeclareWM wmDeclareWM = new DeclareWM(WmYCS.Dec_ws_jj, WmYCS.Dec_ws_jj_cp, "", null, DeclareType.ALL, true, null, BagTypeWM.NON);//进境
                DeclareWM wmDeclareWM_MX = new DeclareWM(WmYCS.Dec_ws_jj_mx, WmYCS.Dec_ws_jj_mx_cp, WmYCS.Dec_ws_jj_mx_id, null, DeclareType.ALL, true, new string[] { WmYCS.Dec_ws_jj_mx_other_id, WmYCS.Dec_ws_jj_mx_other_seqno }, BagTypeWM.MX);//进境物品序号
                DeclareWM wmDeclareWM_QD_REDUCE = new DeclareWM(WmYCS.Dec_ws_qd_reduce_jj, WmYCS.Dec_ws_qd_reduce_jj_cp, WmYCS.Dec_ws_qd_reduce_jj_id, null, DeclareType.DBF, true, new string[] { WmYCS.Dec_ws_qd_reduce_jj_other_id, WmYCS.Dec_ws_qd_reduce_jj_other_seqno }, BagTypeWM.NON);//舱单|出港核减
                DeclareWM CdDataWM = new DeclareWM(WmYCS.Dec_ws_cd, WmYCS.Dec_ws_cd_cp, WmYCS.Dec_ws_cd_id, null, DeclareType.ALL, true, new string[] { WmYCS.Dec_ws_cd_other_id, WmYCS.Dec_ws_cd_other_seqno }, BagTypeWM.MX);//舱单
                DeclareWM CdDataMxWM = new DeclareWM(WmYCS.Dec_ws_cd_mx, WmYCS.Dec_ws_cd_mx_cp, WmYCS.Dec_ws_cd_mx_id, null, DeclareType.ALL, true, new string[] { WmYCS.Dec_ws_cd_mx_other_id, WmYCS.Dec_ws_cd_mx_other_seqno }, BagTypeWM.MX);//舱单明细

                // Each assignment repeats the bag type already passed as that descriptor's last
                // constructor argument.
                wmDeclareWM.BagType = BagTypeWM.NON;
                wmDeclareWM_MX.BagType = BagTypeWM.MX;
                wmDeclareWM_QD_REDUCE.BagType = BagTypeWM.NON;
                CdDataWM.BagType = BagTypeWM.MX;
                CdDataMxWM.BagType = BagTypeWM.MX;
                // The list always holds five entries in this order: main, item detail, outbound
                // reduction, manifest, manifest detail.
                List<DeclareWM> listWM = new List<DeclareWM>();
                listWM.Add(wmDeclareWM);
                listWM.Add(wmDeclareWM_MX);
                listWM.Add(wmDeclareWM_QD_REDUCE);
                listWM.Add(CdDataWM);//舱单
                listWM.Add(CdDataMxWM);//舱单明细
                return listWM;
            }
            catch (Exception ex)
            {
                // A null return marks failure, so callers must check for null before using the
                // list.
                CommonFunctions.WriteExceptionLog(ex, "GetTableSbDeclareWM_WZF出错");
                return null;
            }

        }

        /// <summary>
        /// 设置申报表数据
        /// </summary>
        public void SetDataDealWithWM_WZF(string sb_ym, string sb_pc)
        {
            string errCode = null;
            try
            {
                // The steps run in sequence inside one try block. If any step throws, the later
                // ones are skipped and the caller is not told, because the exception is only
                // logged.
                Upd_sysInf_ysb(sb_ym, "BGDLX");
                // The code returned here is written unchanged to both the list table and the info
                // table, so the two stay consistent.
                errCode = ReturnEwmcode(CpinfoFlag());//JCY标识
                UpdEwmcode(CommonEnum.SbType.CD_QUD.ToString(), errCode);//更新申报表清单二维码
                UpdSysinfEwmcode(errCode);//更新申报表信息表的二维码
                //更新报关单发送状态
                UpdBgdSbztWM(WmYCS.Dec_table_sbdatab, WmYCS.Dec_ws_jj_mx_cp, SbztType.PROCESSING_COMPLETED, "", "");
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SetDataDealWithWM_WZF出错");
            }
        }

        /// <summary>
        /// 数据删除
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        public void DelSbData_WZF(string sb_ym, string sb_pc)
        {
            // All statements go into one SQL batch. Detail tables are cleared first, then header
            // tables, and Table_SBDataB last. Each subquery reads ids from Table_SBDataB, so
            // deleting it earlier would leave the later subqueries matching nothing.
            StringBuilder sql = new StringBuilder();
            //明细表
            //删除清单报文明细
            sql.Append($" delete from table0011 where    {WmYCS.Dec_ws_jj_mx_id} in( select {WmYCS.Dec_ws_jj_id} from {WmYCS.Dec_table_sbdatab} ");
            // The interpolated parts are resolved when appended. These plain strings keep the {0}
            // and {1} placeholders for the single string.Format call at the end.
            sql.Append(" where sbym='{0}' and  sbpc='{1}' and sbfx='IMPORT')");

            //删除舱单报文明细
            sql.Append($" delete from TABLE1011 where    {WmYCS.Dec_ws_cd_mx_id} in( select {WmYCS.Dec_ws_jj_id} from {WmYCS.Dec_table_sbdatab} ");
            // Unlike the list and inbound deletes, the manifest deletes have no sbfx='IMPORT'
            // filter, so they remove rows for the batch in every direction.
            sql.Append(" where sbym='{0}' and  sbpc='{1}' )");

            //删除进境报文明细
            sql.Append($" delete from table0010_mx where    {WmYCS.Dec_ws_jj_mx_id} in( select {WmYCS.Dec_ws_jj_id} from {WmYCS.Dec_table_sbdatab} ");
            sql.Append(" where sbym='{0}' and  sbpc='{1}' and sbfx='IMPORT')");

            //删除出港核减报文明细
            sql.Append($" delete from  {WmYCS.Dec_ws_qd_reduce_jj_mx_table} where    {WmYCS.Dec_ws_qd_reduce_jj_mx_id} in( select {WmYCS.Dec_ws_jj_id} from {WmYCS.Dec_table_sbdatab} ");
            sql.Append(" where sbym='{0}' and  sbpc='{1}'  and sbfx='IMPORT')");

            //报文表
            //删除清单
            sql.Append($" delete from TABLE0010 where {WmYCS.Dec_ws_jj_id} in(select {WmYCS.Dec_ws_jj_id} from {WmYCS.Dec_table_sbdatab} ");
            sql.Append(" where sbym='{0}' and  sbpc='{1}' and sbfx='IMPORT')");

            //删除舱单
            sql.Append($" delete from table1010 where {WmYCS.Dec_ws_cd_id} in(select {WmYCS.Dec_ws_jj_id} from {WmYCS.Dec_table_sbdatab} ");
            sql.Append(" where sbym='{0}' and  sbpc='{1}')");

            //删除舱单清单
            sql.Append($" delete from TABLE1022 where {WmYCS.Dec_ws_qd_id} in(select {WmYCS.Dec_ws_jj_id} from {WmYCS.Dec_table_sbdatab} ");
            sql.Append(" where sbym='{0}' and  sbpc='{1}')");

            //删除核减
            sql.Append($" delete from {WmYCS.Dec_ws_qd_reduce_jj_table} where {WmYCS.Dec_ws_qd_reduce_jj_id}  in(select {WmYCS.Dec_ws_jj_id} from {WmYCS.Dec_table_sbdatab} ");
            sql.Append(" where sbym='{0}' and  sbpc='{1}' and sbfx='IMPORT' )");

            //删除进境
            sql.Append($" delete from table0010_yj where {WmYCS.Dec_ws_jj_id} in(select {WmYCS.Dec_ws_jj_id} from {WmYCS.Dec_table_sbdatab} ");
            sql.Append(" where sbym='{0}' and  sbpc='{1}' and sbfx='IMPORT' )");

            //删除申报数据
            sql.Append(" delete from Table_SBDataB where SBYM ='{0}' and SBPC='{1}'");
            // A null month or batch becomes an empty string, and single quotes are doubled before
            // formatting. For example, A'B becomes A''B and stays inside the SQL literal.
            declarationDataOperate.Query(string.Format(sql.ToString(), (sb_ym ?? string.Empty).Replace("'", "''"), (sb_pc ?? string.Empty).Replace("'", "''")));
        }

        /// <summary>
        /// 小土AI 申报数据
        /// </summary>
        public string XtaiDeclareData(string _sbYm, string _sbPc, bool _isXtaiAllData)
        {
            // The method has three outcomes: an empty string when the old system type is active,
            // null on any exception, or the MRN otherwise.
            string Mrn = "";
            try
            {
                //初始化参数
                SbYm = _sbYm;
                SbPc = _sbPc;
                isXtaiAllData = _isXtaiAllData;

                // The fields above are already set even when this early return fires.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Old)
                {
                    return Mrn;
                }

                //参数                
                object[] arrayTableSbDeclare = GetTableSbDeclare();
                object[] sbjcData = sbjc_sc_new(arrayTableSbDeclare);

                CommonXmlManager c = new CommonXmlManager();
                //生成xml
                string n = c.GetExportPath();

                // Slot 5 stays null. Slots 1 and 3 take elements 1 and 2 of the sbjc_sc_new
                // result.
                object[] invokeobj = new object[6];
                invokeobj[0] = n;
                invokeobj[1] = sbjcData[1];
                DateTime dtime = DateTime.Now;
                // The timestamp is formatted with 24-hour time and no milliseconds.
                string date = dtime.ToString("yyyy-MM-dd HH:mm:ss");
                invokeobj[2] = date;
                invokeobj[3] = sbjcData[2];
                invokeobj[4] = "WZF";

                //类型
                SbType = CommonEnum.SbType.XT_AI;

                //转为查验申报数据
                object[] Object = ToDeclarationData(invokeobj);

                //返回报文报文的mrn
                Mrn = Object[0].ToString();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "XtaiDeclareData出错");
                return null;
            }
            return Mrn;
        }

    }
}
