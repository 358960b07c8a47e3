/*
 * Runs the later stages of a staged check for this view model and adds two dialog helpers. Each
 * Continue method takes the preceding Task and a shared CancellationTokenSource. It resets
 * WaitTaskingList to hold only that stage's task field, moves the progress bar on
 * IntegrationPlatViewModel.instance to a fixed value, and then calls the stage's check method with
 * the same token source. In the order the methods appear, the values rise from 20 to 85, then
 * reach 93 or 100. The stages ending at 100 set the bar back to 0 once their check method returns.
 */
using MahApps.Metro;
using System.Data;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.Model;
using EvmeBex;
using WelveLio;
using ETRIMP_Common;
using DataTable = System.Data.DataTable;
using ElraDor.UserControls;
using System.Windows.Controls;
using ETRIMP_InterfaceClassLibraryLogic;
using Microsoft.Win32;
using System.Windows.Forms;
using LiveCharts;
using LiveCharts.Wpf;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
	/// <summary>
	/// 外贸自养型
	/// </summary>
	public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
	{
		/// <summary>
		/// 提示是否继续，返回用户的选择
		/// </summary>
		/// <returns></returns>
		private bool ConfirmWarning()
		{
			// Starts as false so that a null result from the message box counts as No, and only an
			// explicit Yes returns true.
			bool confirmed = false;
			bool? result = ETRIMP_MessageBoxWPF.Show(null, "<message>", ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Exclamation, ETRIMP_MessageBoxButtons.YesNo);
			if (result.HasValue)
				confirmed = result.Value;
			return confirmed;
		}

		/// <summary>
		/// 显示发票说明窗口
		/// </summary>
		/// <param name="causeDescriptionList">原因说明列表</param>
		private void ShowInvoiceExplain(ObservableCollection<Entities.MatchingDocuments.Ledger> causeDescriptionList)
		{
			WinInvoiceExplain win = new WinInvoiceExplain();
			// Setting the main window as owner keeps the dialog above it and ties the dialog to
			// the main window's lifetime.
			win.Owner = System.Windows.Application.Current.MainWindow;
			((WinInvoiceExplainViewModel)win.DataContext).WinCauseDescriptionList = causeDescriptionList;
			((WinInvoiceExplainViewModel)win.DataContext).HeaderPageContext = "<header>";
			// ShowDialog is modal, so this method does not return until the user closes the
			// explanation window.
			win.ShowDialog();
		}

		#region 总的检验

		/// <summary>
		/// 报关单校验
		/// </summary>
		private void ContinueCustomsDeclarationCheck(Task previous, CancellationTokenSource tokenSource)
		{
			// Clearing first leaves the list holding exactly one entry, this stage's task, instead
			// of piling up tasks from earlier stages.
			WaitTaskingList.Clear();
			WaitTaskingList.Add(_customsDeclarationTask);
			IntegrationPlatViewModel.instance.ProgressBarTag = 20d;
			CustomsDeclarationCheck_new(tokenSource);
		}

		/// <summary>
		/// 出口发票校验
		/// </summary>
		private void ContinueExportInvoiceCheck(Task previous, CancellationTokenSource tokenSource)
		{
			WaitTaskingList.Clear();
			WaitTaskingList.Add(_exportInvoiceTask);
			IntegrationPlatViewModel.instance.ProgressBarTag = 25d;
			ExportInvoiceCheck_new(tokenSource);
		}

		/// <summary>
		/// 进货发票校验
		/// </summary>
		private void ContinuePurchaseInvoiceCheck(Task previous, CancellationTokenSource tokenSource)
		{
			WaitTaskingList.Clear();
			WaitTaskingList.Add(_purchaseInvoiceTask);
			IntegrationPlatViewModel.instance.ProgressBarTag = 30d;
			PurchaseInvoiceCheck(tokenSource);
		}

		/// <summary>
		/// 零税率申报校验
		/// </summary>
		private void ContinueZeroTaxRateCheck(Task previous, CancellationTokenSource tokenSource)
		{
			WaitTaskingList.Clear();
			WaitTaskingList.Add(_zeroTaxRateTask);
			IntegrationPlatViewModel.instance.ProgressBarTag = 40d;
			ZeroTaxRateSb(tokenSource);
		}

		/// <summary>
		/// 台账匹配
		/// </summary>
		private void ContinueLedgerMatch(Task previous, CancellationTokenSource tokenSource)
		{
			WaitTaskingList.Clear();
			WaitTaskingList.Add(_ledgerMatchTask);
			IntegrationPlatViewModel.instance.ProgressBarTag = 45d;
			LedgerMatch(tokenSource);
		}

		/// <summary>
		/// 数量关联校验
		/// </summary>
		private void ContinueQuantitativeAssociationCheck(Task previous, CancellationTokenSource tokenSource)
		{
			WaitTaskingList.Clear();
			WaitTaskingList.Add(_quantitativeAssociationTask);
			IntegrationPlatViewModel.instance.ProgressBarTag = 55d;
			QuantitativeAssociationCheck(tokenSource);
		}

		/// <summary>
		/// 外汇成本校验
		/// </summary>
		private void ContinueCostsInTermsOfForeignExchangeCheck(Task previous, CancellationTokenSource tokenSource)
		{
			WaitTaskingList.Clear();
			WaitTaskingList.Add(_costsInForeignExchangeTask);
			IntegrationPlatViewModel.instance.ProgressBarTag = 65d;
			CostsInTermsOfForeignExchangeCheck(tokenSource);
		}

		/// <summary>
		/// 数据校验
		/// </summary>
		private void ContinueDataCheck(Task previous, CancellationTokenSource tokenSource)
		{
			WaitTaskingList.Clear();
			WaitTaskingList.Add(_dataCheckTask);
			IntegrationPlatViewModel.instance.ProgressBarTag = 75d;
			DataCheck(tokenSource);
		}

		/// <summary>
		/// Uses the same pattern as the stages above, with the bar set to 85 before Tsqt runs.
		/// </summary>
		private void ContinueTsqt(Task previous, CancellationTokenSource tokenSource)
		{
			WaitTaskingList.Clear();
			WaitTaskingList.Add(_tsqtTask);
			IntegrationPlatViewModel.instance.ProgressBarTag = 85d;
			Tsqt(tokenSource);
		}

		private void ContinueTshz(Task previous, CancellationTokenSource tokenSource)
		{
			WaitTaskingList.Clear();
			WaitTaskingList.Add(_tshzTask);
			// When HdqkBallVisibility is Visible, the bar stops at 93 and ContinueFxfk is the
			// method that sets 100. Otherwise this stage sets 100 itself.
			if (GlobalSystemParam.HdqkBallVisibility == System.Windows.Visibility.Visible)
			{
				IntegrationPlatViewModel.instance.ProgressBarTag = 93d;
				Tshz(tokenSource);
			}
			else
			{
				IntegrationPlatViewModel.instance.ProgressBarTag = 100d;
				Tshz(tokenSource);
				// Returns the bar to 0 after Tshz returns, so the bar reads empty for the next
				// run.
				IntegrationPlatViewModel.instance.ProgressBarTag = 0d;
			}
		}

		private void ContinueFxfk(Task previous, CancellationTokenSource tokenSource)
		{
			WaitTaskingList.Clear();
			WaitTaskingList.Add(_fxfkTask);
			IntegrationPlatViewModel.instance.ProgressBarTag = 100d;
			Fxfk(tokenSource);
			// Fxfk is shown at 100 and the bar is cleared to 0 once it returns, just as in the
			// non-visible branch of ContinueTshz.
			IntegrationPlatViewModel.instance.ProgressBarTag = 0d;
		}
		#endregion
	}
}
