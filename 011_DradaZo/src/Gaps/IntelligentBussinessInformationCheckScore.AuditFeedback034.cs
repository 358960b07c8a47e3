// Written for the build: the audit-feedback page of 034 (AuditingFeedbackViewModel, through its field LICSzjNSqt)
// calls these and no file holds them. The feedback rows are those of table shyd_fk (entity DetailEntities.SC.shyd_fk);
// values go in as parameters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>the audit feedback rows (the page's declaration-status read)</summary>
        public DataSet GetData()
        {
            return dataOperate.ForIdataReader("select * from shyd_fk");
        }

        /// <summary>the feedback row of one customs code and approval id</summary>
        public object ReadSCFeedbackSpData(string codeId, string spId)
        {
            return dataOperate.SqlQuery("select * from shyd_fk where CODE_ID = ? and SP_ID = ?", new[] { codeId ?? "", spId ?? "" });
        }

        /// <summary>the missing-item explanations (qksmText) already given for one approval id and customs code</summary>
        public object ReadSCFeedbackQksmData(string spId, string codeId)
        {
            return dataOperate.SqlQuery("select * from shyd_fk where SP_ID = ? and CODE_ID = ? and qksmText is not null and qksmText <> ''", new[] { spId ?? "", codeId ?? "" });
        }

        /// <summary>the total amended value of the feedback (column AMEND_VALUE, 0 when there is none)</summary>
        public object ReadInAuditingFeedbackKC()
        {
            return dataOperate.ForIdataReader("select ifnull(sum(cast(OLD_GDSMUNTPRIC_VLU as decimal)), 0) as AMEND_VALUE from shyd_fk");
        }

        /// <summary>the column list of an insert: the table's column names, comma separated</summary>
        public string Get_Table_Columns(DataTable dt)
        {
            return string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }

        /// <summary>the value list of an insert: each value of the row quoted as a SQL literal (NULL for DBNull)</summary>
        public string Get_Table_Values(DataRow dr)
        {
            return string.Join(",", dr.Table.Columns.Cast<DataColumn>().Select(c => dr[c] == DBNull.Value ? "NULL" : "'" + Get_Para_In_SQL(dr[c].ToString()) + "'"));
        }

        /// <summary>a text value made safe inside a quoted SQL literal</summary>
        public string Get_Para_In_SQL(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>a bool value as the 1/0 the tables store, for a quoted SQL literal</summary>
        public string Get_BOOL_Para_In_SQL(string value)
        {
            bool b;
            return bool.TryParse(value, out b) ? (b ? "1" : "0") : Get_Para_In_SQL(value);
        }
    }
}
