/*
 * Loads one summary-ledger record for a declaration year-month and batch into the bindable
 * DataEntity, and writes the edited record back with a hand-built UPDATE statement. Callers set
 * sb_ym and sb_pc, then call SelectData, which fills DataEntity from the business logic object.
 * The confirm command then runs UpdateTshzData and closes the window passed as its parameter. Both
 * database paths go through the single bizAction instance created in the constructor. Errors from
 * loading or confirming are written to the exception log rather than passed to the UI.
 */
using DetailEntities.WM;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using System.Windows.Input;
using System.Windows;
using ETRIMP_Common;
using System.Web.Security;
using DetailEntities;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Collections;
using System.Windows.Forms;
using ETRIMP_BusinessLogic;
using WelveLio;
using CaldaNia;
using DDIT.OnlineDeclare;
using System.ServiceModel;
using System.Web;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 通关无纸化统计台账页面
    /// </summary>
    public class WinSummaryTableViemModel : ObservableObject
    {
        #region 私有变量
        /// <summary>
        /// Created once in the constructor and used for the query and for every SQL statement this
        /// view model executes.
        /// </summary>
        private readonly IntelligentReportDataCheckLogic bizAction;

        #endregion

        #region 公共变量
        /// <summary>
        /// Year-month and batch filter values. They are public fields rather than properties, so
        /// changing them raises no change notification, and they take effect only at the next
        /// SelectData call.
        /// </summary>
        public string sb_ym;
        public string sb_pc;


        private tshzb_info _tshzb_infos;
        /// <summary>
        /// 该页面加载的数据对象
        /// </summary>
        public tshzb_info DataEntity
        {
            get { return _tshzb_infos; }
            set
            {
                _tshzb_infos = value;
                // Notifies the bound view so it redraws whenever the record is replaced, including
                // when it is set to null.
                this.RaisePropertyChanged("DataEntity");
            }
        }

        #endregion

        #region 公共函数


        /// <summary>
        /// 查询数据（通过申报年月与批次）
        /// </summary>
        /// <param name="isHaveMx">是否加载查询到的数据</param>
        public void SelectData(bool isHaveMx)
        {


            // Exceptions are logged and swallowed, so on failure DataEntity keeps whatever value
            // it had before the call.
            try
            {
                IList<tshzb_info> li = new List<tshzb_info>();
                li = bizAction.SelectTshzData<tshzb_info>(sb_ym, sb_pc);
                // A null or empty result clears DataEntity. When several records match, only the
                // first is used.
                if (li != null && li.Any())
                {
                    if (isHaveMx)
                    {
                        DataEntity = li.First();
                    }
                    else
                    {
                        // With isHaveMx false the record is not shown. Instead, the configured
                        // statement is formatted with the first record's tshzb_ID and executed.
                        DataEntity = null;
                        bizAction.ExecuteSql(string.Format(Configs.UpdateSelectTshzbInfo, li.First().tshzb_ID));
                    }
                }
                else
                {
                    DataEntity = null;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "Error_Log");
            }




        }

        #endregion

        #region 绑定前台  命令

        /// <summary>
        ///更新数据库
        /// </summary>
        public void UpdateTshzData()
        {
            // A null note is written as an empty string. If DataEntity itself is null, this line
            // throws, and qrduBtn_Click catches and logs the exception.
            var note = DataEntity.note == null ? string.Empty : DataEntity.note;

            // Builds the SET clause: placeholders 0 to 67 take the escaped entity values in the
            // order listed below, each wrapped in quotes. The rate columns are computed in SQL,
            // and each falls back to 0 when its divisor is 0. For example, with INV_NUM 4,
            // DLZM_NUM 2, HXD_NUM 4 and BGD_NUM 5, BGD_NUM_RATE is (10 / 5 - 1) * 100 = 100.
            var pc_sql = string.Format(@"sqb_num = '{0}' ,ckjl_num = '{1}'  ,inv_num = '{2}'  ,ck_amt = '{3}'  ,bgd_num = '{4}' 
,dlzm_num = '{5}'  ,hxd_num = '{6}'  ,sh_amt = '{7}'  ,yq_num = '{8}'  ,qtck_num = '{9}'  ,jhsqb_num = '{10}'  ,jhjl_num = '{11}' 
,zyfp_num = '{12}'  ,zzjk_num = '{13}'  ,xfjk_num = '{14}'  ,fpd_num = '{15}'  ,zysp_num = '{16}'  ,amt_hw = '{17}' ,amt_fw = '{18}' 
,amt = '{19}' ,se = '{20}' ,zzs_se_hw = '{21}'  ,zzs_se_fw = '{22}'  ,zzs_se = '{23}'  ,xfs_se = '{24}'  ,ts_amt = '{25}'  ,zzs_ts_hw = '{26}' 
,zzs_ts_fw = '{27}'  ,zzs_ts_amt = '{28}'  ,xfs_ts_amt = '{29}'  ,byzz_hw = '{30}'  ,byzz_fw = '{31}'  ,byzz_amt = '{32}'  ,byxf_amt = '{33}'  ,byss_amt = '{34}',bnzz_hw = '{35}'
,bnzz_fw = '{36}'  ,bnzz_amt = '{37}'  ,bnxf_amt = '{38}'  ,bnss_amt = '{39}'  ,dlck_num = '{40}'  ,dlck_rec = '{41}'  ,dljk_num = '{42}'  ,dljk_rec = '{43}'
,jljg_num = '{44}'  ,jljg_rec = '{45}'  ,ydk_amt = '{46}'  ,znx_num = '{47}'  ,znx_rec = '{48}'  ,lljg_num = '{49}' ,lljg_rec = '{50}'  ,lljghx_num = '{51}'  ,lljghx_rec = '{52}'
,tgbs_num = '{53}'  ,tgbs_rec = '{54}'  ,bbgd_num = '{55}'  ,bbgd_rec = '{56}'  ,bhxd_num = '{57}'  ,bhxd_rec = '{58}'  ,bdlzm_num = '{59}'  ,bdlzm_rec = '{60}' 
,hjcp_num = '{61}'  ,hjcp_rec = '{62}'  ,dz1_num = '{63}'  ,dz1_rec = '{64}'  ,dz2_num = '{65}'  ,dz2_rec = '{66}',
BGD_NUM_RATE = CASE WHEN BGD_NUM <> 0 THEN ((ifnull(INV_NUM,0) + ifnull(DLZM_NUM,0) + ifnull(HXD_NUM,0)) / BGD_NUM - 1) * 100 ELSE 0 END, 
INV_NUM_RATE = CASE WHEN INV_NUM <> 0 THEN (ifnull(DLZM_NUM,0) / ifnull(INV_NUM,0) - 1) * 100 ELSE 0 END, 
CKJL_NUM_RATE = CASE WHEN CKJL_NUM <> 0 THEN ((ifnull(INV_NUM,0) + ifnull(HXD_NUM,0)) / ifnull(CKJL_NUM,0) - 1) * 100 ELSE 0 END, 
SQB_NUM_RATE = CASE WHEN SQB_NUM <> 0 THEN (ifnull(JHSQB_NUM,0) / ifnull(SQB_NUM,0) - 1) * 100 ELSE 0 END, 
CK_AMT_RATE = CASE WHEN (ifnull(AMT,0) + ifnull(SE,0)) <> 0 THEN ( (ifnull(SH_AMT,0) + ifnull(ZZS_TS_AMT,0) + ifnull(QTCK_NUM,0) + ifnull(XFS_TS_AMT,0)) / (ifnull(AMT,0) + ifnull(SE,0)) - 1) * 100
ELSE 0 END, 
ZYFP_NUM_RATE = CASE WHEN ZYFP_NUM <> 0 THEN ((ifnull(ZZJK_NUM,0) + ifnull(XFJK_NUM,0)) / ifnull(ZYFP_NUM,0) - 1) * 100 ELSE 0 END, 
JHJL_NUM_RATE = CASE WHEN JHJL_NUM <> 0 THEN (ifnull(CKJL_NUM,0) / ifnull(JHJL_NUM,0) - 1) * 100 ELSE 0 END, 
note = '{67}'", EscapeSqlValues(DataEntity.cksqb_num, DataEntity.ckjl_num, DataEntity.inv_num, DataEntity.ck_amt, DataEntity.bgd_num,
           DataEntity.dlzm_num, DataEntity.hxd_num, DataEntity.sh_amt, DataEntity.yq_num, DataEntity.qtck_num, DataEntity.jhsqb_num, DataEntity.jhjl_num,
           DataEntity.zyfp_num, DataEntity.zzjk_num, DataEntity.xfjk_num, DataEntity.fpd_num, DataEntity.zysp_num, DataEntity.amt_hw, DataEntity.amt_fw, DataEntity.amt, DataEntity.se,
           DataEntity.zzs_se_hw, DataEntity.zzs_se_fw, DataEntity.zzs_se, DataEntity.xfs_se, DataEntity.ts_amt, DataEntity.zzs_ts_hw, DataEntity.zzs_ts_fw, DataEntity.zzs_ts_amt, DataEntity.xfs_ts_amt,
           DataEntity.byzz_hw, DataEntity.byzz_fw, DataEntity.byzz_amt, DataEntity.byxf_amt, DataEntity.byss_amt, DataEntity.bnzz_hw, DataEntity.bnzz_fw, DataEntity.bnzz_amt, DataEntity.bnxf_amt, DataEntity.bnss_amt,
           DataEntity.dlck_num, DataEntity.dlck_rec, DataEntity.dljk_num, DataEntity.dljk_rec, DataEntity.jljg_num, DataEntity.jljg_rec, DataEntity.ydk_amt, DataEntity.znx_num, DataEntity.znx_rec, DataEntity.lljg_num, DataEntity.lljg_rec, DataEntity.lljghx_num,
           DataEntity.lljghx_rec, DataEntity.tgbs_num, DataEntity.tgbs_rec, DataEntity.bbgd_num, DataEntity.bbgd_rec, DataEntity.bhxd_num, DataEntity.bhxd_rec, DataEntity.bdlzm_num, DataEntity.bdlzm_rec, DataEntity.hjcp_num, DataEntity.hjcp_rec,
           DataEntity.dz1_num, DataEntity.dz1_rec, DataEntity.dz2_num, DataEntity.dz2_rec, note));



            string sql = string.Empty;


            sql = sql + "UPDATE dsj_dsd_tshzb_info SET "  + pc_sql;
            // The modification time comes from the database clock, and the row is matched on the
            // escaped tshzb_ID of the loaded entity.
            sql = sql + @",QA_XGSJ = NOW() WHERE tshzb_ID = '" + EscapeSqlValue(DataEntity.tshzb_ID) + "';";
          

            bizAction.ExecuteSql(sql);
            
        }

        /// <summary>
        /// Escapes each argument in turn, so the results stay in the same order as the format
        /// placeholders they fill.
        /// </summary>
        private static object[] EscapeSqlValues(params object[] values)
        {
            return values.Select(v => (object)EscapeSqlValue(v)).ToArray();
        }

        /// <summary>
        /// Null becomes an empty string, so a null numeric field is written as ''. Backslashes and
        /// single quotes are both doubled, so a'b\c becomes a''b\\c.
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("\\", "\\\\").Replace("'", "''");
        }



        #endregion


        #region 绑定事件

        /// <summary>
        /// 取消 ，返回列表
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // A new command is created on each read, and the bound window arrives as the
                // command parameter.
                return new RelayCommand<Window>(a => our_close(a));
            }
        }
        /// <summary>
        /// A null window is ignored, so the command does nothing when no parameter is bound.
        /// </summary>
        private static void our_close(Window a)
        {
            if (a != null)
            {
                a.Close();
            }
        }
        /// <summary>
        /// 更新
        /// </summary>
        public ICommand QrduBtnClick
        {
            get
            {
                return new RelayCommand<Window>(a => qrduBtn_Click(a));
            }
        }

        /// <summary>
        /// The window closes only after the update returns. If the update throws, the exception is
        /// logged and the window stays open with the edits intact.
        /// </summary>
        private void qrduBtn_Click(Window a)
        {
            try
            {
                UpdateTshzData();
                if (a != null)
                {
                    a.Close();
                }
               
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "Error_Log");
            }
        }
        #endregion
        /// <summary>
        /// 构造函数，初始化数据库连接
        /// </summary>
        public WinSummaryTableViemModel()
        {

            bizAction = new IntelligentReportDataCheckLogic();
            sb_ym = string.Empty;
            sb_pc = string.Empty;
            // An empty entity gives the bindings an object to read before SelectData runs.
            DataEntity = new tshzb_info();

        }
    }
}
