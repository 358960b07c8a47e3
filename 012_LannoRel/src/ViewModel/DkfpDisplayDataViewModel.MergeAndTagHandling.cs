/*
 * Merges the selected guidance rows into one combined invoice print, and adds a KHandle entry to
 * the list box. mergeClickEx filters the selection and stops with an error message when the rows
 * differ in cpname plus nsrdj_no. It then passes two delegates to asyncProvider.ExecAlarmAsync.
 * The first loads the ckbgd_fpzz records and related bills into fields and builds one display
 * model per bgd_no and mdd group. The second prints from the first model and refreshes every left
 * module's data view. KHandleTag works on ListBoxItems alone.
 */
using ElraDor.Helper;
using LannoRel.Model;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ElraDor.WPFControl;
using SeldaLix;
using Entities.PlatFormEntities;
namespace LannoRel.ViewModel
{
    public partial class DkfpDisplayDataViewModel : ObservableObject
    {
        #region Private 方法

        /// <summary>
        /// 合并成一张发票
        /// </summary>
        private void mergeClickEx()
        {
            // Rows whose cmname equals "35608" are left out of both the check and the merge; every
            // other row in GuidanceInvoiceCkbgdList is kept.
            List<Selected> checkList = new List<Selected>();
            GuidanceInvoiceCkbgdList.ForEach(
                delegate(GuidanceInvoiceCkbgd c)
                {
                    if (c.cmname != "35608")
                    {
                        checkList.Add(c);
                    }
                }
                );

            //////////////1.判断纳税人税号相等的提示一个字符串//////////////////////////////
            var expTraffCode = "";
            var nsrdj_no = "";
            var hasError = false;
            checkList.ForEach(b =>
            {
                // The key joins cpname and nsrdj_no, and the first non-empty key becomes the
                // reference. Example: keys "A1", "B2", "C3" give reference "A1", then nsrdj_no
                // "B", then "C,B". So the message lists the mismatching cpname values newest first
                // and never the reference one.
                var tCode = b.cpname + b.nsrdj_no;
                if (string.IsNullOrEmpty(expTraffCode))
                {
                    expTraffCode = tCode;
                }

                if (expTraffCode != tCode)
                {
                    hasError = true;
                    if (string.IsNullOrEmpty(nsrdj_no))
                    {
                        nsrdj_no = b.cpname;
                    }
                    else
                    {
                        nsrdj_no = b.cpname + "," + nsrdj_no;   
                    }
                }
            });

            // Any mismatch stops the merge before anything is loaded, so past this point all rows
            // share one key.
            if (hasError)
            {
                configMessageWin.ConfigMessage("纳税人为" + nsrdj_no + "的单据无法合并,请您重新选择！", MessageType.Error,
                       MessageButton.OK);
                return;
            }

            List<ckbgd_fpzz> ckbgdZzList = null;

            ObservableCollection<GuindanceInvoiceCkbgdFpZzModel> tempCollection = new ObservableCollection<GuindanceInvoiceCkbgdFpZzModel>();
            asyncProvider.ExecAlarmAsync<ObservableCollection<GuindanceInvoiceCkbgdFpZzModel>>(() =>
                {
                    saveId = string.Empty;
                    // Each selected row must match a ckbgd_fpzz record by bgd_no and nx_no, since
                    // First() throws when none matches; an empty selection also makes the First()
                    // calls below throw.
                    ckbgdZzList = checkList.Select(b =>
                        {
                            return new BillZzBiz().GetEntities(v => v.bgd_no == b.bgd_no && v.nx_no == b.nx_no).First();
                        }
                    ).ToList<ckbgd_fpzz>();
                    // The container and the bill lists are keyed from the first record alone and
                    // stored in fields; allSqlBPBills is fetched for the distinct nx_no values
                    // found in billsBGDData.
                    ckbgdContainer = new BillBiz().GetEntities(c => c.nx_no == ((ckbgd_fpzz)ckbgdZzList.First()).nx_no);
                    sqlBPBills = new KpBgdBP().FindBillByKy(((ckbgd_fpzz)ckbgdZzList.First()).nx_no);
                    billsBGDData = new KpBgdBP().FindBillByWhere(((ckbgd_fpzz)ckbgdZzList.First()).bgd_no);
                    List<string> ids = billsBGDData.Select(b => { return b.nx_no; }).Distinct().ToList<string>();
                    allSqlBPBills = new KpBgdBP().FindBillByKyOr(ids);

                    (from a in ckbgdZzList
                     group a by new
                     {
                         a.bgd_no,
                         a.mdd
                     }
                         into g
                         select g).ToList().ForEach(
                            t =>
                            {
                                // One model is built per bgd_no and mdd group: records (A,X),
                                // (A,X), (B,X) yield two models, the first holding two
                                // CkbgdFpzzModel entries.
                                GuindanceInvoiceCkbgdFpZzModel gainModel = new GuindanceInvoiceCkbgdFpZzModel();
                                gainModel.Selected = false;

                                List<CkbgdFpzzModel> ckbgdZzModels = new List<CkbgdFpzzModel>();
                                foreach (ckbgd_fpzz fp in t)
                                {
                                    ckbgdZzModels.Add(new CkbgdFpzzModel(fp));
                                }

                                ckbgd_fpzz ckbgd = t.First();
                                gainModel.GuidanceZzInvoiceList = ckbgdZzModels;
                                // Header fields come from the group's first record, while TotalAmt
                                // sums amt over the whole group; amounts 100 and 50 under currency
                                // code C give "C：150".
                                gainModel.CjfsText = string.Format("承接方式：{0}  目的地：{1}", t.First().cj_type, ckbgd.mdd);
                                gainModel.TotalAmt = string.Format("{0}：{1}", t.First().yb_bz,
                                                                   t.Sum(i => i.amt));
                                gainModel.BgdNoShow = t.Key.bgd_no;
                                // Lines are joined with CRLF from the first ZdkpSysinf entry and
                                // the dwmc, dh and khyhzh columns of drSys, so both sources must
                                // hold data.
                                gainModel.ExporterNameAddress = ZdkpSysinf.First().ywcpname + "\r\n" +
                                                                drSys["dwmc"].ToString()
                                                                + "\r\n" + ZdkpSysinf.First().address + "\r\n" +
                                                                drSys["dh"].ToString();
                                gainModel.ToNameAddress = ckbgd.khname + "\r\n" + ckbgd.address;
                                gainModel.BankBranch = drSys["khyhzh"].ToString() + "\r\n" + ZdkpSysinf.First().bank;
                                gainModel.TrafName = ckbgd.traf_name;
                                gainModel.Xyz_no = ckbgd.xyz_no;
                                gainModel.Ycd = ckbgd.ycd;
                                gainModel.Dycs = t.First().dycs;
                                var kprq = Convert.ToDateTime(ckbgd.kprq);
                                // Dates in year 1900 or earlier are treated as unset and shown as
                                // an empty string.
                                if (kprq.Year <= 1900)
                                {
                                    gainModel.KprqText = string.Empty;
                                }
                                else
                                {
                                    gainModel.KprqText = Convert.ToDateTime(ckbgd.kprq).ToShortDateString();
                                }
                                gainModel.HtNo = ckbgd.ht_no;
                                gainModel.Mdd = ckbgd.mdd;
                                gainModel.Jnhydname = ckbgd.jnhydname;
                                gainModel.Invoice = ckbgd.fp_no;
                                tempCollection.Add(gainModel);
                            });
                    return tempCollection;
                },
                t =>
                {
                    // This delegate reads the captured tempCollection and ckbgdZzList; KpRow comes
                    // out 0 because every model's Selected was set to false above.
                    var viewCurModel = new CurModel
                    {
                        Id = Guid.NewGuid().ToString(),
                        Module = ckbgdZzList.FirstOrDefault().trin_type,
                        Xyz_no = ckbgdZzList.FirstOrDefault().xyz_no,
                        Ycd = ckbgdZzList.FirstOrDefault().ycd,
                        Nx_no = ckbgdZzList.FirstOrDefault().nx_no,
                        Bgd_no = ckbgdZzList.FirstOrDefault().bgd_no,
                        KpRow = tempCollection.FirstOrDefault().Selected ? 1 : 0
                    };

                    isRedInvoice = false;
                    try
                    {
                        DyService dyservice = DyService.Instance;
                        // Only the first model, that is the first bgd_no and mdd group, is handed
                        // to CombinedGainInvoiceZzService for printing.
                        DyParam = tempCollection.FirstOrDefault();
                        dyhelper = new DyPrintHelper(dyservice, viewCurModel, DialogMessageAction);
                        dyservice.DyServiceProcess(new CombinedGainInvoiceZzService(DyParam), dyhelper);
                    }
                    catch (Exception ex)
                    {
                        // When printing throws, the error is logged and shown only if the user
                        // answers OK to this box; Cancel drops it.
                        MessageBoxResult result = MessageBox.Show("是否确认打印？", "确认", MessageBoxButton.OKCancel,
                                                                  MessageBoxImage.Question);
                        if (result.Equals(MessageBoxResult.OK))
                        {
                            MainWindow.CurLogWin.LogMessage(ex.Message, MessageType.Error);
                            ShowDyMessage(ex.Message);
                        }
                    }
                    finally
                    {
                        tempCollection = null;
                    }
                    (System.Windows.Application.Current.MainWindow as MainWindow).model.LeftModuleList.ForEach(
                        tempResult =>
                        {
                            // This runs after the try block whether printing succeeded or failed,
                            // so every left module's KpsjSrc view re-reads its source.
                            tempResult.KpsjSrc.Refresh();
                        });
                }
                );
        }

        /// <summary>
        /// Cleared at the start of each merge's loading step.
        /// </summary>
        private string saveId = string.Empty;

        public void KHandleTag()
        {
            // The count is of items whose text is "KHandle", so an existing KHandle item stops
            // the add.
            int cnt = ListBoxItems.Count(
                b =>
                {
                    List<string> listBoxItemShowText = ListBoxItems.Select((ListBoxItemClickWPF i) => { return i.ShowText; }).ToList<string>();
                    string tmps = b.ShowText;
                    // string.Equals here compares ordinally and case-sensitively, so "khandle"
                    // would not count as a match.
                    if (string.Equals(tmps, "KHandle"))
                    {
                        return true;
                    }

                    return false;
                }
                );
            // The KHandle item is added only when the list holds no KHandle item yet.
            if (cnt == 0)
            {
                ListBoxItems.Add(
                    new ListBoxItemClickWPF()
                    {
                        ShowText = "KHandle",
                        ImageResource = "../Resources/Images/KHandle24.png"
                    }
                    );
            }
        }
        #endregion
    }
}
