/*
 * Handles the commands of the enterprise information list: deleting, checking and creating records
 * for the selected rows, and adding filter chips from a list box or the search box. Each action
 * reads the selection held in SelectedDC, and most end by calling ClearCheckBox and then
 * QueryData, so the list reloads from the current chips. Deletion runs off the UI thread and
 * marshals the waiting image and list clearing back through the dispatcher. Dialogs are modal, so
 * reloads wait until they close, and failures go to HandleException.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using DradaZo;
using MahApps.Metro.Controls;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Entities.WM.WZFEntities;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
	/// <summary>
	/// 企业信息
	/// </summary>
	public partial class CustomerInfoViewModel : ObservableObject
	{
		#region 方法

		/// <summary>
		/// 删除
		/// </summary>
		void DeleteSelected(MetroWindow owner)
		{
			try
			{
				// An empty selection stops here with a prompt, and nothing is deleted.
				if (SelectedDC == null || SelectedDC.Count() == 0)
				{
					ETRIMP_MessageBoxWPF.Show(null, "请选择要删除的企业信息档案！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
					return;
				}
				// The message carries the number of selected records, so three checked rows put 3
				// into the text.
				string text = "您确定要删除工厂编号为" + SelectedDC.Count().ToString() + "的企业信息档案吗?";
				bool? result = ETRIMP_MessageBoxWPF.Show(null, text, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
				if (result == true)
				{
					// Only an OK answer starts the work. It runs on a pool thread so the window
					// stays responsive, and its errors are caught inside DeleteAndRefresh, not by
					// the catch below.
					Task.Factory.StartNew(DeleteAndRefresh);
				}
			}
			catch (System.Exception ex)
			{
				HandleException(ex, "操作失败");
			}
		}

		/// <summary>
		/// 刷新
		/// </summary>
		void DeleteAndRefresh()
		{
			try
			{
				// This runs on the worker thread, so bound properties are changed through the
				// dispatcher, and Invoke blocks until ShowWaiting has run.
				Application.Current.Dispatcher.Invoke(new Action(ShowWaiting), new object[0]);
				// The short pause leaves the UI thread a moment to show the waiting image before
				// deleting starts.
				Thread.Sleep(80);
				DeleteData();
				Application.Current.Dispatcher.Invoke(new Action(EndWaiting), new object[0]);
				// Unchecking and requerying run on the worker thread after the dispatcher call
				// returns.
				ClearCheckBox();
				QueryData();
			}
			catch (System.Exception ex)
			{
				HandleException(ex, "操作失败");
				// Hides the waiting image, which EndWaiting would otherwise have done.
				Application.Current.Dispatcher.Invoke(new Action(ShowQueryError), new object[0]);
			}
		}

		void ShowWaiting()
		{
			WaitImg = true;
		}

		void EndWaiting()
		{
			WaitImg = false;
			// The list is emptied here, ahead of the QueryData call in DeleteAndRefresh that
			// reloads it.
			DeclarationsCollection.Clear();
		}

		void ShowQueryError()
		{
			WaitImg = false;
			ETRIMP_MessageBoxWPF.Show(null, "查询工具异常!", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
		}

		void DetectSelected(MetroWindow owner)
		{
			try
			{
				// With nothing checked, the check covers the current query result instead: at most
				// NMax rows from page 1, filtered by the string InputCollection builds.
				if (SelectedDC == null || SelectedDC.Count() == 0)
				{
					string determineKhxxInfo = InputCollection();
					ObservableCollection<khxx_info> observableCollection = new ObservableCollection<khxx_info>();
					observableCollection = QueryExecuteData(determineKhxxInfo, NMax, 1, out int totalCount);
					foreach (khxx_info khxx_info in observableCollection)
					{
						// Records are keyed by their row key, as everywhere else on the page.
						SelectedDC.Add(khxx_info.GetKey(), khxx_info);
					}
				}
				// The dialog gets a copy of the selected values and is modal, so unchecking and
				// reloading below wait until it closes.
				InformationDetection informationDetection = new InformationDetection();
				informationDetection.Owner = owner;
				((InformationDetectionNewViewModel)informationDetection.DataContext).DetectData(new ObservableCollection<khxx_info>(SelectedDC.Values.ToList()));
				informationDetection.ShowDialog();
				ClearCheckBox();
				DeclarationsCollection.Clear();
				QueryData();
			}
			catch (System.Exception ex)
			{
				HandleException(ex, "保存档案(手动检测中心)出现异常!");
			}
		}

		void CreateRecords(MetroWindow owner)
		{
			try
			{
				if (SelectedDC == null || SelectedDC.Count() == 0)
				{
					ETRIMP_MessageBoxWPF.Show(owner, "请选择要删除的企业信息档案！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
					return;
				}
				// Records are only created when this query returns a first table with at least one
				// row.
				DataSet dataSet = (DataSet)_bizCheckScoreLogic.QueryData("", "");
				if (dataSet == null || dataSet.Tables == null)
				{
					ETRIMP_MessageBoxWPF.Show(owner, "没有符合条件的查询信息！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
					return;
				}
				if (dataSet.Tables[0].Rows.Count == 0)
				{
					ETRIMP_MessageBoxWPF.Show(owner, "没有符合条件的查询信息！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
					return;
				}
				bool? result = ETRIMP_MessageBoxWPF.Show(owner, "是否要自动查询并一键生成档案及评级结果?\n请选择【是】或【否】或【取消】,其中，选择【是】系统将自动执行查询所有企业评级；选择【否】系统将会弹出操作窗口由操作人员查询评级。", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNoCancel);
				// Yes runs the detection dialog and then the record dialog. No opens only the
				// record dialog. Cancel (null) opens neither but still falls through to the
				// reload.
				if (result == true)
				{
					InformationDetection informationDetection = new InformationDetection();
					informationDetection.Owner = owner;
					((InformationDetectionNewViewModel)informationDetection.DataContext).DetectData(new ObservableCollection<khxx_info>(SelectedDC.Values.ToList()));
					informationDetection.ShowDialog();
					FTCSCreateRecord fTCSCreateRecord = new FTCSCreateRecord();
					fTCSCreateRecord.Owner = owner;
					((CreateRecordViewModel)fTCSCreateRecord.DataContext).LoadData(new ObservableCollection<khxx_info>(SelectedDC.Values.ToList()));
					fTCSCreateRecord.ShowDialog();
				}
				else if (result == false)
				{
					FTCSCreateRecord fTCSCreateRecord = new FTCSCreateRecord();
					fTCSCreateRecord.Owner = owner;
					((CreateRecordViewModel)fTCSCreateRecord.DataContext).LoadData(new ObservableCollection<khxx_info>(SelectedDC.Values.ToList()));
					fTCSCreateRecord.ShowDialog();
				}
				ClearCheckBox();
				QueryData();
			}
			catch (System.Exception ex)
			{
				HandleException(ex, "操作失败");
			}
		}
		/// <summary>
		/// 选择比较条件
		/// </summary>
		void SelectCompareCondition(ExCommandParameter parameter)
		{
			try
			{
				if (((System.Windows.Controls.ListBox)parameter.Parameter).SelectedItem == null)
				{
					return;
				}
				// Each list box item is expected to wrap a TextBlock whose Tag holds the condition
				// code.
				TextBlock textBlock = ((ListBoxItem)((System.Windows.Controls.ListBox)parameter.Parameter).SelectedItem).Content as TextBlock;
				// Equals only matches a string tag, so Tag "1" picks the state chip and "3" the
				// work chip. Any other tag adds no chip yet still triggers the reload.
				if ("1".Equals(textBlock.Tag))
				{
					StateChip.AttributeValue = "" + textBlock.Tag;
					// A chip is added once, and choosing it again only updates its value.
					if (!ListBoxItems.Contains(StateChip))
					{
						ListBoxItems.Add(StateChip);
					}
				}
				else if ("3".Equals(textBlock.Tag))
				{
					WorkChip.AttributeValue = "" + textBlock.Tag;
					if (!ListBoxItems.Contains(WorkChip))
					{
						ListBoxItems.Add(WorkChip);
					}
				}
				// Hidden keeps the layout space of the filter area while no chip is present.
				EmptyFilterVisibility = (ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden);
				ClearCheckBox();
				QueryData();
			}
			catch (System.Exception ex)
			{
				HandleException(ex);
			}
		}
		/// <summary>
		/// 搜索
		/// </summary>
		void Search(ExCommandParameter parameter)
		{
			try
			{
				// A blank or whitespace-only number is ignored, and the filters stay unchanged.
				if (string.IsNullOrWhiteSpace(QueryNsrdj_No))
				{
					return;
				}
				NsrdjChip.AttributeValue = QueryNsrdj_No;
				if (!ListBoxItems.Contains(NsrdjChip))
				{
					ListBoxItems.Add(NsrdjChip);
				}
				EmptyFilterVisibility = (ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden);
				ClearCheckBox();
				QueryData();
				// The text box is emptied last, once the number lives on in the chip.
				QueryNsrdj_No = "";
			}
			catch (System.Exception ex)
			{
				HandleException(ex);
			}
		}

		#endregion
	}
}
