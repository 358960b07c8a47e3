/*
 * Looks up one company by SearchText in two stages: it first asks _bizLogic for a display URL,
 * then for the company's risk records. Each query returns a dictionary holding either an Error
 * entry, which ends the search with a lower-right hint window, or a Data entry. The URL is handed
 * to ShowRiskUrl, and the company fields and three visibility flags are copied onto the view model
 * through the application dispatcher. The method blocks its calling thread with Wait and
 * Thread.Sleep, and IsSearching marks the busy state from start to each exit.
 */
using ElraDor.Helper;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using ElraDor.WPFWindow;
using System.Windows.Controls;
using Entities.WM.RiskControlEntities;
using Entities.WM.WZFEntities;
using ElraDor.ViewModel;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
	public partial class RCAddCompanyViewModel : ElraDor.WPFWindow.AddUpdBaseVM
	{
		/// <summary>
		/// Ends on every path once IsSearching is cleared or a hint window is queued, and reports
		/// failures only through hints and the log, never by throwing.
		/// </summary>
		private void SearchME()
		{
			try
			{
				//外部接口查询
				App.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					this.IsSearching = true;
				})).Wait();
				Thread.Sleep(80);

				// A one-element list whose nsrdj_no is SearchText; both result dictionaries are
				// then looked up by that same text.
				List<ghs> search = new List<ghs>();
				search.Add(new ghs() { nsrdj_no = SearchText });

				Dictionary<string, object> UrlDic = new Dictionary<string, object>();
				if (IsZR)
				{
					UrlDic = _bizLogic.QueryWebRiskInfoShowUrl(search, ETRIMP_Common.CommonEnum.GhsType.GetRiskInfo);
				}
				else
				{
					UrlDic = _bizLogic.QueryWebRiskInfoShowUrl(search, ETRIMP_Common.CommonEnum.GhsType.GetRiskInfo);
				}

				// An Error entry means no Data is read; its value is converted to string and shown
				// as the hint text.
				if (UrlDic.ContainsKey(ETRIMP_Common.CommonEnum.GhsResultCommonEnum.Error.ToString()))
				{
					IsSearching = false;
					App.Current.Dispatcher.Invoke(new Action(() =>
					{
						WinLowerRightMsg wM = new WinLowerRightMsg(true);
						LowerRightMsgViewModel vM = new LowerRightMsgViewModel();
						vM.ShowState = ShowState.Hint;
						vM.Msg = Convert.ToString(UrlDic[ETRIMP_Common.CommonEnum.GhsResultCommonEnum.Error.ToString()]);
						wM.DataContext = vM;
						wM.Show();
					}));
					return;
				}

				// The Data entry is cast to a map from search text to URL; a value of another type
				// throws InvalidCastException, which reaches the catch below.
				Dictionary<string, string> urls = (Dictionary<string, string>)UrlDic[ETRIMP_Common.CommonEnum.GhsResultCommonEnum.Data.ToString()];
				if (!urls.ContainsKey(SearchText))
				{
					App.Current.Dispatcher.Invoke(new Action(() =>
					{
						IsSearching = false;
						WinLowerRightMsg msg = new WinLowerRightMsg(true);
						LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
						vm.ShowState = ShowState.Hint;
						vm.Msg = "无查询结果信息";
						msg.DataContext = vm;
						msg.Show();
					}));
					return;
				}

				// An empty URL stops the search here, before the risk-record query runs.
				if (string.IsNullOrEmpty(urls[SearchText]))
				{
					IsSearching = false;
					App.Current.Dispatcher.Invoke(new Action(() =>
					{
						WinLowerRightMsg msg = new WinLowerRightMsg(true);
						LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
						vm.ShowState = ShowState.Hint;
						vm.Msg = "";
						msg.DataContext = vm;
						msg.Show();
					}));
					return;
				}

				// BeginInvoke does not wait, so ShowRiskUrl is queued on the UI thread while the
				// second query continues on this one.
				App.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					ShowRiskUrl(urls[SearchText]);
				}));

				Dictionary<string, object> ResultDic = new Dictionary<string, object>();
				if (IsZR)
				{
					ResultDic = _bizLogic.QueryWebRiskQyInfo(search, ETRIMP_Common.CommonEnum.GhsType.GetRiskInfo);
				}
				else
				{
					// Only this branch asks for GetHtml; the IsZR branch requests GetRiskInfo for
					// both queries.
					ResultDic = _bizLogic.QueryWebRiskQyInfo(search, ETRIMP_Common.CommonEnum.GhsType.GetHtml);
				}

				if (ResultDic.ContainsKey(ETRIMP_Common.CommonEnum.GhsResultCommonEnum.Error.ToString()))
				{
					App.Current.Dispatcher.Invoke(new Action(() =>
					{
						IsSearching = false;
						WinLowerRightMsg wM = new WinLowerRightMsg(true);
						LowerRightMsgViewModel vM = new LowerRightMsgViewModel();
						vM.ShowState = ShowState.Hint;
						vM.Msg = Convert.ToString(ResultDic[ETRIMP_Common.CommonEnum.GhsResultCommonEnum.Error.ToString()]);
						wM.DataContext = vM;
						wM.Show();
					}));
					return;
				}

                // The Data entry is cast to a map from search text to ghs records.
                Dictionary<string, ghs> boss = (Dictionary<string, ghs>)ResultDic[ETRIMP_Common.CommonEnum.GhsResultCommonEnum.Data.ToString()];
                if (boss.ContainsKey(SearchText))
                {
					App.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						IsSearching = false;
						ghs company = boss[SearchText];
						string StatesValue = company.bljdStates;
						// bljd keeps its previous value when the returned state is null or empty.
						if (!string.IsNullOrEmpty(StatesValue))
						{
							this.bljd = StatesValue;
						}
						nsrdj_no = company.nsrdj_no;
						areacode = company.areacode;
						ywlx = company.ywlx;
						IList<zfrdxx_info> price = company.price;
						IList<wtdb_info> wtdbs = company.wtdbInfo;
						IList<scdb_info> scdbs = company.scdbInfo;
						// Example: 2 price entries, 1 scdb and 0 wtdb give RiskInfoCount 3 and
						// flags true, true, false; with all three empty, every flag becomes false.
						if (price.Count > 0 || scdbs.Count > 0 || wtdbs.Count > 0)
						{
							RiskInfoCount = 0;
							RiskInfoCount = price.Count + scdbs.Count + wtdbs.Count;
							if (price.Count > 0)
							{
								CheckInVisitblePrivite = true;
							}
							else
							{
								CheckInVisitblePrivite = false;
							}

							if (scdbs.Count > 0)
							{
								CheckInVisitblePrivite1 = true;
							}
							else
							{
								CheckInVisitblePrivite1 = false;
							}

							if (wtdbs.Count > 0)
							{
								CheckInVisitblePrivite2 = true;
							}
							else
							{
								CheckInVisitblePrivite2 = false;
							}
						}
						else
						{
							CheckInVisitblePrivite = false;
							CheckInVisitblePrivite1 = false;
							CheckInVisitblePrivite2 = false;
						}
					}));
                }
                else
                {
					App.Current.Dispatcher.Invoke(new Action(() =>
					{
						IsSearching = false;
						WinLowerRightMsg wM = new WinLowerRightMsg(true);
						LowerRightMsgViewModel vM = new LowerRightMsgViewModel();
						vM.ShowState = ShowState.Hint;
						vM.Msg = "无查询结果信息";
						wM.DataContext = vM;
						wM.Show();
					}));
				}
			}
			catch (Exception ex)
			{
				// Clears the busy state on the UI thread, then logs the exception with the search
				// context label.
				App.Current.Dispatcher.Invoke(new Action(() =>
				{
					this.IsSearching = false;
				}));
				WriteLog(ex, "开始查询企业");
            }
		}
    }
}
