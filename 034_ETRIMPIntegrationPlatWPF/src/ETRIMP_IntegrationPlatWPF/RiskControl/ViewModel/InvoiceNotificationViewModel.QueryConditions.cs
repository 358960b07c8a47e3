/*
 * Builds SQL filter text for a report chosen by the page's menu tag. ReportNo turns the menu tag
 * into a report number. InputCollection first refills QueryDic through SetQueryDic with that
 * report's non-blank input fields, quotes doubled, then takes the base class string and appends
 * report-specific conditions or an ORDER BY. InputhzdCollection takes the base string as is and,
 * for report 7 only, appends an IN list built from YscKpHzdData; it does not refill QueryDic
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        #region "方法"

        /// <summary>
        /// The page's menu tag is the tree node's Tag, "&lt;menu tag N&gt;" (ConfigRightPanel); this file's reports are
        /// numbered "0".."7": report N is menu tag N (0 the ckbgd list with bgd_no/cmcode, 1/2 and 3/6/7 the kp_tzd
        /// and kp_hzd lists, 7 the summary list; menu tag 4 sets nothing and no report is 4).
        /// </summary>
        private static readonly Dictionary<string, string> ReportOfMenuTag = new Dictionary<string, string>
        {
            { "<menu tag 0>", "0" }, { "<menu tag 1>", "1" }, { "<menu tag 2>", "2" }, { "<menu tag 3>", "3" },
            { "<menu tag 5>", "5" }, { "<menu tag 6>", "6" }, { "<menu tag 7>", "7" }
        };

        /// <summary>
        /// Falls back to the menu tag text itself when the tag has no entry, such as menu tag 4,
        /// and to null when MenuTag is null; such values reach the default branches, so no
        /// report-specific text is added.
        /// </summary>
        private string ReportNo => MenuTag != null && ReportOfMenuTag.TryGetValue(MenuTag, out string no) ? no : MenuTag;

        /// <summary>
        /// 请求参数处理
        /// </summary>
        /// <returns></returns>
        public override string InputCollection()
        {
            // QueryDic is cleared and refilled for the current report before the base string is
            // taken, so entries from a previously selected report do not remain in it.
            SetQueryDic();
            string QueryString = base.InputCollection();

            switch (ReportNo)
            {
                case "1":
                    // A blank sdhz adds no condition; 是 and 否 map to the stored flags Y and N, 全部
                    // accepts both, and any other text adds nothing.
                    if (string.IsNullOrWhiteSpace(sdhz))
                    {
                        break;
                    }
                    if (sdhz == "是")
                    {
                        QueryString += " AND [sdhz]='Y'";
                    }
                    else if (sdhz == "否")
                    {
                        QueryString += " AND [sdhz]='N'";
                    }
                    else if (sdhz == "全部")
                    {
                        QueryString += " AND [sdhz] IN ('Y','N')";
                    }
                    break;
                case "2":
                    // Reports 2, 5 and 7 add only a sort order here, no filter beyond the base
                    // string.
                    QueryString += " ORDER BY kphzdrq,fp_no";
                    break;
                case "3":
                    if (!string.IsNullOrWhiteSpace(Zzdj))
                    {
                        // Only 全部 lists the five accepted zzdj values; any other non-blank choice
                        // just requires a non-empty zzdj.
                        if (Zzdj == "全部")
                        {
                            QueryString += " AND ([zzdj]='A' OR [zzdj]='B' OR [zzdj]='C' OR [zzdj]='异常账证匹配' OR [zzdj]='预账证')";
                        }
                        else
                        {
                            QueryString += " AND [zzdj]<>''";
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(Rzdj))
                    {
                        // 全部 only requires rzdj to be non-null, while any other non-blank choice
                        // requires it to differ from the empty string, which in SQL also drops
                        // NULL rows.
                        if (Rzdj == "全部")
                        {
                            QueryString += " AND [rzdj] IS NOT NULL";
                        }
                        else
                        {
                            QueryString += " AND [rzdj]<>''";
                        }
                    }
                    if (kphzdrq != null)
                    {
                        // Only the date part is written, as yyyy-MM-dd, so no quote escaping is
                        // applied to it.
                        QueryString += " AND [kphzdrq]='" + kphzdrq.Value.ToString("yyyy-MM-dd") + "'";
                    }
                    break;
                case "5":
                    QueryString += " ORDER BY  kp_hzd_no ,cmcode,fp_no";
                    break;
                case "6":
                    if (kprq != null)
                    {
                        // Same date handling as kphzdrq in report 3.
                        QueryString += " AND [kprq]='" + kprq.Value.ToString("yyyy-MM-dd") + "'";
                    }
                    break;
                case "7":
                    QueryString += " ORDER BY kphzdrq,fp_no";
                    break;
                default:
                    break;
            }

            return QueryString;
        }

        /// <summary>
        /// 请求参数处理（账册商品总表）
        /// </summary>
        /// <returns></returns>
        public string InputhzdCollection()
        {
            string QueryString = base.InputCollection();
            // Every report except 7 gets the base string unchanged.
            if (ReportNo != "7")
            {
                return QueryString;
            }

            StringBuilder sb = new StringBuilder();
            string nytixkp_hzddata = "";
            foreach (string nkp_hzdid in YscKpHzdData)
            {
                // Each id is quoted with its own quotes doubled, and a null id becomes empty: ids
                // A, null and O'B give 'A','','O''B' once the trailing comma is removed below.
                sb.Append("'" + (nkp_hzdid ?? "").Replace("'", "''") + "',");
            }
            // With no ids, sb stays empty and the IN list is left empty.
            if (sb.Length > 0)
            {
                nytixkp_hzddata = sb.Remove(sb.Length - 1, 1).ToString();
            }
            QueryString = QueryString + " AND kp_hzd_no IN (" + nytixkp_hzddata + ")";
            return QueryString;
        }

        #region 设置 请求参数
        /// <summary>
        /// 设置 请求参数
        /// </summary>
        private void SetQueryDic()
        {
            // Report 5 and unmapped tags have no case below, so QueryDic stays empty for them.
            QueryDic.Clear();
            switch (ReportNo)
            {
                case "0":
                    // Only non-blank fields are added, so a blank input puts no key in QueryDic.
                    if (!string.IsNullOrWhiteSpace(bgd_no)) QueryDic.Add("bgd_no", bgd_no);
                    if (!string.IsNullOrWhiteSpace(Name)) QueryDic.Add("Name", Name);
                    if (!string.IsNullOrWhiteSpace(cmcode)) QueryDic.Add("cmcode", cmcode);//料件号(ERP内部物料编码)
                    break;
                case "1":
                    if (!string.IsNullOrWhiteSpace(Name)) QueryDic.Add("Name", Name);
                    if (!string.IsNullOrWhiteSpace(kp_tzd_no)) QueryDic.Add("kp_tzd_no", kp_tzd_no);
                    if (!string.IsNullOrWhiteSpace(nsrdj_no)) QueryDic.Add("nsrdj_no", nsrdj_no);
                    if (!string.IsNullOrWhiteSpace(xmht_no)) QueryDic.Add("xmht_no", xmht_no);
                    break;
                case "2":
                    if (!string.IsNullOrWhiteSpace(Name)) QueryDic.Add("Name", Name);
                    if (!string.IsNullOrWhiteSpace(kp_tzd_no)) QueryDic.Add("kp_tzd_no", kp_tzd_no);
                    if (!string.IsNullOrWhiteSpace(nsrdj_no)) QueryDic.Add("nsrdj_no", nsrdj_no);
                    if (!string.IsNullOrWhiteSpace(xmht_no)) QueryDic.Add("xmht_no", xmht_no);
                    break;
                case "3":
                    if (!string.IsNullOrWhiteSpace(kp_tzd_no)) QueryDic.Add("kp_tzd_no", kp_tzd_no);
                    if (!string.IsNullOrWhiteSpace(fp_dm)) QueryDic.Add("fp_dm", fp_dm);
                    if (!string.IsNullOrWhiteSpace(fp_no)) QueryDic.Add("fp_no", fp_no);
                    if (!string.IsNullOrWhiteSpace(nsrdj_no)) QueryDic.Add("nsrdj_no", nsrdj_no);
                    if (!string.IsNullOrWhiteSpace(kp_hzd_no)) QueryDic.Add("kp_hzd_no", kp_hzd_no);
                    break;
                case "6":
                    if (!string.IsNullOrWhiteSpace(xsht_no)) QueryDic.Add("xsht_no", xsht_no);
                    if (!string.IsNullOrWhiteSpace(kp_hzd_no)) QueryDic.Add("kp_hzd_no", kp_hzd_no);
                    if (!string.IsNullOrWhiteSpace(nsrdj_no)) QueryDic.Add("nsrdj_no", nsrdj_no);
                    break;
                case "7":
                    if (!string.IsNullOrWhiteSpace(Name)) QueryDic.Add("Name", Name);
                    if (!string.IsNullOrWhiteSpace(kp_tzd_no)) QueryDic.Add("kp_tzd_no", kp_tzd_no);
                    if (!string.IsNullOrWhiteSpace(nsrdj_no)) QueryDic.Add("nsrdj_no", nsrdj_no);
                    break;
                default:
                    break;
            }

            if (QueryDic == null || QueryDic.Count <= 0)
            {
                return;
            }
            // Keys are copied to a list first so the loop writes through the indexer without
            // enumerating the dictionary it changes; each value gets its single quotes doubled, so
            // O'Neil becomes O''Neil.
            List<string> keys = new List<string>(QueryDic.Keys);
            for (int i = 0; i < QueryDic.Count; i++)
            {
                QueryDic[keys[i]] = QueryDic[keys[i]].Replace("'", "''");
            }
        }
        #endregion
        #endregion

    }
}
