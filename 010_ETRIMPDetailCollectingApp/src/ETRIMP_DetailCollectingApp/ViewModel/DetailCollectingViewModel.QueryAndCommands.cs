/*
 * Runs the declaration query for the detail-collecting view model and exposes the view's buttons
 * and grid events as commands. QueryDeclarations shows the wait indicator and picks one of two
 * query routines by the configured declaration system type. It then publishes the page of results
 * and its total on the UI thread, and re-checks rows whose keys are stored in SelectedDC before
 * hiding the indicator. Each command property forwards to a handler elsewhere in the class, and
 * the wait-image helpers only toggle WaitImg.
 */
using System;
using static ETRIMP_Common.CommonEnum;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.Helper;
using System.Linq;

#region

using ETRIMP_Common;
using ElraDor.Interactivity;

#endregion

namespace ETRIMP_DetailCollectingApp.ViewModel
{
	public partial class DetailCollectingViewModel : ObservableObject
	{
		#region "Command 点击左侧按钮跳转Tab"
		/// <summary>
		/// Both the success path and the catch path end by clearing WaitImg, so the indicator is
		/// not left showing after an exception.
		/// </summary>
		private void QueryDeclarations()
		{
			try {
				// Waiting on the dispatcher operation makes WaitImg true before the query starts,
				// and the short sleep after it gives the view time to draw the indicator.
				Application.Current.Dispatcher.BeginInvoke(new System.Action(ShowWaitImage), new object[0]).Wait(); //显示等待图标
				System.Threading.Thread.Sleep(80);
				int totalCount = 0;
				// If the version type matches neither branch, the grid receives this empty
				// collection and the total stays 0.
				ObservableCollection<DetailEntities.Selected> queryResult = new ObservableCollection<DetailEntities.Selected>();
				//查询结果
				if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.报关) {//如果深圳版本
					queryResult = QueryExecute_SC(InputCollection(), PageSize, PageCurrent,
					out totalCount);
				} else if (GlobalSystemParam.CurrentSBVersionType
				== DeclareSystemType.普通报关) { //如果WM版本
					queryResult = QueryExecute_WM(InputCollection(), PageSize, PageCurrent,
					out totalCount);
				}
				// The bound collection and the page total are replaced through the dispatcher
				// because the view binds to them.
				Application.Current.Dispatcher.Invoke(new System.Action(() =>
				{
					DeclarationsCollection = queryResult;
					NMax = totalCount; // the pager's next/last and the scroll's next page read the total the query returns
				}), new object[0]);

				//存储临时信息//
				List<DetailEntities.Selected> currentList = DeclarationsCollection.ToList();
				if (SelectedDC.Count() > 0) {
					foreach (DetailEntities.Selected item in currentList) {
						// The key joins six fields in a fixed order, with the status padded to
						// four digits, so a status of 7 contributes 0007. A row is re-checked only
						// if its stored key was built the same way.
						if (SelectedDC.Keys.Contains(item.SelectedType + item.PageNO + item.ItemNO + item.DetailNO
						+ item.DeclarationFormNO + item.SelectedStatus.ToString("0000"))) {
							item.IsChecked = true;
						}
					}
				}
				// The test compares the runtime type name of AsEntity, so only that exact class
				// name causes the modify time to be cleared.
				if (AsEntity.GetType().Name == "ConditionQueryViewModel") {   //成分表不显示更新时间
					ModifyDateTimeToNull(AsEntity.GetType().Name);
				}
				ClearAllSelected();
				Application.Current.Dispatcher.Invoke(new System.Action(HideWaitImageAfterQuery), new object[0]);
			} catch (Exception ex) {
				// The exception is logged under the resource caption and not rethrown, so a failed
				// query leaves the previous results in place.
				this.LogException(ex, ETRIMP_DetailCollecting.Properties.Resources.CaptionText);
				Application.Current.Dispatcher.Invoke(new System.Action(HideWaitImageOnError), new object[0]);
			}
		}

		private void ShowWaitImage()
		{
			WaitImg = true;
		}
		private void HideWaitImageAfterQuery()
		{
			WaitImg = false;
		}
		private void HideWaitImageOnError()
		{
			WaitImg = false;
		}
		#endregion

		#region 商品信息提取左侧查询面板
		#region 查询
		/// <summary>
		/// Calls ToString directly, so a null argument throws instead of yielding text.
		/// </summary>
		private static string ConvertToText(object e)
		{
			return e.ToString();
		}

		/// <summary>
		/// Each read of the property builds a new RelayCommand bound to the handler, so no command
		/// instance is kept between reads.
		/// </summary>
		public ICommand btnBgdQuery_Click { //查询按钮
			get {
				return new RelayCommand<ExCommandParameter>(QueryByBgdNo);
			}
		}
		#endregion

		#region 其他
		public RelayCommand<System.Windows.Controls.RadioButton> CheckTableCommand { //点击选定的申报口岸触发的事件
			get {
				return new RelayCommand<System.Windows.Controls.RadioButton>(TableRadioChecked);
			}
		}
		#endregion
		#endregion

		#region "2选中删除"
		#region 商品信息提取DataGrid
		/// <summary>
		/// Returns true when the value converts to false, for example a bool false or the string
		/// "False".
		/// </summary>
		private static bool IsUncheckedForDataGrid(object e)
		{
			return !Convert.ToBoolean(e);
		}
		private void ShowWaitImageForDataGrid()
		{
			WaitImg = true;
		}
		private void HideWaitImageForDataGrid()
		{
			WaitImg = false;
		}
		public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdatedBgd {
			get {
				return new RelayCommand<ExCommandParameter>(DataGridDeclarationSourceUpdatedBgd);
			}
		}
		#endregion
		#region 全选
		public RelayCommand CheckAll { //全选按钮
			get {
				return new RelayCommand(CheckAllItems);
			}
		}
		#endregion
		#region 商品属性设定下载模板
		/// <summary>
		/// Same conversion as the DataGrid variant: true only when the value converts to false.
		/// </summary>
		private static bool IsUncheckedForTemplate(object e)
		{
			return !Convert.ToBoolean(e);
		}
		public RelayCommand DownLoadTemplateCommand { //下载模板
			get {
				return new RelayCommand(ShowDownloadTemplate);
			}
		}
		#endregion
		#region 商品信息提取
		#region 预计算
		private void HideWaitImageAfterCalculation()
		{
			WaitImg = false;
		}
		public RelayCommand BtnDoCalculationCommand { //预计算
			get {
				return new RelayCommand(DoCalculation);
			}
		}
		#endregion
		#region 提取
		public ICommand TqbaButtonCommand { //提取按钮
			get {
				return new RelayCommand(ExtractDeclarations);
			}
		}
		#endregion
		#region 打印
		public RelayCommand PrintTheReportCommand { //打印
			get {
				return new RelayCommand(PrintTheReport);
			}
		}
		#endregion
		#region 扣减订单数
		public ICommand DebuctCommand {
			get {
				return new RelayCommand(ShowDeduct);
			}
		}
		#endregion
		#region 不固定
		public ICommand DataImportCommand {
			get {
				return new RelayCommand(DataImport);
			}
		}
		public ICommand AdvancedFilterCommand {
			get {
				return new RelayCommand(AdvancedFilter);
			}
		}
		public ICommand EmptyFilter_OnMouseLeftButtonDown { //清空筛选面板
			get {
				return new RelayCommand(EmptyFilter);
			}
		}
		#endregion
		#endregion
		#endregion
		#region "Command 第二页申报商品信息编辑"
		public RelayCommand CheckAllLeftShow { //全选
			get {
				return new RelayCommand(CheckAllLeftShowItems);
			}
		}
		public ICommand BtnDataMergeCommand {
			get {
				return new RelayCommand(DataMerge);
			}
		}
		public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdatedLeftShow {
			get {
				return new RelayCommand<ExCommandParameter>(DataGridDeclarationSourceUpdatedLeftShow);
			}
		}
		public RelayCommand<ExCommandParameter> TabSelectCommand {
			get {
				return new RelayCommand<ExCommandParameter>(TabSelect);
			}
		}
		public RelayCommand BtnNOSortCommand {
			get {
				return new RelayCommand(NOSort);
			}
		}
		public RelayCommand BtnGhqyExporteCommand {
			get {
				return new RelayCommand(GhqyExport);
			}
		}
		public RelayCommand DataCancellationCommand {
			get {
				return new RelayCommand(DataCancellation);
			}
		}
		public RelayCommand BtnCancelSbCommand {
			get {
				return new RelayCommand(CancelSb);
			}
		}
		#region 页面初次的搜索
		public RelayCommand XtaiGetDataCommand {
			get {
				return new RelayCommand(XtaiGetData);
			}
		}
		#endregion
		#endregion
	}
}
