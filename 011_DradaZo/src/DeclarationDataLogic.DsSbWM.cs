/*
 * Selects every column of one declaration table for a given sbYm, sbPc and first ldlp_no value,
 * and returns the result of dataOperate.ExecuteDataSetString. The switch maps each accepted table
 * name to its own SQL text, and all of them are built the same way: a WHERE clause on ldlp_no,
 * SBNY and SBCXH, with the caller's filt text appended after it. The BELMETRA_DATARUNTIMEMEMO name
 * takes a separate path through Get_sb_sqlWM and runs filt on its own. Every other name first
 * passes ds by reference to query.CreateSql. An unknown name builds no query, so only filt is
 * executed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Newtonsoft.Json;

using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        //通用和明
        public DataSet Get_ds_sbWM(string TabName, string sbYm, string sbPc, ref DataSet ds, string filt = "", params string[] ldlp_no)
        {
            // Sql stays empty for the BELMETRA_DATARUNTIMEMEMO case and for unknown names, and
            // both tail branches then execute filt alone.
            string Sql = "";
            // Both values go through EscapeSqlLiteral before they are placed inside the quoted
            // SBNY and SBCXH literals below.
            sbYm = EscapeSqlLiteral(sbYm);
            sbPc = EscapeSqlLiteral(sbPc);
            // The match is case-sensitive, so a name that differs only in letter case falls to
            // default. A null TabName also reaches default, but then fails at TabName.ToUpper()
            // with a NullReferenceException.
            switch (TabName)
            {
                case "BELMETRA_DATARUNTIMEMEMO":
                    // Get_sb_sqlWM receives ds by reference together with filt and ldlp_no. Sql is
                    // left empty here, so the memo branch at the end executes filt with nothing
                    // appended.
                    Get_sb_sqlWM("BELMETRA_DATARUNTIMEMEMO", ref ds, filt, ldlp_no);
                    break;

                case "alldeclarationtableee"://一般纳税人数据表
                    // The WHERE starts with 1=1 so that every real condition can follow with
                    // 'and', and the text ends expecting the ldlp_no condition next.
                    Sql = "select * from alldeclarationtableee where 1=1  and  ";
					// ldlp_no[0] is used as given when it already contains a single quote, and is
					// wrapped in quotes otherwise: A01 gives ldlp_no ='A01', and 'A01' also gives
					// ldlp_no ='A01'. Only the first element is read, and an empty ldlp_no array
					// throws IndexOutOfRangeException in every table case.
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					// Conditions follow in the fixed order ldlp_no, SBNY, SBCXH. filt is appended
					// after SBCXH at the end of the method, so filt has to start with its own
					// connector, such as ' and ...' or ' order by ...'.
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablenee"://小规模纳税人数据表
                    Sql = "select * from alldeclarationtablenee where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                //铁
                case "alldeclarationtablenex"://一般纳税人－铁路运输业
                    Sql = "select * from alldeclarationtablenex where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablenenx"://小规模纳税人－铁路运输业
                    Sql = "select * from alldeclarationtablenenx where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                //邮
                case "alldeclarationtableb"://一般纳税人－邮政服务-函件、包裹
                    // The table cases differ only in the table name. Adding one means copying a
                    // case and changing the name in both the case label and the FROM text, because
                    // CreateSql later receives that same name minus its last character.
                    Sql = "select * from alldeclarationtableb where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtableb1"://一般纳税人－邮政汇兑
                    Sql = "select * from alldeclarationtableb1 where 1=1  and  ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtableb2"://一般纳税人－机要通信
                    Sql = "select * from alldeclarationtableb2 where 1=1  and  ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablenb"://小规模纳税人－邮政服务-函件、包裹
                    Sql = "select * from alldeclarationtablenb where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablenb1"://小规模纳税人－邮政汇兑
                    Sql = "select * from alldeclarationtablenb1 where 1=1 and  ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablenb2"://小规模纳税人－机要通信
                    Sql = "select * from alldeclarationtablenb2 where 1=1 and  ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                //交通运输
                case "alldeclarationtablec"://一般纳税人－交通运输服务-陆路、水路运输
                    Sql = "select * from alldeclarationtablec where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablec1"://一般纳税人－交通运输服务-航空及其他
                    Sql = "select * from alldeclarationtablec1 where 1=1  and  ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablenc"://小规模纳税人－交通运输服务-陆路、水路运输
                    Sql = "select * from alldeclarationtablenc where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablenc1"://小规模纳税人－交通运输服务-航空及其他
                    Sql = "select * from alldeclarationtablenc1 where 1=1 and  ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                //航
                case "alldeclarationtablene"://一般纳税人－航空运输业
                    Sql = "select * from alldeclarationtablene where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablenene"://小规模纳税人－航空运输业
                    Sql = "select * from alldeclarationtablenene where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                //客
                case "alldeclarationtablebe"://一般纳税人－客运场站服务
                    Sql = "select * from alldeclarationtablebe where 1=1  and  ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablenbe"://小规模纳税人－客运场站服务
                    Sql = "select * from alldeclarationtablenbe where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                //仓
                case "alldeclarationtabled"://一般纳税人－仓储服务
                    Sql = "select * from alldeclarationtabled where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablend"://小规模纳税人－仓储服务
                    Sql = "select * from alldeclarationtablend where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;

                //装
                case "alldeclarationtablef"://一般纳税人－装卸搬运
                    Sql = "select * from alldeclarationtablef where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablenf"://小规模纳税人－装卸搬运
                    Sql = "select * from alldeclarationtablenf where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;

                //增值税减免税申报明细表
                case "alldeclarationtablen1"://增值税减免税申报明细表(保险企业取得的与其主营业务有关的保费收入填写)
                    Sql = "select * from alldeclarationtablen1 where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;
                case "alldeclarationtablen2"://增值税减免税申报明细表(中国农业银行三农金融事业部的农户小额贷款本期运用情况)
                    Sql = "select * from alldeclarationtablen2 where 1=1  and ";
					Sql = Sql+ ((ldlp_no[0].IndexOf("\'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'"));
					Sql = Sql+ " and SBNY ='" + sbYm + "'";
					Sql = Sql+ " and SBCXH ='" + sbPc + "'";
                    break;

				case "BELMETRA_CLK01_20":
					// SQLStr.Get_BELMETRA_CLK01_20 supplies the base SELECT, and this case appends
					// its own WHERE, so the base text must end without a WHERE clause of its own.
					Sql = SQLStr.Get_BELMETRA_CLK01_20();
					Sql = Sql + " where SBNY='" + sbYm + "' and SBCXH='" + sbPc + "'";
					// Unlike the table cases, SBNY and SBCXH come first here and ldlp_no comes
					// last, using the same quote rule for ldlp_no[0].
					Sql = Sql + " and " + (ldlp_no[0].IndexOf("'") > -1 ? " ldlp_no =" + ldlp_no[0] + "" : " ldlp_no ='" + ldlp_no[0] + "'");
					break;
				
                default:
                    // Sql is reset to empty, so for a name the switch does not know, the else
                    // branch runs filt alone.
                    Sql = "";
                    break;
            }

            string strsql="";
            // The upper-case comparison repeats the first case label. For that exact name the
            // switch left Sql empty, so filt is placed first and executed as the whole statement.
            if (TabName.ToUpper() == "BELMETRA_DATARUNTIMEMEMO")
            {
                return dataOperate.ExecuteDataSetString(filt + Sql);
            }
            else
            {
                // CreateSql gets the name without its last character, so alldeclarationtableb1 is
                // passed as alldeclarationtableb. An empty TabName makes Substring(0, -1) throw
                // ArgumentOutOfRangeException.
                strsql = query.CreateSql("", TabName.Substring(0, TabName.Length - 1), ref ds, "");
                // Here the built SELECT comes first and filt follows it, the reverse of the memo
                // branch. The DataSet returned is the one from ExecuteDataSetString, not ds.
                return dataOperate.ExecuteDataSetString(Sql + filt  );
            }
        }

    }
}
