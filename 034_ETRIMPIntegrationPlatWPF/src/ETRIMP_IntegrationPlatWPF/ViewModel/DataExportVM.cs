/*
 * Turns records selected elsewhere, or a year-end report, into files under a dated export
 * directory and reports the outcome in a lower-right popup. Three WPF_DataExport overloads store
 * their rows and header table and call Export at once; the ParentClass overload only stores its
 * inputs and waits for QrduBtnClick; the dictionary overload starts ExportYearReport. Export
 * resolves the directory with GetDataExportPath, runs DataExport on a worker task through
 * RunExport, then shows the result on the UI thread. The exportPath field links these steps: it
 * first holds the directory, then whatever the export step returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DetailEntities.SC;
using Entities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using WelveLio;
using DradaZo;
using DradaZo.YearEndSettlement;
using ETRIMP_IntegrationPlatWPF.Model;
/****************************************************************************
 * 名  称：DataExportVM
 * 功  能：将业务表中相应的表导出到excel 并将“重要”字段置红
 * 说  明：ParentClass为Entities中的基类 需要导出的业务表均集成自ParentClass
 ***************************************************************************/
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
	public partial class DataExportVM : ObservableObject
	{
		#region 公共属性

		/// <summary>
		/// Fills the row-label and column lists that ExportYearReport and ConvertTo read, and sets
		/// the starting text and flags shown before any export has run.
		/// </summary>
		public DataExportVM()
		{
			tradeSummaryItems = new List<string>
			{
				"上一年进口总量",
				"进口概况",
				"上一年出口总量"
			};
			businessTableColumns = new List<string>
			{
				"海关编码",
				"年均进出口量",
				"累计进出口总量",
				"累计出口总量",
				"上一年进出口量",
				"经营状况",
				"管理类别"
			};
			importTableColumns = new List<string>
			{
				"海关编码",
				"注册地址",
				"年均进出口量",
				"信用编码",
				"注册时间",
				"高级认证企业时间",
				"通关等级",
				"AEO认定等级",
				"上一年进出口量",
				"申报报关行"
			};
			operationColumns = new List<string>
			{
				"海关编码",
				"年均进出口量",
				"累计进出口总量",
				"累计出口总量",
				"上一年进出口量",
				"经营状况",
				"管理类别"
			};
			revenueItems = new List<string>
			{
				"上一年进出口总量",
				"上一年出货值",
				"上一年利润率",
				"上一年纳税总额"
			};
			filingItems = new List<string>
			{
				"信用编码",
				"企业名称",
				"备案类别",
				"备案状态",
				"WTO进行框架协议",
				"备案日期",
				"报关有效期"
			};
			bondedTradeSummaryItems = new List<string>
			{
				"上一年进口总量",
				"进口概况",
				"上一年出口总量"
			};
			bondedBusinessTableColumns = new List<string>
			{
				"海关编码",
				"年均进出口量",
				"累计进出口总量",
				"累计出口总量",
				"上一年进出口量",
				"经营状况",
				"管理类别"
			};
			bondedImportTableColumns = new List<string>
			{
				"海关编码",
				"注册时间",
				"年均进出口量",
				"累计进出口总量",
				"累计出口总量",
				"上一年进出口量",
				"经营状况",
				"管理类别"
			};
			keyGoodsColumns = new List<string>
			{
				"海关编码",
				"年均进出口量",
				"累计进出口总量",
				"累计出口总量",
				"上一年进出口量",
				"经营状况",
				"管理类别"
			};
			tradeModeItems = new List<string>
			{
				"贸易方式",
				"监管方式",
				"消费使用单位使用性质"
			};
			operationStatusItems = new List<string>
			{
				"上一年进口总量",
				"上一年出口总量"
			};
			taxRefundTableColumns = new List<string>
			{
				"海关编码",
				"进出口企业名称",
				"累计出口总量",
				"上一年进出口量",
				"经营状况",
				"管理类别"
			};
			goodsAttributeItems = new List<string>
			{
				"备案商品属性"
			};
			creditScoreItems = new List<string>
			{
				"信用编码",
				"企业名称",
				"增长率",
				"备案日期",
				"报关有效期"
			};
			// exportPath stays empty until GetDataExportPath succeeds, so ExcelHelper should not
			// be read before that call.
			exportPath = string.Empty;
			numDoubtfulPoint = "单证测试置灰案例数量：0";
			exportDriectoryText = "";
			exportStatus = "导出成功";
			isEnableClick = true;
			exportType = "1";
		}

		/// <summary>
		/// Only one source collection is used per DataExport call, and these are checked first, so
		/// once set they take precedence over the later collections.
		/// </summary>
		public ObservableCollection<shyd_fk> MDTExportFKCollection { get; set; }

		public ObservableCollection<dzydfk_info> DZExportFKCollection { get; set; }

		/// <summary>
		/// 申报概览导出
		/// </summary>
		public ObservableCollection<ETRIMP_IntegrationPlatWPF.Model.DetailsModel> DeclareOverviewExportCollection { get; set; }

		/// <summary>
		/// 需要导出的业务表集合
		/// </summary>
		public List<ParentClass> ExportCollection { get; set; }

		/// <summary>
		/// Header table passed with the rows to ToDesignateTable; it shapes the exported sheet.
		/// </summary>
		public DataTable TempTable { get; set; } = null;

		/// <summary>
		/// Excel输出帮助类
		/// </summary>
		public ExcelHelper ExcelHelper
		{
			get { 
				// The helper is built once, with the exportPath current at first read; later
				// changes to exportPath do not rebuild it unless the setter replaces it.
				if (excelHelper == null)
					excelHelper = new ExcelHelper(exportPath);
				return excelHelper; 
			}
			set { excelHelper = value; }
		}

		/// <summary>
		/// 为被置灰的表格数据添数量标识
		/// </summary>
		public string NumDoubtfulPoint
		{
			get { return numDoubtfulPoint; }
			set { numDoubtfulPoint = value; RaisePropertyChanged("NumDoubtfulPoint"); }
		}

		/// <summary>
		/// 主界面右下角弹窗是否打开
		/// </summary>
		public bool FlyPanelIsOpen
		{
			get { return flyPanelIsOpen; }
			set { flyPanelIsOpen = value; RaisePropertyChanged("FlyPanelIsOpen"); }
		}

		/// <summary>
		/// 数据导出目录
		/// </summary>
		public string ExportDriectoryText
		{
			get { return exportDriectoryText; }
			set { exportDriectoryText = value; RaisePropertyChanged("ExportDriectoryText"); }
		}

		/// <summary>
		/// 导出成功还是失败图标
		/// </summary>
		public Visibility ResultPic
		{
			get { return resultPic; }
			set { resultPic = value; RaisePropertyChanged("ResultPic"); }
		}

		/// <summary>
		/// 导出成功状态文字
		/// </summary>
		public string ExportStatus
		{
			get { return exportStatus; }
			set { exportStatus = value; RaisePropertyChanged("ExportStatus"); }
		}

		/// <summary>
		/// 判断是否可以关闭
		/// </summary>
		public bool IsCloseWindow
		{
			get { return isCloseWindow; }
			set
			{
				// Clearing this flag here is what lets QrduBtnClicked start another export after a
				// result popup sets IsCloseWindow.
				isExportStarted = false;
				isCloseWindow = value;
				RaisePropertyChanged("IsCloseWindow");
			}
		}

		/// <summary>
		/// 右下角提示窗按钮的可见性
		/// </summary>
		public Visibility QrVis
		{
			get { return qrVis; }
			set { qrVis = value; RaisePropertyChanged("QrVis"); }
		}

		/// <summary>
		/// 导出成功提示是否打开
		/// </summary>
		public bool IsFly
		{
			get { return isFly; }
			set { isFly = value; RaisePropertyChanged("IsFly"); }
		}

		/// <summary>
		/// 不可编辑文本框颜色是否禁用
		/// </summary>
		public bool IsEnableClick
		{
			get { return isEnableClick; }
			set { isEnableClick = value; RaisePropertyChanged("IsEnableClick"); }
		}
		/// <summary>
		/// 导出中状态标志
		/// </summary>
		public bool IsExporting
		{
			get
			{
				return isExporting;
			}
			set
			{
				isExporting = value;
				RaisePropertyChanged(() => IsExporting);
			}
		}
		/// <summary>
		/// 导出中状态时，文字及圆环可见性
		/// </summary>
		public Visibility IsExportingVisibility
		{

			get { return isExportingVisibility; }
			set
			{
				isExportingVisibility = value;
				RaisePropertyChanged(() => IsExportingVisibility);
			}
		}

		/// <summary>
		/// Starts as "1" and is set to the year-report caption when the dictionary overload runs.
		/// </summary>
		public string ExportType
		{
			get { return exportType; }
			set { exportType = value; RaisePropertyChanged(() => ExportType); }
		}
		#endregion

		/// <summary>
		/// 将数据导出到excel
		/// </summary>
		/// <param name="sheetName"></param>
		/// <param name="selectForExports"></param>
		/// <param name="tempTable"></param>
		/// <param name="entityXml"></param>
		/// <param name="mustField"></param>
		/// <param name="dicComment"></param>
		/// <param name="listNotRed">设置为保留小数的参数不标颜色，此参数需要拿到最先传入的实体xml来ListAddString，暂时在一般贸易导出时使用，其他地方暂时没发现有调用</param>
		public void WPF_DataExport(string sheetName, List<ParentClass> selectForExports, DataTable tempTable, Dictionary<string, Dictionary<string, string>> entityXml, List<string> mustField, Dictionary<string, string> dicComment = null, List<string> listNotRed = null)
		{
			// Only stores the inputs; the export itself starts later, when QrduBtnClick runs
			// Export.
			this.sheetName = sheetName;
			this.entityXml = entityXml;
			this.dicComment = dicComment;
			ExportCollection = selectForExports;
			TempTable = tempTable;
			// The count is taken from the whole selection, e.g. 12 selected records give the text
			// ending in 12.
			NumDoubtfulPoint = string.Format("单证测试置灰案例数量：{0}", selectForExports.Count);
			this.mustField = mustField;
			this.listNotRed = listNotRed;
		}
		/// <summary>
		/// 抽取导出需要显示的字段
		/// </summary>
		/// <param name="selectForExports">需要导出的数据</param>
		/// <param name="tempTable">需要导出的数据表头</param>
		public void WPF_DataExport(ObservableCollection<shyd_fk> selectForExports, DataTable tempTable)
		{
			QrVis = Visibility.Collapsed;
			// Rows are sorted by sb_no before export, so the file order does not depend on the
			// caller's order.
			MDTExportFKCollection = new ObservableCollection<shyd_fk>(selectForExports.OrderBy(b => b.sb_no));
			TempTable = tempTable;
			NumDoubtfulPoint = string.Format("单证测试置灰案例数量：{0}", selectForExports.Count);
			Export();
		}

		/// <summary>
		/// 抽取导出需要显示的字段
		/// </summary>
		/// <param name="selectForExports">需要导出的数据</param>
		/// <param name="tempTable">需要导出的数据表头</param>
		public void WPF_DataExport(ObservableCollection<dzydfk_info> selectForExports, DataTable tempTable)
		{
			// Same as the shyd_fk overload, but QrVis is left unchanged.
			DZExportFKCollection = new ObservableCollection<dzydfk_info>(selectForExports.OrderBy(b => b.sb_no));
			TempTable = tempTable;
			NumDoubtfulPoint = string.Format("单证测试置灰案例数量：{0}", selectForExports.Count);
			Export();
		}

		/// <summary>
		/// 数据导出到excel申报概览
		/// </summary>
		/// <param name="selectForExports">需要导出的数据</param>
		/// <param name="tempTable">需要导出的数据表头</param>
		public void WPF_DataExport(ObservableCollection<DetailsModel> selectForExports, DataTable tempTable)
		{
			QrVis = Visibility.Collapsed;
			DeclareOverviewExportCollection = selectForExports;
			TempTable = tempTable;
			NumDoubtfulPoint = string.Format("单证测试置灰案例数量：{0}", selectForExports.Count);
			Export();
		}

		/// <summary>
		/// 年报导出
		/// </summary>
		/// <param name="Dic"></param>
		public void WPF_DataExport(Dictionary<string, string> Dic)
		{
			/// 如果获取的目录是空那么跳出
			if (string.IsNullOrEmpty(GetDataExportPath()))
				return;
			// The directory is resolved here, before ExportYearReport, because the worker passes
			// exportPath to the report writer.
			QrVis = Visibility.Collapsed;
			NumDoubtfulPoint = "";
			ExportType = "企业信用等级年报";
			ExportYearReport(Dic);
		}

		/// <summary>
		/// 导出excel
		/// </summary>
		public string DataExport()
		{
			try
			{
				// The success state is set before the work, so only the catch block below can
				// change it to failure.
				ResultPic = Visibility.Visible;
				IsEnableClick = true;
				ExportStatus = "导出成功";
				DataTable temp = null;

				string exportFileName = "黑名单导出";
				// The first non-null source in this order wins: shyd_fk, dzydfk, DetailsModel,
				// then ParentClass records. If none is set, temp stays null.
				if (MDTExportFKCollection != null)
				{
					temp = ETRIMP_Common.CommonFunctions.ToDesignateTable(MDTExportFKCollection.ToList(), TempTable);
				}
				else if (DZExportFKCollection != null)
				{
					temp = ETRIMP_Common.CommonFunctions.ToDesignateTable(DZExportFKCollection.ToList(), TempTable);
				}
				else if (DeclareOverviewExportCollection != null)
				{
					// Rows whose bgd_no is "暂无" are left out of the file.
					temp = ETRIMP_Common.CommonFunctions.ToDesignateTable(DeclareOverviewExportCollection.Where(re => re.bgd_no != "暂无").ToList(), TempTable);
					exportFileName = "中小型企业申请表";
				}
				else if (ExportCollection != null)
				{
					temp = ETRIMP_Common.CommonFunctions.ToDesignateTable(ExportCollection, TempTable);
					exportFileName = sheetName;
				}
				// The return value becomes exportPath through RunExport, and the result popup
				// shows it and opens it.
				return ExcelHelper.DataOutput(temp, exportFileName, true, entityXml, listNotRed, mustField, dicComment);

			}
			catch (Exception ex)
			{
				// The failure state set here is what ShowDeclareOverviewResult and
				// ShowExportResult test, by comparing ExportStatus with ErrTipsText.
				CommonFunctions.WriteExceptionLog(ex, "DataExport2");
				ResultPic = Visibility.Collapsed;
				IsEnableClick = false;
				ExportStatus = GlobalSystemParam.ErrTipsText;
				// An out-of-memory message gets its own tip text; every other failure returns the
				// general error text.
				if (ex.Message.Contains("Out of memory"))
					return GlobalSystemParam.ExportOutOfMemoryTest;
				else
					return GlobalSystemParam.ErrTipsText;
			}

		}

		/// <summary>
		/// 获取导出目录
		/// </summary>
		/// <returns></returns>
		public string GetDataExportPath()
		{
			try
			{
				// An empty configured path stops the export; callers treat both "" and the null
				// from the catch as no directory.
				string str = new CommonXmlManager().GetExportPath();

				if (string.IsNullOrEmpty(str))
					return "";

				// The folder name ends in today's yyyyMMdd stamp, so each day's exports go to a
				// separate directory.
				string dateText = "海关系统数据导出目录" + DateTime.Now.ToString("yyyyMMdd");
				if (str.EndsWith(dateText))
				{
					exportPath = str;
					return str;
				}
				//判断指定导出文件是否需要添加日期标记
				string path;
				// A path that already ends in the base folder name only gets the date stamp; any
				// other path gets the base name and stamp appended by plain string concatenation.
				if (str.EndsWith("海关系统数据导出目录"))
					path = str + DateTime.Now.ToString("yyyyMMdd");
				else
					path = str + dateText;
				// The dated directory is created on first use; Directory.Exists makes later calls
				// on the same day skip creation.
				if (!System.IO.Directory.Exists(path))
				{
					DirectoryInfo di = new DirectoryInfo(path);
					di.Create();
				}
				// Stored as a side effect because ExcelHelper and the result popups read
				// exportPath, not the return value.
				exportPath = path;
				return path;
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				return null;
			}
		}

		/// <summary>
		/// 导出方法
		/// </summary>
		public void Export()
		{
			// Runs the export on a worker task, then shows the result popup on the UI thread. It
			// returns without exporting when no export directory is configured or it cannot be
			// created, because GetDataExportPath returns "" or null in those cases; it then tells
			// the user and lets the confirm button be used again.
			Task task;
			try
			{
				IsFly = true;

				if (string.IsNullOrEmpty(GetDataExportPath()))
				{
					isExportStarted = false;
					ETRIMP_MessageBoxWPF.Show(null, "导出失败，未能获取导出目录！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
					return;
				}

				// RunExport runs on a thread-pool task, so DataExport and the file writing happen
				// off the UI thread.
				task = Task.Factory.StartNew(RunExport);

				// The continuation runs whether or not RunExport succeeded; DataExport catches its
				// own failures and records them in ExportStatus.
				task.ContinueWith(b =>
					{
						ExportDriectoryText = exportPath;
						FlyPanelIsOpen = true;
						// A popup appears only for DetailsModel or ParentClass exports; shyd_fk
						// and dzydfk exports only update the bound properties.
						if (DeclareOverviewExportCollection != null)
						{
							Application.Current.Dispatcher.Invoke(new Action(ShowDeclareOverviewResult));
						}
						else if (ExportCollection != null)
						{
							Application.Current.Dispatcher.Invoke(new Action(ShowExportResult));
						}
					});

			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		private void ShowDeclareOverviewResult()
		{

			// Identical to ShowExportResult. Failure is decided by ExportStatus, which
			// DataExport's catch block set to ErrTipsText.
			WinLowerRightMsg lowerRightMsg = new WinLowerRightMsg(true);
			(lowerRightMsg.DataContext as LowerRightMsgViewModel).Title = "导出结果";
			if (GlobalSystemParam.ErrTipsText.Equals(ExportStatus))
			{
				(lowerRightMsg.DataContext as LowerRightMsgViewModel).Text = GlobalSystemParam.ErrTipsText;
				(lowerRightMsg.DataContext as LowerRightMsgViewModel).IsEnableClick = false;
				(lowerRightMsg.DataContext as LowerRightMsgViewModel).ShowState = ShowState.NoRedo;
			}
			else
			{
				(lowerRightMsg.DataContext as LowerRightMsgViewModel).Text = "导出成功";
			}
			(lowerRightMsg.DataContext as LowerRightMsgViewModel).ExplainText = exportPath;
			(lowerRightMsg.DataContext as LowerRightMsgViewModel).ExplainCommand = new RelayCommand(() => { ExcelHelper.OpenExcelFiles(exportPath); });
			lowerRightMsg.Show();
			// Also clears isExportStarted through the setter, so the confirm button can start a
			// new export.
			IsCloseWindow = true;

		}

		private void ShowExportResult()
		{
			WinLowerRightMsg lowerRightMsg = new WinLowerRightMsg(true);
			(lowerRightMsg.DataContext as LowerRightMsgViewModel).Title = "导出结果";
			if (GlobalSystemParam.ErrTipsText.Equals(ExportStatus))
			{
				(lowerRightMsg.DataContext as LowerRightMsgViewModel).Text = GlobalSystemParam.ErrTipsText;
				(lowerRightMsg.DataContext as LowerRightMsgViewModel).IsEnableClick = false;
				(lowerRightMsg.DataContext as LowerRightMsgViewModel).ShowState = ShowState.NoRedo;
			}
			else
			{
				(lowerRightMsg.DataContext as LowerRightMsgViewModel).Text = "导出成功";
			}
			(lowerRightMsg.DataContext as LowerRightMsgViewModel).ExplainText = exportPath;
			(lowerRightMsg.DataContext as LowerRightMsgViewModel).ExplainCommand = new RelayCommand(() => { ExcelHelper.OpenExcelFiles(exportPath); });
			lowerRightMsg.Show();
			IsCloseWindow = true;
		}

		private void ShowYearReportResult()
		{
			WinLowerRightMsg lowerRightMsg = new WinLowerRightMsg(true);
			(lowerRightMsg.DataContext as LowerRightMsgViewModel).Title = "导出结果";
			// Unlike the other result popups, failure here is read from an empty exportPath, which
			// ExportYearReport's catch block sets.
			if (string.IsNullOrEmpty(exportPath))
			{
				(lowerRightMsg.DataContext as LowerRightMsgViewModel).Text = GlobalSystemParam.ErrTipsText;
				(lowerRightMsg.DataContext as LowerRightMsgViewModel).IsEnableClick = false;
				(lowerRightMsg.DataContext as LowerRightMsgViewModel).ShowState = ShowState.NoRedo;
			}
			else
			{
				(lowerRightMsg.DataContext as LowerRightMsgViewModel).Text = "导出成功";
			}
			(lowerRightMsg.DataContext as LowerRightMsgViewModel).ExplainText = exportPath;
			(lowerRightMsg.DataContext as LowerRightMsgViewModel).ExplainCommand = new RelayCommand(() => { ExcelHelper.OpenExcelFiles(exportPath); });
			lowerRightMsg.Show();
			IsCloseWindow = true;
			// Undoes the busy state that ExportYearReport set before starting its task.
			IsExporting = false;
			IsExportingVisibility = Visibility.Visible;
		}

		/// <summary>
		/// Each read returns a new command; the click is routed through QrduBtnClicked so a running
		/// export is not started twice.
		/// </summary>
		public ICommand QrduBtnClick => new RelayCommand(QrduBtnClicked);

		public ICommand ExportDriectoryOpen
		{
			get
			{
				// Opens the export location, then closes the window that passed itself as the
				// parameter.
				return new RelayCommand<Window>((b) =>
				{
					ExcelHelper.OpenExcelFiles(exportPath);
					if (b != null)
						b.DialogResult = false;
				});
			}
		}
		/// <summary>
		/// Setting DialogResult closes a window shown as a dialog; a null parameter does nothing.
		/// </summary>
		public ICommand FinishedCommand { get { return new RelayCommand<Window>((b) => { if (b != null) b.DialogResult = false; }); } }
		public RelayCommand<Window> CancelCommand
		{
			get
			{
				return new RelayCommand<Window>((b) =>
				{
					try
					{
						// DialogResult throws on a window not shown as a dialog, which is why this
						// command catches and logs.
						if (b != null)
							b.DialogResult = false;
					}
					catch (Exception ex)
					{
						CommonFunctions.WriteExceptionLog(ex, "选择数据导出目录8");
					}
				});
			}
		}

		/// <summary>
		/// 年报导出
		/// </summary>
		/// <param name="dic"></param>
		public void ExportYearReport(Dictionary<string, string> dic)
		{
			Task task;
			try
			{
				IsFly = true;
				IsExporting = true;
				IsExportingVisibility = Visibility.Collapsed;
				// Every dic lookup below requires its key to be present. A missing key throws, and
				// the exception is caught and logged here. In that case exportPath is cleared
				// and the continuation reports the failure.
				task = Task.Factory.StartNew(() =>
				{
					try
					{
						// Built on the worker thread; the dictionary lookups and both queries
						// below run off the UI thread.
						var entityInfo = new Dictionary<string, List<YearEndSettleEntity>>();
						WordDataModifyCollection collection = new WordDataModifyCollection();

						var ishelper = new IntelligentReportDataCheckLogic();
						// The first row of the first table supplies csz_value, which replaces the
						// *Year* marker in the report template.
						var version = ishelper.QuerySysInfo().Tables[0].Rows[0]["csz_value"];
						WordDataReplace version1 = new WordDataReplace("*Year*", version.ToString());
						WordDataReplace date1 = new WordDataReplace("*YearReportDate*", DateTime.Now.ToString("yyyyMMdd"));
						// The bonded declaration type selects the query flag false and a larger
						// set of tables; other types use true and fewer tables.
						if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.BondedDeclare)
						{
							// Both keys are the previous year followed by a suffix, so the query
							// always covers the year before the current one.
							entityInfo = new YearEndSettleMiddleLogic().QsbgMxData(false, (DateTime.Now.Year - 1) + "CBEU", (DateTime.Now.Year - 1) + "ZPTR");
							WordTableData shujudaozhitable1 = new WordTableData("基本信息");
							foreach (var item in bondedTradeSummaryItems)
							{
								// The key is the prefix plus the row label, e.g. "进口概况" looks up
								// "贸易方式进口概况".
								shujudaozhitable1.Add(item, dic["贸易方式" + item]);
							}

							WordTableData jibenxinxitable = new WordTableData("营业收支情况");
							foreach (var item in tradeModeItems)
							{
								if ("贸易方式".Equals(item))
									jibenxinxitable.Add(item, dic["否"]);
								else if ("监管方式".Equals(item))
									jibenxinxitable.Add(item, dic["详见附件"]);
								else if ("消费使用单位使用性质".Equals(item))
									jibenxinxitable.Add(item, dic["是"]);
							}

							//经营状况
							WordTableData tip1 = new WordTableData("经营状况");
							foreach (var item in operationStatusItems)
							{
								tip1.Add(item, dic["监管方式" + item]);
							}

							WordTableData tip2 = new WordTableData("备案商品属性");
							foreach (var item in goodsAttributeItems)
							{
								tip2.Add(item, dic["企业名称"]);
							}

							//监管信用综合评分
							WordTableData tip4 = new WordTableData("监管信用综合评分");
							foreach (var item in creditScoreItems)
							{
								if ("企业名称".Equals(item))
									tip4.Add(item, dic["体"]);
								else if ("增长率".Equals(item))
									tip4.Add(item, dic["缈"]);
								else
									tip4.Add(item, dic[item]);
							}

							// entityInfo must contain each of these keys; a missing one throws and
							// the catch below clears exportPath.
							WordTable businessTable = new WordTable("表基本信息", ConvertTo(entityInfo["表营业收支情况"], bondedBusinessTableColumns), bondedBusinessTableColumns);
							WordTable importTable = new WordTable("进口概况", ConvertTo(entityInfo["出口概况"], bondedImportTableColumns), bondedImportTableColumns);
							WordTable taxRefundTable = new WordTable("表退税情况", ConvertTo(entityInfo["表经营状况"], taxRefundTableColumns), taxRefundTableColumns);

							collection.Add(version1);
							collection.Add(date1);
							collection.Add(shujudaozhitable1);
							collection.Add(businessTable);
							collection.Add(importTable);
							collection.Add(jibenxinxitable);
							collection.Add(tip1);
							collection.Add(taxRefundTable);
							collection.Add(tip2);
							collection.Add(tip4);
						}
						else
						{
							// Non-bonded branch: three WordTableData blocks and two entity tables,
							// with no tax-refund or goods-attribute tables.
							entityInfo = new YearEndSettleMiddleLogic().QsbgMxData(true, (DateTime.Now.Year - 1) + "CBEU", (DateTime.Now.Year - 1) + "ZPTR");
							WordTableData tip_ = new WordTableData("基本信息");
							foreach (var item in tradeSummaryItems)
							{
								// Same key rule as the bonded branch: the prefix is joined to each
								// row label.
								tip_.Add(item, dic["贸易方式" + item]);
							}

							WordTableData shujudaozhitable1 = new WordTableData("营业收支情况");
							foreach (var item in revenueItems)
							{
								if ("上一年进出口总量".Equals(item))
									shujudaozhitable1.Add(item, dic["否"]);
								else if ("上一年出货值".Equals(item))
									shujudaozhitable1.Add(item, dic["详见附件"]);
								else if ("上一年利润率".Equals(item))
									shujudaozhitable1.Add(item, dic["是"]);
								else if ("上一年纳税总额".Equals(item))
									shujudaozhitable1.Add(item, dic["社会信用代码"]);
							}

							//监管信用综合评分		  
							WordTableData shujudaozhitable5 = new WordTableData("监管信用综合评分");
							foreach (var item in filingItems)
							{
								if ("企业名称".Equals(item))
									shujudaozhitable5.Add(item, dic["体"]);
								else if ("备案类别".Equals(item))
									shujudaozhitable5.Add(item, dic["1014400"]);
								else if ("备案状态".Equals(item))
									shujudaozhitable5.Add(item, dic["缈"]);
								else if ("WTO进行框架协议".Equals(item))
									shujudaozhitable5.Add(item, dic["体"]);
								else
									shujudaozhitable5.Add(item, dic[item]);
							}

							WordTable businessTable = new WordTable("表基本信息", ConvertTo(entityInfo["表营业收支情况"], businessTableColumns), businessTableColumns);
							WordTable importTable = new WordTable("进口概况", ConvertTo(entityInfo["出口概况"], importTableColumns), importTableColumns);

							collection.Add(version1);
							collection.Add(date1);
							collection.Add(tip_);
							collection.Add(businessTable);
							collection.Add(importTable);
							collection.Add(shujudaozhitable1);
							collection.Add(shujudaozhitable5);
						}

						// The writer gets the dated directory and returns the path stored for the
						// popup, replacing the directory value.
						exportPath = new ExportYearEndSettleReport().Load(collection, exportPath);
					}
					catch (Exception ex)
					{
						CommonFunctions.WriteExceptionLog(ex, "ExportYearReport年报导出");
						// An empty exportPath is the failure signal that ShowYearReportResult
						// checks.
						exportPath = string.Empty;
					}
				});

				// Runs after the worker even on failure, so the popup always appears and the busy
				// state is always reset.
				task.ContinueWith(b =>
				   {
					   ExportDriectoryText = exportPath;
					   FlyPanelIsOpen = true;
					   Application.Current.Dispatcher.Invoke(new Action(ShowYearReportResult));
				   });
			}
			catch (Exception ex)
			{
				IsExporting = false;
				IsExportingVisibility = Visibility.Visible;
				CommonFunctions.WriteExceptionLog(ex, "ExportYearReport年报导出");
			}
		}

		/// <summary>
		/// 数据处理
		/// </summary>
		/// <param name="entities"></param>
		/// <param name="columns"></param>
		/// <returns></returns>
		public List<List<string>> ConvertTo(List<YearEndSettleEntity> entities, List<string> columns)
		{
			// Only the column count is used: row cells come from properties named col1, col2 and
			// so on, not from the column texts.
			List<List<string>> values = new List<List<string>>(); ;
			try
			{
				Type type = typeof(YearEndSettleEntity);
				foreach (var item in entities)
				{
					List<string> tip = new List<string>();
					for (int index = 0; index < columns.Count; index++)
					{
						// With 7 columns each entity is read through col1 to col7; an index with
						// no such property is skipped, so that row gets fewer cells.
						PropertyInfo property = type.GetProperty("col" + (index + 1));
						if (property != null)
						{
							// string.Concat turns a null property value into an empty cell instead
							// of throwing.
							tip.Add(string.Concat(property.GetValue(item, null)));
						}
					}
					values.Add(tip);
				}
			}
			catch (Exception ex)
			{
				CommonFunctions.WriteExceptionLog(ex, "年报导出数据处理");
				// Any failure, including a null entities list, yields an empty table rather than a
				// partial one.
				values = new List<List<string>>();
			}
			return values;
		}

		private void QrduBtnClicked()
		{
			// Guards against repeated clicks starting parallel exports. The flag is cleared
			// through the IsCloseWindow setter, or when Export finds no export directory.
			if (!isExportStarted)
			{
				isExportStarted = true;
				Export();
			}
		}

		/// <summary>
		/// Row labels and column lists fixed in the constructor; the year-report tables use them
		/// for labels and column counts.
		/// </summary>
		private List<string> tradeSummaryItems;
		private List<string> businessTableColumns;
		private List<string> importTableColumns;
		private List<string> operationColumns;
		private List<string> revenueItems;
		private List<string> filingItems;
		private readonly List<string> bondedTradeSummaryItems;
		private readonly List<string> bondedBusinessTableColumns;
		private readonly List<string> bondedImportTableColumns;
		private readonly List<string> keyGoodsColumns;
		private readonly List<string> tradeModeItems;
		private readonly List<string> operationStatusItems;
		private readonly List<string> taxRefundTableColumns;
		private readonly List<string> goodsAttributeItems;
		private readonly List<string> creditScoreItems;

		/// <summary>
		/// Stored by the ParentClass overload of WPF_DataExport and passed on unchanged to
		/// ExcelHelper.DataOutput.
		/// </summary>
		private Dictionary<string, Dictionary<string, string>> entityXml;

		private Dictionary<string, string> dicComment;

		private List<string> listNotRed;

		private string sheetName;

		private List<string> mustField;

		/// <summary>
		/// Shared between the UI thread and the export tasks; each step overwrites it with its own
		/// result.
		/// </summary>
		private string exportPath;

		private ExcelHelper excelHelper;

		private string numDoubtfulPoint;

		private bool flyPanelIsOpen;

		private string exportDriectoryText;

		private Visibility resultPic;

		private string exportStatus;

		private bool isCloseWindow;

		private Visibility qrVis;

		private bool isFly;

		private bool isEnableClick;
		/// <summary>
		/// 是否正在导出
		/// </summary>
		private bool isExporting = false;
		/// <summary>
		/// 正在导出时的可见状态
		/// </summary>
		private Visibility isExportingVisibility;
		private string exportType;

		/// <summary>
		/// Set by QrduBtnClicked and cleared by the IsCloseWindow setter or by Export when no
		/// directory is found.
		/// </summary>
		private bool isExportStarted;

		/// <summary>
		/// 执行导出并记录导出结果
		/// </summary>
		/// <returns></returns>
		private void RunExport()
		{
			// Whatever DataExport returns, the output path or an error tip, becomes exportPath for
			// the continuation and popup.
			exportPath = DataExport();
		}

	}
}
