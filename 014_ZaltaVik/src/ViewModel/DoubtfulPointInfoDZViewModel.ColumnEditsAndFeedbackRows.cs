/*
 * Helpers on the view model that rename grid and XML column names, clean placeholder dates in data
 * tables, and write fee records from a Declare result into storage. The column-name helpers are
 * pure string mappings. CmcodeMbClForXml feeds each XML column name through ChangeText. Upd_BafbFk
 * and Ins_fk_new both read the first table of a Declare's data set. Both also append one summary
 * line per distinct imErrMsg to a shared StringBuilder.
 */
namespace ZaltaVik.ViewModel
{
    using System;
using System.Xml;
using System.Data;
using System.Text;
using System.Collections.Generic;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;

public partial class DoubtfulPointInfoDZViewModel : ObservableObject
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void CmcodeMbClForXml(XmlNode gridNode, Dictionary<string, string> dic, DataTable dt)
	{
		try
		{
			// Column names come from the children of the grid node's first child, converted by
			// ChangeText before any comparison.
			List<string> columnNames = new List<string>();
			XmlNode Node = gridNode.FirstChild;
			{
				foreach (XmlNode nodeItem in Node)
				{
					columnNames.Add(ChangeText(nodeItem.Name));
				}
			}
			if (!dt.Columns.Contains("IEFLAG") || !dt.Columns.Contains("MANUALNO") || columnNames.Contains("IEFLAG") || columnNames.Contains("MANUALNO"))
			{
				if (dt.Columns.Contains("IEFLAG") && columnNames.Contains("IEFLAG"))
				{
				}
			}
			if (dt.Columns.Contains("MANUALNO") && dt.Columns.Contains("IMPCODE"))
			{
				if (columnNames.Contains("IMPCODE"))
				{
				}
			}
		}
		catch (Exception ex)
		{
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public string ChangeColumnName(string nodeName, string tableName)
	{
		if (tableName == "RELATIONNO")
		{
			return "";
		}
		return nodeName;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public string ChangeText(string strOld)
	{
		string strSrc = strOld;
		// Each uppercase ASCII letter is replaced everywhere in strSrc by an underscore plus its
		// lowercase form, so "IeFlag" becomes "_ie_flag". A repeated capital is already lowered
		// after its first pass, so it gets no second underscore.
		for (int i = 0; i < strOld.Length; i++)
		{
			if (strOld[i] >= 'A' && strOld[i] <= 'Z')
			{
				strSrc = strSrc.Replace(strOld[i].ToString(), "_" + strOld[i].ToString().ToLower());
			}
		}
		return strSrc;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public string EditColumnName(string nodeName, string m_table_name)
	{
		// Checks run in order and the first match wins; a name that matches none is returned
		// unchanged.
		if (nodeName == "DECLARATIONPORT" && "BELMETRA_ReportModule.View.ExchangeManualExportDentryChangeView".Contains("," + m_table_name + ","))
		{
			return "CIQDECLARCODE";
		}
		if (nodeName == "IEDATE" && (m_table_name == "LB_ExportTaxListHead" || m_table_name == "XXXCCCSSSPPP"))
		{
			return "GENDATAKY";
		}
		if (m_table_name == "LB_ExportTaxListHead" && nodeName == "CUST_SER_NO")
		{
			return "CUSTOMSMANUALSN";
		}
		if (m_table_name == "LB_ExportTaxListHead" && nodeName == "CUST_ORDER_NO")
		{
			return "ASSOCIATEBB";
		}
		// This rename applies whatever the table name is.
		if (nodeName == "REDUCTIONCHARGEMODE")
		{
			return "DECPORTIFRIICUSHORTKY";
		}
		if (m_table_name == "LB_ExportTaxListHead")
		{
			if (nodeName == "DECLARATION")
			{
				return "DECLARATIONPORT";
			}
			if (nodeName == "GOODS_VALUE")
			{
				return "DECGOODSVALUE";
			}
		}
		return nodeName;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void DataTimeColumn_null(DataTable dt)
	{
		try
		{
			// A null table or a table with no rows is left untouched.
			if (dt != null && dt.Rows.Count > 0)
			{
				foreach (DataRow row in dt.Rows)
				{
					foreach (DataColumn col in dt.Columns)
					{
						if (col.DataType != typeof(DateTime) || Convert.IsDBNull(row[col]))
						{
							continue;
						}
						// Only a value whose text round-trips to exactly "1900-1-1 0:00:00"
						// matches; the commas stop partial matches. A null cell is skipped
						// above and left as it is.
						if (",1900-1-1 0:00:00,".Contains("," + Convert.ToDateTime(row[col].ToString()).ToString("yyyy-M-d H:mm:ss") + ","))
						{
							// For these three columns the placeholder date becomes the current
							// time; in every other DateTime column it becomes DBNull.
							if (col.ColumnName == "TOLLPRICEDATE" || col.ColumnName == "PREORDERTOTAL" || col.ColumnName == "COLLECTDATE")
							{
								row[col] = DateTime.Now;
							}
							else
							{
								row[col] = DBNull.Value;
							}
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Upd_BafbFk(Declare item, StringBuilder strMsg)
	{
		DataTable dt = item.table.Tables[0];
		// CopyToDataTable throws when there are no rows, so the empty case must return before the
		// copy.
		if (dt.Rows.Count <= 0)
		{
			return;
		}
		// Select("") takes every row, and CopyToDataTable puts those rows into a separate table
		// for the loop.
		dt = dt.Select("").CopyToDataTable();
		foreach (DataRow row in dt.Rows)
		{
			string bafbNo = row["EBTA001"].ToString();
			decimal bafbBh = Convert.ToDecimal(row["BAFBBH"].ToString());
			if (bafbNo.Trim() == "")
			{
				continue;
			}
			// The first four characters must parse as a number; a shorter or non-numeric value
			// throws here.
			decimal bafbKey = Convert.ToDecimal(bafbNo.Substring(0, 4));
			DataSet ds = tfi2wXBUYY.QueryByID("Bafbentcortn", "ebta001=" + bafbKey.ToString(System.Globalization.CultureInfo.InvariantCulture) + "");
			// No stored row for the key means a new insert; an existing row is updated only when
			// its BAFBBH differs from the incoming value.
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
			{
				tfi2wXBUYY.Insert(bafbBh, bafbNo);
			}
			else if (Convert.ToDecimal(ds.Tables[0].Rows[0]["BAFBBH"].ToString()) != bafbBh)
			{
				tfi2wXBUYY.Update(bafbBh, bafbNo.Substring(0, 4));
			}
		}
		// The message is added once per distinct imErrMsg, padded with ideographic spaces (U+3000)
		// to 13 characters so the labels line up.
		if (!strMsg.ToString().Contains(item.imErrMsg))
		{
			strMsg.Append("" + item.imErrMsg.PadRight(13, '\u3000') + "客户统一编号：" + item.Impcoo.ToString().PadRight(6, ' ') + "核放单编号：");
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Ins_fk_new(Declare dec, StringBuilder strMsg)
	{
		if (dec.table == null || dec.table.Tables.Count == 0 || dec.table.Tables[0].Rows.Count == 0)
		{
			return;
		}
		bool iscpy = false;
		DataTable dt = dec.table.Tables[0];
		// Clone copies only the schema, so temp starts empty and is filled by Merge.
		DataTable temp = dt.Clone();
		try
		{
			if (temp.Columns.Contains("EBTB001"))
			{
				// When EBTB001 exists, rows are merged sorted by it; the guard above ensures at
				// least one row, so CopyToDataTable will not throw.
				temp.Merge(dt.Select("", "EBTB001").CopyToDataTable());
			}
			else
			{
				temp.Merge(dt);
			}
			// Update_vfp sets iscpy, which decides whether a summary line is added below.
			Update_vfp(temp, (string)dec.pk, ref iscpy);
		}
		finally
		{
			if (temp != null)
			{
				temp.Dispose();
			}
		}
		if (iscpy && !strMsg.ToString().Contains(dec.imErrMsg))
		{
			strMsg.Append("" + dec.imErrMsg.PadRight(13, '\u3000') + "客户统一编号：" + dec.Impcoo.ToString().PadRight(6, ' ') + "核放单编号：");
		}
	}
}
}
