/*
 * Builds a filter-condition string from the view model's date range, year-month and status
 * selections, then runs paged queries for declaration records and puts the results into the grid
 * collections. MDTQuery and MDTOnlineQuery store the condition in sWhere, then hand work to
 * ApplicationHelper; the query methods read sWhere and PageSize/PageCurrent, set NMax from the
 * count they get back, and apply UI changes through the application dispatcher.
 * IsPreDeclarationCheck decides both the filter shape and whether results go to
 * ItemsSourceRegistration or ItemsSourceDeclaration. Two timers keep the search and refresh
 * buttons disabled while a countdown runs; the reset methods restore the buttons and the starting
 * counts.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using ElraDor.Helper;
using Entities.YCSBEntities;
using OnlineDeclarationAppAppBizLogic;
using ElraDor;
using ETRIMP_Common;
using System.Windows;
using System.Windows.Threading;

namespace ZaltaVik.ViewModel
{
    public partial class ExemptionTaxViewModel : ObservableObject
    {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string InputCollection()
        {
            // Each clause begins with AND, so the result reads as a continuation of an existing
            // condition; when nothing is selected the method returns an empty string.
            var sb = new StringBuilder();
            if (SDate != null)
            {
                // Only the date part of SBRq is compared, because to_char then TO_DATE drops the
                // time. A row stamped late in the day on the start date still matches.
                sb.Append("AND TO_DATE(to_char(SBRq,'yyyy-mm-dd'),'yyyy-mm-dd') >=TO_DATE('" + SDate.Value.ToString("yyyy-MM-dd") + "','yyyy-MM-dd')");
            }
            //如果所选年月有一个值（非空）
            if (!string.IsNullOrEmpty(SbYm))
            {
                // This is a substring match on SBRq. Single quotes are doubled so the value stays
                // inside the SQL literal.
                sb.Append("AND SBRq LIKE '%"+SbYm.Replace("'", "''")+"%'");
            }
            if (EDate != null)
            {
                // This is an inclusive upper bound, also on the date part only.
                sb.Append("AND TO_DATE(to_char(SBRq,'yyyy-mm-dd'),'yyyy-mm-dd') <=TO_DATE('" + EDate.Value.ToString("yyyy-MM-dd") + "','yyyy-MM-dd')");
            }
            // The state selection maps to NBSHZT codes: 已复核 gives 0 and 已退回 gives 4. Any other
            // selection adds no status clause.
            if (StateSelected == YcsbSHStatusEnum.已复核.ToString())
            {
                sb.Append("AND NBSHZT=0");
            }
            if (StateSelected == YcsbSHStatusEnum.已退回.ToString())
            {
                sb.Append("AND NBSHZT=4");
            }
            // A pre-declaration check discards everything built so far. The result keeps only
            // NBSHZT=4 and, if SbYm is set, an exact SbYm match, so the date range and state
            // choice are ignored.
            if (IsPreDeclarationCheck)
            {
                sb = new StringBuilder();
                sb.Append("And NBSHZT=4");
                if (!string.IsNullOrEmpty(SbYm))
                {
                    sb.Append("And SbYm = '"+SbYm.Replace("'", "''")+"'");
                }
            }
            return sb.ToString();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MDTQuery()
        {
            try
            {
                // sWhere must be assigned before the work starts, because QueryDeclarationData
                // reads the field rather than taking a parameter.
                sWhere = InputCollection();
                // Query failures are caught inside QueryDeclarationData. This catch only covers
                // building the condition and calling the wrapper.
                ApplicationHelper.instance.WaitApplicationExecute(() => { this.QueryDeclarationData(); });
            }
            catch (Exception ex)
            {
                ProcessHelper.instance.SetExceptionAndLog(ex);
            }
        }

        /// <summary>
        /// Json数据查询
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void QueryDeclarationData()
        {
            int displayCont;
            Action loadAction = () => ApplicationHelper.instance.SetSearchText(this.IsPreDeclarationCheck ? "申报前待检查数据" : "申报记录");
            Action loadedAction = () => this.ResetSearchBtn();
            try
            {
                // Invoke waits for the dispatcher, so the search caption is set before the method
                // pauses 80 ms and runs the query.
                Application.Current.Dispatcher.Invoke(loadAction, new object[0]);
                Thread.Sleep(80);
                this.QueryCustomsDeclarationExecute(this.sWhere, this.PageSize, this.PageCurrent, out displayCont);
                // NMax receives the total row count reported by the query, not the size of the
                // current page.
                this.NMax = displayCont;
                Application.Current.Dispatcher.BeginInvoke(loadedAction, new object[0]);
            }
            catch (Exception ex)
            {
                ProcessHelper.instance.SetExceptionAndLog(ex);
                // The search button is restored on failure too, so a failed query never leaves it
                // disabled.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => this.ResetSearchBtn()), new object[0]);
            }
        }
        
        /// <summary>
        /// 进度查询
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void QueryCustomsDeclarationExecute(string condition, int pageSize, int currentPage, out int displayCount)
        {
            string passWord = "";
			ETRIMP_BusinessLogic.PlatformProcessing platformProcessing = new ETRIMP_BusinessLogic.PlatformProcessing();
			// If the BizCheckCaPwd check fails, the method clears the progress indicator, reports
			// a count of zero, restores the search button and returns without touching either grid
			// source.
			if (!platformProcessing.BizCheckCaPwd(
					true, 
					ref passWord))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => ApplicationHelper.instance.SetStateProcess(0, "", false)), new object[0]);
                displayCount = 0;
                this.ResetSearchBtn();
                return;
            }
            // The YS query fills ItemsSourceRegistration and the ZS query fills
            // ItemsSourceDeclaration. Both sort by the single field DeclarationProgressSorting.
            if (IsPreDeclarationCheck)
            {
				ObservableCollection<YcsblshInfo> list;
				string[] sortFields =  { this.DeclarationProgressSorting };
				list = new ObservableCollection<YcsblshInfo>(this.declarationProgressBizLogic.GetYcsblshInfoYSOnCondition(
						condition, 
						null, 
						pageSize, 
						currentPage, 
						out displayCount, 
						sortFields));
				// The collection is built on the calling thread. Only the progress reset and the
				// binding assignment are queued to the dispatcher.
				Action loadSaveAction = delegate
				{
					ApplicationHelper.instance.SetStateProcess(0, "", false);
					this.CurrentDataSource.ItemsSourceRegistration = list;
				};
				Application.Current.Dispatcher.BeginInvoke(loadSaveAction, new object[0]);
            }
            else
			{
                var list = new ObservableCollection<YcsblshInfo>(this.declarationProgressBizLogic.GetYcsblshInfoZSOnCondition(condition, null, pageSize, currentPage, out displayCount, new[] { this.DeclarationProgressSorting }));
                Action loadSaveAction = delegate
                {
                    ApplicationHelper.instance.SetStateProcess(0, "", false);
                    this.CurrentDataSource.ItemsSourceDeclaration = list;
                };
                Application.Current.Dispatcher.BeginInvoke(loadSaveAction, new object[0]);
			}
		}

        /// <summary>
        /// Json在线数据查询
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MDTOnlineQuery()
        {
            try
            {
                // This mirrors MDTQuery but routes to the online query path.
                this.sWhere = this.InputCollection();
                ApplicationHelper.instance.WaitApplicationExecute(() => { this.QueryOnlineData(); });
            }
            catch (Exception ex)
            {
                ProcessHelper.instance.SetExceptionAndLog(ex);
            }
        }

        /// <summary>
        /// Json在线数据查询
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void QueryOnlineData()
        {
            int displayCont;
            Action loadAction = () => ApplicationHelper.instance.SetSearchText(this.IsPreDeclarationCheck ? "申报前待检查数据" : "申报记录");
            Action loadedAction = () => this.ResetSearchBtn();
            try
            {
                Application.Current.Dispatcher.Invoke(loadAction, new object[0]);
                Thread.Sleep(80);
                this.QueryOnlineExecute(this.sWhere, this.PageSize, this.PageCurrent, out displayCont);
                this.NMax = displayCont;
                Application.Current.Dispatcher.BeginInvoke(loadedAction, new object[0]);
            }
            catch (Exception ex)
            {
                // Here both the button reset and the logging run inside the dispatcher callback,
                // unlike the condition-query path, which logs before queuing.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.ResetSearchBtn();
                    ProcessHelper.instance.SetExceptionAndLog(ex);
                }), new object[0]);
            }
        }

        /// <summary>
        /// 进度查询执行
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void QueryOnlineExecute(string condition, int pageSize, int currentPage, out int displayCount)
        {
            string passWord = "";
			ETRIMP_BusinessLogic.PlatformProcessing platformProcessing = new ETRIMP_BusinessLogic.PlatformProcessing();
			// This is the same check as in QueryCustomsDeclarationExecute, with the same early
			// return and a count of zero.
			if (!platformProcessing.BizCheckCaPwd(
					true, 
					ref passWord))
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => ApplicationHelper.instance.SetStateProcess(0, "", false)), new object[0]);
                displayCount = 0;
                this.ResetSearchBtn();
                return;
            }
            if (IsPreDeclarationCheck)
            {
                // The online call passes SbYm and "0-4" alongside the condition. Unlike the
                // condition-query path, this branch does not reset the progress indicator.
                var list = new ObservableCollection<YcsblshInfo>(
                    this.declarationProgressBizLogic.GetYcsblshInfoYSOnline(condition, null, pageSize, currentPage,
                        out displayCount, new[] {this.DeclarationProgressSorting},
                        SbYm, "0-4"));
                Action loadSaveAction = () => this.CurrentDataSource.ItemsSourceRegistration = list;
                Application.Current.Dispatcher.BeginInvoke(loadSaveAction, new object[0]);
            }
            else
            {
                var list = new ObservableCollection<YcsblshInfo>(
                    this.declarationProgressBizLogic.GetYcsblshInfoZSOnline(condition, null, pageSize, currentPage,
                        out displayCount, new[] { this.DeclarationProgressSorting },
                        SbYm, "0-4", SDate.HasValue ? SDate.Value.ToString("yyyy-MM-dd") : null, EDate.HasValue ? EDate.Value.ToString("yyyy-MM-dd") : null, null));
                Action loadSaveAction = () => this.CurrentDataSource.ItemsSourceDeclaration = list;
                Application.Current.Dispatcher.BeginInvoke(loadSaveAction, new object[0]);
            }
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void StartSearch()
        {
            // The button stays disabled until ResetSearchBtn runs, either when the query completes
            // or when the countdown expires.
            this.SearchEnable = false;
            this.searchTimer.Start();
        }

        /// <summary>
        /// 模拟搜索开始-结束
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SearchTimer_Tick(object sender, EventArgs e)
        {
			// After a reset the count is 60. Each tick shows the current value and then decrements
			// it, so captions run from 60 down to 1, and the tick after that resets the button.
			if (this.searchCountdown == 0)
			{
				this.ResetSearchBtn();
			    return;
			}
			this.SearchContent = string.Format("正在从税务平台-查询《{0}》", this.searchCountdown.ToString());
            this.searchCountdown -= 1;
        }

        /// <summary>
        /// 按钮还原
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ResetSearchBtn()
        {
            this.SearchContent = "";
            this.SearchEnable = true;
            // Restoring 60 here means the next StartSearch counts down from the beginning.
            // Stopping the timer ends any countdown still in progress.
            this.searchCountdown = 60;
            this.searchTimer.Stop();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void StartRefresh()
        {
            // RefreshTimer_Tick re-enables the button once refreshCountdown reaches zero.
            this.RefreshEnable = false;
            this.refreshTimer.Start();
        }

        /// <summary>
        /// 模拟刷新开始-结束
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            // With the starting value of 1, the first tick decrements to 0 and the second tick
            // calls ResetRefreshBtn, so the button stays disabled for two ticks.
            if (this.refreshCountdown == 0)
			{
				this.ResetRefreshBtn();
				return;
			}
			this.refreshCountdown -= 1;
        }

        /// <summary>
        /// 刷新按钮还原
        /// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ResetRefreshBtn()
        {
			this.RefreshEnable = true;
	        // Setting the count back to 1 lets the next StartRefresh give the same two-tick delay.
	        this.refreshCountdown = 1;
			this.refreshTimer.Stop();
        }
    }
}
