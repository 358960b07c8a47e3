/*
 * Builds the notification attachments for the selected records and turns them into email models,
 * one per taxpayer group. SelectTag chooses the branch: the two export tags render notifications
 * through Invoice.rdlc, and the two exception tags render lists through InvoiceOutException.rdlc.
 * Each group's records are exported as Excel files into their own folder under dirParent. That
 * folder is zipped, and the zip is attached to an EmailModel addressed to the group's mailbox row.
 * DoSend reports success only when every export and zip succeeded and the number of models equals
 * the number of mailbox rows queried.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using Entities.WM.RiskControlEntities;
using ElraDor.Helper;
using CylaVio;
using ETRIMP_Common;
using System.Windows.Controls;
using Microsoft.Reporting.WinForms;
using ETRIMP_BusinessLogic;
using System.Windows.Input;
using WelveLio;
using Newtonsoft.Json;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 通知书查询
    /// </summary>
    public partial class InvoiceNotificationQueryViewModel : ObservableObject
    {
        /// <summary>
        /// Holds the notification list bound to the view; the setter raises change notification so
        /// bound controls reload.
        /// </summary>
        public ObservableCollection<kp_tzd> DeclarationsCollectionYsc
        {
            get
            {
                return _DeclarationsCollectionYsc;
            }
            set
            {
                _DeclarationsCollectionYsc = value;
                this.RaisePropertyChanged("DeclarationsCollectionYsc");
            }
        }
        
        /// <summary>
        /// The setter stores the flag and then passes this view model and the property name to
        /// HandlyscAllSelected.
        /// </summary>
        public bool IsyscAllSelected
        {
            get
            {
                return _IsyscAllSelected;
            }
            set
            {
                _IsyscAllSelected = value;
                
                HandlyscAllSelected(this, "IsyscAllSelected");
            }
        }

        public List<string> YscKpData
        {
            get
            {
                return _yscKpData;
            }
            set
            {
                _yscKpData = value;
                this.RaisePropertyChanged("YscKpData");
            }
        }

        /// <summary>
        /// Fills emailModels and writes report files under dirParent but sends nothing itself.
        /// Returns true only when all groups produced a zip and the model count matches the mailbox
        /// rows. sb receives text only when an exception is caught.
        /// </summary>
        private bool DoSend(string dirParent,List<EmailModel> emailModels,StringBuilder sb)
        {
            #region -通知书-
            bool saveRes = true;
            try
            {
                ReportHelper rh = new ReportHelper();

                #region -出口-
                IList<ghs_yx> cKYxes = null;
                // cKYxes stays null unless one of the four tags below matches, and that null later
                // makes the method return false.
                if (SelectTag.ToString().Equals("OutputMenu") || SelectTag.ToString().Equals("OutputYsMenu"))
                {
                    List<kp_tzd> kpDeclarations = new List<kp_tzd>();
                    // OutputMenu takes records from SelectedyscDC, while OutputYsMenu casts
                    // records from SelectedDC.
                    if (SelectTag.ToString().Equals("OutputMenu"))
                    {
                        foreach (var item in this.SelectedyscDC.Values)
                        {
                            kpDeclarations.Add(item);
                        }
                    }
                    else
                    {
                        foreach (var item in this.SelectedDC.Values)
                        {
                            kpDeclarations.Add((kp_tzd)item);
                        }
                    }
                    //通知书
                    string ztmc = StringResource.CKKPTZS;

                    // Loads the line items for every selected notification in one query. They are
                    // split per notification later by kp_tzd_id.
                    var cKCpxxes = this._bizDataLogic.QueryDataByWhereIn<kp_tzd_glxx>(SQLStatement.SelectCKInvoiceNotificationXX, "kp_tzd_id", kpDeclarations.Select(p => p.si_id).ToList());
                    
                    var cKNsrs = this._bizDataLogic.QueryGhsDataByTzdIdList<ghs>(kpDeclarations.Select(p => p.si_id).ToList());
                    List<string> nsrdjhsCK = SelectedyscDC.Values.Select(p => p.nsrdj_no).ToList();
                    cKYxes = this._bizDataLogic.QueryYxDataList<ghs_yx>(kpDeclarations.Select(p => p.nsrdj_no).ToList());
                    // Each distinct nsrdj_no becomes one folder, one zip and one email. Two
                    // notifications sharing nsrdj_no "A1" therefore share a single attachment.
                    var cKInvoiceNotificationsGrup = kpDeclarations.GroupBy(p => p.nsrdj_no);
                    foreach (var item_nsrnp in cKInvoiceNotificationsGrup.Select(p => new { ksrdj_id = p.Key, dt2 = p }))
                    {
                        // The taxpayer row may be missing. ksrymc and ksryhzh then stay empty, and
                        // the folder name and In_ksrs use the group key.
                        ghs cKNsr = cKNsrs.Where(p => p.nsrdj_id == item_nsrnp.ksrdj_id).FirstOrDefault<ghs>();
                        //查询企业邮箱数据
                        ghs_yx ghsEmaileItem = cKYxes.Where(p => p.nsrdjhs.Equals(item_nsrnp.ksrdj_id)).First();
                        EmailModel eModel = new EmailModel();
                        eModel.EMailToAddress = new string[] { ghsEmaileItem.yjdz };
                        eModel.EMailToUserName = new string[] { ghsEmaileItem.lxr };
                        eModel.EMailTitle = ztmc;
                        // A group key "A1" gives a folder named ztmc + "_A1" directly under
                        // dirParent. The zip is created beside it.
                        string new_di = Path.Combine(dirParent, ztmc + @"_" + item_nsrnp.ksrdj_id);
                        if (!Directory.Exists(new_di))
                        {
                            Directory.CreateDirectory(new_di);
                        }
                        //企业总通知数据
                        foreach (var item_dt in item_nsrnp.dt2)
                        {
                            // The data sources and their names are passed as parallel lists. Each
                            // source's position must line up with its name.
                            List<object> cKSource = new List<object>();
                            List<string> cNameList = new List<string>();
                            cKSource.Add(new List<kp_tzd>() { item_dt });
                            cKSource.Add(cKCpxxes.Where(p => p.kp_tzd_id == item_dt.si_id).ToList());
                            cNameList.Add("Invoice");
                            cNameList.Add("InvoiceCommodity");

                            string ksrymc = string.Empty;
                            string ksryhzh = string.Empty;
                            string dps = string.Empty;
                            // When no taxpayer row is found, both strings stay empty and the
                            // report shows blank fields.
                            if (cKNsr != null)
                            {
                                if (!string.IsNullOrEmpty(cKNsr.lxdh))
                                {
                                    // lxdh is preferred; frlxfs is used only when lxdh is empty.
                                    // If both are empty, ksrymc stays empty.
                                    ksrymc = cKNsr.zcdz + "，" + cKNsr.lxdh;
                                }
                                else if (!string.IsNullOrEmpty(cKNsr.frlxfs))
                                {
                                    ksrymc = cKNsr.zcdz + "，" + cKNsr.frlxfs;
                                }
                                // The account line is built only when the bank name khh is
                                // present, and it joins khh and acc_no with a full-width comma.
                                if (!string.IsNullOrEmpty(cKNsr.khh))
                                {
                                    ksryhzh = cKNsr.khh + "，" + cKNsr.acc_no;
                                }
                            }
                           
                            // Adds up zjs over this notification's line items, for example 100 +
                            // 250.5 = 350.5, and passes the total as a double to
                            // ChineseNum.GetUpperMoney.
                            ReportParameter rp1 = new ReportParameter("In_upper", ChineseNum.GetUpperMoney((double)cKCpxxes.Where(p => p.kp_tzd_id == item_dt.si_id).Sum(p => p.zjs)));
                            ReportParameter rp2 = new ReportParameter("In_ksrymc", ksrymc);
                            ReportParameter rp3 = new ReportParameter("In_ksryhzhZh", ksryhzh);
                            ReportParameter rp4 = new ReportParameter("In_note", item_dt.note);
                            ReportParameter rp5 = new ReportParameter("In_ksrs", item_nsrnp.ksrdj_id);
                            // The due date is today plus KpRevortDeadLine days, formatted as
                            // yyyy-MM-dd. A value of 7 gives the date one week from now.
                            ReportParameter rp6 = new ReportParameter("In_zhzf", System.DateTime.Now.AddDays(ETRIMP_Common.GlobalSystemParam.KpRevortDeadLine).ToString("yyyy-MM-dd"));

                            ReportParameter[] rps1 = new ReportParameter[] { rp1, rp2, rp3, rp4, rp5, rp6 };
                            LocalReport lrs = rh.GetReportObj("Invoice.rdlc", cKSource, cNameList, rps1,GlobalSystemParam.CurrentSBVersionType.ToString());
                            // Each notification becomes its own .xls file named after kp_tzd_no
                            // inside the group folder.
                            string nd1 = rh.ToExcel(lrs, new_di + @"\" + item_dt.kp_tzd_no + @".xls", "Excel");
                            // A null result means the export failed. The break ends only this
                            // group's document loop, so the folder is still zipped.
                            if (nd1 == null)
                            {
                                saveRes = false;
                                break;
                            }
                        }

                        // The zip path is the folder path with ".zip" appended. Its existence is
                        // the only check that zipping worked.
                        String tzdName = new_di + @".zip";//这是生成文件夹位置
                        _bizLogic.ZipFile(new_di, tzdName);
                        if (File.Exists(tzdName))
                        {
                            eModel.EMailAttachments = new string[] { tzdName };
                            emailModels.Add(eModel);
                        }
                        else
                        {
                            saveRes = false;
                            // This break leaves the group loop, so later groups get no zip and no
                            // email model.
                            break;
                        }
                    }
                }
                #endregion

                #region -异常-
                if (SelectTag.ToString().Equals("OutputYcMenu") || SelectTag.ToString().Equals("OutputYcyscMenu"))
                {
                    //核注清单
                    string ztmc = StringResource.CKYCHZQD;
                    // OutputYcMenu takes records from SelectedYscHzdDC and OutputYcyscMenu from
                    // SelectedDC; both are cast to kp_hzd.
                    List<kp_hzd> cKhzd = new List<kp_hzd>();
                    if (SelectTag.ToString().Equals("OutputYcMenu"))
                    {
                        foreach (var item in this.SelectedYscHzdDC.Values)
                        {
                            cKhzd.Add((kp_hzd)item);
                        }
                    }
                    else
                    {
                        foreach (var item in this.SelectedDC.Values)
                        {
                            cKhzd.Add((kp_hzd)item);
                        }
                    }
                    List<string> cKhzdIds = cKhzd.Select(p => p.si_id).ToList();
                    IList<kp_hzd_cpxx> cKhzd_cpxxes = _bizDataLogic.QueryCpxxDataByHzdIdListSC<kp_hzd_cpxx>(cKhzdIds);

                    List<string> cKNsrs_Ysc = cKhzd.Select(p => p.nsrdj_no).ToList();
                    // Loads the bank details by nsrdj_no. They are applied to each list record in
                    // the loop below.
                    var cKhzdNsrs_Ysc = _bizDataLogic.QueryDataByWhereIn<gou_gxht>("QueryCkDeclarationsZT", "nsrdj_no", cKNsrs_Ysc);
                    List<string> nsrdjhs = cKhzd.Select(p => p.nsrdj_no).ToList();
                    // This replaces cKYxes with the exception mailbox rows, and those rows set the
                    // count the result is checked against.
                    cKYxes = _bizDataLogic.QueryHzdYxDataList<ghs_yx>(nsrdjhs);
                    var cKhzd_nsrs = _bizDataLogic.QuerySCGhsDataByTzdIdList<gou_ghs>(nsrdjhs);

                    var cKhzdsItems = cKhzd.GroupBy(p => p.nsrdj_no);
                    var kphzdsFreePoints = cKhzdsItems.Select(p => new { ksrdj_id = p.Key, dt2 = p });
                    foreach (var item in kphzdsFreePoints)
                    {
                        gou_ghs cKhzdNsr = cKhzd_nsrs.Where(p => p.nsrdj_id == item.ksrdj_id).FirstOrDefault<gou_ghs>();
                        ghs_yx yxsItem = cKYxes.Where(p => p.nsrdjhs.Equals(item.ksrdj_id)).First();

                        EmailModel eModel = new EmailModel();
                        eModel.EMailToAddress = new string[] { yxsItem.yjdz };
                        eModel.EMailToUserName = new string[] { yxsItem.lxr };
                        eModel.EMailTitle = ztmc;
                        // The folder uses the taxpayer's nsrdj_no when a taxpayer row matches the
                        // key, and otherwise the group key itself.
                        string Ph_parent = Path.Combine(dirParent, ztmc + @"_" + (cKhzdNsr != null ? cKhzdNsr.nsrdj_no : item.ksrdj_id));
                        if (!Directory.Exists(Ph_parent))
                        {
                            Directory.CreateDirectory(Ph_parent);
                        }
                        foreach (var itemtzd in item.dt2)
                        {
                            List<object> cKSource = new List<object>();
                            List<string> cNameList = new List<string>();
                            //单证信息
                            var itemCKhzdNsr = cKhzdNsrs_Ysc.Where(p => p.nsrdj_no == itemtzd.nsrdj_no).FirstOrDefault();
                            // Writes the bank name and account into the selected record's khh
                            // before it is handed to the report, so the record keeps the new value
                            // afterwards.
                            if (itemCKhzdNsr != null)
                            {
                                itemtzd.khh = itemCKhzdNsr.khh_mc + "，" + itemCKhzdNsr.acc_no;
                            }
                            cKSource.Add(new List<kp_hzd>() { itemtzd });
                            cKSource.Add(cKhzd_cpxxes.Where(p => p.kp_hzd_id == itemtzd.si_id).ToList());
                            cNameList.Add("Invoice");
                            cNameList.Add("InvoiceCommodity");
                            // The exception report takes only one parameter, the amount in words
                            // from jshj.
                            ReportParameter[] rps1 = new ReportParameter[1];
                            rps1[0] = new ReportParameter("In_upper", ChineseNum.GetUpperMoney((double)itemtzd.jshj));

                            LocalReport lrs = rh.GetReportObj("InvoiceOutException.rdlc", cKSource, cNameList, rps1, ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString());
                            // Files are named after kp_hzd_no. A null result stops the remaining
                            // records of this group, as in the export branch.
                            string nd1 = rh.ToExcel(lrs, Ph_parent + @"\" + itemtzd.kp_hzd_no + @".xls", "Excel");
                            if (nd1 == null)
                            {
                                saveRes = false;
                                break;
                            }
                        }
                        //ZIP
                        String hzdName = Ph_parent + @".zip";//这是生成文件夹位置
                        // The same zip-and-check rule as the export branch applies. A missing zip
                        // makes the result false and stops the remaining groups.
                        _bizLogic.ZipFile(Ph_parent, hzdName);
                        if (File.Exists(hzdName))
                        {
                            eModel.EMailAttachments = new string[] { hzdName };
                            emailModels.Add(eModel);
                        }
                        else
                        {
                            saveRes = false;
                            break;
                        }
                    }
                }
                // This covers a tag that matched neither branch.
                if (cKYxes == null)//若为空，返回false
                {
                    return false;
                }
                // Success needs saveRes and matching counts: each taxpayer group adds one
                // EmailModel only when its zip exists, so a count lower than the number of
                // mailbox rows means a zip was missing. A break inside the document loops still
                // goes on to zip that folder, but the failed report clears saveRes, which makes
                // the result false.
                if (!saveRes || cKYxes.Count != emailModels.Count)
                {
                    return false;
                }
                return true;
                #endregion
            }
            catch (Exception ex)
            {
                // emailModels may already hold models from groups finished before the exception.
                // Callers should rely on the false result, not on the list contents.
                sb.Append(StringResource.KpTzsSendFail);
                CommonFunctions.WriteExceptionLog(ex, "NotificationNetSenderViewModel.DoSend");
                saveRes = false;
            }
            return saveRes;
            #endregion
        }
    }
}
