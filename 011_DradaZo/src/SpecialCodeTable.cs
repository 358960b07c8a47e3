/*
 * Builds small in-memory DataSets whose single table serves as a code list or as sample data. Most
 * methods create a table with a string Id primary key, label columns through Caption and add fixed
 * rows keyed by new GUIDs. They then merge the table into a fresh DataSet and rename Tables[0] so
 * callers can find it by name. No state is kept between calls, so each call returns new objects
 * with new Id values. BuildCodeDataSetA instead names its table on construction, adds it directly
 * and leaves it empty.
 */
using System;
using System.Data;

namespace DradaZo
{
    public class SpecialCodeTable
    {
        public DataSet Get_qszdlb_mb()
        {

            DataSet dsData = new DataSet();

            DataTable dtData = new DataTable();

            dtData.Columns.Add("Id", typeof(String));
            dtData.Columns.Add("GajgJbr", typeof(String));
            dtData.Columns.Add("GajgCbrq", typeof(String));

            // With Id as the primary key, adding a row whose Id already exists or is null throws,
            // so each row gets a fresh GUID.
            dtData.PrimaryKey = new DataColumn[] { (DataColumn)dtData.Columns["Id"] };
            
            // Captions only set display labels; code reading the rows still uses the column names
            // GajgJbr and GajgCbrq.
            dtData.Columns["GajgJbr"].Caption = "公安机关承办人";
            dtData.Columns["GajgCbrq"].Caption = "公安机关承办日期";

            dtData.Rows.Add
            (
                 Guid.NewGuid().ToString(),
                "J005H60KJ004IP91J178G5C29A14529420181129",
                "2018-11-29"
            );

            dtData.Rows.Add
            (
                 Guid.NewGuid().ToString(),
                "K308J47BO10186E3K47EA6477C1512820181130",
                "2018-11-12"
            );

            dsData.Merge(dtData);

            // Renaming through Tables[0] works because the merged table is the only table in this
            // new DataSet.
            dsData.Tables[0].TableName = "qszdlb";//这句很重要

            return dsData;
        }
        /// <summary>
        /// 诱发因素表 (the one table of 010's repeat Model/SpecialCodeTable.cs that this copy
        /// lacked; the tlhy dialog fills its yslb list from it).
        /// </summary>
        public DataSet Get_yslb_mb()
        {
            DataSet ds = new DataSet();
            DataTable dt_yflx = new DataTable();
            dt_yflx.Columns.Add("ID", typeof(string));
            // ID is made the primary key before the other two columns are added; rows then fill
            // ID, TABLENAME and NAME in that order.
            dt_yflx.PrimaryKey = new DataColumn[] { dt_yflx.Columns["ID"] };
            dt_yflx.Columns.Add("TABLENAME", typeof(string));
            dt_yflx.Columns["TABLENAME"].Caption = "诱发因素编码";
            dt_yflx.Columns.Add("NAME", typeof(string));
            dt_yflx.Columns["NAME"].Caption = "诱发因素名称";
            // The B format wraps each GUID in braces, unlike the other methods here, which use the
            // default format without them.
            dt_yflx.Rows.Add(Guid.NewGuid().ToString("B"), "DIC_QSTYPE_PTSJ", "诱发因素");
            dt_yflx.Rows.Add(Guid.NewGuid().ToString("B"), "DIC_ETT", "诱发因素类型");
            ds.Merge(dt_yflx);
            ds.Tables[0].TableName = "YFYSLB";
            return ds;
        }

        public DataSet Get_gjyslb_mb()
        {

            DataSet dsData = new DataSet();

            DataTable dtData = new DataTable();

            dtData.Columns.Add("Id", typeof(String));
            dtData.Columns.Add("SQZD", typeof(String));
            dtData.Columns.Add("QZDM", typeof(String));

            dtData.PrimaryKey = new DataColumn[] { (DataColumn)dtData.Columns["Id"] };

            dtData.Columns["SQZD"].Caption = "歌词";
            dtData.Columns["QZDM"].Caption = "歌星";

            // The <BR> sequences are stored as plain text; DataTable does not interpret them.
            dtData.Rows.Add
            (
                 Guid.NewGuid().ToString(),
                "江南 <BR> 每逢下雨天 路面积水湾 ",
                "华语"
            );

            dtData.Rows.Add
            (
                 Guid.NewGuid().ToString(),
                "岭南 <BR> 每逢下雨天 路面积水湾 ",
                "华语"
            );

            dsData.Merge(dtData);

            dsData.Tables[0].TableName = "yslbcl";//这句很重要

            return dsData;
        }
        public DataSet Get_kyqshjlb_mb()
        {

            DataSet dsData = new DataSet();

            DataTable dtData = new DataTable();

            dtData.Columns.Add("Id", typeof(String));
            dtData.Columns.Add("CRATOR_NAME", typeof(String));
            dtData.Columns.Add("QZDM", typeof(String));

            dtData.PrimaryKey = new DataColumn[] { (DataColumn)dtData.Columns["Id"] };

            dtData.Columns["CRATOR_NAME"].Caption = "歌星";
            dtData.Columns["QZDM"].Caption = "颜色";
            // Eight rows follow; QZDM holds free text in some rows and comma-separated number
            // strings in others, all typed as String.
            dtData.Rows.Add
            (
                 Guid.NewGuid().ToString(),
                "wangba",
                "新中工 ProValue倾力 首席推荐销售顾问全国销熐排行榜冠军顾全国销售排行榜冠军新中工 ProValue倾力 首席推荐销售顾全国销售排行榜冠军新中工 ProValue倾力 首席推荐销售顾问全国销售排行榜冠军问全国销售排行榜冠军"
            );
            dtData.Rows.Add
            (
                 Guid.NewGuid().ToString(),
                "zhangsan",
                "255,255,255"
            );
            dtData.Rows.Add
            (
                 Guid.NewGuid().ToString(),
                "jieke",
                "255,255,255"
            );
            dtData.Rows.Add
            (
                 Guid.NewGuid().ToString(),
                "name4",
                "value4"
            );
            dtData.Rows.Add
            (
                 Guid.NewGuid().ToString(),
                "name5",
                "value5"
            );
            dtData.Rows.Add
            (
                 Guid.NewGuid().ToString(),
                "name6",
                "value6"
            );
            dtData.Rows.Add
            (
                 Guid.NewGuid().ToString(),
                "name7",
                "value7"
            );
            dtData.Rows.Add
            (
                 Guid.NewGuid().ToString(),
                "name8",
                "value8"
            );
            dsData.Merge(dtData);

            dsData.Tables[0].TableName = "kyqshjl";//这句很重要

            return dsData;
        }
    
        /// <summary>
        /// Code table A (declaration names by code) that PrintReportList reads for basic table 1: the table
        /// with its columns; no codes are listed anywhere in the repository, so it holds no rows.
        /// </summary>
        public DataSet BuildCodeDataSetA()
        {
            DataSet dsData = new DataSet();
            // Naming the table here and adding it with Tables.Add, rather than Merge, puts this
            // table instance itself into the DataSet, so no rename step is needed.
            DataTable dtData = new DataTable("codeA");
            dtData.Columns.Add("Id", typeof(String));
            dtData.Columns.Add("Code", typeof(String));
            dtData.Columns.Add("Name", typeof(String));
            dtData.PrimaryKey = new DataColumn[] { dtData.Columns["Id"] };
            dsData.Tables.Add(dtData);
            // The table has no rows, so readers get columns Id, Code and Name with an empty row
            // set.
            return dsData;
        }
}
}
