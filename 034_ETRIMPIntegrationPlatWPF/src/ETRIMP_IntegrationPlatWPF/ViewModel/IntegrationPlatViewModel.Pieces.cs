// What the main view model's pieces .CommonInfo/.RefreshAndFeedback/.OpenWebPages/.VersionAndMessages/.RiskControlAndReminders use and no file declares (obfuscated fields and
// helpers), written from their uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using DradaZo;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using EvmeBex;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel
    {
        /// <summary>the audit/feedback logic the feedback readers and the printed feedback report use (.RefreshAndFeedback)</summary>
        private IntelligentBussinessInformationCheckScore _checkScore = new IntelligentBussinessInformationCheckScore();

        /// <summary>the daily risk-control window OpenRiskControlWindow (.RiskControlAndReminders) opens</summary>
        private RiskControl.View.RiskControl rcWin;

        /// <summary>the refresh the refresh timer runs on the dispatcher (.RefreshAndFeedback): every bound value is read again</summary>
        private void RefreshTimerTick()
        {
            RefreshStatus();
        }

        /// <summary>
        /// the assistant interface's names as SetCommonInfo (.CommonInfo) reads them: [3] the instant-message method,
        /// [5] the configuration key of XtaiQueryConfiguration's answer ("model"), [6] its failure key ("msg")
        /// </summary>
        private readonly List<string> xtaiCommonInfoList = new List<string> { "", "", "", "instantMessaging", "", "model", "msg" };

        /// <summary>the page shown first (2 = the assistant's page, whose information SetCommonInfo then queries)</summary>
        public int IndexPage { get; set; }

        /// <summary>whether this platform runs with the assistant (小图/艾金令) database</summary>
        private bool IsXtaiCurrPlatformDB()
        {
            return GlobalSystemParam.IsSelnoLixAI;
        }

        /// <summary>the assistant's configuration, read again (the assistant page)</summary>
        private void QueryAIjinglingInfo()
        {
            Dictionary<string, object> configuration = new PlatformProcessing().XtaiQueryConfiguration();
            object model;
            if (configuration.TryGetValue(xtaiCommonInfoList[5], out model) && model is Entities.AIjinglingConfigurationEntity)
            {
                GlobalSystemParam.XTTSAISettings = (Entities.AIjinglingConfigurationEntity)model;
            }
        }

        /// <summary>area 0230 (northern-area reporting): its compatibility mapping is stored as the area's setting</summary>
        private void JianRongduizhaoChange(PlatformProcessing platform)
        {
            new OptionXMLManager().SetOptionValue("JianRongduizhao", GlobalSystemParam.TheAreaCode);
        }

        /// <summary>
        /// the error-feedback files the server synchronises (comma-separated names): when one of them is in
        /// the program's folder, the lower-right reminder is shown
        /// </summary>
        private void GetCortentFromHZF(string fileNames)
        {
            bool any = fileNames.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(name => File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name.Trim())));
            if (any)
            {
                Application.Current.Dispatcher.Invoke(new Action(ShowLowerRightMsgRemind));
            }
        }

        /// <summary>the files kept in the cloud store (its account strings are hidden: CloudBackupLogic reads nothing)</summary>
        private void GetFile_Oss()
        {
            new CloudBackupLogic().GetCloudFileData();
        }

        /// <summary>the hourly status refresh SetCommonInfo starts</summary>
        private void TimerCurrentStatus_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(RefreshStatus));
        }

        /// <summary>the setting names SetCommonInfo writes the module permissions under</summary>
        private static class FrameworkCommonSetting
        {
            internal static class UserOptionXMLConstParam
            {
                internal const string FunctionModuleSettingsNode = "FunctionModuleSettings";
            }
        }

        /// <summary>the stored tables SetCommonInfo reads by name (SysinfKZ: the company extension settings)</summary>
        private static class JsonHelper
        {
            internal static IList<T> QueryData<T>(string tableName) where T : class, new()
            {
                return new DataOperate().QueryData<T>("select * from " + tableName);
            }
        }
    }
}
