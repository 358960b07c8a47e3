// The submit and cancel tasks ExemptionTaxViewModel.7 starts (yCMStjXxbx, twTSat5QRo) and the small
// members its helpers call (EY7S9CaR8V, LqNS4ymQLJ, YfkaoOeEiysvkV6wpIo): they stood nowhere. Each task
// runs the steps .7's helpers hold (busy indicator, the "msg" = "1" answer, the notices, the requery).
// What the tax office is told was revealed nowhere: the tasks write the declaration's review state
// (ycsblshInfo.shzt, through 042 UpdYcshlshShzt) with the outcome the notices name.
using System;
using System.Collections.Generic;
using System.Windows;
using Entities.YCSBEntities;

namespace ZaltaVik.ViewModel
{
    public partial class ExemptionTaxViewModel
    {
        /// <summary>审核状态: 初审打回 (the submit's notice), 注销暂存 (the cancel's notice)</summary>
        internal const string ShztSubmitted = "初审打回";
        internal const string ShztCancelled = "注销暂存";

        /// <summary>Writes the review state of the current declaration; the answer as the helpers read it.</summary>
        internal Dictionary<string, string> WriteDeclarationState(string shzt)
        {
            bool ok = RnCNV0inCL.UpdYcshlshShzt(kJ6ND3K0MW.ycsblsh_ID, shzt);
            return new Dictionary<string, string> { { "msg", ok ? "1" : "0" } };
        }

        /// <summary>提交 (started by SubmitDeclaration)</summary>
        private void yCMStjXxbx()
        {
            Application.Current.Dispatcher.Invoke(new Action(BeginWait1));
            try
            {
                Dictionary<string, string> result = WriteDeclarationState(ShztSubmitted);
                if (HasMsgKey(result) && IsMsgSuccess(result))
                {
                    Application.Current.Dispatcher.Invoke(new Action(ShowRejectSucceededMsg));
                    RunPendingTask();
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => ExceptionHelper.HandleBizException(new Exception(), OnlineDeclarationExceptionHelper.Exception_SubmitErrer)));
                }
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() => ExceptionHelper.HandleBizException(ex, OnlineDeclarationExceptionHelper.Exception_SubmitErrer)));
            }
            Application.Current.Dispatcher.Invoke(new Action(EndWait1));
        }

        /// <summary>注销 (started by CancelDeclaration)</summary>
        private void twTSat5QRo()
        {
            Application.Current.Dispatcher.Invoke(new Action(BeginWait2));
            try
            {
                Dictionary<string, string> result = WriteDeclarationState(ShztCancelled);
                if (HasMsgKeyOnCancel(result) && IsMsgSuccessOnCancel(result))
                {
                    Application.Current.Dispatcher.Invoke(new Action(ShowCancelStagingSucceeded));
                    RunFollowUpTask();
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(ShowCancelStagingFailed));
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "CancelDeclaration");
                Application.Current.Dispatcher.Invoke(new Action(ShowCancelStagingFailed));
            }
            Application.Current.Dispatcher.Invoke(new Action(EndWait2));
        }

        /// <summary>After a submit: re-read the list.</summary>
        private void EY7S9CaR8V()
        {
            MDTQuery();
        }

        /// <summary>After a cancel: re-read the list.</summary>
        private void LqNS4ymQLJ()
        {
            MDTQuery();
        }

        /// <summary>A row of the list.</summary>
        private static bool YfkaoOeEiysvkV6wpIo(object item)
        {
            return item is YcsblshInfo;
        }
    }
}
