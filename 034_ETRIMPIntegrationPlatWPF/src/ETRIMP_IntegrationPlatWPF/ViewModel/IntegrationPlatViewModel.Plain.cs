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
    /// Members the built pieces call that no first-commit piece declares, written plainly
    /// (.OpenWebPages's and .VersionAndMessages's members, once written here, now stand in those pieces).
    /// </summary>
    public partial class IntegrationPlatViewModel
    {
        /// <summary>called when the program opened from the message notice exits: the messages are read again</summary>
        private void OnOpenedApplicationExited()
        {
            QueryMessageList();
        }

        /// <summary>
        /// 打分 (the scoring task StartCheckingBussinessScore starts; the first-commit script name stands
        /// nowhere): the marking judgement of piece .VersionAndMessages, which deducts per check, fills MarkContent and ends the scoring.
        /// </summary>
        private void ETLScript(System.Text.StringBuilder builder)
        {
            MarkingBehaviorJudge();
        }
    }
}
