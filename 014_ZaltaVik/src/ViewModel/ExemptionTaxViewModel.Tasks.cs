// The submit and cancel tasks ExemptionTaxViewModel.SubmitAndCancel starts (RunSubmit, RunCancelStaging) and the small
// members its helpers call (RequeryAfterSubmit, RequeryAfterCancel, IsYcsblshInfo): they stood nowhere. Each task
// runs the steps .SubmitAndCancel's helpers hold (busy indicator, the platform's "msg" = "1" answer, the notices, the
// requery). The platform that takes 初审打回 (submit) and 注销暂存 (cancel) is an outside service: its answer
// comes from its stand-in (stubs/DeclarationPlatform), which refuses, so the tasks report the failure their
// helpers name.
using System;
using System.Collections.Generic;
using System.Windows;
using Entities.YCSBEntities;

namespace ZaltaVik.ViewModel
{
    public partial class ExemptionTaxViewModel
    {
        /// <summary>提交 (the list's 提交 button)</summary>
        public System.Windows.Input.ICommand SubmitCommand
        {
            get { return new ElraDor.Helper.RelayCommand(SubmitDeclaration); }
        }

        private readonly DeclarationPlatform.DeclarationPlatformClient _declarationPlatform = new DeclarationPlatform.DeclarationPlatformClient();

        /// <summary>提交 (started by SubmitDeclaration)</summary>
        private void RunSubmit()
        {
            Application.Current.Dispatcher.Invoke(new Action(BeginWait1));
            try
            {
                Dictionary<string, string> result = _declarationPlatform.Submit(currentRecord.YcsblshNo);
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
        private void RunCancelStaging()
        {
            Application.Current.Dispatcher.Invoke(new Action(BeginWait2));
            try
            {
                Dictionary<string, string> result = _declarationPlatform.CancelStaging(currentRecord.YcsblshNo);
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
        private void RequeryAfterSubmit()
        {
            MDTQuery();
        }

        /// <summary>After a cancel: re-read the list.</summary>
        private void RequeryAfterCancel()
        {
            MDTQuery();
        }

        /// <summary>A row of the list.</summary>
        private static bool IsYcsblshInfo(object item)
        {
            return item is YcsblshInfo;
        }
    }
}
