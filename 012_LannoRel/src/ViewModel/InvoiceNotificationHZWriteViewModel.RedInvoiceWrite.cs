/*
 * Prepares and writes a red-letter invoice from the selected notice. WriteHzfpAction shows the
 * wait indicators, resets the screen data, builds the next Kphzd_no for the current year and
 * month, and collects the selected detail lines. It also fills openQuantityByLineKey with an open
 * quantity per line. WriteHzdDetail then sends the update and insert statements in one call to
 * UserDefineExecute, using the noticeIdsForDetail built earlier, and on success closes the flyout
 * and re-queries. UI-bound changes go through Application.Current.Dispatcher.Invoke, so both
 * methods can run from a worker thread.
 */
#pragma warning disable 1591

namespace LannoRel.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    using ETRIMP_Common;
    using ElraDor.ResourceDic.DataGridColumns;
    using ElraDor.WPFControl;
    using LannoRel.Model;
    using SeldaLix;

    using Entities.PlatFormEntities;

    using ElraDor.Helper;
    using ElraDor.Interactivity;

    public partial class InvoiceNotificationHZWriteViewModel:ObservableObject
    {
        #region 私有方法


        #region 写红字发票
        private void WriteHzfpAction()
        {
            try
            {
                // The indicators are set synchronously on the UI thread, then the thread pauses
                // for 80 ms before the queries start.
                Application.Current.Dispatcher.Invoke((Action)delegate { WaitImg = true;WaitImgWriteHzd = true; });

                System.Threading.Thread.Sleep(80);

                FlyoutWriteHzd = true;

                CallInitData();
                //获取发票通知书编号  写入发票通知书的红字发票的明细表 红字发票通知单指的是发票通知书编号
                Kptzs_no = (SelectItem as Entities.WM.RiskControlEntities.kp_tzd).Kptzs_no;
                // SelectItem must be a kp_tzd; otherwise the as-cast yields null and the access
                // throws. The catch then hides the indicators and logs the error.
                Kptzs_id = (SelectItem as Entities.WM.RiskControlEntities.kp_tzd).Kptzs_id;

                //先获取本机的企业代码和税号
                var rdx = _bizDataLogic.QueryData<EnterpriceRDXXEntity>(CommonSqls.SelectEnterpriceRdxxSql, "");

                //改用报关单的方式，不能以发票通知书的供应商和客户进行开票，而是以报关单的供应商和客户进行开票。
                var ghsList = _bizDataLogic.QueryData<Entities.WM.RiskControlEntities.ghs>("", CommonSqls.SelectCreatehzfp_Ghs_Bgdinfosql + ((SelectItem as Entities.WM.RiskControlEntities.kp_tzd).Mark_no) + CommonSqls.SelectClauseInAllDataSql);

                //生成开票编号KPHZD_NO

                string year = DateTime.Now.Year.ToString();

                // The month is padded to two digits, so month 3 gives 03. Kphzd_no is therefore
                // the year digits, then the month, then a four-digit sequence.
                string month = DateTime.Now.Month.ToString().Length < 2 ? DateTime.Now.Month.ToString().PadLeft(2, '0') : DateTime.Now.Month.ToString();

                //开票号

                string sql = "";
                string maxkp_no = "";

                sql = CommonSqls.Selectcreatehzfpsql + year + month + CommonSqls.Selectfpsql2;
                string hzdSql = CommonSqls.SelectCreateInvoiceKphzdDatainfosql + ((SelectItem as Entities.WM.RiskControlEntities.kp_tzd).Kptzs_id) + CommonSqls.Selectfpsql2;

                var obj = _bizDataLogic.QueryData<Entities.WM.RiskControlEntities.kp_hzd>(sql);

                if (obj != null)
                {
                    // When a result exists, its last four characters are taken as the previous
                    // sequence (empty if the text is four characters or fewer) and GetNextInvoice
                    // supplies the next one. With no result, the sequence starts at 0001.
                    maxkp_no = obj.ToString().Length > 4 ? obj.ToString().Substring(obj.ToString().Length - 4, 4) : "";

                    maxkp_no = _bizDataLogic.GetNextInvoice(maxkp_no);

                    Kphzd_no = year + month + maxkp_no;
                }
                else
                {
                    Kphzd_no = year + month + "0001";
                }

                //开票通知单里的明细 写入开票的明细
                StringBuilder sqlstr = new StringBuilder();
                // Each selected line contributes a fragment to sqlstr and is copied into
                // DeclarationsSelectedhzdDC, which is not cleared here.
                foreach (var item in SelectedhzdDC)
                {
                    sqlstr.Append(CommonSqls.Selectfpsql2 + (item.Value as Entities.WM.RiskControlEntities.kp_tzd_glxx).Kptzs_id);

                    DeclarationsSelectedhzdDC.Add(item.Value as Entities.WM.RiskControlEntities.kp_tzd_glxx);
                }

                // sqlWhere is read later by SelectDataAgian. It is empty when nothing was
                // selected.
                sqlWhere = sqlstr.Length > 0 ? sqlstr.ToString().Substring(sqlstr.Length - 1, 1) : "";
                //一条红字发票 挂多条通知书

                var fpDetailList = new List<FpDetailInfo>();

                var hzdList = _bizDataLogic.QueryData<Entities.WM.RiskControlEntities.kp_hzd>("", hzdSql);
                // The id list is reset on every run, then AppendKptzsId builds it as a quoted,
                // comma-separated list. For example, ids 7 and 9 give '7','9', after the trailing
                // comma is trimmed.
                noticeIdsForDetail = "";
                if (hzdList != null && hzdList.Count > 0)
                {
                    hzdList.ToList().ForEach(AppendKptzsId);

                    noticeIdsForDetail = noticeIdsForDetail.TrimEnd(',');

                    IList<Entities.WM.RiskControlEntities.kp_tzd_glxx> glxxList = new List<Entities.WM.RiskControlEntities.kp_tzd_glxx>();

                    if (!string.IsNullOrEmpty(noticeIdsForDetail))
                    {
                        // Details are queried only when there is at least one id; otherwise
                        // glxxList stays an empty list.
                        glxxList = _bizDataLogic.QueryData<Entities.WM.RiskControlEntities.kp_tzd_glxx>("", CommonSqls.SelectCreateInvoiceDataDetailsInSql + noticeIdsForDetail);
                    }

                    if(glxxList.Count>0)
                    {
                        //发票通知书本质来源于报关单，开票数量执行报关单价与开票单价的比例
                        hzdList.ToList().ForEach(delegate(Entities.WM.RiskControlEntities.kp_hzd hzd)
                        {
                            // For each summary row, the lines of its notice are taken and zfzj is
                            // the sum of their Ykje. Each Mark_no not yet in the map gets
                            // Decl_total × (1 + Tzdse / zfzj); for example, 100 × (1 + 13/130) =
                            // 110. The first summary row to reach a Mark_no wins.
                            var tzddic = glxxList.Where(n => n.Invoice_notification_id == hzd.Kptzs_id);

                            var zfzj = tzddic.Sum(n => Convert.ToDecimal(n.Ykje));

                            foreach (var item in tzddic)
                            {
                                if (!openQuantityByLineKey.ContainsKey(item.Mark_no))
                                {
                                    openQuantityByLineKey.Add(item.Mark_no, Convert.ToDecimal(item.Decl_total) * (1 + (Convert.ToDecimal(hzd.Tzdse) / zfzj)));
                                }
                            }
                        });

                        // Every line then adds its own UkeyOf key with DeclQtyOf, but only for
                        // keys not already present, so the ratio-based values above take
                        // precedence.
                        glxxList.ToList().ForEach(AddMarkTotal);
                    }
                }
                else
                {
                    // With no summary rows, the lines are rebuilt through SelectDataAgian on the
                    // UI thread.
                    Application.Current.Dispatcher.Invoke((Action)delegate { SelectDataAgian(); });
                }

                //写入发票通知书开票明细以后，需要回写发票通知书状况.
                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    // Runs on the UI thread because it reads the bound collections. For each
                    // detail row, it finds the notice by Kptzs_id and an fpDetailList entry by
                    // Kptzs_no.
                    DeclarationsFpDetailCollection.ToList().ForEach(n
                                                                        => {
                                                                            var declarationsItem =

                                                                                DeclarationsCollection.FirstOrDefault(o

                                                                                                                      => o.Kptzs_id == n.Kptzs_id);

                                                                            var fphzItem =
                                                                                fpDetailList.FirstOrDefault(f => f.Kptzs_no == n.Kptzs_no);

                                                                            if (fphzItem != null)
                                                                            {
                                                                                fphzItem.Registno = System.IO.Path.Combine(@"redinvoice",

                                                                                                                           declarationsItem.
                                                                                                                               Notificationstatus,

                                                                                                                           declarationsItem.
                                                                                                                               Registprocesinst
                                                                                                                               .ToString()

                                                                                                       );

                                                                                fpDetailList.Add(fphzItem);
                                                                            }


                                                                        });
                });
            }
            catch (Exception e)
            {
                // On failure, only the indicators are cleared; FlyoutWriteHzd keeps the value set
                // above.
                Application.Current.Dispatcher.Invoke((Action)delegate { WaitImg = false; WaitImgWriteHzd = false; });
                CommonFunctions.WriteExceptionLog(e, "WriteHzfpAction");

            }
        }

        private void AppendKptzsId(Entities.WM.RiskControlEntities.kp_hzd b)
        {
            // Each id is quoted and followed by a comma, which the caller trims from the end.
            this.noticeIdsForDetail = this.noticeIdsForDetail + "'" + b.Kptzs_id + "',";
        }

        private void AddMarkTotal(Entities.WM.RiskControlEntities.kp_tzd_glxx b)
        {
            // The first value stored for a key is kept; later lines with the same key do not
            // overwrite it.
            if (!openQuantityByLineKey.ContainsKey((string)UkeyOf(b)))
            {
                openQuantityByLineKey.Add((string)UkeyOf(b), DeclQtyOf(b));
            }
        }

        private void ApplyMarkTotal(Entities.WM.RiskControlEntities.kp_tzd_glxx b)
        {
            // Amount, tax and total are zeroed. The quantity is replaced only when the line's key
            // is in openQuantityByLineKey; otherwise the existing quantity stays.
            SetSlglJe(b, new decimal(0));

            SetSlglSe(b, new decimal(0));

            SetSlglJshj(b, new decimal(0));

            if (openQuantityByLineKey.ContainsKey((string)UkeyOf(b)))
            {
                SetXmsl(b, openQuantityByLineKey[(string)UkeyOf(b)]);
            }
        }

        private static decimal GetDeclPrice(object b)
        {
            // A direct cast is used, so any object that is not a kp_tzd_glxx throws
            // InvalidCastException.
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)b).Decl_price;
        }

        private static decimal GetDeclQty(object b)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)b).Decl_qty;
        }

        private static decimal GetDeclTotal(object b)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)b).Decl_total;
        }

        private static string GetItemText(object b)
        {
            return (string)XsfpIdOf(b);
        }

        private void WriteHzdDetail()
        {
            try
            {
                Application.Current.Dispatcher.Invoke((Action)delegate { this.WaitImgWriteHzd = true; });

                System.Threading.Thread.Sleep(80);

                var sqlList = new List<string>();

                // The two update statements are added only when WriteHzfpAction collected notice
                // ids. Each detail row then adds one insert statement formatted from its fields.
                if (!string.IsNullOrEmpty(noticeIdsForDetail))
                {
                    sqlList.Add(CommonSqls.UpdateKptzderSql + noticeIdsForDetail + CommonSqls.Selectfpsql2);

                    sqlList.Add(CommonSqls.UpdateKptzder1Sql + noticeIdsForDetail + CommonSqls.Selectfpsql2);
                }

                //写入单据体
                DeclarationsFpDetailCollection.ToList().ForEach(det =>
                {
                    sqlList.Add(string.Format(CommonSqls.INSERT_KPHZD_ITEMINFOSQL, det.Kphzd_no, det.Mark_no, det.Decl_no, det.Nosi_curr1, det.Pzhs, det.Ybhs));
                });

                // Every statement is sent in one call, with the updates ahead of the inserts.
                _bizDataLogic.UserDefineExecute(sqlList);

                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    WaitImgWriteHzd = false;
                    WaitImg = false;
                    FlyoutWriteHzd = false;

                    // After success, the check boxes are cleared, DeclarationsCollection is
                    // emptied and the data is queried again so the grid reflects the write.
                    ClearCheckBox();

                    DeclarationsCollection.Clear();

                    QueryData();
                });
            }
            catch (System.Exception e)
            {
                // On failure, only WaitImgWriteHzd is reset; WaitImg and the flyout keep their
                // values.
                Application.Current.Dispatcher.Invoke((Action)delegate { WaitImgWriteHzd = false; });
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, "上写成功提交回抵扣联系ok时报错");
            }
        }
        #endregion

        #endregion
    }
}
