/*
 * Builds SQL text by concatenation and runs it through the shared dataOperate member. Some methods
 * count rows in report tables, limited to the latest SB_YM or to given status values. One reads a
 * single SB_YM, and the rest rewrite tables: they delete rows and insert new ones, copy rows
 * between tables, or recompute a total with a correlated subquery. The only state the methods
 * share is dataOperate, and several statements sent as one string are joined by semicolons. In the
 * *_sb_add methods the delete must run before the insert, so the table ends with only the newly
 * inserted row.
 */
namespace DradaZo
{
    using ETRIMP_BusinessLogic;
    using EvmeBex;
    using System.Data;

    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>
        /// Returns a one-row count in column SQSL. The WHERE clause is chosen by tabName: some
        /// tables are filtered on flag values, and most are limited to the rows of the table's own
        /// latest SB_YM.
        /// </summary>
        public DataSet Get_Count_Ym(string tabName, string sb_ym, string col_sb_ym)
        {
            string sql = "SELECT COUNT(*) SQSL FROM " + tabName + " T";
            switch (tabName)
            {
                // HZXX has no period filter: it counts rows with LXR_SFYSC 0 whose SQSFLJ is 3 or
                // 0.
                case "HZXX":
                    sql = sql + " WHERE T.LXR_SFYSC = 0 AND (T.SQSFLJ = 3 or T.SQSFLJ = 0)  ";
                    break;

                case "FBGL_DATA_ND_HZXX":
                    sql = sql + " WHERE (T.SQSFLJ = 3 OR T.SQSFLJ = 4)";
                    break;

                case "FBGL_ZDXMJBXX_HZXX":
                    sql = sql + " WHERE T.LXR_SFYSC = 0 ";
                    break;

                // The latest SB_YM is taken over the whole table, including rows whose LXR_SFYSC
                // is not 0, so the count can be 0 if the newest period holds only such rows.
                case "FBGL_MRXSXX":
                    sql = string.Concat(new string[] { sql, " WHERE T.SB_YM = (SELECT MAX(SB_YM) FROM ", tabName, ") AND T.LXR_SFYSC = 0 AND T.SB_YM = (SELECT MAX(SB_YM) FROM ", tabName, ")" });
                    break;

                // Each of these tables is counted at its own maximum SB_YM, read through alias T1
                // so the subquery does not bind to the outer T.
                case "FBGL_KYRY":
                case "FBGL_ZDY1":
                case "FBGL_ZDY2":
                case "FBGL_ZDY3":
                case "FBGL_ZDY4":
                case "FBGL_ZDY5":
                case "FBGL_KYRY_KYSZ":
                case "FBGL_KYRY_GWJNP":
                case "FBGL_KYRY_CJJSBB":
                case "FBGL_KYRY_XCWZ":
                case "FBGL_KYRY_YJHZ":
                case "FBGL_KYRY_GGTL":
                case "FBGL_KYRY_KJHJ":
                case "FBGL_KYRY_DXSJ":
                case "FBGL_KYRY_ZSCQ":
                case "FBGL_KYRY_JZYJ":
                    sql = sql + " WHERE T.SB_YM = (SELECT MAX(T1.SB_YM) FROM " + tabName + " T1) ";
                    break;

                // The two maxima are taken independently over the whole table. A row is counted
                // only if it holds both the newest SB_YM and the highest SQSFLJ, so if the highest
                // SQSFLJ sits in an older period the count is 0.
                case "FBGL_KYRY_DSWPF":
                    sql = string.Concat(new string[] { sql, " WHERE T.SB_YM = (SELECT MAX(SB_YM) FROM ", tabName, ") AND T.SQSFLJ = (SELECT MAX(SQSFLJ) FROM ", tabName, ")" });
                    break;

                // col_sb_ym is used only here and in the default branch. It limits which rows feed
                // the MAX(SB_YM) subquery to those where that column is not null, and the SFDD =
                // '否' filter also applies.
                case "FBGL_KYBG":
                    sql = string.Concat(new string[] { sql, " WHERE T.SB_YM = (SELECT MAX(SB_YM) FROM ", tabName, " WHERE ", col_sb_ym, " IS NOT NULL) AND T.SB_YM IN (SELECT SB_YM FROM ", tabName, ") AND T.SFDD = '否'  " });
                    break;

                case "FBGL_YYK":
                    sql = string.Concat(new string[] { sql, " WHERE T.SB_YM = (SELECT MAX(SB_YM) FROM ", tabName, ") AND T.CICCSCGGZD = 0 AND T.SB_YM IN (SELECT SB_YM FROM ", tabName, ")" });
                    break;

                // Any table not listed above falls here and needs a real column name in col_sb_ym,
                // otherwise the subquery text is invalid.
                default:
                    sql = string.Concat(new string[] { sql, " WHERE T.SB_YM = (SELECT MAX(SB_YM) FROM ", tabName, " WHERE ", col_sb_ym, " IS NOT NULL) AND T.SB_YM IN (SELECT SB_YM FROM ", tabName, ")" });
                    break;
            }
            return dataOperate.GetDataSet(sql);
        }

        /// <summary>
        /// Counts every row of tabName with no filter, returned in the same SQSL column shape as
        /// Get_Count_Ym.
        /// </summary>
        public DataSet Get_DbtsCount_Ym(string tabName)
        {
            string sql = "SELECT COUNT(*) SQSL FROM " + tabName + " T";
            return dataOperate.GetDataSet(sql);
        }

        /// <summary>
        /// Picks the SB_YM of the first row ordered by YLZD_01, among rows that have GLSBM_01 and
        /// SQSFLJ 3 or 4. If the scalar call yields null the method returns an empty string.
        /// </summary>
        public string Get_HZ_sbym()
        {
            string cmdText = "SELECT SB_YM FROM FBGL_DATA_ND_HZXX WHERE GLSBM_01 IS NOT NULL AND (SQSFLJ = 3 OR SQSFLJ = 4) ORDER BY YLZD_01 FETCH FIRST 1 ROWS ONLY";
            return (dataOperate.ExecuteScalar(cmdText) ?? string.Empty).ToString();
        }

        public bool ExecuteNonQueryData(string[] list)
        {
            return dataOperate.ExecuteNonQueryData(list);
        }

        /// <summary>
        /// sb_ym is placed into the statement without quotes, so it must be numeric text. Both
        /// statements go out in one call: the delete first, then a single fixed row whose SB_YM
        /// column is not set.
        /// </summary>
        public void Del_Ins_schx(string sb_ym, bool m_single = true)
        {
            string commandText = string.Empty;
            // With m_single true only YSBCZLX 0 rows of the period are removed. Passing false also
            // removes YSBCZLX 2 rows.
            if (m_single)
            {
                commandText = "DELETE FROM FBGL_DATA_SCHX WHERE YSBCZLX=0 AND SB_YM=" + sb_ym + ";";
            }
            else
            {
                commandText = "DELETE FROM FBGL_DATA_SCHX WHERE (YSBCZLX=0 OR YSBCZLX=2) AND SB_YM=" + sb_ym + ";";
            }
            commandText = commandText + "INSERT INTO FBGL_DATA_SCHX (SCJCR,GJZD1,GJZD2,GJZD3,GJZD4,GJZD5,GJZD6,SQSFLJ,STATUS_CODE,STATUS,TEXT,PREVCODE,SERVICECODE,JBR_MAIL,JBR_DH,GLSBM,YSBCZLX,LCSQ) VALUES('',0,0,0,0,0,0,2244,'','','','','','','','',0,-1)";
            dataOperate.ExecuteNonQueryData(commandText);
        }

        /// <summary>
        /// Appends a copy of every FBGL_DATA_ND_JHYJBFJ row, with YWLX going into YEAR. Nothing is
        /// deleted first, so each call adds the whole source again.
        /// </summary>
        public void Upd_jhfpl_All()
        {
            string commandText = "INSERT INTO FBGL_DATA_JHFPL ( SB_YM, JHFFKZB, JHFXJTZB, GGSR_BCKFS, GGSR_BWFWS, GGSR_HJ, KF_ZJ, YEAR )    SELECT SB_YM,JHFFKZB,JHFXJTZB,GGSR_BCKFS,GGSR_BWFWS,GGSR_HJ,KF_ZJ,YWLX FROM FBGL_DATA_ND_JHYJBFJ";
            dataOperate.ExecuteNonQueryData(commandText);
        }

        /// <summary>
        /// Same append pattern as Upd_jhfpl_All, with YWLX again stored in YEAR.
        /// </summary>
        public void Upd_dzsqInfo()
        {
            string commandText = "INSERT INTO FBGL_DATA_DZSQ ( SB_YM, DLZZCP_CCHGHDWSX, DLZZCP_JLSQNR, DLZZCP_JLSCSW, DLZZCP_BWDWJBQX, DLZZCP_FDJCCHGHDWSXSL, DLZZCP_FDJCCSW, DLZZCP_FDJCCBWDWJBQXSL, DLZZCP_LX, YEAR ) SELECT SB_YM,DLZZCP_CCHGHDWSX,DLZZCP_JLSQNR,DLZZCP_JLSCSW,DLZZCP_BWDWJBQX,DLZZCP_FDJCCHGHDWSXSL,DLZZCP_FDJCCSW,DLZZCP_FDJCCBWDWJBQXSL,DLZZCP_LX, YWLX   FROM FBGL_DATA_ND_JHYJBFJ";
            dataOperate.ExecuteNonQueryData(commandText);
        }

        /// <summary>
        /// Sets GGZZPHUS_SCZX_CJSS_CGTZHJ to DLBGGG_ZCDLBG+DLBGGG_XSDLBG+DLBGGG_QTDLBG from the
        /// JHYJBFJ row with the same SB_YM. A row with no match gets NULL, and more than one match
        /// makes the scalar subquery fail.
        /// </summary>
        public void Upd_hzInfo(string sb_ym = "")
        {
            string condition = string.Empty;
            // An empty sb_ym (the default) leaves out the WHERE, so every row is updated.
            // Otherwise the value goes in unquoted and must be numeric text.
            if (sb_ym != "")
            {
                condition = " WHERE SB_YM =" + sb_ym + "";
            }
            string cmdText = string.Concat(new string[] {
                "UPDATE FBGL_DATA_ND_HZXX SET GGZZPHUS_SCZX_CJSS_CGTZHJ =(SELECT DLBGGG_ZCDLBG+DLBGGG_XSDLBG+DLBGGG_QTDLBG FROM FBGL_DATA_ND_JHYJBFJ WHERE FBGL_DATA_ND_HZXX.SB_YM =FBGL_DATA_ND_JHYJBFJ.SB_YM )",
                condition,
                ";UPDATE FBGL_DATA_ND_HZXX SET GGZZPHUS_SCZX_CJSS_CGTZHJ =(SELECT DLBGGG_ZCDLBG+DLBGGG_XSDLBG+DLBGGG_QTDLBG FROM FBGL_DATA_ND_JHYJBFJ WHERE FBGL_DATA_ND_HZXX.SB_YM =FBGL_DATA_ND_JHYJBFJ.SB_YM )",
                condition,
                ";UPDATE FBGL_DATA_ND_HZXX SET GGZZPHUS_SCZX_CJSS_CGTZHJ =(SELECT DLBGGG_ZCDLBG+DLBGGG_XSDLBG+DLBGGG_QTDLBG FROM FBGL_DATA_ND_JHYJBFJ WHERE FBGL_DATA_ND_HZXX.SB_YM =FBGL_DATA_ND_JHYJBFJ.SB_YM )",
                condition,
                ";UPDATE FBGL_DATA_ND_HZXX SET GGZZPHUS_SCZX_CJSS_CGTZHJ =(SELECT DLBGGG_ZCDLBG+DLBGGG_XSDLBG+DLBGGG_QTDLBG FROM FBGL_DATA_ND_JHYJBFJ WHERE FBGL_DATA_ND_HZXX.SB_YM =FBGL_DATA_ND_JHYJBFJ.SB_YM )",
                condition,
                ";UPDATE FBGL_DATA_ND_HZXX SET GGZZPHUS_SCZX_CJSS_CGTZHJ =(SELECT DLBGGG_ZCDLBG+DLBGGG_XSDLBG+DLBGGG_QTDLBG FROM FBGL_DATA_ND_JHYJBFJ WHERE FBGL_DATA_ND_HZXX.SB_YM =FBGL_DATA_ND_JHYJBFJ.SB_YM )",
                condition,
                ";"
            });
            dataOperate.ExecuteNonQueryData(cmdText);
        }

        /// <summary>
        /// Sets HZFB on KY_ND_JHYJBFJ_SB to GGFWTJ+YYYJ+QJGHYSYSYJ+COUNTRYYJ+QTYJ from the
        /// KY_ND_JHYJBFJ_ZB row whose GLSBM equals its SBM. The optional sb_ym filter works as in
        /// Upd_hzInfo.
        /// </summary>
        public void Upd_hz_fbInfo(string sb_ym = "")
        {
            string condition = string.Empty;
            if (sb_ym != "")
            {
                condition = " WHERE SB_YM =" + sb_ym + "";
            }
            string cmdText = string.Concat(new string[] {
                "UPDATE KY_ND_JHYJBFJ_SB SET HZFB =(SELECT (GGFWTJ +YYYJ+QJGHYSYSYJ+COUNTRYYJ+QTYJ) FROM KY_ND_JHYJBFJ_ZB WHERE KY_ND_JHYJBFJ_SB.SBM = KY_ND_JHYJBFJ_ZB.GLSBM)",
                condition,
                ";UPDATE KY_ND_JHYJBFJ_SB SET HZFB =(SELECT (GGFWTJ +YYYJ+QJGHYSYSYJ+COUNTRYYJ+QTYJ) FROM KY_ND_JHYJBFJ_ZB WHERE KY_ND_JHYJBFJ_SB.SBM = KY_ND_JHYJBFJ_ZB.GLSBM)",
                condition,
                ";UPDATE KY_ND_JHYJBFJ_SB SET HZFB =(SELECT (GGFWTJ +YYYJ+QJGHYSYSYJ+COUNTRYYJ+QTYJ) FROM KY_ND_JHYJBFJ_ZB WHERE KY_ND_JHYJBFJ_SB.SBM = KY_ND_JHYJBFJ_ZB.GLSBM)",
                condition,
                ";UPDATE KY_ND_JHYJBFJ_SB SET HZFB =(SELECT (GGFWTJ +YYYJ+QJGHYSYSYJ+COUNTRYYJ+QTYJ) FROM KY_ND_JHYJBFJ_ZB WHERE KY_ND_JHYJBFJ_SB.SBM = KY_ND_JHYJBFJ_ZB.GLSBM)",
                condition,
                ";UPDATE KY_ND_JHYJBFJ_SB SET HZFB =(SELECT (GGFWTJ +YYYJ+QJGHYSYSYJ+COUNTRYYJ+QTYJ) FROM KY_ND_JHYJBFJ_ZB WHERE KY_ND_JHYJBFJ_SB.SBM = KY_ND_JHYJBFJ_ZB.GLSBM)",
                condition,
                ";UPDATE KY_ND_JHYJBFJ_SB SET HZFB =(SELECT (GGFWTJ +YYYJ+QJGHYSYSYJ+COUNTRYYJ+QTYJ) FROM KY_ND_JHYJBFJ_ZB WHERE KY_ND_JHYJBFJ_SB.SBM = KY_ND_JHYJBFJ_ZB.GLSBM)",
                condition,
                ";UPDATE KY_ND_JHYJBFJ_SB SET HZFB =(SELECT (GGFWTJ +YYYJ+QJGHYSYSYJ+COUNTRYYJ+QTYJ) FROM KY_ND_JHYJBFJ_ZB WHERE KY_ND_JHYJBFJ_SB.SBM = KY_ND_JHYJBFJ_ZB.GLSBM)",
                condition,
                ";UPDATE KY_ND_JHYJBFJ_SB SET HZFB =(SELECT (GGFWTJ +YYYJ+QJGHYSYSYJ+COUNTRYYJ+QTYJ) FROM KY_ND_JHYJBFJ_ZB WHERE KY_ND_JHYJBFJ_SB.SBM = KY_ND_JHYJBFJ_ZB.GLSBM)",
                condition,
                ";UPDATE KY_ND_JHYJBFJ_SB SET HZFB =(SELECT (GGFWTJ +YYYJ+QJGHYSYSYJ+COUNTRYYJ+QTYJ) FROM KY_ND_JHYJBFJ_ZB WHERE KY_ND_JHYJBFJ_SB.SBM = KY_ND_JHYJBFJ_ZB.GLSBM)",
                condition,
                ";"
            });
            dataOperate.ExecuteNonQueryData(cmdText);
        }

        /// <summary>
        /// Passing an empty sb_ym clears the whole FBGL_KYRY_QQSQ table before the single row is
        /// inserted.
        /// </summary>
        public void qqsq_sb_add()
        {
            this.Del_by_sb_ym("FBGL_KYRY_QQSQ", "");
            this.Ins_qqsq();
        }

        /// <summary>
        /// An empty sb_ym drops the WHERE and deletes every row of tabName. Any other value is
        /// appended unquoted as SB_YM.
        /// </summary>
        public void Del_by_sb_ym(string tabName, string sb_ym)
        {
            string cmdText = "DELETE FROM " + tabName + (sb_ym != "" ? "  WHERE SB_YM=" + sb_ym : "");
            dataOperate.ExecuteNonQueryData(cmdText);
        }

        /// <summary>
        /// Inserts one row whose values are all fixed text, with no parameter input.
        /// </summary>
        public void Ins_qqsq()
        {
            string cmdText = "INSERT INTO FBGL_KYRY_QQSQ (SB_YM,TJR_USER_ID,SQR_IDCARD,JBR_USER_ID,JBR_XM,SSZZ,XSSSZZ,JXSD,ZYZWJZW,BYXX,HKDZ,SJZZ,XW,ZC,SZDW,YJGX,BYSJ,XWQD,CSRQ,LXDH,GPZW,AH,JFXM,JFZJLX,JFZJHM,JFJYR,TJDX,SXHKJZD,XL) VALUES    ('','','','00000000-0000-0000-0000-000000000001','张三',NULL,'汉族','中共党员',NULL,'新疆大学','示例市示例区示例路 1 号','示例质监','','','示例质量技术监督检测中心','','','2003','2006/06/05 00:00:00','19900101','','13800000000',' 00000000-0000-0000-0000-000000000001','','身份证','000000000000000000','','研究生及以上','示例省示例市','大学')";
            dataOperate.ExecuteNonQueryData(cmdText);
        }

        public void sqms_sb_add()
        {
            this.Del_by_sb_ym("FBGL_KYRY_SQMS", "");
            this.Ins_sqms();
        }

        /// <summary>
        /// Inserts a single row holding only a fixed SB_YM value.
        /// </summary>
        public void Ins_sqms()
        {
            string cmdText = "INSERT INTO FBGL_KYRY_SQMS (SB_YM) VALUES ( 139 )";
            dataOperate.ExecuteNonQueryData(cmdText);
        }
    }
}
