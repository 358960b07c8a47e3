/*
 * Turns the first row of a query result into report parameters, one per column and named after the
 * column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Reporting.WinForms;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    /// <summary>
    /// 报表参数：查询结果第一张表第一行的每一列作为一个同名报表参数（值为该列的文本）
    /// </summary>
    public class ReportDataParameterHelper
    {
        public void FillParameters(List<ReportParameter> reports, DataSet ds)
        {
            // A null list, a null or table-less data set, or a first table with no rows adds
            // nothing.
            if (reports == null || ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return;
            }
            DataRow row = ds.Tables[0].Rows[0];
            foreach (DataColumn column in ds.Tables[0].Columns)
            {
                object value = row[column];
                // DBNull becomes an empty string and other values use their Convert.ToString text.
                // The parameters are appended to the list the caller passed in rather than
                // replacing it.
                reports.Add(new ReportParameter(column.ColumnName, value == DBNull.Value ? string.Empty : Convert.ToString(value)));
            }
        }
    }
}
