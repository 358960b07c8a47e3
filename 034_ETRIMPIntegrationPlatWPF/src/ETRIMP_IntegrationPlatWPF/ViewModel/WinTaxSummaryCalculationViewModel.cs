/*
 * Backs a dialog where the user enters a tax refund calculation entity and confirms it. The
 * confirm command first rejects a negative qmldse. When IsNoYBRZXGMNSRRD is false, it also asks
 * the user before accepting a value above sq_qmldse. If accepted, it stores the result of
 * CommonFunctions.GetCopyObject in GlobalSystemParam.CommonTshzCalEntiy and closes the window. The
 * caller should set sq_qmldse, SqymText and IsNoYBRZXGMNSRRD before the user confirms, because the
 * check reads them.
 */
using System;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using Entities.SC;
using System.Windows;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class WinTaxSummaryCalculationViewModel : ObservableObject
    {
        #region 基本字段

        private TshzCalEntity tshzCalEntity;

        /// <summary>
        /// 退税计算实体
        /// </summary>
        public TshzCalEntity TshzCalEntitys
        {
            get { return tshzCalEntity; }
            set
            {
                tshzCalEntity = value;
                RaisePropertyChanged("TshzCalEntitys");
            }
        }

        /// <summary>
        /// 退税计算错误实体
        /// </summary>
        private TshzCalErrorEntity tshzCalErrorEntity;

        /// <summary>
        /// 退税计算错误实体
        /// </summary>
        public TshzCalErrorEntity TshzCalErrorEntitys
        {
            get { return tshzCalErrorEntity; }
            set
            {
                tshzCalErrorEntity = value;

                RaisePropertyChanged("TshzCalErrorEntitys");
            }
        }

        /// <summary>
        /// 错误提示光子
        /// </summary>
        private string errorText;

        /// <summary>
        /// 错误提示光子
        /// </summary>
        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;

                RaisePropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// 失败原因
        /// </summary>
        private string sqymText;


        /// <summary>
        /// 失败原因
        /// </summary>
        public string SqymText
        {
            get { return sqymText; }
            set
            {
                sqymText = value;
                RaisePropertyChanged("SqymText");
            }
        }

        /// <summary>
        /// 申报月份
        /// </summary>
        private string sbYm;

        /// <summary>
        /// 申报月份
        /// </summary>
        public string SbYm
        {
            get { return sbYm; }
            // Unlike most properties here, this setter raises no change notification, so bindings
            // are not refreshed when code assigns it.
            set { sbYm = value; }
        }

       /// <summary>
       /// 调整限额
       /// </summary>
        decimal _sq_qmldse = 0;

        /// <summary>
        /// 调整限额
        /// </summary>
       public decimal sq_qmldse
        {
            get { return _sq_qmldse; }
            // Also raises no notification; it stays 0 unless set, so with the check active any
            // positive qmldse triggers the prompt.
            set { _sq_qmldse = value; }
        }

       /// <summary>
       /// 是否超申请额
       /// </summary>
       private bool isNoYBRZXGMNSRRD;

       /// <summary>
       /// 是否超申请额
       /// </summary>
       public bool IsNoYBRZXGMNSRRD
       {
           get { return isNoYBRZXGMNSRRD; }
           set 
           { 
               isNoYBRZXGMNSRRD = value;
               RaisePropertyChanged("IsNoYBRZXGMNSRRD");
           }
       }
        #endregion

        public WinTaxSummaryCalculationViewModel()
        {
            ErrorText = "";
            SqymText = "";
            // Starting true means the limit comparison in _OkAction is skipped unless the caller
            // sets this to false.
            IsNoYBRZXGMNSRRD = true;
            //初始化申请退（免）税计算实体
            TshzCalEntitys = new TshzCalEntity();
            //初始化 企业退（免）税 错误实体
            TshzCalErrorEntitys = new TshzCalErrorEntity();
        }

        #region 命令

        /// <summary>
        /// Setting DialogResult to false closes a window opened with ShowDialog and reports
        /// cancellation to the caller.
        /// </summary>
        private static Action<Window> _CancelAction = c =>
        {
            c.DialogResult = false;
        };

        /// <summary>
        /// “关闭”命令
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                // Each read of this property builds a new RelayCommand around the same shared
                // static action.
                return new RelayCommand<Window>(_CancelAction);
            }
        }

        public RelayCommand<Window> QrduBtnCommand
        {
            get
            {
                return new RelayCommand<Window>(_OkAction);
            }
        }

        /// <summary>
        /// 确认按钮操作
        /// </summary>
        /// <param name="b"></param>
        private void _OkAction(Window b)
        {
            bool isAdd;
            try
            {
                // Only negatives are rejected; zero passes. For -5, the error flag is set, the
                // message is shown, and the window stays open.
                if (TshzCalEntitys.qmldse < 0)
                {
                    TshzCalErrorEntitys.qmldse = true;
                    ErrorText = "请输入正整数";
                    return;
                }
                // Clears a flag left by an earlier failed attempt, so a corrected value no longer
                // shows as an error.
                TshzCalErrorEntitys.qmldse = false;
                if (!IsNoYBRZXGMNSRRD)
                {
                    // Example: qmldse 1200 against sq_qmldse 1000 prompts the user; choosing
                    // Cancel returns with the window open and the global entity unchanged.
                    if (TshzCalEntitys.qmldse > sq_qmldse)
                    {
                        isAdd = ETRIMP_MessageBoxWPF.Show(null, "已超过出口足额开票免抵退税最小限额" + TshzCalEntitys.qmldse + "," + SqymText + ",调整限额为" + sq_qmldse + ",是否设置为延期申报？", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel).Value;


                        if (isAdd == false)
                        {
                            return;

                        }
                    }
                }
                // The stored value is whatever GetCopyObject returns, not the instance bound to
                // the form.
                GlobalSystemParam.CommonTshzCalEntiy = CommonFunctions.GetCopyObject(TshzCalEntitys);

             
                // This is reached only after validation and, when required, the user's
                // confirmation.
                b.DialogResult = true;
            }
            catch (Exception ex)
            {
                // Any exception is logged under this label, and the dialog closes as cancelled.
                CommonFunctions.WriteExceptionLog(ex, "企业退（免）税试算登录");
                b.DialogResult = false;
            }
        }
        #endregion
    }

}
