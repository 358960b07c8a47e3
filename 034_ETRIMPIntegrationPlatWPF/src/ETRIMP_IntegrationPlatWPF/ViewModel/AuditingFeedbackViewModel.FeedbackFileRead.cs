/*
 * Reads pre-audit feedback records and related declaration data through LICSzjNSqt and publishes
 * them to bound properties through App_Dispatcher. ReadShydfk filters feedback for the SHANGHAI
 * area by comparing it with declared export details, while ReadHiTaxfk numbers the records and
 * selects the first one. Both methods bracket their work with the WaitImg flag. The remaining
 * methods switch progress-bar visibility, copy edited text into the selected record, and track the
 * grid selection in Information.
 */
using DDIT.OnlineDeclare;
using DetailEntities.SC;
using DetailEntities.WM;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using WelveLio;
using DradaZo;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;


namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 审核反馈ViewModel
    /// </summary>
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        #region 方法

        /// <summary>
        /// 读取上海预审报文反馈
        /// </summary>
        private void ReadShydfk()
        {
            try
            {
                //设置正在加载标识符
                this.App_Dispatcher(() => { WaitImg = true; });
                // Pauses briefly after the dispatcher call that sets WaitImg and before the data
                // reads start.
                Methods.SleepTime(80);

                ObservableCollection<shyd_fk> feedbackList = LICSzjNSqt.ReadAuditingFeedbackWMQksmDataList<shyd_fk>();

                if (GlobalSystemParam.TheAreaCode == "SHANGHAI")
                {
                    // The SHANGHAI branch refills declaredExportDetails from
                    // SelectYsbExportCollection below.
                    declaredExportDetails.Clear();
                    DataSet ds = (DataSet)LICSzjNSqt.ReadInAuditingFeedbackKC();
                    decimal totalNum = 0.00M;
                    // The threshold is the AMEND_VALUE of the first row of the first table. When
                    // the read returns null, totalNum stays 0.
                    if (ds != null) totalNum = Convert.ToDecimal(ds.Tables[0].Rows[0]["AMEND_VALUE"].ToString());

                    //读取单证申报数据
                    declaredExportDetails = new ObservableCollection<ExportDetailDeclarationEntity>(LICSzjNSqt.SelectYsbExportCollection<ExportDetailDeclarationEntity>());

                    //无需修改的记录
                    ObservableCollection<shyd_fk> optionCollection = new ObservableCollection<shyd_fk>();
                    //需要修改的记录
                    ObservableCollection<shyd_fk> exportFeedBack = new ObservableCollection<shyd_fk>();

                    // When there are no declared details, nothing is added to exportFeedBack, so
                    // the grid receives an empty list.
                    if (declaredExportDetails.Count > 0)
                    {
                        //遍历货品减单清单（预审修改确认后为修改之前的预申报记录）
                        foreach (shyd_fk item in feedbackList)
                        {
                            //同样经营单位代码和商品货号的集合,同样经营单位的同一项商品出现几次
                            string cmcode = item.GDS_NM;
                            // Matches a feedback record to declared details by comparing the
                            // detail's chinesename with the record's GDS_NM.
                            List<ExportDetailDeclarationEntity> tempList = declaredExportDetails.Where(b => b.chinesename == cmcode).ToList();

                            //遍历该库存对应的预申报记录
                            if (tempList.Count > 1)
                            {
                                //记录可以允许的最小额度
                                decimal lowestAmount = Convert.ToDecimal(tempList.First().price) * Convert.ToDecimal(tempList.First().maxsinglenum) / 100;
                                // Takes the first match's price times maxsinglenum divided by 100,
                                // then divides by the sum of all matched prices. For example,
                                // prices 10 and 20 with maxsinglenum 50 give 10*50/100 = 5, and
                                // 5/30 ≈ 0.1667.
                                decimal tempTotalAmount = lowestAmount / tempList.Sum(b => Convert.ToDecimal(b.price));
                                //如果可允许的单项总价大于各项总价就不做修改说明
                                if (tempTotalAmount > totalNum)
                                {

                                    // The computed value exceeds the threshold, so the record
                                    // needs no modification note.
                                    optionCollection.Add(item);
                                }
                                else
                                {
                                    StringBuilder str = new StringBuilder();
                                    foreach (var me in tempList)
                                    {
                                        // Leaves out of the list any matched price equal to the
                                        // record's KCH.
                                        if (item.KCH == me.price) continue;

                                        str.Append("," + me.price);
                                        // Once the text passes 100 characters, the last character
                                        // is removed, ",......" is appended and the loop stops.
                                        if (str.Length > 100)
                                        {
                                            str.Remove(str.Length - 1, 1);
                                            str.Append("," + "......");
                                            break;
                                        }
                                    }

                                    // Builds "standard;KCH;others". For example, 12.345 rounds to
                                    // 12.35, giving "12.35(标准值);K1;,5,6" before the final trim.
                                    // The final trim drops the leading comma of the list.
                                    item.OLD_GDSMUNTPRIC_VLU = string.Format("{0}(标准值);{1};{2}", Math.Round(tempTotalAmount, 2), item.KCH, str.ToString().TrimStart(','));

                                    // Only records that reach this branch end up in the grid for
                                    // the SHANGHAI area.
                                    exportFeedBack.Add(item);
                                }
                            }
                            else
                            {
                                // A record with at most one matching declared detail is treated as
                                // needing no change.
                                optionCollection.Add(item);
                            }
                        }
                    }

                    // Assigns the list on the UI thread so the bound grid is updated there.
                    this.App_Dispatcher(() => { shfkList = exportFeedBack; });
                }
                else
                {
                    // For any area other than SHANGHAI, the feedback list is shown unfiltered.
                    this.App_Dispatcher(() => { shfkList = feedbackList; });
                }

                //设置正在加载标识符
                this.App_Dispatcher(() => { WaitImg = false; });
            }
            catch (Exception e)
            {
                Methods.ReportErrorMessage(e, "拖拽申报文件报错");
                // Clears WaitImg inside the error path as well, so the loading indicator does not
                // stay on after a failure.
                this.App_Dispatcher(() => { WaitImg = false; ETRIMP_MessageBoxWPF.Show(null, "读取上海预审报文反馈出错，请联系技术人员！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.警示, ETRIMP_MessageBoxButtons.确定); });
            }
        }



        /// <summary>
        /// 读取行邮反馈修改信息
        /// </summary>
        private void ReadHiTaxfk()
        {
            //设置正在加载标识符
            this.App_Dispatcher(() => { WaitImg = true; });
            Methods.SleepTime(80);

            //行邮审核反馈集合
            ObservableCollection<shyd_fk> feedbackList = LICSzjNSqt.ReadWMAuditingFeedbackDataList<shyd_fk>();
            // Assigns the bound list through the dispatcher. The numbering loop below then reads
            // shfkList.
            this.App_Dispatcher(() => { shfkList = feedbackList; });

            //为反馈记录编号
            int index = 0;
            foreach (shyd_fk item in shfkList)
            {
                index++;
                // Numbers the records from 1 in list order.
                item.XH = index;
            }

            if (shfkList != null && shfkList.Count != 0)
            {
                // Preselects the first record, mirrors it into Information and keeps the full list
                // in allFeedbackList.
                FeedBackDataSelectItem = shfkList[0];
                Information = FeedBackDataSelectItem;
                allFeedbackList = shfkList;
            }

            if (shfkList != null)
            {
                // Sets the shared platform view model's Pagination to the record count.
                IntegrationPlatViewModel.instance.Pagination = shfkList.Count;
            }

            this.App_Dispatcher(() => { WaitImg = false; });
        }



        /// <summary>
        /// 进度条显示
        /// </summary>
        private void ProgressBarShow()
        {
            // Hides the certification feedback view's progress bar and flyout through its static
            // instance, then shows this view's second progress bar.
            CertificationFeedbackViewModel.instance.ProgressBarVisibility = (Visibility.Collapsed);
            CertificationFeedbackViewModel.instance.IsOpenSuccessFlyoutPanel = (false);
            ProgressBarVisibility1 = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// 进度条隐藏
        /// </summary>
        private void ProgressBarHide()
        {
            // Resets both progress-bar visibilities and closes the success flyout after hiding the
            // wait image.
            HideWaitImg();
            IsOpenSuccessFlyoutPanel = false;
            ProgressBarVisibility = Visibility.Collapsed;
            ProgressBarVisibility1 = System.Windows.Visibility.Collapsed;
        }


        /// <summary>
        /// 修改信息反馈
        /// </summary>
        private void UpdateFeedbackInformation()
        {
            if (FeedBackDataSelectItem != null)
            {
                // Writes the edited text into OLD_GDSMUNTPRIC_VLU, the same field that ReadShydfk
                // fills with the standard-value note.
                FeedBackDataSelectItem.OLD_GDSMUNTPRIC_VLU = SelectTextShow;
            }
        }


        /// <summary>
        /// 读取展会清单预审反馈Excel文件
        /// </summary>
        private void ReadAuditingFeedbackFile()
        {
            // Delegates to the same directory read used by AuditingFeedbackReadLastDirectory, but
            // without the visibility guard.
            ReadInAuditingFeedbackDirectory();
        }


        /// <summary>
        /// 预审反馈读取上一个景点目录或者文件
        /// </summary>
        private void AuditingFeedbackReadLastDirectory(Window content)
        {
            // A visible progress bar marks a read in progress. It is set before dispatching, so
            // repeated calls do nothing until it is collapsed again.
            if (ProgressBarVisibility != Visibility.Visible)
            {
                ProgressBarVisibility = Visibility.Visible;
                this.App_Dispatcher(() => { ReadInAuditingFeedbackDirectory(); }, content);
            }
        }

        /// <summary>
        /// 预审修改信息移动鼠标事件
        /// </summary>
        private void FeedbackSelectionChanged(ExCommandParameter para)
        {
            // SelectionChanged is a routed event that can bubble up from nested selectors, so only
            // changes raised by the DataGrid itself update Information.
            if (((SelectionChangedEventArgs)para.EventArgs).OriginalSource.GetType() == typeof(DataGrid))
            {
                // Information becomes null when the selected item is not a shyd_fk.
                Information = ((DataGrid)para.Sender).SelectedItem as shyd_fk;
            }
        }

        #endregion
    }
}
