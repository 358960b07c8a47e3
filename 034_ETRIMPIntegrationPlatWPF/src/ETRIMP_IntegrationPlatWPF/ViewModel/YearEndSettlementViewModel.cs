/*
 * View-model state for a WPF window. It holds the window title, a collection of check models, an
 * enabled flag, and a progress bar's value and visibility. Most setters raise change notifications
 * through the base class so bindings refresh. The constructor builds the middle-logic object,
 * empty collections and a dispatcher timer, and sets fixed timing values. It then runs two setup
 * methods from elsewhere in this partial class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
	public partial class YearEndSettlementViewModel : ElraDor.ViewModel.ViewModelBase
	{
		public static readonly YearEndSettlementViewModel instance;

		// Fields
		private string _WindowTitle;

		private readonly DradaZo.YearEndSettlement.YearEndSettleMiddleLogic middleLogic;

		private ObservableCollection<ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel.CheckYearEndSettlementModelBase> _CheckModels;

		private bool isSBVersionAPPVisible;

		private Dictionary<string, string> _ParamterDictionary;

		private string ImportFilePath;

		private CancellationTokenSource cancellationTokenSource;

		private bool _IsEnabled;

		private double _ProgressValue;

		private Visibility _ProgressVisibility;

		private Visibility _OutsideDataVisibility;

		private System.Windows.Threading.DispatcherTimer perfTimer;

		private readonly int Time;

		private readonly int TotalAmount;

		private double AverageSpendTimes;

		private double LastSpendTimes;

		private double SpendTimes;

		private int _DealCount;

		private int _Amount;

		// Properties
		public string WindowTitle
		{
			get
			{
				return this._WindowTitle;
			}
			set
			{
				this._WindowTitle = value;
				this.RaisePropertyChanged("WindowTitle");
			}
		}

		public ObservableCollection<ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel.CheckYearEndSettlementModelBase> CheckModels
		{
			get
			{
				return this._CheckModels;
			}
			set
			{
				this._CheckModels = value;
				// This property is named through a lambda rather than a string, so a rename keeps
				// the notification matching the property.
				this.RaisePropertyChanged(() => this.CheckModels);
			}
		}

		public Dictionary<string, string> ParamterDictionary
		{
			get
			{
				return this._ParamterDictionary;
			}
			set
			{
				// No change notification is raised here, so the view is not told when the whole
				// dictionary is replaced.
				this._ParamterDictionary = value;
			}
		}

		public bool IsEnabled
		{
			get
			{
				return this._IsEnabled;
			}
			set
			{
				this._IsEnabled = value;
				this.RaisePropertyChanged("IsEnabled");
			}
		}

		public double ProgressValue
		{
			get
			{
				return this._ProgressValue;
			}
			set
			{
				this._ProgressValue = value;
				this.RaisePropertyChanged("ProgressValue");
			}
		}

		public Visibility ProgressVisibility
		{
			get
			{
				return this._ProgressVisibility;
			}
			set
			{
				this._ProgressVisibility = value;
				this.RaisePropertyChanged("ProgressVisibility");
			}
		}

		public Visibility OutsideDataVisibility
		{
			get
			{
				return this._OutsideDataVisibility;
			}
			set
			{
				this._OutsideDataVisibility = value;
				this.RaisePropertyChanged("OutsideDataVisibility");
			}
		}

		public int DealCount
		{
			get
			{
				return this._DealCount;
			}
			set
			{
				this._DealCount = value;
				// No change notification is raised here; any UI update depends on what
				// OnDealCountChanged does.
				this.OnDealCountChanged();
			}
		}

		public int Amount
		{
			get
			{
				return this._Amount;
			}
			set
			{
				// This setter only stores the value and notifies nothing.
				this._Amount = value;
			}
		}

		#region Constructor

		public YearEndSettlementViewModel()
		{
			this.middleLogic = new DradaZo.YearEndSettlement.YearEndSettleMiddleLogic();
			this.CheckModels = new ObservableCollection<ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel.CheckYearEndSettlementModelBase>();
			// The title uses the year before the current clock year; for example, run in 2025 it
			// starts with 2024 followed by the fixed text.
			this.WindowTitle = (DateTime.Now.Year - 1) + "年度身份确认";
			// This is true only when the current declaration system type is SelfSBSystem.
			this.isSBVersionAPPVisible = ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SelfSBSystem;
			this.ImportFilePath = string.Empty;
			this.ParamterDictionary = new Dictionary<string, string>();
			this.perfTimer = new System.Windows.Threading.DispatcherTimer();
			// Time and TotalAmount are readonly, so these constructor assignments are their only
			// values.
			this.Time = 20000;
			this.TotalAmount = 100;
			// The progress area starts collapsed.
			this.ProgressVisibility = Visibility.Collapsed;
			// This exact-type test means a derived view model skips the two setup calls below.
			if (this.GetType() == typeof(YearEndSettlementViewModel))
			{
				// The dictionary was created empty just above, so its count is 0 here and the
				// branch runs.
				if (this.ParamterDictionary.Count < 1)
				{
					this.DefaultCheckedTheReport();
					this.LoadDataGridColumnVisbiblity();
				}
			}
		}

		#endregion // Constructor
	}
}
