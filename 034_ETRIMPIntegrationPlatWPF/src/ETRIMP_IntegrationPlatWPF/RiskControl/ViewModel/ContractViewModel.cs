/*
 * Drives the contract-maintenance screen, whose behaviour is chosen by the menu tag that
 * CreateMenu stores in MenuTag when a tree menu item is clicked. That tag picks the entity type
 * held in AsEntity, the hidden columns and the visible buttons. Queries go from the bound filter
 * properties through SetQueryDic into QueryDic, and then through QueryExecuteData, which pages
 * rows of the matching entity type. Add and modify actions open a modal editor window for the tag,
 * subscribe to its ChangedDatasChanged event and turn its view model's state into an
 * EditDataResult. Delete and export add tag-specific cleanup SQL and column sets on top of the
 * base class behaviour.
 */
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Contract;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract;
using Entities.WM.RiskControlEntities;
using Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using System.Linq;
using ElraDor.ResourceDic.Windows;
using ElraDor.Model;
using ModifyOrAddContractInfoVM = ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract.ModifyOrAddContractInfoVM;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
	/// <summary>
	/// 合同维护ViewModel
	/// </summary>
	public class ContractViewModel : RCBaseViewModel
	{
		/// <summary>
		/// 合同ID
		/// </summary>
		private string _ht_no;
		/// <summary>
		/// Filter value whose query key depends on the mode: it is sent as "xmh_id" for Import,
		/// OnlyImp, Progress and View, and as "ht_id" for gxht and OnlyView.
		/// </summary>
		public string Ht_no
		{
			get
			{
				return this._ht_no;
			}
			set
			{
				this._ht_no = value;
				// Raising the change notification lets bound filter inputs show assignments made
				// in code, such as the empty values set by Reset.
				this.RaisePropertyChanged("Ht_no");
			}
		}

		/// <summary>
		/// 合同编码
		/// </summary>
		private string _ht_mc;
		/// <summary>
		/// Sent as "htbm" in the Import, OnlyImp, Progress and View modes and as "htbh" in gxht and
		/// OnlyView.
		/// </summary>
		public string Ht_mc
		{
			get
			{
				return this._ht_mc;
			}
			set
			{
				this._ht_mc = value;
				this.RaisePropertyChanged("Ht_mc");
			}
		}

		/// <summary>
		/// 合同名称
		/// </summary>
		private string _name;
		/// <summary>
		/// Sent as "htmc" in the xmht-based modes but as "mc" in gxht and OnlyView.
		/// </summary>
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
				this.RaisePropertyChanged("Name");
			}
		}

		/// <summary>
		/// 申请人
		/// </summary>
		private string _sqr;
		/// <summary>
		/// Used only by the Import, OnlyImp, Progress and View filters; gxht and OnlyView ignore
		/// it.
		/// </summary>
		public string Sqr
		{
			get
			{
				return this._sqr;
			}
			set
			{
				this._sqr = value;
				this.RaisePropertyChanged("Sqr");
			}
		}

		/// <summary>
		/// 审批状态
		/// </summary>
		private string _spzt;
		public string Spzt
		{
			get
			{
				return this._spzt;
			}
			set
			{
				this._spzt = value;
				this.RaisePropertyChanged("Spzt");
			}
		}

		/// <summary>
		/// 延期状态
		/// </summary>
		private string _yqzt;
		/// <summary>
		/// Only the Import and OnlyImp modes add this value to QueryDic; every other mode ignores
		/// it.
		/// </summary>
		public string Yqzt
		{
			get
			{
				return this._yqzt;
			}
			set
			{
				this._yqzt = value;
				this.RaisePropertyChanged("Yqzt");
			}
		}

		/// <summary>
		/// 菜单命令
		/// </summary>
		public override RelayCommand<TreeViewItem> MenuCommand
		{
			get
			{
				// A new RelayCommand is built on every read of the property, and each one routes
				// the clicked TreeViewItem to CreateMenu.
				return new RelayCommand<TreeViewItem>(new Action<TreeViewItem>(CreateMenu));
			}
		}

		/// <summary>
		/// 初始化列信息
		/// </summary>
		protected override void InitialCall()
		{
			base.InitialCall();
			// no columns were loaded (their hidden entity and attribute names read as ""): there is no column to adjust
			if (base.GridColumnsCollection.Count > 3)
			switch (this.MenuTag)
			{
				// The switch sits under the guard above, so index 3 of GridColumnsCollection is
				// touched only when at least four columns exist.
				case "View":
					base.GridColumnsCollection[3].Header = "";
					break;
				case "Progress":
					// In Progress mode the "htmc" declaration and the minimum-length settings of
					// "ref_ht_id" and "htmc" are also blanked, which means the indexers need those
					// keys to be present.
					base.DeclarationColumns["htmc"] = "";
					base.GridColumnsCollection[3].Header = "";
					base.EntityAttribute["ref_ht_id"]["sColumnMiLen"] = "";
					base.EntityAttribute["htmc"]["sColumnMiLen"] = "";
					break;
			}
			// Runs for every mode, including when the column guard skipped the switch, using the
			// entity type name (for example "xmht") together with the current MenuTag.
			this.SetEntityAtributeMinlenth(this.AsEntity.GetType().Name, this.MenuTag);
		}

		/// <summary>
		/// 查询条件
		/// </summary>
		/// <returns></returns>
		public override string InputCollection()
		{
			// QueryDic is rebuilt from the current filter properties before the base condition is
			// built, so anything the base call reads from QueryDic matches what the user last
			// entered.
			this.SetQueryDic();
			string sReturn = base.InputCollection();
			// After the base condition is built, a fixed marker text is appended for the
			// Import/OnlyImp group and a different one for Progress/View; other tags return the
			// base string unchanged.
			switch (this.MenuTag)
			{
				case "Import":
				case "OnlyImp":
					sReturn += "需要导入文档";
					break;
				case "Progress":
				case "View":
					sReturn += "需要查看进度";
					break;
			}
			return sReturn;
		}

		/// <summary>
		/// 设置查询组部件数据
		/// </summary>
		private void SetQueryDic()
		{
			// QueryDic is cleared on every call, so a filter that was emptied since the last query
			// is dropped rather than kept.
			QueryDic.Clear();
			// Empty or null properties are skipped in every mode, so Reset, which sets strings to
			// "" and the two status fields to null, removes all criteria. A tag not listed, such
			// as "wtxy", leaves QueryDic empty.
			switch (this.MenuTag)
			{
				case "Import":
				case "OnlyImp":
					if (!string.IsNullOrEmpty(this.Ht_no))
					{
						QueryDic.Add("xmh_id", this.Ht_no);
					}
					if (!string.IsNullOrEmpty(this.Ht_mc))
					{
						QueryDic.Add("htbm", this.Ht_mc);
					}
					if (!string.IsNullOrEmpty(this.Name))
					{
						QueryDic.Add("htmc", this.Name);
					}
					if (!string.IsNullOrEmpty(this.Sqr))
					{
						QueryDic.Add("sqr", this.Sqr);
					}
					if (!string.IsNullOrEmpty(this.Spzt))
					{
						QueryDic.Add("spzt", this.Spzt);
					}
					if (!string.IsNullOrEmpty(this.Yqzt))
					{
						QueryDic.Add("yqzt", this.Yqzt);
					}
					break;
				case "Progress":
				case "View":
					if (!string.IsNullOrEmpty(this.Ht_no))
					{
						QueryDic.Add("xmh_id", this.Ht_no);
					}
					if (!string.IsNullOrEmpty(this.Ht_mc))
					{
						QueryDic.Add("htbm", this.Ht_mc);
					}
					if (!string.IsNullOrEmpty(this.Name))
					{
						QueryDic.Add("htmc", this.Name);
					}
					if (!string.IsNullOrEmpty(this.Sqr))
					{
						QueryDic.Add("sqr", this.Sqr);
					}
					if (!string.IsNullOrEmpty(this.Spzt))
					{
						QueryDic.Add("spzt", this.Spzt);
					}
					break;
				// The gxht and OnlyView modes use different column keys from the xmht-based modes
				// and send neither Sqr nor Yqzt.
				case "gxht":
				case "OnlyView":
					if (!string.IsNullOrEmpty(this.Ht_no))
					{
						QueryDic.Add("ht_id", this.Ht_no);
					}
					if (!string.IsNullOrEmpty(this.Ht_mc))
					{
						QueryDic.Add("htbh", this.Ht_mc);
					}
					if (!string.IsNullOrEmpty(this.Spzt))
					{
						QueryDic.Add("spzt", this.Spzt);
					}
					if (!string.IsNullOrEmpty(this.Name))
					{
						QueryDic.Add("mc", this.Name);
					}
					break;
			}
			if (QueryDic != null && QueryDic.Count > 0)
			{
				// The keys are copied into a list first, so that values can be reassigned by index
				// without enumerating the dictionary while it changes.
				List<string> keys = new List<string>(QueryDic.Keys);
				for (int i = 0; i < QueryDic.Count; i++)
				{
					// Each ASCII comma becomes a full-width comma, for example "A,B" becomes
					// "A，B", so no filter value carries an ASCII comma into the condition.
					QueryDic[keys[i]] = QueryDic[keys[i]].Replace(",", "，");
				}
			}
		}

		/// <summary>
		/// 查询数据
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="pageSize"></param>
		/// <param name="currentPage"></param>
		/// <param name="displayCount"></param>
		/// <returns></returns>
		protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
		{
			displayCount = 0;
			ObservableCollection<ParentClass> contractInfos = new ObservableCollection<ParentClass>();
			// The branch is chosen by the runtime type name of AsEntity, not by MenuTag. Any other
			// type, or a null AsEntity, gives an exception or an empty collection with
			// displayCount 0.
			switch (this.AsEntity.GetType().Name)
			{
				case "xmht"://合同
					// The named query is "Q" plus the type name, for example "Qxmht". The page
					// size, page number and total-count out parameter are passed through
					// unchanged.
					contractInfos = new ObservableCollection<ParentClass>(this._bizLogic.QueryAndPagingGroupBy<xmht>("Q" + this.AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
					// ToList copies the references only, so setting have_fj on each item changes
					// the very objects held in contractInfos. A row is flagged only when fj_name
					// is non-empty.
					contractInfos.ToList().ForEach(item =>
					{
						if (!string.IsNullOrEmpty(((xmht)item).fj_name))
							((xmht)item).have_fj = true;
					});
					break;
				case "gxht"://供销合同
					contractInfos = new ObservableCollection<ParentClass>(this._bizLogic.QueryAndPagingGroupBy<gxht>("Q" + this.AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
					contractInfos.ToList().ForEach(item =>
					{
						if (!string.IsNullOrEmpty(((gxht)item).fj_name))
							((gxht)item).have_fj = true;
					});
					break;
				case "gou_gxht"://国内合同
					contractInfos = new ObservableCollection<ParentClass>(this._bizLogic.QueryAndPagingGroupBy<gou_gxht>("Q" + this.AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
					contractInfos.ToList().ForEach(item =>
					{
						if (!string.IsNullOrEmpty(((gou_gxht)item).fj_name))
							((gou_gxht)item).have_fj = true;
					});
					break;
				case "wtxy":
					contractInfos = new ObservableCollection<ParentClass>(this._bizLogic.QueryAndPagingGroupBy<wtxy>("Q" + this.AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount, null));
					contractInfos.ToList().ForEach(item =>
					{
						if (!string.IsNullOrEmpty(((wtxy)item).fj_name))
							((wtxy)item).have_fj = true;
					});
					break;
			}
			return contractInfos;
		}

		/// <summary>
		/// 设置附件下载参数
		/// </summary>
		protected override void SetFjDownloadParam()
		{
			// The attachment type and archive name follow MenuTag. The name is a fixed prefix plus
			// the local date as an eight-digit yyyyMMdd stamp plus ".zip". Tags not listed leave
			// the previous DownloadFjType and FjName in place.
			switch (this.MenuTag)
			{
				case "Import":
				case "OnlyImp":
					this.DownloadFjType = FjType.HTSP_Contract;
					this.FjName = "合同文档_" + DateTime.Now.ToString("yyyyMMdd") + ".zip";
					break;
				case "Progress":
				case "View":
					this.DownloadFjType = FjType.HTSP_Progress;
					this.FjName = "进度文档_" + DateTime.Now.ToString("yyyyMMdd") + ".zip";
					break;
				case "gxht":
					this.DownloadFjType = FjType.HTSP_Gxht;
					this.FjName = "供销合同_" + DateTime.Now.ToString("yyyyMMdd") + ".zip";
					break;
				case "OnlyView":
					this.DownloadFjType = FjType.HTSP_GouGxht;
					this.FjName = "国内合同_" + DateTime.Now.ToString("yyyyMMdd") + ".zip";
					break;
				case "wtxy":
					this.DownloadFjType = FjType.HTSP_Wtxy;
					this.FjName = "委托协议_" + DateTime.Now.ToString("yyyyMMdd") + ".zip";
					break;
			}
		}

		#region 操作
		/// <summary>
		/// 弹出新增界面
		/// </summary>
		/// <param name="parentWindow"></param>
		/// <returns></returns>
		protected override EditDataResult ShowAddView(object parentWindow)
		{
			// The variable is dynamic because each branch stores a different editor view-model
			// type, and ChangedDatas is read from whichever one was created.
			dynamic asEntity = null;

			// OnlyImp and View have no branch here, so adding in those modes returns
			// EditDataResult.Failed without opening a window.
			switch (MenuTag)
			{
				case "Import":
					var projectContractadd = new ModifyOrAddProjectContract();
					projectContractadd.IsAddIcoVisibility = Visibility.Visible;
					projectContractadd.Owner = parentWindow as Window;
					var projectConadd = (ModifyOrAddProjectContractVM)projectContractadd.DataContext;
					asEntity = projectConadd;
					projectConadd.IsHaveSubItem = true;
					projectConadd.IsContractBG = false;
					projectConadd.Initial();
					projectConadd.AsEntity = new fbht();
					projectConadd.ThisWin = projectContractadd;
					projectConadd.ChangedDatasChanged += OnChangedDatasChanged;
					// ShowDialog blocks until the editor closes, so the ChangedDatas read below
					// already holds every change made in the dialog.
					projectContractadd.ShowDialog();
					break;
				case "Progress":
					var exportContractAdd = new ModifyOrAddExportContract();
					exportContractAdd.IsAddIcoVisibility = Visibility.Visible;
					exportContractAdd.Owner = parentWindow as Window;
					var exportVM = (ModifyOrAddExportContractVM)exportContractAdd.DataContext;
					asEntity = exportVM;
					exportVM.IsContractBG = false;
					exportVM.Initial();
					exportVM.ThisWin = exportContractAdd;
					exportVM.ChangedDatasChanged += OnChangedDatasChanged;
					exportContractAdd.ShowDialog();
					break;
				case "gxht":
					var contractinfoadd = new ModifyOrAddContractInfo();
					contractinfoadd.IsAddIcoVisibility = Visibility.Visible;
					contractinfoadd.Owner = parentWindow as Window;
					var contractinfovm = (ModifyOrAddContractInfoVM)contractinfoadd.DataContext;
					asEntity = contractinfovm;
					contractinfovm.IsHaveSubItem = true;
					contractinfovm.Initial();
					contractinfovm.AsEntity = new gxht_cpqd();
					contractinfovm.ThisWin = contractinfoadd;
					contractinfovm.ChangedDatasChanged += OnChangedDatasChanged;
					contractinfoadd.ShowDialog();
					break;
				case "OnlyView":
					var contractdipvm = new ModifyOrAddDomesticSaleContract();
					contractdipvm.IsAddIcoVisibility = Visibility.Visible;
					contractdipvm.Owner = parentWindow as Window;
					var domesticsalevm = (ModifyOrAddDomesticSaleContractVM)contractdipvm.DataContext;
					asEntity = domesticsalevm;
					domesticsalevm.IsHaveSubItem = true;
					domesticsalevm.Initial();
					domesticsalevm.AsEntity = new gou_gxht_cpqd();
					domesticsalevm.ThisWin = contractdipvm;
					domesticsalevm.ChangedDatasChanged += OnChangedDatasChanged;
					contractdipvm.ShowDialog();
					break;
				case "wtxy":
					var consignmentAdd = new ModifyOrAddConsignment();
					consignmentAdd.IsAddIcoVisibility = Visibility.Visible;
					consignmentAdd.Owner = parentWindow as Window;
					var con_VM = (ModifyOrAddConsignmentVM)consignmentAdd.DataContext;
					asEntity = con_VM;
					con_VM.Initial();
					con_VM.ThisWin = consignmentAdd;
					con_VM.ChangedDatasChanged += OnChangedDatasChanged;
					consignmentAdd.ShowDialog();
					break;
			}

			if (asEntity != null)
			{
				// The add counts as successful only when the editor recorded at least one change;
				// a dialog closed with no changes gives Count 0 and a false flag.
				return new EditDataResult(asEntity.ChangedDatas, EditAction.Add, asEntity.ChangedDatas.Count != 0);
			}
			return EditDataResult.Failed;
		}

		/// <summary>
		/// 弹出修改界面
		/// </summary>
		/// <param name="parentWindow"></param>
		/// <param name="isView"></param>
		/// <returns></returns>
		protected override EditDataResult ShowUpdateView(object parentWindow, bool isView)
		{
			ParentClass asEntity = null;
			// When rows are checked, the first entry of SelectedDC wins over the focused
			// SelectItem, so with several checked rows only one of them is edited.
			if (SelectedDC.Count > 0)
			{
				KeyValuePair<string, ParentClass> selectItem = SelectedDC.First();
				asEntity = selectItem.Value;
			}
			else
			{
				asEntity = SelectItem;
			}
			// The dialog result is nullable, and only an explicit true later marks the edit as
			// successful.
			bool? DialogResult = null;
			dynamic parentEntity = null;
			switch (MenuTag)
			{
				case "Import":
					var projectContractmodify = new ModifyOrAddProjectContract();
					projectContractmodify.IsAddIcoVisibility = Visibility.Collapsed;
					projectContractmodify.IsMotifyIcoVisibility = Visibility.Visible;
					projectContractmodify.WinState = WinModificationState.Modify;
					projectContractmodify.Owner = parentWindow as Window;
					var projectConModify = (ModifyOrAddProjectContractVM)projectContractmodify.DataContext;
					parentEntity = projectConModify;
					// The Import, OnlyImp, Progress and View branches cast the row to xmht and
					// pass its xmht_id as the key. The row must therefore be an xmht, which
					// CreateMenu ensures by setting AsEntity to xmht for these tags.
					projectConModify.KeyValue = ((xmht)asEntity).xmht_id;
					projectConModify.Initial();
					projectConModify.AsEntity = new fbht();
					projectConModify.QueryData();
					projectConModify.SetBtnEnable();
					projectConModify.IsView = isView;
					projectConModify.ThisWin = projectContractmodify;
					projectConModify.ChangedDatasChanged += OnChangedDatasChanged;
					DialogResult = projectContractmodify.ShowDialog();
					break;
				case "OnlyImp":
					var CompanyChangeConModify = new ModifyOrAddProjectContract();
					CompanyChangeConModify.IsAddIcoVisibility = Visibility.Collapsed;
					CompanyChangeConModify.IsMotifyIcoVisibility = Visibility.Visible;
					CompanyChangeConModify.WinState = WinModificationState.Modify;
					CompanyChangeConModify.Owner = parentWindow as Window;
					var CompanyChangeModify = (ModifyOrAddProjectContractVM)CompanyChangeConModify.DataContext;
					parentEntity = CompanyChangeModify;
					CompanyChangeModify.KeyValue = ((xmht)asEntity).xmht_id;
					CompanyChangeModify.IsContractBG = true;
					CompanyChangeModify.Initial();
					CompanyChangeModify.AsEntity = new fbht();
					CompanyChangeModify.QueryData();
					CompanyChangeModify.SetBtnEnable();
					// Compared with Import, this branch also loads the extension information,
					// marks the editor as a change (IsContractBG true), disables the top area and
					// shows the delay section.
					CompanyChangeModify.QueryYqInfo();
					CompanyChangeModify.IsView = isView;
					CompanyChangeModify.ThisWin = CompanyChangeConModify;
					CompanyChangeModify.IsTopEnabled = false;
					CompanyChangeModify.ChangedDatasChanged += OnChangedDatasChanged;
					CompanyChangeModify.DelayVisibility = Visibility.Visible;
					DialogResult = CompanyChangeConModify.ShowDialog();
					// Runs after the modal dialog closes, so the notice information is reloaded
					// whatever the dialog result was.
					RiskControlViewModel.Instence.LoadNoticeInfo();
					break;
				case "Progress":
					var ExportContractModify = new ModifyOrAddExportContract();
					ExportContractModify.IsAddIcoVisibility = Visibility.Collapsed;
					ExportContractModify.IsMotifyIcoVisibility = Visibility.Visible;
					ExportContractModify.WinState = WinModificationState.Modify;
					ExportContractModify.Owner = parentWindow as Window;
					var ExVM_CCM = (ModifyOrAddExportContractVM)ExportContractModify.DataContext;
					parentEntity = ExVM_CCM;
					ExVM_CCM.KeyValue = ((xmht)asEntity).xmht_id;
					ExVM_CCM.IsContractBG = false;
					ExVM_CCM.Initial();
					ExVM_CCM.IsView = isView;
					ExVM_CCM.ThisWin = ExportContractModify;
					ExVM_CCM.ChangedDatasChanged += OnChangedDatasChanged;
					DialogResult = ExportContractModify.ShowDialog();
					break;
				case "View":
					var ExportContractView = new ModifyOrAddExportContract();
					ExportContractView.IsAddIcoVisibility = Visibility.Collapsed;
					ExportContractView.IsMotifyIcoVisibility = Visibility.Visible;
					ExportContractView.WinState = WinModificationState.Modify;
					ExportContractView.Owner = parentWindow as Window;
					var ExVM_View = (ModifyOrAddExportContractVM)ExportContractView.DataContext;
					parentEntity = ExVM_View;
					ExVM_View.KeyValue = ((xmht)asEntity).xmht_id;
					ExVM_View.IsContractBG = true;
					ExVM_View.Initial();
					ExVM_View.IsView = isView;
					ExVM_View.ChangedDatasChanged += OnChangedDatasChanged;
					ExVM_View.ThisWin = ExportContractView;
					DialogResult = ExportContractView.ShowDialog();
					break;
				case "gxht":
					ModifyOrAddContractInfo contractinfoMod = new ModifyOrAddContractInfo();
					contractinfoMod.IsAddIcoVisibility = Visibility.Collapsed;
					contractinfoMod.IsMotifyIcoVisibility = Visibility.Visible;
					contractinfoMod.WinState = WinModificationState.Modify;
					contractinfoMod.Owner = parentWindow as Window;
					ModifyOrAddContractInfoVM contractinfovm = (ModifyOrAddContractInfoVM)contractinfoMod.DataContext;
					parentEntity = contractinfovm;
					contractinfovm.KeyValue = ((gxht)asEntity).gxht_id;
					contractinfovm.Initial();
					contractinfovm.AsEntity = new gxht_cpqd();
					contractinfovm.QueryData();
					contractinfovm.SetBtnEnable();
					contractinfovm.ChangedDatasChanged += OnChangedDatasChanged;
					contractinfovm.IsView = isView;
					contractinfovm.ThisWin = contractinfoMod;
					DialogResult = contractinfoMod.ShowDialog();
					break;
				case "OnlyView":
					var contractdipvm = new ModifyOrAddDomesticSaleContract();
					contractdipvm.IsAddIcoVisibility = Visibility.Collapsed;
					contractdipvm.IsMotifyIcoVisibility = Visibility.Visible;
					contractdipvm.WinState = WinModificationState.Modify;
					contractdipvm.Owner = parentWindow as Window;
					var domesticsalevm = (ModifyOrAddDomesticSaleContractVM)contractdipvm.DataContext;
					parentEntity = domesticsalevm;
					// The OnlyView rows are gou_gxht, but the key is still read from the gxht_id
					// member.
					domesticsalevm.KeyValue = ((gou_gxht)asEntity).gxht_id;
					domesticsalevm.Initial();
					domesticsalevm.AsEntity = new gou_gxht_cpqd();
					domesticsalevm.QueryData();
					domesticsalevm.SetBtnEnable();
					domesticsalevm.IsView = isView;
					domesticsalevm.ChangedDatasChanged += OnChangedDatasChanged;
					domesticsalevm.ThisWin = contractdipvm;
					DialogResult = contractdipvm.ShowDialog();
					break;
				case "wtxy":
					var consignmentModify = new ModifyOrAddConsignment();
					consignmentModify.IsAddIcoVisibility = Visibility.Collapsed;
					consignmentModify.IsMotifyIcoVisibility = Visibility.Visible;
					consignmentModify.WinState = WinModificationState.Modify;
					consignmentModify.Owner = parentWindow as Window;
					var con_VM = (ModifyOrAddConsignmentVM)consignmentModify.DataContext;
					parentEntity = con_VM;
					con_VM.KeyValue = ((wtxy)asEntity).wtxy_id;
					con_VM.Initial();
					con_VM.IsView = isView;
					con_VM.ThisWin = consignmentModify;
					con_VM.ChangedDatasChanged += OnChangedDatasChanged;
					DialogResult = consignmentModify.ShowDialog();
					break;
			}
			if (parentEntity != null)
			{
				// The result carries the editor's AsEntity, the row that was selected before the
				// dialog opened, and whether the dialog returned true.
				return new EditDataResult(parentEntity.AsEntity, asEntity, DialogResult == true);
			}
			return EditDataResult.Failed;
		}

		/// <summary>
		/// 删除数据
		/// </summary>
		/// <returns>删除数据成功行数</returns>
		protected override int DeleteData()
		{
			int returnValue = 0;
			// The base deletion runs first, and its count is the only value returned; the cleanup
			// deletions below add nothing to it.
			returnValue = base.DeleteData();
			// Import and Progress remove rows keyed by gxht_id from three related tables. gxht and
			// OnlyView each remove their own attachment tables by f_htgl_id. Other tags do only
			// the base deletion.
			if ("Import".Equals(MenuTag) || "Progress".Equals(MenuTag))
			{
				List<string> queryStrings = new List<string>();
				StringBuilder sb = new StringBuilder();
				// The id list is built from the keys of SelectedDC, so only checked rows take part
				// in the cleanup, and a focused but unchecked row does not.
				foreach (var item in SelectedDC)
					sb.Append("," + item.Key + ",");
				// The leading comma is removed before the list is handed to GetDeleteByColumnInSql
				// as the value set for the column.
				sb.Remove(0, 1);
				queryStrings.Add(this._bizLogic.GetDeleteByColumnInSql("gou_gxht_cpqd", "gxht_id", sb.ToString()));
				queryStrings.Add(this._bizLogic.GetDeleteByColumnInSql("gxht_cpqd", "gxht_id", sb.ToString()));
				queryStrings.Add(this._bizLogic.GetDeleteByColumnInSql("Consignment_Base", "gxht_id", sb.ToString()));
				// All three statements are passed together in one UserDefineExecute call.
				this._bizLogic.UserDefineExecute(queryStrings);
			}
			else if ("gxht".Equals(MenuTag))
			{
				List<string> queryStringsB = new List<string>();
				StringBuilder sbB = new StringBuilder();
				foreach (var item in SelectedDC)
					sbB.Append("," + item.Key + ",");
				sbB.Remove(0, 1);
				queryStringsB.Add(this._bizLogic.GetDeleteByColumnInSql("gxht_fj", "f_htgl_id", sbB.ToString()));
				this._bizLogic.UserDefineExecute(queryStringsB);
			}
			else if ("OnlyView".Equals(MenuTag))
			{
				List<string> queryStringsR = new List<string>();
				StringBuilder sbR = new StringBuilder();
				foreach (var item in SelectedDC)
					sbR.Append("," + item.Key + ",");
				sbR.Remove(0, 1);
				queryStringsR.Add(this._bizLogic.GetDeleteByColumnInSql("gou_gxht_fj", "f_htgl_id", sbR.ToString()));
				this._bizLogic.UserDefineExecute(queryStringsR);
			}
			return returnValue;
		}
		#endregion

		#region 导出

		/// <summary>
		/// 导出数据的处理逻辑
		/// </summary>
		/// <param name="wpfDataExport"></param>
		/// <param name="selectTable"></param>
		protected override void DataExport(RCDataExport wpfDataExport, System.Data.DataTable selectTable)
		{
			// dataSetName stays empty for tags not listed below, and it is passed on to the export
			// as is.
			string dataSetName = string.Empty;
			// Columns named in this list are handed to the export separately from selectTable;
			// only the gxht mode adds one ("qr1").
			List<string> notascolumn = new List<string>();
			switch (MenuTag)
			{
				case "Import":
					// Each mode passes its own column names to AddVisibleColumn before the export
					// view model receives the table.
					AddVisibleColumn(selectTable, "dl");
					AddVisibleColumn(selectTable, "cppm");
					AddVisibleColumn(selectTable, "lb");
					AddVisibleColumn(selectTable, "ref_ht_id");
					AddVisibleColumn(selectTable, "htje");
					AddVisibleColumn(selectTable, "htrq");
					dataSetName = "合同信息";
					break;
				case "gxht":
					notascolumn.Add("qr1");
					AddVisibleColumn(selectTable, "xmh_id");
					AddVisibleColumn(selectTable, "kgyf");
					AddVisibleColumn(selectTable, "dl");
					AddVisibleColumn(selectTable, "r6");
					AddVisibleColumn(selectTable, "r7");
					dataSetName = "供销合同";
					break;
				case "Progress":
					AddVisibleColumn(selectTable, "r1");
					AddVisibleColumn(selectTable, "ref_ht_id");
					dataSetName = "合同进度";
					break;
				case "OnlyView":
					AddVisibleColumn(selectTable, "r7");
					AddVisibleColumn(selectTable, "qr1");
					AddVisibleColumn(selectTable, "r6");
					AddVisibleColumn(selectTable, "kgyf");
					AddVisibleColumn(selectTable, "dl");
					dataSetName = "国内合同";
					break;
				case "wtxy":
					dataSetName = "委托协议";
					break;
			}
			((RCDataExportViewModel)wpfDataExport.DataContext).WPF_DataExport(new ObservableCollection<ParentClass>(SelectedDC.Values.ToList()), selectTable,
			true, dataSetName, EntityAttribute, notascolumn);
			// The export view model has already received the checked rows from SelectedDC, the
			// table, the data set name, EntityAttribute and the extra column list, so the modal
			// dialog opens on prepared data.
			wpfDataExport.ShowDialog();
		}
		#endregion

		#region 重置

		/// <summary>
		/// 重置
		/// </summary>
		protected override void Reset()
		{
			// Strings are cleared to "" and the two status fields to null; SetQueryDic treats both
			// as absent through IsNullOrEmpty.
			this.Name = "";
			this.Ht_no = "";
			this.Ht_mc = "";
			this.Sqr = "";
			this.Spzt = null;
			this.Yqzt = null;
		}
		#endregion

		/// <summary>
		/// 创建菜单
		/// </summary>
		/// <param name="menuBtn"></param>
		private void CreateMenu(TreeViewItem menuBtn)
		{
			// Setup runs only while AsEntity is still null, so the first tagged menu click fixes
			// the mode and entity type, and later clicks skip straight to the base command.
			if (menuBtn.Tag != null && this.AsEntity == null)
			{
				this.MenuTag = menuBtn.Tag.ToString();
				// SearchContent pairs this class's type name with the tag, for example {
				// "ContractViewModel", "Import" }.
				this.SearchContent = new string[] { this.GetType().Name, this.MenuTag };
				// Import, Progress, gxht, OnlyView and wtxy show add, modify and delete. OnlyImp
				// and View hide those buttons and show sub-edit instead, and they leave the import
				// and export visibility as it was.
				switch (this.MenuTag)
				{
					case "Import":
						this.NotVisibleColNames = new string[] { "dl", "cppm", "yjdj", "shdj", "xsdj", "cpbm", "sqr", "lb" };
						this.AsEntity = new xmht();
						BtnAddVisibility = Visibility.Visible;
						BtnModifyVisibility = Visibility.Visible;
						BtnDeleteVisibility = Visibility.Visible;
						BtnSubEditVisibility = Visibility.Collapsed;
						BtnImportVisibility = Visibility.Visible;
						BtnExportVisibility = Visibility.Visible;
						break;
					case "OnlyImp":
						this.NotVisibleColNames = new string[] { "dl", "cppm", "yjdj", "shdj", "xsdj", "cpbm", "sqr", "lb" };
						this.AsEntity = new xmht();
						BtnAddVisibility = Visibility.Collapsed;
						BtnModifyVisibility = Visibility.Collapsed;
						BtnDeleteVisibility = Visibility.Collapsed;
						BtnSubEditVisibility = Visibility.Visible;
						break;
					case "Progress":
						this.NotVisibleColNames = new string[] { "r1", "r2", "r3", "r4", "r5", "dl", "lb" };
						this.AsEntity = new xmht();
						BtnAddVisibility = Visibility.Visible;
						BtnModifyVisibility = Visibility.Visible;
						BtnDeleteVisibility = Visibility.Visible;
						BtnSubEditVisibility = Visibility.Collapsed;
						BtnImportVisibility = Visibility.Visible;
						BtnExportVisibility = Visibility.Visible;
						break;
					case "View":
						this.NotVisibleColNames = new string[] { "r1", "r2", "r3", "r4", "r5", "dl", "lb" };
						this.AsEntity = new xmht();
						BtnAddVisibility = Visibility.Collapsed;
						BtnModifyVisibility = Visibility.Collapsed;
						BtnDeleteVisibility = Visibility.Collapsed;
						BtnSubEditVisibility = Visibility.Visible;
						break;
					case "gxht":
						this.NotVisibleColNames = null;
						this.AsEntity = new gxht();
						BtnAddVisibility = Visibility.Visible;
						BtnModifyVisibility = Visibility.Visible;
						BtnDeleteVisibility = Visibility.Visible;
						BtnSubEditVisibility = Visibility.Collapsed;
						BtnImportVisibility = Visibility.Visible;
						BtnExportVisibility = Visibility.Visible;
						break;
					case "OnlyView":
						this.NotVisibleColNames = null;
						this.AsEntity = new gou_gxht();
						BtnAddVisibility = Visibility.Visible;
						BtnModifyVisibility = Visibility.Visible;
						BtnDeleteVisibility = Visibility.Visible;
						BtnSubEditVisibility = Visibility.Collapsed;
						BtnImportVisibility = Visibility.Visible;
						BtnExportVisibility = Visibility.Visible;
						break;
					case "wtxy":
						this.NotVisibleColNames = null;
						this.AsEntity = new wtxy();
						BtnAddVisibility = Visibility.Visible;
						BtnModifyVisibility = Visibility.Visible;
						BtnDeleteVisibility = Visibility.Visible;
						BtnSubEditVisibility = Visibility.Collapsed;
						BtnImportVisibility = Visibility.Visible;
						BtnExportVisibility = Visibility.Visible;
						break;
				}
				// The first query runs right after AsEntity is set, because QueryExecuteData
				// chooses its branch from the type of AsEntity.
				this.QueryData();
			}
			// base.MenuCommand is the base class's command rather than this override, so
			// CreateMenu is not called again. It runs on every click, including those that skipped
			// setup.
			base.MenuCommand.Execute(menuBtn);
		}
	}
}
