/*
 * Prepares the quick-declaration view, writes a default option XML document, reads the auto-check
 * flag, probes a fixed list of network endpoints, and swaps the login windows for the main window.
 * InitQuickDeclaration picks one of three singleton child view models by the global export type
 * and copies its period values into this view model while IsRapidDeclaration is raised.
 * GetPortDetectList runs IsPortConnectable for each entry as a timed call through EnterpriceCheck.
 * CheckPortAndRemind then shows a reminder window on the UI dispatcher when any entry is
 * unreachable.
 */
using Entities.PlatFormEntities;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ViewModel;
using EvmeBex;
using DradaZo;
using EnterpriceCheck = WelriVel.EnterpriceCheck;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using ETRIMP_InterfaceClassLibraryLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Timers;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        private void InitQuickDeclaration()
        {
            // IsRapidDeclaration is true only while the child view model is being set up and is
            // cleared again after the switch.
            IsRapidDeclaration = true;
            List<string> tabifs = new List<string>();
            tabifs.Add("");
            tabifs.Add("");
            tabifs.Add("");
            CloseDetailAndOnline(tabifs);
            // Only ExportSC, ExportWM and ExportWMDL set up a child; any other export type leaves
            // QuickDeclarationChild, Mainstate and the period fields as they were.
            switch (GlobalSystemParam.TheEnterpriseExportType)
            {
                case CommonEnum.EnterpriseExportType.ExportSC:
                    IsRapidDeclarationDateOfIssueSC = true;
                    TabSelectedIndex = 0;
                    Lot = Visibility.Hidden;
                    QuickDeclarationChild = ProduceAutotrophyViewModel.instance;
                    Mainstate = MainState.Check;
                    // The chained assignment stores the child's GetSbym result on the child and
                    // copies the same value into this view model's Sbym in one statement.
                    Sbym = ProduceAutotrophyViewModel.instance.Sbym = ProduceAutotrophyViewModel.instance.GetSbym();
                    // Search runs before LoadData on the child, and the same order is kept in
                    // every branch.
                    ProduceAutotrophyViewModel.instance.Search("");
                    ProduceAutotrophyViewModel.instance.LoadData();
                    break;
                case CommonEnum.EnterpriseExportType.ExportWM:
                    IsRapidDeclarationDateOfIssueWM = true;
                    TabSelectedIndex = 0;
                    QuickDeclarationChild = ForeignTradeAutotrophyViewModel.instance;
                    Mainstate = MainState.Check;
                    // Sbym must be set before the next line, because Sbpc is derived from it
                    // through the child's GetSbpc.
                    Sbym = ForeignTradeAutotrophyViewModel.instance.Sbym = DateTime.Now.ToString("");
                    Sbpc = ForeignTradeAutotrophyViewModel.instance.Sbpc = ForeignTradeAutotrophyViewModel.instance.GetSbpc(Sbym);
                    ForeignTradeAutotrophyViewModel.instance.Search("");
                    ForeignTradeAutotrophyViewModel.instance.LoadData();
                    break;
                case CommonEnum.EnterpriseExportType.ExportWMDL:
                    IsRapidDeclarationDateOfIssueWM = true;
                    TabSelectedIndex = 0;
                    QuickDeclarationChild = ForeignTradeAgencyViewModel.instance;
                    Mainstate = MainState.Check;
                    Sbym = ForeignTradeAgencyViewModel.instance.Sbym = DateTime.Now.ToString("");
                    Sbpc = ForeignTradeAgencyViewModel.instance.Sbpc = ForeignTradeAgencyViewModel.instance.GetSbpc(Sbym);
                    ForeignTradeAgencyViewModel.instance.Search("");
                    ForeignTradeAgencyViewModel.instance.LoadData();
                    break;
                default:
                    break;
            }
            IsRapidDeclaration = false;
        }

        private void CreateDefaultOption()
        {
            // The document is built in a fixed order: create it, add the declaration and root
            // node, then write values. Group, data and path nodes are added before the second
            // batch of values, and Save writes the file only once all values are set.
            OptionXmlCommon option = new OptionXmlCommon();
            option.CreateXmlDocument();
            option.AddDeclaration();
            option.AddRootNode();
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetAttribute("", "");
            option.AddGroupNodes();
            option.AddDataNodes();
            option.AddPathNodes();
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.SetNodeValue("", "", "");
            option.Save();
        }

        private void LoadAutoCheckSetting()
        {
            // The flag is inverted: a stored value that reads as true turns auto-check off, and
            // false turns it on. There is no catch, so text that Convert.ToBoolean cannot parse
            // throws here.
            if (Convert.ToBoolean(g786LUyuNZx.GetNodeValue("", "")))
            {
                GlobalSystemParam.IsAutoCheck = false;
            }
            else
            {
                GlobalSystemParam.IsAutoCheck = true;
            }
        }

        private List<PortDetectingEntity> GetPortDetectList()
        {
            List<PortDetectingEntity> portList = new List<PortDetectingEntity>();
            // Each entry starts with CheckResult false, so an entry whose probe throws keeps the
            // failed result.
            portList.Add(new PortDetectingEntity { Address = "", CheckResult = false, Port = 8001, PortFunction = "" });
            portList.Add(new PortDetectingEntity { Address = "", CheckResult = false, Port = 8880, PortFunction = "" });
            portList.Add(new PortDetectingEntity { Address = "", CheckResult = false, Port = 80, PortFunction = "" });
            portList.Add(new PortDetectingEntity { Address = "", CheckResult = false, Port = 8001, PortFunction = "" });
            foreach (PortDetectingEntity port in portList)
            {
                try
                {
                    // Probes run one after another with 10000 ms each, so four unreachable
                    // endpoints can hold this method for about 40 seconds.
                    int timeout = 10000;
                    bool finished = EnterpriceCheck.CallFuncThread(new EnterpriceCheck.Delegate(IsPortConnectable), TimeSpan.FromMilliseconds(timeout), null, port);
                    // The result is true only when the call finished within the timeout and the
                    // static EnterpriceCheck.ReturnVal holds true. When finished is false, &&
                    // short-circuits and ReturnVal is not read.
                    port.CheckResult = finished && (bool)EnterpriceCheck.ReturnVal;
                }
                catch
                {
                }
            }
            return portList;
        }

        private bool IsPortConnectable(PortDetectingEntity entity)
        {
            try
            {
                // A DNS failure or an empty address list throws, and the catch below turns that
                // into false. Only the first resolved address is tried.
                IPHostEntry hostEntry = Dns.GetHostEntry(entity.Address);
                IPAddress address = hostEntry.AddressList[0];
                IPEndPoint endPoint = new IPEndPoint(address, entity.Port);
                // The client is disposed as soon as the connection opens; only whether Connect
                // completes matters.
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(endPoint);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void CheckPortAndRemind()
        {
            PortReminder remind = new PortReminder();
            remind.RemindViewModel = new LowerRightMsgRemindViewModel();
            List<PortDetectingEntity> portList = GetPortDetectList();
            // The predicate delegate is created on first use and cached in _isPortUnreachable for
            // later calls.
            if (_isPortUnreachable == null)
            {
                _isPortUnreachable = IsPortUnreachable;
            }
            // One unreachable entry is enough to show the reminder, and GetPortMsg receives the
            // whole list rather than only the failed entries.
            if (portList.Count(_isPortUnreachable) > 0)
            {
                remind.RemindViewModel.GetPortMsg(portList);
                // Dispatcher.Invoke runs ShowWindow synchronously on the UI thread, so the window
                // is created there even when this check runs on a worker thread.
                Application.Current.Dispatcher.Invoke(new Action(remind.ShowWindow), new object[0]);
            }
        }

        public void SetMainWindow()
        {
            // The login is done (also from a company-list login on a worker thread): the main window shows, a login window still up goes.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (!Application.Current.MainWindow.IsVisible)
                    Application.Current.MainWindow.Show();
                // ToList copies the login windows first, because closing them changes
                // Application.Current.Windows while it would otherwise still be enumerated.
                Application.Current.Windows.OfType<Login>().ToList().ForEach(w => w.Close());
            }));
        }
    }
}
