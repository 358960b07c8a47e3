/*
 * Builds small in-memory lookup tables of table codes and names, each returned in its own new
 * DataSet. Every method follows the same steps: define a three-column table (ID as primary key,
 * then TABLENAME and NAME with display captions), add fixed rows, merge the table into an empty
 * DataSet and rename it. Row IDs are new GUIDs on every call, so two calls never return matching
 * IDs even though their TABLENAME and NAME values are the same. No state is shared between
 * methods, and they can be called in any order.
 */
using System;
using System.Data;


namespace ETRIMP_DetailCollectingApp.Model
{
    public class SpecialCodeTable
    {
        #region 数据可能来源表：因果链列表；因果链类型表；事件类型表
        public DataSet Get_yslb_mb()
        {
            DataSet ds = new DataSet();

            //诱发因素临时表
            DataTable dt_yflx = new DataTable();
            dt_yflx.Columns.Add("ID", typeof(string));
            // The primary key makes ID unique, so a repeated ID would make Rows.Add throw; fresh
            // GUIDs avoid that in practice.
            dt_yflx.PrimaryKey = new DataColumn[] { dt_yflx.Columns["ID"] };
            dt_yflx.Columns.Add("TABLENAME", typeof(string));
            dt_yflx.Columns["TABLENAME"].Caption = "诱发因素编码";
            dt_yflx.Columns.Add("NAME", typeof(string));
            dt_yflx.Columns["NAME"].Caption = "诱发因素名称";
            // Values are positional and must follow the column order ID, TABLENAME, NAME; the "B"
            // format writes the GUID as hyphenated hex digits inside braces.
            dt_yflx.Rows.Add(Guid.NewGuid().ToString("B"), "DIC_QSTYPE_PTSJ", "诱发因素");
            dt_yflx.Rows.Add(Guid.NewGuid().ToString("B"), "DIC_ETT", "诱发因素类型");
            ds.Merge(dt_yflx);
            // The DataSet starts empty, so after the merge it holds exactly one table and index 0
            // is that table; the name is set on the DataSet's table, not on dt_yflx.
            ds.Tables[0].TableName = "YFYSLB";

            return ds;
        }

        public DataSet Get_gjyslb_mb()
        {
            DataSet ds = new DataSet();

            DataTable dt_gjyslb = new DataTable();
            dt_gjyslb.Columns.Add("ID", typeof(string));
            dt_gjyslb.PrimaryKey = new DataColumn[] { dt_gjyslb.Columns["ID"] };
            dt_gjyslb.Columns.Add("TABLENAME", typeof(string));
            dt_gjyslb.Columns["TABLENAME"].Caption = "关键因素编码";
            dt_gjyslb.Columns.Add("NAME", typeof(string));
            dt_gjyslb.Columns["NAME"].Caption = "关键因素名称";
            dt_gjyslb.Rows.Add(Guid.NewGuid().ToString("B"), "DIC_QSTYPE_PTSJ", "关键因素");
            dt_gjyslb.Rows.Add(Guid.NewGuid().ToString("B"), "DIC_ETT", "关键因素类型");
            ds.Merge(dt_gjyslb);
            ds.Tables[0].TableName = "GJYSLB";

            return ds;
        }

        public DataSet Get_kyqshjlb_mb()
        {
            DataSet ds = new DataSet();

            //形成地灾判据临时表
            DataTable dt_zdqs = new DataTable();
            dt_zdqs.Columns.Add("ID", typeof(string));
            dt_zdqs.PrimaryKey = new DataColumn[] { dt_zdqs.Columns["ID"] };
            dt_zdqs.Columns.Add("TABLENAME", typeof(string));
            dt_zdqs.Columns["TABLENAME"].Caption = "判据编码";
            dt_zdqs.Columns.Add("NAME", typeof(string));
            dt_zdqs.Columns["NAME"].Caption = "判据名称";
            // This template has eight rows, and two of its TABLENAME values, YFYSLB and GJYSLB,
            // equal the table names given by the first two methods.
            dt_zdqs.Rows.Add(Guid.NewGuid().ToString("B"), "DIC_QSTYPE_PTSJ", "形成地质灾害判据特征");
            dt_zdqs.Rows.Add(Guid.NewGuid().ToString("B"), "DIC_ETT", "形成地灾编码");
            dt_zdqs.Rows.Add(Guid.NewGuid().ToString("B"), "HCJL_ZDQS", "形成地灾判据");
            dt_zdqs.Rows.Add(Guid.NewGuid().ToString("B"), "HCJL_TMP", "核查记录");
            dt_zdqs.Rows.Add(Guid.NewGuid().ToString("B"), "GCLCODE", "因果链编码");
            dt_zdqs.Rows.Add(Guid.NewGuid().ToString("B"), "YFYSLB", "诱发因素类别");
            dt_zdqs.Rows.Add(Guid.NewGuid().ToString("B"), "GJYSLB", "关键因素类别");
            dt_zdqs.Rows.Add(Guid.NewGuid().ToString("B"), "TYJC", "统一简称");
            ds.Merge(dt_zdqs);
            // The table is named HCJL_TMP, the same text as one of its own TABLENAME values.
            ds.Tables[0].TableName = "HCJL_TMP";

            return ds;
        }

        public DataSet Get_qszdlb_mb()
        {
            DataSet ds = new DataSet();

            DataTable dt_zdlx = new DataTable();
            dt_zdlx.Columns.Add("ID",typeof(string));
            dt_zdlx.PrimaryKey = new DataColumn[] { dt_zdlx.Columns["ID"] };
            dt_zdlx.Columns.Add("TABLENAME", typeof(string));
            dt_zdlx.Columns["TABLENAME"].Caption = "字典表名";
            dt_zdlx.Columns.Add("NAME", typeof(string));
            dt_zdlx.Columns["NAME"].Caption = "字典名称";

            //排查时间
            dt_zdlx.Rows.Add(Guid.NewGuid().ToString("B"), "DIC_QSTYPE_PTSJ", "排查时间");

            //险灾类型
            dt_zdlx.Rows.Add(Guid.NewGuid().ToString("B"), "DIC_ETT", "险灾类型");

            ds.Merge(dt_zdlx);
            // Same steps as the other methods, with two rows, giving one table named QSZDLB.
            ds.Tables[0].TableName = "QSZDLB";

            return ds;
        }
        #endregion
    }
}
