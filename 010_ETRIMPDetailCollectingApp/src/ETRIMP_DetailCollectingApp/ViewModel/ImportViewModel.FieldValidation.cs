/*
 * Checks one imported cell value against a rule picked by its field name, and returns true if it
 * passes or false with an error message in the out parameter. Any exception, such as one thrown
 * when the value is null, is caught and its message is returned instead.
 */
using System;
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
	public partial class ImportViewModel : ObservableObject
	{
		/// <summary>
		/// A field name that matches no case leaves the switch and passes with an empty message.
		/// </summary>
		private bool ValidateFieldValue(string importType, string fieldName, object value, out string message)
		{
			try
			{
				decimal num;
				switch (fieldName)
				{
				// An empty value is allowed here, but any number given must be strictly positive,
				// so "0" fails and "5" passes.
				case "ColumnKey00":
					if (string.IsNullOrEmpty(value.ToString()))
					{
						message = "";
						return true;
					}
					if (!decimal.TryParse(value.ToString(), out num))
					{
						message = "错误信息：Code编码应转换为纯数字！";
						return false;
					}
					if (num <= 0m)
					{
						message = "错误信息：Code编码应大于0";
						return false;
					}
					break;
				// These columns need a value, and zero is accepted because only negative numbers
				// fail.
				case "ColumnKey01":
				case "ColumnKey02":
				case "ColumnKey03":
				case "ColumnKey04":
				case "ColumnKey05":
				case "ColumnKey06":
				case "ColumnKey07":
					if (string.IsNullOrEmpty(value.ToString()))
					{
						message = "错误信息：名称不能为空！";
						return false;
					}
					if (!decimal.TryParse(value.ToString(), out num))
					{
						message = "错误信息：Code编码应转换为纯数字！";
						return false;
					}
					if (num < 0m)
					{
						message = "错误信息：";
						return false;
					}
					break;
				case "ColumnKey08":
				case "ColumnKey09":
				case "ColumnKey10":
				case "ColumnKey11":
					// For PackageRuleCode imports these columns are skipped and pass unchecked.
					if (importType == "PackageRuleCode")
					{
						break;
					}
					if (string.IsNullOrEmpty(value.ToString()))
					{
						message = "错误信息：疑是不兼容的导入文件格式模板！";
						return false;
					}
					if (!decimal.TryParse(value.ToString(), out num))
					{
						message = "错误信息：Code编码应转换为纯数字！";
						return false;
					}
					if (num <= 0m)
					{
						message = "错误信息：疑是不兼容的导入文件格式模板！";
						return false;
					}
					break;
				case "ColumnKey12":
					if (!decimal.TryParse(value.ToString(), out num))
					{
						message = "错误信息：Code编码应转换为纯数字！";
						return false;
					}
					// Only 1 or 2 pass, and because the value is parsed as a decimal, "1.0" also
					// passes; an empty value fails the parse.
					if (num != 2m && num != 1m)
					{
						message = "错误信息：";
						return false;
					}
					break;
				case "ColumnKey13":
					if (importType == "PackagingRuleName")
					{
						break;
					}
					if (string.IsNullOrEmpty(value.ToString()))
					{
						message = "错误信息：名称不能为空！";
						return false;
					}
					if (!decimal.TryParse(value.ToString(), out num))
					{
						message = "错误信息：Code编码应转换为纯数字！";
						return false;
					}
					if (num <= 0m)
					{
						message = "错误信息：疑是不兼容的导入文件格式模板！";
						return false;
					}
					break;
				}
				message = "";
				return true;
			}
			catch (Exception ex)
			{
				message = ex.Message;
			}
			return false;
		}
	}
}
