/*
 * Partial WPF view model for an invoice notice form. It exposes buyer and seller address, phone
 * and bank text as bindable properties, and it exposes the form's commands. The constructor loads
 * field definitions from XML. Initial fills the address and bank text from the first enterprise
 * record and the supplier row matching ghs_id, and it totals the detail lines. InitUIVisible
 * switches a set of visibility and enable flags by CurrentStatus. Set CurrentStatus (and MenuTag)
 * before calling Initial or InitUIVisible, because both branch on them.
 */
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using LannoRel.Model;
using SeldaLix;
using Entities.PlatFormEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LannoRel.ViewModel
{
    public partial class AddedValuetaxKpTzdViewModel : AddUpdBaseVM
    {
        #region 绑定属性
        /// <summary>
        /// 将购买方信息临时存储下来
        /// </summary>
        public string ghsName { get { return _ghsName; } set { _ghsName = value; OnPropertyChanged("ghsName"); } }
        /// <summary>
        /// 购买方税号
        /// </summary>
        public string ghs_Nsrdj_no { get { return _ghsNsrdjNo; } set { _ghsNsrdjNo = value; OnPropertyChanged("ghs_Nsrdj_no"); } }
        /// <summary>
        /// 购买方地址电话
        /// </summary>
        public string AddressPhone { get { return _addressPhone; } set { _addressPhone = value; OnPropertyChanged("AddressPhone"); } }
        /// <summary>
        /// 购买方银行账号
        /// </summary>
        public string KhhAndNumber { get { return _khhAndNumber; } set { _khhAndNumber = value; OnPropertyChanged("KhhAndNumber"); } }
        /// <summary>
        /// 销方地址电话
        /// </summary>
        public string XfAddressPhone { get { return _xfAddressPhone; } set { _xfAddressPhone = value; OnPropertyChanged("XfAddressPhone"); } }
        /// <summary>
        /// 销方银行账号
        /// </summary>
        public string XfKhhAndNumber { get { return _xfKhhAndNumber; } set { _xfKhhAndNumber = value; OnPropertyChanged("XfKhhAndNumber"); } }
        #endregion

        #region 属性、命令绑定方法
        #region 全选
        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                // Each read of the property builds a new RelayCommand around the same method, so
                // bindings get a fresh command object every time.
                return new RelayCommand(IsAllSelectChanged);
            }
        }
        #endregion

        #region 带有删除功能的版本
        /// <summary>
        /// 带有删除功能的版本
        /// </summary>
        public ICommand BtnDeleteCommand
        {
            get
            {
                return new RelayCommand(IsAllSelectInvoiceRed);
            }
        }
        #endregion

        #region 带有修改功能的版本
        /// <summary>
        /// 带有修改功能的版本
        /// </summary>
        public ICommand BtnModifyCommand
        {
            get
            {
                return new RelayCommand<object>(DoubleClickItemCommodityInfoAction);
            }
        }
        #endregion

        #region 带有取消和保存功能的按钮
        /// <summary>
        /// 带有取消和保存功能的按钮
        /// </summary>
        public ICommand Save2Command
        {
            get
            {
                // Saving is routed through Load with the hosting window as the parameter.
                return new RelayCommand<Window>(Load);
            }
        }
        #endregion

        #region 带有取消和保存功能的按钮
        /// <summary>
        /// Cancels the 2 command.
        /// </summary>
        /// <value>The cancel 2 command.</value>
        public ICommand Cancel2Command
        {
            get
            {
                // The delegate is cached in _cancelAction on first use, but a new RelayCommand
                // wrapping it is still built on every read.
                return new RelayCommand<Window>(_cancelAction ?? (_cancelAction = delegate (Window window)
                {
                    // Setting DialogResult to false closes a window opened with ShowDialog and
                    // reports cancellation to the caller.
                    window.DialogResult = false;
                }));
            }
        }
        #endregion

        #region 失去焦点事件
        public ICommand LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(TextBox_TextChanged);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public AddedValuetaxKpTzdViewModel()
        {
            // Field metadata is looked up by this type's name together with the view's full name,
            // and the result is stored in _filedsInfo for the other members of the class.
            _filedsInfo = _bizLogicXml.LoadEntitiesDictionary(this.GetType().Name, "LannoRel.ViewModel.AddedValuetaxKpTzdView");
        }

        #region 初始化页面
        /// <summary>
        /// 初始化页面
        /// </summary>
        public void Initial()
        {
            try
            {
                // ErrorEntity is reset on every call, so errors from a previous load do not carry
                // over.
                ErrorEntity = new AddedValueTaxInvoiceEntity();
                // The result is queried before the status check but is only used in Add and
                // Modify, and only its first row is read.
                IList<EnterpriceRDXXEntity> enterpriceRDXXEntities = _bizLogic.QueryData<EnterpriceRDXXEntity>("", "");
                // In Look and Audit the address and bank text is not filled here and keeps
                // whatever values it already had.
                if (CurrentStatus == CurrentStatus.Add || CurrentStatus == CurrentStatus.Modify)
                {
                    if (enterpriceRDXXEntities != null && enterpriceRDXXEntities.Count > 0)
                    {
                        rdxx = enterpriceRDXXEntities[0];
                        // The phone comes first and the address second. The supplier text at 160
                        // uses the opposite order.
                        AddressPhone = string.Concat(rdxx.tel, System.Environment.NewLine, rdxx.Address);
                        KhhAndNumber = string.Concat(rdxx.bank_Name, System.Environment.NewLine, rdxx.bank_account);
                    }
                    // Single quotes in ghs_id are doubled before it is placed in the filter
                    // string, and a null ghs_id becomes an empty string.
                    IList<ghs> data = _bizLogic.QueryData<ghs>("", " and guid='" + (ghs_id ?? string.Empty).Replace("'", "''") + "' ");
                    if (data != null && data.Count > 0)
                    {
                        this.ghsData = data[0];
                        // When new_tel is blank, XfAddressPhone is left unchanged, even though the
                        // bank text below is still overwritten.
                        if (!string.IsNullOrWhiteSpace(ghsData.new_tel))
                        {
                            XfAddressPhone = string.Concat(ghsData.new_address, System.Environment.NewLine, ghsData.new_tel);
                        }
                        XfKhhAndNumber = string.Concat(ghsData.new_bank_name, System.Environment.NewLine, ghsData.new_bank_account);
                    }
                }
                if (DeclarationsCollection != null && DeclarationsCollection.Count > 0)
                {
                    // With an empty or null collection the totals are not recomputed and keep
                    // their earlier values.
                    Sum_amt_je = DeclarationsCollection.Sum(z => z.je);
                    jshjXx = DeclarationsCollection.Sum(z => z.jshjXx);
                    // The decimal total is converted to double before being turned into the
                    // uppercase Chinese currency text.
                    jshjDx = NumberToChinese.SmallToBigCurrency((double)jshjXx);
                }
                // These calls run whatever the status and whether or not there are detail lines.
                CalcAmt();
                ClearCheckBox();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so any properties assigned before the
                // failure keep their new values.
                LogWriter.WriteException_Txt(ex, "加载数据时出错");
            }
        }
        #endregion

        #region 根据状态初始化页面的可见性
        /// <summary>
        /// 根据状态初始化页面的可见性
        /// </summary>
        public void InitUIVisible()
        {
            // Each case sets only some of the flags. Flags a case does not touch keep their
            // previous values, and a status not listed changes nothing.
            CurrentStatus currentStatus = CurrentStatus;
            switch (currentStatus)
            {
                // Add is the only case that sets UnitEnable to false, keeps Fp_noEnable off and
                // collapses both invoice areas.
                case CurrentStatus.Add:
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
                    break;

                // Viewing hides the buttons, checkboxes and amount columns but keeps the total
                // visible.
                case CurrentStatus.Look:
                    Fp_noVisible = true;
                    BtnVisible = false;
                    CheckBoxVisible = false;
                    BgdVisible = false;
                    JeVisible = false;
                    Fp_noEnable = false;
                    JshjVisible = true;
                    break;

                // Modify, unlike Add, enables editing of Fp_no and the unit, and shows the invoice
                // area.
                case CurrentStatus.Modify:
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
                    // Only the TrdbkpTzd menu hides the Hztx invoice area and the Tsl column in
                    // Modify. All other menus show them.
                    if (MenuTag != Define_MenuTag.TrdbkpTzd)
                    {
                        InvoiceHztxVisibility = Visibility.Visible;
                        TslVisible = true;
                    }
                    else
                    {
                        InvoiceHztxVisibility = Visibility.Collapsed;
                        TslVisible = false;
                    }
                    break;

                // Audit only hides the quantity columns and shows Fp_no, leaving the other flags
                // as they were.
                case CurrentStatus.Audit:
                    TslVisible = false;
                    ZslVisible = false;
                    DqslVisible = false;
                    KkslVisible = false;
                    Fp_noVisible = true;
                    break;
            }
        }
        #endregion
    }
}
