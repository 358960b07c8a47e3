/*
 * Defines an ApplicationException subtype that carries only a message, plus two static recorders:
 * one adds a date-stamped line to ExceptionToAbandon, worded by SubmitInfo.ExecTag; the other
 * passes the exception to CommonFunctions.WriteExceptionLog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CertificationEntities.SC;
using CertificationEntities.WM;
using static Entities.PlatFormEntities.SystemInfoEntities;
using Entities.PlatFormEntities.UserInformationEntities;
using ETRIMP_BusinessLogic;
using SyneTiaBizLogic.CertificationCollectingBizLogicProxys;
using ETRIMP_Common;
using ETRIMP_Common.CommonData;
using ETRIMP_Common.NewDataEntities;
using ElraDor.Helper;
using Microsoft.Reporting.WinForms;
using ElraDor.WPFControl;
using ElraDor.AppWindow;

namespace SyneTia.CertificationCollecting.Common
{
    /// <summary>
    /// 证明单据采集使用的异常公共类
    /// </summary>
    public class CertificationCollectingApplicationException : ApplicationException
    {
        /// <summary>
        /// 初始化CertificationCollectingApplicationException类的新实例
        /// </summary>
        /// <param name="ex">异常消息</param>
        public CertificationCollectingApplicationException(string ex) : base(ex)
        {

        }
        /// <summary>
        /// 写异常信息方法
        /// </summary>
        public static void CertificationCollecting_CUDException(Exception ex)
        {
            // ExecTag chooses the wording: 0 gives the asynchronous-call text, 1 the
            // data-change-failed text, and any other value adds nothing.
            int mark = SubmitInfo.ExecTag;
            if (mark == 0)
            {
                // The "d" format is the current culture's short date with no time of day, and
                // every entry ends in \r\n.
                ExceptionToAbandon.Add(DateTime.Now.ToString("d") + "< 异步调用出错,异常原因：" + ex.Message + " > " + "\r\n");
            }
            else if (mark == 1)
            {
                ExceptionToAbandon.Add(DateTime.Now.ToString("d") + "< 数据更改失败,异常原因：" + ex.Message + " > " + "\r\n");
            }
        }

        /// <summary>
        /// 写异常信息到日志方法
        /// </summary>
        /// <param name="ex">异常信息</param>
        public static void CertificationCollecting_ExceptionLog(Exception ex)
        {
            // The log source is the configured application name, not the exception's own Source.
            string exceptionSource = ConfigApp.AppName;
            CommonFunctions.WriteExceptionLog(ex, exceptionSource);
        }
    }
}
