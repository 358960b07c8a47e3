/*
 * Runs the risk point feedback panel: page setup, the reply commands, uploading replies and
 * importing feedback. The send and reply commands both require a selection in SelectedDC before
 * InsertQksmData is called. Uploading filters shfkList by FXDJ, chosen by declare system type, and
 * sends each item through FKXXUploadService. Importing either rereads data already imported for
 * the current lsh or downloads and imports a new file. The WaitImg flag is raised on the UI thread
 * before slow work and cleared when it ends.
 */
using DetailEntities.SC;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.UserControls;
using ElraDor.WPFWindow;
using EvmeBex;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities;
using Entities.YCSBEntities;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
namespace ZaltaVik.ViewModel
{
	public partial class DoubtfulPointInfoViewModel : ObservableObject
	{
		/// <summary>
		/// 页面加载
		/// </summary>
		private void AfterPageLoadedMethod()
		{
			QksmPageVisibility = Visibility.Visible;
			// When the area code is "4201", the second tab is selected and BJ is shown before
			// feedback is read.
			if (GlobalSystemParam.TheAreaCode == "4201")
			{
				TabSelectedIndex = 1;
				BJVisibily = Visibility.Visible;
			}
			ReadAuditFeedBackQksm();
		}

		private void CheckBoxChangeMethod()
		{
			// Passes the header check box state on, so every row follows it.
			IfAllSelectMethod(IsAllSelected);
		}

		private void SendQksmMethod()
		{
			try
			{
				SelectedCollection();
				if (SelectedDC == null || SelectedDC.Count == 0)
				{
					ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "请选择需要回复的风险点！", ETRIMP_MessageBoxCaption.Message, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
					return;
				}
				// If the reply text is empty, nothing is saved and no message is shown.
				if (!string.IsNullOrEmpty(QksmText))
				{
					InsertQksmData();
				}
			}
			catch (Exception ex)
			{
				CatchException(ex, "同步日志");
			}
		}

		private void ReBackMethod()
		{
			try
			{
				SelectedCollection();
				if (SelectedDC != null && SelectedDC.Count != 0)
				{
					StringBuilder stringBuilder = new StringBuilder();
					foreach (KeyValuePair<string, shyd_fk> item in SelectedDC)
					{
						// Items that already have a Ctm are skipped. Each other item adds an
						// "FKDD-FXDJ" line, and any such line refuses the whole reply.
						if (!string.IsNullOrEmpty(item.Value.Ctm))
						{
							continue;
						}
						stringBuilder.AppendFormat("{0}-{1}\r\n", item.Value.FKDD, item.Value.FXDJ);
					}
					if (stringBuilder.Length > 0)
					{
						// Remove drops the last character of the list, the trailing newline,
						// before the message text is appended.
						ETRIMP_MessageBoxWPF.Show((MetroWindow)null, stringBuilder.Remove(stringBuilder.Length - 1, 1).ToString() + "未生成成功编号，请应用程序生成成功('同步数据-生成稽查编号')后再试！", ETRIMP_MessageBoxCaption.Message, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
						return;
					}
					// Reached only when every selected item has a Ctm.
					InsertQksmData();
				}
				else
				{
					ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "请选择需要回复的风险点！", ETRIMP_MessageBoxCaption.Message, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
				}
			}
			catch (Exception ex)
			{
				CatchException(ex, "同步日志");
			}
		}

		private void CloseQksmMethod(Window e)
		{
			QksmPageVisibility = Visibility.Collapsed;
		}

		private void UploadQksmMethod(Window e)
		{
			// A null list and an empty list give the same message. Otherwise the upload runs on a
			// background task.
			if (shfkList == null)
			{
				ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "抱歉，暂无需要回复的问题！", ETRIMP_MessageBoxCaption.Message, ETRIMP_MessageBoxIcon.Exclamation, ETRIMP_MessageBoxButtons.OK);
			}
			else
			{
				if (shfkList.Count() > 0)
				{
					Task.Factory.StartNew(new Action(UploadQksmData));
				}
				else
				{
					ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "抱歉，暂无需要回复的问题！", ETRIMP_MessageBoxCaption.Message, ETRIMP_MessageBoxIcon.Exclamation, ETRIMP_MessageBoxButtons.OK);
				}
			}
		}

		private void UploadQksmData()
		{
			try
			{
				// Waits until WaitImg is set on the UI thread, then pauses 80 ms before starting
				// the work.
				Application.Current.Dispatcher.BeginInvoke(new Action(delegate
				{
					WaitImg = true;
				})).Wait();
				Thread.Sleep(80);
				List<shyd_fk> list = new List<shyd_fk>();
				if (shfkList != null && shfkList.Count() > 0)
				{
					// Non-BD systems upload items whose FXDJ is "02". BD uploads items whose FXDJ
					// is "01".
					if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.BD)
					{
						list = shfkList.Where(e => string.Equals("02", e.FXDJ)).ToList();
					}
					else
					{
						list = shfkList.Where(e => string.Equals("01", e.FXDJ)).ToList();
					}
				}
				if (list != null && list.Count() > 0)
				{
					// The whole loop runs inside Dispatcher.Invoke, so each sendFKXXData call runs
					// on the UI thread while this task waits.
					Application.Current.Dispatcher.Invoke(new Action(delegate
					{
						list.ForEach(delegate (shyd_fk e)
						{
							// Each item is stamped with the logged-in user's name and id before it
							// is sent.
							e.sfgljccx = 0;
							e.zgcsjczysfmc = e.YCXM = loginResultInfo.userName;
							e.zgcsjczydabh = e.YCZJH = loginResultInfo.userId;
							FKXXUploadService fKXXUploadService = new FKXXUploadService();
							string text = null;
							int num = fKXXUploadService.sendFKXXData(e, out text);
							// For 4000 or 4001, the service text is shown and the spinner is
							// cleared. The return leaves only this item's delegate, so later items
							// are still sent, and this item is not flagged with sfycsb.
							if (num == 4001 || num == 4000)
							{
								ThreadUtil.runInUIThread((Action)delegate
								{
									WaitImg = false;
									ETRIMP_MessageBoxWPF.Show((MetroWindow)null, text, ETRIMP_MessageBoxCaption.Message, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
								});
								return;
							}
							// For any other code, the item is flagged, saved through UploadStatus,
							// and compared with the returned text parsed as JSON.
							e.sfycsb = 1;
							shyd_fkDAO.UploadStatus(e);
							ReadAuditFeedBackQksmShowModel shqksmShowModel = JsonConvert.DeserializeObject<ReadAuditFeedBackQksmShowModel>(text);
							RiskUtil.Comparison(e, shqksmShowModel);
						});
						WaitImg = false;
					}));
				}
				else
				{
					Application.Current.Dispatcher.Invoke(new Action(delegate
					{
						WaitImg = false;
						ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "抱歉，暂无需要回复的问题！", ETRIMP_MessageBoxCaption.Message, ETRIMP_MessageBoxIcon.Exclamation, ETRIMP_MessageBoxButtons.OK);
					}));
				}
			}
			catch (Exception exception)
			{
				// Clears the spinner before logging, because the failure may come before either
				// branch resets it.
				Application.Current.Dispatcher.Invoke(new Action(delegate
				{
					WaitImg = false;
				}));
				CatchException(exception, "上传问题反馈");
			}
		}

		private void ReadFeedbackMethod()
		{
			Application.Current.Dispatcher.BeginInvoke(new Action(delegate
			{
				WaitImg = true;
			})).Wait();
			Thread.Sleep(80);
			try
			{
				string lastLsh = (string)new OptionXmlCommon().GetXmlOptionValue("ycfklsh");
				// A stored lsh equal to the current one means this lsh was imported before. In
				// that case local data is reread and the saved file is opened instead of
				// downloading again.
				if (lastLsh == ycsblshInfo.Lsh)
				{
					ReadAuditDataList();
					Application.Current.Dispatcher.Invoke(new Action(delegate
					{
						// The message appears only when the list is non-null and empty.
						if (shfkList != null && shfkList.Count == 0)
						{
							ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "暂无反馈信息！", ETRIMP_MessageBoxCaption.Message, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
						}
					}));
					string feedbackFile = (string)new OptionXmlCommon().GetXmlOptionValue("ycfkpath");
					if (File.Exists(feedbackFile))
					{
						// Takes everything before the last backslash; for example,
						// "C:\dir\file.xml" gives "C:\dir".
						string feedbackDirectory = feedbackFile.Substring(0, feedbackFile.LastIndexOf("\\"));
						Application.Current.Dispatcher.Invoke(new Action(delegate
						{
							OpenFeedbackFile(feedbackDirectory, feedbackFile);
						}));
					}
				}
				else
				{
					ReadYcsblshInfo();
					progressBizLogic.DownloadFeedbackFile(ycsblshInfo.Swjgdm, ycsblshInfo.Ssqq, ycsblshInfo.Nsrsbh, ycsblshInfo.Ssqz);
					// If ycFKPath names one of the two error files after the download, that file
					// is shown and no import is done.
					if (SysInformation.ycFKPath == progressBizLogic.Error_File_Name_WM || SysInformation.ycFKPath == progressBizLogic.Error_File_Name_SC)
					{
						ShowErrorFile(SysInformation.ycFKPath);
					}
					else
					{
						FK_DR(ycsblshInfo.Nsrsbh, ycsblshInfo.Lsh);
						// The lsh and path are stored only after a successful import, so the next
						// call takes the first branch. The feedback state is updated only when
						// auto-upload is on and CheckFeedbackState allows it.
						if (SysInformation.drzt)
						{
							new OptionXMLManager().SetFeedbackLsh(true, ycsblshInfo.Lsh);
							new OptionXmlCommon().SetFeedbackPath(true, SysInformation.ycFKPath);
							ReadAuditDataList();
							LoadRiskList();
							if (GlobalSystemParam.IsAutoUpload && progressBizLogic.CheckFeedbackState(ycsblshInfo.Id, ycsblshInfo.Zt))
							{
								progressBizLogic.UpdateFeedbackState();
							}
							Application.Current.Dispatcher.Invoke(new Action(ShowImportResult));
						}
					}
					// The folder is opened whenever a path is set, including when it is an error
					// file.
					if (SysInformation.ycFKPath != null)
					{
						string feedbackDirectory = SysInformation.ycFKPath.Substring(0, SysInformation.ycFKPath.LastIndexOf("\\"));
						Application.Current.Dispatcher.Invoke(new Action(delegate
						{
							OpenFeedbackFolder(feedbackDirectory);
						}));
					}
				}
			}
			catch (Exception ex)
			{
				CatchException(ex, "导入反馈信息");
				Application.Current.Dispatcher.Invoke(new Action(delegate
				{
					ShowImportError(ex);
				}));
				// Skips the final HideWaitImg; ShowImportError handles the screen instead.
				return;
			}
			// Reached after either branch completes without an exception.
			Application.Current.Dispatcher.Invoke(new Action(HideWaitImg));
		}
	}
}
