/*
 * A WPF view model for a supplier (ghs) list screen. It holds the bound grid data, paging values,
 * filter text and selection state, and exposes commands that the view binds to buttons and grid
 * events. Most property setters store a backing field and raise a change notification so bindings
 * refresh; RoutedEvent, TheCurrentEntityType, DeclarationSorting and ListBoxItems store their
 * value without notifying. The constructor creates the collections and helpers, calls
 * InitializeData, and then, inside a guarded block, assigns a fresh ghs to AsEntity and hooks both
 * search items' remove events. Each command property forwards to a handler method of the view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Input;

using ElraDor.Helper;
using ElraDor.WPFControl;
using CylaVio;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using SeldaLix;
using Entities;
using Entities.MatchingDocuments;
using Entities.WM.RiskControlEntities;
using Entities.PlatFormEntities;
using Newtonsoft.Json;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel{
	/// <summary>
	/// 供货商
	/// </summary>
	public partial class InvoiceNotificationGhsViewModel : ObservableObject  {
		public bool IsFirstLoad ;
		//转换单体
		public static InvoiceNotificationGhsViewModel instance ;
		/// <summary>
		/// 报表帮助对象
		/// </summary>
		private  ReportHelper  TEMPReportHelper;
		/// <summary>
		/// 当前项
		/// </summary>
		private Object mSelectTag;
		/// <summary>
		/// 实体类对象(字段绑定)
		/// </summary>
		private Object mAsEntity;
		/// <summary>
		/// 最初的实体类对象
		/// </summary>
		private Object mOriginalEntity;
		/// <summary>
		/// 选择的数据
		/// </summary>
		protected Dictionary<string, ParentClass> SelectedDC;

		/// <summary>
		/// Both logic objects are readonly, so only the constructor can create them, and it does so
		/// before InitializeData runs.
		/// </summary>
		protected readonly InvoiceBizLogic _bizLogic ;
		protected readonly InvoiceDataLogic  _bizDataLogic;
		#region ObservableObject
		#region 绑定
		/// <summary>
		/// 当前项
		/// </summary>
		public Object SelectTag {
			get {return mSelectTag;}
			set {mSelectTag = value;
				RaisePropertyChanged("SelectTag");
			}
		}
		private bool mIsAllSelected;
		/// <summary>
		/// 全部选择
		/// </summary>
		public bool IsAllSelected {
			get {return mIsAllSelected;}
			set {mIsAllSelected = value;
				RaisePropertyChanged("IsAllSelected");
			}
		}
		private ParentClass mSelectItem;
		/// <summary>
		/// 当前选中项
		/// </summary>
		public ParentClass SelectItem {
			get {return mSelectItem;}
			set {mSelectItem = value;
				RaisePropertyChanged("SelectItem");
			}
		}
		/// <summary>
		/// DataGrid 事件路由
		/// </summary>
		private bool mIsEvetBubbling;
		/// <summary>
		/// DataGrid 事件路由
		/// </summary>
		public bool RoutedEvent {
			// Unlike most properties here, this setter raises no change notification, so a binding
			// won't see a value set from code.
			get {return this.mIsEvetBubbling;}
			set {this.mIsEvetBubbling = value;
				
			}
		}
		/// <summary>
		/// 当前编辑实体类型
		/// </summary>
		private TheCurrentEntityType mCurrentEntityType ;
		/// <summary>
		/// 当前编辑实体类型
		/// </summary>
		public TheCurrentEntityType TheCurrentEntityType{
			get { return mCurrentEntityType; }
			set { mCurrentEntityType = value; }
		}
		
		/// <summary>
		/// 申报 表头
		/// </summary>
		public Dictionary<string, string> DeclarationColumns { get; set; }
		/// <summary>
		/// 实体XML数据 [type,[xmlName,ClassName]] 不同类型数据使用不同的实体类
		/// </summary>
		public Dictionary<string,Dictionary<string, Object>> EntityXml {get; set;}
		/// <summary>
		/// 实体Xml描述[type,[xmlName,Descr]] 不同类型数据使用不同的Xml描述
		/// </summary>
		public Dictionary<string,Dictionary<string, string>> EntityAttribute {get; set;}
		private bool mWaitImg;
		/// <summary>
		/// 等待
		/// </summary>
		public bool WaitImg {
			get {return mWaitImg;}
			set {mWaitImg = value;
				RaisePropertyChanged("WaitImg");
			}
		}
		private bool mWaitImgEmail;
		/// <summary>
		/// 邮件等待
		/// </summary>
		public bool WaitImgEmail {
			get {return mWaitImgEmail;}
			set {mWaitImgEmail = value;
				RaisePropertyChanged("WaitImgEmail");
			}
		}
		/// <summary>
		/// 实体类对象(字段绑定)
		/// </summary>
		public Object AsEntity{
			get { return mAsEntity;}
			set {
				// mOriginalEntity is filled only while it is still null, from the entity held
				// before this assignment. In the constructor's first set, mAsEntity is still null,
				// so mOriginalEntity stays null. On the next set, the first ghs is stored as the
				// original for good.
				if (mOriginalEntity == null) {
					mOriginalEntity = mAsEntity;
				}
				mAsEntity = value;
				// The comparison is by reference. Assigning the original instance back skips the
				// callback, and so does assigning null while the original is null. Any other value
				// runs OnAsEntityChanged synchronously on the UI thread through Dispatcher.Invoke,
				// which needs Application.Current to exist.
				if (mAsEntity != mOriginalEntity) {
					Application.Current.Dispatcher.Invoke(new Action(OnAsEntityChanged), new object[0]);
				}
			}
		}
		

		
		#region  申报表集合生成(非绑定)
		/// <summary>
		/// 用于生成列集合
		/// </summary>
		public ObservableCollection<DataGridColumn> GridColumnsCollection { get; set; }

		#endregion
		



		 #endregion
		 #region  申报表
		
		
		/// <summary>
		/// 申报表集合
		/// </summary>
		private ObservableCollection<ParentClass> mDeclarationsCollection;
		/// <summary>
		/// zt
		/// </summary>
		public ObservableCollection<ParentClass> DeclarationsCollection {
			get {return mDeclarationsCollection;}
			// The value must not be null, because Count is read first. An empty collection is
			// swapped for one holding a single blank ghs, so the grid still has a row: a query
			// returning 0 records shows one empty supplier row.
			set {if (value.Count == 0) {
				var emptyCollection = new ObservableCollection<ParentClass>();
				emptyCollection.Add(new ghs());
				value = emptyCollection;
				                        }
				mDeclarationsCollection = value; 
				RaisePropertyChanged("GridCollection");}
		}
		
		
		
		private string mSorting;
		/// <summary>
		/// 用于赋给查询语句的申报表集合数据的排序信息(首字母大些)
		/// </summary>
		public string DeclarationSorting {
			get {return mSorting;}
			set {mSorting = value;}
		}
		/// <summary>
		/// These are the backing fields for PageCurrent, PageSize and NMax; the constructor starts
		/// paging at page 1 with 200 rows.
		/// </summary>
		private int PageCountOri;
		private int PageSizeOri;
		private int nMax;
		/// <summary>
		/// 用于赋给查询语句的申报表集合数据的分页当前页信息
		/// </summary>
		public int PageCurrent {
			get {return PageCountOri;}
			set {PageCountOri = value;
				RaisePropertyChanged("PageCurrent");
			}
		}
		/// <summary>
		/// 用于赋给查询语句的申报表集合数据的分页一页大小信息
		/// </summary>
		public int PageSize {
			get {return PageSizeOri;}
			set {PageSizeOri = value;
				RaisePropertyChanged("PageSize");
			}
		}
		/// <summary>
		/// 最大数据量 n或-1
		/// </summary>
		public int NMax {
			get {return nMax;}
			set {
				nMax = value;
				RaisePropertyChanged("NMax");
			}
		}
		
		private IList<int> mPageSizeList;
		public IList<int> PageSizeList {
			// The list is filled with 50, 100, 200, 300 and 500 on the first read that finds it
			// empty. The check runs on every read, so a list set to empty through the setter is
			// refilled in place on the next read. The mandatory 200 entry matches the
			// constructor's default PageSize.
			get {if (mPageSizeList.Count == 0) {
					mPageSizeList.Add(50);
					mPageSizeList.Add(100);
					mPageSizeList.Add(200);
					mPageSizeList.Add(300);
					mPageSizeList.Add(500);
				}
				return mPageSizeList;
			}
			set {mPageSizeList = value;
				RaisePropertyChanged("PageSizeList");
			}
		}
		private string mQueryContent;
		/// <summary>
		/// 表单更新 | 快速查找 | Zt模糊查询
		/// </summary>
		public string QueryContent {
			get {return this.mQueryContent;}
			set {this.mQueryContent = value;
				RaisePropertyChanged("QueryContent");
			}
		}
		/// <summary>
		/// 列表的查询条件
		/// </summary>
		private ColumnTemp mSearchItem;
		/// <summary>
		/// 列表的查询条件
		/// </summary>
		public ColumnTemp SearchItem {
			get { return mSearchItem; }
			set {mSearchItem = value;
				RaisePropertyChanged("SearchItem");                       
			}
		}
		
		private ObservableCollection<ListBoxItemClickWPF> mListBoxItems;
		/// <summary>
		/// 索引页签集合
		/// </summary>
		public ObservableCollection<ListBoxItemClickWPF> ListBoxItems {
			get { return mListBoxItems; }
			set { mListBoxItems = value;}
		}
		/// <summary>
		/// 提示框:无数据弹出
		/// </summary>
		private Visibility mEmptyFilterVisibility;
		/// <summary>
		/// 提示框:无数据弹出
		/// </summary>
		public Visibility EmptyFilterVisibility {
			get {return mEmptyFilterVisibility;}
			set {mEmptyFilterVisibility = value;
				RaisePropertyChanged("EmptyFilterVisibility");
			}
		}
		private string mShowControlType;
		public string ShowControlType {
			get {return mShowControlType;}
			set {mShowControlType = value;
				RaisePropertyChanged("ShowControlType");
			}
		}
		#endregion
		
		#endregion
		#region ObservableObject
		/// <summary>
		/// 供货商明细列表
		/// </summary>
		public ObservableCollection<kp_tzd_glxx> KpTadData;
		/// <summary>
		/// item单证 对应的summ数据量
		/// </summary>
		public Dictionary<string,decimal> Bgd_noSumQnt;
		#endregion
		/// <summary>
		/// 搜索项
		/// </summary>
		private ListBoxItemClickWPF mSearchKeyItem;
		/// <summary>
		/// 高级查询：检索条件选项
		/// </summary>
		private ListBoxItemClickWPF mSearchTypeItem;
		private List<string> mFilterValues;
		/// <summary>
		/// 初始化窗体
		/// </summary>
		
		public InvoiceNotificationGhsViewModel() {
			// Every collection and helper is created before InitializeData is called, so all of
			// them exist when it runs. EntityAttribute is not assigned here and stays null until
			// something sets it.
			SelectedDC = new Dictionary<string, ParentClass>();
			DeclarationColumns = new Dictionary<string, string>();
			EntityXml = new Dictionary<string, Dictionary<string, object>>();
			TEMPReportHelper = new ReportHelper();
			_bizLogic = new InvoiceBizLogic();
			_bizDataLogic = new InvoiceDataLogic();
			mDeclarationsCollection = new ObservableCollection<ParentClass>();
			KpTadData = new ObservableCollection<kp_tzd_glxx>();
			mListBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
			mPageSizeList = new List<int>();
			PageCurrent=1;
			PageSize=200;
			QueryContent="";
			// The field is assigned instead of the property, so no SelectTag change is raised
			// during construction; the value is the enum member's name as text.
			mSelectTag = InvoiceNotificationGhsViewModel.TabItems.GHSXX.ToString();
			mCurrentEntityType = TheCurrentEntityType.供货商信息;
			GridColumnsCollection = new ObservableCollection<DataGridColumn>();
			EmptyFilterVisibility = Visibility.Collapsed;
			IsFirstLoad=true;
			mSearchKeyItem = new ListBoxItemClickWPF("SearchItemKeySelect");
			mSearchTypeItem = new ListBoxItemClickWPF("SearchItemTypeSelect");
			mFilterValues = new List<string>();
			mShowControlType = "";
			// InitializeData runs outside the try block, so an exception from it is not caught
			// below and aborts construction.
			InitializeData();
			try
			{
				// Any exception from CanInitialize, the AsEntity callback or the subscriptions is
				// shown by ExceptionHelper instead of propagating. The view model is still
				// constructed, but it may lack an entity or handlers.
				if (CanInitialize())
				{
					// This first assignment always triggers OnAsEntityChanged, because the
					// previous value is null; it happens only when CanInitialize returns true.
					AsEntity = new ghs();
					#region 搜索项 Bind
					// The key item and the type item share ItemDateOnRemoveClick, so that one
					// handler serves removals from either list.
					mSearchKeyItem.RemoveClick += ItemDateOnRemoveClick;
					#endregion
					#region 高级查询：检索条件选项
					mSearchTypeItem.RemoveClick += ItemDateOnRemoveClick;
					#endregion
				}
			}
			catch (Exception e)
			{ ExceptionHelper.ShowException(e, "MES.OMM 程式錯誤信息如下： "); }
		}
		/// <summary>
		/// 检索全选
		/// </summary>
		public RelayCommand CheckAll  {
			// Each read of a command property returns a new RelayCommand that holds no state of
			// its own; any state lives in the view model, not the command.
			get { return new RelayCommand(OnCheckAll); }
		}
		/// <summary>
		/// 申报表 Bind 新增
		/// </summary>
		public ICommand BtnAddCommand{
			// The add opener (.CommandHandlers) reads the Tag "2", the modify/double-click opener (.SelectionEditExport) the tab's Tag "供货商修改":
			// add runs under its own Tag and gives the tab's back.
			get { return new RelayCommand<object>(p => { var tabTag = SelectTag; SelectTag = "2"; AddCustomsNotificationRecord(p); SelectTag = tabTag; });}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public ICommand BtnResetCommand {
			get { return new RelayCommand(CancelFilter); }
		}
		/// <summary>
		/// btnQuerycommand
		/// </summary>
		public ICommand BtnQueryCommand {
			get {
				// The typed command passes the binding's ExCommandParameter straight to Query;
				// DataGridDoubleClickCommand does the same with OpenDetail.
				return new RelayCommand<ExCommandParameter>(Query);
			}
		}
		public ICommand DataGridDoubleClickCommand {
			get {
				return new RelayCommand<ExCommandParameter>(OpenDetail);
			}
		}
		/// <summary>
		/// 修改
		/// </summary>
		public ICommand BtnModifyCommand {
			get { return new RelayCommand<object>(DownloadCommodityCodeState); }
		}
		/// <summary>
		/// Bind 删除
		/// </summary>
		public ICommand BtnDeleteCommand {
			// The typed RelayCommand expects its command parameter to be a MetroWindow, which it
			// hands to Delete.
			get { return new RelayCommand<MetroWindow>(Delete); }
		}
		/// <summary>
		/// Bind 导出
		/// </summary>
		public virtual ICommand BtnExportCommand {
			// This is the only virtual command, so a derived view model can replace ExportData1
			// with another export handler.
			get {
				return new RelayCommand<object>(ExportData1);
			}
		}
		/// <summary>
		/// Bind 导入
		/// </summary>
		public ICommand BtnImportCommand {
			get { return new RelayCommand(ImportData); }
		}
		/// <summary>
		/// 刷新
		/// </summary>
		public ICommand BtnRefreshCommand {
			get { return new RelayCommand(Up1); }
		}
		/// <summary>
		/// It is bound to the empty-result prompt, which the constructor starts collapsed; clicking
		/// the prompt runs EmptyFilter.
		/// </summary>
		public ICommand EmptyFilter_OnMouseLeftButtonDown {
			get {
				return new RelayCommand(EmptyFilter);
			}
		}

	}
}
