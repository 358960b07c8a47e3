/*
 * Holds the bindable state of a WPF screen for collecting certification records: visibility flags,
 * paging values, grid columns and rows, the selected item and feedback entries. Most setters store
 * the value and then call RaisePropertyChanged with the property's exact name, so bound controls
 * re-read it. ListBoxItems, SelectedDC, DeclarationSorting, EntityXml, EntityAttribute and
 * EntityColumns store without notifying, so replacing them is not seen by bindings. Monthes and
 * PageSizeList do work on every read, and AsEntity compares each new value with a saved baseline
 * before it refreshes the buttons on the UI thread. The class is declared partial, so it also
 * takes members from other declarations.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ThoughtWorks.QRCode.Codec;
using ThoughtWorks.QRCode.Codec.Data;
using CertificationEntities;
using Microsoft.Reporting.WinForms;
using SyneTiaBizLogic;
using ElraDor.Model;
using EvmeBex;
using WelveLio;
using ElraDor.Helper;
using ElraDor.WPFControl;
using ElraDor;
using DetailEntities;
using DetailEntities.SC;
using System.Windows.Automation;
using ETRIMP_Common;
namespace SyneTia.ViewModel {
	public partial class CertificationCollectingViewModel : ObservableObject {
		/// <summary>
		/// Static and public, so one reference is shared by every instance of the class and can be
		/// read or replaced from any code.
		/// </summary>
		public static CertificationCollectingViewModel instance;
		private IDataInfo _selectitem;
		/// <summary>
		/// The setter raises PropertyChanged on every assignment, even when the same item is
		/// assigned again.
		/// </summary>
		public IDataInfo SelectItem {
			get { return _selectitem; }
			set {
				_selectitem = value;
				RaisePropertyChanged("SelectItem");

			}
		}
		private Visibility ltTextShow;
		public Visibility LtTextShow {
			get {
				return ltTextShow;
			}
			set {
				ltTextShow = value;
				RaisePropertyChanged("LtTextShow");
			}
		}
		private Visibility kJRKVisibility;
		public Visibility KJRKVisibility {
			get {
				return kJRKVisibility;
			}
			set {
				kJRKVisibility = value;
				RaisePropertyChanged("KJRKVisibility");
			}
		}
		private ListBoxItemClickWPF _CurrentClickItem;
		private ListBoxItemClickWPF _PreClickItem;
		private ListBoxItemClickWPF _CurrentListBoxMenuable;
		private ListBoxItemClickWPF _PreListBoxMenuable;
		/// <summary>
		/// Static readonly, so the option file object is built once, during type initialization; an
		/// exception there surfaces as a TypeInitializationException on first use of the class.
		/// </summary>
		private static readonly OptionXmlCommon xmlOption = ElraDor.Model.OptionXmlCommon.CreatXmlFullPath("CertificationModelOption.xml");
		/// <summary>
		/// A field initializer, so each instance builds its own model from the shared option object
		/// before any constructor body runs.
		/// </summary>
		public CertificationOptionXmlModel CertificationModel = xmlOption.CreatModel<CertificationOptionXmlModel>();
		private List<System.Windows.Controls.TextBlock> _checkBoxs;
		/// <summary>
		/// Only replacing the whole list raises a notification; List&lt;T&gt; sends no change
		/// events, so adding to or removing from the current list is not seen by bindings.
		/// </summary>
		public List<System.Windows.Controls.TextBlock> CkrqListBox {
			get {
				return _checkBoxs;
			}
			set {
				_checkBoxs = value;
				RaisePropertyChanged("CkrqListBox");
			}
		}

		private ObservableCollection<string> _monthes;
		/// <summary>
		/// Reading has a side effect: every get, including each binding evaluation, runs
		/// GetMonthValue before it returns _monthes.
		/// </summary>
		public ObservableCollection<string> Monthes {
			get {
				GetMonthValue();
				return _monthes;
			}
			set {
				_monthes = value;
				RaisePropertyChanged("Monthes");
			}
		}

		private Visibility _BgdImportVisbility;
		public Visibility BgdImportVisbility {
			get {
				return _BgdImportVisbility;
			}
			set {
				_BgdImportVisbility = value;
				RaisePropertyChanged("BgdImportVisbility");
			}
		}
		private Visibility _BtnAddVisbility;
		public Visibility BtnAddVisbility {
			get {
				return _BtnAddVisbility;
			}
			set {
				_BtnAddVisbility = value;
				RaisePropertyChanged("BtnAddVisbility");
			}
		}
		private Visibility _BtnUpdVisbility;
		public Visibility BtnUpdVisbility {
			get {
				return _BtnUpdVisbility;
			}
			set {
				_BtnUpdVisbility = value;
				RaisePropertyChanged("BtnUpdVisbility");
			}
		}
		private Visibility matchingDocumentVisibily;
		public Visibility MatchingDocumentVisibily {
			get {
				return matchingDocumentVisibily;
			}
			set {
				matchingDocumentVisibily = value;
				RaisePropertyChanged("MatchingDocumentVisibily");
			}
		}
		private Visibility _ReadInVisibily;
		public Visibility ReadInVisibily {
			get {
				return _ReadInVisibily;
			}
			set {
				_ReadInVisibily = value;
				RaisePropertyChanged("ReadInVisibily");
			}
		}
		//说明：增加零散填票楼层整理的标记，用于隐藏
		private Visibility _RearrangementOfItemNoVisbility;
		public Visibility RearrangementOfItemNoVisbility {
			get {
				return _RearrangementOfItemNoVisbility;
			}
			set {
				_RearrangementOfItemNoVisbility = value;
				RaisePropertyChanged("RearrangementOfItemNoVisbility");
			}
		}
		private object _asEntity;
		public object AsEntity {
			get {
				return _asEntity;
			}
			set {
				// Example: with both fields null, setting A stores null as the baseline and
				// refreshes because A differs from null; setting B then stores A as the baseline
				// and refreshes. Once the baseline holds A it stays, so setting C refreshes, and
				// setting A again does not.
				if (_tempAsEntity == null)
				{
					_tempAsEntity = _asEntity;
				}
				_asEntity = value;

				// The check compares references, so an equal but separate object still counts as a
				// change. AsEntity raises no PropertyChanged itself; the screen learns of a change
				// only through RefreshButtonVisibility.
				if (_asEntity != _tempAsEntity)
				{
					// Dispatcher.Invoke blocks until RefreshButtonVisibility has run on the UI thread, so
					// the setter can be called from a worker thread. It throws if no WPF
					// Application is running, because Application.Current is then null.
					System.Windows.Application.Current.Dispatcher.Invoke(new Action(RefreshButtonVisibility), new object[0]);
				}
			}

		}

		private int _ListBoxStateItemIndex;
		private List<string> _selectedKeys;
		private List<string> _selectedValues;

		/// <summary>
		/// 说明：窗口状态值，用户记录窗口状态，特别是记录当前打开的窗口全部查询的时候使用
		///       0 表示：登记（增加，修改，查看窗口状态）
		///       1 表示：查询全部窗口状态
		///       2 表示：使用特定条件查询（在查询对话框中查询）多个窗体在查询对话框中查询都用到此属性
		/// </summary>
		public int ListBoxStateItemIndex {
			get {
				return _ListBoxStateItemIndex;
			}
			set {
				_ListBoxStateItemIndex = value;
				RaisePropertyChanged("ListBoxStateItemIndex");
			}
		}

		private ObservableCollection<ListBoxItemClickWPF> _ListBoxItems;
		/// <summary>
		/// The setter raises no PropertyChanged, so a new collection is not picked up by an
		/// existing binding; changes inside the current collection still notify because
		/// ObservableCollection raises CollectionChanged.
		/// </summary>
		public ObservableCollection<ListBoxItemClickWPF> ListBoxItems {
			get {
				return _ListBoxItems;
			}
			set {
				_ListBoxItems = value;
			}
		}
		/// <summary>
		/// The paging values are stored as given with no range check, so zero or negative values
		/// pass straight to bindings.
		/// </summary>
		private int _pageCurrent;
		public int PageCurrent {
			get { return _pageCurrent; }
			set {
				_pageCurrent = value;
				RaisePropertyChanged("PageCurrent");
			}
		}
		private int _pageSize;
		public int PageSize {
			get { return _pageSize; }
			set {
				_pageSize = value;
				RaisePropertyChanged("PageSize");
			}
		}
		private int _nMax;
		public int NMax {
			get {
				return _nMax;
			}
			set {
				_nMax = value;
				RaisePropertyChanged("NMax");
			}
		}
		private IList<int> _PageSizeList;
		/// <summary>
		/// Each read clears the list and refills it with 50, 100, 200, 300 and 500, so whatever
		/// content the setter supplied is replaced. Reading needs _PageSizeList to hold a writable
		/// list: null gives a NullReferenceException, and a fixed-size list such as an array makes
		/// Clear throw NotSupportedException.
		/// </summary>
		public IList<int> PageSizeList {
			get {
				_PageSizeList.Clear();
				_PageSizeList.Add(50);
				_PageSizeList.Add(100);
				_PageSizeList.Add(200);
				_PageSizeList.Add(300);
				_PageSizeList.Add(500);
				return _PageSizeList;
			}
			set {
				_PageSizeList = value;
				RaisePropertyChanged("PageSizeList");
			}
		}
		private ObservableCollection<IDataInfo> _dataCollection;

		private ObservableCollection<DataGridColumn> _ShowGridColumn;
		public ObservableCollection<DataGridColumn> ShowGridColumn {
			get {
				return _ShowGridColumn;
			}
			set {
				_ShowGridColumn = value;
				RaisePropertyChanged("ShowGridColumn");
			}
		}
		private ObservableCollection<IDataInfo> _ShowCollection;
		public ObservableCollection<IDataInfo> ShowCollection {
			get {
				return _ShowCollection;
			}
			set {
				_ShowCollection = value;
				RaisePropertyChanged("ShowCollection");
			}
		}
		private Dictionary<string, IDataInfo> _selectedDC;
		/// <summary>
		/// Keyed by string; replacing the dictionary raises no notification.
		/// </summary>
		public Dictionary<string, IDataInfo> SelectedDC {
			get {
				return _selectedDC;
			}
			set {
				_selectedDC = value;
			}
		}
		private string _declarationSorting;
		public string DeclarationSorting {
			get {
				return _declarationSorting;
			}
			set {
				_declarationSorting = value;
			}
		}
		/// <summary>
		/// Both helpers are created per instance by field initializers, before any constructor body
		/// runs.
		/// </summary>
		private CertificationCollectingQuery csQuery = new CertificationCollectingQuery();
		private DataOperationFunctions dataOperation = new DataOperationFunctions();

		/// <summary>
		/// Baseline for the AsEntity setter. It is written only while it is null, so after it first
		/// holds a non-null value every later assignment is compared with that same object.
		/// </summary>
		private object _tempAsEntity;
		private ObservableCollection<dzydfk_info> _shfkList;
		/// <summary>
		/// The lower-case name passed to RaisePropertyChanged matches the property exactly; WPF
		/// matches property names case-sensitively, so both must be renamed together.
		/// </summary>
		public ObservableCollection<dzydfk_info> shfkList {
			get {
				return _shfkList;
			}
			set {
				_shfkList = value;
				RaisePropertyChanged("shfkList");
			}
		}
		private dzydfk_info _information;
		public dzydfk_info Information {
			get {
				return _information;
			}
			set {
				_information = value;
				this.RaisePropertyChanged("Information");
			}
		}
		private bool _isAllSelected;
		public bool IsAllSelected {
			get {
				return _isAllSelected;
			}
			set {
				_isAllSelected = value;
				RaisePropertyChanged("IsAllSelected");
			}
		}
		private Visibility _EmptyFilterVisibility;
		public Visibility EmptyFilterVisibility {
			get {
				return _EmptyFilterVisibility;
			}
			set {
				_EmptyFilterVisibility = value;
				RaisePropertyChanged("EmptyFilterVisibility");
			}
		}
		private string _TableNmaeText;
		public string TableNmaeText {
			get {
				return _TableNmaeText;
			}
			set {
				_TableNmaeText = value;
				RaisePropertyChanged("TableNmaeText");
			}
		}
		private string _FontSize;
		public string FontSize {
			get {
				return _FontSize;
			}
			set {
				_FontSize = value;
				RaisePropertyChanged("FontSize");
			}
		}
		private dzydfk_info _DataGridFeedBackSelectItem;
		public dzydfk_info DataGridFeedBackSelectItem {
			get {
				return _DataGridFeedBackSelectItem;
			}
			set {
				_DataGridFeedBackSelectItem = value;
				RaisePropertyChanged("DataGridFeedBackSelectItem");
			}
		}
		private Dictionary<string, Dictionary<string, object>> _entityXml;
		/// <summary>
		/// The outer key selects an inner dictionary of string keys to object values; neither level
		/// raises notifications.
		/// </summary>
		public Dictionary<string, Dictionary<string, object>> EntityXml {
			get {
				return _entityXml;
			}
			set {
				_entityXml = value;
			}
		}
		private Dictionary<string, Dictionary<string, string>> _entityAttribute;
		public Dictionary<string, Dictionary<string, string>> EntityAttribute {
			get {
				return _entityAttribute;
			}
			set {
				_entityAttribute = value;
			}
		}
		private Dictionary<string, string> _entityColumns;
		public Dictionary<string, string> EntityColumns {
			get {
				return _entityColumns;
			}
			set {
				_entityColumns = value;
			}
		}
		private Dictionary<string, string> _columnDictionary;
		/// <summary>
		/// A public field rather than a property, so WPF data binding cannot bind to it; code has
		/// to read and write it directly.
		/// </summary>
		public bool IsShowMessageText;
		/// <summary>
		/// Kept apart from DataGridFeedBackSelectItem, which raises PropertyChanged; changing this
		/// field notifies nobody.
		/// </summary>
		private dzydfk_info _DataGridSelecteItem;
		private bool _IsDataEmpty;
		private bool _IsExportAllToExcels;
		private string _filterTextMsg;
		// obfuscated fields the pieces use, typed as used
		private string RR6GKqdEG8;
		private string _copyRight;
		private string QwuGpElSDN;
		private List<string> csTGdNkHWC;
		private List<string> TDRGSoaTiC;
		private Visibility S5FGG6E2Cu;
		/// <summary>
		/// Plain private fields with no property wrappers, so none of them can be bound from XAML
		/// and none raises a notification when it changes.
		/// </summary>
		private bool _waitImg;
		private Dictionary<string, string> _fKColumns;
		private DetailEntities.SC.dzydfk_info BGQGoiaFsN;
		private ListBoxItemClickWPF Wi9GXPDL1m;
		private ListBoxItemClickWPF P5MGIScKRV;
		private ListBoxItemClickWPF H5NGALsufA;
		private ListBoxItemClickWPF dgNGfdSx0u;
	}
}
