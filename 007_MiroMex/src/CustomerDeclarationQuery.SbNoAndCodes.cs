/*
 * Builds SQL text for declaration records and works out the next declaration number.
 * GetTableSqlList and GerInsertCmdySqlDlzm only return StringBuilders for the caller to run, while
 * IsShFlag, Get_jbscmcode_cmcode, GetMaxSb_no and GetAnyFiled query through the shared dataOperate
 * field. Calculation_sbno and AddOneCode work purely on strings: the first drops the last
 * character and keeps any S prefix, and the second increments the remaining digits. The insert
 * includes the SB_PC column only when the current declaration system is EDI.
 */
using System;
using System.Linq;
using System.Text;
using EvmeBex;
using System.Data.SqlClient;
using System.Data;

namespace MiroMex
{
    /// <summary>
    /// 报关单查询业务逻辑类
    /// </summary>
    public partial class CustomerDeclarationQuery
    {
        /**
         *获取表中需要读取的行
		 * 根据表名获取一个表中需要获取的行
		 */
        public StringBuilder GetTableSqlList(string TableNmae, string cmcode, string cmname, string whereFile, string whereValue)
        {
            // TableNmae and whereFile are inserted unquoted, as a column list and a table name.
            // cmcode and whereValue go through EscapeSqlValue, and cmname has its quotes doubled
            // inline, so cmname must not be null.
            StringBuilder comStr = new StringBuilder();
            comStr.Append("Select ");
            comStr.Append(" " + TableNmae + " ");
            comStr.Append(",");
            comStr.Append(" '" + EscapeSqlValue(cmcode) + "'");
            comStr.Append(",'" + cmname.Replace("'", "''") + "'");
            comStr.Append(" ");
            comStr.Append(" From ");
            comStr.Append(whereFile);
            comStr.Append(" Where '" + EscapeSqlValue(whereValue) + "'");
            comStr.Append(" ");
            return comStr;
        }
        /**
         * 方法名称 GerInsertCmdySqlDlzm
         * 功能 根据报关单账册料件表插入数据的SQL
         */
        public StringBuilder GerInsertCmdySqlDlzm(string sb_ym, string sb_pc, string sb_no, string dlzm_no, string sb_date, string lj_date, 
                                                                string cmcode,string cmname ,decimal tsl,string tz_cmcode, string tz_cmname, 
                                                    decimal tz_tsl)
        {
            // The column list and the value list must stay aligned: SB_PC and its value are both
            // added only under EDI, so changing one condition without the other shifts every later
            // column.
            StringBuilder comStr = new StringBuilder();
            comStr.Append("Insert into VIEW_DECLARE (");
            comStr.Append("ETPS_PREID,");
            comStr.Append("SB_YM,");
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.EDI)
            {
                comStr.Append("SB_PC,");
            }
            comStr.Append("SB_NO,DLZM_NO,SB_DATE,LJ_DATE,CMCODE,CMNAME,TSL,TZ_CMCODE,TZ_CMNAME,TZ_TSL");
            comStr.Append(")");
            comStr.Append(" Values (");
            // ETPS_PREID takes PubVar.ETPS_USEG_VERSION rather than a parameter, and that value is
            // not escaped.
            comStr.Append("'" + PubVar.ETPS_USEG_VERSION + "',");
            comStr.Append("'" + EscapeSqlValue(sb_ym) + "',");
          
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.EDI)
            {
                comStr.Append("'" + EscapeSqlValue(sb_pc) + "',");
            }

            comStr.Append("'" + EscapeSqlValue(sb_no) + "',");
            comStr.Append("'" + EscapeSqlValue(dlzm_no) + "',");
            comStr.Append("'" + EscapeSqlValue(sb_date) + "',");
            comStr.Append("'" + EscapeSqlValue(lj_date) + "',");
            comStr.Append("'" + EscapeSqlValue(cmcode) + "',");
            comStr.Append("'" + cmname.Replace("'", "''") + "',");
            // A zero quantity is written as SQL null rather than 0. Any other decimal is appended
            // in its ToString form under the current culture, and tz_tsl below follows the same
            // rule.
            if (tsl == 0)
            {
                comStr.Append("null,");
            }
            else
            {
                comStr.Append(tsl + ",");
            }
            comStr.Append("'" + EscapeSqlValue(tz_cmcode) + "',");
            comStr.Append("'" + tz_cmname.Replace("'", "''") + "',");
            if (tz_tsl == 0)
            {
                comStr.Append("null");
            }
            else
            {
                comStr.Append(tz_tsl);
            }
            comStr.Append(")");
            return comStr;
        }

        /// <summary>
        /// 功能：判断是不是双货物
        /// </summary>
        public bool IsShFlag(string flag,string sbym,string sbpc="")
        {
            // A null flag leaves the command empty; any other flag value selects the
            // t_cus_view_declare rows for sbym. sbpc is not used.
            string strCmd =string.Empty;
            switch (flag)
            {
                case null:
                    strCmd = string.Empty;
                    break;

                default:
                    strCmd = "select * from t_cus_view_declare  where sb_ym='"+EscapeSqlValue(sbym)+"'";
                    break;
            }
            DataSet ds = dataOperate.GetDataSetBySQl(strCmd);
            try
            {
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // IndexOf > 0 means a * appears after the first character, so a * at
                        // position 0 does not count. The first such value found in column 0
                        // returns true.
                        if (dr[0].ToString().IndexOf("*") > 0)
                        {
                            return true;

                        }
                    }
                }
            }
            finally
            {
                // The DataSet is disposed on every path, including the early return from inside
                // the loop.
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            return false;
        }
        /// <summary>
        /// 计算海关编码
        /// </summary>
        public string Calculation_sbno(string sb_no)
        {
        	//'去掉最后一位
            string alteredCode = sb_no.Substring(0, sb_no.Length - 1);
            // alteredCode already lacks the last character. For an S-prefixed number, the S is
            // stripped before incrementing and added back afterwards. For example, S000123X
            // becomes S plus AddOneCode("000123"), which gives S000124.
            if(sb_no.StartsWith("S"))
            {
                return "S" + AddOneCode(alteredCode.Substring(1));
            }
            else
            {
                return AddOneCode(alteredCode);
            }
        }

        /// <summary>
        /// Increments a digit string by one and keeps its width. An S prefix is removed, and an
        /// empty input fails at Convert.ToInt32.
        /// </summary>
        public string AddOneCode(string alteredCode)
        {
            int length = alteredCode.Length;
            char startCode;

            if (!alteredCode.Equals(""))
            {
                startCode = alteredCode[0];
            }
            else
            {
                startCode = '0';
            }
            if (alteredCode.StartsWith("S"))
            {
                alteredCode = alteredCode.Substring(1);
            }

            int alteredintCode = alteredCode.Length - 1;
            // Convert.ToInt32 needs the text, after any leading S, to be an integer: letters throw
            // FormatException and values above int.MaxValue throw OverflowException.
            int firstCode = Convert.ToInt32(alteredCode);

            char mChar = alteredCode[alteredintCode];
            char temp;
            // When the last digit is below '9' (code 57), only that character is bumped, so 00123
            // becomes 00124. Otherwise, in the usual case, the value plus one is left-padded with
            // zeros to the original width: 00129 becomes 00130, while 99999 becomes 100000,
            // because PadLeft never truncates.
            if (mChar < 57)
            {
                temp = ((char)(mChar + 1));
                return alteredCode.Substring(0, alteredintCode) + temp.ToString();
            }

            //如果尾号不是9,直接返回原号尾加1

            if ((firstCode.ToString().Length < length) && ((mChar == 57+1) || (mChar == 71))) {
                if (firstCode.ToString().Length < length - 1)
                {
                    for (int i = firstCode.ToString().Length; i < length - 1; i++)
                    {
                        firstCode = firstCode * 10;
                    }
                }

                firstCode = firstCode + 1;
                temp = (char) (startCode + 1);
                return temp + firstCode.ToString();
            }

            //'正常情况, 应该进行如前面规则中以1开始的包括9的进位
            //'用文本运算符合并 再转为数值型
            // 取得当前号的位数       00005 为5位数
            return Convert.ToString(firstCode + 1, System.Globalization.CultureInfo.CurrentCulture).PadLeft(alteredCode.Length, '0');
        }
        /// <summary>
        /// 获取表中需要读取的行
        /// </summary>
        public DataTable Get_jbscmcode_cmcode()
        {
            // Returns CMCODE and CMNAME_S for the BSC_CUSTOMS rows flagged 'Y', as the first table
            // of the result.
            string strCmd = "select CMCODE,CMNAME_S  From BSC_CUSTOMS Where FLAG='Y'";
            return  dataOperate.GetDataSetBySQl(strCmd).Tables[0];
        }
        /// <summary>
        /// 获取最大的报关单编号
        /// </summary>
        public string GetMaxSb_no(string tabName, string where)
        {
            // tabName and where are inserted as they are. max() over no rows yields a database
            // null, which arrives as DBNull rather than null; DBNull's ToString is an empty
            // string, so the result is empty either way.
            string strSql = "select max(SB_NO) AS SB_NO From " + tabName + " Where " + where;
            object o = dataOperate.GetDataSetBySQl(strSql).Tables[0].Rows[0][0];

            if (o == null)
            {
                return string.Empty;
            }
            return o.ToString();
        }

        /// <summary>
        /// 给公用方法使用的求任意字段最大值的方法
        /// </summary>
        /// <param name="tabName">表明</param>
        /// <param name="Field">求值的字段名</param>
        /// <param name="where">条件</param>
        public string GetAnyFiled(string tabName, string Field, string where)
        {
            // Field can be any select expression, such as max(x). Only the first column of the
            // first row comes back, as text, and if the query returns no row, indexing Rows[0]
            // throws.
            string[] tempSql = new string[6];
            tempSql[0] = "select ";
            tempSql[1] = Field;
            tempSql[2] = " as MaxField From ";
            tempSql[3] = tabName;
            tempSql[4] = " Where ";
            tempSql[5] = where;
            string strSql = string.Concat(tempSql);

            object o = dataOperate.GetDataSetBySQl(strSql).Tables[0].Rows[0][0];

            if (o == null)
            {
                return "";
            }
            return o.ToString();
        }
    }
}
