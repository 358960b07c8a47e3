/*
 * Builds the certification-feedback statistics for the current product code and hands them to XML
 * output. fkxxSCWmDz_cl first reads the product code and update time from the "CP" feedback query.
 * If that code passes the "010"/"025" gate, it builds a list of Declare entries, one per report
 * code, choosing the Hebei or the general report set. It then keeps only entries whose Bag
 * mentions the code and passes the list through CheckWM_tab. Each remaining entry becomes one
 * string from FkDZ_cl_year; the results go to XmlAddData, and WzskfDataVisibility and WaitImg
 * drive the view.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using DradaZo;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class CertificationFeedbackViewModel : ObservableObject
    {
        #region 数据统计
        /// <summary>
        /// Whatever happens inside, the finally block ends by setting WaitImg, and any exception is
        /// shown instead of thrown. The view properties are therefore always updated on exit.
        /// </summary>
        public void fkxxSCWmDz_cl(string m_cpcode)
        {
            try
            {
                // Picks which of the two fixed report sets is built below: seven entries for
                // Hebei, eight otherwise.
                bool IsHeBeiSB = GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.HBBaoBiao;
                string m_cp_gxsj = string.Empty;
                string m_CpcpKzzd02 = string.Empty, m_cpkzzd1 = string.Empty, m_CpcpKzzd04 = string.Empty;
                // The "CP" query supplies only the first row's CPCODE and GXSJ; the DataSet is
                // disposed once those two strings are copied out.
                using (DataSet dataSet = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("CP", ""))
                {
                    // When the query returns nothing, both values stay empty. An empty GXSJ lets
                    // the loop below look the time up per entry instead.
                    if (dataSet != null && dataSet.Tables.Count != 0 && dataSet.Tables[0].Rows.Count != 0)
                    {
                        if (dataSet.Tables[0].Columns.Contains("CPCODE"))
                        {
                            m_CpcpKzzd02 = dataSet.Tables[0].Rows[0]["CPCODE"].ToString();
                        }
                        if (dataSet.Tables[0].Columns.Contains("GXSJ"))
                        {
                            m_cp_gxsj = dataSet.Tables[0].Rows[0]["GXSJ"].ToString();
                        }
                    }
                }
                List<Declare> listDec = new List<Declare>();
                // Accepted codes as one comma-joined text: "010", or "010,025" when the JYHX
                // function is enabled.
                StringBuilder sb = new StringBuilder("010");
                if (GlobalSystemParam.IsHaveJyhxFunction)
                {
                    sb.Append(",025");
                }
                // This is a substring test on the joined text, so "010" and "025" pass, but so do
                // fragments such as "01" or "10,0". An empty code also passes, because
                // String.Contains("") is true.
                if (sb.ToString().Contains(m_CpcpKzzd02))
                {
                    // Both branches query each report code separately and pair every DataSet with
                    // a display name, a target table string, DeclareType.Error, three column
                    // labels and BagType.HspOutput.
                    if (IsHeBeiSB)
                    {
                        DataSet Kddetailoutputall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("010", "");
                        DataSet wljdetailoutputall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("011", "");
                        DataSet fzhwztBibaiall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("Q04", "");
                        DataSet QBQoutputall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("Q06", "");
                        DataSet jks_hznoutputall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("064", "");
                        DataSet ylzlBibaiall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("065", "");
                        DataSet cdsoutputall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("082", "");
                        // The Hebei set uses English column identifiers, such as C_CP_CPID, for
                        // every entry.
                        Declare dKdetailoutput = new Declare("T001批文件信息（I/O）", "010", "MES_SYNC.CHISDATA_MANUAL_STEP", Kddetailoutputall, DeclareType.Error, new string[]
                         {
                                "C_CP_CPID",
                                "T_CP_GXSJ",
                                "C_CP_CPMC"
                         }, BagType.HspOutput);
                        Declare dwljdetailoutput = new Declare("W001 医疗机构基本信息", "011", "MES_SYNC.CADMINISTRATIVEDIVISIONS", wljdetailoutputall, DeclareType.Error, new string[]
                         {
                                "initialid",
                                "times",
                                "initialinfo"
                         }, BagType.HspOutput);
                        Declare dfzhwztBibai = new Declare("W1162-5病患者转出一览表", "Q04", "CHILDREN_SYNC_DATA.HOSPITAL_INFO_MODEL", fzhwztBibaiall, DeclareType.Error, new string[]
                         {
                                "C_CP_CPID",
                                "T_CP_GXSJ",
                                "C_CP_CPMC"
                         }, BagType.HspOutput);
                        Declare dQBQoutput = new Declare("W1162-4住院病患者情况报表", "Q06", "CHILDREN_SYNC_DATA.HOSPITAL_INFO_MODEL", QBQoutputall, DeclareType.Error, new string[]
                        {
                                "C_CP_CPID",
                                "T_CP_GXSJ",
                                "C_CP_CPMC"
                        }, BagType.HspOutput);
                        Declare dYhz_checkoutput = new Declare("A1101新农合住院报表", "064", "CHILDREN_SYNC_DATA.HOSPITAL_INFO_MODEL", jks_hznoutputall, DeclareType.Error, new string[]
                         {
                                "C_CP_CPID",
                                "T_CP_GXSJ",
                                "C_CP_CPMC"
                         }, BagType.HspOutput);
                        Declare dylzlBibai = new Declare("W1162-3手术情况表", "065", "CHILDREN_SYNC_DATA.HOSPITAL_INFO_MODEL", ylzlBibaiall, DeclareType.Error, new string[]
                         {
                                "C_CP_CPID",
                                "T_CP_GXSJ",
                                "C_CP_CPMC"
                         }, BagType.HspOutput);
                        Declare dRuyuan_noPeopleCheckoutput = new Declare("W1162-2新生儿登记表", "082", "CHILDREN_SYNC_DATA.HOSPITAL_INFO_MODEL", cdsoutputall, DeclareType.Error, new string[]
                         {
                                "C_CP_CPID",
                                "T_CP_GXSJ",
                                "C_CP_CPMC"
                         }, BagType.HspOutput);
                        listDec.Add(dKdetailoutput);
                        listDec.Add(dwljdetailoutput);
                        listDec.Add(dfzhwztBibai);
                        listDec.Add(dQBQoutput);
                        listDec.Add(dYhz_checkoutput);
                        listDec.Add(dylzlBibai);
                        listDec.Add(dRuyuan_noPeopleCheckoutput);
                        // Iterating over a ToArray copy lets listDec.Remove run inside the loop
                        // without invalidating the enumerator.
                        foreach (var item in listDec.ToArray())
                        {
                            // An entry is dropped only when its Bag is a non-empty array, the
                            // product code is non-empty, and Bag[0] does not contain the code in
                            // single quotes. For code "010" the search text is '010'. Entries with
                            // a null or empty Bag are always kept.
                            if (item.Bag != null && ((Array)item.Bag).Length != 0 && m_CpcpKzzd02.Length > 0
                                && !((string)((object[])item.Bag)[0]).Contains(string.Format("'{0}'", m_CpcpKzzd02)))
                                listDec.Remove(item);
                        }
                    }
                    else
                    {
                        // The general set adds report codes 012 and 013 and leaves out Q04
                        // compared with the Hebei set.
                        DataSet Kddetailoutputall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("010", "");
                        DataSet wljdetailoutputall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("011", "");
                        DataSet YDetGh_checkoutput = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("012", "");
                        DataSet IDetPh_checkoutputall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("013", "");
                        DataSet QBQoutput = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("Q06", "");
                        DataSet jks_hznoutputall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("064", "");
                        DataSet ylzlall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("065", "");
                        DataSet cdsoutputall = iHvFVv1qb4.GetCommHspCertificationFeedBackInfo("082", "");
                        // Column labels in this set are mostly Chinese headings. Some entries mix
                        // them with the English identifiers used in the Hebei set.
                        Declare dKdetailoutput = new Declare("010 门诊报表 门诊报表(Excel版)", "010", "MES_SYNC.CHISDATA_MANUAL_STEP", Kddetailoutputall, DeclareType.Error, new string[]
                         {
                            "初始ID",
                            "时间戳",
                            "批量添加数据元素REQ_MZJK01"
                         }, BagType.HspOutput);
                        Declare dwljdetailoutput = new Declare("011 卫生院(村卫生室)管理报表 卫生院(村卫生室)管理报表(Excel版)", "011", "MES_SYNC.CADMINISTRATIVEDIVISIONS", wljdetailoutputall, DeclareType.Error, new string[]
                         {
                            "初始ID",
                            "时间戳",
                            "批量添加数据元素RES_WSLWGCLB1201"
                         }, BagType.HspOutput);
                        Declare dYdetgh = new Declare("YGH 一级供货", "012", "CHISDATA_ANALYSIS.REQ_YY129YJGHB01", YDetGh_checkoutput, DeclareType.Error, new string[]
                         {
                                "初始ID",
                                "时间戳",
                                "批量添加数据元素REQ_YY129YJGHB01"
                         }, BagType.HspOutput);
                        Declare dIdetph = new Declare("YPH 卫生院药品配送", "013", "CHILDREN_SYNC_DATA.HOSPITAL_INFO_MODEL", IDetPh_checkoutputall, DeclareType.Error, new string[]
                         {
                                "初始ID",
                                "时间戳",
                                "批量添加数据元素REQ_YY130WSYYPSB01"
                         }, BagType.HspOutput);
                        Declare dQBQoutputs = new Declare("W1162-4住院病患者情况报表", "Q06", "CHILDREN_SYNC_DATA.HOSPITAL_INFO_MODEL", QBQoutput, DeclareType.Error, new string[]
                         {
                                "初始ID",
                                "时间戳",
                                "批量添加数据元素REQ_ETCS104YJZXGGZKB01"
                         }, BagType.HspOutput);
                        Declare dYhz_checkoutputs = new Declare("A1101新农合住院报表", "064", "CHILDREN_SYNC_DATA.HOSPITAL_INFO_MODEL", jks_hznoutputall, DeclareType.Error, new string[]
                         {
                                "初始ID",
                                "时间戳",
                                "C_CP_CPMC"
                         }, BagType.HspOutput);
                        Declare dylzlf = new Declare("W1162-3手术情况表", "065", "CHILDREN_SYNC_DATA.HOSPITAL_INFO_MODEL", ylzlall, DeclareType.Error, new string[]
                         {
                                "初始ID",
                                "T_CP_GXSJ",
                                "C_CP_CPMC"
                         }, BagType.HspOutput);
                        Declare dRuoyuan_checkouputs = new Declare("W1162-2新生儿登记表", "082", "CHILDREN_SYNC_DATA.HOSPITAL_INFO_MODEL", cdsoutputall, DeclareType.Error, new string[]
                         {
                                "C_CP_CPID",
                                "T_CP_GXSJ",
                                "C_CP_CPMC"
                         }, BagType.HspOutput);
                        listDec.Add(dKdetailoutput);
                        listDec.Add(dwljdetailoutput);
                        listDec.Add(dYdetgh);
                        listDec.Add(dIdetph);
                        listDec.Add(dQBQoutputs);
                        listDec.Add(dYhz_checkoutputs);
                        listDec.Add(dylzlf);
                        listDec.Add(dRuoyuan_checkouputs);
                        // The same quoted-code filter as the Hebei branch is applied here to the
                        // eight general entries.
                        foreach (var item in listDec.ToArray())
                        {
                            if (item.Bag != null && ((Array)item.Bag).Length != 0 && m_CpcpKzzd02.Length > 0
                                && !((string)((object[])item.Bag)[0]).Contains(string.Format("'{0}'", m_CpcpKzzd02)))
                                listDec.Remove(item);
                        }
                    }
                }

                // Receives the filtered list, whether or not the gate at the top let any entries
                // in, before any output strings are produced.
                CheckWM_tab(listDec);

                {
                    List<string> strList = new List<string>();
                    // Cleared before the loop, so text from an earlier run does not carry over.
                    FkDataTableText.Clear();
                    using (IEnumerator<Declare> enumerator = listDec.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            Declare CFBOutput = enumerator.Current;
                            // The KZZD markers are reset for each entry because they describe that
                            // entry's own columns. The update time is not reset.
                            m_cpkzzd1 = string.Empty;
                            m_CpcpKzzd04 = string.Empty;
                            // Assumes each entry's Data holds at least one table.
                            DataColumnCollection columns = CFBOutput.Data.Tables[0].Columns;
                            if (columns.Contains("KZZD1"))
                                m_cpkzzd1 = "KZZD1";
                            if (columns.Contains("KZZD4"))
                                m_CpcpKzzd04 = "KZZD4";
                            // The time is fetched only while m_cp_gxsj is still empty and the
                            // entry has rows. Once one entry fills it, every later entry reuses
                            // that value. For example, if "CP" gave no GXSJ and the first entry
                            // with rows is 011, its time is used for 064 and the rest.
                            if (CFBOutput.Count > 0 && m_cp_gxsj == "")
                            {
                                // T_GXSJ is preferred; CP_GXSJ is queried only when T_GXSJ is
                                // absent. With neither column the time stays empty and the next
                                // entry may try again.
                                if (columns.Contains("T_GXSJ"))
                                    m_cp_gxsj = (string)iHvFVv1qb4.GetCommHspCertificationFeedBackTime((string)CFBOutput.M_code, "T_GXSJ");
                                else if (columns.Contains("CP_GXSJ"))
                                    m_cp_gxsj = (string)iHvFVv1qb4.GetCommHspCertificationFeedBackTime((string)CFBOutput.M_code, "CP_GXSJ");
                            }

                            // The KZZD arguments are either the column name itself or an empty
                            // string when that column is missing.
                            strList.Add(FkDZ_cl_year(m_cp_gxsj, (string)CFBOutput.M_name, (string)CFBOutput.M_code, m_cpkzzd1, m_CpcpKzzd04));
                        }
                    }

                    // One string is added per enumerated entry, so this count is zero only when
                    // the list handed to CheckWM_tab ends up empty.
                    if (strList.Count() != 0)
                    {
                        WzskfDataVisibility = Visibility.Collapsed;
                        // Hides the "no data" element and sends all result strings in a single
                        // XmlAddData call.
                        iHvFVv1qb4.XmlAddData(strList.ToArray());
                    }
                    else
                    {
                        // With nothing to report, no XML call is made and only the placeholder
                        // becomes visible.
                        WzskfDataVisibility = Visibility.Visible;
                    }
                }

            }
            catch (Exception ex)
            {
                // ex.ToString() passes the full exception text, including the stack trace, to the
                // message display.
                ShowErrorInformation(ex.ToString());
            }
            finally
            {
                // Runs on success and on failure alike, so the wait indicator flag is always set
                // once the method returns.
                WaitImg = true;
            }
        }

        #endregion
    }
}
