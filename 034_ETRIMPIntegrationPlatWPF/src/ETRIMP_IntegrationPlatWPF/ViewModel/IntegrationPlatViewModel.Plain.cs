using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.AppWindow;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using ETRIMP_InterfaceClassLibraryLogic;
using EnterpriceCheck = WelriVel.EnterpriceCheck;
using EvmeBex;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// The members of the left-out pieces .10 (module openers) and .14 that the built pieces
    /// and the login call, written plainly (.4 and .5 are built; delete these on each piece's entry).
    /// </summary>
    public partial class IntegrationPlatViewModel
    {
        /// <summary>called when the program opened from the message notice exits: the messages are read again</summary>
        private void qFF6LMCio7h()
        {
            QueryMessageList();
        }

        /// <summary>
        /// 打分 (the scoring task StartCheckingBussinessScore starts; the first-commit scoring script
        /// stands nowhere): the collected text becomes the mark content and scoring ends.
        /// </summary>
        private void ETLScript(System.Text.StringBuilder builder)
        {
            try
            {
                MarkContent = builder.ToString();
            }
            finally
            {
                IsMarkScore = false;
            }
        }

        /// <summary>提示客户端的新版本: tells the user when the service's version differs from the local one.</summary>
        public void CheckNewVersion()
        {
            if (LoadeNeedToUpdateStatus())
            {
                ShowLowerRightMsgRemind();
            }
        }
    }
}
