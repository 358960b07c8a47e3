/*
 * Runs one year-end settlement check over a date range by calling three declaration-count queries.
 * The results go into the expander model's child rows and into the shared ParamterDictionary.
 * Children[0] takes the totals, the three rows of Children[1] take the refund, outer-box and guide
 * counts, and Children[2] takes the pickup-bill counts, possibly gaining a fourth agent row
 * inserted through the dispatcher. Any failed query marks the check failed, and outstanding refund
 * or outer-box items also fail it and raise the platform-wide error counter. Two handlers open
 * modal detail windows for rows.
 */
using Entities;
using ETRIMP_Common;
using ElraDor.ResourceDic.Helper;
using ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class YearEndSettlementViewModel : ElraDor.ViewModel.ViewModelBase
    {
        ///<summary>
        ///初始化检查
        ///</summary>
        private ItemState CheckDeclareBillCount(string startDate, string endDate, CheckYearEndSettlementModelBase checkModel, IEnumerable<CheckYearEndSettlementModelBase> checkModels)
        {
            // Blocks the calling thread for 500 ms before any query is made.
            Thread.Sleep(500);
            // A direct cast, so a check model of any other type throws InvalidCastException here.
            CheckYearEndSettlementExpanderModel qh = (CheckYearEndSettlementExpanderModel)checkModel;

            #region 查询自助购退税申报单数和购退税项数
            // Empties the dictionary shared with other checks so the Add calls below start fresh,
            // then seeds the first six entries with zero values and a normal status.
            ParamterDictionary.Clear();
            ParamterDictionary.Add("航班号", string.Format("{0}", 0));
            ParamterDictionary.Add("总销售额", string.Format("{0}", 0));
            ParamterDictionary.Add("总补偿额", string.Format("{0}", 0));
            ParamterDictionary.Add("成交完成率", string.Format("{0}", 0));
            ParamterDictionary.Add("申报状态", "正常");
            ParamterDictionary.Add("成交比", string.Format("{0}", 0));

            // The method returns Success only when all three queries answer "200" and neither
            // outstanding count tested further down is positive.
            bool itemIsOk = true; //是否检查通过
            bool isAnswer = false;//是否有未申报的单据

            // Only code "200" lets the body be read; the cast below assumes that body is a
            // QueryBgdCountResultEntity.
            InterfaceResultEntity model = this.xmlYear.QueryBgdCount(startDate, endDate, "");

            if (model.code == "200")
            {
                int noTaxRebateCount = ((QueryBgdCountResultEntity)model.body).sheetCount; //退单数
                int refundTaxCount = ((QueryBgdCountResultEntity)model.body).dataCount; //退税数

                // Example: sheetCount 3 and dataCount 12 give the title "提交申报单: 3单12项"; the inner
                // Format calls only turn the ints into strings.
                qh.Children[0].Title = string.Format("提交申报单: {0}单{1}项", string.Format("{0}", noTaxRebateCount), string.Format("{0}", refundTaxCount));
                ParamterDictionary.Add("申报单数", string.Format("{0}", noTaxRebateCount));
                ParamterDictionary.Add("总退税项数", string.Format("{0}", refundTaxCount));
            }
            else
            {
                itemIsOk = false;
                // Each later failing query overwrites this message, so only the last failure's
                // text is shown.
                ErrorHintMessage = "错误:" + model.code + ":" + model.msg;
            }
            #endregion
            #region 银商退税申报单数和退税项数
            // Runs whether or not the first query succeeded.
            InterfaceResultEntity model2 = this.xmlYear.UndeclareBGDQuery(startDate, endDate, "");
            if (model2.code == "200")
            {
                int yszmNoTaxRebateCount = ((UndeclareBGDQueryResultEntity)model2.body).noTaxRebateCount; //退单数
                int yszmrefundTaxCount = ((UndeclareBGDQueryResultEntity)model2.body).refundTaxCount; //退税数
                int wxNoTaxRebateCount = ((UndeclareBGDQueryResultEntity)model2.body).wuxxCount;//外箱退单数;

                ParamterDictionary.Add("银商申报单数", string.Format("{0}", yszmNoTaxRebateCount));
                ParamterDictionary.Add("银商退税项数", string.Format("{0}", yszmrefundTaxCount));
                ParamterDictionary.Add("外箱退单数", string.Format("{0}", wxNoTaxRebateCount));
                //银商
                CheckYearEndSettlementSubModel yszm = (CheckYearEndSettlementSubModel)((CheckYearEndSettlementHeaderModel)qh.Children[1]).Children[0];
                yszm.Title = string.Format("提交申报单: {0}单", string.Format("{0}", yszmrefundTaxCount));
                yszm.Name = "退税单数";
                // Any positive count adds exactly one to the global error counter: 5 outstanding
                // items still add 1.
                if (yszmrefundTaxCount > 0)
                {
                    IntegrationPlatViewModel.instance.YearEndSettlementErrorCount += 1;
                    yszm.CheckState = ItemState.Failure;
                    yszm.IsViewDetailVisible = true;
                    yszm.OnViewDetail = WuxxBgdSubModel_OnViewDetail;
                }

                //外箱
                CheckYearEndSettlementSubModel wxsbdsubmodel = (CheckYearEndSettlementSubModel)((CheckYearEndSettlementHeaderModel)qh.Children[1]).Children[1];
                wxsbdsubmodel.Title = string.Format("提交申报外箱单：{0}单", string.Format("{0}", wxNoTaxRebateCount));
                wxsbdsubmodel.Name = "外箱数";
                if (wxNoTaxRebateCount > 0)
                {
                    IntegrationPlatViewModel.instance.YearEndSettlementErrorCount += 1;
                    wxsbdsubmodel.CheckState = ItemState.Failure;
                    // Stays null when agent refund is off or the detail query fails, and the
                    // window then receives a null list.
                    List<WuxxInforQueryResultEntity> listWxs = null;
                    if (isAgentRefund)
                    {
                        InterfaceResultEntity wxModel = this.xmlYear.WuxxInforQuery(startDate, endDate, "");
                        if (wxModel.code == "200")
                        {
                            listWxs = wxModel.body as List<WuxxInforQueryResultEntity>;
                        }
                        else
                        {
                            itemIsOk = false;
                            ErrorHintMessage = "错误:" + wxModel.code + ":" + wxModel.msg;
                        }
                    }
                    wxsbdsubmodel.IsViewDetailVisible = true;
                    // The lambda captures listWxs, so clicking shows the list fetched during this
                    // check rather than querying again.
                    wxsbdsubmodel.OnViewDetail = (b1, cc) =>
                    {
                        WuxxsWindow window = new WuxxsWindow();
                        WuxxsWindowViewModel viewModel = new WuxxsWindowViewModel() { Wxktf = listWxs };//传递要显示数据
                        viewModel.PageTitle = "外箱";
                        window.DataContext = viewModel;
                        window.ShowDialog();
                    };
                }

                //银商指南
                CheckYearEndSettlementSubModel yszmGuideSubModel = (CheckYearEndSettlementSubModel)((CheckYearEndSettlementHeaderModel)qh.Children[1]).Children[2];
                yszmGuideSubModel.Title = string.Format("提交银商指南单：{0}单", string.Format("{0}", yszmNoTaxRebateCount));
                yszmGuideSubModel.Name = "银商指南单数";
                // The guide count only enables the detail button and affects neither the check
                // state nor the error counter.
                if (yszmNoTaxRebateCount > 0)
                {
                    yszmGuideSubModel.IsViewDetailVisible = true;
                    yszmGuideSubModel.OnViewDetail = YszmBgdSubModel_OnViewDetail;
                }
                // Only these two counts make the result Failure; the guide count is left out.
                if (yszmrefundTaxCount > 0 || wxNoTaxRebateCount > 0)
                {
                    isAnswer = true;
                }
            }
            else
            {
                itemIsOk = false;
                ErrorHintMessage = "错误:" + model2.code + ":" + model2.msg;
            }
            #endregion

            #region 查询退税提货单数和指南单数
            // Passes the agent-refund flag, so the returned counts depend on that mode.
            InterfaceResultEntity model1 = this.xmlYear.DeclareBGDQuery(isAgentRefund, startDate, endDate, "");


            if (model1.code == "200")
            {
                int taxRefundCount = ((DeclareBGDResultEntity)model1.body).taxRefundCount; //退税单数
                int tyzmCount = ((DeclareBGDResultEntity)model1.body).tyzmCount; //通用指南退单数
                int dlzmCount = ((DeclareBGDResultEntity)model1.body).dlzmCount;//代理指南单数
                int dbtsCount = ((DeclareBGDResultEntity)model1.body).dbtsCount;//代办退税单数

                ParamterDictionary.Add("退税提货单数", string.Format("{0}", taxRefundCount));
                ParamterDictionary.Add("通用指南退单数", string.Format("{0}", tyzmCount));
                ParamterDictionary.Add("代理指南退单数", string.Format("{0}", dlzmCount));
                // Rows 0 to 2 of Children[2] are fixed-index slots that must already exist; row 1
                // shows dlzmCount and row 2 shows tyzmCount.
                CheckYearEndSettlementSubModel tsthdCheckButtonModel0 = (CheckYearEndSettlementSubModel)((CheckYearEndSettlementHeaderModel)qh.Children[2]).Children[0];
                tsthdCheckButtonModel0.Title = string.Format("提交申报单：{0}单", string.Format("{0}", taxRefundCount));
                tsthdCheckButtonModel0.Name = "申报单数";
                CheckYearEndSettlementSubModel tsthdCheckButtonModel = (CheckYearEndSettlementSubModel)((CheckYearEndSettlementHeaderModel)qh.Children[2]).Children[1];
                tsthdCheckButtonModel.Title = string.Format("提交指南申报单：{0}单", string.Format("{0}", dlzmCount));
                tsthdCheckButtonModel.Name = "指南单数";
                CheckYearEndSettlementSubModel tsthdCheckButtonModel2 = (CheckYearEndSettlementSubModel)((CheckYearEndSettlementHeaderModel)qh.Children[2]).Children[2];
                tsthdCheckButtonModel2.Title = string.Format("提交银商申报单：{0}单", string.Format("{0}", tyzmCount));
                tsthdCheckButtonModel2.Name = "银商申报单数";
                if (isAgentRefund)
                {
                    ParamterDictionary.Add("退税代办", string.Format("{0}", dbtsCount.ToString()));
                    // The agent row is updated or created only when ForeignServiceVisibility
                    // converts to byte 0.
                    if ((byte)GlobalSystemParam.ForeignServiceVisibility == 0)
                    {
                        ParamterDictionary["退税代办"] = string.Format("{0}", dbtsCount.ToString());
                        // A fourth row left by an earlier run is reused, so repeated checks do not
                        // stack duplicate agent rows; otherwise a new one is built and inserted at
                        // index 3.
                        if (((CheckYearEndSettlementHeaderModel)qh.Children[2]).Children.Count > 3)
                        {
                            CheckYearEndSettlementSubModel tsthdCheckButtonModel3 = (CheckYearEndSettlementSubModel)((CheckYearEndSettlementHeaderModel)qh.Children[2]).Children[3];
                            tsthdCheckButtonModel3.Title = string.Format("提交代办提货单：{0}单", string.Format("{0}", dbtsCount));
                            tsthdCheckButtonModel3.Name = "代办单数";
                            tsthdCheckButtonModel3.OnViewDetail = AgentBgdSubModel_OnViewDetail;
                        }
                        else
                        {
                            CheckYearEndSettlementSubModel tsthdCheckButtonModel3 = new CheckYearEndSettlementSubModel();
                            tsthdCheckButtonModel3.Title = string.Format("提交代办提货单：{0}单", string.Format("{0}", dbtsCount));
                            tsthdCheckButtonModel3.Name = "代办单数";
                            tsthdCheckButtonModel3.OnViewDetail = AgentBgdSubModel_OnViewDetail;//进入查看详情
                            // The insert runs on the application dispatcher's thread, and Invoke
                            // waits for it, so the row exists before the method returns.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ((CheckYearEndSettlementHeaderModel)qh.Children[2]).Children.Insert(3, tsthdCheckButtonModel3);
                            }));
                        }
                    }
                }
            }
            else
            {
                itemIsOk = false;
                ErrorHintMessage = "错误:" + model1.code + ":" + model1.msg;
            }
            #endregion

            // A failed query returns Failure without touching the error counter, unlike the
            // outstanding-item branches above.
            if (itemIsOk)
            {
                if (!isAnswer)
                {
                    return ItemState.Success;
                }
                else
                {
                    return ItemState.Failure;
                }
            }

            return ItemState.Failure;
        }

        /// <summary>
        /// Attached to the refund row when its count is positive; shows YXwc in a modal window
        /// titled 银商指南.
        /// </summary>
        private void WuxxBgdSubModel_OnViewDetail(object arg1, CheckYearEndSettlementModelBase arg2)
        {
            YZMWindow window = new YZMWindow();
            YzmWindowViewModel viewModel = new YzmWindowViewModel() { YWxwc = YXwc };//传递要显示数据
            // Records the class-level start and end times, not a caller's parameters, in the
            // shared dictionary before the dialog opens.
            this.ParamterDictionary["开始时间"] = startDate;
            this.ParamterDictionary["结束时间"] = endDate;
            viewModel.PageTitle = "银商指南";
            window.DataContext = viewModel;
            window.ShowDialog();
        }

        /// <summary>
        /// Attached to the agent row; opens a modal window whose new view model carries only the
        /// page title.
        /// </summary>
        private void AgentBgdSubModel_OnViewDetail(object arg1, CheckYearEndSettlementModelBase arg2)
        {
            DbtsaWindow view = new DbtsaWindow();
            DbtsWindowViewModel viewModel = new DbtsWindowViewModel();//传递要显示数据
            viewModel.PageTitle = "代办离境提货单";
            view.DataContext = viewModel;
            view.ShowDialog();
        }
    }
}
