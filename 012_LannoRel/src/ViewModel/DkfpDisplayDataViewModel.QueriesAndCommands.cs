/*
 * Builds paged queries over the v_Declaration_Detail view, groups the returned rows into
 * per-invoice report models, exposes the view's commands, and turns the filter list box entries
 * into a SQL condition. Query flow: a condition string goes to QueryAll or QueryAllZZ, which call
 * QueryDeclarationExecute or QueryDeclarationExecuteFpzz for one page. The page rows are then
 * grouped by invoice and each group is wrapped with system info and display settings. The click
 * and remove handlers change ListBoxItems, update EmptyFilterVisibility, call ClearCheckBox and
 * then rerun QueryData, in that order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using ETRIMP_Common;
using ElraDor.Helper;
using LannoRel.Model;
using System.Windows.Input;
using Entities;
using ElraDor.WPFControl;
using System.Text;
using CylaVio;
using System.Windows;
using System.Windows.Controls;
using SolriRix;
using LannoRel.View;
using SeldaLix;
using HtmlAgilityPack;
using Entities.InvoiceEntities;
using ETRIMP_ControlLibrary;
using Microsoft.Reporting.WinForms;
using System.Windows.Controls.Primitives;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
	/// <summary>
	/// 已采集发票查询视图模型类
	/// </summary>
	public partial class DkfpDisplayDataViewModel : ElraDor.Helper.ObservableObject
	{
		/// <summary>
		/// 返回查询结果
		/// </summary>
		/// <param name="displayCount"> 返回查询列表检索数据条数</param>
		public List<GuidanceInvoiceCkbgd> QueryDeclarationExecute(string condition, int pageSize, int currentPage, out int displayCount)
		{
			// The default order is opening date descending, then XFQC, and DeclarationSorting is
			// appended after both keys, so it only breaks ties among them. For example,
			// DeclarationSorting "FPHM asc" gives " KPRQ Desc,XFQC, FPHM asc".
			string orderBy = " KPRQ Desc,XFQC";//默认排序
			if (!string.IsNullOrEmpty(DeclarationSorting))
			{
				orderBy += ", " + DeclarationSorting;
			}
			// The data logic receives the paging values and the order array, and it fills
			// displayCount through the out parameter.
			var observableCollection =new ObservableCollection<GuidanceInvoiceCkbgd>( _invoiceDataLogic.GetBgdDataOnConditionGroupby<GuidanceInvoiceCkbgd>("*", condition, "* FROM (SELECT * FROM v_Declaration_Detail)", pageSize, currentPage,out displayCount, new string[] { orderBy }));
			return observableCollection.ToList();
		}

		public List<ckbgd_fpzz> QueryDeclarationExecuteFpzz(string condition, int pageSize, int currentPage, out int displayCount)
		{
			string orderBy = " KPRQ Desc,XFQC";//默认排序
			if (!string.IsNullOrEmpty(DeclarationSorting))
			{
				orderBy += ", " + DeclarationSorting;
			}
			// Unlike QueryDeclarationExecute, the select fragment adds a computed SORTNO column to
			// each row: 0 when FPLX is '专票', otherwise 1. The subquery is aliased as a.
			var observableCollection = new ObservableCollection<ckbgd_fpzz>(_invoiceDataLogic.GetBgdDataOnConditionGroupby<ckbgd_fpzz>("*", condition, "*,CASE WHEN FPLX='专票' THEN 0 ELSE 1 END AS SORTNO FROM (SELECT * FROM v_Declaration_Detail) AS a", pageSize, currentPage, out displayCount, new string[] { orderBy }));
			return observableCollection.ToList();
		}

		public ICommand DataGridDeclaration_Sorting
		{
			// Every read of a command property constructs a new RelayCommand, so two reads never
			// return the same instance.
			get { return new RelayCommand<ExCommandParameter>(data => SortingMethod(data)); }
		}
		public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
		{
			get { return new RelayCommand<ExCommandParameter>(param => CheckedChangedMethod(param)); }
		}

		public RelayCommand CheckAll
		{
			get { return new RelayCommand(() => InvokeAllSelect()); }
		}
		public RelayCommand InvoiceBackfillCommand
		{
			get { return new RelayCommand(() => InvoiceBackfillMethod()); }
		}
		/// <summary>
		/// DataToCancelCommand and DataCancellationCommand both invoke InvalidInvoice.
		/// </summary>
		public RelayCommand DataToCancelCommand
		{
			get { return new RelayCommand(() => InvalidInvoice()); }
		}
		public RelayCommand BtnExportCommand
		{
			get { return new RelayCommand(() => ExportCommand()); }
		}
		public RelayCommand BatchModifyingCommand
		{
			get { return new RelayCommand(() => BatchOperations()); }
		}

		public ICommand btnBgdQuery_Click
		{
			get { return new RelayCommand<ExCommandParameter>(param => FilterListChanged(param)); }
		}

		public ICommand PageCurrentChanged
		{
			get
			{
				// Paging reruns QueryData, and CheckAllBtnCanExecute returns true, so this command
				// is never disabled.
				return new RelayCommand(QueryData, CheckAllBtnCanExecute);
			}
		}

		public ICommand EmptyFilter_OnMouseLeftButtonDown
		{
			get { return new RelayCommand(() => ClearQuery()); }
		}

		public RelayCommand PrintCommand
		{
			get { return new RelayCommand(() => OnPrint()); }
		}

		public RelayCommand DataCancellationCommand
		{
			get { return new RelayCommand(() => InvalidInvoice()); }
		}

		public ICommand TextBlock_OnMouseLeftButtonDown
		{
			get { return new RelayCommand<ExCommandParameter>(param => ChoiceCondition(param)); }
		}

		/// <summary>
		/// 查询出的所有数据
		/// </summary>
		public ObservableCollection<GuidanceInvoiceCkbgdFpModel> QueryAll(string condition, int pageSize, int currentPage, out int displayCount)
		{
			//初始化临时集合
			var tempCollection = new ObservableCollection<GuidanceInvoiceCkbgdFpModel>();
			//获取具有相同报关单号的发票的集合
			var guidanceInvoiceCkbgd = QueryDeclarationExecute(condition, pageSize,currentPage, out displayCount);
			// Grouping only covers the current page of rows. An invoice number whose rows fall on
			// two pages produces one model on each page. LINQ keeps the groups in the order their
			// keys first appear, so the SQL ordering carries over.
			var list = guidanceInvoiceCkbgd.GroupBy(s => s.FPHM).ToList();
			//获取系统信息
			var dtSysinf = _invoiceDataLogic.SelectSysinf();
			// The finally block disposes the system info table even if building a model throws.
			// Rows[0] needs at least one row in that table.
			try
			{
				//khinfo report data
				var khInfoColleciton = _invoiceDataLogic.SelectKhInfo<fkdw_fp>() as List<fkdw_fp>;
				//extract from "guidanceInvoiceCkbgd" data then join into "guidanceInvoiceCkbgdModel"
				list.ForEach(groupedByMultipleInvoice =>
				{
					// Each group's first row supplies the display attributes, and all of its rows
					// become WayDetails. Every group gets its own new FormModelDetails collection,
					// but those collections wrap the same fkdw_fp objects. StrDateNow is formatted
					// separately for each group.
					var guidanceInvoiceCkbgdFpModel = new GuidanceInvoiceCkbgdFpModel
					{
						//相同报关单的发票中，选取其中一张的发票信息作为生成报关单时的发票信息
						InvoiceDisplayInfoAttribute = groupedByMultipleInvoice.FirstOrDefault(),
						//填充发票对应的报关单数据集合
						WayDetails = groupedByMultipleInvoice.ToList(),
						//填充发票对应的附件单数据集合
						InformationDetails = new ObservableCollection<BgdInfo>(),
						FormModelDetails = khInfoColleciton
						.Select(kdw => new DataGridModel
						{
							FormColumns = kdw
						}).ToObservableCollection(),
						//系统信息
						BgdReportSysInfo = dtSysinf.Rows[0],
						//报表标记
						Tmps = string.Empty,
						//最大展示行数
						MaxCurrentDisplayRecord = DisPlayModel.DisPlayConfig.MaxCurrentDisplayRecord,
						//yyyyMMdd
						StrDateNow = DateTime.Now.ToString("yyyyMMdd"),
						//工作单位
						WorkUnits = SystemSettingModel.Variables.WorkUnitsName
					};
					tempCollection.Add(guidanceInvoiceCkbgdFpModel);
				});
			}
			finally
			{
				if(dtSysinf!=null)
					dtSysinf.Dispose();
			}
			//返回集合
			return tempCollection;
		}

		/// <summary>
		/// 查询出的发票Fpzz所有数据
		/// </summary>
		public ObservableCollection<GuindanceInvoiceCkbgdFpZzModel> QueryAllZZ(string condition, int pageSize, int currentPage, out int displayCount)
		{
			//初始化临时集合
			var tempCollection = new ObservableCollection<GuindanceInvoiceCkbgdFpZzModel>();
			//获取具有相同报关单号的发票的集合
			var guidanceInvoiceCkbgd = QueryDeclarationExecuteFpzz(condition, pageSize, currentPage, out displayCount);
			// The key combines FPHM and FJH, so rows with the same invoice number but a different
			// FJH become separate models.
			var list = guidanceInvoiceCkbgd.GroupBy(s => new KC<string, string>(s.FPHM,s.FJH)).ToList();
			//获取系统信息
			var dtSysinf = _invoiceDataLogic.SelectSysinf();
			try
			{
				// The single system info row is read once before the loop, and every model built
				// below shares it.
				var drSys = dtSysinf.Rows[0];
				//extract from "guidanceInvoiceCkbgd" data then join into "guidanceInvoiceCkbgdModel"
				list.ForEach(groupedByMultipleInvoice =>
				{
					var guidanceInvoiceCkbgdFpModel = new GuindanceInvoiceCkbgdFpZzModel
					{
						//相同报关单的发票中，选取其中一张的发票信息作为生成报关单时的发票信息
						InvoiceDisplayInfoAttribute = groupedByMultipleInvoice.FirstOrDefault(),
						//填充发票对应的报关单数据集合
						WayDetails = groupedByMultipleInvoice.Select(x => new ZZDetails() { Ckbgd = x }).ToList(),
						//填充发票对应的附件单数据集合
						InformationDetails = new ObservableCollection<BgdInfo>(),
						//系统信息
						BgdReportSysInfo = drSys,
						//报表标记
						Tmps = string.Empty,
						//最大展示行数
						MaxCurrentDisplayRecord = DisPlayModel.DisPlayConfig.MaxCurrentDisplayRecord,
						//yyyyMMdd
						StrDateNow = DateTime.Now.ToString("yyyyMMdd"),
						//工作单位
						WorkUnits = SystemSettingModel.Variables.WorkUnitsName
					};
					tempCollection.Add(guidanceInvoiceCkbgdFpModel);
				});
			}
			finally
			{
				if (dtSysinf != null)
					dtSysinf.Dispose();
			}
			//返回集合
			return tempCollection;
		}

		/// <summary>
		/// 转义SQL字符串值中的单引号
		/// </summary>
		private static string EscapeSqlValue(string value)
		{
			// Doubles each single quote so the value stays inside a quoted SQL literal, for
			// example A'B becomes A''B. Null is returned unchanged.
			return value == null ? value : value.Replace("'", "''");
		}
		
		/// <summary>
		/// 录入面板的列表里输入筛选条件
		/// </summary>
		public string InputCollection()
		{
			// Returns an empty string when ListBoxItems is null or empty. Otherwise each item's
			// clause is joined to the others with " and ".
			StringBuilder strb = new StringBuilder();
			if (ListBoxItems != null && ListBoxItems.Count > 0)
			{
				string filterCondition = string.Empty;
				DateTime dtMonth = DateTime.Now;
				int year = DateTime.Now.Year;

				#region add filter condition to filterCondition

				foreach (ListBoxItemClickWPF item in ListBoxItems)
				{
					// " and " goes in before an item only when text already exists and does not
					// already end with the separator. Items whose branch appends nothing therefore
					// leave one dangling " and ", which the next item reuses or the final trim
					// removes.
					if (strb.Length > 0 && !strb.ToString().EndsWith(" and "))
					{
						strb.Append(" and ");
					}

					// Only the text before the first ':' and the segment after it are used.
					// "报关单号:A:B" filters on "A", and an item without ':' adds no clause.
					string[] itemShowContent = item.ItemShowText.Split(':');
					if (itemShowContent.Length > 1)
					{
						// The period keywords (current and last month, quarter, history and
						// date range) each append a KPRQ range and skip to the next item.
						if (itemShowContent[0] == "本月")
						{
							// KPRQ is compared by its first 10 characters as yyyy-MM-dd strings,
							// so text ordering matches date ordering. The range runs from the
							// first to the last day of the current month.
							dtMonth = DateTime.Now;
							filterCondition = dtMonth.Month.ToString();
							strb.Append($"substr(KPRQ,1,10)>='{Common.GetFirstDayOfMonth(dtMonth.Year, dtMonth.Month).ToString("yyyy-MM-dd")}' and " +
										$"substr(KPRQ,1,10)<='{Common.GetLastDayOfMonth(dtMonth.Year, dtMonth.Month).ToString("yyyy-MM-dd")}'");
							continue;
						}
						else if (itemShowContent[0] == "上月")
						{
							// AddMonths(-1) crosses the year boundary, so in January the range
							// covers December of the previous year.
							dtMonth = DateTime.Now.AddMonths(-1);
							filterCondition = dtMonth.Month.ToString();
							strb.Append($"substr(KPRQ,1,10)>='{Common.GetFirstDayOfMonth(dtMonth.Year, dtMonth.Month).ToString("yyyy-MM-dd")}' and " +
										$"substr(KPRQ,1,10)<='{Common.GetLastDayOfMonth(dtMonth.Year, dtMonth.Month).ToString("yyyy-MM-dd")}'");
							continue;
						}
						else if (itemShowContent[0] == "第一季度")
						{
							// dtMonth is fixed to January 1 of the current year, so the switch
							// always yields months 1 to 3 and the range runs from the first day of
							// January to the last day of March. The second and third quarter
							// branches do the same with April and July.
							dtMonth = new DateTime(DateTime.Now.Year, 1, 1);
							var d = 0;
							var e = 0;
							switch (dtMonth.Month)
							{
								case 1:
								case 2:
								case 3:
									d = 1;
									e = 3;

									break;
								case 4:
								case 5:
								case 6:
									d = 4;
									e = 6;

									break;
								case 7:
								case 8:
								case 9:
									d = 7;
									e = 9;

									break;
								case 10:
								case 11:
								case 12:
									d = 10;
									e = 12;
									break;
								default:
									break;
							}

							DateTime begin = Common.GetFirstDayOfMonth(DateTime.Now.Year, d);
							DateTime end = Common.GetLastDayOfMonth(DateTime.Now.Year, e);

							strb.Append($"substr(KPRQ,1,10)>='{begin.ToString("yyyy-MM-dd")}' and " +
										$"substr(KPRQ,1,10)<='{end.ToString("yyyy-MM-dd")}'");

							continue;
						}
						else if (itemShowContent[0] == "第二季度")
						{
							dtMonth = new DateTime(DateTime.Now.Year, 4, 1);
							var d = 0;
							var e = 0;
							switch (dtMonth.Month)
							{
								case 1:
								case 2:
								case 3:
									d = 1;
									e = 3;

									break;
								case 4:
								case 5:
								case 6:
									d = 4;
									e = 6;

									break;
								case 7:
								case 8:
								case 9:
									d = 7;
									e = 9;

									break;
								case 10:
								case 11:
								case 12:
									d = 10;
									e = 12;
									break;
								default:
									break;
							}

							DateTime begin = Common.GetFirstDayOfMonth(DateTime.Now.Year, d);
							DateTime end = Common.GetLastDayOfMonth(DateTime.Now.Year, e);

							strb.Append($"substr(KPRQ,1,10)>='{begin.ToString("yyyy-MM-dd")}' and " +
										$"substr(KPRQ,1,10)<='{end.ToString("yyyy-MM-dd")}'");
							continue;
						}
						else if (itemShowContent[0] == "第三季度")
						{
							dtMonth = new DateTime(DateTime.Now.Year, 7, 1);
							var d = 0;
							var e = 0;
							switch (dtMonth.Month)
							{
								case 1:
								case 2:
								case 3:
									d = 1;
									e = 3;

									break;
								case 4:
								case 5:
								case 6:
									d = 4;
									e = 6;

									break;
								case 7:
								case 8:
								case 9:
									d = 7;
									e = 9;

									break;
								case 10:
								case 11:
								case 12:
									d = 10;
									e = 12;
									break;
								default:
									break;
							}

							DateTime begin = Common.GetFirstDayOfMonth(DateTime.Now.Year, d);
							DateTime end = Common.GetLastDayOfMonth(DateTime.Now.Year, e);

							strb.Append($"substr(KPRQ,1,10)>='{begin.ToString("yyyy-MM-dd")}' and " +
										$"substr(KPRQ,1,10)<='{end.ToString("yyyy-MM-dd")}'");
							continue;
						}
						else if (itemShowContent[0] == "历史数据")
						{
							dtMonth = DateTime.Now;
							// Worked examples: in May the lower bound is the current year with
							// "-03-01" and the upper bound is the current year with "-05-" plus
							// May's last day. In January it is the previous year with "-11-01",
							// and in February the previous year with "-12-01". In November it is
							// October 1 of the previous year up to the current year with "-11-"
							// plus the last day.
							filterCondition = dtMonth.Month.ToString();

							// Lower bound: before October, the year minus 1 for January and
							// February, else the current year, with the month two back (zero-padded
							// below 10), wrapping into the previous year's months for January and
							// February. From October on, it is October 1 of last year. Upper bound:
							// the last day of the current month, with the month zero-padded below 10.
							strb.Append($"(substr(KPRQ,1,10)>='{(dtMonth.Month < 10 ? ((dtMonth.Month < 3 ? (dtMonth.Year - 1) : dtMonth.Year) + ((dtMonth.Month > 2 ? "-0" : "-") + (dtMonth.Month > 2 ? (dtMonth.Month - 2) : (12 - (2 - dtMonth.Month)))) + "-01") : (year - 1) + "-10-01")}' and " +
											$"substr(KPRQ,1,10)<='{(dtMonth.Month < 10 ? (year + "-0" + dtMonth.Month + "-" + Common.MonthGetDate(year, dtMonth.Month)) : (year + "-" + dtMonth.Month + "-" + Common.MonthGetDate(year, dtMonth.Month)))}')");
							continue;
						}
						else if (itemShowContent[0] == "报关单号")
						{
							filterCondition = itemShowContent[1];
							// The label is mapped to its column name by matching ColumnsCollection
							// values. If no entry matches, First throws InvalidOperationException.
							// The value is escaped and compared exactly.
							strb.Append($" {ColumnsCollection.First(x => x.Value == itemShowContent[0]).Key}='{EscapeSqlValue(filterCondition)}'");
							continue;
						}
						else if (itemShowContent[0] == "发票类型" || itemShowContent[0] == "流水账类型")
						{
							filterCondition = itemShowContent[1];
							// Display labels are mapped to stored codes, for example "普票(非卷票)"
							// becomes "普票". Labels not listed pass through unchanged.
							switch (filterCondition)
							{
								case "专票":
									filterCondition = "专票";
									break;
								case "普票(非卷票)":
									filterCondition = "普票";
									break;
								case "卷式发票":
									filterCondition = "卷票";
									break;
								case "增值税电子发票":
									filterCondition = "电票";
									break;
								default:
									break;
							}
							strb.Append($" {ColumnsCollection.First(x => x.Value == itemShowContent[0]).Key}='{EscapeSqlValue(filterCondition)}'");
							continue;
						}
						else if (itemShowContent[0] == "开票单位" || itemShowContent[0] == "开票公司" || itemShowContent[0] == "机号" || itemShowContent[0] == "XFQC"
							|| itemShowContent[0] == "FJH")
						{
							filterCondition = itemShowContent[1];
							// The lookup accepts either the display value or the key itself, so
							// raw column names such as XFQC or FJH also resolve.
							strb.Append($" {ColumnsCollection.First(x => x.Value == itemShowContent[0] || x.Key == itemShowContent[0]).Key}='{EscapeSqlValue(filterCondition)}'");
							continue;
						}
						else if (itemShowContent[0] == "组票号")
						{
							filterCondition = itemShowContent[1];
							strb.Append($" {ColumnsCollection.First(x => x.Value == itemShowContent[0] || x.Key == itemShowContent[0]).Key}='{EscapeSqlValue(filterCondition)}'");
							continue;
						}
						else if (itemShowContent[0] == "开票日期" || itemShowContent[0] == "流水账日期")
						{
							// The text after the colon is parsed by
							// DateRangeItem.GetSelectedDateTime into begin and end, which bound
							// KPRQ the same way as the month ranges.
							var ta = DateRangeItem.GetSelectedDateTime(itemShowContent[1]);

							strb.Append($"substr(KPRQ,1,10)>='{ta.begin.ToString("yyyy-MM-dd")}' and " +
										$"substr(KPRQ,1,10)<='{ta.end.ToString("yyyy-MM-dd")}'");
							continue;
						}
						else if (itemShowContent[0] == "发票类型" || itemShowContent[0] == "机号" || itemShowContent[0] == "XFQC" ||
							itemShowContent[0] == "开票单位" || itemShowContent[0] == "开票公司" || itemShowContent[0] == "发票状态" || itemShowContent[0] == "流水账类型")
						{
							// Every label in this test except 发票状态 was handled by an earlier
							// branch, so only 发票状态 reaches here. It sets filterCondition and
							// appends nothing to the condition.
							filterCondition = itemShowContent[1];
						}
						else if (itemShowContent[0] == "海外单号" || itemShowContent[0] == "RDDH" || itemShowContent[0] == "发票号码" || itemShowContent[0] == "流水账号" )
						{
							//字段模糊查询,
							strb.Append($" instr({ColumnsCollection.First(x => x.Value == itemShowContent[0] || x.Key == itemShowContent[0]).Key}, '{EscapeSqlValue(itemShowContent[1])}')");
							continue;
						}
						else
						{
							// filterCondition is declared outside the loop, so a value set by any
							// earlier item skips this block. Item text of 10 or more characters is
							// kept as is. Shorter text is read as a month: in November "3" gives
							// next year with "-03", and in May "11" gives the previous year with
							// "-11". Short non-numeric text makes Convert.ToInt32 throw
							// FormatException. The result is not appended to the condition.
							if (string.IsNullOrEmpty(filterCondition))
							{
								if (item.ToString().Length >= 10)
								{
									filterCondition = item.ToString();
								}
								else
								{
									if (DateTime.Now.Month >= 10 && Convert.ToInt32(item.ToString()) < 10)
									{
										filterCondition = $"{Convert.ToString(Convert.ToInt32(DateTime.Now.Year) + 1)}-{item.ToString().PadLeft(2, '0')}";
									}
									else if (DateTime.Now.Month < 10 && Convert.ToInt32(item.ToString()) >= 10)
									{
										filterCondition = $"{Convert.ToString(Convert.ToInt32(DateTime.Now.Year) - 1)}-{item.ToString().PadLeft(2, '0')}";
									}
									else
									{
										filterCondition = $"{DateTime.Now.Year}-{item.ToString().PadLeft(2, '0')}";
									}
								}


							}
						}
					}
				}

				#endregion
			}

			// TrimEnd strips any trailing run of 'a', 'n', 'd' and spaces. Each clause ends with a
			// quote or a parenthesis, so this removes only a dangling " and ".
			return strb.ToString().TrimEnd('a', 'n', 'd', ' ');
		}

		/// <summary>
		/// 录入绑定TextBlock点击事件
		/// </summary>
		private void TextBlockMouseLeftButtonDownAction(object b, MouseButtonEventArgs c)
		{
			try
			{
				// The sender is cast to TextBlock. Any other sender throws InvalidCastException,
				// which the catch below passes to ExceptionManager.
				TextBlock tb = (TextBlock)b;

				#region 列表中添加查询条件
				// _dateFilterItem1 is one shared item that is overwritten each time. So the list holds
				// at most one entry from this handler, and each click replaces its text.
				_dateFilterItem1.SetValue(ListBoxItemClickWPF.ItemTextContentProperty, tb.GetValue(TextBlock.TextProperty));
				if (!ListBoxItems.Contains(_dateFilterItem1))
				{
					ListBoxItems.Add(_dateFilterItem1);
				}

				//过滤信息是否为空
				EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;

				// The list is updated and the visibility is set before QueryData runs, so the
				// query sees the new filter entry.
				ClearCheckBox();
				#endregion

				//根据ListBox 项的个数查询
				QueryData();
			}
			catch (Exception ex)
			{
				ExceptionManager.Manage(ex);
			}

		}
		/// <summary>
		/// 清除日期
		/// </summary>
		public void ItemDateOnRemoveClick(object sender, EventArgs eventArgs, ListBoxItemClickWPF listBoxItemClickWPF)
		{
			try
			{
				// The sender must be a Button. After the item is removed, its DataContext text
				// decides which index goes back to -1: "随机日期" resets ListBoxDateItemIndex and
				// "ZTCX:" resets ListBoxZtcxItemIndex.
				var button = (Button)sender;

				ListBoxItems.Remove(listBoxItemClickWPF);

				if (button.DataContext != null)
				{
					if (button.DataContext.ToString().Contains("随机日期"))
					{
						ListBoxDateItemIndex = -1;
					}
					else if (button.DataContext.ToString().Contains("ZTCX:"))
					{
						ListBoxZtcxItemIndex = -1;
					}
				}

				//过滤信息是否为空
				EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;

				ClearCheckBox();

				//根据ListBox 项的个数查询
				QueryData();
			}
			catch (Exception ex)
			{
				ExceptionManager.Manage(ex);
			}
		}

		#region 全选
		/// <summary>
		/// Returns true unconditionally, which keeps PageCurrentChanged enabled at all times.
		/// </summary>
		private bool CheckAllBtnCanExecute()
		{
			return true;
		}

		#endregion
	}
}
