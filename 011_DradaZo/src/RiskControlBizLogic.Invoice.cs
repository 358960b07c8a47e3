/*
 * Produces the SQL text for saving invoice data: notice headers and summary sheets with their
 * lines, procedure calls, deletes, and statements read from files. It also passes queries and
 * executions through to the data layer. Statements are plain strings built by concatenation. Text
 * values go through InvQ (quoted, single quotes doubled, null as SQL null) and decimals go through
 * InvN (invariant culture). Each save statement deletes the row with the same key before inserting
 * it, so running it again replaces the row instead of duplicating it. The crediting summary
 * overload maps a supplier record onto a GhsRecord and hands it to the GhsRecord overload.
 */
using System;
using System.Globalization;
using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;

namespace DradaZo
{
    /// <summary>
    /// The statements the invoice form of 034 (AddedValueTaxInvoiceVM) collects for its save: the invoice
    /// notice header (kp_tzd) with its lines (kp_tzd_glxx), the summary sheet (kp_hzd) with its lines, and
    /// a stored-procedure call. Each "InsertUpdate" statement replaces the row of the same key (delete, then
    /// insert); the caller runs the list together through UserDefineExecute. The caller hands values, not
    /// parameters, so they are quoted here with their single quotes doubled.
    /// </summary>
    public partial class RiskControlBizLogic
    {
        /// <summary>执行一条语句，返回受影响的行数</summary>
        public int ExecuteNonQuery(string sql)
        {
            return dataOperate.ExecuteSql(sql);
        }

        /// <summary>存储过程调用语句：exec 过程名 @参数名 = '值'</summary>
        public string GetProcedureCommand(string procedureName, string parameterName, string parameterValue)
        {
            // Only the value is quoted. The procedure and parameter names go in as given. For
            // example, ("p", "id", "a'b") gives exec p @id = 'a''b', and a null value gives exec p
            // @id = null.
            return "exec " + procedureName + " @" + parameterName + " = " + InvQ(parameterValue);
        }

        /// <summary>开票通知单抬头（kp_tzd）：购方为本企业，销方为供货商</summary>
        public string InsertUpdatezzsfpKptzd(string id, EnterpriceRDXXEntity rdxx, ghs ghsData, gxht gxhtData, string kptzs, decimal je, decimal se, decimal jshj)
        {
            // Null records are swapped for new instances, so the field reads below do not throw.
            // Whatever those empty instances hold is written.
            rdxx = rdxx ?? new EnterpriceRDXXEntity();
            ghsData = ghsData ?? new ghs();
            // id fills both kp_tzd_id and kp_tzd_no. The date and op_date come from two separate
            // DateTime.Now reads. A null gxhtData writes SQL null for gxht_no.
            return "delete from kp_tzd where kp_tzd_id = " + InvQ(id) + ";"
                + " insert into kp_tzd (kp_tzd_id, kp_tzd_no, kptzdrq, ghs_id, ghs_mc, gxht_no, gf_mc, gf_nsrsbh, scjydz, lxdh, khh, acc_no, Kptzs_no, je, se, jshj, op_date)"
                + " values (" + InvQ(id) + ", " + InvQ(id) + ", " + InvQ(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + ", " + InvQ(ghsData.ghs_id) + ", " + InvQ(ghsData.ghs_name) + ", "
                + InvQ(gxhtData == null ? null : gxhtData.gxht_no) + ", " + InvQ(rdxx.name) + ", " + InvQ(rdxx.nsrdj_no) + ", " + InvQ(rdxx.address) + ", " + InvQ(rdxx.tel) + ", "
                + InvQ(rdxx.bkname) + ", " + InvQ(rdxx.acc_no) + ", " + InvQ(kptzs) + ", " + InvN(je) + ", " + InvN(se) + ", " + InvN(jshj) + ", " + InvQ(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + ")";
        }

        /// <summary>开票通知单明细（kp_tzd_glxx），关联到通知单 kp_tzd_no</summary>
        public string InsertUpdatezzsfpbgKptzdGl(string kp_tzd_no, kp_tzd_glxx item)
        {
            // The value passed as kp_tzd_no is written into the line's kp_tzd_id column. The
            // line's own note is kept because no override is passed.
            return InsertLine(item, "kp_tzd_id", kp_tzd_no, null);
        }

        /// <summary>开票汇总单（kp_hzd）；type 为汇总单类型（写入 note）</summary>
        public string InsertUpdatezzsfpbgKphzd(zzsfp fp, string kpid, EnterpriceRDXXEntity rdxx, ghs ghsData, string gxht_no, string kptzs, decimal je, decimal se, decimal jshj, string kp_hzd_no, string kp_tzd_id, string type)
        {
            fp = fp ?? new zzsfp();
            rdxx = rdxx ?? new EnterpriceRDXXEntity();
            ghsData = ghsData ?? new ghs();
            // When kp_hzd_no is empty, kpid is used as the summary number too. type goes into the
            // note column.
            return "delete from kp_hzd where kp_hzd_id = " + InvQ(kpid) + ";"
                + " insert into kp_hzd (kp_hzd_id, kp_hzd_no, kp_tzd_no, kp_tzd_id, fp_no, fp_dm, xfswsbh, gfswsbh, nsrmc, dz, khh, nsrmc2, gxht_no, Kptzs_id, je, se, jshj, note)"
                + " values (" + InvQ(kpid) + ", " + InvQ(string.IsNullOrEmpty(kp_hzd_no) ? kpid : kp_hzd_no) + ", " + InvQ(fp.kp_tzd_no) + ", " + InvQ(kp_tzd_id) + ", "
                + InvQ(fp.fp_no) + ", " + InvQ(fp.fp_dm) + ", " + InvQ(fp.xfswsbh) + ", " + InvQ(fp.gfswsbh) + ", " + InvQ(rdxx.name) + ", " + InvQ(rdxx.address) + ", "
                + InvQ(rdxx.bkname) + ", " + InvQ(ghsData.ghs_name) + ", " + InvQ(gxht_no) + ", " + InvQ(kptzs) + ", " + InvN(je) + ", " + InvN(se) + ", " + InvN(jshj) + ", " + InvQ(type) + ")";
        }

        /// <summary>开票汇总单明细（kp_tzd_glxx），关联到汇总单 kpid；code 为关联类型（写入 note）</summary>
        public string InsertUpdatezzsfpGlKphzd(string kpid, kp_tzd_glxx item, string code)
        {
            // A non-null code replaces item.note in the stored row. A null code keeps the line's
            // own note.
            return InsertLine(item, "kp_hzd_id", kpid, code);
        }

        /// <summary>
        /// Shared by notice lines and summary lines. Only the link column name and value differ,
        /// and both go into kp_tzd_glxx.
        /// </summary>
        private static string InsertLine(kp_tzd_glxx item, string linkColumn, string linkValue, string note)
        {
            // A missing uuid is generated and written back onto item. The caller then holds the
            // key, so a repeat call deletes and reinserts the same row instead of adding a second
            // one.
            if (string.IsNullOrEmpty(item.uuid))
            {
                item.uuid = Guid.NewGuid().ToString();
            }
            // The delete runs before the insert in the same text, which makes the statement an
            // upsert on uuid. All seven numeric fields are written through InvN.
            return "delete from kp_tzd_glxx where uuid = " + InvQ(item.uuid) + ";"
                + " insert into kp_tzd_glxx (uuid, " + linkColumn + ", ghs_id, xh, bgd_no, gxht_no, cmname, cmcode, ggxh, unit, fp_no, sl, pri, je, se, jghj, tsl, tse, note, op_date)"
                + " values (" + InvQ(item.uuid) + ", " + InvQ(linkValue) + ", " + InvQ(item.ghs_id) + ", " + InvQ(item.xh) + ", " + InvQ(item.bgd_no) + ", " + InvQ(item.gxht_no) + ", "
                + InvQ(item.cmname) + ", " + InvQ(item.cmcode) + ", " + InvQ(item.ggxh) + ", " + InvQ(item.unit) + ", " + InvQ(item.fp_no) + ", "
                + InvN(item.sl) + ", " + InvN(item.pri) + ", " + InvN(item.je) + ", " + InvN(item.se) + ", " + InvN(item.jghj) + ", " + InvN(item.tsl) + ", " + InvN(item.tse) + ", "
                + InvQ(note ?? item.note) + ", " + InvQ(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + ")";
        }

        /// <summary>
        /// 商品编码表的查询语句（开票通知页按它读取商品编码列表，交给 QueryData）
        /// </summary>
        public string ConnectionName
        {
            get { return "select * from cmcode"; }
        }

        /// <summary>删除语句：value 由调用方给出（已加引号）</summary>
        public string GetDeleteSql(string tableName, string columnName, string value)
        {
            // The table and column names are concatenated unquoted, alongside the already-quoted
            // value.
            return "delete from " + tableName + " where " + columnName + " = " + value;
        }

        /// <summary>
        /// 程序目录 Sql 文件夹中的语句文件（名称可带方括号），其中的 @参数名 以调用方给出的值替换；文件不存在时为空串
        /// </summary>
        public string UserDefineSql(string sqlFileName, string parameterName, string parameterValue)
        {
            // Trim removes brackets only at the two ends of the name, so "[a.sql]" becomes
            // "a.sql".
            string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sql", sqlFileName.Trim('[', ']'));
            if (!System.IO.File.Exists(path))
            {
                return string.Empty;
            }
            // Every occurrence of "@" plus the name is replaced as plain text, with no quoting.
            // With parameterName "id", the text "@idx" also becomes the value followed by "x".
            return System.IO.File.ReadAllText(path).Replace("@" + parameterName, parameterValue);
        }

        /// <summary>单值查询</summary>
        public object ExecuteScalar(string sql)
        {
            return GetSclareData(sql);
        }

        /// <summary>流水号加一（同 Calculation_sbno）</summary>
        public string GetNextSerialNo(string serialNo)
        {
            return Calculation_sbno(serialNo);
        }

        /// <summary>
        /// 冲红汇总单语句，购货方为供货商记录（ghs）：其名称、税号、地址电话、开户行账号作为购货方信息
        /// </summary>
        public string GetInsertHzdNewData(string fp_no, string fp_dm, DateTime kprq, string hzd_id,
            EnterpriceRDXXEntity rdxx, ghs ghsData, string kptzs, decimal Sum_je,
             decimal Sum_se, decimal jshjXx, String kp_hzd_no, String kp_tzd_id, string Tabname, string gxht_no)
        {
            // With no supplier, the record is sent with the field values a new GhsRecord carries.
            GhsRecord record = new GhsRecord();
            if (ghsData != null)
            {
                // The supplier name is preferred. nsrmc is used only when ghs_name is empty.
                record.ghmc = string.IsNullOrEmpty(ghsData.ghs_name) ? ghsData.nsrmc : ghsData.ghs_name;
                record.nsrsbh = ghsData.nsrdj_no;
                record.fpSh = ghsData.nsrdj_no;
                // Address and phone are joined with a space and trimmed, so an empty phone gives
                // just the address. The bank and account are handled the same way.
                record.fpDz = (ghsData.ghs_addr + " " + ghsData.ghs_tel).Trim();
                record.fpKhyh = (ghsData.seler_khh + " " + ghsData.seler_zh).Trim();
            }
            return GetInsertHzdNewData(fp_no, fp_dm, kprq, hzd_id, rdxx, record, kptzs, Sum_je, Sum_se, jshjXx, kp_hzd_no, kp_tzd_id, Tabname, gxht_no);
        }

        private static string InvQ(object value)
        {
            // For example, O'Neil becomes 'O''Neil'. Non-string values are turned into text with
            // their own ToString.
            return value == null ? "null" : "'" + value.ToString().Replace("'", "''") + "'";
        }

        private static string InvN(decimal value)
        {
            // Invariant culture keeps "." as the decimal separator under any user culture, and
            // decimal keeps its scale: 12.50m is written as 12.50.
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
