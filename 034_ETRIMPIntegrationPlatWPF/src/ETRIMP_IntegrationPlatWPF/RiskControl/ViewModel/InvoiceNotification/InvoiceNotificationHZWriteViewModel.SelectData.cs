/*
 * Prepares a red-letter invoice form: it generates the next form number, fills buyer and seller
 * address, phone and bank text, then loads the invoice lines and their linked records. SelectData
 * does the database work and pushes each UI-visible change through the WPF dispatcher. MenuTag
 * decides which tables are read and which side, buyer or seller, is filled from the enterprise
 * record. While lines load, SelectData records each stock name's quantity in _savedAmounts, which
 * AccessCheck later copies onto items. SQL values are embedded as text after passing through
 * EscapeSqlText.
 */
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ElraDor.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    public partial class InvoiceNotificationHZWriteViewModel: ViewModelBase
    {
        private void SelectData()
        {
            try 
            {
                // Blocks until the UI thread has turned the wait indicator on, then pauses 80 ms
                // before the queries start.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImgWriteHzd = true; }), new object[0]).Wait();
                Thread.Sleep(80);

                DateTime now = DateTime.Now;
                int YYYY = now.Year;
                // Pads the month to two digits, so March gives "03" and yearMonth becomes e.g.
                // "202403".
                string MM = DateTime.Now.Month.ToString().Length >= 2 ? DateTime.Now.Month.ToString() : DateTime.Now.Month.ToString().PadLeft(2, '0');
                string yearMonth = YYYY.ToString() + MM;

                string maxNoSql = "";
                string hzdSql = "";
                // With any other MenuTag both queries stay empty strings.
                if (MenuTag == "MenuLoad")
                {
                    maxNoSql = "select max(kp_hzd_no) from st_kp_hzd where kp_hzd_no like 'HZ" + yearMonth + "%'";
                    hzdSql = "select * from st_kp_hzd where kptzs_id='" + EscapeSqlText(Kptzs_id) + "' ORDER BY PRIMARYKEYID DESC";
                }
                else if (MenuTag == "ResolveWindow")
                {
                    maxNoSql = "select max(kp_hzd_no) from kp_hzd where kp_hzd_no like 'HZ" + yearMonth + "%'";
                    hzdSql = "select * from kp_hzd where kptzs_id='" + EscapeSqlText(Kptzs_id) + "' ORDER BY PRIMARYKEYID DESC";
                }

                object maxNo = _bizLogic.ExecuteScalar(maxNoSql);
                if (maxNo != null)
                {
                    // Takes the last four characters of the current highest number, e.g.
                    // "HZ2024030007" gives "0007", which GetNextSerialNo turns into the next
                    // serial; values of four characters or fewer restart from "0000".
                    string serialNo = maxNo.ToString().Length > 4 ? maxNo.ToString().Substring(maxNo.ToString().Length - 4, 4) : "0000";
                    serialNo = _bizLogic.GetNextSerialNo(serialNo);
                    Kphzd_no = "HZ" + yearMonth + serialNo;
                }
                else
                {
                    // With no number yet for this month, the sequence starts at 0001.
                    Kphzd_no = "HZ" + yearMonth + "0001";
                }

                //企业第一名称
                IList<EnterpriceRDXXEntity> rdxxList = _bizLogic.QueryData<EnterpriceRDXXEntity>("select * from  ENTERPRICERDXX(NOLOCK) ORDER BY PRIMARYKEYID DESC ");

                //购方信息
                if (MenuTag == "ResolveWindow")
                {
                    // In ResolveWindow mode the buyer comes from the ghs record linked through
                    // gou_gxht, and the enterprise record later fills the seller side.
                    IList<ghs> ghsEntityList = _bizLogic.QueryData<ghs>("select * from ghs,gou_gxht o where ghs.ghs_no=o.ghs_no and o.gxht_no='" + EscapeSqlText(Gxht_no) + "' and ghsmc !='' and ghsmc is not null ORDER BY ghs.PRIMARYKEYID DESC");
                    IList<gou_gxht> gxhtEntityList = _bizLogic.QueryData<gou_gxht>("select * from gou_gxht where gxht_no='" + EscapeSqlText(Gxht_no) + "'");
                    if (ghsEntityList != null && ghsEntityList.Count > 0)
                    {
                        GhsEntity = ghsEntityList[0];
                        // Phone falls back from DH to LXDH; with neither set, AddressPhone keeps
                        // its previous value.
                        if (!string.IsNullOrEmpty(GhsEntity.DH))
                        {
                            AddressPhone = GhsEntity.DZ + " " + GhsEntity.DH;
                        }
                        else if (!string.IsNullOrEmpty(GhsEntity.LXDH))
                        {
                            AddressPhone = GhsEntity.DZ + " " + GhsEntity.LXDH;
                        }
                        if (gxhtEntityList != null && gxhtEntityList.Count > 0)
                        {
                            KhhAndNumber = gxhtEntityList[0].kaihumingcheng_yinhang + " " + gxhtEntityList[0].kaihuzhanghao_yinhang;
                        }
                        // The date is set only when a ghs row was found.
                        DataEntity.rqe = DateTime.Now;
                    }
                }
                else
                {
                    // In MenuLoad mode the roles swap: the enterprise record is the buyer and the
                    // ghs record is the seller.
                    if (rdxxList != null && rdxxList.Count > 0)
                    {
                        RdxxEntity = rdxxList[0];
                        AddressPhone = RdxxEntity.address + " " + RdxxEntity.tel;
                        KhhAndNumber = RdxxEntity.bkname + " " + RdxxEntity.acc_no;
                        DataEntity.rqe = DateTime.Now;
                    }
                }

                //销方信息
                if (MenuTag == "ResolveWindow")
                {
                    if (rdxxList != null && rdxxList.Count > 0)
                    {
                        RdxxEntity = rdxxList[0];
                        XfAddressPhone = RdxxEntity.address + " " + RdxxEntity.tel;
                        XfKhhAndNumber = RdxxEntity.bkname + " " + RdxxEntity.acc_no;
                    }
                }
                else
                {
                    // Same lookup as the buyer branch but joined through gxht instead of gou_gxht.
                    IList<ghs> ghsEntityList = _bizLogic.QueryData<ghs>("select * from ghs,gxht where ghs.ghs_no=gxht.ghs_no and gxht.gxht_no='" + EscapeSqlText(Gxht_no) + "' and ghsmc !='' and ghsmc is not null ORDER BY ghs.PRIMARYKEYID DESC");
                    IList<gxht> gxhtEntityList = _bizLogic.QueryData<gxht>("select * from gxht where gxht_no='" + EscapeSqlText(Gxht_no) + "'");
                    if (ghsEntityList != null && ghsEntityList.Count > 0)
                    {
                        GhsEntity = ghsEntityList[0];
                        if (!string.IsNullOrEmpty(GhsEntity.DH))
                        {
                            XfAddressPhone = GhsEntity.DZ + " " + GhsEntity.DH;
                        }
                        else if (!string.IsNullOrEmpty(GhsEntity.LXDH))
                        {
                            XfAddressPhone = GhsEntity.DZ + " " + GhsEntity.LXDH;
                        }
                        if (gxhtEntityList != null && gxhtEntityList.Count > 0)
                        {
                            XfKhhAndNumber = gxhtEntityList[0].kaihumingcheng_yinhang + " " + gxhtEntityList[0].kaihuzhanghao_yinhang;
                        }
                    }
                }

                //发票数据绑定
                List<FpDetailInfo> fpDetailList = new List<FpDetailInfo>();
                IList<kp_hzd> kphzListTmp = _bizLogic.QueryData<kp_hzd>(hzdSql);
                // This call throws NullReferenceException if QueryData returns null; the catch
                // block then handles it.
                if (kphzListTmp.Count > 0)
                {
                    IList<kp_tzd_glxx> glxxList = null;
                    // Appends to the field's existing text, producing a list like 'A','B', for the
                    // IN clause; each number is escaped.
                    kphzListTmp.ToList().ForEach(hzd => { _quotedHzdNos = _quotedHzdNos + "'" + EscapeSqlText(hzd.HZD_NO) + "',"; });
                    _quotedHzdNos = _quotedHzdNos.TrimEnd(new char[] { ',' });
                    if (!string.IsNullOrEmpty(_quotedHzdNos))
                    {
                        string glxxSql = "";
                        if (MenuTag == "MenuLoad")
                        {
                            // MenuLoad matches linked rows by form number with glxx_type 3, while
                            // ResolveWindow matches them by the notice id.
                            glxxSql = "select * from kp_tzd_glxx where hzd_no in(" + _quotedHzdNos + ") and glxx_type=3";
                        }
                        else if (MenuTag == "ResolveWindow")
                        {
                            glxxSql = "select * from KP_TZD_GLXX where TZD_NO='" + EscapeSqlText(Kptzs_id) + "'";
                        }
                        glxxList = _bizLogic.QueryData<kp_tzd_glxx>(glxxSql);
                    }
                    // glxxList stays null when no form numbers were collected.
                    if (glxxList.Count > 0)
                    {
                        kphzListTmp.ToList().ForEach(hzd => AddFpDetailInfo(hzd, glxxList, fpDetailList));
                        glxxList.ToList().ForEach(tzd =>
                        {
                            // Only the first SL seen for a stock name is kept; blank SL counts as
                            // 0. Non-numeric SL makes Convert.ToDecimal throw FormatException,
                            // which the catch below handles.
                            if (!_savedAmounts.ContainsKey(tzd.STOCK_NAME))
                            {
                                _savedAmounts.Add(tzd.STOCK_NAME, string.IsNullOrEmpty(tzd.SL) ? 0m : Convert.ToDecimal(tzd.SL));
                            }
                        });
                    }
                }
                else
                {
                    // When no forms exist, SelectDataAgian runs synchronously on the UI thread
                    // before the empty list is bound.
                    Application.Current.Dispatcher.Invoke(new Action(() => { SelectDataAgian(); }), new object[0]);
                }
                // Binding runs on the UI thread whether or not any lines were found.
                Application.Current.Dispatcher.Invoke(new Action(() => { BindFpDetailInfo(fpDetailList); }), new object[0]);
            }
            catch (Exception ex)
            {
                // On failure the wait indicator is switched off here and only the exception
                // message is logged.
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImgWriteHzd = false; }), new object[0]);
                DebugLogger.WriteLog("进入冲红失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Doubles single quotes so a value such as O'Neil becomes O''Neil inside a quoted SQL
        /// literal; a null value becomes an empty string.
        /// </summary>
        private static string EscapeSqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Resets the item's claim and remaining figures to zero and, when SelectData saved a
        /// quantity for its stock name, writes that quantity into HZSL as text, e.g. 12.5 becomes
        /// "12.5"; otherwise HZSL is left unchanged.
        /// </summary>
        private void AccessCheck(kp_tzd_glxx item)
        {
            item.TOTAL_CLAIMS = 0;
            item.CYC = 0;
            item.SYSL = 0;
            if (_savedAmounts.ContainsKey(item.STOCK_NAME))
            {
                item.HZSL = _savedAmounts[item.STOCK_NAME].ToString();
            }
        }
    }
}
