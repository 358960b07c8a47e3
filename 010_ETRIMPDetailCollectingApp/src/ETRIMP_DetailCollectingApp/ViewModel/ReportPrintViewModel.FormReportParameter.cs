/*
 * Builds the list of ReportViewer parameters for one printable report tab, choosing by the current
 * declaration system type (JGSB or GDSB) and then by tab name. Most branches call List_Parameter
 * to add values taken from dsSysInfo, then add a date string cut from the declarePeriod field. A
 * few branches also read figures through bizLogic or from the passed DataSet. After the
 * tab-specific parameters are in place, reportPrint.PrintEwmcode is handed the same list unless
 * the tab is excluded. For both system types, every tab branch that slices declarePeriod needs it
 * to hold at least six characters.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using EvmeBex;
using WelveLio;
using CylaVio;
using Microsoft.Reporting.WinForms;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using Entities;
using DetailEntities;
using StringTable = StringResources.HiddenStrings;
namespace ETRIMP_DetailCollectingApp.ViewModel
{
	public partial class ReportPrintViewModel : ObservableObject
	{
		/// <summary>
		/// Returns a new list on every call. If the system type is neither JGSB nor GDSB, the list
		/// comes back empty and no QR-code step runs. An unmatched tab name adds no tab-specific
		/// parameters, but PrintEwmcode may still run for it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<ReportParameter> GetReportParameter(string tabName, DataSet ds, DataSet dsSysInfo)
		{
			List<ReportParameter> result = new List<ReportParameter>();
			if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.JGSB)
			{
				string a;
				// A null tabName skips the whole tab selection, but the PrintEwmcode check below
				// still runs.
				if ((a = tabName) != null)
				{
					if (a == "sb01" || a == "sb01_nyj")
					{
						result.Add(new ReportParameter("ReportParameter1", "2"));
						decimal num4 = default(decimal);
						decimal val2 = default(decimal);
						// Both totals use DataTable.Compute on the first table of ds, with a
						// filter that has declarePeriod spliced between two table strings. The two
						// calls differ only in the filter prefix. Each result goes through
						// ToString before it is converted to decimal.
						num4 = ETRIMP_Common.CommonFunctions.ToDecimal(ds.Tables[0].Compute(StringTable.Get(57396), StringTable.Get(57424) + declarePeriod + StringTable.Get(7456)).ToString());
						val2 = ETRIMP_Common.CommonFunctions.ToDecimal(ds.Tables[0].Compute(StringTable.Get(57396), StringTable.Get(57448) + declarePeriod + StringTable.Get(7456)).ToString());
						List_Parameter(result, dsSysInfo);
						// Turns a period such as "202403" into "2024-03-01". Substring throws
						// ArgumentOutOfRangeException if declarePeriod is shorter than six
						// characters.
						result.Add(new ReportParameter(StringTable.Get(57472), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
						result.Add(new ReportParameter(StringTable.Get(57502), num4.ToString()));
						result.Add(new ReportParameter(StringTable.Get(57522), val2.ToString()));
					}
					else if (a == "16009044 (1)" || a == "16009040 (1)")
					{
						List_Parameter(result, dsSysInfo);
						result.Add(new ReportParameter(StringTable.Get(57472), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
					}
					else if (a == "sb04")
					{
						List_Parameter(result, dsSysInfo);
						result.Add(new ReportParameter(StringTable.Get(57542), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
					}
					else if (a == "tyfp1_2")
					{
						// Each of these thirty names is used twice: as the column read from the
						// query's first row and as the report parameter name. The query result and
						// the report definition must therefore use the same names.
						string[] columnNames = new string[30]
						{
							StringTable.Get(57560),
							StringTable.Get(57588),
							StringTable.Get(57616),
							StringTable.Get(57650),
							StringTable.Get(57684),
							StringTable.Get(57718),
							StringTable.Get(57752),
							StringTable.Get(57786),
							StringTable.Get(57818),
							StringTable.Get(57842),
							StringTable.Get(57872),
							StringTable.Get(57900),
							StringTable.Get(57926),
							StringTable.Get(57952),
							StringTable.Get(57976),
							StringTable.Get(57998),
							StringTable.Get(58020),
							StringTable.Get(58054),
							StringTable.Get(58088),
							StringTable.Get(58122),
							StringTable.Get(58156),
							StringTable.Get(58190),
							StringTable.Get(58224),
							StringTable.Get(58258),
							StringTable.Get(58290),
							StringTable.Get(58322),
							StringTable.Get(58354),
							StringTable.Get(58384),
							StringTable.Get(58414),
							StringTable.Get(58446)
						};
						// Pre-filling with empty strings means all thirty parameters are still
						// added, with blank values, when the query returns no data.
						string[] values = new string[columnNames.Length];
						for (int i = 0; i < values.Length; i++)
						{
							values[i] = "";
						}
						// The using block disposes the DataSet once the values have been copied
						// out as strings.
						using (DataSet dataSet = bizLogic.Get_tshz_fb_sn(declarePeriod))
						{
							if (dataSet != null && dataSet.Tables.Count != 0 && dataSet.Tables[0].Rows.Count != 0)
							{
								for (int i = 0; i < columnNames.Length; i++)
								{
									// Only the first row is read. The DataRow string indexer
									// throws ArgumentException if one of the thirty columns is
									// absent.
									values[i] = dataSet.Tables[0].Rows[0][columnNames[i]].ToString();
									// Only positions 16 and 17 get a default string when their
									// value is empty. This includes DBNull, whose ToString is
									// empty.
									if ((i == 16 || i == 17) && string.IsNullOrEmpty(values[i]))
									{
										values[i] = StringTable.Get(2954);
									}
								}
							}
						}
						List_Parameter(result, dsSysInfo);
						result.Add(new ReportParameter(StringTable.Get(57542), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
						for (int i = 0; i < columnNames.Length; i++)
						{
							result.Add(new ReportParameter(columnNames[i], values[i]));
						}
					}
					else if (a == "sfdj1_2")
					{
						List_Parameter(result, dsSysInfo);
						result.Add(new ReportParameter(StringTable.Get(57472), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
					}
					else if (a == "sb06")
					{
						List_Parameter(result, dsSysInfo);
						result.Add(new ReportParameter(StringTable.Get(57542), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
					}
					else if (a == StringTable.Get(56996))
					{
						List_Parameter(result, dsSysInfo);
						result.Add(new ReportParameter(StringTable.Get(57472), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
						// Adds only the year and a dash, e.g. "2024-" for "202403".
						result.Add(new ReportParameter(StringTable.Get(58478), declarePeriod.Substring(0, 4) + "-"));
					}
					else if (a == StringTable.Get(7320) || a == StringTable.Get(57334) || a == StringTable.Get(37600) || a == StringTable.Get(37622) || a == StringTable.Get(19408) || a == "sb09_1" || a == "sb09_1_zb" || a == StringTable.Get(37670) || a == StringTable.Get(20686) || a == StringTable.Get(57356))
					{
						List_Parameter(result, dsSysInfo);
						result.Add(new ReportParameter(StringTable.Get(57542), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
					}
					else if (a == "sbb")
					{
						string text = string.Empty;
						// Picks a quarter label from the month digits. For example, "202405" gives
						// 5, which falls into the second branch. Any month above 9 lands in the
						// last branch.
						if (System.Convert.ToInt32(declarePeriod.Substring(4, 2)) <= 3)
						{
							text = StringTable.Get(58500);
						}
						else if (System.Convert.ToInt32(declarePeriod.Substring(4, 2)) > 3 && System.Convert.ToInt32(declarePeriod.Substring(4, 2)) <= 6)
						{
							text = StringTable.Get(58506);
						}
						else if (System.Convert.ToInt32(declarePeriod.Substring(4, 2)) > 6 && System.Convert.ToInt32(declarePeriod.Substring(4, 2)) <= 9)
						{
							text = StringTable.Get(58512);
						}
						else
						{
							text = StringTable.Get(58518);
						}
						// Only the table count is checked; the first row is read directly.
						if (dsSysInfo != null && dsSysInfo.Tables.Count > 0)
						{
							// Prefers the nsrmc1 column and falls back to the other column when it
							// is empty or DBNull.
							string text2 = dsSysInfo.Tables[0].Rows[0]["nsrmc1"].ToString();
							string value = ((!string.IsNullOrEmpty(text2)) ? text2 : dsSysInfo.Tables[0].Rows[0][StringTable.Get(58566)].ToString());
							result.Add(new ReportParameter("nsrmc", value));
						}
						// Unlike the other tabs, this one passes only the year and does not call
						// List_Parameter.
						result.Add(new ReportParameter(StringTable.Get(57542), declarePeriod.Substring(0, 4)));
						result.Add(new ReportParameter(StringTable.Get(58586), text));
					}
					else if (a == "sb00070300_1")
					{
						string value2 = string.Empty;
						if (dsSysInfo != null && dsSysInfo.Tables.Count > 0)
						{
							value2 = dsSysInfo.Tables[0].Rows[0]["QCYE"].ToString();
						}
						// value2 is passed by ref, so GetRdxxValue can replace the value read from
						// dsSysInfo before it becomes the QCYE parameter.
						bizLogic.GetRdxxValue("QCYE", ref value2);
						List_Parameter(result, dsSysInfo);
						result.Add(new ReportParameter("QCYE", value2));
					}
					else if (a == "sb13_sl")
					{
						List_Parameter(result, dsSysInfo);
					}
					else if (a == "zzszyhmd1")
					{
						string text3 = string.Empty;
						if (System.Convert.ToInt32(declarePeriod.Substring(4, 2)) <= 3)
						{
							// The literal labels read "this year, January to March" and so on, by
							// quarter, chosen by the same month ranges as the sbb tab.
							text3 = "本年度1月至3月";
						}
						else if (System.Convert.ToInt32(declarePeriod.Substring(4, 2)) > 3 && System.Convert.ToInt32(declarePeriod.Substring(4, 2)) <= 6)
						{
							text3 = "本年度4月至6月";
						}
						else if (System.Convert.ToInt32(declarePeriod.Substring(4, 2)) > 6 && System.Convert.ToInt32(declarePeriod.Substring(4, 2)) <= 9)
						{
							text3 = "本年度7月至9月";
						}
						else
						{
							text3 = "本年度10月至12月";
						}
						// Neither zzszyhmd tab calls List_Parameter. They add only the quarter
						// label (first tab) and the ZZSZY value.
						result.Add(new ReportParameter(StringTable.Get(58586), text3));
						string value3 = string.Empty;
						if (dsSysInfo != null && dsSysInfo.Tables.Count > 0)
						{
							value3 = dsSysInfo.Tables[0].Rows[0]["ZZSZY"].ToString();
						}
						result.Add(new ReportParameter(StringTable.Get(58670), value3));
					}
					else if (a == "zzszyhmd2")
					{
						string value4 = string.Empty;
						if (dsSysInfo != null && dsSysInfo.Tables.Count > 0)
						{
							value4 = dsSysInfo.Tables[0].Rows[0]["ZZSZY"].ToString();
						}
						result.Add(new ReportParameter(StringTable.Get(58670), value4));
					}
				}
				// The excluded tab names are stored as one string separated by "/#/". Wrapping
				// tabName in the delimiters matches whole names only, so "sb01" does not match
				// inside "sb01_nyj".
				if (!StringTable.Get(58690).Contains("/#/" + tabName + "/#/"))
				{
					// Runs after all tab parameters have been added and receives the same result
					// list.
					reportPrint.PrintEwmcode(ETRIMP_DetailCollectingApp.Model.printEwmcodeFlag.ZSSB.ToString(), result);
				}
			}
			else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.GDSB)
			{
				string a2;
				if ((a2 = tabName) != null)
				{
					if (a2 == "sb08" || a2 == "sb08_1" || a2 == "sb08_zb2" || a2 == "sb08_sl")
					{
						result.Add(new ReportParameter(StringTable.Get(57472), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
						// These tabs also pass declareKey, and they add the date before calling
						// List_Parameter, the reverse of the JGSB order.
						result.Add(new ReportParameter(StringTable.Get(58764), declareKey));
						List_Parameter(result, dsSysInfo);
					}
					else if (a2 == "sb13")
					{
						List_Parameter(result, dsSysInfo);
					}
					else if (a2 == "sb13_sl")
					{
						List_Parameter(result, dsSysInfo);
					}
					else if (a2 == StringTable.Get(7082))
					{
						result.Add(new ReportParameter(StringTable.Get(57472), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
						// The second parameter is always sent as an empty string.
						result.Add(new ReportParameter(StringTable.Get(58782), ""));
						List_Parameter(result, dsSysInfo);
					}
					else if (a2 == "sb09_1" || a2 == "sb09_1_zb")
					{
						List_Parameter(result, dsSysInfo);
						result.Add(new ReportParameter(StringTable.Get(57542), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
					}
					else if (a2 == "sb09_1_sl")
					{
						List_Parameter(result, dsSysInfo);
						result.Add(new ReportParameter(StringTable.Get(57542), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
					}
					else if (a2 == "dwsyydwqsbqgsb")
					{
						result.Add(new ReportParameter(StringTable.Get(57472), declarePeriod.Substring(0, 4) + "-" + declarePeriod.Substring(4, 2) + "-01"));
						result.Add(new ReportParameter(StringTable.Get(58764), declareKey));
						// The four SELECTs draw on two sources, with the period filling {0} and
						// the key filling {1}. Both values go through EscapeSqlValue first. UNION
						// without ALL drops duplicate rows, so the repeated pair of SELECTs
						// contributes no extra rows. The int returned by GetTableCount becomes the
						// SUMSBSRE parameter.
						int num5 = bizLogic.GetTableCount(string.Format("SELECT sum(cast(rid as decimal)) as sssr FROM dzsw_kj_lsqjsblb where isnull(rid,'')<>'' and nsrsbh='{0}' and jlnd='{1}' union select sum(cast(bfsj as decimal)) as sssr from view_kj_skzsmx where nsrsbh='{0}' and skzscd='{1}' union select sum(cast(rid as decimal)) as sssr FROM dzsw_kj_lsqjsblb where isnull(rid,'')<> '' and nsrsbh='{0}' and jlnd='{1}' union select sum(cast(bfsj as decimal)) as sssr from view_kj_skzsmx where nsrsbh='{0}' and skzscd='{1}' ", EscapeSqlValue(declarePeriod), EscapeSqlValue(declareKey)), StringTable.Get(53542));
						result.Add(new ReportParameter("SUMSBSRE", num5.ToString()));
						List_Parameter(result, dsSysInfo);
					}
				}
				// Under GDSB, only "sb13" skips the QR-code step; "sb13_sl" still reaches it.
				if (tabName != "sb13")
				{
					reportPrint.PrintEwmcode(ETRIMP_DetailCollectingApp.Model.printEwmcodeFlag.ZSSB.ToString(), result);
				}
			}
			// Parameters appear in the order they were added: tab-specific values first, then
			// anything PrintEwmcode added.
			return result;
		}

		/// <summary>
		/// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. a'b
		/// becomes a''b. A null input comes back as null, which string.Format renders as an empty
		/// string.
		/// </summary>
		private static string EscapeSqlValue(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
	}
}
