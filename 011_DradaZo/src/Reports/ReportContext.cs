using System.Collections.Generic;
using System.Data;
using Microsoft.Reporting.WinForms;

namespace Reports
{
	/// <summary>
	/// Holds one report's settings in private fields behind get/set method pairs; no setter checks
	/// its value, and each field stays null until set.
	/// </summary>
	internal class ReportContext
	{
		private string reportPath;

		/// <summary>
		/// Entries are typed only as object, so nothing here limits what they hold.
		/// </summary>
		private List<object> dataSources;

		private DataSet reportData;

		private string reportName;

		private List<ReportParameter> parameters;

		private string title;

		public string GetReportPath()
		{
			return reportPath;
		}

		public void SetReportPath(string value)
		{
			reportPath = value;
		}

		public List<object> GetDataSources()
		{
			return dataSources;
		}

		public void SetDataSources(List<object> value)
		{
			dataSources = value;
		}

		public DataSet GetReportData()
		{
			return reportData;
		}

		public void SetReportData(DataSet value)
		{
			reportData = value;
		}

		public string GetReportName()
		{
			return reportName;
		}

		public void SetReportName(string value)
		{
			reportName = value;
		}

		/// <summary>
		/// Returns the stored list itself, so changes through the result show up here.
		/// </summary>
		public List<ReportParameter> GetParameters()
		{
			return parameters;
		}

		public void SetParameters(List<ReportParameter> value)
		{
			parameters = value;
		}

		public string GetTitle()
		{
			return title;
		}

		/// <summary>
		/// Replaces only the title.
		/// </summary>
		public void SetTitle(string value)
		{
			title = value;
		}
	}
}
