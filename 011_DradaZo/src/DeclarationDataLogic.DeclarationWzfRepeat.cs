/*
 * Carries out a declaration pass for one sb_ym and sb_pc pair. Declaration_WZF first writes the
 * options and period into shared properties of DeclarationDataLogic. It then lists five table
 * descriptors, applies the sys_info and status updates, and passes the descriptors to
 * SC_TssbInfoNewWM for the result. It finishes by deleting the pair's YSB_CKSPLB, YSB_HD_CKD and
 * TAB_BACK rows through DelSbData_WZF.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Text;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// SbType is fixed to SB, so the mode strings given to SC_TssbInfoNewWM are "sb" and "SB".
        /// A null return means some step threw and the exception was logged.
        /// </summary>
        public object[] Declaration_WZF(string sb_ym, string sb_pc, string path, bool isAddCrypt, string caPwd,bool isHaveUp

            ,string isHaveMsg)
        {
            try
            {
                AddCrypt = isAddCrypt;
                CaPassword = caPwd;
                IsHaveUpLoad = isHaveUp;
                IsHaveUpLoadMsg = isHaveMsg;
                SbType = CommonEnum.SbType.SB;
                DeclarationMode = SbType.ToString();

                // GetTableSbDeclareWM_WZF takes this by ref without setting it, so the value stays
                // false.
                bool isCksh=false;
                DeclarePeriod = sb_ym;
                SbPc = sb_pc;
                //获取报关单表的信息
                List<DeclareWM> list = GetTableSbDeclareWM_WZF(sb_ym, sb_pc, ref isCksh);


                //数据处理 
                //无纸化
                SetDataDealWithWM_WZF(sb_ym, sb_pc);

                // The delete follows this call, so the YSB tables listed in the descriptors keep
                // this pair's rows until the result has been built.
                object[] objects;
                //构造单一窗口能接收的JSON
                objects = SC_TssbInfoNewWM(sb_ym, sb_pc, path, list, isCksh, SbType.ToString().ToLower(), SbType.ToString(), new string[] { });

                //删制作申报表
                DelSbData_WZF(sb_ym, sb_pc);
                return objects;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CDeclarationData_WZF-->申报操作失败");
                return null;
            }
        }
      


        /// <summary>
        /// Builds five DeclareWM descriptors, each naming a table and a second table name.
        /// declareCS alone has a null string array, and declareCS_ZZ alone is DeclareType.Dgd. Any
        /// exception is logged and null is returned.
        /// </summary>
        public List<DeclareWM> GetTableSbDeclareWM_WZF(string sb_ym, string sb_pc,ref bool isCksh)
        {
            try
            {
                //构造未发送从表
                DeclareWM declareCS = new DeclareWM("YB_CKSPLB", "YB_WZF_CKSPLB", "", null, DeclareType.Bgd, true, null, BagTypeWM.c1);

                //构造未发送主表
                DeclareWM declareWF = new DeclareWM("YB_HD_CKD", "YB_WZF_YB_HD_CKD", "", null, DeclareType.Bgd, true, new string[] { "参数|客户端|提单类型", "外部关联号" }, BagTypeWM.c2);

                //构造制作申报从表
                DeclareWM declareCS_ZZ = new DeclareWM("YSB_CKSPLB", "YB_WZF_CKSPLB_ZZ", "", null, DeclareType.Dgd, true, new string[] { "参数|客户端|提单类型", "外部关联号" }, BagTypeWM.c1);

                //构造制作申报主表
                DeclareWM declareWF_ZZ = new DeclareWM("YSB_HD_CKD", "YB_WZF_YB_HD_CKD_ZZ", "", null, DeclareType.Bgd, true, new string[] { "参数|客户端|提单类型", "外部关联号" }, BagTypeWM.c2);

                //构造制作申报主表 3月，该表出口和进口公用
                DeclareWM declareHD = new DeclareWM("YB_HD_CH_DWD", "YB_WZF_YB_HD_CH_DWD", "", null, DeclareType.Bgd, true, new string[] { "参数|客户端|提单类型", "外部关联号" }, BagTypeWM.c2);


                declareCS.BagType = BagTypeWM.c1;
                declareWF.BagType = BagTypeWM.c2;

                declareCS_ZZ.BagType = BagTypeWM.c1;
                declareWF_ZZ.BagType = BagTypeWM.c2;

                declareHD.BagType = BagTypeWM.c2;

                // The list ends up as YB_CKSPLB, YB_HD_CKD, YSB_CKSPLB, YSB_HD_CKD, then
                // YB_HD_CH_DWD.
                List<DeclareWM> list = new List<DeclareWM>();

                list.Add(declareCS);
                list.Add(declareWF);

                list.Add(declareCS_ZZ);
                list.Add(declareWF_ZZ);

                list.Add(declareHD);

                return list;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取报关单上传数据失败");
                return null;
            }

        }




        #region 三无纸化申报  成功后更新数据库表表、sys_info表

        /// <summary>
        /// 无纸化中申报后的处理
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        public void SetDataDealWithWM_WZF(string sb_ym, string sb_pc)
        {
            string ewmcode = null;
            try
            {
                UpdateSysInfoYsb(sb_ym, "1");
                // Reading the code once keeps the record and sys_info holding the same value.
                ewmcode = ReturnEwmcode(CpinfoFlag());

                //将正式的答复代码更新到ysb表中done_code
                UpdEwmcode(CommonEnum.SbType.SB.ToString(), ewmcode);
                //将正式的答复代码更新到sys_info表中

                UpdSysinfEwmcode(ewmcode);
                UpdateBgdSbzt(CommonEnum.SbType.SB.ToString(), "2", DeclareTables.YGD.TABLE_NAME, "", "");
                //将ygd状态更新为2（已申报）
            }
            catch (Exception er)
            {
                // Failures are logged and swallowed. Earlier updates in this method stay applied,
                // and the caller still builds and deletes.
                CommonFunctions.WriteExceptionLog(er, "申报成功后更新数据库表、sys_info表异常！");
            }
        }
        #endregion


        #region 无纸化方式下，最终发送成功后，删除当前申报表数据
        /// <summary>
        /// 当流程完成后，删除制作申报表数据
        /// </summary>
        public void DelSbData_WZF(string sb_ym, string sb_pc)
        {
            // The four deletes form one string and go to the database in a single ExecuteNonQuery
            // call. The trailing space on each Append keeps statements separated.
            StringBuilder deleteSql = new StringBuilder();
            deleteSql.Append("delete from TAB_BACK_YSB_HD_CKD ");
            // The match key is the eight columns concatenated, compared with the same
            // concatenation from YSB_HD_CKD rows of this pair with w_jlzt='0'.
            deleteSql.Append("where gqdm || ssr || sbqd || ckbj || spfzjgdm || wzsqbs || xgckdh || ckdh in ");
            deleteSql.Append("(select  gqdm || ssr || sbqd || ckbj || spfzjgdm || wzsqbs || xgckdh || ckdh from YSB_HD_CKD where sb_ym='{0}' and sb_pc='{1}' and w_jlzt='0') ");

            deleteSql.Append("delete from TAB_BACK_YSB_HD_CKDCB ");
            deleteSql.Append("where gqdm || ssr || sbqd || ckbj || spfzjgdm || wzsqbs || xgckdh || ckdh in ");
            deleteSql.Append("(select  gqdm || ssr || sbqd || ckbj || spfzjgdm || wzsqbs || xgckdh || ckdh from YSB_HD_CKD where sb_ym='{0}' and sb_pc='{1}' and w_jlzt='0') ");
            //删制作申报表
            deleteSql.Append("delete from YSB_CKSPLB where GQDM || BAGID || BBH || CPXH in ");
            deleteSql.Append("(select GQDM || BAGID || BBH || CPXH from YSB_HD_CKD where sb_ym='{0}' and sb_pc='{1}' and w_jlzt='0') ");
            // YSB_HD_CKD is cleared only after the other three deletes, since they select their
            // keys from it. In any other order those deletes would find nothing.
            deleteSql.Append("delete from YSB_HD_CKD where sb_ym='{0}' and sb_pc='{1}' and w_jlzt='0' ");

            // {0} and {1} take sb_ym and sb_pc in all four statements. With "X1" and "2", each
            // filter becomes sb_ym='X1' and sb_pc='2'.
            dataOperate.ExecuteNonQuery(string.Format(deleteSql.ToString(), sb_ym, sb_pc));
        }
        #endregion

    }
}
