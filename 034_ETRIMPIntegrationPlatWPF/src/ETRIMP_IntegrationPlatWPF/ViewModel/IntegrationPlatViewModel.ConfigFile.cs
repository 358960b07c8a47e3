/*
 * Resets the integration platform's screen to its login frame, writes a default options file,
 * hides a second frame and looks up resource strings by numeric id. A static constructor creates
 * the shared cancellation token source once for the type. InitConfigFile hands a batch of resource
 * strings to CloseDetailAndOnline. It then shows the login frame, clears the shared login view
 * model's phone, company list, progress and count, sets that view model as LoginViewModel and
 * finally requests the server address.
 */
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Entities;
using System.Collections.ObjectModel;
using ETRIMP_Common;
using System.Net.Mail;
using ETRIMP_BusinessLogic;
using System.Net.Sockets;
using ETRIMP_IntegrationPlatWPF.Model;
using System.ServiceModel;
using DDIT.OnlineDeclare;
using System.ServiceModel.Description;
using ElraDor.Model;
using Entities.PlatFormEntities;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.ServersControl.View;
using DetailEntities;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Windows.Shell;
using ETRIMP_InterfaceClassLibraryLogic;
using DradaZo;
using Newtonsoft.Json;
using System.Windows.Forms.Integration;
using System.Runtime;
using System.Linq.Expressions;
using System.Threading;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using System.Timers;
using static ETRIMP_IntegrationPlatWPF.Model.CheckDataBase;
using ETRIMP_IntegrationPlatWPF;
using System.ServiceModel.Channels;
using System.Xml.Serialization;
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        static IntegrationPlatViewModel()
        {
            // Runs once, before the type is first used, so CancellationToken holds a source before
            // any instance method needs it.
            CancellationToken = new CancellationTokenSource();
        }
        private void InitConfigFile()
        {
            // Strings are fetched by id and passed together to CloseDetailAndOnline, in the order
            // of the ids below.
            List<string> listInitLog = new List<string>();
            listInitLog.Add((string)GetString(186434));
            listInitLog.Add((string)GetString(186340));
            listInitLog.Add((string)GetString(144552));
            listInitLog.Add((string)GetString(97702));
            listInitLog.Add((string)GetString(179934));
            listInitLog.Add((string)GetString(144648));
            listInitLog.Add((string)GetString(144396));
            listInitLog.Add((string)GetString(77106));
            listInitLog.Add((string)GetString(186156));
            listInitLog.Add((string)GetString(186992));
            listInitLog.Add((string)GetString(62460));
            CloseDetailAndOnline(listInitLog);
            FramVisibility = Visibility.Visible;
            // All these resets go to the single shared instance, so anything else holding it sees
            // the cleared phone, company list, progress and count.
            UserCtrlNewLoginVM.instance.FramVisibility = Visibility.Visible;
            UserCtrlNewLoginVM.instance.Phone = "";
            UserCtrlNewLoginVM.instance.CompanyManageVM.QyxxItemsSource = new ObservableCollection<khda_info>();
            SetProgressValue(UserCtrlNewLoginVM.instance, 0);
            SetZsqyshlNum(UserCtrlNewLoginVM.instance, 0);
            LoginViewModel = UserCtrlNewLoginVM.instance;
            // Runs last, after the login view model has been reset and assigned.
            GetServerIPAndPost((UserCtrlNewLoginVM)LoginViewModel);
        }
        private static void WriteDefaultSetting()
        {
            // Builds the common option XML and saves it under the two resource strings, which are
            // passed without a cast.
            SaveXml(CreateOptionXmlCommon(), GetString(187046), GetString(144828));
        }
        private void HideFrame2()
        {
            FramVisibility2 = Visibility.Collapsed;
        }
        /// <summary>
        /// Returns object, so callers that need text cast the result, as InitConfigFile does.
        /// </summary>
        internal static object GetString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }
    }
}
