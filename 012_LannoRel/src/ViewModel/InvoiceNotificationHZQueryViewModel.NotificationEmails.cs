/*
 * Builds one e-mail per supplier from the selected notices. Each notice is rendered through a
 * local report to an Excel file in a per-supplier folder, and the folder is zipped and attached.
 * SelectTag chooses the branch: kp_tzd notices grouped by ghs_id, or kp_hzd records grouped by
 * kphzdghs. Related rows are queried in bulk first and then matched per record in memory. Built
 * e-mails are appended to the caller's emailList, and errorMessage receives text only when an
 * exception is caught. Three bindable properties at the end raise change notification from their
 * setters.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using CylaVio;
using Entities;
using Entities.WM.RiskControlEntities;
using Microsoft.Reporting.WinForms;

#endregion
namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {
        /// <summary>
        /// Backing field for DeclarationsCollectionYsc; the property setter raises change
        /// notification, while assigning this field directly does not.
        /// </summary>
        private ObservableCollection<kp_tzd> _declarationsCollectionYsc;
        private bool _isyscAllSelected;
        private List<string> _yscKpData;

        #region Functions

        /// <summary>
        ///     发送风险提示单
        /// </summary>
        /// <param name="fileSavePath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CreateNotificationEmails(string fileSavePath, List<EmailModel> emailList, StringBuilder errorMessage)
        {
            // Cleared by a failed Excel export or a missing zip, but on its own it does not decide
            // the return value; the count check at the end does.
            var result = true;
            try
            {
                var _reportHelper = new ReportHelper();

                #region 邮件组装准备
                // Stays null when SelectTag matches neither branch, and then the method returns
                // false without building any e-mail.
                IList<ghs_yx> yxList = null;
                // First branch handles kp_tzd notices for either the print-form tag or the
                // report-form tag.
                if (SelectTag.ToString().Equals(Global.CONST_DB_SQL + Global.PlanStr + Global.PrintForm)
                    || SelectTag.ToString().Equals(Global.CONST_DB_SQL + Global.PlanStr + Global.ReportForm))
                {

                    #region 生成打印版风险提示单
                    var lstTzd = new List<kp_tzd>();


                    // The print form reads SelectedyscDC and the report form reads SelectedDC; a
                    // value that is not a kp_tzd throws InvalidCastException, which the catch
                    // below turns into false.
                    if (SelectTag.ToString().Equals(Global.CONST_DB_SQL + Global.PlanStr + Global.PrintForm))
                    {
                        foreach (kp_tzd item in SelectedyscDC.Values)
                        {

                            lstTzd.Add(item);

                        }
                    }
                    else
                    {
                        foreach (ParentClass item in SelectedDC.Values)
                        {
                            lstTzd.Add((kp_tzd)item);
                        }
                    }

                    // The same prefix serves as the e-mail title and as the start of each supplier
                    // folder name.
                    var documentno = Global.ZipPrefix;



                    // All glxx rows, supplier rows and mailbox rows for the selection are fetched
                    // in three bulk calls; ghsIdList may repeat a supplier id when several notices
                    // share it.
                    List<string> TzdIdList = lstTzd.Select(c => c.tzd_id).ToList();

                    IList<kp_tzd_glxx> tzdGlxxList = _bizDataLogic.QueryDataByWhereIn<kp_tzd_glxx>
                        ("kp_tzd_glxx", Global.field_kp_tzd_glxx_tzd_id, TzdIdList);


                    IList<ghs> ghsList = _bizDataLogic.QueryGhsDataByTzdIdList<ghs>(TzdIdList);



                    List<string> ghsIdList = lstTzd.Select(c => c.ghs_id).ToList();
                    yxList = _bizDataLogic.QueryYxDataList<ghs_yx>(ghsIdList);


                    // One group per supplier gives one folder, one zip and one e-mail; for
                    // example, five notices across two suppliers yield two e-mails.
                    var lstTzdGroup = from d in lstTzd
                                      group d by d.ghs_id into g
                                      select new { lst = g };


                    foreach (var item in lstTzdGroup)
                    {
                        // The supplier row may be missing, in which case the folder is named by
                        // ghs_id and the address and bank parameters stay empty.
                        var itemGhs = ghsList.Where(x => x.ghs_id == item.lst.First().ghs_id).FirstOrDefault();

                        //生成邮件的邮箱地址等信息
                        var itemYx = yxList.Where(x => x.ghs_id == item.lst.First().ghs_id).First();
                        // The mailbox lookup above uses First, so a supplier without a mailbox row
                        // throws and the whole call returns false.
                        var emailmodel = new EmailModel();
                        // Only the first mailbox row's address and contact are used, even when a
                        // supplier has several.
                        emailmodel.EMailToAddress = new[] { itemYx.yjdz };
                        emailmodel.EMailToUserName = new[] { itemYx.lxr };
                        emailmodel.EMailTitle = documentno;



                        //生成记录此客户风险单的临时文件夹
                        var fileSaveKhPath = Path.Combine(fileSavePath, documentno + Global.ConstHipen + (itemGhs != null ? itemGhs.nsrdj_no : item.lst.First().ghs_id));
                        // The folder is created only when missing, so a repeated run reuses an
                        // existing folder.
                        if (!Directory.Exists(fileSaveKhPath))
                        {
                            Directory.CreateDirectory(fileSaveKhPath);
                        }

                        foreach (var item1 in item.lst)
                        {
                            // The two lists are filled in step: the one-notice list and then its
                            // glxx rows, with QueryForm2 and QueryForm3 added in the same order.
                            List<object> ojbList = new List<object>();
                            List<string> ojbList2 = new List<string>();

                            ojbList.Add(new List<kp_tzd> { item1 });
                            var tzdGlxx = tzdGlxxList.Where(x => x.tzd_id == item1.tzd_id).ToList();
                            ojbList.Add(tzdGlxx);



                            ojbList2.Add(Global.QueryForm2);

                            ojbList2.Add(Global.QueryForm3);

                            // Address line is zcdz plus lxdh, falling back to frlxfs; the bank
                            // line is khh plus acc_no only when khh is set; both stay empty
                            // without a supplier row.
                            string jxSbThWz = string.Empty;
                            string jxSbThWz2 = string.Empty;
                            if (itemGhs != null)
                            {
                                if (!string.IsNullOrEmpty(itemGhs.lxdh))
                                {
                                    jxSbThWz = itemGhs.zcdz + ConstKey.SPLITSTR_BLANK + itemGhs.lxdh;
                                }
                                else if (!string.IsNullOrEmpty(itemGhs.frlxfs))
                                {
                                    jxSbThWz = itemGhs.zcdz + ConstKey.SPLITSTR_BLANK + itemGhs.frlxfs;
                                }

                                if (!string.IsNullOrEmpty(itemGhs.khh))
                                {
                                    jxSbThWz2 = itemGhs.khh + ConstKey.SPLITSTR_BLANK + itemGhs.acc_no;
                                }

                            }

                            // The upper-case amount is the sum of hjje over this notice's glxx
                            // rows; a notice with no rows gets the text for 0.
                            var rp1 = new ReportParameter(Global.CONST_upper_case, ChineseNum.GetUpperMoney((double)tzdGlxx.Sum(c => c.hjje)));
                            var rp2 = new ReportParameter(Global.field_jx_jkxyh, jxSbThWz);
                            var rp3 = new ReportParameter(Global.field_kp_tzd_ghsxx_acc_no, jxSbThWz2);
                            var rp5 = new ReportParameter(Global.field_tzd_note, item1.note);
                            var rp6 = new ReportParameter(Global.field_yhmc, itemGhs != null ? itemGhs.nsrdj_no : string.Empty);
                            // Due date is today plus KpRevortDeadLine days; with a deadline of 15,
                            // a run today prints the date fifteen days ahead.
                            var rp7 = new ReportParameter(Global.CONST_jkfkrq, DateTime.Now.AddDays(GlobalSystemParam.KpRevortDeadLine).ToString(Global.BillDateFormat));

                            ReportParameter[] rps =
                                new[] { rp1, rp2, rp3, rp5, rp6, rp7 };//参数0

                            LocalReport localReport = _reportHelper.GetReportObj(Global.ReportForm2,
                                ojbList,
                                ojbList2, rps, ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString(),
                                 null);

                            // The file name is concatenated onto the folder path, so where the
                            // file lands depends on Global.ConstDot.
                            string fd = _reportHelper.ToExcel(localReport,
                                fileSaveKhPath + Global.ConstDot + item1.kp_tzd_no + Global.ConstXlsx,
                                 Global.CONST_tzd);

                            // A null path means the export failed: result is cleared and the
                            // remaining notices of this supplier are skipped, yet the zip and
                            // e-mail below are still built and later suppliers continue.
                            if (fd == null)
                            {
                                result = false;
                                break;
                            }
                        }

                        var fileSaveKhZipFile = fileSaveKhPath + Global.ZipFile;
                        // Zips the whole supplier folder into a file named after the folder plus
                        // Global.ZipFile.
                        _bizLogic.ZipFile(fileSaveKhPath, fileSaveKhZipFile, false);

                        // Only an existing zip is attached; a missing one clears result and break
                        // stops all remaining suppliers.
                        if (File.Exists(fileSaveKhZipFile))
                        {
                            emailmodel.EMailAttachments = new[] { fileSaveKhZipFile };
                            emailList.Add(emailmodel);
                        }
                        else
                        {
                            result = false;
                            break;
                        }
                    }
                    #endregion

                }
                else if (SelectTag.ToString().Equals(Global.CONST_DB_SQL + Global.PlanStr + Global.ReportForm2)
                   || SelectTag.ToString().Equals(Global.CONST_DB_SQL + Global.PlanStr + Global.PrintForm2))
                {

                    #region 生成打印版风险提示单


                    // Second branch handles kp_hzd records; the PrintForm2 tag reads
                    // SelectedYscHzdDC and the ReportForm2 tag reads SelectedDC, grouping by
                    // kphzdghs.
                    var documentno = Global.ZipPrefix;


                    var lstHzd = new List<kp_hzd>();


                    if (SelectTag.ToString().Equals(Global.CONST_DB_SQL + Global.PlanStr + Global.PrintForm2))
                    {
                        foreach (kp_hzd item in SelectedYscHzdDC.Values)
                        {

                            lstHzd.Add(item);

                        }
                    }
                    else
                    {
                        foreach (kp_hzd item in SelectedDC.Values)
                        {
                            lstHzd.Add(item);
                        }
                    }

                    // Product rows and contract rows for all selected records are fetched in bulk
                    // here and matched per record inside the loop.
                    IList<kp_hzd_cpxx> cpxxList = _bizDataLogic.QueryCpxxDataByHzdIdListSC<kp_hzd_cpxx>
                        (lstHzd.Select(c => c.kp_hzd_id).ToList());

                    List<string> HzdIdList = lstHzd.Select(c => c.kp_hzd_id).ToList();

                    IList<gou_gxht> ghtList = _bizDataLogic.QueryDataByWhereIn<gou_gxht>
                        ("gou_gxht", Global.field_gou_gxht_kp_hzd_id, HzdIdList);


                    List<string> kphzdghsIdList = lstHzd.Select(c => c.kphzdghs).ToList();
                    // Mailbox rows come from the hzd query, and supplier rows come from gou_ghs
                    // rather than ghs.
                    yxList = _bizDataLogic.QueryHzdYxDataList<ghs_yx>(kphzdghsIdList);


                    IList<gou_ghs> ghsListSc = _bizDataLogic.QuerySCGhsDataByTzdIdList<gou_ghs>(kphzdghsIdList);


                    var lstTzdGroup = from d in lstHzd
                                      group d by d.kphzdghs into g
                                      select new { lst = g };

                    foreach (var item in lstTzdGroup)
                    {
                        // As in the first branch, a missing supplier falls back to kphzdghs for
                        // the folder name.
                        var itemGhs = ghsListSc.Where(x => x.ghs_id == item.lst.First().kphzdghs).FirstOrDefault();

                        //生成邮件的邮箱地址等信息
                        var itemYx = yxList.Where(x => x.ghs_id == item.lst.First().kphzdghs).First();
                        var emailmodel = new EmailModel();
                        emailmodel.EMailToAddress = new[] { itemYx.yjdz };
                        emailmodel.EMailToUserName = new[] { itemYx.lxr };
                        emailmodel.EMailTitle = documentno;



                        //生成记录此客户风险单的临时文件夹
                        var fileSaveKhPath = Path.Combine(fileSavePath, documentno + Global.ConstHipen + (itemGhs != null ? itemGhs.nsrdj_no : item.lst.First().kphzdghs));
                        if (!Directory.Exists(fileSaveKhPath))
                        {
                            Directory.CreateDirectory(fileSaveKhPath);
                        }

                        foreach (var item1 in item.lst)
                        {
                            List<object> ojbList = new List<object>();
                            List<string> ojbList2 = new List<string>();

                            // When a contract exists, its bank name and account are written into
                            // item1.khh, changing the selected record itself before it is handed
                            // to the report.
                            gou_gxht itemgxht = ghtList.Where(x => x.kp_hzd_id == item1.kp_hzd_id).FirstOrDefault();

                            if (itemgxht != null)
                            {
                                item1.khh = itemgxht.khh_mc + ConstKey.SPLITSTR_BLANK + itemgxht.acc_no;
                            }

                            ojbList.Add(new List<kp_hzd> { item1 });

                            // Product rows are matched by hzd_id and paired with QueryForm7, just
                            // as the record list is paired with QueryForm6.
                            var cpxxs = cpxxList.Where(c => c.hzd_id == item1.kp_hzd_id).ToList();



                            ojbList.Add(cpxxs);



                            ojbList2.Add(Global.QueryForm6);

                            ojbList2.Add(Global.QueryForm7);

                            // The only parameter is the upper-case form of the record's own jshj
                            // total.
                            ReportParameter[] rps =
                               new[] { new ReportParameter(Global.CONST_upper_case, ChineseNum.GetUpperMoney((double)item1.jshj)) };//参数0

                            LocalReport localReport = _reportHelper.GetReportObj(Global.ReportForm5,
                                ojbList,
                                ojbList2, rps, ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString(),
                                null);

                            string fd = _reportHelper.ToExcel(localReport,
                                fileSaveKhPath + Global.ConstDot + item1.kp_hzd_no + Global.ConstXlsx,
                                 Global.CONST_tzd);



                            // Same failure handling as the first branch: stop this supplier's
                            // remaining records but still zip and mail what was written.
                            if (fd == null)
                            {
                                result = false;
                                break;
                            }
                        }

                        var fileSaveKhZipFile = fileSaveKhPath + Global.ZipFile;
                        _bizLogic.ZipFile(fileSaveKhPath, fileSaveKhZipFile, false);

                        // A missing zip clears result and stops processing of all later suppliers.
                        if (File.Exists(fileSaveKhZipFile))
                        {
                            emailmodel.EMailAttachments = new[] { fileSaveKhZipFile };
                            emailList.Add(emailmodel);
                        }
                        else
                        {
                            result = false;
                            break;
                        }
                    }
                    #endregion


                }
                #endregion
#pragma warning disable CS8602 // 解引用可能出现空引用。
                // Success needs the local result flag (cleared by a failed report or zip) and the
                // number of mailbox records fetched to equal the number of e-mails built. A
                // supplier with several mailbox rows, or one skipped after a failed zip, makes the
                // counts differ and returns false.
                if (yxList != null)
                {
                    if (result && yxList.Count == emailList.Count)
                        return true;
                }
#pragma warning restore CS8602 // 解引用可能出现空引用。
                // Reached when no branch ran or the mailbox-row count and e-mail count differ.
                return false;
            }
            catch (Exception ex)
            {
                // The message is appended, so any text the caller already put in errorMessage is
                // kept; the exception is logged under the method name.
                errorMessage.Append("生成风险提示单邮件失败！");
                CommonFunctions.WriteExceptionLog(ex, "CreateNotificationEmails");
                result = false;
                return result;
            }
        }

        #endregion

        /// <summary>
        /// Setter raises PropertyChanged with the literal property name, so renaming the property
        /// needs the string updated too.
        /// </summary>
        public ObservableCollection<kp_tzd> DeclarationsCollectionYsc
        {
            get { return _declarationsCollectionYsc; }
            set
            {
                _declarationsCollectionYsc = value;
                base.RaisePropertyChanged("DeclarationsCollectionYsc");
            }
        }

        /// <summary>
        /// Same pattern: store the flag, then notify bindings under its literal name.
        /// </summary>
        public bool IsyscAllSelected
        {
            get { return _isyscAllSelected; }
            set
            {
                _isyscAllSelected = value;
                base.RaisePropertyChanged("IsyscAllSelected");
            }
        }

        /// <summary>
        /// Replacing the list notifies bindings, but adding to or removing from the existing list
        /// raises nothing.
        /// </summary>
        public List<string> YscKpData
        {
            get { return _yscKpData; }
            set
            {
                _yscKpData = value;
                base.RaisePropertyChanged("YscKpData");
            }
        }
    }
}
