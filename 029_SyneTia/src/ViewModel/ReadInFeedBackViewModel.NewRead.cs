/*
 * Reads a tax feedback package from a folder and turns it into on-screen summary text. FK_NewRead
 * clears the header fields and picks a folder, from SBPath or a folder dialog. It then loads the
 * XML file named in listWjm and reads the SBInfo table from SJCJJKCXXX.dat into FK_DataSet. It
 * checks the access type from that row, hands the folder, XML and a dictionary of Declare entries
 * to Read_SCNewXML or Read_NewXML, and reads the counts they leave in DK_DICT. M6J1TrjX3T chooses
 * both the parser and the way the result panel is filled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using Environment = SyneTia.ViewModel.FeedbackEnvironment;

namespace SyneTia.ViewModel
{
	public partial class ReadInFeedBackViewModel : ObservableObject
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void FK_NewRead(List<string> listWjm)
		{
			// Every header field is reset so nothing from an earlier read survives if this file
			// lacks a column.
			u801BSaNjr = "";
			taxPeriod = string.Empty;
			I8b1iCd74R = string.Empty;
			dDL1y6xdTk = string.Empty;
			y6i1uFhZsY = string.Empty;
			PAJ1YbUS0r = 0m;
			ir31jnBZZl = string.Empty;
			CCG1mR7aux = "";
			d4v1F2cpjq = "";
			FK_DataSet = new DataSet();
			DialogResult dialogResult = DialogResult.None;
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.Description = "请选择反馈文件路径。\r\n\r\n1、进入网络版-网络办税大厅-稽核预警-涉税数据申报反馈查询；\r\n\r\n2、选择右侧\"数据采集接口下载证书数据核对情况（XML格式下载）\"，下载，保存到本地路径。";
			folderBrowserDialog.ShowNewFolderButton = false;
			// A non-empty SBPath skips the dialog entirely and is used as if the user had picked
			// it and pressed OK.
			if (SBPath != "")
			{
				folderBrowserDialog.SelectedPath = SBPath;
				dialogResult = DialogResult.OK;
			}
			else
			{
				folderBrowserDialog.SelectedPath = fk_path;
				dialogResult = folderBrowserDialog.ShowDialog();
			}
			if (dialogResult == DialogResult.OK)
			{
				try
				{
					// The chosen folder is remembered in fk_path and stored through Upd_fk_path,
					// so the dialog opens there next time.
					fk_path = folderBrowserDialog.SelectedPath;
					_certificationCollectingQuery.Upd_fk_path(folderBrowserDialog.SelectedPath);
					XmlDocument wjm = new XmlDocument();
					wjm.XmlResolver = null;
					// Only the first file whose name contains Environment.ReadFlag is loaded. If
					// none matches, wjm stays empty, its InnerXml is empty and the error branch
					// below runs.
					using (List<string>.Enumerator fileEnumerator = listWjm.GetEnumerator())
					{
						while (fileEnumerator.MoveNext())
						{
							string current = fileEnumerator.Current;
							if (current.IndexOf(Environment.ReadFlag) != -1)
							{
								wjm.Load(folderBrowserDialog.SelectedPath + "\\" + current);
								break;
							}
						}
					}
					// Both the matched XML and SJCJJKCXXX.dat in the same folder are required
					// before anything is parsed.
					if (wjm == null || string.IsNullOrEmpty(wjm.InnerXml) || !File.Exists(folderBrowserDialog.SelectedPath + "\\" + "SJCJJKCXXX.dat"))
					{
						ETRIMP_MessageBoxWPF.Show(null, "反馈文件错误！", ETRIMP_MessageBoxCaption.Confirmation, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
					}
					else
					{
						using (FileStream fileStream = new FileStream(folderBrowserDialog.SelectedPath + "\\" + "SJCJJKCXXX.dat", FileMode.Open))
						{
							FK_DataSet.ReadXml(fileStream);
						}
						if (FK_DataSet == null || FK_DataSet.Tables.Count == 0 || FK_DataSet.Tables["SBInfo"] == null || FK_DataSet.Tables["SBInfo"].Rows.Count == 0)
						{
							ETRIMP_MessageBoxWPF.Show(null, "反馈文件无数据！", ETRIMP_MessageBoxCaption.Confirmation, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
						}
						else
						{
							// Each column is read from row 0 only when it exists. A missing column
							// leaves its field at the reset value.
							if (FK_DataSet.Tables["SBInfo"].Columns.Contains("MAINTAXPEENUM"))
							{
								I8b1iCd74R = FK_DataSet.Tables["SBInfo"].Rows[0]["MAINTAXPEENUM"].ToString();
							}
							if (FK_DataSet.Tables["SBInfo"].Columns.Contains("SNLXDM"))
							{
								y6i1uFhZsY = FK_DataSet.Tables["SBInfo"].Rows[0]["SNLXDM"].ToString();
							}
							if (FK_DataSet.Tables["SBInfo"].Columns.Contains(SBInfoField.Taxorgcode))
							{
								dDL1y6xdTk = FK_DataSet.Tables["SBInfo"].Rows[0][SBInfoField.Taxorgcode].ToString().Trim();
							}
							if (FK_DataSet.Tables["SBInfo"].Columns.Contains(SBInfoField.Fk_type))
							{
								u801BSaNjr = FK_DataSet.Tables["SBInfo"].Rows[0][SBInfoField.Fk_type].ToString();
							}
							// An empty u801BSaNjr, either because the Fk_type column is absent or
							// its value is blank, stops processing with a warning.
							if (u801BSaNjr == "")
							{
								ETRIMP_MessageBoxWPF.Show(null, "反馈文件中无“" + SBInfoField.Taxorgcode + "”和“" + SBInfoField.Fk_type + "”数据项！", ETRIMP_MessageBoxCaption.Confirmation, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
							}
							else
							{
								// Skssqq is preferred for the tax period, and Kssj is used only
								// when Skssqq is absent.
								if (FK_DataSet.Tables["SBInfo"].Columns.Contains(SBInfoField.Skssqq))
								{
									taxPeriod = FK_DataSet.Tables["SBInfo"].Rows[0][SBInfoField.Skssqq].ToString();
								}
								else if (FK_DataSet.Tables["SBInfo"].Columns.Contains(SBInfoField.Kssj))
								{
									taxPeriod = FK_DataSet.Tables["SBInfo"].Rows[0][SBInfoField.Kssj].ToString();
								}
								// The Kpdm and Sl pair is read only when both columns exist, and
								// likewise Cjrqsd with Ysse below.
								if (FK_DataSet.Tables["SBInfo"].Columns.Contains(SBInfoField.Kpdm) && FK_DataSet.Tables["SBInfo"].Columns.Contains(SBInfoField.Sl))
								{
									ir31jnBZZl = FK_DataSet.Tables["SBInfo"].Rows[0][SBInfoField.Kpdm].ToString().Trim();
									PAJ1YbUS0r = ETRIMP_Common.CommonFunctions.ToDecimal(FK_DataSet.Tables["SBInfo"].Rows[0][SBInfoField.Sl].ToString().Trim());
								}
								if (FK_DataSet.Tables["SBInfo"].Columns.Contains(SBInfoField.Cjrqsd) && FK_DataSet.Tables["SBInfo"].Columns.Contains(SBInfoField.Ysse))
								{
									CCG1mR7aux = FK_DataSet.Tables["SBInfo"].Rows[0][SBInfoField.Cjrqsd].ToString().Trim();
									d4v1F2cpjq = FK_DataSet.Tables["SBInfo"].Rows[0][SBInfoField.Ysse].ToString().Trim();
								}
								// This is a comma-joined list of accepted access types, extended
								// when the Jyhx feature is on.
								StringBuilder stringBuilder = new StringBuilder("BLJCCJ-SD,");
								if (GlobalSystemParam.IsHaveJyhxFunction)
								{
									stringBuilder.Append("BLJCCJ-YHSD,");
								}

								// The test is a substring match on the list. For example,
								// "BLJCCJ-SD" passes, and so does "BLJCCJ-YHSD" only when that
								// entry was appended.
								if (stringBuilder.ToString().Contains(u801BSaNjr))
								{
									// Accepted types also need SDXXX.dat in the folder. The early
									// returns here still run the finally block.
									if (!File.Exists(folderBrowserDialog.SelectedPath + "\\" + "SDXXX.dat"))
									{
										ETRIMP_MessageBoxWPF.Show(null, "无报到数据！", ETRIMP_MessageBoxCaption.Confirmation, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
										return;
									}
								}
								else
								{
									ETRIMP_MessageBoxWPF.Show(null, "无法识别接入类型" + new BatchModifying().GetFkTypeCertification(u801BSaNjr), ETRIMP_MessageBoxCaption.Confirmation, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
									return;
								}
								if (!CheckSysInfo(FK_DataSet))
								{
									return;
								}
								// DK_DICT is rebuilt on each read with two entries keyed by their
								// TabName. Each entry is seeded from a Sel_DataSet query, and the
								// read step fills in their counts.
								DK_DICT = new Dictionary<string, Declare>();
								StringBuilder stringBuilder2 = new StringBuilder();
								DataSet dataSet = _certificationCollectingQuery.Sel_DataSet("BLJSD-YSD", "");
								DataSet dataSet2 = _certificationCollectingQuery.Sel_DataSet("YSD-YSD", "");
								DK_DICT.Add("YSD-YSD", new Declare("发送发票统计（来自报送汇总）", "YSD-YSD", "YSD_YSD", dataSet2, DeclareType.UploadItem, new string[1] { "YSDYSD" }, BagType.Deliver_DZFP));
								DK_DICT.Add("BLJSD-YSD", new Declare("采集发票统计（来自报送汇总）", "BLJSD-YSD", "BLJSD_YSD", dataSet, DeclareType.UploadItem, new string[1] { "BLJSDYSD" }, BagType.Deliver_DZFP));
								// The slot order is positional and must match what Read_SCNewXML
								// expects: folder, XML, dictionary, false, an empty builder,
								// access type, tax period.
								SBValues = new object[7];
								if (M6J1TrjX3T)
								{
									SBValues[0] = folderBrowserDialog.SelectedPath;
									SBValues[1] = wjm;
									SBValues[2] = DK_DICT;
									SBValues[3] = false;
									SBValues[4] = stringBuilder2;
									SBValues[5] = u801BSaNjr;
									SBValues[6] = taxPeriod;
									Read_SCNewXML(SBValues);
								}
								else
								{
									valueList = new object[3] { folderBrowserDialog.SelectedPath, wjm, DK_DICT };
									Read_NewXML(valueList);
								}
								// If errflag is false after the read call, this is reported as a
								// parse failure.
								if (!errflag)
								{
									ETRIMP_MessageBoxWPF.Show(null, "解析反馈文件失败！", ETRIMP_MessageBoxCaption.Confirmation, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
								}
								else
								{
									// readSucceeded marks a successful read. It is cleared again
									// below when nothing is left to export.
									readSucceeded = true;
									if (M6J1TrjX3T)
									{
										using (Dictionary<string, Declare>.ValueCollection.Enumerator enumerator = DK_DICT.Values.GetEnumerator())
										{
											while (enumerator.MoveNext())
											{
												Declare declare = enumerator.Current;
												// Entries named BLJCCJ, YSD-YSD, YHJSD-YSD or
												// QYFPZTJ, or whose Num is 0, are left out of the
												// summary.
												if (!("BLJCCJ".Equals(declare.TabName) || declare.TabName == "YSD-YSD" || declare.Num == 0 || declare.TabName == "YHJSD-YSD" || declare.TabName == "QYFPZTJ"))
												{
													YsydfkTableVisibility = Visibility.Visible;
													string ysydFeedBackText = declare.TabMean.PadRight(13, '\u3000') + "\t" + declare.Num.ToString().PadRight(6, ' ') + "份\r\n";
													YsydFeedBackText = ysydFeedBackText;
												}
											}
										}
										// BLJSD-YSD is still listed with 0 when its count is zero,
										// even though the loop above skipped it.
										if (DK_DICT.ContainsKey("BLJSD-YSD") && DK_DICT["BLJSD-YSD"].Num == 0)
										{
											YsydfkTableVisibility = Visibility.Visible;
											string ysydFeedBackText = DK_DICT["BLJSD-YSD"].TabMean.PadRight(13, '\u3000') + "\t" + 0.ToString().PadRight(6, ' ') + "份\r\n";
											YsydFeedBackText = ysydFeedBackText;
										}
										// The invoice line appears when either Kpdm text or a
										// non-zero Sl value was read.
										if (ir31jnBZZl != "" || PAJ1YbUS0r != 0m)
										{
											JhfplFeedVisibility = Visibility.Visible;
											string num2 = "纳税人申报-发票".PadRight(13, '\u3000') + "\t" + "1".PadRight(6, ' ') + "份\r\n";
											JhfplFeedBackText = num2;
										}
										QyhgdmText = "纳税人识别号：" + I8b1iCd74R;
										if (taxPeriod.Length > 0)
										{
											SsqTextVisibility = Visibility.Visible;
											string text = "税款所属期：" + taxPeriod;
											SsqText = text;
										}
										// The success panel opens only if some summary text was
										// produced. Otherwise the user is told there is nothing to
										// export.
										if (YsydFeedBackText != "" || JhfplFeedBackText != "")
										{
											IsOpenSuccessFlyoutPanel = true;
										}
										else
										{
											ETRIMP_MessageBoxWPF.Show(null, "该征期下无可导出的发票数据！", ETRIMP_MessageBoxCaption.Confirmation, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
											readSucceeded = false;
										}
									}
									else
									{
										// In this branch the taxpayer number comes from
										// GetReadInInfoDataSet() rather than from the SBInfo row of the
										// feedback file.
										QyhgdmText = "纳税人识别号：" + GetReadInInfoDataSet().Tables[0].Rows[0]["MAINTAXPEENUM"].ToString().Trim();
										// Unlike the other branch, every DK_DICT entry is listed
										// here, including those with a zero count.
										if (taxPeriod.Length > 0)
										{
											SsqTextVisibility = Visibility.Visible;
											string text2 = "税款所属期：" + taxPeriod;
											SsqText = text2;
										}
										using (Dictionary<string, Declare>.ValueCollection.Enumerator enumerator2 = DK_DICT.Values.GetEnumerator())
										{
											while (enumerator2.MoveNext())
											{
												Declare declare2 = enumerator2.Current;
												YsydfkTableVisibility = Visibility.Visible;
												string text3 = declare2.TabMean.PadRight(13, '\u3000') + "\t" + declare2.Num.ToString().PadRight(6, ' ') + "份\r\n";
												YsydFeedBackText = text3;
											}
										}
										if (DK_DICT.ContainsKey("BLJSD-YSD") && DK_DICT["BLJSD-YSD"].Num == 0)
										{
											YsydfkTableVisibility = Visibility.Visible;
											string text4 = DK_DICT["BLJSD-YSD"].TabMean.PadRight(13, '\u3000') + "\t" + 0.ToString().PadRight(6, ' ') + "份\r\n";
											YsydFeedBackText = text4;
										}
										// This return skips the no-data message and the flag reset
										// that follow it.
										if (YsydFeedBackText != "")
										{
											IsOpenSuccessFlyoutPanel = true;
											return;
										}
										ETRIMP_MessageBoxWPF.Show(null, "该征期下无可导出的发票数据！", ETRIMP_MessageBoxCaption.Confirmation, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
										readSucceeded = false;
									}
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Exceptions are logged, reported to the user and clear the success flag.
					readSucceeded = false;
					// The exception is written to the log with a context label before the user
					// sees the failure message.
					CommonFunctions.WriteExceptionLog(ex, "新接口反馈文件读取异常");
					ETRIMP_MessageBoxWPF.Show(null, "解析反馈文件失败！", ETRIMP_MessageBoxCaption.Confirmation, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
				}
				finally
				{
					// errflag is reset to true after every attempt, including early returns and
					// exceptions, so the next call starts from true.
					errflag = true;
				}
			}
		}
	}
}
