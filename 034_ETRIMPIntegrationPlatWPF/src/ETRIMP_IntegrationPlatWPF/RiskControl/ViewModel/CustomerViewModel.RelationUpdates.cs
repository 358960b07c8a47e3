/*
 * Handles actions on the DC rows selected in the customer risk-control view: re-requesting
 * payment, changing the H2007 relation, changing the GHS classification, and counting risky
 * records. Each action first checks SelectedDC and shows a warning and stops when it is null or
 * empty. Re-requesting payment runs on the calling thread and, after a Yes, calls CxDeclaraData
 * with the shared date, then ClearCheckBox and QueryData. The two update paths start work with
 * Task.Factory.StartNew, so they go through Application.Current.Dispatcher to set WaitImg and show
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Entities;
using ElraDor.WPFControl;
using Entities.WM.WZFEntities;
using DradaZo;
using static ETRIMP_Common.CommonEnum;
using Entities.WM.RiskControlEntities;
using ElraDor.WPFWindow;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
	public partial class CustomerViewModel : RCBaseViewModel
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ReRequestPayment(MahApps.Metro.Controls.MetroWindow window)
		{
			try
			{
				if (SelectedDC == null || SelectedDC.Count() == 0)
				{
					ETRIMP_MessageBoxWPF.Show(null, "请选择要重新请款的DC数据！", ETRIMP_MessageBoxCaption.温馨提示);
					return;
				}
				// Stops if any selected wtdb_info already has a non-empty cxqk_no; items of other
				// types are not counted by this check.
				if (SelectedDC.Values.Count((ParentClass item) =>
				{
					wtdb_info info = item as wtdb_info;
					return info != null && info.cxqk_no != "";
				}) > 0)
				{
					ETRIMP_MessageBoxWPF.Show(null, "选中的DC数据已重新请款，请重新选择！", ETRIMP_MessageBoxCaption.温馨提示);
					return;
				}
				// Stops if any selected wtdb_info has an empty sbqk_no, so only rows already
				// declared for payment go on.
				if (SelectedDC.Values.Count((ParentClass item) =>
				{
					wtdb_info info = item as wtdb_info;
					return info != null && info.sbqk_no == "";
				}) > 0)
				{
					ETRIMP_MessageBoxWPF.Show(null, "选中的DC数据并未进行申报请款，请重新选择！", ETRIMP_MessageBoxCaption.温馨提示);
					return;
				}
				string c = string.Empty;
				// Collects the distinct sq_date values. All rows must share one date: two rows on
				// the same day give one value and pass, while rows on two days give two values and
				// stop at the next check.
				IEnumerable<DateTime?> source = SelectedDC.Values.Select((ParentClass item) => (item as wtdb_info).sq_date).Distinct();
				if (source.Any())
				{
					if (source.Count() > 1)
					{
						ETRIMP_MessageBoxWPF.Show(null, "申请单关联的DC请求单的给进口日期不一致！请返回DC选择' 给进口 '日期相同的DC请求单！", ETRIMP_MessageBoxCaption.温馨提示);
						return;
					}
					var s = source.First();
					// Formats the single date as yyyy-MM-dd. The same text appears in the
					// confirmation prompt and is passed to CxDeclaraData.
					DateTime t = Convert.ToDateTime(s.ToString());
					c = t.ToString("yyyy-MM-dd");
				}
				string e = string.Concat("真的要对选中的 '", c, "' 的数据进行重新请款吗？");
				bool? confirmed = ETRIMP_MessageBoxWPF.Show(null, e, ETRIMP_MessageBoxCaption.温馨提示, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
				// Only an explicit Yes goes on; No or a closed dialog (null) leaves the data
				// untouched.
				if (confirmed == true)
				{
					CxDeclaraData(c);
					ClearCheckBox();
					QueryData();
				}
			}
			catch (Exception ex)
			{
				ETRIMP_MessageBoxWPF.ShowException(ex, "数据保存失败！");
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void UpdateH2007Relation(MahApps.Metro.Controls.MetroWindow window)
		{
			try
			{
				if (SelectedDC != null)
				{
					if (SelectedDC.Count() == 0)
					{
						ETRIMP_MessageBoxWPF.Show(null, "请至少选择一条要修改的数据！", ETRIMP_MessageBoxCaption.温馨提示);
					}
					else
					{
						string message = string.Empty;
						message = "真的要修改选中的 '" + SelectedDC.Count().ToString() + "' 条数据的H2007关系吗？";
						bool? flag = ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.温馨提示, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
						// The HasValue and GetValueOrDefault checks together mean that only Yes
						// starts the update.
						if (flag.HasValue)
						{
							if (flag.GetValueOrDefault())
							{
								// The task is not awaited, so this method returns at once, and
								// errors are handled inside DoUpdateH2007Relation.
								Task.Factory.StartNew(new Action(DoUpdateH2007Relation));
							}
						}
					}
				}
				else
				{
					ETRIMP_MessageBoxWPF.Show(null, "请至少选择一条要修改的数据！", ETRIMP_MessageBoxCaption.温馨提示);
				}
			}
			catch (Exception ex)
			{
				ETRIMP_MessageBoxWPF.ShowException(ex, "数据保存失败！");
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void DoUpdateH2007Relation()
		{
			try
			{
				// Dispatcher.Invoke is synchronous, so WaitImg is set on the UI thread before the
				// 80 ms pause and the update.
				Application.Current.Dispatcher.Invoke(new Action(ShowRelationWaiting));
				Thread.Sleep(80);
				string message = string.Empty;
				// ZhuanZSGhs returns success and a message, and both are passed to
				// ShowRelationResult on the UI thread.
				bool flag = ZhuanZSGhs(out message);
				Application.Current.Dispatcher.Invoke(new Action(() => ShowRelationResult(flag, message)));
				// ClearCheckBox and QueryData run on the worker thread after the result has been
				// shown.
				ClearCheckBox();
				QueryData();
			}
			catch (Exception ex)
			{
				// The exception dialog is shown from the worker thread, then
				// OnRelationUpdateFailed clears WaitImg on the UI thread.
				ETRIMP_MessageBoxWPF.ShowException(ex, "数据保存失败！");
				Application.Current.Dispatcher.Invoke(new Action(OnRelationUpdateFailed));
			}
		}

		private void ShowRelationWaiting()
		{
			WaitImg = (true);
		}

		private void OnRelationUpdateFailed()
		{
			WaitImg = (false);
			ETRIMP_MessageBoxWPF.Show(null, "关系修改失败，请联系信息中心排查问题！", ETRIMP_MessageBoxCaption.温馨提示);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void UpdateGhs(MahApps.Metro.Controls.MetroWindow window)
		{
			try
			{
				if (SelectedDC != null)
				{
					if (SelectedDC.Count() == 0)
					{
						ETRIMP_MessageBoxWPF.Show(null, "请至少选择一条要修改的数据！", ETRIMP_MessageBoxCaption.温馨提示);
					}
					else
					{
						Task.Factory.StartNew(new Action(DoUpdateGhs));
					}
				}
				else
				{
					ETRIMP_MessageBoxWPF.Show(null, "请至少选择一条要修改的数据！", ETRIMP_MessageBoxCaption.温馨提示);
				}
			}
			catch (Exception ex)
			{
				ETRIMP_MessageBoxWPF.ShowException(ex, "数据保存失败！");
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void DoUpdateGhs()
		{
			try
			{
				Application.Current.Dispatcher.Invoke(new Action(ShowGhsWaiting));
				Thread.Sleep(80);
				string message = string.Empty;
				// Cast<ghs> throws if a selected item is not a ghs, and that exception ends up in
				// the catch below.
				List<ghs> list = SelectedDC.Values.Cast<ghs>().ToList();
				GhsType arg = GhsType.GHS;
				// Only a MenuTag of exactly "非GHS" selects GhsType.非GHS; any other value keeps
				// GHS.
				if (MenuTag == "非GHS")
				{
					arg = GhsType.非GHS;
				}
				bool flag = _bizLogic.UpdateGhsInfo(list, arg, out message);
				Application.Current.Dispatcher.Invoke(new Action(() => ShowGhsResult(flag, message)));
				ClearCheckBox();
				QueryData();
			}
			catch (Exception ex)
			{
				ETRIMP_MessageBoxWPF.ShowException(ex, "数据保存失败！");
				Application.Current.Dispatcher.Invoke(new Action(OnGhsUpdateFailed));
			}
		}

		private void ShowGhsWaiting()
		{
			WaitImg = (true);
		}

		private void OnGhsUpdateFailed()
		{
			WaitImg = (false);
			ETRIMP_MessageBoxWPF.Show(null, "数据处理失败，请联系信息中心排查问题！", ETRIMP_MessageBoxCaption.温馨提示);
		}

		/// <summary>
		/// warningCustomerCount is incremented only when IsRisky is exactly "是"; any other value,
		/// null included, leaves it unchanged.
		/// </summary>
		private void AddRiskyCount(RiskInfo info)
		{
			if (info.IsRisky == "是")
			{
				warningCustomerCount++;
			}
		}

		/// <summary>
		/// Same rule as AddRiskyCount, but it increments warningProductCount.
		/// </summary>
		private void AddOtherRiskyCount(RiskInfo info)
		{
			if (info.IsRisky == "是")
			{
				warningProductCount++;
			}
		}
	}
}
