using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Entities;
using ETRIMP_Common;
using ElraDor.Model;

namespace DradaZo.YearEndSettlement
{
    /// <summary>
    /// 本文件为部署云应用文件
    /// 本地EPmap反馈下载
    /// </summary>
    public class YearEndSettleMiddleLogic
    {
        OnlineDownloadLogic onlineDownlaodLogic;//在线下载
        IntelligentBussinessInformationCheckScore iBussinessInformationCheckScore;//比对智能商务版
        ExportBrokerCertification exportBrokerCertification;//出口退税代办资格管理平台
        MxDataBackstageLogic mxDataLogic;//明细后台
        public YearEndSettleMiddleLogic()
        {
            // 初始化在线下载
            onlineDownlaodLogic = new OnlineDownloadLogic();
            // 初始化退单文件
            iBussinessInformationCheckScore = new IntelligentBussinessInformationCheckScore();
            // 初始化代办资格系统对接
            exportBrokerCertification = new ExportBrokerCertification();
            // 初始化后台接口
            mxDataLogic = new MxDataBackstageLogic();
        }

        #region 反馈下载
        /// <summary>
        /// 反馈下载
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="areacode"></param>
        /// <param name="sbym"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity FeedbackDownloadSC(string cpcode, string areacode, string sbym)
        {
            InterfaceResultEntity rtnEntity = new InterfaceResultEntity();
            try
            {
                rtnEntity = (InterfaceResultEntity)onlineDownlaodLogic.FeedbackDownload(cpcode, sbym, CommonEnum.YZQFKTypeEnum.出口退单, "");
                if (rtnEntity.code == "1" && rtnEntity.msg != CommonEnum.InterfaceResultCodeEnum.调用云接口失败.ToString())
                {
                    rtnEntity = (InterfaceResultEntity)iBussinessInformationCheckScore.ReadInAuditingFeedbackFile(rtnEntity.body.ToString());
                }
            }
            catch (Exception e)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, "Feedback ");
                rtnEntity.code = 0.ToString();
                rtnEntity.msg = CommonEnum.InterfaceResultCodeEnum.退单反馈XML文件解析失败.ToString() + "反馈下载失败：" + e.Message;
            }
            return rtnEntity;
        }

        /// <summary>
        /// 反馈下载--外贸出运
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="areacode"></param>
        /// <param name="sbym"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity FeedbackDownloadWM(string cpcode, string areacode, string sbym)
        {
            InterfaceResultEntity rtnEntity = new InterfaceResultEntity();
            try
            {
                rtnEntity = (InterfaceResultEntity)onlineDownlaodLogic.FeedbackDownload(cpcode, sbym, CommonEnum.YZQFKTypeEnum.出口退单, "");
                if (rtnEntity.code == "1" && rtnEntity.msg != CommonEnum.InterfaceResultCodeEnum.调用云接口失败.ToString())
                {
                    rtnEntity = (InterfaceResultEntity)iBussinessInformationCheckScore.ReadInAuditingFeedbackFile(rtnEntity.body.ToString());
                }
            }
            catch (Exception e)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, "WaiMaoSC ");
                rtnEntity.code = 0.ToString();
                rtnEntity.msg = CommonEnum.InterfaceResultCodeEnum.退单反馈XML文件解析失败.ToString() + "反馈下载失败：" + e.Message;
            }
            return rtnEntity;
        }

        #endregion

        #region 报关单

        /// <summary>
        /// 报关单下载
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="kakmm"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity BGDDownload(string cpcode, string kakmm, string startTime, string endTime, string bgdNo)
        {
            InterfaceResultEntity rtnEntity = new InterfaceResultEntity();
            try
            {
                rtnEntity = (InterfaceResultEntity)onlineDownlaodLogic.BGDDownload(cpcode, kakmm, startTime, endTime, bgdNo);
            }
            catch (Exception e)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, "BGDDownload ");
                rtnEntity.code = 0.ToString();
                rtnEntity.msg = CommonEnum.InterfaceResultCodeEnum.退单反馈XML文件解析失败.ToString() + "反馈下载失败：" + e.Message;
            }
            return rtnEntity;
        }

        #endregion

        #region 代理证明
        /// <summary>
        /// 代理证明下载
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="areacode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="dlzmNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity DLZMDownload(string cpcode, string areacode, string startTime, string endTime, string dlzmNo)
        {
            InterfaceResultEntity rtnEntity = new InterfaceResultEntity();
            try
            {
                DateTime sTime = Convert.ToDateTime(startTime);
                startTime = sTime.ToString("yyyyMMdd");
                DateTime eTime = Convert.ToDateTime(endTime);
                endTime = eTime.ToString("yyyyMMdd");
                rtnEntity = (InterfaceResultEntity)onlineDownlaodLogic.DLZMDownload(cpcode, startTime, endTime, dlzmNo);
                if (rtnEntity.code == "1" && rtnEntity.msg != CommonEnum.InterfaceResultCodeEnum.调用云接口失败.ToString())
                {
                    rtnEntity = (InterfaceResultEntity)exportBrokerCertification.DLZMXmlToDataSet(rtnEntity.body.ToString());
                }
            }
            catch (Exception e)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, "DLZMDownload ");
                rtnEntity.code = 0.ToString();
                rtnEntity.msg = "代理证明下载处理失败：";
            }
            return rtnEntity;
        }

        /// <summary>
        /// 代理证明查询（判断类型，决定是否要下载代理证明）
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity DLZMCheck(string startTime, string endTime)
        {
            InterfaceResultEntity rtnEntity = new InterfaceResultEntity();
            try
            {
                rtnEntity = (InterfaceResultEntity)exportBrokerCertification.DLZMCheckCmcodeType(startTime, endTime);
            }
            catch (Exception e)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, "DLZMCheck ");
                rtnEntity.code = 0.ToString();
                rtnEntity.msg = CommonEnum.InterfaceResultCodeEnum.退单反馈XML文件解析失败.ToString() + "反馈下载失败：" + e.Message;
            }
            return rtnEntity;
        }
        #endregion

        #region 发票
        /// <summary>
        /// 发票下载
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="areacode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity FPDownload(string cpcode, string areacode, string startTime, string endTime)
        {
            InterfaceResultEntity rtnEntity = new InterfaceResultEntity();
            try
            {
                DateTime sTime = Convert.ToDateTime(startTime);
                startTime = sTime.ToString("yyyyMMdd");
                DateTime eTime = Convert.ToDateTime(endTime);
                endTime = eTime.ToString("yyyyMMdd");
                rtnEntity = (InterfaceResultEntity)onlineDownlaodLogic.FPDownload(cpcode, startTime, endTime);
            }
            catch (Exception e)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, "FPDownload ");
                rtnEntity.code = 0.ToString();
                rtnEntity.msg = "发票下载处理失败：";
            }
            return rtnEntity;
        }



        #endregion


        #region  反馈处理
        /// <summary>
        /// 对照单反馈下载
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="areacode"></param>
        /// <param name="sbym"></param>
        /// <param name="dztype"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity DZFeedbackDownload(string cpcode, string areacode, string sbym, ETRIMP_Common.CommonEnum.YcsbDzType dztype)
        {
            InterfaceResultEntity rtnEntity = new InterfaceResultEntity();
            try
            {
                rtnEntity = (InterfaceResultEntity)onlineDownlaodLogic.FeedbackDownload(cpcode, sbym, CommonEnum.YZQFKTypeEnum.对照单, dztype.ToString());
                if (rtnEntity.code == "1" && rtnEntity.msg != CommonEnum.InterfaceResultCodeEnum.调用云接口失败.ToString())
                {
                    rtnEntity = (InterfaceResultEntity)iBussinessInformationCheckScore.ReadInAuditingFeedbackFile(rtnEntity.body.ToString());
                }
            }
            catch (Exception e)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, "Feedback ");
                rtnEntity.code = 0.ToString();
                rtnEntity.msg = CommonEnum.InterfaceResultCodeEnum.退单反馈XML文件解析失败.ToString() + "反馈下载失败：" + e.Message;
            }
            return rtnEntity;
        }
        #endregion

        #region 本地相关查询

        #region 报关单查询
        /// <summary>
        /// 未申报报关单查询
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity UndeclareBGDQuery(string startTime, string endTime, string bgdNo)
        {
            return (InterfaceResultEntity)mxDataLogic.UndeclareBGDQuery(startTime, endTime, bgdNo);
        }

        /// <summary>
        /// 报关单数量查询
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity QueryBgdCount(string startTime, string endTime, string bgdNo)
        {
            return (InterfaceResultEntity)mxDataLogic.QueryBgdCount(startTime, endTime, bgdNo);
        }

        /// <summary>
        /// 报关单检查
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity BGDCheckSC(string startTime, string endTime)
        {
            List<string> tdcodeList = new List<string>();
            List<string> taxRebateList = new OptionXmlCommon().GetIsTaxRebateByTdcodes();
            taxRebateList.ForEach(item =>
            {
                string[] parts = item.Trim().Split(',');
                if (parts.Length > 3 && parts[3].ToUpper() == CryptoUtilities.CryptoHelpers.DecryptString(145076))
                {
                    tdcodeList.Add(parts[0].ToString());
                }
            });
            bool optionValue = false;
            bool.TryParse((string)new OptionXmlCommon().GetXmlElementValue(CryptoUtilities.CryptoHelpers.DecryptString(91406)), out optionValue);
            return mxDataLogic.BGDCheck(false, startTime, endTime, tdcodeList, optionValue);
        }

        /// <summary>
        /// 报关单检查-外贸出运
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity BGDCheckWM(string startTime, string endTime)
        {
            List<string> tdcodeList = new List<string>();
            List<string> taxRebateList = new OptionXmlCommon().GetIsTaxRebateByTdcodes();
            taxRebateList.ForEach(item =>
            {
                string[] parts = item.Trim().Split(',');
                if (parts.Length > 3 && parts[3].ToUpper() == CryptoUtilities.CryptoHelpers.DecryptString(145076))
                {
                    tdcodeList.Add(parts[0].ToString());
                }
            });
            return mxDataLogic.BGDCheck(true, startTime, endTime, tdcodeList, false);
        }

        /// <summary>
        /// 无信息查询-外贸出运
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity WuxxInforQuery(string startTime, string endTime, string bgdNo)
        {
            return (InterfaceResultEntity)mxDataLogic.WuxxInforQueryWM(startTime, endTime, bgdNo);
        }

        /// <summary>
        /// 无信息查询
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity WuxxInforQuerySC(string startTime, string endTime, string bgdNo)
        {
            return (InterfaceResultEntity)mxDataLogic.WuxxInforQuerySC(startTime, endTime, bgdNo);
        }
        #endregion

        #region 代理证明查询
        /// <summary>
        /// 代理证明查询
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="dlzmNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity DLZMQuery(string startTime, string endTime, string dlzmNo)
        {
            return (InterfaceResultEntity)mxDataLogic.DLZMQuery(startTime, endTime, dlzmNo);
        }

        /// <summary>
        /// 代理证明数量查询
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="dlzmNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity QueryDLZMCount(string startTime, string endTime, string dlzmNo)
        {
            return (InterfaceResultEntity)mxDataLogic.QueryDLZMCount(startTime, endTime, dlzmNo);
        }
        #endregion

        #region 未抄单数据查询
        /// <summary>
        /// 申报未抄单数据查询
        /// </summary>
        /// <param name="sbym"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity DeclareNotFeedbackDataQuerySC(string sbym, string startTime, string endTime)
        {
            return mxDataLogic.DeclareNotFeedbackDataQuery(false, sbym, startTime, endTime, "");
        }

        /// <summary>
        /// 申报未抄单数据查询-外贸出运
        /// </summary>
        /// <param name="sbym"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity DeclareNotFeedbackDataQueryWM(bool isWm, string sbym, string sbpc, string startTime, string endTime)
        {
            return mxDataLogic.DeclareNotFeedbackDataQuery(true, sbym, startTime, endTime, sbpc);
        }
        #endregion

        #region 递延退税数据明细
        /// <summary>
        /// 递延退税-数据明细
        /// </summary>
        /// <param name="sbym"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity DeferTaxRefundQuerySC(string sbym)
        {
            return mxDataLogic.DeferTaxRefundQuery(false, sbym, "");
        }

        /// <summary>
        /// 递延退税-数据明细-外贸出运
        /// </summary>
        /// <param name="sbym"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity DeferTaxRefundQueryWM(string sbym, string sbpc)
        {
            return mxDataLogic.DeferTaxRefundQuery(true, sbym, sbpc);
        }
        #endregion

        #region 该年度是否已经进行过历史核销连连对
        /// <summary>
        /// 该年度是否已经进行过历史核销连连对
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity IsHXBySbym(string year)
        {
            InterfaceResultEntity rtnEntity = new InterfaceResultEntity();
            try
            {
                rtnEntity = (InterfaceResultEntity)mxDataLogic.JljgQueryCount(year);
                if (rtnEntity.code == "1")
                {
                    if (bool.Parse(rtnEntity.body.ToString()) == true)
                    {
                        rtnEntity.body = "已经进行过历史核销连连对";
                    }
                    else
                    {
                        rtnEntity.body = "未进行历史核销连连对";
                    }
                }
                return rtnEntity;
            }
            catch (Exception e)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, "Check ");
                rtnEntity.code = 0.ToString();
                rtnEntity.msg = CommonEnum.InterfaceResultCodeEnum.退单反馈XML文件解析失败.ToString() + "反馈下载失败：" + e.Message;
            }
            return rtnEntity;
        }
        #endregion

        #region 已申报报关单查询
        /// <summary>
        /// 已申报报关单查询
        /// </summary>
        /// <param name="isWm"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity DeclareBGDQuery(bool isWm, string startTime, string endTime, string bgdNo)
        {
            return !isWm ? DeclareBGDQuerySC(startTime, endTime, bgdNo) : DeclareBGDQueryWM(startTime, endTime, bgdNo);
        }

        /// <summary>
        /// 已申报报关单查询-非外贸出运
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity DeclareBGDQuerySC(string startTime, string endTime, string bgdNo)
        {
            return (InterfaceResultEntity)mxDataLogic.DeclareBGDQuery(false, startTime, endTime, bgdNo);
        }

        /// <summary>
        /// 已申报报关单查询-外贸出运
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity DeclareBGDQueryWM(string startTime, string endTime, string bgdNo)
        {
            return (InterfaceResultEntity)mxDataLogic.DeclareBGDQuery(true, startTime, endTime, bgdNo);
        }
        #endregion

        #region 退税数据列表
        /// <summary>
        /// 退税数据列表
        /// </summary>
        /// <param name="isWm"></param>
        /// <param name="sbym"></param>
        /// <param name="sbpc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity TaxRefundAmtQuery(bool isWm, string sbym, string sbpc = "")
        {
            return !isWm ? TaxRefundAmtQuerySC(isWm, sbym) : TaxRefundAmtQueryWM(isWm, sbym, sbpc);
        }

        /// <summary>
        /// 退税数据列表-非外贸出运
        /// </summary>
        /// <param name="isWm"></param>
        /// <param name="sbym"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity TaxRefundAmtQuerySC(bool isWm, string sbym)
        {
            return mxDataLogic.TaxRefundAmtQuery(false, sbym, "");
        }

        /// <summary>
        /// 退税数据列表-外贸出运
        /// </summary>
        /// <param name="isWm"></param>
        /// <param name="sbym"></param>
        /// <param name="sbpc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity TaxRefundAmtQueryWM(bool isWm, string sbym, string sbpc)
        {
            return mxDataLogic.TaxRefundAmtQuery(true, sbym, sbpc);
        }
        #endregion

        #region 判断是否需将历史核销结果账套﻿
        /// <summary>
        /// 判断是否需将历史核销结果账套
        /// </summary>
        /// <param name="isWm"></param>
        /// <param name="sbym"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity IsNeedLLHXBySbym(bool isWm, string sbym)
        {
            return !isWm ? IsNeedLLHXBySbymSC(sbym) : IsNeedLLHXBySbymWM(sbym);
        }

        /// <summary>
        /// 判断是否需将历史核销结果账套
        /// </summary>
        /// <param name="sbym"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity IsNeedLLHXBySbymSC(string sbym)
        {
            return mxDataLogic.IsNeedLLHXBySbym(false, sbym);
        }

        /// <summary>
        /// 判断是否需将历史核销结果账套
        /// </summary>
        /// <param name="sbym"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InterfaceResultEntity IsNeedLLHXBySbymWM(string sbym)
        {
            return mxDataLogic.IsNeedLLHXBySbym(true, sbym);
        }
        #endregion

        #region 清税报告明细数据--指定账套对应取值
        /// <summary>
        /// 清税报告明细数据
        /// </summary>
        /// <param name="isWm"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, List<YearEndSettleEntity>> QsbgMxData(bool isWm, string startTime, string endTime)
        {
            Dictionary<string, List<YearEndSettleEntity>> rtnDic = new Dictionary<string, List<YearEndSettleEntity>>();
            // 退单错误
            List<YearEndSettleEntity> listtdCW = new List<YearEndSettleEntity>();
            InterfaceResultEntity rentityTDCW = mxDataLogic.GetSettlementsByDeclarationNo(startTime, endTime, "");
            if (rentityTDCW.code == "1")
            {
                listtdCW = (List<YearEndSettleEntity>)rentityTDCW.body;
            }
            int tdcw = 1;
            listtdCW.ForEach(c => c.Column1 = tdcw++.ToString());
            List<YearEndSettleEntity> listNotAudit = new List<YearEndSettleEntity>();
            if (!isWm)
            {
                // 商务未审核
                List<YearEndSettleEntity> listTdCWSC = new List<YearEndSettleEntity>();
                InterfaceResultEntity rentityTDCWSC = mxDataLogic.GetSettlementsByDeclarationNoFiltered(startTime, endTime, "");
                if (rentityTDCWSC.code == "1")
                {
                    listTdCWSC = (List<YearEndSettleEntity>)rentityTDCWSC.body;
                }
                int tdcwsc = 1;
                listTdCWSC.ForEach(c => c.Column1 = tdcwsc++.ToString());
                // 工贸商务未审核
                List<YearEndSettleEntity> listGmWs = new List<YearEndSettleEntity>();
                if (ETRIMP_Common.GlobalSystemParam.ModulePermissions.Split(',').Contains("GMSWSH"))
                {
                    InterfaceResultEntity rtentityGmWsh = mxDataLogic.GetSettlementsByLoadingListNo(startTime, endTime, "");
                    if (rtentityGmWsh.code == "1")
                    {
                        listGmWs = (List<YearEndSettleEntity>)rtentityGmWsh.body;
                    }
                    int gmws = 1;
                    listGmWs.ForEach(c => c.Column1 = gmws++.ToString());
                }
                rtnDic.Add("SC", listTdCWSC);
                rtnDic.Add("BGD", listGmWs);
            }
            else
            {
                // 外贸商务未审核
                List<YearEndSettleEntity> listNotAuditWM = new List<YearEndSettleEntity>();
                InterfaceResultEntity rentityTDCWWM = mxDataLogic.GetSettlementsByDeclarationNumbers(startTime, endTime, "");
                if (rentityTDCWWM.code == "1")
                {
                    listNotAuditWM = (List<YearEndSettleEntity>)rentityTDCWWM.body;
                }
                int tdcwwm = 1;
                listNotAuditWM.ForEach(c => c.Column1 = tdcwwm++.ToString());
                rtnDic.Add("SC", listNotAuditWM);
            }
            rtnDic.Add("ERROR", listtdCW);
            rtnDic.Add("GmUnAudit", listNotAudit);
            return rtnDic;
        }
        #endregion
        #endregion
    }
}
