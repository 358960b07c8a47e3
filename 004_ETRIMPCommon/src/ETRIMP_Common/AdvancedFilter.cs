/*
 * Turns a list of readable filter lines, such as "Name = Bob" or "Age > 3 and Age < 9", into the
 * text that follows WHERE in a SQL query. GetStrWhereByShowTextAndCols creates a StringBuilder and
 * passes it to AppendConditions. AppendConditions walks the lines, finds the operator in each one
 * and sends each single comparison to AppendCondition. AppendCondition maps the label on the left
 * to a column key through the columns dictionary, optionally adds a table prefix, quotes the value
 * and appends a trailing joiner. Lines are joined by "  or", and the parts of one line are joined
 * by " and " inside parentheses; each caller removes the last joiner it left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ETRIMP_Common
{
    /// <summary>
    /// Holds only static members and no state, so every call builds its result in its own fresh
    /// StringBuilder.
    /// </summary>
    public class AdvancedFilter
    {
        /// <summary>
        /// 根据条件列表获取where后面的查询条件
        /// </summary>
        public static string GetStrWhereByShowTextAndCols(List<string> ListBoxItemsShowText, Dictionary<string, string> columns, string[] strArryPagePrivate = null, Dictionary<string, string> fieldAndTable = null)
        {

            StringBuilder sbf = new StringBuilder();
            AppendConditions(sbf, ListBoxItemsShowText, columns, strArryPagePrivate, fieldAndTable);
            // Every appended line ends with the four characters "  or" (two spaces and "or"), so
            // the last four are cut off. If every line was skipped or matched no column, the
            // builder stays empty and an empty string is returned.
            if (sbf.Length > 4)
            {
                // Example: the items ["Age > 3 and Age < 9", "Name = Bob"] with columns
                // {"AGE":"Age", "NAME":"Name"} build "(AGE > '3' and AGE < '9')  orNAME  =  'Bob'
                // or", which this trims to "(AGE > '3' and AGE < '9')  orNAME  =  'Bob'".
                sbf = sbf.Remove(sbf.Length - 4, 4);
            }
            return sbf.ToString();
        }
        /// <summary>
        /// Appends one comparison in the form "column op 'value'" followed by v. It appends nothing
        /// when the text does not split on strMark or when its left side matches no column.
        /// otherPara and strMark must be strings and sb must be a StringBuilder, because each is
        /// cast back before use. The branches differ only in the operator literal they write.
        /// </summary>
        private static void AppendCondition(object otherPara, object strMark, Dictionary<string, string> columns, object sb, Dictionary<string, string> fieldAndTable, string v = "  or")
        {
            string otherParaColumns = string.Empty;
            if (((string)strMark).Equals(" > "))
            {
                // Splitting "Age > 3" on " > " gives ["Age", "3"]. If the operator occurs again
                // inside the value, only the piece up to that second occurrence is kept.
                string[] arrOtherPara = ((string)otherPara).Split(new string[] { " > " }, StringSplitOptions.None);
                if (arrOtherPara.Length > 1)
                {
                    // The left side is a display label. The first entry whose value contains the
                    // trimmed label supplies its key as the column name, so a label found in
                    // several values picks whichever comes first in dictionary order. With no
                    // match, FirstOrDefault yields a default pair whose Key is null, and the
                    // condition is dropped.
                    otherParaColumns = columns.FirstOrDefault(a => a.Value.Contains(arrOtherPara[0].Trim())).Key;
                    // When fieldAndTable lists the column, the name is written as "table.column".
                    // The value is trimmed and each single quote is doubled, so it is written
                    // inside one SQL string literal.
                    if (otherParaColumns != null)
                    {
                        //自定义字段
                        if (fieldAndTable != null && fieldAndTable.ContainsKey(otherParaColumns))
                        {
                            ((StringBuilder)sb).Append(fieldAndTable[otherParaColumns] + "." + otherParaColumns);
                            ((StringBuilder)sb).Append(" > '" + arrOtherPara[1].ToString().Trim().Replace("'", "''") + "'"+v);
                        }
                        else
                        {
                            ((StringBuilder)sb).Append(otherParaColumns.ToString());
                            ((StringBuilder)sb).Append(" > '" + arrOtherPara[1].ToString().Trim().Replace("'", "''") + "'"+v);
                        }
                    }
                }
            }
            else if (((string)strMark).Equals(" < "))
            {
                // Same steps as the " > " branch, but written with AppendFormat: the value goes
                // into {0} and the joiner into {1}.
                string[] arrOtherPara = ((string)otherPara).Split(new string[] { (string)strMark }, StringSplitOptions.None);
                if (arrOtherPara.Length > 1)
                {
                    otherParaColumns = columns.FirstOrDefault(a => a.Value.Contains(arrOtherPara[0].Trim())).Key;
                    if (otherParaColumns != null)
                    {
                        if (fieldAndTable != null && fieldAndTable.ContainsKey(otherParaColumns))
                        {
                            ((StringBuilder)sb).Append(fieldAndTable[otherParaColumns] + "." + otherParaColumns);
                            ((StringBuilder)sb).AppendFormat(" < '{0}'{1}", arrOtherPara[1].Trim().Replace("'", "''"), v);
                        }
                        else
                        {
                            ((StringBuilder)sb).Append(otherParaColumns);
                            ((StringBuilder)sb).AppendFormat(" < '{0}'{1}", arrOtherPara[1].Trim().Replace("'", "''"), v);
                        }
                    }
                }
            }
            else if (((string)strMark).Equals(" <= "))
            {
                string[] arrOtherPara = ((string)otherPara).Split(new string[] { (string)strMark }, StringSplitOptions.None);
                if (arrOtherPara.Length > 1)
                {
                    otherParaColumns = columns.FirstOrDefault(a => a.Value.Contains(arrOtherPara[0].Trim())).Key;
                    if (otherParaColumns != null)
                    {
                        if (fieldAndTable != null && fieldAndTable.ContainsKey(otherParaColumns))
                        {
                            ((StringBuilder)sb).Append(fieldAndTable[otherParaColumns] + "." + otherParaColumns);
                            ((StringBuilder)sb).AppendFormat(" <= '{0}'{1}", arrOtherPara[1].Trim().Replace("'", "''"), v);
                        }
                        else
                        {
                            ((StringBuilder)sb).Append(otherParaColumns);
                            ((StringBuilder)sb).AppendFormat(" <= '{0}'{1}", arrOtherPara[1].Trim().Replace("'", "''"), v);
                        }
                    }
                }

            }
            else if (((string)strMark).Equals(" >= "))
            {
                string[] arrOtherPara = ((string)otherPara).Split(new string[] { " >= " }, StringSplitOptions.None);

                if (arrOtherPara.Length > 1)
                {
                    otherParaColumns = columns.FirstOrDefault(a => a.Value.Contains(arrOtherPara[0].Trim())).Key;
                    if (otherParaColumns != null)
                    {
                        if (fieldAndTable != null && fieldAndTable.ContainsKey(otherParaColumns))
                        {
                            ((StringBuilder)sb).Append(fieldAndTable[otherParaColumns] + "." + otherParaColumns);
                            ((StringBuilder)sb).Append(" >= '" + arrOtherPara[1].ToString().Trim().Replace("'", "''") + "'"+v);
                        }
                        else
                        {
                            ((StringBuilder)sb).Append(otherParaColumns.ToString());
                            ((StringBuilder)sb).Append(" >= '" + arrOtherPara[1].ToString().Trim().Replace("'", "''") + "'"+v);
                        }

                    }
                }
            }
            else if(((string)strMark).Equals(" != "))
            {
                string[] arrOtherPara = ((string)otherPara).Split(new string[] { " != " }, StringSplitOptions.None);

                if (arrOtherPara.Length > 1)
                {
                    otherParaColumns = columns.FirstOrDefault(a => a.Value.Contains(arrOtherPara[0].Trim())).Key;
                    if (otherParaColumns != null)
                    {
                        if (fieldAndTable != null && fieldAndTable.ContainsKey(otherParaColumns))
                        {
                            ((StringBuilder)sb).Append(fieldAndTable[otherParaColumns] + "." + otherParaColumns);
                            ((StringBuilder)sb).Append(" != '" + arrOtherPara[1].ToString().Trim().Replace("'", "''") + "'"+v);
                        }
                        else
                        {
                            ((StringBuilder)sb).Append(otherParaColumns.ToString());
                            ((StringBuilder)sb).Append(" != '" + arrOtherPara[1].ToString().Trim().Replace("'", "''") + "'"+v);
                        }
                    }
                }
            }
            else
            {
                // Handles " = " and " like ". The operator is written through " {0} ", so "Name =
                // Bob" becomes "NAME  =  'Bob'" with doubled spaces. Like values are quoted as
                // given, with no wildcards added.
                string[] arrOtherPara = ((string)otherPara).Split(new string[] { (string)strMark }, StringSplitOptions.None);
                if (arrOtherPara.Length > 1)
                {
                    otherParaColumns = columns.FirstOrDefault(a => a.Value.Contains(arrOtherPara[0].Trim())).Key;
                    if (otherParaColumns != null)
                    {
                        if (fieldAndTable != null && fieldAndTable.ContainsKey(otherParaColumns))
                        {
                            ((StringBuilder)sb).Append(fieldAndTable[otherParaColumns] + "." + otherParaColumns);
                            ((StringBuilder)sb).AppendFormat(" {0} '{1}'{2}", strMark, arrOtherPara[1].Trim().Replace("'", "''"), v);

                        }
                        else
                        {
                            ((StringBuilder)sb).Append(otherParaColumns);
                            ((StringBuilder)sb).AppendFormat(" {0} '{1}'{2}", strMark, arrOtherPara[1].Trim().Replace("'", "''"), v);
                        }
                    }
                }
            }

        }

		/// <summary>
		/// Takes sb as object and casts it back for every use, so the caller must pass a
		/// StringBuilder. A line that contains no recognised operator adds nothing.
		/// </summary>
		static void AppendConditions(object sb, List<string> ListBoxItemsShowText, Dictionary<string, string> columns, string[] strArryPagePrivate, Dictionary<string, string> fieldAndTable)
		{
			foreach (string text in ListBoxItemsShowText)
			{
				// A line that contains any of the strArryPagePrivate strings as a substring is
				// skipped whole, including all of its and-parts.
				if (strArryPagePrivate != null && strArryPagePrivate.Where(a => text.Contains(a)).Count() > 0)
				{
					continue;
				}
				// A line containing " and " becomes one parenthesised group, and each of its parts
				// is sent with the joiner " and " instead of "  or".
				if (text.Contains(" and "))
				{
					string[] arrAndPara = text.Split(new string[] { " and " }, StringSplitOptions.None);
					((StringBuilder)sb).Append("(");
					if (arrAndPara.Length > 0)
					{
						for (int i = 0; i < arrAndPara.Length; i++)
						{
							string andPara = arrAndPara[i];
							// The operator order here matches the single-line path below. With
							// their surrounding spaces, " <= " and " >= " never contain " < " or "
							// > ", so testing the strict forms first does not capture them.
							if (andPara.Contains(" > "))
							{
								AppendCondition(andPara, " > ", columns, sb, fieldAndTable, " and ");
							}
							else if (andPara.Contains(" < "))
							{
								AppendCondition(andPara, " < ", columns, sb, fieldAndTable, " and ");
							}
							else if (andPara.Contains(" <= "))
							{
								AppendCondition(andPara, " <= ", columns, sb, fieldAndTable, " and ");
							}
							else if (andPara.Contains(" >= "))
							{
								AppendCondition(andPara, " >= ", columns, sb, fieldAndTable, " and ");
							}
							else if (andPara.Contains(" = "))
							{
								AppendCondition(andPara, " = ", columns, sb, fieldAndTable, " and ");
							}
							else if (andPara.Contains(" != "))
							{
								AppendCondition(andPara, " != ", columns, sb, fieldAndTable, " and ");
							}
							else if (andPara.Contains(" like "))
							{
								AppendCondition(andPara, " like ", columns, sb, fieldAndTable, " and ");
							}
						}
						// Drops the five-character " and " left by the last part before the group
						// is closed with ")  or". That closing text ends in the same
						// four-character joiner that GetStrWhereByShowTextAndCols trims.
						if (((StringBuilder)sb).Length > 5)
						{
							sb = ((StringBuilder)sb).Remove(((StringBuilder)sb).Length - 5, 5);
						}
					}
					((StringBuilder)sb).Append(")  or");
					continue;
				}
				// Single comparison line: the first operator found decides the split, and each
				// branch continues the loop, so one line yields at most one condition.
				string otherPara = text;
				if (otherPara.Contains(" > "))
				{
					AppendCondition(otherPara, " > ", columns, sb, fieldAndTable);
					continue;
				}
				if (otherPara.Contains(" < "))
				{
					AppendCondition(otherPara, " < ", columns, sb, fieldAndTable);
					continue;
				}
				if (otherPara.Contains(" <= "))
				{
					AppendCondition(otherPara, " <= ", columns, sb, fieldAndTable);
					continue;
				}
				if (otherPara.Contains(" >= "))
				{
					AppendCondition(otherPara, " >= ", columns, sb, fieldAndTable);
					continue;
				}
				if (otherPara.Contains(" = "))
				{
					AppendCondition(otherPara, " = ", columns, sb, fieldAndTable);
					continue;
				}
				if (otherPara.Contains(" != "))
				{
					AppendCondition(otherPara, " != ", columns, sb, fieldAndTable);
					continue;
				}
				if (otherPara.Contains(" like "))
				{
					AppendCondition(otherPara, " like ", columns, sb, fieldAndTable);
					continue;
				}
			}
		}
	}
}
