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
            return "exec " + procedureName + " @" + parameterName + " = " + InvQ(parameterValue);
        }

        /// <summary>开票通知单抬头（kp_tzd）：购方为本企业，销方为供货商</summary>
        public string InsertUpdatezzsfpKptzd(string id, EnterpriceRDXXEntity rdxx, ghs ghsData, gxht gxhtData, string kptzs, decimal je, decimal se, decimal jshj)
        {
            rdxx = rdxx ?? new EnterpriceRDXXEntity();
            ghsData = ghsData ?? new ghs();
            return "delete from kp_tzd where kp_tzd_id = " + InvQ(id) + ";"
                + " insert into kp_tzd (kp_tzd_id, kp_tzd_no, kptzdrq, ghs_id, ghs_mc, gxht_no, gf_mc, gf_nsrsbh, scjydz, lxdh, khh, acc_no, Kptzs_no, je, se, jshj, op_date)"
                + " values (" + InvQ(id) + ", " + InvQ(id) + ", " + InvQ(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + ", " + InvQ(ghsData.ghs_id) + ", " + InvQ(ghsData.ghs_name) + ", "
                + InvQ(gxhtData == null ? null : gxhtData.gxht_no) + ", " + InvQ(rdxx.name) + ", " + InvQ(rdxx.nsrdj_no) + ", " + InvQ(rdxx.address) + ", " + InvQ(rdxx.tel) + ", "
                + InvQ(rdxx.bkname) + ", " + InvQ(rdxx.acc_no) + ", " + InvQ(kptzs) + ", " + InvN(je) + ", " + InvN(se) + ", " + InvN(jshj) + ", " + InvQ(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + ")";
        }

        /// <summary>开票通知单明细（kp_tzd_glxx），关联到通知单 kp_tzd_no</summary>
        public string InsertUpdatezzsfpbgKptzdGl(string kp_tzd_no, kp_tzd_glxx item)
        {
            return InsertLine(item, "kp_tzd_id", kp_tzd_no, null);
        }

        /// <summary>开票汇总单（kp_hzd）；type 为汇总单类型（写入 note）</summary>
        public string InsertUpdatezzsfpbgKphzd(zzsfp fp, string kpid, EnterpriceRDXXEntity rdxx, ghs ghsData, string gxht_no, string kptzs, decimal je, decimal se, decimal jshj, string kp_hzd_no, string kp_tzd_id, string type)
        {
            fp = fp ?? new zzsfp();
            rdxx = rdxx ?? new EnterpriceRDXXEntity();
            ghsData = ghsData ?? new ghs();
            return "delete from kp_hzd where kp_hzd_id = " + InvQ(kpid) + ";"
                + " insert into kp_hzd (kp_hzd_id, kp_hzd_no, kp_tzd_no, kp_tzd_id, fp_no, fp_dm, xfswsbh, gfswsbh, nsrmc, dz, khh, nsrmc2, gxht_no, Kptzs_id, je, se, jshj, note)"
                + " values (" + InvQ(kpid) + ", " + InvQ(string.IsNullOrEmpty(kp_hzd_no) ? kpid : kp_hzd_no) + ", " + InvQ(fp.kp_tzd_no) + ", " + InvQ(kp_tzd_id) + ", "
                + InvQ(fp.fp_no) + ", " + InvQ(fp.fp_dm) + ", " + InvQ(fp.xfswsbh) + ", " + InvQ(fp.gfswsbh) + ", " + InvQ(rdxx.name) + ", " + InvQ(rdxx.address) + ", "
                + InvQ(rdxx.bkname) + ", " + InvQ(ghsData.ghs_name) + ", " + InvQ(gxht_no) + ", " + InvQ(kptzs) + ", " + InvN(je) + ", " + InvN(se) + ", " + InvN(jshj) + ", " + InvQ(type) + ")";
        }

        /// <summary>开票汇总单明细（kp_tzd_glxx），关联到汇总单 kpid；code 为关联类型（写入 note）</summary>
        public string InsertUpdatezzsfpGlKphzd(string kpid, kp_tzd_glxx item, string code)
        {
            return InsertLine(item, "kp_hzd_id", kpid, code);
        }

        private static string InsertLine(kp_tzd_glxx item, string linkColumn, string linkValue, string note)
        {
            if (string.IsNullOrEmpty(item.uuid))
            {
                item.uuid = Guid.NewGuid().ToString();
            }
            return "delete from kp_tzd_glxx where uuid = " + InvQ(item.uuid) + ";"
                + " insert into kp_tzd_glxx (uuid, " + linkColumn + ", ghs_id, xh, bgd_no, gxht_no, cmname, cmcode, ggxh, unit, fp_no, sl, pri, je, se, jghj, tsl, tse, note, op_date)"
                + " values (" + InvQ(item.uuid) + ", " + InvQ(linkValue) + ", " + InvQ(item.ghs_id) + ", " + InvQ(item.xh) + ", " + InvQ(item.bgd_no) + ", " + InvQ(item.gxht_no) + ", "
                + InvQ(item.cmname) + ", " + InvQ(item.cmcode) + ", " + InvQ(item.ggxh) + ", " + InvQ(item.unit) + ", " + InvQ(item.fp_no) + ", "
                + InvN(item.sl) + ", " + InvN(item.pri) + ", " + InvN(item.je) + ", " + InvN(item.se) + ", " + InvN(item.jghj) + ", " + InvN(item.tsl) + ", " + InvN(item.tse) + ", "
                + InvQ(note ?? item.note) + ", " + InvQ(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + ")";
        }

        private static string InvQ(object value)
        {
            return value == null ? "null" : "'" + value.ToString().Replace("'", "''") + "'";
        }

        private static string InvN(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
