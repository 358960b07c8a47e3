/*
 * Supplies InvoiceDataLogic with SQL for invoice and declaration-document records. Some methods
 * run a query through dataOperate or a new DataOperate and return a DataTable, DataSet, list,
 * count or scalar. The SJTq_ methods and GetInsertBgdDate only return text for the caller to run
 * or embed. Statements are built by concatenation or string.Format from Const_ constants, the
 * declare-system type in GlobalSystemParam and caller fragments. Only values passed through
 * EscapeSqlLiteral have their quotes doubled; parameters such as where and cmcode go in as raw
 * SQL. Several texts refer to an alias fplist, so they only work inside a query that defines it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Entities.InvoiceEntities;
using Entities;
using System.Data;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common;


namespace SeldaLix
{
    public partial class InvoiceDataLogic
    {
       
        /// <summary>
        /// 修改随附单证的发送状态
        /// </summary>
        /// <param name="FpGlBgd">返回</param>
        /// <param name="DkzzGlBgd">返回</param>
        /// <returns>int</returns>
        private int UpdateInvoiceRecords(Dictionary<string, Dictionary<string, object>> FpGlBgd, Dictionary<string, Dictionary<string, object>> DkzzGlBgd)
        {
            // num counts only rows updated in kh_ddbgd; the WT_KHBANBGD updates in the first loop
            // run but are not added to it.
            var num = 0;
            // One condition list is reused and cleared before every row, so each update carries
            // exactly one equality condition.
            List<Tuple<string, QueryCondition, object>> tupleList = new List<Tuple<string, QueryCondition, object>>();
            //返回是发票使用菜单的随附单证
            foreach (Dictionary<string, object> d in FpGlBgd.Values)
            {
                tupleList.Clear();
                // Rows match on uniqueValue, which is bgd_no followed by bgd_seq, e.g. "B001" and
                // "2" give "B0012". The dictionary itself is passed as the column values, and a
                // missing bgd_no or bgd_seq key throws KeyNotFoundException.
                tupleList.Add(new Tuple<string, QueryCondition, object>("uniqueValue", QueryCondition.eq, d["bgd_no"].ToString() + d["bgd_seq"].ToString()));
                dataOperate.Update("WT_KHBANBGD", d, tupleList.ToArray());
            }
            //删除报关单随附单证或者返回不是发票使用菜单的随附单证
            foreach (Dictionary<string, object> d in DkzzGlBgd.Values)
            {
                tupleList.Clear();
                // kh_ddbgd rows are keyed by pk_ddbgd, built from bgd_no followed by fp_no.
                tupleList.Add(new Tuple<string, QueryCondition, object>("pk_ddbgd", QueryCondition.eq, d["bgd_no"].ToString() + d["fp_no"].ToString()));
                num += dataOperate.Update("kh_ddbgd", d, tupleList.ToArray());
            }
            return num;
        }



        /// <summary>
        /// Picks one of four queries from isCheckPass and isDlzm and returns the first table of the
        /// result. The read goes through a new DataOperate instead of the shared dataOperate field.
        /// </summary>
        public DataTable GetTemplateDownloadBgdInfo(bool isCheckPass, bool isDlzm = false)
        {
            string sql;
            if (isCheckPass)
            {
                // Checked with isDlzm: WT_KHBANBGD rows with no DLZM, BGD_TYPE '3' and one of six
                // FP_FLAG values, with RECORD_FLAG equal to the SBT or ZZ constant for the current
                // declare-system type. Checked without isDlzm: temp rows with RS_STS '1' whose
                // DLZM is not one of two ZZ codes. NOT IN also drops rows whose DLZM is NULL, and
                // rownum = 1 caps the correlated count, so flag is 0 or 1.
                if (isDlzm)
                    sql = string.Format("SELECT * FROM " + Const_TableName.WT_KHBANBGD + " WHERE RECORD_FLAG = '{0}' and DLZM IS NULL AND (FP_FLAG = '" + Const_ExcellEntry.EXPORT + "' OR FP_FLAG = '" + Const_ExcellEntry.IMPORT + "' OR FP_FLAG = '" + Const_ExcellEntry.JAPANTYPE + "' OR FP_FLAG = '" + Const_ExcellEntry.ZZIMPORT + "'  OR FP_FLAG = '" + Const_ExcellEntry.ZZEXPORT + "'  OR FP_FLAG = '" + Const_ExcellEntry.ZZJAPANTYPE + "') and BGD_TYPE='3' ", GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SBT ? Const_VERSIONTYPE.SBT : Const_VERSIONTYPE.ZZ);
                else
                    sql = "SELECT a.*,(select count(1) from kh_ddbgd where fp_no=a.fp_no and bgd_type='2' and rownum=1) flag  FROM " + Const_TableName.WT_KCTEMPBANGD + " a WHERE RS_STS = '1' AND DLZM  not in ('" + Const_ZZDLZM.CLCXYD_ZZ + "','" + Const_ZZDLZM.KGCERTELE_HZ + "') ";
            }
            else
            {
                // Unchecked with isDlzm: the same FP_FLAG and version filters on the temp table,
                // without the DLZM and BGD_TYPE tests. Unchecked without isDlzm: every temp row
                // with RS_STS '1'.
                if (isDlzm)
                    sql = string.Format("SELECT * FROM " + Const_TableName.WT_KCTEMPBANGD + " WHERE RECORD_FLAG = '{0}' AND (FP_FLAG = '" + Const_ExcellEntry.EXPORT + "' OR FP_FLAG = '" + Const_ExcellEntry.IMPORT + "' OR FP_FLAG = '" + Const_ExcellEntry.JAPANTYPE + "' OR FP_FLAG = '" + Const_ExcellEntry.ZZIMPORT + "'  OR FP_FLAG = '" + Const_ExcellEntry.ZZEXPORT + "'  OR FP_FLAG = '" + Const_ExcellEntry.ZZJAPANTYPE + "')", GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SBT ? Const_VERSIONTYPE.SBT : Const_VERSIONTYPE.ZZ);
                else
                    sql = "SELECT * FROM " + Const_TableName.WT_KCTEMPBANGD + " WHERE RS_STS = '1' ";
            }
           return new DataOperate().GetDataSetString(sql).Tables[0];
        }
        #region 不用上传单证的发票 查询

        public DataTable GetTempBgdNoCkbgdFp()
        {
            // Joins temp rows to wt_declhead and adds chkhead = baograndanno || fp_no. Both
            // branches need chk_baogao_flag 'N', declaration_flag 'Y' and rs_sts '6' or '9'; they
            // differ in how cm matches. For dlzm 'CLCXYD', cm must equal the first two characters
            // of bgd_no plus file_seq (Oracle's substr treats start 0 as 1), so "AB123" with
            // file_seq "7" needs cm "AB7". For the two ZZ codes, cm must equal baograndanno ||
            // fp_no.
            string sql;
            //租赁无纸 增加资料审核状态 = 9 的数据处理
            sql = "SELECT tem.*, declh.baograndanno || declh.fp_no  chkhead FROM wt_kctempbangd tem, wt_declhead declh WHERE ((tem.dlzm = 'CLCXYD' and tem.chk_baogao_flag = 'N' and tem.declaration_flag = 'Y' and (tem.rs_sts = '6' or tem.rs_sts = '9') and substr(tem.bgd_no, 0, 2) || declh.file_seq = tem.cm) OR (((tem.dlzm = '" + Const_ZZDLZM.CLCXYD_ZZ + "'  or tem.dlzm = '" + Const_ZZDLZM.KGCERTELE_HZ + "') and tem.chk_baogao_flag = 'N' and tem.declaration_flag = 'Y' and (tem.rs_sts = '6' or tem.rs_sts = '9') and declh.baograndanno || declh.fp_no = tem.cm))) ";

            return new DataOperate().GetDataSetString(sql).Tables[0];
        }
        #endregion



        /// <summary>
        /// 获取重新编辑发票抵扣直批
        /// </summary>
        /// <param name="itemNo">itemNo</param>
        /// <param name="zyfpno">zyfpno</param>
        /// <returns>string</returns>
        public string Getfp_flag(string itemNo, string zyfpno)
        {
            // A null argument becomes an empty literal, since the string overload returns null and
            // string.Format writes null as nothing.
            var sql = string.Format("select fp_flag from kh_ddbgd where bgd_no= '{0}' and fp_no= '{1}'", EscapeSqlLiteral(itemNo), EscapeSqlLiteral(zyfpno)); 
            var obj = dataOperate.GetSclareData(sql);
            // If GetSclareData hands back DBNull for a NULL column, its ToString gives an empty
            // string, not null.
            if (obj != null)
            {
                return obj.ToString();
            }
            return null;
        }

        /// <summary>
        /// 获取批量保存、删除用数据
        /// </summary>
        /// <param name="zyfp_no">zyfp_no</param>
        /// <param name="fp_flag">fp_flag</param>
        /// <returns>IList</returns>
        public IList<BatchDocumentsInvoice> GetFPDListGroupby(string zyfp_no, string fp_flag)
        {
            // GROUP BY leaves one row per (fp_no, bgd_no) pair, and bgd_no comes back under the
            // name document_number.
            string sql = "SELECT fp_no, bgd_no AS document_number FROM kh_ddbgd WHERE fp_no = '" + EscapeSqlLiteral(zyfp_no) + "' AND fp_flag = '" + EscapeSqlLiteral(fp_flag) + "' GROUP BY fp_no, bgd_no";
            return dataOperate.QueryData<BatchDocumentsInvoice>(sql);
        }

        /// <summary>
        /// 查询批改单证信息
        /// </summary>
        /// <param name="cmcode">cmcode</param>
        /// <returns>IList</returns>
        public IList<T> SpdmBatchModifyingQueryData<T>(string cmcode)
        {
            // cmcode is a whole SELECT statement, not a code, and the filter is appended with AND,
            // so cmcode must already end in a WHERE condition. "SELECT * FROM t WHERE x = 1"
            // becomes "SELECT * FROM t WHERE x = 1 AND document_number LIKE '4%'". That statement
            // is then wrapped as a subquery and narrowed to the listed columns.
            string sqlFalg = string.Format(cmcode + " AND document_number LIKE '{0}%'", "4");
            string orac = "SELECT serial_number, msg_id, document_number,document_code, product_code, " +
                "product_name, product_specify, measurement_unit, measurement_unit_code, supplementary_quantity, " +
                "supplementary_measurement, supplementary_measurement_code, item_operation_tips, item_state, operation_flag, " +
                "examination_state, examine_comment, response_code, app_guid, audit_guid, cop_guid, receive_time, modificatied_flage, " +
                "orig_response_code, orig_receive_time FROM (" + sqlFalg + ")";
            return new DataOperate().QueryData<T>(orac);

        }

        public object GetSclareData(string sql)
        { 
            return dataOperate.GetSclareData(sql);
        }

        
        public int GetSclareDataInt(string sql)
        {
            // Null maps to 0; any other value is converted through its text, so text that is not
            // an integer throws FormatException.
            var obj = dataOperate.GetSclareData(sql);
            if (obj == null)
                return 0;
            return Convert.ToInt32(obj.ToString());
        }


        /// <summary>
        /// columns, tabName and where go into the statement as raw SQL. An empty where leaves out
        /// the WHERE clause, and a null where throws because its Length is read.
        /// </summary>
        public DataSet QuertFiles(string tabName, string columns, string where = "", bool isOutWard = false)
        {
            var sql=string.Format("select {0} from {1}",columns,tabName);
            if (isOutWard)
                sql += "";
            if (where.Length > 0)
                sql += " where " + where;
            return dataOperate.GetDataSetString(sql);
        }

        /// <summary>
        /// 查询相同
        /// </summary>
        /// <param name="where">sql</param>
        /// <returns>decimal</returns>
        public decimal SelectSumYbAmt(string where)
        {
            string sql;
            // A null or empty where sums ytotal_amount over the whole of kh_ddcdfp; otherwise
            // where is inserted as the raw condition.
            if (string.IsNullOrEmpty(where))
                sql = "SELECT SUM(ytotal_amount) FROM kh_ddcdfp";
            else
                sql = string.Format("SELECT SUM(ytotal_amount) FROM kh_ddcdfp  WHERE {0}", where);
            // A null scalar yields 0; any other value is parsed from its text by
            // Convert.ToDecimal.
            var obj = dataOperate.GetSclareData(sql);
            if (obj != null)
                return Convert.ToDecimal(obj.ToString());
            return 0;
        }

        /// <summary>
        /// 获取客户明细
        /// </summary>
        /// <param name="tableName">tableName</param>
        /// <returns>IList</returns>
        public IList<T> GetTableInfo<T>(string tableName)
        {
            // tableName is inserted verbatim, and every column is mapped onto T.
            var sql = string.Format("select * from {0}", tableName);
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 获取待开发票信息(数据库查询)new 查询时只获取发票列表界面显示想要的部分
        /// </summary>
        /// <param name="orderBy">orderBy</param>
        /// <returns>IList</returns>
        public IList<T> SelectDkfpCollection<T>(string orderBy)
        {
            // Reads only the listed invoice columns and only rows with TRANS_FLAG '0'; row order
            // is left to the database.
            string sql = "SELECT " +
                " fpdm,fphm,fpzlbm,fpzl,dklxbm,dklx,custom_code,hzdw_code,hzdw_name,fpye,ztsd,kperq,bjdm,bbz,fphpbz,fpbz, " +
                "cjrydm,cjryxm,sfbc,createtime,alter_date,yfpdm,sfzf,zfrydm,zfryxm,sykc,sygz,sxh,hzshbz,fhrq,kfsj," +
                "yhzcbs,zzssljbs,trans_flag,auto_flag,auto_memo," +
                "lxr,lxdh,lxdz,hztdy,hzlxr,hzzgs,shjxfs,shjxxm,shjxdh,shfs,fscsdm,gcddm,gcdmc,copycode,copyname,day_invoice_count,day_invoice_amt ";
            sql += " FROM WT_KHFPLIST WHERE TRANS_FLAG = '0'";
            return dataOperate.QueryData<T>(sql);
        }

        



        #region 菜单列表

        /// <summary>
        /// 获取最新菜单列表
        /// </summary>
        /// <returns></returns>
        public DataTable SelectSysinf()
        {
            // Returns menu rows that are not deleted and are at most level 3, in ORDER_NO order.
            // cmimage is cmcode plus ".png" when parent_cmlevel is 1 or more, otherwise fdcode
            // plus ".png", so cmcode "A1" gives "A1.png".
            string sql = "SELECT cmcode,cmlevel,cmclname,fdcode,CASE WHEN parent_cmlevel >=1 THEN CONCAT(cmcode,'.png') ELSE CONCAT(fdcode, '.png') END cmimage FROM wt_sysinf WHERE DELETE_FLAG = '0' AND cmlevel <=3 ORDER BY ORDER_NO";
            var ds=dataOperate.GetDataSetString(sql);
            // Null comes back when no DataSet or no table is returned, so callers must check for
            // it.
            if (ds != null && ds.Tables.Count > 0)
                return ds.Tables[0];
            return null;
        }

        #endregion


        /// <summary>
        /// 获取客户明细
        /// </summary>
        /// <returns>IList</returns>
        public IList<T> SelectKhInfo<T>()
        {
            var sql="select * from  kd_khindet";
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 获取客户明细dataset
        /// </summary>
        /// <returns>DataSet</returns>
        public DataSet SelectKhInfoDS(string where = "1=1")
        {
            // where goes into the select list, not after WHERE, so it names the columns returned;
            // the row filter ywbhhh = '1' is fixed.
            var sql = string.Format("SELECT {0} FROM KD_KHINDET  where ywbhhh = '1'", where);
            return dataOperate.GetDataSetString(sql);
        }

        /// <summary>
        /// 客户产品关系数据
        /// </summary>
        /// <returns>DataSet</returns>
        public DataSet SelectCmInfoDS(string where = "1=1")
        {
            // As in SelectKhInfoDS, where is the column list, here over all KD_CMINDET rows.
            var sql = string.Format("SELECT {0} FROM KD_CMINDET", where);
            return dataOperate.GetDataSetString(sql);
        }

        /// <summary>
        /// 查询报检单号数量
        /// </summary>
        /// <param name="where"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public int SelectCfNoCount(string where, string flag)
        {
            // where supplies everything after FROM: "t WHERE a = 1" gives "SELECT COUNT(*) FROM t
            // WHERE a = 1". A null scalar gives 0.
            string speSql = string.Format("SELECT COUNT(*) FROM {0}", where, flag);
            var obj = dataOperate.GetSclareData(speSql);
            if (obj == null)
                return 0;
            return Convert.ToInt32(obj.ToString());
        }


        /// <summary>
        /// 更新数据 执行不返回任何值的SQL语句
        /// </summary>
        /// <param name="where">where</param>
        /// <returns>bool</returns>
        public bool SjTq_ExcuteSql(string where)
        {
           // Updates through an inline join view. Container rows match KH_DDBGD on fp_no and
           // bgd_no, and KH_DDBGD matches KH_DDCDFP on fp_no and fp_flag, with where ANDed in as
           // raw SQL. The rule hint asks Oracle for its rule-based optimizer.
           string sql = " UPDATE /*+rule*/" +
                " (SELECT 1 " +
                "   FROM KH_DECSCONTAINER CNR, KH_DDBGD BGD, KH_DDCDFP FP" +
                "  WHERE FP.FP_NO = BGD.FP_NO " +
                "    AND FP.FP_FLAG = BGD.FP_FLAG" +
                "    AND BGD.FP_NO = CNR.FP_NO" +
                "    AND BGD.BGD_NO = CNR.BGD_NO" +
                "    AND " + where  +
                " ) TCNR" +
                "  SET TCNR.BUSINESS_SOURCE = 'DLZX' ";
            // True only when at least one row was updated.
            if (dataOperate.Execute(sql) > 0) 
                    return true;
                return false;
        }
        #region 应收提前展示到截单界面的发票 2014-08-04

        /// <summary>
        /// 获取展示到‘报关单（通关单）资料截单检测’界面发票的SQL
        /// </summary>
        /// <param name="isFob">是否为FOB条款</param>
        /// <param name="isCIF">是否为CIF条款</param>
        /// <returns>获取报关单/通关单的SQL</returns>
        public string SJTq_BgdDate(bool isFob, bool isCIF)
        {
            bool iscif = false;
            string sql;
            // iscif is true whenever either flag is set; it only decides whether the anti-join
            // filter is added, not which table is joined.
            if (isFob) 
                iscif = true; 
            else if (isCIF)
                iscif = true;

            // The (+) outer join keeps every invoice, and "b.fp_no is null" then keeps only
            // invoices with no row in SJTQ_FOB (when isFob) or SJTQ_CIF. Only trans_flag '1'
            // invoices created on or after the fixed cutoff are listed, oldest first. With both
            // flags false, no filter is added and all such invoices come back.
            sql = string.Format(@"select 0 flag, /*+ index(a idx_fp_2)*/ a.fp_no from wt_khfplist a, {0} b
                where  a.fp_no = b.fp_no(+) and a.trans_flag = '1'
                and a.createtime >= TO_DATE('2014-08-04', 'yyyy-mm-dd')
                {1} order by a.createtime",
                   isFob ? Const_TableName.SJTQ_FOB : Const_TableName.SJTQ_CIF,
                    iscif ? " and b.fp_no is null" : "");
            return sql;
        }

        /// <summary>
        /// 获取展示到‘装货单(配载单)资料截单检测’界面发票的SQL
        /// </summary>
        /// <param name="isFob">是否为FOB条款</param>
        /// <param name="isCIF">是否为CIF条款</param>
        /// <returns>获取装货单(配载单)的SQL</returns>
        public string SJTq_BgdDate2(bool isFob,bool isCIF)
        {
            // Same choice as SJTq_BgdDate written with a nested if, so both methods return
            // identical text for the same arguments.
            bool iscif = false;            
            string sql;
            if (isFob)
                iscif = true; 
            else
            {
                if (isCIF)
                    iscif = true; 
            }
            sql = string.Format(@"select 0 flag, /*+ index(a idx_fp_2)*/ a.fp_no from wt_khfplist a, {0} b
                where  a.fp_no = b.fp_no(+) and a.trans_flag = '1'
                and a.createtime >= TO_DATE('2014-08-04', 'yyyy-mm-dd')
                {1} order by a.createtime",
                    isFob ? Const_TableName.SJTQ_FOB : Const_TableName.SJTQ_CIF,
                    iscif ? " and b.fp_no is null" : "");
            return sql;
        }

        /// <summary>
        /// 获取展示到‘到联找明资料截单检测’界面发票的SQL
        /// </summary>
        /// <param name="isWm">是否为无明细</param>
        /// <returns>获取到联找明的SQL</returns>
        public string SJTq_DlzmDate(bool isWm)
        {
            // The WM or YM constant is appended straight after wtbz, so the constant must supply
            // the comparison operator as well as its operand.
            var sql = string.Format("SELECT 0 flag, fp_no FROM wt_khfplist WHERE "
             + "  trans_flag = '1' AND "
             + "  createtime >= TO_DATE('2014-08-04', 'yyyy-mm-dd')  AND "
             + "  wtbz {0} ORDER BY createtime", isWm ? Const_Annotation.WM : Const_Annotation.YM);
            return sql;
        }

        #endregion
        /// <summary>
        /// 获取报关单/通关单/装货单(配载单)的SQL
        /// </summary>
        /// <param name="isHaveDlzm">是否有到联找明</param>
        /// <param name="isFdunit">是否分单位</param>
        /// <param name="isFob">是否为FOB条款</param>
        /// <param name="isWm">是否为无明细</param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        public string GetInsertBgdDate(bool isHaveDlzm, bool isFdunit, bool isFob, bool isWm,string bgdNo)
        {
            string sql;
            // Composes text from annotation constants picked by isFdunit and isFob; the third slot
            // holds FOBSHOW for FOB and is empty otherwise.
            sql = string.Format(@"{0}票证号{1}插入票证号小于{2}的票证信息", 
                    isFdunit ? Const_Annotation.YFDUNIT: Const_Annotation.NFDUNIT,
                    isFob ? Const_Annotation.ISFOB: Const_Annotation.ISCIF,
                    isFob ? Const_Annotation.FOBSHOW: "" ,
                    bgdNo
                );
            
            // With isHaveDlzm, the WM or YM constant and an upper bound of bgdNo are appended.
            if (isHaveDlzm)
            {
                sql = sql + string.Format("{0}单证文本明细 and 票证号<= {1}", isWm ? Const_Annotation.WM : Const_Annotation.YM, bgdNo);
            }

            return sql;
        }

        #region 发票联网 提交时处理回来的数据

        /// <param name="isHavaDlzm">是否有到联找明</param>
        /// <param name="isFob">是否为FOB条款</param>
        /// <param name="isWm">是否为无明细</param>
        /// <returns></returns>
        public DataSet GetUpdateBgdCount(bool isHavaDlzm, bool isFob, bool isWm)
        {
            string sql;
            // Both branches end with ')', which must pair with an opening parenthesis in the text
            // from GetBgdSql. The isHavaDlzm branch also adds the WM or YM condition and a bound
            // on bgd_no.
            if (isHavaDlzm)
            {
                sql = string.Format("{0}{1}单证文本明细 and bgd_no <= MAX_BGDNO)", GetBgdSql(isFob, true), isWm ? Const_Annotation.WM : Const_Annotation.YM);
            }
            else
            {
                sql = string.Format(@"{0})", GetBgdSql(isFob, true));
            }
            return dataOperate.GetDataSetString(sql);
        }

        /// <summary>
        /// 获取报关单/通关单/装货单(配载单)的SQL
        /// </summary>
        /// <param name="isFob">是否为FOB条款</param>
        /// <param name="isflag">是否为标志</param>
        /// <returns></returns>
        public string GetBgdSql(bool isFob, bool isflag = true)
        {
            string sql;
            // isFob takes precedence: SJTQ_FOB when it is set, else MAXBGD when isflag is true,
            // else an empty table name.
            sql = string.Format(@"select count(*) from {0}",
                isFob ? Const_TableName.SJTQ_FOB : isflag ? Const_Annotation.MAXBGD : "");
            return sql;

        }

        #endregion

        #region 发票未提交 删除票证号索引时处理时使用

        /// <param name="isHaveDlzm">是否有到联找明</param>
        /// <param name="isWm">是否为无明细</param>
        /// <returns></returns>
        public string SJTq_BgdDateDelete(bool isHaveDlzm, bool isWm)
        {
            // Starts from the DISTINCTBAOGUO constant. With isHaveDlzm, it appends the WM or YM
            // constant, a bgd_no bound and a closing parenthesis.
            string sql =Const_Annotation.DISTINCTBAOGUO;
            if (isHaveDlzm)
            {
                sql = sql + string.Format(@"单证文本明细 and a.bgd_no <= {0})", isWm ? Const_Annotation.WM : Const_Annotation.YM);
            }
            return sql;

        }

        /// <returns></returns>
        public string SJTq_BgdInsertCmcodefp()
        {
            // The code list is fixed inside the text, so changing which menus qualify means
            // editing this literal.
            string sql = @"select distinct cmcode from wt_sysinf where cmcode in 
            ('1C111700057','1B5117000502','1C111700057101','1C111700057102','1C111700057103','1C111700057104',
            '1C111700057105','1C111700057106','1B5117000502A1','1B5117000502A2','1B5117000502A3','1B5117000502A4',
            '1B5117000502A5','101117000508','101117000508A1','101117000508A2','101117000508A3','101117000508A4',
            '101117000508A5','2011170005','2041170005','205117000504','205117000504A1','205117000504A2',
            '205117000504A3','205117000504A4','205117000504A5')";
            return sql;

        }

        public IList<T> SJTq_BgdInsertCmcodefpQ<T>(string haveggxh, bool isHaveDlzm = false, bool isFdCmunit = false)
        {
            string sql = string.Empty;


            // Equals is called on haveggxh, so a null value throws. When it equals NOTNULL, both
            // fptype and ggxh must match; otherwise ggxh alone. isFdCmunit picks the YFDUT or
            // NFDUT subquery, and fplist must come from an enclosing query.
            if (haveggxh.Equals(Const_Annotation.NOTNULL))
            {
                sql = string.Format(@"select jnf.cmcode from ({0}) jnf 
                            where jnf.fptype=fplist.yyttbgxx and jnf.ggxh=fplist.yyttbgxx2",
                   isFdCmunit ? Const_Annotation.YFDUT : Const_Annotation.NFDUT
                   );
            }
            else
            {
                sql = string.Format(@"select jnf.cmcode from ({0}) jnf 
                            where jnf.ggxh=fplist.yyttbgxx2",
                    isFdCmunit ? Const_Annotation.YFDUT : Const_Annotation.NFDUT
                    ); 
            }
            // With isHaveDlzm, the ZZ or SBT version constant for the current declare-system type
            // is appended.
            if (isHaveDlzm)
            {
                sql += string.Format("{0}", ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ZZ ? Const_VERSIONTYPE.ZZ : Const_VERSIONTYPE.SBT);
            }
            
            return dataOperate.QueryData<T>(sql) as IList<T>;

        }

        /// <param name="isHaveggxh"></param>
        /// <param name="isFdCmunit"></param>
        public string SJTq_BgdUpdateCkbgdfpQ(bool isHaveggxh, bool isFdCmunit)
        {
            // Returns the UPDATE text in parentheses without running it. The statement sets
            // relevance_flag from '0' to '1' where a jnf row matches original_cm and the first 65
            // characters of original_ggxh. With isFdCmunit, jnf.tyagreementno is prefixed before
            // the cut, so those 65 characters include it; isHaveggxh adds the YMWM condition.
            string sql = string.Format(@"(UPDATE kh_ddbgd_test a SET a.relevance_flag = '1' WHERE a.relevance_flag = '0' AND EXISTS " +
                                "(SELECT jnf.ggxh FROM ({0}) jnf WHERE original_cm = jnf.cmcode AND SUBSTR({1}original_ggxh, 0, 65) = jnf.ggxh {2})",
                    isFdCmunit ? Const_Annotation.YFDUT : Const_Annotation.NFDUT,
                    isFdCmunit ? "jnf.tyagreementno || " : "",
                    isHaveggxh ? Const_Annotation.YMWM :"");
            return sql;

        }

        /// <summary>
        /// 获取展示到‘报关单（通关单）资料截单检测’界面发票的SQL
        /// </summary>
        /// <returns>获取报关单/通关单的SQL</returns>
        public string SJTq_BgdDateZZFP()
        {
            // Query text only: trans_flag '1' invoices with ZZ_AUTO_FLAG '0', created on or after
            // the fixed cutoff, oldest first.
            var sql = @"SELECT fpdm,fphm,cm FROM wt_khfplist WHERE " +
                "  createtime >= TO_DATE('2014-08-04', 'yyyy-MM-dd') AND " +
                "  trans_flag = '1' AND ZZ_AUTO_FLAG = '0' ORDER BY  createtime";
            return sql;
        }



        /// <returns></returns>
        public DataSet GetUpdateBgdCountZz()
        {
            string sql;
            sql = string.Format("AND  bgd_no <= MAX_BGDNO)");

            return dataOperate.GetDataSetString(sql);
        }

        /// <returns></returns>
        public string SJTq_BgdDateDeleteZz()
        {
            // Correlated subquery text: fplist.fp_no must be resolved by an enclosing query, and
            // ANDZZ adds its extra filter.
            var sql = @"(select distinct a.bgd_no from kh_ddbgd a where a.fp_no = fplist.fp_no " + Const_Annotation.ANDZZ + ")";
            return sql;
        }
        #endregion

        private static string EscapeSqlLiteral(string value)
        {
            // A null value stays null, which string.Format and concatenation then write as
            // nothing. Each single quote is doubled, so a quote in the value stays part of the
            // literal.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
