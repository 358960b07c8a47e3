/*
 * Controls the invoice notice add/view screen: it sets which fields and buttons show for the
 * current mode, saves a new notice or a red-letter summary notice together with its lines, checks
 * the selected lines, and totals their amounts. SaveSubmit collects one string per record from
 * _bizLogic and runs them all in one UserDefineExecute call. On success it clears the add flag on
 * the shared RiskControlViewModel.Instence and goes back a page. The methods share CurrentStatus,
 * MenuTag, DeclarationsCollection and the sum fields. ChecktzdAllValue runs CalcAllFieldData
 * before it checks anything.
 */
using ElraDor.WPFWindow;
using Entities;
using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    public partial class AddedValueTaxInvoiceVM : AddUpdBaseVM
    {
        #region 初始化界面显示隐藏
        /// <summary>
        /// 初始化界面显示隐藏
        /// </summary>
        public void InitUIVisible()
        {
            // Each branch sets only some flags, and any flag a branch leaves out keeps its earlier
            // value. Edit, ViewZzsfp and any other status change nothing.
            switch (CurrentStatus)
            {
                case CurrentStatus.Add:
                    {
                        BtnVisible = true;
                        XhVisibility = false;
                        BottomVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        CheckBoxVisible = true;
                        Fp_noVisible = false;
                        Fp_noEnable = false;
                        JeVisible = true;
                        BgdVisible = true;
                        ZslVisible = false;
                        DqslVisible = false;
                        KkslVisible = false;
                        JshjVisible = true;
                        TslVisible = false;
                        InvoiceVisibility = Visibility.Collapsed;
                        InvoiceHztxVisibility = Visibility.Collapsed;
                        UnitEnable = false;
                    }
                    break;
                // Viewing a notice hides only the quantity columns and shows the invoice number.
                // The buttons, checkboxes and amount flags are left as they were.
                case CurrentStatus.ViewKp_tzd:
                    {
                        TslVisible = false;
                        ZslVisible = false;
                        DqslVisible = false;
                        KkslVisible = false;
                        Fp_noVisible = true;
                    }
                    break;
                case CurrentStatus.View:
                    {
                        Fp_noVisible = true;
                        BtnVisible = false;
                        CheckBoxVisible = false;
                        BgdVisible = false;
                        JeVisible = false;
                        Fp_noEnable = false;
                        JshjVisible = true;
                    }
                    break;
                case CurrentStatus.Hztx:
                    {
                        BtnVisible = true;
                        Fp_noVisible = true;
                        XhVisibility = false;
                        BottomVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        CheckBoxVisible = true;
                        AmtVisible = false;
                        Fp_noEnable = true;
                        JeVisible = true;
                        UnitEnable = true;
                        InvoiceVisibility = Visibility.Visible;

                        // In summary mode, the 红字不抵扣开票汇总通知单 menu hides the summary invoice panel
                        // and the Tsl column. Every other menu tag shows both.
                        if (MenuTag == NotificationTypeEnums.红字不抵扣开票汇总通知单.ToString())
                        {
                            InvoiceHztxVisibility = Visibility.Collapsed;
                            TslVisible = false;
                        }
                        else
                        {
                            InvoiceHztxVisibility = Visibility.Visible;
                            TslVisible = true;
                        }
                    }
                    break;
                case CurrentStatus.Edit:
                case CurrentStatus.ViewZzsfp:
                default:
                    break;
            }
        }

        #endregion

        #region 保存并提交

        /// <summary>
        /// 保存并提交
        /// </summary>
        public void SaveSubmit()
        {
            try
            {
                bool result = false;
                // Only Add and Hztx build records. For any other status, result stays false, so
                // the page neither saves nor navigates.
                if (CurrentStatus == CurrentStatus.Add)
                {
                    List<string> list = new List<string>();
                    // The notice number is the current date and time down to the millisecond; it is
                    // written into DataEntity and also used as the header id and the link key for
                    // every line.
                    string kp_tzd_no = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    string id = DataEntity.kp_tzd_no = kp_tzd_no;
                    //保存抬头说
                    list.Add(_bizLogic.InsertUpdatezzsfpKptzd(id, rdxx, ghsData, BottomCollectionSelectedItemGxht, kptzs, Sum_je, Sum_se, jshjXx));
                    foreach (var item in DeclarationsCollection)
                    {
                        //保存抬头说关联信息并关联
                        list.Add(_bizLogic.InsertUpdatezzsfpbgKptzdGl(kp_tzd_no, item));
                    }
                    // The header string and all line strings are passed together to
                    // UserDefineExecute. The new number is then added to YscKpData, whatever
                    // result comes back.
                    result = _bizLogic.UserDefineExecute(list);
                    ((InvoiceNotificationViewModel)(RiskControlViewModel.Instence.BaseViewModel)).YscKpData.Add(kp_tzd_no);

                }
                else if (CurrentStatus == CurrentStatus.Hztx)
                {
                    List<string> list = new List<string>();
                    // Uses the same 17-digit timestamp format as Add. It becomes the summary id
                    // and is also written to DataEntity.kp_tzd_no.
                    string kpid = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    DataEntity.kp_tzd_no = kpid;
                    // These are two separate ifs, not if/else. If MenuTag matches neither value,
                    // the list stays empty when it is executed.
                    if (MenuTag == NotificationTypeEnums.红字不抵扣开票汇总通知单.ToString())
                    {
                        list.Add(_bizLogic.InsertUpdatezzsfpbgKphzd(DataEntity, kpid, rdxx, ghsData, Gxht_no, kptzs, Sum_je, Sum_se, jshjXx, kp_hzd_no, kp_tzd_id, NotificationTypeEnums.红字发票数量汇总通知单.ToString()));
                        foreach (var item in DeclarationsCollection)
                        {
                            // Each line is linked to kpid with "26-02" here and "26-03" in the
                            // other branch. The header is saved under the matching
                            // NotificationTypeEnums name.
                            list.Add(_bizLogic.InsertUpdatezzsfpGlKphzd(kpid, item, "26-02"));
                        }
                    }
                    if (MenuTag == NotificationTypeEnums.红字不抵扣开票汇总综合.ToString())
                    {
                        list.Add(_bizLogic.InsertUpdatezzsfpbgKphzd(DataEntity, kpid, rdxx, ghsData, Gxht_no, kptzs, Sum_je, Sum_se, jshjXx, kp_hzd_no, kp_tzd_id, NotificationTypeEnums.红字发票数量汇总综合.ToString()));
                        foreach (var item in DeclarationsCollection)
                        {
                            list.Add(_bizLogic.InsertUpdatezzsfpGlKphzd(kpid, item, "26-03"));
                        }
                    }
                    result = _bizLogic.UserDefineExecute(list);
                    ((InvoiceNotificationViewModel)(RiskControlViewModel.Instence.BaseViewModel)).YscKpHzdData.Add(kpid);

                }
                // On success, the add flag is cleared and the previous page shown. On false, the
                // user stays on this screen with the entered data.
                if (result)
                {
                    RiskControlViewModel.Instence.IsAddAddedValueTaxInvoice = false;
                    RiskControlViewModel.Instence.GoToBackPage();
                }
            }
            catch (Exception ex)
            {
                // Any exception in building or executing the batch is logged under this operation
                // name, and the screen stays open.
                this.OprateLogger(ex, "添加和修改增值税发票");
            }

        }
        #endregion



        /// <summary>
        /// 抬头说验证
        /// </summary>
        public string ChecktzdAllValue()
        {
            // Refreshes the computed fields first, so the checks below see current values.
            CalcAllFieldData();
            StringBuilder sb = new StringBuilder();
            StringBuilder codeSb = new StringBuilder();
            sb.AppendLine("无法选择");
            codeSb.AppendLine("无法选择");
            int checkedCount = 0;//选中条数
            int mismatchCount = 0;//商品编码不一致条数
            // dd is a deferred query over the parent view model's checked rows. It is evaluated
            // again on every Count() and ToList() in the loop.
            IEnumerable<ParentClass> dd = ((InvoiceNotificationViewModel)(RiskControlViewModel.Instence.BaseViewModel)).DeclarationsCollection.Where(s => s.CheckBoxChecked == true);
            foreach (kp_tzd_glxx item in DeclarationsCollection)
            {
                // Every row with a positive Amount counts and has its number appended. After every
                // second such row, a prompt line is added. For example, amounts 5, 0 and 3 give
                // checkedCount 2, with the prompt after the third row.
                if (item.Amount > 0)
                {
                    checkedCount++;
                    sb.AppendLine("该" + item.kp_tzd_no);
                    if (checkedCount % 2 == 0)
                    {
                        sb.AppendLine("请依次进行选择");
                    }
                }
                // With nothing checked in the parent view model, the product-code comparison is
                // skipped for this row.
                if (dd == null || dd.Count() <= 0)
                {
                    continue;
                }
                IEnumerable<ParentClass> ds = dd.ToList().Where(s => s.CheckBoxChecked == true);
                if (ds == null || ds.Count() <= 0)
                {
                    continue;
                }
                // The first checked parent row is cast to ckbgd, and its stored entity to rkd_bgd.
                // Its wzbm_no is compared with this row's code, and each mismatch adds a line
                // quoting the parent's code.
                if (((rkd_bgd)((ckbgd)ds.First()).GetEntityFromDB()).wzbm_no != item.wzbm_no)
                {
                    mismatchCount++;
                    codeSb.AppendLine(string.Format("该{0}上一条抬头说的相关入库单的商品编码为：{1}", item.kp_tzd_no, ((rkd_bgd)((ckbgd)ds.First()).GetEntityFromDB()).wzbm_no));
                }
            }
            // Both builders start with the same header line. Positive-amount rows return sb, plus
            // the mismatch text if there is any. Mismatches alone return codeSb.
            if (checkedCount > 0)
            {
                sb.AppendLine("只能选择一条抬头说包含的入库单对应单品的数量和金额...");
                if (mismatchCount > 0)
                {
                    return sb.ToString() + "请依次进行选择" + codeSb.ToString();
                }
                return sb.ToString();
            }
            if (mismatchCount > 0)
            {
                return codeSb.ToString();
            }
            // An empty string means neither check found anything.
            return "";
        }

        /// <summary>
        /// 清空合计数据
        /// </summary>
        private void ClearSumData()
        {
            // Resets all five totals. CalcAmt uses this when there are no rows.
            Sum_je = 0;
            Sum_se = 0;
            jshjXx = 0;
            jshjDx = "";
            Sum_amt_je = 0;
        }

        /// <summary>
        /// 计算总金额
        /// </summary>
        public void CalcAmt()
        {
            // A null or empty collection clears the totals rather than summing to zero.
            if (DeclarationsCollection == null || DeclarationsCollection.Count <= 0)
            {
                ClearSumData();
                return;
            }
            // Sum_amt_je and Sum_je both sum Amount, while jshjXx sums Amount_Final. Two rows with
            // Amount 100 and 50, tax 13 and 6.5, and Amount_Final 113 and 56.5 give Sum_je 150,
            // Sum_se 19.5 and jshjXx 169.5.
            Sum_amt_je = DeclarationsCollection.Sum(item => item.Amount);
            Sum_je = DeclarationsCollection.Sum(item => item.Amount);
            Sum_se = DeclarationsCollection.Sum(item => item.tax_amount);
            jshjXx = DeclarationsCollection.Sum(item => item.Amount_Final);
            // The total is turned into a string, passed through DoubleReservedDigitToString, and
            // then converted to Chinese wording for jshjDx.
            jshjDx = (string)Utils.NumberConvertToChinese(StaticMethod.DoubleReservedDigitToString(jshjXx.ToString()));
        }




    }
}
