/*
 * Validates the rows of an adjustment grid and turns them into a batch of per-row text built by
 * GetbgdSql, showing a progress bar while it works. OnCreateClaimForm first fills DataCollection
 * (only for import-material adjustments), then rejects rows whose date ranges overlap, then runs
 * CkeckData before building the text. Any failure hides the progress bar. OnSelectedChange pushes
 * the select-all flag down to the rows.
 */
using DalraRex.Helper;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    public partial class AdjustCollectBgdDataViemModel : ObservableObject
    {
        /// <summary>
        /// 创建报关单
        /// </summary>
        private void OnCreateClaimForm(System.Windows.Window win)
        {
            List<AdjustEntity> orderList;//按日期排序的集合
            DateTime date = DateTime.Now;
            int index = 0;
            try
            {
                // When adjusting imported materials (index 1), the grid is rebuilt from every
                // value of Lx1JAB2inO and all rows are selected. An empty Lx1JAB2inO stops here
                // with an error dialog.
                if (AdjustFromIndex==1)//进口料件调整
                {
                    if(Lx1JAB2inO.Count   == 0)
                    {
                        ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "该料件未进行核销无法调整,请选择调整对该料件的核销",
                            ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示,
                         ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.ERROR,
                         ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.确认);
                        return;
                    }
                    DataCollection.Clear();
                    foreach (var hexing in Lx1JAB2inO)
                    {
                        DataCollection.Add(hexing.Value);
                    }
                    IsAllSelected = true;
                }
                // Having fewer distinct sbgjms groups than rows means some sbgjms repeats, and
                // only then is the overlap check run.
                var docList = DataCollection.GroupBy(c => c.sbgjms).Count();
                if (docList < DataCollection.Count)
                {
                    // The hgdjc_no of each row in a group of two or more rows sharing an sbgjms is
                    // taken. A number appears once per such row, so the same check can run more
                    // than once.
                    var groupDocList = DataCollection.GroupBy(c => c.sbgjms).SelectMany(c => c.DefaultIfEmpty(), (c, item) => new { dt2 = c, dt3 = item }).Where(c => c.dt2.Count() > 1).Select(c => new { c.dt3.hgdjc_no });
                    foreach (var item in groupDocList)
                    {
                        orderList = DataCollection.Where(x => x.hgdjc_no == item.hgdjc_no).OrderBy(x => x.st_date).ToList();
                        date = DateTime.Now;
                        for (index = 0; index < orderList.Count(); index++)
                        {
                            // Rows sorted by start date must not overlap. For example, a row
                            // spanning day 1 to day 10 followed by one starting on day 5 gives
                            // date (day 10) > day 5, so the method aborts. The first row skips
                            // this test, so the initial DateTime.Now value is never compared.
                            if (index > 0 && date > orderList[index].st_date)
                            {
                                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "手册或核注清单进境备案序号对应的序号数据重复，请先处理重复数据",
                                     ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示,
                                      ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.ERROR,
                                      ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.确认);
                                return;
                            }
                            date = orderList[index].end_date;
                        }
                    }
                }
                // The bar is shown before validation and is collapsed again if CkeckData returns
                // false.
                ProgressBarVisibility = Visibility.Visible;
                if (CkeckData())
                {
                    //生成插入料件相关表体数据的sql的Insert语句
                    StringBuilder str = new StringBuilder();
                    foreach (var item in DataCollection)
                    {
                        // The separator goes only between fragments, so the text never starts with
                        // one.
                        if (str.Length > 0)//添加
                        {
                            str.Append(@"\r\n");
                        }
                        // "HH" is the 24-hour clock, so 15:00 and 03:00 are written differently.
                        str.Append(GetbgdSql(item.hgdjc_no, item.sbgjms, item.st_date.ToString("yyyy-MM-dd HH:mm:ss"), item.end_date.ToString("yyyy-MM-dd HH:mm:ss")));
                    }
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                       
                    }
                    );
                }
                else
                    ProgressBarVisibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                // Exceptions only hide the progress bar and are logged; the user sees no message.
                ProgressBarVisibility = Visibility.Collapsed;
                LogHelper.WriteLine(ex, "OnCreateClaimForm");
            }
        }
        private void OnSelectedChange()
        {
            // Applies the current IsAllSelected value to the rows.
            IfAllSelectMethod(IsAllSelected);
        }
    }
}
