/*
 * View model for a risk-check window that gathers codes for the selected records, fetches risk
 * info from the business layer and saves the results back to the database. The results are then
 * labelled for display. InitData starts the work on a background task, and InvokeData does the
 * querying, batching and update writing there. It hops onto the UI dispatcher whenever it touches
 * the bound collections. ShowRiskResult runs on the UI thread only after a successful fetch, and
 * reads the two risk-info lists and both detect collections that InvokeData filled.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using DradaZo;
using Entities;
using Entities.WM.RiskControlEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Visibility = System.Windows.Visibility;
using ETRIMP_BusinessLogic;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class RCUpdateRiskInfoViewModel : ObservableObject
    {
        #region Models

        /// <summary>
        /// Single business-logic instance that builds the SQL, runs the queries, calls the risk
        /// service and executes the updates.
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic;
        /// <summary>
        /// Closed by InitData when no final batch succeeded, so it must be assigned before InitData
        /// is called.
        /// </summary>
        public Window ThisWin;

		/// <summary>
		/// Results looked up by the nsrdj_no values, matched against DetectQyCollection in
		/// ShowRiskResult.
		/// </summary>
		private List<RiskInfo> _qyRiskInfoList;
		/// <summary>
		/// Results looked up by cmcode values, matched against DetectCpxxCollection in
		/// ShowRiskResult.
		/// </summary>
		private List<RiskInfo> _cmcodeRiskInfoList;

		private ObservableCollection<ghs> _detectQyCollection;
		public ObservableCollection<ghs> DetectQyCollection
		{
			get { return _detectQyCollection; }
			set
			{
				_detectQyCollection = value;
				RaisePropertyChanged("DetectQyCollection");
			}
		}

		private ObservableCollection<ghs_cpxx> _detectCpxxCollection;
		public ObservableCollection<ghs_cpxx> DetectCpxxCollection
		{
			get { return _detectCpxxCollection; }
			set
			{
				_detectCpxxCollection = value;
				RaisePropertyChanged("DetectCpxxCollection");
			}
		}

		private bool _flyPanelIsOpen;
		public bool FlyPanelIsOpen
		{
			get { return this._flyPanelIsOpen; }
			set
			{
				this._flyPanelIsOpen = value;
				this.RaisePropertyChanged("FlyPanelIsOpen");
			}
		}

		/// <summary>
		/// Set by InvokeData when the selection yielded no codes at all, which makes InitData show
		/// the failed-to-get-credit-code message instead of the progress popup.
		/// </summary>
		private bool _noRiskCode;

		private Visibility _qyVisibility;
		public Visibility QyVisibility
		{
			get { return this._qyVisibility; }
			set
			{
				this._qyVisibility = value;
				this.RaisePropertyChanged("QyVisibility");
			}
		}

		private Visibility _ghsNameVisibility;
		public Visibility GhsNameVisibility
		{
			get { return this._ghsNameVisibility; }
			set
			{
				this._ghsNameVisibility = value;
				this.RaisePropertyChanged("GhsNameVisibility");
			}
		}

		private bool _cmcodeIsChecked;
		public bool CmcodeIsChecked
		{
			get { return this._cmcodeIsChecked; }
			set
			{
				this._cmcodeIsChecked = value;
				this.RaisePropertyChanged("CmcodeIsChecked");
			}
		}

		private string _qyContent;
		public string QyContent
		{
			get { return this._qyContent; }
			set
			{
				this._qyContent = value;
				this.RaisePropertyChanged("QyContent");
			}
		}

		private string _cmcodeContent;
		public string CmcodeContent
		{
			get { return this._cmcodeContent; }
			set
			{
				this._cmcodeContent = value;
				this.RaisePropertyChanged("CmcodeContent");
			}
		}
		#endregion

		#region Construtors & Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		public RCUpdateRiskInfoViewModel()
        {
            _bizLogic = new RiskControlBizLogic();
			this._qyContent = string.Empty;
			this._cmcodeContent = string.Empty;
			this._qyRiskInfoList = new List<RiskInfo>();
			this._cmcodeRiskInfoList = new List<RiskInfo>();

			this._detectQyCollection = new ObservableCollection<ghs>();
			this._detectCpxxCollection = new ObservableCollection<ghs_cpxx>();
			this._ghsNameVisibility = Visibility.Collapsed;
			this._qyVisibility = Visibility.Collapsed;
		}

        #endregion

        #region Public Methods
        /// <summary>  
        /// 初始化数据  
        /// </summary>  
        /// <param name="menuTag">菜单标识</param> 
        /// <param name="selectedDC">选中的数据</param> 
        public void InitData(string menuTag, Dictionary<string, ParentClass> selectedDC)
        {
			// Runs the database and risk-service work off the UI thread, and marshals every UI
			// change back through the dispatcher.
			Task.Factory.StartNew(() =>
			{
				try
				{
					var flag = InvokeData(menuTag, selectedDC);

					Application.Current.Dispatcher.Invoke(new Action(() =>
					{
						// A true result means at least one final batch returned data, so the
						// result panel is filled and opened and the window stays up.
						if (flag)
						{
							this.ShowRiskResult(menuTag);
							FlyPanelIsOpen = true;
							return;
						}

						ThisWin.Close();

						if (this._noRiskCode)
						{
							ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "获取企业统一信用代码失败，获取风险信息失败！", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Confirmation, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Error, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
							return;
						}

						// Reached when codes existed but neither final batch returned a result, so
						// a lower-right progress notice is shown after the window closes.
						var msg = new ElraDor.WPFWindow.WinLowerRightMsg(true);
						var vm = new LowerRightMsgViewModel
						{
							ShowState = ShowState.Start,
							IsEnableClick = false,
							Title = "信用风险分类校验",
							ExplainText = "信用风险分类中，请稍后...",
							Text = "信用分类中，请稍后...",
						};
						msg.DataContext = vm;
						msg.Show();
					}));
				}
				catch (Exception ex)
				{
					// InvokeData rethrows after logging, so failures also land here, are logged a
					// second time, and are reported on the UI thread.
					CommonFunctions.WriteExceptionLog(ex, "获取风险数据信息，获取Sql失败！");
					Application.Current.Dispatcher.Invoke(new Action(() =>
					{
						ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "获取风险信息失败！", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Confirmation, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Information, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
					}));
				}
			});
		}

		/// <summary>
		/// Gathers codes for the given menu tag, fetches risk info in batches, and writes the
		/// updates. Returns true only if a final batch returned a non-null result. Exceptions are
		/// logged and rethrown to the caller.
		/// </summary>
		private bool InvokeData(string menuTag, Dictionary<string, ParentClass> selectedDC)
        {
            var flag = false;
			var urlList = new List<string>();
			var cmcodeList = new List<string>();
			var guids = "";
			var ghsSqls = "";

			try
			{
				foreach (var de in selectedDC)
				{
					// Each key is quoted with its single quotes doubled for a SQL literal, e.g.
					// keys a and b'c become 'a','b''c' once the trailing comma is trimmed.
					guids += $"'{de.Key.Replace("'", "''")}',";
				}
				guids = guids.TrimEnd(',');
				switch (menuTag)
				{
					// Tags in this group only collect cmcode values, so urlList stays empty and no
					// company-level risk lookup is made.
					case RiskControlTypeManager.qdygDataTypeTag:
					case RiskControlTypeManager.jxysfxyfxdjfwlbDataTypeTag:
						ghsSqls = _bizLogic.GetCmcodeSqlByGhsId("detect_ghsbx", GlobalVariable.CurSalePolicyId, guids);
						// Invoke is synchronous, so cmcodeList is fully filled before the code
						// after the switch checks its count.
						Application.Current.Dispatcher.Invoke(new Action(() =>
						{
							this.DetectCpxxCollection =
								new ObservableCollection<ghs_cpxx>(_bizLogic.QueryData<ghs_cpxx>(ghsSqls));
							DetectCpxxCollection.ToList().ForEach(cpxx =>
							{
								cmcodeList.Add(cpxx.cmcode);
							});
						}));
						break;
					case RiskControlTypeManager.onlineDeclareDataTypeTag:
					case RiskControlTypeManager.xzfcdcfxDataTypeTag:
					case RiskControlTypeManager.hgxxDataTypeTag:
					case RiskControlTypeManager.slccDataTypeTag:
						ghsSqls = _bizLogic.GetCmcodeSqlByGhsId("detect_ghsbx", GlobalVariable.CurSalePolicyId, guids);
						Application.Current.Dispatcher.Invoke(new Action(() =>
						{
							this.DetectCpxxCollection =
								new ObservableCollection<ghs_cpxx>(_bizLogic.QueryData<ghs_cpxx>(ghsSqls));
							DetectCpxxCollection.ToList().ForEach(cpxx =>
							{
								cmcodeList.Add(cpxx.cmcode);
							});
						}));
						foreach (var de in selectedDC)
						{
							// Values are cast to ghs for this tag group; a value of another type
							// throws InvalidCastException, which the catch logs and rethrows.
							// Records without nsrdj_no are left out of both the lookup and the
							// displayed company list.
							if (!string.IsNullOrEmpty(((ghs)de.Value).nsrdj_no))
							{
								urlList.Add(((ghs)de.Value).nsrdj_no);
								Application.Current.Dispatcher.Invoke(new Action(() =>
								{
									this.DetectQyCollection.Add((ghs)de.Value);
								}));
							}
						}
						break;
					case RiskControlTypeManager.qyfzfxyfxDataTypeTag:
					case RiskControlTypeManager.yqqdgbfxyfxDataTypeTag:
					case RiskControlTypeManager.twylfxyfxDataTypeTag:
					case RiskControlTypeManager.sfhyppqyfxyfxDataTypeTag:
						// This tag group reads from the gou table and casts values to gou_ghs,
						// copying only nsrdj_no, nsrmc and sffxqy into a new ghs for display.
						ghsSqls = _bizLogic.GetCmcodeSqlByGhsId("detect_gou_ghsbx", GlobalVariable.CurSalePolicyId, guids);
						Application.Current.Dispatcher.Invoke(new Action(() =>
						{
							this.DetectCpxxCollection =
								new ObservableCollection<ghs_cpxx>(_bizLogic.QueryData<ghs_cpxx>(ghsSqls));
							DetectCpxxCollection.ToList().ForEach(cpxx =>
							{
								cmcodeList.Add(cpxx.cmcode);
							});
						}));
						foreach (var de in selectedDC)
						{
							if (!string.IsNullOrEmpty(((gou_ghs)de.Value).nsrdj_no))
							{
								urlList.Add(((gou_ghs)de.Value).nsrdj_no);
								Application.Current.Dispatcher.Invoke(new Action(() =>
								{
									this.DetectQyCollection.Add(new ghs()
									{
										nsrdj_no = ((gou_ghs)de.Value).nsrdj_no,
										nsrmc = ((gou_ghs)de.Value).nsrmc,
										sffxqy = ((gou_ghs)de.Value).sffxqy
									});
								}));
							}
						}
						break;
				}
				// An unknown menuTag matches no case and also ends here with both lists empty.
				if (urlList.Count == 0 && cmcodeList.Count == 0)
				{
					this._noRiskCode = true;
					return false;
				}

				// Codes are sent in batches of at most 100. With 250 codes the loop sends 100 and
				// 100, then the final call sends the remaining 50. With exactly 100 the loop is
				// skipped and one final call sends all 100.
				var maxCount = 100;
				if (urlList.Count > 0)
				{
					while (urlList.Count > maxCount)
					{
						var item = urlList.GetRange(0, maxCount);
						var qyRiskInfoList = _bizLogic.GetRiskInfo(true, item);
						// A null batch result is skipped without failing, but only the final
						// call's result decides the flag.
						if (qyRiskInfoList != null)
						{
							_qyRiskInfoList.AddRange(qyRiskInfoList);
						}
						urlList.RemoveRange(0, maxCount);
					}
					var lastQyRiskInfoList = _bizLogic.GetRiskInfo(true, urlList);
					if (lastQyRiskInfoList != null)
					{
						_qyRiskInfoList.AddRange(lastQyRiskInfoList);
						flag = true;
					}
				}

				if (cmcodeList.Count > 0)
				{
					while (cmcodeList.Count > maxCount)
					{
						var item = cmcodeList.GetRange(0, maxCount);
						var cmcodeRiskInfoList = _bizLogic.GetRiskInfo(false, item);
						if (cmcodeRiskInfoList != null)
						{
							_cmcodeRiskInfoList.AddRange(cmcodeRiskInfoList);
						}
						cmcodeList.RemoveRange(0, maxCount);
					}
					var lastCmcodeRiskInfoList = _bizLogic.GetRiskInfo(false, cmcodeList);
					if (lastCmcodeRiskInfoList != null)
					{
						_cmcodeRiskInfoList.AddRange(lastCmcodeRiskInfoList);
						flag = true;
					}
				}

				var ups = new List<string>();

				#region Generate updateSql
				if (_qyRiskInfoList.Count > 0)
				{
					// Company results go to the cjpc table for these four tags and to detect_ghsbx
					// otherwise.
					if (RiskControlTypeManager.onlineDeclareDataTypeTag.Equals(menuTag) ||
						RiskControlTypeManager.xzfcdcfxDataTypeTag.Equals(menuTag) ||
						RiskControlTypeManager.hgxxDataTypeTag.Equals(menuTag) ||
						RiskControlTypeManager.slccDataTypeTag.Equals(menuTag))
					{
						_qyRiskInfoList.ForEach(item =>
						{
							ups.Add(_bizLogic.GetUpdateRiskQyInfoSql("cjpc_detect_ghsbx", item));
						});
					}
					else
					{
						_qyRiskInfoList.ForEach(item =>
						{
							ups.Add(_bizLogic.GetUpdateRiskQyInfoSql("detect_ghsbx", item));
						});
					}
				}

				if (_cmcodeRiskInfoList.Count > 0)
				{
					// Code results go to detect_gou_ghsbx for the four tags whose codes came from
					// the gou table, and to detect_ghsbx otherwise.
					if (RiskControlTypeManager.qyfzfxyfxDataTypeTag.Equals(menuTag) ||
						RiskControlTypeManager.yqqdgbfxyfxDataTypeTag.Equals(menuTag) ||
						RiskControlTypeManager.twylfxyfxDataTypeTag.Equals(menuTag) ||
						RiskControlTypeManager.sfhyppqyfxyfxDataTypeTag.Equals(menuTag))
					{
						_cmcodeRiskInfoList.ForEach(item =>
						{
							ups.Add(_bizLogic.GetUpdateRiskCmcodeInfoSql("detect_gou_ghsbx", item));
						});
					}
					else
					{
						_cmcodeRiskInfoList.ForEach(item =>
						{
							ups.Add(_bizLogic.GetUpdateRiskCmcodeInfoSql("detect_ghsbx", item));
						});
					}
				}

				#endregion

				// All update statements are handed over in one call after every batch has been
				// fetched, so a failing fetch means no updates are run.
				_bizLogic.UserDefineExecute(ups);
				Application.Current.Dispatcher.Invoke(new Action(() =>
				{
				}));
			}
			catch (Exception ex)
			{
				CommonFunctions.WriteExceptionLog(ex, "获取风险数据信息，获取Sql失败！");
				throw;
			}

			return flag;
        }

		private void ShowRiskResult(string menuTag)
		{
			// The company list is shown only for these four tags, and the code option starts
			// checked for every other tag.
			if (RiskControlTypeManager.onlineDeclareDataTypeTag == menuTag ||
				RiskControlTypeManager.xzfcdcfxDataTypeTag == menuTag ||
				RiskControlTypeManager.qyfzfxyfxDataTypeTag == menuTag ||
				RiskControlTypeManager.yqqdgbfxyfxDataTypeTag == menuTag)
			{
				this.QyVisibility = Visibility.Visible;
				this.CmcodeIsChecked = false;
			}
			else
			{
				this.QyVisibility = Visibility.Collapsed;
				this.CmcodeIsChecked = true;
			}

			// Only these two tags show the name column and use the insured-company and
			// customs-declaration labels; all others use the insurer and exporter labels.
			if (RiskControlTypeManager.onlineDeclareDataTypeTag == menuTag ||
				RiskControlTypeManager.xzfcdcfxDataTypeTag == menuTag)
			{
				this.GhsNameVisibility = Visibility.Visible;
				QyContent = "投保企业:";
				this.CmcodeContent = "出运信息报关单信用代码:";
			}
			else
			{
				this.GhsNameVisibility = Visibility.Collapsed;
				QyContent = "保险公司:";
				this.CmcodeContent = "申报出口单位企业统一信用代码:";
			}

			// Every result whose nsrdjNo matches a displayed company sets its label. isFxFlag "1"
			// gives the suspected-abnormal text and any other value, including null, gives the
			// good-credit text. Companies with no match keep their existing sffxqy.
			DetectQyCollection.ToList().ForEach(ght =>
			{
				_qyRiskInfoList.ForEach(item =>
				{
					if (item.nsrdjNo == ght.nsrdj_no)
					{
						ght.sffxqy = item.isFxFlag == "1" ? "疑似信用异常企业" : "信用良好企业";
					}
				});
			});
			// Replacing the collection through the property raises the change notice so bound
			// views re-read the items in descending order of their label text.
			DetectQyCollection = new ObservableCollection<ghs>(this.DetectQyCollection
				.OrderByDescending(b => b.sffxqy));
			DetectCpxxCollection.ToList().ForEach(cpxx =>
			{
				_cmcodeRiskInfoList.ForEach(item =>
				{
					if (item.cmcode == cpxx.cmcode)
					{
						// The same labelling rule as for companies, matched on cmcode and written
						// to fx_flag.
						cpxx.fx_flag = item.isFxFlag == "1" ? "疑似信用异常企业" : "信用良好企业";
					}
				});
			});
			DetectCpxxCollection = new ObservableCollection<ghs_cpxx>(this.DetectCpxxCollection
				.OrderByDescending(b => b.fx_flag));
		}

        #endregion
    }
}
