using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoDZViewModel : ElraDor.Helper.ObservableObject
    {
        public void Read_WMNewXML(object[] obj)
        {
            Dictionary<string, Declare> _dic = (Dictionary<string, Declare>)obj[0];
            System.Text.StringBuilder sb = (System.Text.StringBuilder)obj[1];
            int yfdInsertCount = 0;
            List<string> updateDeclareTypeLst = new List<string>();
            bool flag = false;
            foreach (var dic in _dic.Values)
            {
                if (dic.DeclareType.Length == 0)
                    continue;
                if (dic.DeclareType == "K24")
                    continue;
                if (dic.DeclareType == "B01" && _dic["B01"].Count == 0)
                    continue;
                if (dic.DeclareType == "C01" && _dic["C01"].Count == 0)
                    continue;
                updateDeclareTypeLst.Add(businessInfoCheckScore.GetDeleteSql(dic.DeclareType));
                if (dic.ds.Tables[0].Rows.Count == 0)
                    continue;
                yfdInsertCount++;
            }
            if (updateDeclareTypeLst.Count() > 0)
            {
                businessInfoCheckScore.Get_Sql_Query(updateDeclareTypeLst);
            }
            if (yfdInsertCount == 0)
                return;
            foreach (var dic in _dic.Values)
            {
                if (dic.ds != null && dic.ds.Tables.Count != 0 && dic.ds.Tables[0].Rows.Count != 0)
                {
                    DataTable dt = dic.ds.Tables[0].Clone();
                    try
                    {
                        if (dt.Columns.Contains("CPXUHAO"))
                        {
                            dt.Merge(dic.ds.Tables[0].Select("", "CPXUHAO").CopyToDataTable());
                        }
                        else
                        {
                            dt.Merge(dic.ds.Tables[0]);
                        }
                        DataTimeColumn_null(dt);
                        Update_vfp(dt, dic.DeclareType, ref flag);
                    }
                    finally
                    {
                        if (dt != null)
                        {
                            dt.Dispose();
                        }
                    }

                    if (flag)
                    {
                        sb.Append("申报类型：" + dic.DeclareName.PadLeft(13, '\u3000') + "  申报数量" + dic.ds.Tables[0].Rows.Count.ToString().PadLeft(6, ' ') + "\r\n");
                    }
                }
            }
            DataSet doubtfulDs = businessInfoCheckScore.GetDoubtfulData();
            if (doubtfulDs != null && doubtfulDs.Tables.Count != 0 && doubtfulDs.Tables[0].Rows.Count != 0)
            {
                bool? result = ETRIMP_MessageBoxWPF.Show(null, "申报单填报的计划减免信息序号" + doubtfulDs.Tables[0].Rows.Count + "已经存在,将不在下载！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                if (result == true)
                {
                    businessInfoCheckScore.SaveDoubtfulData(doubtfulDs.Tables[0]);
                }
            }
        }

        /// <summary>
        /// 提交申报单
        /// </summary>
        private void SubmitDeclaration()
        {
            try
            {
                if (isNewMode)
                {
                    if (loadDate != "" || loadTime != "")
                    {
                        //批次
                        if (lfWwz2YEi9().Tables[0].Rows[0]["pch"].ToString() != loadDate ||
                            lfWwz2YEi9().Tables[0].Rows[0]["jsdw"].ToString() != loadTime)
                        {
                            businessInfoCheckScore.UpdateBatch(loadDate, loadTime);
                        }
                    }
                    if (penaltyResult.Trim() != "")
                    {
                        if (businessInfoCheckScore.GetRecordCount("kc_xsqk_jhjkbghzb", "qymc='" + penaltyResult.Replace("'", "''") + "' and cphm=" + fineAmount) == 0)
                        {
                            businessInfoCheckScore.SaveReductionInfo(fineAmount, penaltyResult, "0");
                        }
                    }
                    scReadArgs[3] = true;
                    Read_SCNewXML(scReadArgs);
                }
                else
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    Read_WMNewXML(new object[] { declaresByItem, sb, applyCode });
                }
                if (!errflag)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "报表未创建或没有需要申报的进口数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                bool flag = false;
                try
                {
                    flag = Upd_fk_rdxx_xml(fk_path, false);
                    new ETRIMP_BusinessLogic.PlatformProcessing().Process();
                }
                catch
                {
                    flag = false;
                }
                GlobalSystemParam.SysinfKZList = reportDataCheckLogic.QueryData<Entities.PlatFormEntities.EnterpriseKZEntity>("上海ETRIMP平台");
                businessInfoCheckScore.SaveXml(applyCode, wyCenter);

                if (string.IsNullOrEmpty(lfWwz2YEi9().Tables[0].Rows[0]["jym"].ToString().Trim()))
                {
                    businessInfoCheckScore.UpdateByCode(skah);
                }
                businessInfoCheckScore.SaveCache(applyCode);

                if (isNewMode == false && summaryData.Tables["DATA"].Columns.Contains("gl") && summaryData.Tables["DATA"].Columns.Contains("slv"))
                {
                    string gl = summaryData.Tables["DATA"].Rows[0]["gl"].ToString();
                    string slv = summaryData.Tables["DATA"].Rows[0]["slv"].ToString();
                    businessInfoCheckScore.UpdateTaxMode(gl, slv);
                }
                bool guaranteeFlag = businessInfoCheckScore.IsGuaranteeBilling();
                if (flag || guaranteeFlag)
                {
                    cVq2iFANwR(businessInfoCheckScore.GetBillingData());
                }
                ETRIMP_Common.SysInformation.drzt = true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "提交申报单出错！");
            }
            finally
            {
                errflag = true;
            }
        }
    }
}
