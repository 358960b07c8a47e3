/*
 * Builds the prompt texts shown when a batch edit changes one field of a document, naming that
 * field's new value and the other fields that change with it. BuildLinkedFieldPrompts returns
 * nothing for fields that IsExcludedField rejects. Otherwise it starts a header line and picks one
 * branch by field code. Most branches read the field's table name from the per-document-type
 * settings returned by GetFieldSettings, fetch matching rows with QueryByField, and add a line for
 * each linked field that ContainsColumn finds in the edited columns. Some branches add stand-alone
 * status or reminder messages, and the header text is inserted ahead of them at the end.
 */
using DataAccess_SystemInfo;
using DetailEntities;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities.MatchingDocuments;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ThoughtWorks.QRCode.Codec.Data;

namespace ETRIMP_BusinessLogic
{
	public partial class BatchModifying
	{
		/// <summary>
		/// Returns a list whose first element is the multi-line prompt built in stringBuilder,
		/// followed by any separate messages the chosen branch added. NoInlining keeps the method
		/// as its own frame in stack traces.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private List<string> BuildLinkedFieldPrompts(string columns, string fieldName, string newValue, string documentType)
		{
			// Collects the header line plus one appended line per linked field, each starting with
			// a line break.
			StringBuilder stringBuilder = new StringBuilder();
			// Holds separate messages that stay apart from the combined prompt.
			List<string> list = new List<string>();
			// Excluded fields get an empty list, with no header and no database query.
			if (IsExcludedField(fieldName, documentType))
			{
				return list;
			}
			try
			{
				// Commas in the new value become full-width commas in the displayed text only; the
				// later lookups still use the raw newValue.
				stringBuilder.AppendFormat("提示：'{0}'字段已被修改为'{1}'", fieldName, newValue.Replace(",", "，"));
				// The JF13 and JE13 pair map to each other, so editing either one reports the
				// other.
				if (fieldName.Equals("JF13") || fieldName.Equals("JE13"))
				{
					string linkedField = (fieldName.Equals("JF13") ? "JE13" : "JF13");
					// Both dictionary lookups need an entry for this field and its 表名 key. A
					// KeyNotFoundException here is caught and rewrapped below.
					Dictionary<string, Dictionary<string, string>> settings = GetFieldSettings(fieldSettings, documentType);
					string tableName = settings[fieldName]["表名"].ToString();
					// Only the first returned row is read; if table is null, the linked value is
					// reported as empty.
					DataTable table = QueryByField(tableName, fieldName, newValue);
					string linkedValue = "";
					if (table != null)
					{
						linkedValue = table.Rows[0][linkedField].ToString();
					}
					// Both paths end in the same test, so the linked field is reported whenever it
					// is among the edited columns, whether or not the edited field itself is.
					if (ContainsColumn(columns, fieldName))
					{
						if (ContainsColumn(columns, linkedField))
						{
							stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", linkedField, linkedValue);
						}
					}
					else if (ContainsColumn(columns, linkedField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", linkedField, linkedValue);
					}
				}
				else if (fieldName.Equals("UL13"))
				{
					string linkedField = "UM13";
					Dictionary<string, Dictionary<string, string>> settings = GetFieldSettings(fieldSettings, documentType);
					settings[fieldName]["表名"].ToString();
					// An empty or whitespace value reports UM13 as cleared, without any code
					// lookup.
					if (string.IsNullOrWhiteSpace(newValue))
					{
						if (ContainsColumn(columns, linkedField))
						{
							stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", linkedField, string.Empty);
						}
					}
					else
					{
						// For a value such as "A,B", each code is matched against
						// GlobalSystemParam.CollectionYwlx. Codes with no match add nothing, and
						// when several entries share a code only the first name is used.
						string[] codes = newValue.Split(',');
						string names = "";
						if (codes != null)
						{
							foreach (string code in codes)
							{
								List<BusinessTypeCode> matches = GlobalSystemParam.CollectionYwlx.Where((BusinessTypeCode o) => o.ywlxcode.Equals(code)).ToList();
								if (matches.Count > 0)
								{
									names += string.Format("{" + "0}" + "'，'", matches.First().ywlxname);
								}
							}
							names = names.TrimEnd(',');
						}
						if (ContainsColumn(columns, linkedField))
						{
							stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", linkedField, names);
						}
					}
				}
				else if (fieldName.Equals("UU14") || fieldName.Equals("UX14"))
				{
					string linkedField = (fieldName.Equals("UU14") ? "UX14" : "UU14");
					Dictionary<string, Dictionary<string, string>> settings = GetFieldSettings(fieldSettings, documentType);
					string tableName = settings[fieldName]["表名"].ToString();
					// Here the column names lose their first two characters, so for UU14 both the
					// query column and the column read back are "14".
					DataTable table = QueryByField(tableName, fieldName.Substring(2), newValue);
					string linkedValue = "";
					if (table != null)
					{
						linkedValue = table.Rows[0][linkedField.Substring(2)].ToString();
					}
					if (ContainsColumn(columns, linkedField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", linkedField, linkedValue);
					}
				}
				else if (fieldName.Equals("NO13") || fieldName.Equals("NP14"))
				{
					string linkedField = (fieldName.Equals("NO13") ? "NP14" : "NO13");
					Dictionary<string, Dictionary<string, string>> settings = GetFieldSettings(fieldSettings, documentType);
					string tableName = settings[fieldName]["表名"].ToString();
					DataTable table = QueryByField(tableName, fieldName, newValue);
					string linkedValue = "";
					if (table != null)
					{
						linkedValue = table.Rows[0][linkedField].ToString();
					}
					if (ContainsColumn(columns, linkedField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", linkedField, linkedValue);
					}
				}
				else if (fieldName.Equals("NQ13") || fieldName.Equals("NR14"))
				{
					string linkedField = (fieldName.Equals("NQ13") ? "NR14" : "NQ13");
					Dictionary<string, Dictionary<string, string>> settings = GetFieldSettings(fieldSettings, documentType);
					string tableName = settings[fieldName]["表名"].ToString();
					DataTable table = QueryByField(tableName, fieldName, newValue);
					string linkedValue = "";
					if (table != null)
					{
						linkedValue = table.Rows[0][linkedField].ToString();
					}
					if (ContainsColumn(columns, linkedField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", linkedField, linkedValue);
					}
				}
				else if (fieldName.Equals("NI13") || fieldName.Equals("NJ14"))
				{
					string linkedField = (fieldName.Equals("NI13") ? "NJ14" : "NI13");
					Dictionary<string, Dictionary<string, string>> settings = GetFieldSettings(fieldSettings, documentType);
					string tableName = settings[fieldName]["表名"].ToString();
					DataTable table = QueryByField(tableName, fieldName, newValue);
					string linkedValue = "";
					if (table != null)
					{
						linkedValue = table.Rows[0][linkedField].ToString();
					}
					if (ContainsColumn(columns, linkedField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", linkedField, linkedValue);
					}
				}
				else if (fieldName.Equals("KC13"))
				{
					// Editing KC13 fills KT11 and KD13 from the matched row and produces status
					// messages for the four status fields.
					string numberField = "KT11";
					string amountField = "KD13";
					string customsStatusField = "NS13";
					string contractStatusField = "NU13";
					string listStatusField = "NW13";
					string exportStatusField = "NY13";
					Dictionary<string, Dictionary<string, string>> settings = GetFieldSettings(fieldSettings, documentType);
					string tableName = settings[fieldName]["表名"].ToString();
					DataTable table = QueryByField(tableName, fieldName, newValue);
					// Unlike the other branches, this one checks for an empty table; dataRow then
					// stays null and KT11 and KD13 are reported as empty.
					DataRow dataRow = null;
					if (table != null && table.Rows.Count != 0)
					{
						dataRow = table.Rows[0];
					}
					if (ContainsColumn(columns, numberField))
					{
						// KT11 is taken from the row's JF14 column and KD13 from its JE25 column.
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", numberField, dataRow == null ? "" : dataRow["JF14"].ToString());
					}
					if (ContainsColumn(columns, amountField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", amountField, dataRow == null ? "" : dataRow["JE25"].ToString());
					}
					if (ContainsColumn(columns, contractStatusField))
					{
						// Each status message is a separate list entry rather than a line of the
						// combined prompt. The default shown for each status field differs from
						// the defaults used in the KE13/KD13 branch.
						list.Add(string.Format("提示：'{0}'字段被修改为空(合同状态默认为'{1}')，请确认是否重新提交合同。", contractStatusField, string.Format("暂存", new object[0])));
					}
					if (ContainsColumn(columns, customsStatusField))
					{
						list.Add(string.Format("提示：'{0}'字段被修改为空(合同状态默认为'{1}')，请确认是否重新提交合同。", customsStatusField, string.Format("暂无", new object[0])));
					}
					if (ContainsColumn(columns, listStatusField))
					{
						list.Add(string.Format("提示：'{0}'字段被修改为空(合同状态默认为'{1}')，请确认是否重新提交合同。", listStatusField, string.Format("无", new object[0])));
					}
					if (ContainsColumn(columns, exportStatusField))
					{
						list.Add(string.Format("提示：'{0}'字段被修改为空(合同状态默认为'{1}')，请确认是否重新提交合同。", exportStatusField, string.Format(" ", new object[0])));
					}
				}
				else if (fieldName.Equals("UW15") || fieldName.Equals("UY15"))
				{
					// Same lookup pattern as the JF13 pair: query by the edited field and read the
					// partner column from the first row.
					string linkedField = (fieldName.Equals("UW15") ? "UY15" : "UW15");
					Dictionary<string, Dictionary<string, string>> settings = GetFieldSettings(fieldSettings, documentType);
					string tableName = settings[fieldName]["表名"].ToString();
					DataTable table = QueryByField(tableName, fieldName, newValue);
					string linkedValue = "";
					if (table != null)
					{
						linkedValue = table.Rows[0][linkedField].ToString();
					}
					if (ContainsColumn(columns, linkedField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", linkedField, linkedValue);
					}
				}
				else if (fieldName.Equals("UZ15"))
				{
					// UZ15 reports only VA15; nothing is reported back when VA15 itself is edited.
					string linkedField = "VA15";
					Dictionary<string, Dictionary<string, string>> settings = GetFieldSettings(fieldSettings, documentType);
					string tableName = settings[fieldName]["表名"].ToString();
					DataTable table = QueryByField(tableName, fieldName, newValue);
					string linkedValue = "";
					if (table != null)
					{
						linkedValue = table.Rows[0][linkedField].ToString();
					}
					if (ContainsColumn(columns, linkedField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", linkedField, linkedValue);
					}
				}
				else if (fieldName.Equals("KN13"))
				{
					string valueField = "KO13";
					string amountField = "KP13";
					string computedField = "KQ13";
					decimal amount = 0m;
					Dictionary<string, Dictionary<string, string>> settings = GetFieldSettings(fieldSettings, documentType);
					string tableName = settings[fieldName]["表名"].ToString();
					// The query uses the KC13 column with the KN13 value. The row's KT11 and JE25
					// columns feed KO13 and KP13. amount stays 0 when table is null, so both KP13
					// and KQ13 then show 0.
					DataTable table = QueryByField(tableName, "KC13", newValue);
					string value = "";
					if (table != null)
					{
						value = table.Rows[0]["KT11"].ToString();
						amount = CommonFunctions.ToDecimal(table.Rows[0]["JE25"].ToString());
					}
					if (ContainsColumn(columns, valueField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", valueField, value);
					}
					if (ContainsColumn(columns, amountField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", amountField, amount);
					}
					if (ContainsColumn(columns, computedField))
					{
						// KQ13 is shown with the same amount as KP13; no rate is applied in this
						// code.
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'(由合同金额*汇率计算得出)", computedField, amount);
					}
				}
				else if (fieldName.Equals("KP13"))
				{
					string computedField = "KQ13";
					// KP13 repeats its own converted value after the header, then reports the same
					// number for KQ13.
					decimal amount = CommonFunctions.ToDecimal(newValue);
					stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", fieldName, amount);
					if (ContainsColumn(columns, computedField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'(由合同金额*汇率计算得出)", computedField, amount);
					}
				}
				else if (fieldName.Equals("US16") || fieldName.Equals("UT16"))
				{
					string linkedField = (fieldName.Equals("US16") ? "UT16" : "US16");
					Dictionary<string, Dictionary<string, string>> settings = GetFieldSettings(fieldSettings, documentType);
					string tableName = settings[fieldName]["表名"].ToString();
					DataTable table = QueryByField(tableName, fieldName, newValue);
					string linkedValue = "";
					if (table != null)
					{
						linkedValue = table.Rows[0][linkedField].ToString();
					}
					if (ContainsColumn(columns, linkedField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", linkedField, linkedValue);
					}
				}
				else if (fieldName.Equals("KA16"))
				{
					string firstField = "JX16";
					string secondField = "KB16";
					Dictionary<string, Dictionary<string, string>> settings = GetFieldSettings(fieldSettings, documentType);
					string tableName = settings[fieldName]["表名"].ToString();
					// The query column is JZ16, not KA16; the row's JX26 and KA26 feed JX16 and
					// KB16.
					DataTable table = QueryByField(tableName, "JZ16", newValue);
					string firstValue = "";
					string secondValue = "";
					if (table != null)
					{
						firstValue = table.Rows[0]["JX26"].ToString();
						secondValue = table.Rows[0]["KA26"].ToString();
					}
					if (ContainsColumn(columns, firstField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", firstField, firstValue);
					}
					if (ContainsColumn(columns, secondField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", secondField, secondValue);
					}
				}
				else if (fieldName.Equals("KE13") || fieldName.Equals("KD13"))
				{
					// Editing KE13 or KD13 changes no linked values and only adds the four status
					// messages, each as its own list entry.
					string customsStatusField = "NS13";
					string contractStatusField = "NU13";
					string listStatusField = "NW13";
					string exportStatusField = "NY13";
					if (ContainsColumn(columns, contractStatusField))
					{
						list.Add(string.Format("提示：'{0}'字段被修改为空(合同状态默认为'{1}')，请确认是否重新提交合同。", contractStatusField, string.Format("待提交", new object[0])));
					}
					if (ContainsColumn(columns, customsStatusField))
					{
						list.Add(string.Format("提示：'{0}'字段被修改为空(合同状态默认为'{1}')，请确认是否重新提交合同。", customsStatusField, string.Format("待申报", new object[0])));
					}
					if (ContainsColumn(columns, listStatusField))
					{
						list.Add(string.Format("提示：'{0}'字段被修改为空(合同状态默认为'{1}')，请确认是否重新提交合同。", listStatusField, string.Format("待核注", new object[0])));
					}
					if (ContainsColumn(columns, exportStatusField))
					{
						list.Add(string.Format("提示：'{0}'字段被修改为空(合同状态默认为'{1}')，请确认是否重新提交合同。", exportStatusField, string.Format(" ", new object[0])));
					}
				}
				else if (fieldName.Equals("NS13"))
				{
					string linkedField = "NU13";
					decimal value = CommonFunctions.ToDecimal(newValue);
					// NS13 is shown rounded to two places, midpoint away from zero (2.345 shows as
					// 2.35), while NU13 on the next line gets the unrounded 2.345.
					stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", fieldName, Math.Round(CommonFunctions.ToDecimal(newValue), 2, MidpointRounding.AwayFromZero));
					if (ContainsColumn(columns, linkedField))
					{
						stringBuilder.AppendFormat("\r\n\t提示：'{0}'字段被修改为'{1}'", linkedField, value);
					}
				}
				else if (fieldName.Equals("AS15"))
				{
					string linkedField = "KQ13";
					// Unlike the other branches, AS15 repeats its own rounded value only when AS15
					// is among the edited columns. KQ13 is then shown with the raw newValue.
					if (ContainsColumn(columns, fieldName))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", fieldName, Math.Round(CommonFunctions.ToDecimal(newValue), 2, MidpointRounding.AwayFromZero));
					}
					if (ContainsColumn(columns, linkedField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'(由合同金额*服务费/100计算得出)", linkedField, newValue);
					}
				}
				else if (fieldName.Equals("KK16") || fieldName.Equals("PJ14"))
				{
					// Editing either field adds one fixed reminder when QB14 is also being edited.
					string linkedField = "QB14";
					if (ContainsColumn(columns, linkedField))
					{
						list.Add(string.Format("提示：修改核注清单编号，请确认出口名称或卡口代码是否须要修改。", new object[0]));
					}
				}
				else if (fieldName.Equals("JP13") || fieldName.Equals("JQ13"))
				{
					string clearedField = "PK14";
					string resetField = "PL14";
					decimal defaultValue = 0m;
					// The warning is added to the list even when neither column is edited, and
					// then it is an empty string. If only PL14 is edited, the text starts with a
					// line break. PL14 is always shown as 0.
					StringBuilder warning = new StringBuilder();
					if (ContainsColumn(columns, clearedField))
					{
						warning.AppendFormat("提示：'{0}'字段将被清空，请确认是否重新填写。", clearedField);
					}
					if (ContainsColumn(columns, resetField))
					{
						warning.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'", resetField, defaultValue);
					}
					list.Add(warning.ToString());
				}
				else if (fieldName.Equals("PM14"))
				{
					string linkedField = "NW13";
					if (ContainsColumn(columns, linkedField))
					{
						// NW13 is reported with the same raw value as PM14.
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'(由'核注清单表编号'转换而来)", linkedField, newValue);
					}
				}
				else if (fieldName.Equals("PN14"))
				{
					string listField = "NW13";
					string exportField = "NY13";
					if (ContainsColumn(columns, listField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'(由'主管海关'转换而来)", listField, newValue);
					}
					if (ContainsColumn(columns, exportField))
					{
						// A documentType equal to 进口 selects the import wording; any other type
						// selects the export wording.
						if (documentType.Equals("进口"))
						{
							stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'(由进口'主管海关'转换而来)", exportField, newValue);
						}
						else
						{
							stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'(由出口'主管海关'转换而来)", exportField, newValue);
						}
					}
				}
				else if (fieldName.Equals("PO14"))
				{
					string listField = "NW13";
					string exportField = "NY13";
					// Each linked report needs both the target field and its companion field in
					// the edited columns.
					if (ContainsColumn(columns, listField) && ContainsColumn(columns, "PM14"))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'(由'核注清单表编号'联动修改)", listField, newValue);
					}
					if (ContainsColumn(columns, exportField) && ContainsColumn(columns, "PN14"))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'(由'主管海关'联动修改)", exportField, newValue);
					}
					// Reports the shared value only when PP14 and PQ14 are both edited.
					if (ContainsColumn(columns, "PP14") && ContainsColumn(columns, "PQ14"))
					{
						stringBuilder.AppendFormat("\r\n提示：关联字段已同步修改为'{0}'", newValue);
					}
				}
				else if (fieldName.Equals("PP14"))
				{
					// PP14 produces its prompt only when PO14 and PQ14 are both among the edited
					// columns.
					if (ContainsColumn(columns, "PO14") && ContainsColumn(columns, "PQ14"))
					{
						stringBuilder.AppendFormat("\r\n提示：联动字段已被修改为'{0}'", newValue);
					}
				}
				else if (fieldName.Equals("NT13"))
				{
					string customsStatusField = "NS13";
					string contractStatusField = "NU13";
					decimal value = CommonFunctions.ToDecimal(newValue);
					// The global declare-system setting chooses the target: H2010 reports NS13,
					// and any other setting reports NU13.
					if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.H2010)
					{
						if (ContainsColumn(columns, customsStatusField))
						{
							// When the value converts to 0, NS13 is described as emptied rather
							// than set to a number.
							if (value == 0m)
							{
								stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为空", customsStatusField);
							}
							else
							{
								stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'(按申报系统要求)", customsStatusField, newValue);
							}
						}
					}
					else if (ContainsColumn(columns, contractStatusField))
					{
						stringBuilder.AppendFormat("\r\n提示：'{0}'字段被修改为'{1}'(按新申报系统要求)", contractStatusField, newValue);
					}
				}
				// Index 0 puts the combined prompt ahead of every separate message. A branch that
				// adds no linked lines still yields the header alone.
				list.Insert(0, stringBuilder.ToString());
				return list;
			}
			catch (Exception ex)
			{
				// Every failure, including missing settings keys and failed queries, leaves as a
				// plain Exception whose message is the full text of the original, which is kept as
				// the inner exception.
				throw new Exception(ex.ToString(), ex);
			}
		}
	}
}
