/*
 * Builds the tree of year-end settlement checks that the view shows, and starts a periodic refresh
 * timer. Init creates one expander per check group. Each expander starts collapsed in the Waiting
 * state and holds a CheckMethod delegate plus child models that name the individual checks. Header
 * models group sub models inside an expander. The _isFullCheck flag decides which deduction checks
 * appear. The declare system type and the module permissions decide which expanders go into
 * CheckModels, and the order of the Add calls is the order on screen.
 */
using ETRIMP_Common;
using ElraDor.ResourceDic.Helper;
using ElraDor.ViewModel;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class YearEndSettlementViewModel : ViewModelBase
    {
        /// <summary>
        /// Assigns a new CheckModels collection, so anything bound to the previous collection no
        /// longer sees the items built here.
        /// </summary>
        void Init()
        {
            _refreshTimer.Tick += RefreshTimer_Tick;
            // The TimeSpan(long) constructor counts 100-nanosecond ticks, so _refreshInterval is a
            // tick count: 10,000,000 gives one second between RefreshTimer_Tick calls.
            _refreshTimer.Interval = new TimeSpan(_refreshInterval);
            // Enabling the timer starts it with the interval set just above.
            _refreshTimer.IsEnabled = true;

            CheckModels = new ObservableCollection<CheckYearEndSettlementModelBase>();
            // The previous calendar year is formatted through a resource format string. Start and
            // end are built the same way, so the checks cover a single year: a run in 2025 passes
            // the 2024 value as both bounds.
            string startYear = (DateTime.Now.Year - 1).ToString(Resource.年);
            string endYear = (DateTime.Now.Year - 1).ToString(Resource.年);

            #region 个人基本信息
            CheckYearEndSettlementExpanderModel expanderModel_PersonInfo = new CheckYearEndSettlementExpanderModel(Resource.个人基本信息);
            expanderModel_PersonInfo.State = ItemState.Waiting;
            expanderModel_PersonInfo.IsExpanded = false;
            // The lambda captures the two year strings now; model and items are supplied only when
            // the check runs.
            expanderModel_PersonInfo.CheckMethod = (model, items) => CheckPersonInfo(model, items, startYear, endYear);
            // Sub models are leaf check rows and header models group them. The two headers here
            // separate self-reported data checks from declared data checks.
            expanderModel_PersonInfo.Children = new ObservableCollection<CheckYearEndSettlementModelBase>
            {
                new CheckYearEndSettlementSubModel(Resource.从业人员性别信息与身份证号校验一致性),
                new CheckYearEndSettlementHeaderModel(Resource.自行报告数据检查)
                {
                    Children = new ObservableCollection<CheckYearEndSettlementModelBase>
                    {
                        new CheckYearEndSettlementSubModel(Resource.个税专项信息中身份证号长度与证件类型校验),
                        new CheckYearEndSettlementSubModel(Resource.证件类型为非有效证件),
                        new CheckYearEndSettlementSubModel(Resource.姓名存在字段中的其他符号)
                    }
                },
                new CheckYearEndSettlementHeaderModel(Resource.申报数据检查)
                {
                    Children = new ObservableCollection<CheckYearEndSettlementModelBase>
                    {
                        new CheckYearEndSettlementSubModel(Resource.身份证号不匹配),
                        new CheckYearEndSettlementSubModel(Resource.姓名不匹配),
                        new CheckYearEndSettlementSubModel(Resource.手机号码格式不正确)
                    }
                }
            };
            #endregion

            #region 个人身份信息
            // This identity expander is built in every case but is only added in the
            // non-standalone branch, and only when the permission check below passes.
            CheckYearEndSettlementExpanderModel expanderModel_PersonInfo2 = new CheckYearEndSettlementExpanderModel(Resource.个人身份信息);
            expanderModel_PersonInfo2.State = ItemState.Waiting;
            expanderModel_PersonInfo2.IsExpanded = false;
            expanderModel_PersonInfo2.CheckMethod = (model, items) => CheckPersonIdentity(model, items, startYear, endYear);
            expanderModel_PersonInfo2.Children = new ObservableCollection<CheckYearEndSettlementModelBase>
            {
                new CheckYearEndSettlementSubModel(Resource.从业人员基本信息),
                new CheckYearEndSettlementHeaderModel(Resource.自行报告数据检查)
                {
                    Children = new ObservableCollection<CheckYearEndSettlementModelBase>
                    {
                        new CheckYearEndSettlementSubModel(Resource.基本信息),
                        new CheckYearEndSettlementSubModel(Resource.姓名存在字段中的其他符号)
                    }
                },
                new CheckYearEndSettlementHeaderModel(Resource.申报数据检查)
                {
                    Children = new ObservableCollection<CheckYearEndSettlementModelBase>
                    {
                        new CheckYearEndSettlementSubModel(Resource.身份证号不匹配)
                    }
                }
            };
            #endregion

            #region 扣除信息
            CheckYearEndSettlementExpanderModel expanderModel_DeductInfo = new CheckYearEndSettlementExpanderModel(Resource.扣除信息);
            expanderModel_DeductInfo.State = ItemState.Waiting;
            expanderModel_DeductInfo.IsExpanded = false;
            expanderModel_DeductInfo.CheckMethod = (model, items) => CheckDeductInfo(model, items, startYear, endYear);
            // All seven deduction sub models are created before the branch so that both lists can
            // use the same instances; each branch picks a different subset and order.
            CheckYearEndSettlementSubModel subModel_DeductInfoAdditonAmount1 = new CheckYearEndSettlementSubModel(Resource.大病医疗领取金额与支出金额校验);
            CheckYearEndSettlementSubModel subModel_DeductInfoAdditonAmount2 = new CheckYearEndSettlementSubModel(Resource.大病医疗填写两次专项扣除);
            CheckYearEndSettlementSubModel subModel_DeductInfoAdditonAmount3 = new CheckYearEndSettlementSubModel(Resource.大病医疗金额超20000限额);
            CheckYearEndSettlementSubModel subModel_DeductInfoAdditonAmount4 = new CheckYearEndSettlementSubModel(Resource.赡养老人分摊比例合计等于1);
            CheckYearEndSettlementSubModel subModel_DeductInfoAdditonAmount5 = new CheckYearEndSettlementSubModel(Resource.大病医疗金额校验);
            CheckYearEndSettlementSubModel subModel_OtherDeductInfoReapte1 = new CheckYearEndSettlementSubModel(Resource.子女教育填写两次专项扣除);
            CheckYearEndSettlementSubModel subModel_OtherDeductInfoReapte2 = new CheckYearEndSettlementSubModel(Resource.赡养老人形式为独生子女且无共同赡养人);
            // A full check adds six rows: the five amount checks, then the child-education repeat.
            // Otherwise four rows are added: amount check 1, the only-child elder-support check,
            // amount check 5, then the child-education repeat. Amount checks 2–4 appear only in a
            // full check, and the elder-support check appears only when it is not one.
            if (_isFullCheck)
            {
                // Children is not reassigned for this expander, so these Add calls go into the
                // collection it already holds.
                expanderModel_DeductInfo.Children.Add(subModel_DeductInfoAdditonAmount1);
                expanderModel_DeductInfo.Children.Add(subModel_DeductInfoAdditonAmount2);
                expanderModel_DeductInfo.Children.Add(subModel_DeductInfoAdditonAmount3);
                expanderModel_DeductInfo.Children.Add(subModel_DeductInfoAdditonAmount4);
                expanderModel_DeductInfo.Children.Add(subModel_DeductInfoAdditonAmount5);
                expanderModel_DeductInfo.Children.Add(subModel_OtherDeductInfoReapte1);
            }
            else
            {
                expanderModel_DeductInfo.Children.Add(subModel_DeductInfoAdditonAmount1);
                expanderModel_DeductInfo.Children.Add(subModel_OtherDeductInfoReapte2);
                expanderModel_DeductInfo.Children.Add(subModel_DeductInfoAdditonAmount5);
                expanderModel_DeductInfo.Children.Add(subModel_OtherDeductInfoReapte1);
            }
            #endregion

            #region 其他扣除信息
            CheckYearEndSettlementExpanderModel expanderModel_OtherDeductInfo = new CheckYearEndSettlementExpanderModel(Resource.其他扣除信息);
            expanderModel_OtherDeductInfo.State = ItemState.Waiting;
            expanderModel_OtherDeductInfo.IsExpanded = false;
            // Like the other year-scoped groups, this check receives the same single-year range
            // captured above.
            expanderModel_OtherDeductInfo.CheckMethod = (model, items) => CheckOtherDeductInfo(model, items, startYear, endYear);
            expanderModel_OtherDeductInfo.Children = new ObservableCollection<CheckYearEndSettlementModelBase>
            {
                new CheckYearEndSettlementSubModel(Resource.子女教育日期不在2024年)
            };
            #endregion

            #region 抵扣信息
            CheckYearEndSettlementExpanderModel expanderModel_ExemptionInfo = new CheckYearEndSettlementExpanderModel(Resource.抵扣信息);
            expanderModel_ExemptionInfo.State = ItemState.Waiting;
            expanderModel_ExemptionInfo.IsExpanded = false;
            expanderModel_ExemptionInfo.CheckMethod = (model, items) => CheckExemptionInfo(model, items, startYear, endYear);
            expanderModel_ExemptionInfo.Children = new ObservableCollection<CheckYearEndSettlementModelBase>
            {
                new CheckYearEndSettlementSubModel(Resource.减免税额超过减免项目规定的金额)
            };
            #endregion

            #region 继续教育
            // The two continuing-education expanders differ only in the allowed-category wording,
            // the sub item and the check method they call.
            CheckYearEndSettlementExpanderModel expanderModel_ContinueEducation = new CheckYearEndSettlementExpanderModel(Resource.继续教育只能填写学历教育或技能教育);
            expanderModel_ContinueEducation.State = ItemState.Waiting;
            expanderModel_ContinueEducation.IsExpanded = false;
            // Unlike the groups above, the continuing-education checks take no year range, only
            // the model and items.
            expanderModel_ContinueEducation.CheckMethod = (model, items) => CheckContinueEducation(model, items);
            expanderModel_ContinueEducation.Children = new ObservableCollection<CheckYearEndSettlementModelBase>
            {
                new CheckYearEndSettlementSubModel(Resource.继续教育未填写学历教育或技能教育)
            };

            CheckYearEndSettlementExpanderModel expanderModel_ContinueEducation2 = new CheckYearEndSettlementExpanderModel(Resource.继续教育只能填写学历教育或职业资格);
            expanderModel_ContinueEducation2.State = ItemState.Waiting;
            expanderModel_ContinueEducation2.IsExpanded = false;
            expanderModel_ContinueEducation2.CheckMethod = (model, items) => CheckContinueEducationQualification(model, items);
            expanderModel_ContinueEducation2.Children = new ObservableCollection<CheckYearEndSettlementModelBase>
            {
                new CheckYearEndSettlementSubModel(Resource.继续教育未填写学历教育或职业资格)
            };
            #endregion

            // Standalone declaring gets five groups in this order: person info, deductions,
            // continuing education, other deductions, continuing-education qualification. The
            // identity and exemption groups are left out.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Standalone)
            {
                CheckModels.Add(expanderModel_PersonInfo);
                CheckModels.Add(expanderModel_DeductInfo);
                CheckModels.Add(expanderModel_ContinueEducation);
                CheckModels.Add(expanderModel_OtherDeductInfo);
                CheckModels.Add(expanderModel_ContinueEducation2);
            }
            else
            {
                CheckModels.Add(expanderModel_PersonInfo);
                // ModulePermissions is split on commas and each token is compared by exact string
                // equality. For example, "A,B" yields "A" and "B", so a token with surrounding
                // spaces would not match the resource name.
                if (GlobalSystemParam.ModulePermissions.Split(',').Contains(Resource.年度汇算数据检查))
                {
                    CheckModels.Add(expanderModel_PersonInfo2);
                }
                // The non-standalone list has six groups, or seven when the identity group was
                // added above. The exemption group appears only in this branch.
                CheckModels.Add(expanderModel_DeductInfo);
                CheckModels.Add(expanderModel_ExemptionInfo);
                CheckModels.Add(expanderModel_ContinueEducation);
                CheckModels.Add(expanderModel_OtherDeductInfo);
                CheckModels.Add(expanderModel_ContinueEducation2);
            }
        }
    }
}
