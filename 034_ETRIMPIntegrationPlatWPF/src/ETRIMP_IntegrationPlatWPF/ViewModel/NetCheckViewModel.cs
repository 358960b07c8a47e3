/*
 * Drives a network-diagnostics view. Four status properties bound to the view start as Checking.
 * CheckNetwork runs on a background task: it first asks wininet whether any connection exists,
 * then probes four services in turn and sets each status to Succeed or Error before writing a
 * summary into CheckResult. The constructor picks a title image by GlobalSystemParam.IsYxtsVersion
 * and starts a one-second timer that keeps CurrentTime current. The close command hands the object
 * given to the constructor back to IntegrationPlatViewModel.instance.LoginViewModel.
 */
#pragma warning disable
#pragma warning restore
using System;
using System.Threading.Tasks;
using ElraDor.Helper;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Timers;
using System.Windows.Threading;
using System.Web;
using System.Web.Script.Serialization;
using DDIT.OnlineDeclare;
using ETRIMP_Common;
using CaldaNia;
using Newtonsoft.Json;
using ETRIMP_InterfaceClassLibraryLogic;
using DradaZo;
using EnterpriceCheck = WelriVel.EnterpriceCheck;
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
	public partial class NetCheckViewModel : ObservableObject
	{
		/// <summary>
		/// Per-check status; Checking is the value set in the constructor until CheckNetwork
		/// assigns a result.
		/// </summary>
		public enum NetCheckedState
		{
			Error,
			Succeed,
			Checking
		}

		/// <summary>
		/// Object supplied by the caller, kept only so the close command can restore it as the
		/// shared LoginViewModel.
		/// </summary>
		private object windowObj;

		private DispatcherTimer timer = null;

		private DateTime _currentTime;

		/// <summary>
		/// Statuses 1 to 4 hold, in order, the results of the verification-serial call,
		/// GetYcsbYZInfo, EnterpriceCheck.CheckCloudPort and the YCSBWebService interface check in
		/// CheckNetwork.
		/// </summary>
		private NetCheckedState _netCheckedState1;

		private NetCheckedState _netCheckedState2;

		private NetCheckedState _netCheckedState3;

		private NetCheckedState _netCheckedState4;

		/// <summary>
		/// Set to Collapsed only when no connection is detected; otherwise it keeps the enum
		/// default, Visible.
		/// </summary>
		private Visibility _ipTextVisibility;

		private string _checkResult;

		private ImageSource _titleSource;

		public DateTime CurrentTime
		{
			get
			{
				return _currentTime;
			}
			set
			{
				_currentTime = value;
				RaisePropertyChanged("CurrentTime");
			}
		}

		public NetCheckedState NetCheckedStates1
		{
			get
			{
				return _netCheckedState1;
			}
			set
			{
				_netCheckedState1 = value;
				RaisePropertyChanged("NetCheckedStates1");
			}
		}

		public NetCheckedState NetCheckedStates2
		{
			get
			{
				return _netCheckedState2;
			}
			set
			{
				_netCheckedState2 = value;
				RaisePropertyChanged("NetCheckedStates2");
			}
		}

		public NetCheckedState NetCheckedStates3
		{
			get
			{
				return _netCheckedState3;
			}
			set
			{
				_netCheckedState3 = value;
				RaisePropertyChanged("NetCheckedStates3");
			}
		}

		public NetCheckedState NetCheckedStates4
		{
			get
			{
				return _netCheckedState4;
			}
			set
			{
				_netCheckedState4 = value;
				RaisePropertyChanged("NetCheckedStates4");
			}
		}

		public Visibility IpTextVisibility
		{
			get
			{
				return _ipTextVisibility;
			}
			set
			{
				_ipTextVisibility = value;
				RaisePropertyChanged("IpTextVisibility");
			}
		}

		public string CheckResult
		{
			get
			{
				return _checkResult;
			}
			set
			{
				_checkResult = value;
				RaisePropertyChanged("CheckResult");
			}
		}

		public ImageSource TitleSource
		{
			get
			{
				return _titleSource;
			}
			set
			{
				_titleSource = value;
				RaisePropertyChanged("TitleSource");
			}
		}

		/// <summary>
		/// Native query that returns true when the system reports an internet connection; both
		/// arguments are plain ints, so only the boolean result carries information.
		/// </summary>
		[DllImport("wininet.dll")]
		private static extern bool InternetGetConnectedState(int Description, int ReservedValue);

		public NetCheckViewModel(object vm)
		{
			windowObj = vm;
			if (GlobalSystemParam.IsYxtsVersion)
			{
				TitleSource = new BitmapImage(new Uri("pack://application:,,,/ETRIMP_IntegrationPlatWPF;component/Images/NetCheck/NetCheckYxts.jpg"));
			}
			else
			{
				TitleSource = new BitmapImage(new Uri("pack://application:,,,/ETRIMP_IntegrationPlatWPF;component/Images/NetCheck/NetCheck.png"));
			}
			// Every check shows Checking until CheckNetwork runs, so the view never displays a
			// stale result.
			NetCheckedStates1 = NetCheckedState.Checking;
			NetCheckedStates2 = NetCheckedState.Checking;
			NetCheckedStates3 = NetCheckedState.Checking;
			NetCheckedStates4 = NetCheckedState.Checking;
			CurrentTime = DateTime.Now;
			CheckResult = string.Empty;
			// DispatcherTimer ticks on the UI thread, so CurrentTime is updated there every
			// second.
			timer = new DispatcherTimer();
			timer.Tick += delegate
			{
				CurrentTime = DateTime.Now;
			};
			timer.Interval = new TimeSpan(0, 0, 0, 1);
			timer.Start();
		}

		/// <summary>
		/// Expression-bodied, so each read builds a new command; the Window argument is not used.
		/// </summary>
		public ICommand BtnCloseCommand => new RelayCommand<Window>(delegate
		{
			IntegrationPlatViewModel.instance.LoginViewModel = windowObj;
		});

		private bool GetNetConnected()
		{
			// Passed by value, so Description stays 0 and no connection flags come back.
			int Description = 0;
			return InternetGetConnectedState(Description, 0);
		}

		public void CheckNetwork()
		{
			// Checks run on a thread-pool task so the slow network calls do not block the window.
			Task.Factory.StartNew(delegate
			{
				// With no connection the four probes are skipped: all statuses become Error and
				// the IP text is hidden.
				if (!GetNetConnected())
				{
					NetCheckedStates1 = NetCheckedState.Error;
					NetCheckedStates2 = NetCheckedState.Error;
					NetCheckedStates3 = NetCheckedState.Error;
					NetCheckedStates4 = NetCheckedState.Error;
					IpTextVisibility = Visibility.Collapsed;
					CheckResult = "网络延迟或不通，可以尝试更换网络检测";
					return;
				}
				string processKey = string.Empty;
				// processKey starts empty and is filled by reference.
				new InterfaceClassLibrary().GetVerificationSerial("", "", "", ref processKey);
				// Only an exact match with this fixed value marks check 1 as Error; any other
				// value, including an unchanged empty string, counts as Succeed.
				if ("[unreadable key]".Equals(processKey))
				{
					NetCheckedStates1 = NetCheckedState.Error;
				}
				else
				{
					NetCheckedStates1 = NetCheckedState.Succeed;
				}
				InterfaceClassLibrary interfaceClassLibrary = new InterfaceClassLibrary();
				// Any non-null response counts as success.
				if (interfaceClassLibrary.GetYcsbYZInfo("NetStateCheck") != null)
				{
					NetCheckedStates2 = NetCheckedState.Succeed;
				}
				else
				{
					NetCheckedStates2 = NetCheckedState.Error;
				}
				if (EnterpriceCheck.CheckCloudPort())
				{
					NetCheckedStates3 = NetCheckedState.Succeed;
				}
				else
				{
					NetCheckedStates3 = NetCheckedState.Error;
				}
				// Only the fourth probe is guarded: an exception is logged and the check is
				// treated as Error.
				try
				{
					if (YCSBWebService.Instance.IsYcsbInterfaceEnable("NetStateCheck"))
					{
						NetCheckedStates4 = NetCheckedState.Succeed;
					}
					else
					{
						NetCheckedStates4 = NetCheckedState.Error;
					}
				}
				catch (Exception ex2)
				{
					CommonFunctions.WriteExceptionLog(ex2, "josn转化错误，NetCheckViewModel有问题");
					NetCheckedStates4 = NetCheckedState.Error;
				}
				// Summary is chosen after all four are set. For example, Succeed, Error, Succeed,
				// Succeed matches neither the all-Error nor the all-Succeed case, so the last
				// message is used.
				if (NetCheckedStates1 == NetCheckedState.Error && NetCheckedStates2 == NetCheckedState.Error && NetCheckedStates3 == NetCheckedState.Error && NetCheckedStates4 == NetCheckedState.Error)
				{
					CheckResult = "请检查你的省局APP端口配置文件或更换网络检测";
				}
				else if (NetCheckedStates1 == NetCheckedState.Succeed && NetCheckedStates2 == NetCheckedState.Succeed && NetCheckedStates3 == NetCheckedState.Succeed && NetCheckedStates4 == NetCheckedState.Succeed)
				{
					CheckResult = "[unreadable result]";
				}
				else
				{
					CheckResult = "请尝试更换网络检测";
				}
			});
		}
	}
}
