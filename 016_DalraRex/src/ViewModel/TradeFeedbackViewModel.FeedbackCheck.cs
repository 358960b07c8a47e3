/*
 * Reads two lookup values through _bizLogic.Get_Nbzl, builds one Declare entry, filters and checks
 * it, then queues UI actions on the main window's dispatcher and hands a list of strings to
 * Zs_dyfk_cl. fkxx_cl drives the flow: Chk_fk rewrites the StringBuilder it receives only when
 * every entry passes Check_tab, and a non-empty message builder stops processing after a message
 * box is queued. CheckWM_tab separately sets each Declare's Num from a count query. Zs_dyfk_cl
 * sends a non-empty list to y_fky_VM and then runs four delete calls.
 */
using System.Collections.Generic;
using ETRIMP_BusinessLogic;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace DalraRex.ViewModel
{
    public partial class TradeFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Exceptions anywhere in this method are written to the log file rather than rethrown, so
        /// callers see no failure.
        /// </summary>
        public void fkxx_cl(string m_cpcode)
        {
            try
            {
                // The flag starts true and is cleared only when m_bz is "3100" or "3110" and
                // m_dkcs converts to less than 6.
                bool mb_bJksmc = true;
                string m_dkcs = string.Empty; ;
                string m_bz = string.Empty;
                // Only the first row of the first table is read; a missing column leaves its value
                // as an empty string.
                using (System.Data.DataSet _dsTemp = (System.Data.DataSet)_bizLogic.Get_Nbzl("出口B应税「境」内目的地", ""))
                {
                    if (_dsTemp != null && _dsTemp.Tables.Count != 0)
                    {
                        if (_dsTemp.Tables[0].Rows.Count != 0)
                        {
                            if (_dsTemp.Tables[0].Columns.Contains("NBZL_NBZLZ"))
                                m_bz = _dsTemp.Tables[0].Rows[0]["NBZL_NBZLZ"].ToString();
                            if (_dsTemp.Tables[0].Columns.Contains("UNREADABLE_1"))
                                m_dkcs = _dsTemp.Tables[0].Rows[0]["UNREADABLE_1"].ToString();
                        }
                    }

                }
                if (m_bz == "3100" || m_bz == "3110")
                {
                    // Example: m_bz "3110" with m_dkcs "4" gives 4 < 6, so the flag becomes false.
                    if (ETRIMP_Common.CommonFunctions.ToInt(m_dkcs) < 6)//到岸目的国是否包括合同签署国
                        mb_bJksmc = false;
                }
                //商业往来
                System.Data.DataSet _dsField = (System.Data.DataSet)_bizLogic.Get_Nbzl("合同商业往来国家", "");

                ETRIMP_BusinessLogic.Declare A11 = new ETRIMP_BusinessLogic.Declare("合同商业往来国家", "_DKGB_A11", "经销方式", _dsField, ETRIMP_BusinessLogic.DeclareType.Select, new string[] { "_AAAA", "_AAAA_A11", "_AAAA_A17" }, ETRIMP_BusinessLogic.BagType.批次内包含整批);

                List<ETRIMP_BusinessLogic.Declare> Declare = new List<ETRIMP_BusinessLogic.Declare>();
                Declare.Add(A11);
                // Iterating over a ToArray copy lets Remove change the list without breaking the
                // enumeration.
                foreach (ETRIMP_BusinessLogic.Declare item in Declare.ToArray())
                {
                    // An entry is dropped when m_bz converts to a positive number and its first
                    // field differs from m_bz wrapped in "3" on both sides; for m_bz "3100" the
                    // field must equal "331003".
                    if (item.Fields != null && item.Fields.Length != 0 && ETRIMP_Common.CommonFunctions.ToInt(m_bz) > 0 && !item.Fields[0].Equals("3" + m_bz + "3"))//商业往来国家目的国是否包括合同签署国
                        Declare.Remove(item);
                }
                //处理
                Dictionary<string, int> m_dicInt = new Dictionary<string, int>();
                System.Text.StringBuilder sb = new System.Text.StringBuilder(m_dkcs);
                System.Text.StringBuilder sbMsg = new System.Text.StringBuilder();
                // Chk_fk reads this array by position and casts each slot, so the order and types
                // must match its casts.
                Chk_fk(new object[] { Declare, sb, mb_bJksmc, sbMsg, m_dicInt });
                // A non-empty message aborts before any counting or list building; the box is
                // shown asynchronously on the UI thread.
                if (sbMsg.ToString() != "")
                {
                    System.Action actMsg = delegate ()
                    {
                        MessageBox.Show(sbMsg.ToString());
                    };
                    ETRIMP_Common.CommonFunctions.GetMainWindow.Dispatcher.BeginInvoke(actMsg);
                    return;
                }
                else if (mb_bJksmc && ETRIMP_Common.CommonFunctions.ToInt(m_dkcs) != 6)
                    m_dkcs = sb.ToString();

                int count1 = 0;
                int count0 = 0;
                int count2 = 0;
                int countOther = 0;
                //老二联单验重
                foreach (ETRIMP_BusinessLogic.Declare d in Declare)
                {
                    // count0 sums Num over every remaining entry; if it is zero, a cached action
                    // is queued and the method returns.
                    count0 += d.Num;
                    if (d.TableFuzhu == BagType.同批次内包含整批 && d.Bz != "_AAAA_A09")
                        count2 += d.Num;
                    else
                        countOther += d.Num;
                    if (d.Bz != "_AAAA" && d.Bz != "_AAAA_A11" && d.Bz != "_AAAA_A17")
                        count1 += d.Num;
                }
                if (count0 == 0)
                {
                    // Each dispatcher delegate is cached in a field and created on first use, so
                    // repeated calls reuse the same instance.
                    if (O8etbj3wLk == null)
                        O8etbj3wLk = new System.Action(tIhhAES0IY);
                    ETRIMP_Common.CommonFunctions.GetMainWindow.Dispatcher.BeginInvoke(O8etbj3wLk);
                    return;
                }
                string start = m_dkcs;
                // When m_dkcs converts to 0, the starting value comes from Get_Dkcs instead.
                if (ETRIMP_Common.CommonFunctions.ToInt(start) == 0)
                {
                    start = _bizLogic.Get_Dkcs();
                }
                List<string> list = new List<string>();
                if (A0qt2irWAS == null)
                    A0qt2irWAS = new System.Action(xI9hKZuLgg);
                ETRIMP_Common.CommonFunctions.GetMainWindow.Dispatcher.BeginInvoke(A0qt2irWAS);
                foreach (ETRIMP_BusinessLogic.Declare d in Declare)
                {
                    if (d.Num > 0)
                    {
                        if (EcKtEaG7P4 == null)
                            EcKtEaG7P4 = new System.Action(x7FhpW12wr);
                        ETRIMP_Common.CommonFunctions.GetMainWindow.Dispatcher.BeginInvoke(EcKtEaG7P4);
                    }
                    // Entries with Bz "3100R" can still queue the action above when Num > 0, but
                    // add nothing to the list.
                    if (d.Bz == "3100R")
                        continue;
                    // The year is added once, ahead of the first entry's result, and only if it
                    // converts to a positive number.
                    if (list.Count == 0)
                    {
                        string m_year = _bizLogic.Get_Fk_Year();
                        if (ETRIMP_Common.CommonFunctions.ToInt(m_year) > 0)
                            list.Add(m_year);
                    }
                    // The column choice matches CheckWM_tab: "_DKGB_A11" when the table has it,
                    // otherwise "_DKGB_A02".
                    list.Add(Fk_cl_year(d.DbfName, d.Bz, start, d.Ds.Tables[0].Columns.Contains("_DKGB_A11") ? "_DKGB_A11" : "_DKGB_A02", mb_bJksmc));
                    if (mb_bJksmc && d.Ds.Tables[0].Columns.Contains("_DKGB_A02"))
                        list.Add(_bizLogic.Get_Fk_Dkgb(d.DbfName, m_dkcs));
                }

                // The fifth slot is null; Zs_dyfk_cl reads only the first four.
                Zs_dyfk_cl(new object[] { mb_bJksmc, start, m_dkcs, list, null });

            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteToLogFile(ex.ToString());
            }


        }

        public void Chk_fk(object[] obj)
        {
            List<ETRIMP_BusinessLogic.Declare> Declare = (List<ETRIMP_BusinessLogic.Declare>)obj[0];
            System.Text.StringBuilder m_dkgb = (System.Text.StringBuilder)obj[1];
            bool mb_bJksmc = (bool)obj[2];
            System.Text.StringBuilder m_bz = (System.Text.StringBuilder)obj[3];
            Dictionary<string, int> m_dicInt = (Dictionary<string, int>)obj[4];
            // Work happens on a string copy so that the caller's builder keeps its old text if any
            // Check_tab call fails.
            string m_dkgb_tab = m_dkgb.ToString();

            foreach (ETRIMP_BusinessLogic.Declare item in Declare)
            {
                if (Check_tab(item, ref m_dkgb_tab, mb_bJksmc, m_bz))
                {
                    continue;
                }
                else
                {
                    // The first failing entry ends the method, leaving m_dkgb unchanged and later
                    // entries unchecked.
                    return;
                }
            }

            // Reached only after every entry passed, so the caller's builder now holds the text as
            // Check_tab left it.
            m_dkgb.Clear();
            m_dkgb.Append(m_dkgb_tab);

        }
        /// <summary>
        /// 检查报关单接口得到相关数据
        /// </summary>
        public void CheckWM_tab(List<ETRIMP_BusinessLogic.Declare> Declare)
        {
            // earlyPortCode stays empty, so every count query receives an empty string for it.
            string earlyPortCode = string.Empty;
            string tableDKCSB = "_DKGB_A02";

            // tableDKCSB is set for each declaration: "_DKGB_A11" if its table has that column,
            // else "_DKGB_A02".
            foreach (ETRIMP_BusinessLogic.Declare d in Declare)
            {
                // Entries with this DbfName keep their current Num.
                if (d.DbfName == "UNREADABLE_2")
                {
                    continue;
                }
                if (d.Ds.Tables[0].Columns.Contains("_DKGB_A11"))
                {
                    tableDKCSB = "_DKGB_A11";
                }
                else
                {
                    tableDKCSB = "_DKGB_A02";
                }
                using (System.Data.DataSet ds = _bizLogic.Get_Count_Ym(d.DbfName, earlyPortCode, tableDKCSB))
                {
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        // Num changes only when the query returns a row; otherwise the previous
                        // value stays.
                        d.Num = ETRIMP_Common.CommonFunctions.ToInt(ds.Tables[0].Rows[0]["UNREADABLE_3"].ToString());
                    }
                }
            }
        }


        public void Zs_dyfk_cl(object[] obj)
        {
            bool mb_bJksmc = (bool)obj[0];
            string m_dkcs = obj[1].ToString();
            string m_dkgb = obj[2].ToString();
            List<string> cc_numd = (List<string>)obj[3];
            // The list goes to y_fky_VM and the follow-up action is queued only when the list has
            // items.
            if (cc_numd.Count() != 0)
            {
                _bizLogic.y_fky_VM(cc_numd.ToArray());
                if (kjZt73i7Ei == null)
                    kjZt73i7Ei = new System.Action(tJJhW2PPke);
                ETRIMP_Common.CommonFunctions.GetMainWindow.Dispatcher.BeginInvoke(kjZt73i7Ei);
            }

            // These four delete calls run whether or not the list was empty.
            _bizLogic.del_ilUDI_Modify("UNREADABLE_4", "");
            _bizLogic.del_ilUDI_Modify("UNREADABLE_5", "");
            _bizLogic.del_SincM();
            _bizLogic.del_Sinc();
        }
    }
}
