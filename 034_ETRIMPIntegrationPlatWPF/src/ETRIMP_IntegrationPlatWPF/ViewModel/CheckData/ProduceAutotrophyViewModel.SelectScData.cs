/*
 * Builds the self-supporting producer overview from the database for the current DateOfIssue. It
 * fills ListShowHZ with ten summary entries and CheckDataCollection with per-enterprise detail
 * rows, subtotals and a grand total. The summary entries draw on three sources: one statistics row
 * of four counts, one full detail list filtered in memory, and two separate date-bound queries.
 * ListHzVisibility is set to Visible only after everything succeeds. Any exception is logged and
 * ends the method, so properties assigned before the failure keep their new values.
 */
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 自养生产企业
    /// </summary>
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// 查询扫草企业信息
        /// </summary>
        public void SelectSCData()
        {
            try
            {
                // The "0" defaults stand when the statistics query returns no table or no rows, so
                // summary entries seven to ten then show zero.
                string setNo = "0", num1 = "0", num2 = "0", num3 = "0";     //初始化统计量
                List<DeclareOverviewModel> listShow = new List<DeclareOverviewModel>();

                // The `as` cast yields null for a non-DataSet result, and the null check below
                // covers that as well as an empty table.
                using (System.Data.DataSet dataSet = this.sqlsugarHelper.QueryAutotrophyStatistics(this.DateOfIssue) as System.Data.DataSet)
                {
                    //判断表是否存在，如果存在，并且里面的行数大于0，才进行统计。解决报错：未将对象引用设置到对象的实例。
                    if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                    {
                        // Columns are read by position from the first row only: column 0 feeds
                        // entry seven, 1 feeds entry eight, 2 feeds entry nine and 3 feeds entry
                        // ten.
                        setNo = dataSet.Tables[0].Rows[0][0].ToString();
                        num1 = dataSet.Tables[0].Rows[0][1].ToString();
                        num2 = dataSet.Tables[0].Rows[0][2].ToString();
                        num3 = dataSet.Tables[0].Rows[0][3].ToString();
                    }
                }

                // This one list backs entries one to four. Each entry applies its own Where filter
                // instead of running another query.
                List<DetailsModel> biGoodsMortParamList = this.sqlsugarHelper.QueryTable<DetailsModel>(SetCountTable.CustomsReports, SetCount.GetAutotrophyStatistics2) as List<DetailsModel>;  //通过拿到全集数据，再用linq去筛选

                DeclareOverviewModel customsModel1 = new DeclareOverviewModel();    //新建申报概览对象
                customsModel1.Title = SetCountString.Customs;     //设置第一条统计数据：“总”数据

                // The `o => true` predicate keeps every row, so this entry counts the whole list.
                customsModel1.CustomsCollection = new ObservableCollection<DetailsModel>(biGoodsMortParamList.Where(o => true));   //linq搜索
                // The message is the number of distinct EnterpriseName groups, then "家", then the
                // row count, then the suffix. For example, 3 rows from 2 enterprises give "2家3"
                // followed by SetCountString.Not_Yet_Declared.
                customsModel1.Message = string.Concat(customsModel1.CustomsCollection.GroupBy(x => x.EnterpriseName).Count(), "家", customsModel1.CustomsCollection.Count(), SetCountString.Not_Yet_Declared);

                // The rows are dropped once the message is built. Only entries two and three keep
                // their collection and get DeclareOverviewCommand.
                customsModel1.CustomsCollection = null;

                //设置第二条统计数据：“已申报”数据
                DeclareOverviewModel declareOverviewModel = new DeclareOverviewModel();
                declareOverviewModel.Title = SetCountString.Reported;
                // Reported rows have a non-empty EntGuid and ApproveStatus equal to ApprovedValue.
                // They are passed through OrdeyByList before being wrapped for binding.
                declareOverviewModel.CustomsCollection = new ObservableCollection<DetailsModel>(OrdeyByList(biGoodsMortParamList.Where(o => o.EntGuid != string.Empty && o.ApproveStatus == SetCountString.ApprovedValue).ToList()));     //得到成功数据集合
                declareOverviewModel.Message = string.Concat(declareOverviewModel.CustomsCollection.GroupBy(x => x.EnterpriseName).Count(), "家", declareOverviewModel.CustomsCollection.Count(), SetCountString.Not_Yet_Declared);
                declareOverviewModel.DeclareOverviewCommand = DeclareOverviewClickCommand;

                //设置第三条统计数据：“未申报”数据
                DeclareOverviewModel declareOverviewModel2 = new DeclareOverviewModel();
                declareOverviewModel2.Title = SetCountString.Not_Filed;
                // Unfiled rows need an empty EntGuid and an ApproveStatus equal to RawMaterial.
                // Rows matching neither this filter nor the reported one appear only in the first
                // entry.
                declareOverviewModel2.CustomsCollection = new ObservableCollection<DetailsModel>(OrdeyByList(biGoodsMortParamList.Where(o => o.EntGuid == string.Empty && o.ApproveStatus == SetCountString.RawMaterial).ToList()));
                declareOverviewModel2.Message = string.Concat(declareOverviewModel2.CustomsCollection.GroupBy(x => x.EnterpriseName).Count(), "家", declareOverviewModel2.CustomsCollection.Count(), SetCountString.Not_Yet_Declared);
                declareOverviewModel2.DeclareOverviewCommand = DeclareOverviewClickCommand;

                //设置第四条统计数据：“进口”数据
                DeclareOverviewModel declareOverviewModel4 = new DeclareOverviewModel();
                declareOverviewModel4.Title = SetCountString.Import;
                // This uses the same filter as the reported entry but skips OrdeyByList. The
                // collection is cleared after the count anyway, so only the message matters.
                declareOverviewModel4.CustomsCollection = new ObservableCollection<DetailsModel>(biGoodsMortParamList.Where(o => o.EntGuid != string.Empty && o.ApproveStatus == SetCountString.ApprovedValue));
                declareOverviewModel4.Message = string.Concat(declareOverviewModel4.CustomsCollection.GroupBy(x => x.EnterpriseName).Count(), "家", declareOverviewModel4.CustomsCollection.Count(), SetCountString.Not_Yet_Declared);
                declareOverviewModel4.CustomsCollection = null;

                // Single quotes are doubled because the date text is concatenated straight into
                // the query strings below. A null DateOfIssue becomes an empty string.
                string issueDate = (Convert.ToString(this.DateOfIssue) ?? string.Empty).Replace("'", "''");

                //设置第五条统计数据：“出库”数据
                DeclareOverviewModel declareOverviewModel5 = new DeclareOverviewModel();
                declareOverviewModel5.Title = SetCountString.Out_Of_Storage;
                // The query text is SelCustomsCollection, then the escaped date, then
                // SelCustomsCollection4. The inbound entry uses the same prefix with
                // SelCustomsCollection5.
                declareOverviewModel5.CustomsCollection = new ObservableCollection<DetailsModel>(this.sqlsugarHelper.QueryTable<DetailsModel>(SetCountTable.CustomsDeclare, string.Concat(CheckAnyvoice.SelCustomsCollection, issueDate, CheckAnyvoice.SelCustomsCollection4)));
                declareOverviewModel5.Message = string.Concat(declareOverviewModel5.CustomsCollection.GroupBy(x => x.EnterpriseName).Count(), "家", declareOverviewModel5.CustomsCollection.Count(), SetCountString.Not_Yet_Declared);
                declareOverviewModel5.CustomsCollection = null;

                //设置第六条统计数据：“入库”数据
                DeclareOverviewModel declareOverviewModel6 = new DeclareOverviewModel();
                declareOverviewModel6.Title = SetCountString.Inbound;
                declareOverviewModel6.CustomsCollection = new ObservableCollection<DetailsModel>(this.sqlsugarHelper.QueryTable<DetailsModel>(SetCountTable.CustomsDeclare, string.Concat(CheckAnyvoice.SelCustomsCollection, issueDate, CheckAnyvoice.SelCustomsCollection5)));
                declareOverviewModel6.Message = string.Concat(declareOverviewModel6.CustomsCollection.GroupBy(x => x.EnterpriseName).Count(), "家", declareOverviewModel6.CustomsCollection.Count(), SetCountString.Not_Yet_Declared);
                declareOverviewModel6.CustomsCollection = null;

                //设置第七条统计数据：“核注单生成进口入库”数据

                DeclareOverviewModel declareOverviewModel7 = new DeclareOverviewModel();
                declareOverviewModel7.Title = SetCountString.Generate_Report;
                // Convert.ToInt32 throws on text that is not a number. A DBNull cell read at the
                // top becomes an empty string, which takes this path into the catch before
                // ListShowHZ is assigned.
                declareOverviewModel7.Message = string.Concat(SetCountString.Count, Convert.ToInt32(setNo));

                //设置第八条统计数据：“核注单生成出库”数据
                DeclareOverviewModel declareOverviewModel8 = new DeclareOverviewModel();
                declareOverviewModel8.Title = SetCountString.Report_Out;
                declareOverviewModel8.Message = string.Concat(SetCountString.Count, Convert.ToInt32(num1));

                //设置第九条统计数据：“核注单生成进口入库出库”数据
                DeclareOverviewModel declareOverviewModel9 = new DeclareOverviewModel();
                declareOverviewModel9.Title = SetCountString.Report_In;
                declareOverviewModel9.Message = string.Concat(SetCountString.Count, Convert.ToInt32(num2));

                DeclareOverviewModel declareOverviewModel10 = new DeclareOverviewModel();
                declareOverviewModel10.Title = SetCountString.Last_Update_Date;
                declareOverviewModel10.Message = string.Concat(SetCountString.Count, Convert.ToInt32(num3));

                // The insertion order here is the display order. Entry three
                // (declareOverviewModel2) sits before the import entry (declareOverviewModel4).
                listShow.Add(customsModel1);
                listShow.Add(declareOverviewModel);
                listShow.Add(declareOverviewModel2);
                listShow.Add(declareOverviewModel4);
                listShow.Add(declareOverviewModel5);
                listShow.Add(declareOverviewModel6);
                listShow.Add(declareOverviewModel7);
                listShow.Add(declareOverviewModel8);
                listShow.Add(declareOverviewModel9);
                listShow.Add(declareOverviewModel10);

                // ListShowHZ is replaced before the detail query runs, so a later failure still
                // leaves the new summary visible.
                this.ListShowHZ = new System.Collections.ObjectModel.ObservableCollection<DeclareOverviewModel>(listShow);
                // A fresh list is used so rows from an earlier call are not kept. Rows are then
                // added to it directly.
                this.CheckDataCollection = new List<DetailsModel>();
                // The detail grid uses its own date-bound query and does not reuse
                // biGoodsMortParamList.
                List<DetailsModel> biGoodsMortParamList2 = this.sqlsugarHelper.QueryDeclareTheDetailsList<DetailsModel>(this.DateOfIssue) as List<DetailsModel>;    //新拿一份数据
                List<string> customsNameCount = new List<string>();

                //查找出统计数中去重后的企业
                biGoodsMortParamList2.GroupBy(x => x.EnterpriseName).ToList().ForEach(context =>
                {
                    customsNameCount.Add(context.Key);
                });

                //如果去重后有数据，那么循环遍历
                if (customsNameCount != null && customsNameCount.Count > 0)
                {
                    foreach (var bgd in customsNameCount)
                    {
                        // The rows of one enterprise are collected so they can be copied and then
                        // summed into a subtotal row.
                        List<DetailsModel> goodsMortList = biGoodsMortParamList2.Where(o => o.EnterpriseName.Equals(bgd)).ToList();
                        goodsMortList.ForEach(o => this.CheckDataCollection.Add(o));
                        // The subtotal row follows the enterprise's rows. Its text fields are
                        // blank and its numeric fields are sums over that enterprise alone. For
                        // example, HzNo values 2 and 3 give a subtotal HzNo of 5.
                        this.CheckDataCollection.Add(new DetailsModel()
                        {
                            EnterpriseName = SetCountTable.Total,
                            CustomsGroup = string.Empty,
                            DeclRecordNO = string.Empty,
                            DeclContacter = string.Empty,
                            Tel = string.Empty,
                            Email = string.Empty,
                            HzNo = goodsMortList.Sum(c => c.HzNo),
                            JsNum = goodsMortList.Sum(c => c.JsNum),
                            ExNum = goodsMortList.Sum(c => c.ExNum),
                            ErrorJsNum = goodsMortList.Sum(c => c.ErrorJsNum),
                            ErrorExNum = goodsMortList.Sum(c => c.ErrorExNum),
                            HandNum = string.Empty,
                            DataNumerical = goodsMortList.Sum(d => d.DataNumerical),
                            DataCount = goodsMortList.Sum(c => c.DataCount),
                        });
                    }

                    // The grand total sums every detail row directly rather than adding up the
                    // subtotals, and it is appended once after all enterprises.
                    this.CheckDataCollection.Add(new DetailsModel()
                    {
                        EnterpriseName = SetCountTable.GrandTotal,
                        CustomsGroup = string.Empty,
                        DeclRecordNO = string.Empty,
                        DeclContacter = string.Empty,
                        Tel = string.Empty,
                        Email = string.Empty,
                        HzNo = biGoodsMortParamList2.Sum(c => c.HzNo),
                        JsNum = biGoodsMortParamList2.Sum(c => c.JsNum),
                        ExNum = biGoodsMortParamList2.Sum(c => c.ExNum),
                        ErrorJsNum = biGoodsMortParamList2.Sum(c => c.ErrorJsNum),
                        ErrorExNum = biGoodsMortParamList2.Sum(c => c.ErrorExNum),
                        HandNum = string.Empty,
                        DataNumerical = biGoodsMortParamList2.Sum(d => d.DataNumerical),
                        DataCount = biGoodsMortParamList2.Sum(c => c.DataCount),
                    });
                }

                // The whole list, including the subtotal and grand total rows, goes through
                // OrdeyByList, so their final positions depend on that method.
                this.CheckDataCollection = OrdeyByList(this.CheckDataCollection);

                // The panel is shown only on full success, because an exception skips this line.
                this.ListHzVisibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                // The exception is logged under the method name and not rethrown, so the caller
                // gets no sign that the refresh failed.
                LogHelper.WriteLog(ex, "SelectSCData");
            }
        }
    }
}
