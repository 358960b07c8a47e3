/*
 * Runs checks before a declaration. check_zgrdsb walks the given Declare list, calls helper
 * queries on dataOperate, and folds their counts into ten boolean flags that it adds to the
 * caller's dictionary. Each helper builds its SQL from GetString fragments, sometimes with a
 * caller value spliced in. It then reads either a scalar through ExecuteScalarQuery or a DataSet
 * through QueryDataSet. CheckCaPwd stands apart: it decides whether a CA password must be checked
 * and, if so, checks it with Crypt_CheckKey.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;
using EvmeBex;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 根据申报种类，进行不同的参数验证
        /// </summary>
        /// <param name="obj">0：申报种类集合，1:参数字典dicArgs，2:期次，3:经办人，4:申请时间</param>
        public void check_zgrdsb(object[] obj)
        {
            // obj must hold, in order, a List<Declare>, a Dictionary<string, object>, and three
            // values used as strings; a wrong type throws on the cast.
            List<Declare> lsDeclare = (List<Declare>)obj[0];
            Dictionary<string, object> dicArgs = (Dictionary<string, object>)obj[1];

            string qc = obj[2].ToString();                      //期次
            string jbrID = obj[3].ToString();               // 经办人ID
            string xaetime = obj[4].ToString();                 // 申请日期

            // All flags start true. bol, bolnl, boln and bolnm only ever turn false. bolnp,
            // bolnmode, bolnr, bolfactordeclar and bolcplxzb are reassigned, so the last
            // declaration that reaches them decides their value. boltradeuse is never changed
            // here.
            bool bol = true;
            bool bolnl = true;
            bool bolnp = true;
            bool bolnmode = true;
            bool bolnr = true;
            bool boln = true;
            bool bolnm = true;
            bool bolfactordeclar = true;
            bool boltradeuse = true;
            bool bolcplxzb = true;

            DataSet qd;
            foreach (Declare var in lsDeclare)
            {
                // Declarations whose Get_vc is "qcrydjb" are skipped entirely.
                if (!(Get_vc(var) == "qcrydjb"))
                {
                    // A positive field-name count is only reported through HandleErrorInfo; the
                    // loop carries on.
                    if (!string.IsNullOrEmpty(jbrID) && Chk_field_name() > 0)
                    {
                        HandleErrorInfo(dataOperate, FormatThreeArgs("变更参数[{0}]字段不存在[{1}]表或者字段名称填写有误.||表名：ETRIMP_SBB", var.ToString(), qc, jbrID));
                    }
                    //检查数据
                    qd = Chk_sbData_ZGRD(var.ToString(), qc, jbrID, xaetime);

                    //看看有没有报表信息
                    if (qd != null && qd.Tables.Count > 0 && qd.Tables[0].Rows.Count > 0)
                    {
                        // bol turns false when the row's "bol" value is non-zero, e.g. "2", unless
                        // StringContains("jzkjj", ...) holds for this declaration; "0" leaves it
                        // unchanged.
                        bol = ParseToInt(qd.Tables[0].Rows[0]["bol"].ToString()) == 0 || StringContains("jzkjj", var.ToString()) ? bol : false;

                        SetDeclareNum(var, ParseToInt(qd.Tables[0].Rows[0][(string)GetString(78694)].ToString()));

                        // bolnl turns false when the value exceeds 1: a value of 1 keeps it, a
                        // value of 2 clears it.
                        bolnl = ParseToInt(qd.Tables[0].Rows[0][(string)GetString(76998)].ToString()) <= 1 ? bolnl : false;
                    }

                    // Stops at the first failure of either flag, so later declarations are not
                    // checked, but the dictionary is still filled below.
                    if (bol == false || bolnl == false)
                        break;

                    //如果是单位登记表
                    if (Get_vc(var) == "dwdjb")
                    {
                        int count;

                        // Each inner count runs only when its gating count is positive; otherwise
                        // the flag keeps its earlier value.
                        if (Get_RdbgQylxChkCount("2022") > 0)
                        {
                            count = Get_JsmodeCount();
                            bolnp = count > 0;
                        }

                        if (Get_RdbgQylxChkCount("2021") > 0)
                        {
                            count = Get_JsmodeCount();
                            bolnmode = count > 0;
                        }

                        if (Get_RdbgJsmodeChkCount() > 0)
                        {
                            count = Get_QylxCount();
                            bolnr = count > 0;
                        }

                        using (DataSet sjs_2022 = Get_Jsmode1Count())
                        {
                            // At least two rows are needed, and boln becomes false only when the
                            // first and second rows both hold a positive value. int.Parse throws
                            // on non-numeric text. The same rule sets bolnm below.
                            if (sjs_2022 != null && sjs_2022.Tables.Count > 0 && sjs_2022.Tables[0].Rows.Count > 1)
                            {
                                if (int.Parse(sjs_2022.Tables[0].Rows[0][(string)GetString(78730)].ToString()) > 0 &&
                                    int.Parse(sjs_2022.Tables[0].Rows[1][(string)GetString(78730)].ToString()) > 0)
                                { boln = false; }
                            }
                        }

                        using (DataSet sjs_2021 = Get_Jsmode2Count())
                        {
                            if (sjs_2021 != null && sjs_2021.Tables.Count > 0 && sjs_2021.Tables[0].Rows.Count > 1)
                            {
                                if (int.Parse(sjs_2021.Tables[0].Rows[0][(string)GetString(78730)].ToString()) > 0 &&
                                    int.Parse(sjs_2021.Tables[0].Rows[1][(string)GetString(78730)].ToString()) > 0)
                                {
                                    bolnm = false;
                                }
                            }
                        }

                        bolfactordeclar = chkRdbgXgmqylx("");
                    }

                    if (Get_vc(var) == "htlb")
                    {
                        // True only when the count is below 1.
                        bolcplxzb = (GetDataCount(dataOperate, FormatString(GetString(78740), jbrID)) < 1) ? true : false;
                    }
                }
            }

            // Dictionary.Add throws if a key already exists, so dicArgs must not yet hold any of
            // these keys, and reusing one dictionary for a second call fails here.
            dicArgs.Add("bol", bol);
            dicArgs.Add((string)GetString(76998), bolnl);
            dicArgs.Add((string)GetString(77020), bolnp);
            dicArgs.Add((string)GetString(77054), bolnmode);
            dicArgs.Add((string)GetString(77088), bolnr);
            dicArgs.Add("boln", boln);
            dicArgs.Add((string)GetString(77158), bolnm);
            dicArgs.Add((string)GetString(77194), bolfactordeclar);
            dicArgs.Add((string)GetString(77224), boltradeuse);
            dicArgs.Add((string)GetString(77246), bolcplxzb);
        }

        public int Chk_field_name()
        {
            string sql = (string)GetString(78936);
            return ParseToInt(ExecuteScalarQuery(dataOperate, sql).ToString());
        }

        /// <summary>
        /// The caller passes the period, the handler ID and the application date. The where
        /// fragment is built only for a non-empty _idStr and is empty otherwise. Two tables get a
        /// different middle fragment. The six parts are then joined, and FormatTwoArgs receives
        /// that text together with where and sqrq.
        /// </summary>
        public DataSet Chk_sbData_ZGRD(string tabName, string _id, string _idStr, string sqrq)
        {
            string sql = string.Empty;
            string where = "";

            if (!string.IsNullOrEmpty(_idStr))
            {
                where = (string)FormatTwoArgs(GetString(79132), _id, _idStr);
            }

            if (tabName == (string)GetString(43058) || tabName == (string)GetString(59528))
            {
                sql = (string)GetString(79172) + tabName + (string)GetString(79234);
            }
            else
            {
                sql = (string)GetString(79172) + tabName + (string)GetString(79338);
            }

            string[] parts = new string[6];
            parts[0] = sql;
            parts[1] = (string)GetString(79402);
            parts[2] = tabName;
            parts[3] = (string)GetString(79450);
            parts[4] = tabName;
            parts[5] = (string)GetString(79606);
            sql = string.Concat(parts);

            return (DataSet)QueryDataSet(dataOperate, FormatTwoArgs(sql, where, sqrq));
        }

        public int Get_RdbgQylxChkCount(string qylxValue)
        {
            // qylxValue, e.g. "2022", is placed between two fixed fragments.
            string sql = (string)GetString(79710) + qylxValue + (string)GetString(79882);
            return ParseToInt(ExecuteScalarQuery(dataOperate, sql).ToString());
        }

        public int Get_JsmodeCount(string arrg = "")
        {
            // arrg is appended to the fixed text; the default empty string leaves the text
            // unchanged.
            string sql = (string)GetString(79928) + arrg;
            return ParseToInt(ExecuteScalarQuery(dataOperate, sql).ToString());
        }

        public int Get_RdbgJsmodeChkCount()
        {
            string sql = (string)GetString(80104);
            return ParseToInt(ExecuteScalarQuery(dataOperate, sql).ToString());
        }

        public int Get_QylxCount(string arrg = "")
        {
            string sql = (string)GetString(80324) + arrg;
            return ParseToInt(ExecuteScalarQuery(dataOperate, sql).ToString());
        }

        public DataSet Get_Jsmode1Count()
        {
            string sql = (string)GetString(80494);
            return (DataSet)QueryDataSet(dataOperate, sql);
        }

        public DataSet Get_Jsmode2Count()
        {
            string sql = (string)GetString(80932);
            return (DataSet)QueryDataSet(dataOperate, sql);
        }

        public bool chkRdbgXgmqylx(string flag = "")
        {
            // The query is a fixed sequence of fragments, some of them repeated; the scalar's text
            // is turned into the result by ParseStringToBool.
            StringBuilder sb = new StringBuilder();
            sb.Append(GetString(81410));
            sb.Append(GetString(81430));
            sb.Append(GetString(81592));
            sb.Append(GetString(81604));
            sb.Append(GetString(81618));
            sb.Append(GetString(81894));
            sb.Append(GetString(81916));
            sb.Append(GetString(82192));
            sb.Append(GetString(81592));
            sb.Append(GetString(81604));
            sb.Append(GetString(82206));
            sb.Append(GetString(82236));
            sb.Append(GetString(82398));
            sb.Append(GetString(82424));
            sb.Append(GetString(82446));
            sb.Append(GetString(82724));
            sb.Append(GetString(82752));
            sb.Append(GetString(83032));
            sb.Append(GetString(82398));
            sb.Append(GetString(83054));
            sb.Append(GetString(83074));
            sb.Append(GetString(83112));
            sb.Append(GetString(83140));
            sb.Append(GetString(83446));
            sb.Append(GetString(83482));
            sb.Append(GetString(83446));
            sb.Append(GetString(83798));
            sb.Append(GetString(83986));
            sb.Append(GetString(84012));
            sb.Append(GetString(82192));
            sb.Append(GetString(84032));
            return ParseStringToBool(ExecuteScalarQuery(dataOperate, sb.ToString()).ToString());
        }

        public DataSet Chk_sqdate_no(string tabName, string args = "")
        {
            // args gets a fixed prefix fragment only when non-empty, so an empty args adds nothing
            // between the table name and the tail.
            if (args.Length > 0)
            {
                args = (string)GetString(30636) + args;
            }

            string sql = (string)ConcatFourStrings(GetString(79172), tabName, args, GetString(84052));
            return (DataSet)QueryDataSet(dataOperate, sql);
        }

        public string Get_wtdb_max_sb_ym()
        {
            string sql = (string)GetString(84190);
            // Returns the scalar's text as is, without parsing.
            return ExecuteScalarQuery(dataOperate, sql).ToString();
        }

        public bool CheckCaPwd(bool IsWzhqy, string ca_pwd, out string errMsg)
        {
            bool result = true;
            errMsg = "";

            // No password check happens unless IsWzhqy is set, and none happens when the named
            // file exists in the application base directory; both cases return true with errMsg
            // empty.
            if (!IsWzhqy)
                return true;

            if (FileExists(AppDomain.CurrentDomain.BaseDirectory + (string)GetString(84296)))
                return true;

            try
            {
                // An empty password fails with a resource message, and a non-zero Crypt_CheckKey
                // result fails with the message that call returned; any exception also yields
                // false.
                if (string.IsNullOrEmpty(ca_pwd))
                {
                    errMsg = (string)GetString(84316);
                    result = false;
                }
                else if (Crypt_CheckKey(ca_pwd, out errMsg) != 0)
                {
                    result = false;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
