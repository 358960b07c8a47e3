/*
 * Filters incoming customer records, then on a button command uploads them in background batches:
 * each batch writes local check rows, rebuilds GHSBA and WTDB rows by SQL, uploads both kinds
 * through the business logic, updates GHS status columns and emails a link to customers whose
 * filing went through. The five id lists are instance state shared by the steps of one batch: each
 * batch clears them, IntelligentReportDataCheckLogic fills the candidate lists, UploadBAInfo may
 * replace the fail lists, and UploadDataToHG then reads all five. Progress is shown in the shared
 * UpdownLoadLogViewModel.instance, whose pending entries go to its fail log when a batch ends or
 * an exception stops the run.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using Entities.WM.WZFEntities.InterfaceEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.eMail;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Entities.WM.RiskControlEntities;
using System.Threading.Tasks;
using System.Threading;
using System.Text;
using MahApps.Metro.Controls;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    /// <summary>
    /// 生成记录版本
    /// </summary>
	public partial class CreateRecordViewModel : ObservableObject
	{
		#region mvvm 属性

		/// <summary>
		/// Filled by LoadData and read by UploadDataToHGByParts on a worker thread; the setter
		/// replaces the whole collection and raises the change notification.
		/// </summary>
		private ObservableCollection<ghs> _dataCollection = new ObservableCollection<ghs>();
        /// <summary>
        /// 数据显示
        /// </summary>
        public ObservableCollection<ghs> DataCollection
		{
			get { return _dataCollection; }
			set
			{
				_dataCollection = value;
				RaisePropertyChanged("DataCollection");
			}
		}

		/// <summary>
		/// True while LoadData is filtering, reset to false when it finishes or fails.
		/// </summary>
		private bool _waitImg = false;
        /// <summary>
        /// 旋转显示等待
        /// </summary>
        public bool WaitImg
		{
			get { return _waitImg; }
			set
			{
				_waitImg = value;
				RaisePropertyChanged("WaitImg");
			}
		}

		private Visibility _progressBarVisibility = Visibility.Collapsed;
        /// <summary>
        /// 物理进度条
        /// </summary>
        public Visibility ProgressBarVisibility
		{
			get { return _progressBarVisibility; }
			set
			{
				_progressBarVisibility = value;
				RaisePropertyChanged("ProgressBarVisibility");
			}
		}

		private bool _isFlyCreatingBA = false;
        /// <summary>
        /// 飞鸽生成备案
        /// </summary>
        public bool IsFlyCreatingBA
		{
			get { return _isFlyCreatingBA; }
			set
			{
				_isFlyCreatingBA = value;
				RaisePropertyChanged("IsFlyCreatingBA");
			}
		}

		/// <summary>
		/// Raised by CreateBARecordSql once for each record that gets a new WTDB row, and updated
		/// from the worker thread.
		/// </summary>
		private int _countCreateBA = 0;
        /// <summary>
        /// 已经生成备案数量
        /// </summary>
        public int CountCreateBA
		{
			get { return _countCreateBA; }
			set
			{
				_countCreateBA = value;
				RaisePropertyChanged("CountCreateBA");
			}
		}

		private bool _isFlyCreateBAFinish = false;
        /// <summary>
        /// 生成备案完成
        /// </summary>
        public bool IsFlyCreateBAFinish
		{
			get { return _isFlyCreateBAFinish; }
			set
			{
				_isFlyCreateBAFinish = value;
				RaisePropertyChanged("IsFlyCreateBAFinish");
			}
		}
        #endregion

        #region 成员变量

        /// <summary>
        /// Builds the INSERT statements, runs statement lists, reads interface rows by id and
        /// performs the upload.
        /// </summary>
        protected readonly WZFBizLogic _bizLogic;

        /// <summary>
        /// Used only to run the single UPDATE built in UpdateSendStates.
        /// </summary>
        private readonly IntelligentReportDataCheckLogic _intelligentReportDataCheckLogic;

        /// <summary>
        /// Set on every click, including clicks that are ignored because a run is already in
        /// progress.
        /// </summary>
        Window windowActive = null;   ///生成备案的窗口
		/// <summary>
		/// Set on the UI thread by BtnCreateBA and cleared on the worker thread once all batches
		/// end or an exception stops them.
		/// </summary>
		bool isCreatingBA = false; //是否正在生成备案
		/// <summary>
		/// Ids queued for the GHSBA (authorization) upload; the names say success, but they hold
		/// candidates until UploadBAInfo's result removes failures.
		/// </summary>
		List<string> updatedrdxxSuccessList = new List<string>();
		List<string> updatewtdbSuccessList = new List<string>();
		/// <summary>
		/// Ids with ba_flag and wtdbUpload_flag both "0": they are not uploaded but still receive
		/// the email.
		/// </summary>
		List<string> updatewtdbInitList = new List<string>();
		/// <summary>
		/// Filled from the upload result's error lists, or from the candidate lists when no result
		/// comes back.
		/// </summary>
		List<string> updaterdxxFailList = new List<string>();
		List<string> updatewtdbFailList = new List<string>();
		#endregion

		#region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
		public CreateRecordViewModel()
		{
			this._bizLogic = new WZFBizLogic();
			this._intelligentReportDataCheckLogic = new IntelligentReportDataCheckLogic();
		}

        #endregion

        #region 生成备案命令
        public ICommand BtnCreateBACommand
		{
			// A new command is made on each get; the bound Window comes in as the command
			// parameter.
			get { return new RelayCommand<Window>(BtnCreateBA); }
		}
		#endregion

		#region 报送电子邮件命令
        /// <summary>
        /// 报送电子邮件
        /// </summary>
		public ICommand BtnSendEmailCommand
		{
			get { return new RelayCommand<Window>(BtnSendEmail); }
		}
		#endregion

		#region 加载数据
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="customsDeclaration"></param>
		public void LoadData(ObservableCollection<ghs> customsDeclaration)
		{
			// Runs on the thread pool, so each UI-bound property change is pushed to the
			// Dispatcher.
			Task.Factory.StartNew(() =>
			 {
				 try
				 {
					 // Waiting on the BeginInvoke operation ensures the spinner is set before
					 // filtering starts.
					 System.Windows.Application.Current.Dispatcher.BeginInvoke(
						 new Action(() => { WaitImg = true; })).Wait();

					 Thread.Sleep(80);

					 System.Windows.Application.Current.Dispatcher.Invoke(
						 new Action(() =>
						 {
							 // Keeps a record when either flag differs from "0", e.g. tmsba_flag
							 // "0" with wtdb_flag "1" stays, both "0" is dropped; a null flag is
							 // not equal to "0", so it stays too.
							 DataCollection = new ObservableCollection<ghs>(from k in customsDeclaration where
																			k.tmsba_flag != "0" || k.wtdb_flag != "0"
																			select k);
						 }));

					 System.Windows.Application.Current.Dispatcher.Invoke(
						  new Action(()=>{ WaitImg = false; }));
				 }
				 catch(Exception ex)
				 {
					 // Logs the error, then clears the spinner and shows an error box with no
					 // owner window on the UI thread.
					 ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "生成备案-加载数据");

					 System.Windows.Application.Current.Dispatcher.Invoke(
						 new Action(() =>
						 {
							 WaitImg = false;
							 ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "加载数据错误", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
						 }));
				 }

			 });
		}

        #endregion

        #region 生成报备（SQL执行方式）

        /// <summary>
        /// 生成报备
        /// </summary>
        /// <param name="customsDeclaration"></param>
        private void CreateBARecordSql(List<ghs> customsDeclaration)
        {
            // Every statement is collected first and run in one UserDefineExecute call; exceptions
            // are logged and swallowed, so UploadDataToHG goes on to UploadBAInfo regardless.
            List<string> sqlList = new List<string>();
            try
            {
                foreach (ghs customsDeclarations in customsDeclaration)
                {
					// With tmsba_flag not "0" both GHSBA and WTDB rows are deleted and reinserted,
					// whatever wtdb_flag holds; with only wtdb_flag not "0" just the WTDB row is
					// rebuilt; both "0" adds nothing.
					if (customsDeclarations.tmsba_flag != "0")
					{
						// The deletes come before the inserts in the list, so each record keeps at
						// most one fresh row per table.
						sqlList.Add("DELETE FROM GHSBA WHERE GHS_ID =" + QuoteSqlValue(customsDeclarations.ghs_id));
						sqlList.Add("DELETE FROM WTDB WHERE GHS_ID =" + QuoteSqlValue(customsDeclarations.ghs_id));
						Dictionary<string, string> values = new Dictionary<string, string>();
						values.Add("GHSBA_ID", Guid.NewGuid().ToString());
						values.Add("GHS_ID", customsDeclarations.ghs_id);
						values.Add("CPCODE", customsDeclarations.cpcode);
						values.Add("SHXY_NO", customsDeclarations.shxy_no);
						values.Add("NSRDJ_NO", customsDeclarations.nsrdj_no);
						values.Add("NSRMC", customsDeclarations.nsrmc);
						values.Add("KHH", customsDeclarations.khh);
						values.Add("ACC_NO", customsDeclarations.acc_no);
						values.Add("TBR_CODE", "");
						values.Add("TBR_NAME", "");
						values.Add("TBR_BMDM", "");
						values.Add("TBR_BMMC", "");
						values.Add("TBR_CALLNO", "");
						values.Add("CREATE_TIME", DateTime.Now.ToString());
						sqlList.Add(_bizLogic.InsertSql("GHSBA", values));
						// The same dictionary is reused for the WTDB row, so it must be emptied
						// first or the repeated GHS_ID key would throw.
						values.Clear();

						values.Add("WTDB_ID", Guid.NewGuid().ToString());
						values.Add("GHS_ID", customsDeclarations.ghs_id);
						// UNIT_ID, company and bank fields of the WTDB row come from the system
						// information, not from the record; Shxy_no is used when present,
						// otherwise Nsrdj_no.
						if (!string.IsNullOrEmpty(ETRIMP_Common.SysInformation.SysInfo.Shxy_no))
						{
							values.Add("UNIT_ID", ETRIMP_Common.SysInformation.SysInfo.Shxy_no);
						}
						else
						{
							values.Add("UNIT_ID", ETRIMP_Common.SysInformation.SysInfo.Nsrdj_no);
						}
						values.Add("CP_CODE", ETRIMP_Common.SysInformation.SysInfo.Cpcode);
						values.Add("CP_NAME", ETRIMP_Common.SysInformation.SysInfo.Cpname);
						values.Add("ZFHT_NO", customsDeclarations.zfht_no);
						values.Add("KHH", ETRIMP_Common.SysInformation.SysInfo.Bkname);
						values.Add("ACC_NO", ETRIMP_Common.SysInformation.SysInfo.Acc_no);
						values.Add("TMS_STATUSTYPE", "");
						sqlList.Add(_bizLogic.InsertSql("WTDB", values));
						CountCreateBA += 1;
					}
					else if (customsDeclarations.wtdb_flag != "0")
					{
						sqlList.Add("DELETE FROM WTDB WHERE GHS_ID =" + QuoteSqlValue(customsDeclarations.ghs_id));
						Dictionary<string, string> values = new Dictionary<string, string>();
						values.Add("WTDB_ID", Guid.NewGuid().ToString());
						values.Add("GHS_ID", customsDeclarations.ghs_id);
						if (!string.IsNullOrEmpty(ETRIMP_Common.SysInformation.SysInfo.Shxy_no))
						{
							values.Add("UNIT_ID", ETRIMP_Common.SysInformation.SysInfo.Shxy_no);
						}
						else
						{
							values.Add("UNIT_ID", ETRIMP_Common.SysInformation.SysInfo.Nsrdj_no);
						}
						values.Add("CP_CODE", ETRIMP_Common.SysInformation.SysInfo.Cpcode);
						values.Add("CP_NAME", ETRIMP_Common.SysInformation.SysInfo.Cpname);
						values.Add("ZFHT_NO", customsDeclarations.zfht_no);
						values.Add("KHH", ETRIMP_Common.SysInformation.SysInfo.Bkname);
						values.Add("ACC_NO", ETRIMP_Common.SysInformation.SysInfo.Acc_no);
						values.Add("TMS_STATUSTYPE", "");
						sqlList.Add(_bizLogic.InsertSql("WTDB", values));
						CountCreateBA += 1;

					}
				}
                //插入SQL语句到数据库
                _bizLogic.UserDefineExecute(sqlList);
            }
            catch (Exception ex)
            {
                //写入Debug信息
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "生成备案数据库Sql加载方式！");
            }
        }
        #endregion

        #region 上传海关（分批）
        /// <summary>
        /// 上传海关（分批）
        /// </summary>
        private void UploadDataToHGByParts()
		{
			List<ghs> customsDeclaration = new List<ghs>();
			List<ghs> customsDeclaration1 = new List<ghs>();
			try
			{
                // Worked example with maxCount 100 and 250 records: the loop sends 0–99 and
                // 100–199, then 50 is not above 100, so GetRange(200, 50) sends the rest. With
                // exactly 200, the loop sends 0–99 and the remainder call sends 100–199. An empty
                // collection still makes one call with an empty batch.
                int maxCount = ETRIMP_Common.GlobalSystemParam.KhxxInterfaceMaxCount;
                int limits = 0;

                //根据单次上传最大承载量分批上传
                while (DataCollection.Count - limits * maxCount > maxCount)
                {
                    // DataCollection is copied with ToList on each pass before the range is taken.
                    customsDeclaration = new List<ghs>(DataCollection.ToList().GetRange(limits * maxCount, maxCount));
                    UploadDataToHG(customsDeclaration);
                    limits++;
                }

                //上传余下数据
                customsDeclaration1 = new List<ghs>(DataCollection.ToList().GetRange(limits * maxCount, DataCollection.Count - limits * maxCount));
                UploadDataToHG(customsDeclaration1);

                // Cleared only after every batch has run, which allows the next click to start a
                // new run.
                isCreatingBA = false;
            }
			catch (Exception ex)
			{
				// On any exception the pending log entries are moved to the fail log on the UI
				// thread before the flag is reset.
				System.Windows.Application.Current.Dispatcher.Invoke(
				   new Action(ShowUploadFailLog));
				ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "生成备案！");
				isCreatingBA = false;
			}
		}
		#endregion

		#region  上传海关
		/// <summary>
		/// 上传海关
		/// </summary>
		/// <param name="customsDeclaration"></param>
		private void UploadDataToHG(List<ghs> customsDeclaration)
		{
            // The lists are instance fields shared between batches, so the previous batch's ids
            // are cleared first.
            updatedrdxxSuccessList.Clear();
            updatewtdbSuccessList.Clear();
            updatewtdbInitList.Clear();
            updaterdxxFailList.Clear();
            updatewtdbFailList.Clear();
            List<SendEmailModel> emailModels = new List<SendEmailModel>();

            //保存本地备案校验记录
            bool val = IntelligentReportDataCheckLogic(customsDeclaration);
            if (val)
            {
                foreach (ghs customs in customsDeclaration)
                {
                    customs.sendStates = "生成备案中...";
                }
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        // StrtingLog touches view-model collections, so it runs on the UI thread.
                        StrtingLog(customsDeclaration);
                    }));
            }
            else
                return;

            // Runs before UploadBAInfo, so the rows are written before it looks up the same ids.
            CreateBARecordSql(customsDeclaration); //生成备案（Sql加载方式）

            UploadBAInfo();

            //授权书上传结果
            if (updaterdxxFailList.Count > 0)
            {
                UpdateSendStates(updaterdxxFailList, "备案失败", "GHSBA");
            }
            List<string> rdxxSuccessList = updatedrdxxSuccessList.Except(updaterdxxFailList).ToList();
            if (rdxxSuccessList.Count > 0)
            {
                UpdateSendStates(rdxxSuccessList, "备案成功", "GHSBA");
            }

            //委托协议上传结果
            if (updatewtdbFailList.Count > 0)
            {
                UpdateSendStates(updatewtdbFailList, "备案失败", "WTDB");
            }
            List<string> wtdbSuccessList = updatewtdbSuccessList.Except(updatewtdbFailList).ToList();
            if (wtdbSuccessList.Count > 0)
            {
                UpdateSendStates(wtdbSuccessList, "备案成功", "WTDB");
            }

            foreach (ghs customs in customsDeclaration)
            {
                string url = "";
                // Emailed when both uploads succeeded, when WTDB succeeded and the id was never
                // queued for GHSBA, or when the id is in the init list; an id whose GHSBA upload
                // succeeded but was never queued for WTDB gets no email.
                if ((wtdbSuccessList.Contains(customs.ghs_id) && rdxxSuccessList.Contains(customs.ghs_id))
                    || (!updatedrdxxSuccessList.Contains(customs.ghs_id) && wtdbSuccessList.Contains(customs.ghs_id))
                    || updatewtdbInitList.Contains(customs.ghs_id))
                {
                    // A null URL becomes an empty body.
                    url = new ReportParameterEwmHelper().GetUrl(customs.view_ID, customs.nsrmc);
                    emailModels.Add(new SendEmailModel()
                    {
                        EMailToAddress = new string[] { customs.yjdz },
                        EMailBoby = url ?? "",
                        EMailTitle = "授权委托书",
                        khxx_ID = customs.ghs_id
                    });
                }
            }

            //邮件发送
            if (emailModels.Count > 0)
            {
                // WTDB successes and init ids are merged into rdxxSuccessList without duplicates,
                // so SendEmails can mark every emailed id.
                foreach (string id in wtdbSuccessList)
                {
                    if (!rdxxSuccessList.Contains(id))
                    {
                        rdxxSuccessList.Add(id);
                    }
                }
                foreach (string id in updatewtdbInitList)
                {
                    if (!rdxxSuccessList.Contains(id))
                    {
                        rdxxSuccessList.Add(id);
                    }
                }
                SendEmails(emailModels, rdxxSuccessList, customsDeclaration);
            }

            // Whatever is still pending in the log is moved to the fail log once the batch ends.
            System.Windows.Application.Current.Dispatcher.Invoke(
                new Action(ShowUploadResultLog));
		}
		#endregion

		#region 上传授权书和委托协议备案信息
		/// <summary>
		/// 上传授权书和委托协议备案信息
		/// </summary>
		private void UploadBAInfo()
		{
			try
			{
				// Joins ids as a comma list: A and B give ",A,B", and removing the first character
				// leaves "A,B"; an empty list gives "".
				StringBuilder rdxxIds = new StringBuilder();
				foreach (string id in updatedrdxxSuccessList)
				{
					rdxxIds.Append("," + id);
				}
				if (rdxxIds.Length > 0)
				{
					rdxxIds.Remove(0, 1);
				}

				StringBuilder wtdbIds = new StringBuilder();
				foreach (string id in updatewtdbSuccessList)
				{
					wtdbIds.Append("," + id);
				}
				if (wtdbIds.Length > 0)
				{
					wtdbIds.Remove(0, 1);
				}

				List<InterfaceRdxxInfo> rdxxInfoList = _bizLogic.GetInterfaceRdxxList(rdxxIds.ToString(), true);
				List<InterfaceWtdbInfo> wtdbInfoList = _bizLogic.GetInterfaceWtdbList(wtdbIds.ToString(), true);

				// The upload is called only when at least one row was found.
				if (rdxxInfoList.Count > 0 || wtdbInfoList.Count > 0)
				{
					InterfaceReturnData result = _bizLogic.UploadKKBAInfo(wtdbInfoList, rdxxInfoList);
					if (result != null)
					{
						// A flag other than "0" carries per-kind error id lists; a null list
						// leaves that kind's fail list as it was.
						if (result.flag != "0")
						{
							// Replaces the fail list with the result's own list object.
							if (result.err.rdxx != null)
								updaterdxxFailList = result.err.rdxx;
							if (result.err.wtdb != null)
								updatewtdbFailList = result.err.wtdb;
						}
					}
					else
					{
						// With no result, every candidate counts as failed; each fail list then
						// refers to the same object as its success list, so the later Except gives
						// an empty success list.
						updaterdxxFailList = updatedrdxxSuccessList;
						updatewtdbFailList = updatewtdbSuccessList;
					}
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and not rethrown, so the fail lists keep whatever they
				// held when it was thrown.
				ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "上传备案信息异常！");
			}
		}
		#endregion

		#region 生成报备（Excel或者Sql执行方式）
		/// <summary>
		/// 生成报备
		/// </summary>
		/// <param name="customsDeclaration"></param>
		private bool IntelligentReportDataCheckLogic(List<ghs> customsDeclaration)
		{
            // Builds GHSBA_CHECK inserts and sorts the batch's ids into the candidate lists in the
            // same pass; the lists are filled even when executing the inserts later fails.
            List<string> sqlList = new List<string>();
			try
			{
				sqlList.Clear();
				foreach (ghs customs in customsDeclaration)
				{
					// Only records without a record_ID get a check row; INPUT_BA is written as "0"
					// only when ba_flag is "0".
					if (string.IsNullOrEmpty(customs.record_ID))
					{
						Dictionary<string, string> values = new Dictionary<string, string>();
						values.Add("RECORD_ID", Guid.NewGuid().ToString());
						values.Add("GHS_ID", customs.ghs_id);
						values.Add("NSRDJ_NO", customs.nsrdj_no);
						if ("0".Equals(customs.ba_flag))
						{
							values.Add("INPUT_BA", "0");
						}
						sqlList.Add(_bizLogic.InsertSql("GHSBA_CHECK", values));
					}

					//重新选中重复生成备案的数据
					if (!"0".Equals(customs.ba_flag))
					{
						if (!"0".Equals(customs.tmsba_flag))
						{
							updatedrdxxSuccessList.Add(customs.ghs_id);
						}

						if (!"0".Equals(customs.wtdb_flag))
						{
							updatewtdbSuccessList.Add(customs.ghs_id);
						}
					}
					else if (!"0".Equals(customs.wtdbUpload_flag))
					{
						if (!"0".Equals(customs.wtdb_flag))
						{
							updatewtdbSuccessList.Add(customs.ghs_id);
						}
					}
					else
					{
						updatewtdbInitList.Add(customs.ghs_id);
					}
				}
                // The method's result is that of executing the inserts; any exception gives false.
                return _bizLogic.UserDefineExecute(sqlList);
			}
			catch (Exception ex)
			{
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "本地备案数据存库异常！");
                return false;
			}
		}
        #endregion

		#region 生成备案

		private void BtnCreateBA(Window window)
		{
			try
			{
				windowActive = window;
				// A click during a running upload is ignored; otherwise the batches run on a
				// worker thread.
				if (isCreatingBA)
				{
					return;
				}
				isCreatingBA = true;
				Task.Factory.StartNew(() => { UploadDataToHGByParts(); });
			}
			catch (Exception ex)
			{
				ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "updatedrdxxSuccessList");
			}

		} 
        #endregion

        #region 发送邮件（报备资料）
		/// <summary>
		/// 发送邮件
		/// </summary>
		/// <param name="emailModels"></param>
		public void SendEmails(List<SendEmailModel> emailModels, List<string> successList, List<ghs> khxxlist)
		{
			// unsuccessList is filled by SendEmailsDetails with the ids whose mail was not sent.
			SendEmailBusiness bussBusiness = new SendEmailBusiness(1);
			bool isEamilSuccess = true;
			List<string> unsuccessList = new List<string>();
			if (emailModels.Count > 0)
			{
				isEamilSuccess = bussBusiness.SendEmailsDetails(emailModels, unsuccessList, khxxlist);
				// When the send call returns false, no status is written at all.
				if (isEamilSuccess)
				{
					if (unsuccessList.Count > 0)
					    UpdateSendStates(unsuccessList, "邮件未发");

					// Ids that were sent are marked "邮件已发" and then "回标完毕"; the second update
					// overwrites the status and sets ba_flag, tmsba_flag and wtdb_flag to '3'.
					List<string> _successList = successList.Except(unsuccessList).ToList<string>();

					UpdateSendStates(_successList, "邮件已发");
					UpdateSendStates(_successList, "回标完毕");
				}
			}
		}

        #endregion

        #region 辅助函数
        // SQL字符串字面量
        private static string QuoteSqlValue(string value)
        {
            // Doubles single quotes and wraps the value, e.g. a'b becomes 'a''b'; null
            // concatenates as empty, giving ''.
            return "'" + (value == null ? null : value.Replace("'", "''")) + "'";
        }

        // 更新发送状态
        bool UpdateSendStates(List<string> updatedrdxxtrueList, string strSendStates, string strBAVendStates = "")
		{
			try
			{
				// Builds a quoted list such as 'A','B', from which the trailing comma is removed
				// when each statement is built.
				StringBuilder stringBuilder = new StringBuilder();

				foreach (string rdxx_id in updatedrdxxtrueList)
				{
					stringBuilder.Append(string.Format("'{0}',", rdxx_id == null ? null : rdxx_id.Replace("'", "''")));
				}

				// Maps status and kind to one UPDATE: success sets the kind's flag to '1', failure
				// to '3'; a combination with no match leaves the statement empty.
				string swhere = "";
				if (strSendStates == "备案成功")
				{
					if (strBAVendStates == "GHSBA")
					{
						swhere = "UPDATE GHS SET sendStates='授权书正在上报...', tmsba_flag='1' WHERE GHS_ID IN (" + stringBuilder.ToString().TrimEnd(',') + ") ";
					}
					else if (strBAVendStates == "WTDB")
					{
						swhere = "UPDATE GHS SET sendStates='委托书正在上报...', wtdb_flag='1' WHERE GHS_ID IN (" + stringBuilder.ToString().TrimEnd(',') + ") ";
					}
				}
				else if (strSendStates == "备案失败")
				{
					if (strBAVendStates == "GHSBA")
					{
						swhere = "UPDATE GHS SET sendStates='备案失败', tmsba_flag='3' WHERE GHS_ID IN (" + stringBuilder.ToString().TrimEnd(',') + ") ";
					}
					else if (strBAVendStates == "WTDB")
					{
						swhere = "UPDATE GHS SET sendStates='备案失败', wtdb_flag='3' WHERE GHS_ID IN (" + stringBuilder.ToString().TrimEnd(',') + ") ";
					}
				}
				else if (strSendStates == "邮件已发")
				{
					swhere = "UPDATE GHS SET sendStates='邮件已发' WHERE GHS_ID IN (" + stringBuilder.ToString().TrimEnd(',') + ") ";
				}
				else if (strSendStates == "邮件未发")
				{
					swhere = "UPDATE GHS SET sendStates='邮件未发' WHERE GHS_ID IN (" + stringBuilder.ToString().TrimEnd(',') + ") ";
				}
				else if (strSendStates == "回标完毕")
				{
					swhere = "UPDATE GHS SET sendStates='回标完毕', ba_flag='3', tmsba_flag='3', wtdb_flag='3' WHERE GHS_ID IN (" + stringBuilder.ToString().TrimEnd(',') + ") ";
				}

				// Returns true only when at least one row was changed; exceptions are logged and
				// give false.
				return _intelligentReportDataCheckLogic.ExecuteSql(swhere) > 0;
			}
			catch (Exception ex)
			{
				ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "updatedrdxxSuccessList");
				return false;
			}
		}

		/// <summary>
		/// 备案操作记录
		/// </summary>
		private void StrtingLog(List<ghs> logList)
		{
			//记录日志
			if (UpdownLoadLogViewModel.instance == null)
			{
				// Creates the shared log view model if needed, then replaces its pending
				// collection with this batch.
				UpdownLoadLogViewModel.instance = new UpdownLoadLogViewModel();
			}
			UpdownLoadLogViewModel.instance.StrtingLogCollection = new ObservableCollection<ghs>(logList);
			foreach (ghs customsDeclaration in UpdownLoadLogViewModel.instance.StrtingLogCollection)
			{
				customsDeclaration.sendTime = DateTime.Now;
			}
			UpdownLoadLogViewModel.instance.CountTotal = UpdownLoadLogViewModel.instance.StrtingLogCollection.Count;
			// Adds to the email total, so it accumulates across batches instead of being reset.
			RiskControlViewModel.Instence.CountTotalEmail += UpdownLoadLogViewModel.instance.StrtingLogCollection.Count;
			// Assigns the property its own value, which passes through its setter again.
			UpdownLoadLogViewModel.instance.ListBoxStateItemIndex = UpdownLoadLogViewModel.instance.ListBoxStateItemIndex;
		}

		/// <summary>
		/// 上传异常时转入失败记录
		/// </summary>
		private static void ShowUploadFailLog()
		{
			// Marks every pending entry "回标失败", stamps the time, moves it to the fail collection
			// and copies the fail count to both view models.
			if (UpdownLoadLogViewModel.instance != null && UpdownLoadLogViewModel.instance.StrtingLogCollection.Count > 0)
			{
				foreach (ghs customsDeclaration in UpdownLoadLogViewModel.instance.StrtingLogCollection)
				{
					customsDeclaration.sendStates = "回标失败";
					customsDeclaration.sendTime = DateTime.Now;
					UpdownLoadLogViewModel.instance.FailLogCollection.Add(customsDeclaration);
				}
				UpdownLoadLogViewModel.instance.CountUnder = UpdownLoadLogViewModel.instance.FailLogCollection.Count;
				RiskControlViewModel.Instence.CountUnder = UpdownLoadLogViewModel.instance.FailLogCollection.Count;
			}
			// The pending collection and its total are emptied once the entries are moved.
			UpdownLoadLogViewModel.instance.StrtingLogCollection.Clear();
			UpdownLoadLogViewModel.instance.CountTotal = 0;
			UpdownLoadLogViewModel.instance.ListBoxStateItemIndex = UpdownLoadLogViewModel.instance.ListBoxStateItemIndex;
		}

		/// <summary>
		/// 上传结束后转移操作记录
		/// </summary>
		private static void ShowUploadResultLog()
		{
			// Runs at the end of each batch and moves every entry still pending into the fail
			// collection, marked "回标失败", with the fail count copied to both view models.
			if (UpdownLoadLogViewModel.instance.StrtingLogCollection.Count > 0)
			{
				foreach (ghs customsDeclaration in UpdownLoadLogViewModel.instance.StrtingLogCollection)
				{
					customsDeclaration.sendStates = "回标失败";
					customsDeclaration.sendTime = DateTime.Now;
					UpdownLoadLogViewModel.instance.FailLogCollection.Add(customsDeclaration);
				}
				UpdownLoadLogViewModel.instance.CountUnder = UpdownLoadLogViewModel.instance.FailLogCollection.Count;
				RiskControlViewModel.Instence.CountUnder = UpdownLoadLogViewModel.instance.FailLogCollection.Count;
			}
			UpdownLoadLogViewModel.instance.StrtingLogCollection.Clear();
			UpdownLoadLogViewModel.instance.CountTotal = 0;
			UpdownLoadLogViewModel.instance.ListBoxStateItemIndex = UpdownLoadLogViewModel.instance.ListBoxStateItemIndex;
		}
        #endregion
    }
}
