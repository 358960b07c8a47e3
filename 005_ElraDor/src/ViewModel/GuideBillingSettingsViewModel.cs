/*
 * Turns a loaded ZdkpSettingModel into bindable flags and Visibility values for an
 * invoice-interface settings screen, and holds many plain bound options besides. Assigning
 * ZdkpSettingModels is the entry point: its setter reads the model's fields and pushes each result
 * through the public setters below, so their side effects run too. Three pairs are linked.
 * IsHangXin and IsBaiWang act like radio buttons, and so do IsInterface_Zzsfp and
 * IsInterface_Dzfp; IsHaveFob and IsHaveCIF are never both true but may both be false. IsSetting
 * and ZdkpSettingModels can be assigned in either order, because whichever arrives second applies
 * the HangXin or BaiWang choice. Most properties from the email fields down only store a value and
 * raise a change notification.
 */
using System;
using Newtonsoft.Json;
using ElraDor.Helper;
using ElraDor.Model;
using System.Windows;
using ETRIMP_BusinessLogic;
using System.Windows.Input;
using System.Diagnostics;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// 开票接口设置 模型
    /// </summary>
    public class GuideBillingSettingsViewModel : ObservableObject
    {
        /// <summary>
        /// 开票接口设置的全部信息
        /// </summary>
        private ZdkpSettingModel _ZdkpSettingModels;
        /// <summary>
        /// 开票接口设置的全部信息
        /// </summary>
        public ZdkpSettingModel ZdkpSettingModels
        {
            // Returns the last assigned model. All derivation happens in the setter, so reading
            // this never refreshes the flags.
            get { return _ZdkpSettingModels; }
            // value must not be null: whether or not IsSetting is on, the type check below
            // dereferences the model. Each flag is written through its public setter, so linked
            // properties and visibilities update as a side effect, in the order of the blocks
            // below.
            set
            {
                // Stored before any derivation because the checks below read the property back
                // rather than value.
                _ZdkpSettingModels = value;

                #region 是否展示百望的设置
                // Applies only when IsSetting is already true; if IsSetting is set later, its own
                // setter makes the same choice. Only a true is written here, and the other option
                // is cleared by the paired setter.
                if (this.IsSetting)
                {
                    if (this.ZdkpSettingModels.exportxmlways)
                    {
                        //航信金税接口
                        this.IsHangXin = true;
                    }
                    else
                    {
                        //百望接口
                        this.IsBaiWang = true;
                    }
                }
                #endregion

                #region 是否启用类型设置
                // A null or empty type makes IsTypeShow true, which sets FpfpVisbility to Visible;
                // any other text collapses it.
                if (string.IsNullOrEmpty(this.ZdkpSettingModels.type))
                {
                    this.IsTypeShow = true;
                }
                else
                {
                    this.IsTypeShow = false;
                }
                #endregion

                #region 开票接口是税控的还是航信的
                // The comparison is exact and case-sensitive: "true" selects Dzfp, while null,
                // empty, "True" or "1" select Zzsfp. Because one side is always set true and the
                // paired setter clears the other, exactly one interface is selected after every
                // load.
                if (!string.IsNullOrEmpty(this.ZdkpSettingModels.xmlways_zdkp) && this.ZdkpSettingModels.xmlways_zdkp == "true")
                {
                    this.IsInterface_Dzfp = true;//航信
                }
                else
                {
                    this.IsInterface_Zzsfp = true;//税控机
                }
                #endregion

                #region 是否包含规格型号
                // Equals is called on the field itself, so haveggxh, haveFob, haveCIF, fDunit and
                // qyxx_flag must all be non-null; otherwise a NullReferenceException stops the
                // setter part-way, leaving the earlier flags already changed.
                if (this.ZdkpSettingModels.haveggxh.Equals("true"))
                {
                    this.IsHaveGgxh = true;
                }
                else
                {
                    this.IsHaveGgxh = false;
                }
                #endregion

                #region 是否有防伪接口
                // Fob is applied before CIF, so when both fields are "true" the CIF block wins.
                // IsHaveFob(true) first clears CIF and shows the code row, then IsHaveCIF(true)
                // clears Fob and collapses the row. The result is Fob false, CIF true and the row
                // Collapsed.
                if (this.ZdkpSettingModels.haveFob.Equals("true") == true)
                {
                    this.IsHaveFob = true;
                }
                else
                {
                    this.IsHaveFob = false;
                }
                #endregion

                #region 是否有CIF接口
                // A value other than "true" only clears CIF. The row visibility keeps whatever the
                // Fob block above set.
                if (this.ZdkpSettingModels.haveCIF.Equals("true"))
                {
                    this.IsHaveCIF = true;
                }
                else
                {
                    this.IsHaveCIF = false;
                }
                #endregion

                #region 是否有单位的接口
                // Drives only IsFDunit; HaveFDunitTextWarpVisibility is not touched here.
                if (this.ZdkpSettingModels.fDunit.Equals("true"))
                {
                    this.IsFDunit = true;
                }
                else
                {
                    this.IsFDunit = false;
                }
                #endregion

                #region 是否是企业信息类型
                if (this.ZdkpSettingModels.qyxx_flag.Equals("true"))
                {
                    this.IsQyxxType = true;
                }
                else
                {
                    this.IsQyxxType = false;
                }
                #endregion

                // Copied as is, including null, with no parsing.
                this.BwVersion = this.ZdkpSettingModels.bwVersion;//版本

                // The raised name matches the property name "ZdkpSettingModels", so a binding to
                // ZdkpSettingModels is refreshed by this notification.
                RaisePropertyChanged("ZdkpSettingModels");
            }
        }

        /// <summary>
        /// 是否开启的航信接口
        /// </summary>
        private bool _IsHangXin;
        /// <summary>
        /// 是否开启的航信
        /// </summary>
        public bool IsHangXin
        {
            get
            {
                return _IsHangXin;
            }
            // One half of a radio pair with IsBaiWang. A true value writes the field and then sets
            // IsBaiWang false. A false value is refused while this option is on and BaiWang is
            // off, so once one option is chosen the pair can't end with neither. Example: with
            // HangXin on and BaiWang off, setting false keeps true.
            set
            {
                if (value == true)
                {
                    this._IsHangXin = true;
                    // This call has to come after the field write. IsBaiWang's guard keeps BaiWang
                    // on unless HangXin's field is already true, so calling it first would leave
                    // both options true.
                    this.IsBaiWang = false; //其余的选项就不启用了
                }
                else
                {
                    // If both fields are false, this falls to the else branch and stays false, so
                    // the pair starts with nothing selected until one side is set true.
                    if (this._IsHangXin && !this._IsBaiWang)
                    {
                        //没有启用百望时不能取消
                        this._IsHangXin = true;
                    }
                    else
                    {
                        this._IsHangXin = false;
                    }
                }

                // Raised on every set, including a refused uncheck where the field kept its value.
                this.RaisePropertyChanged("IsHangXin");
            }
        }


        /// <summary>
        /// 是否开启了 百望开票
        /// </summary>
        private bool _IsBaiWang;
        /// <summary>
        /// 是否开启了 百望开票
        /// </summary>
        public bool IsBaiWang
        {
            get
            {
                return _IsBaiWang;
            }
            // Mirrors IsHangXin. A true value writes the field and then clears HangXin; a false
            // value is refused while BaiWang is the only option on.
            set
            {

                if (value == true)
                {
                    this._IsBaiWang = true;
                    // The field is already true, so IsHangXin's guard sees BaiWang on and lets
                    // HangXin clear. Reversing these two lines would leave both true.
                    this.IsHangXin = false; //其余的选项就不启用了;
                }
                else
                {
                    // Both false falls through to false, so a false value only ever clears this
                    // option or keeps it cleared.
                    if (this._IsBaiWang && !this._IsHangXin)
                    {
                        //没有启用航信时不能取消
                        this._IsBaiWang = true;
                    }
                    else
                    {
                        this._IsBaiWang = false;
                    }
                }

                this.RaisePropertyChanged("IsBaiWang");
            }
        }


        /// <summary>
        /// 是否展示百望的设置
        /// </summary>
        private bool _IsSetting;
        /// <summary>
        /// 是否展示百望的设置
        /// </summary>
        public bool IsSetting
        {
            get
            {
                return _IsSetting;
            }
            // Raises no notification of its own. Setting false only stores the value; it neither
            // clears IsHangXin nor IsBaiWang.
            set
            {
                _IsSetting = value;

                if (_IsSetting)
                {
                    // When no model has been assigned yet nothing is chosen here; the
                    // ZdkpSettingModels setter makes the choice when the model arrives.
                    if (this.ZdkpSettingModels != null)
                    {
                        if (this.ZdkpSettingModels.exportxmlways)
                        {
                            //航信金税接口
                            this.IsHangXin = true;
                            // Leaves before the BaiWang assignment; without it, BaiWang would be
                            // set right after and would replace HangXin.
                            return;
                        }

                        // Reached only when exportxmlways is false.
                        this.IsBaiWang = true;
                    }
                }
            }
        }

        /// <summary>
        /// 是否是企业信息类型
        /// </summary>
        private bool _IsQyxxType;
        /// <summary>
        /// 是否是企业信息类型
        /// </summary>
        public bool IsQyxxType
        {
            get
            {
                return _IsQyxxType;
            }
            set
            {
                _IsQyxxType = value;

                RaisePropertyChanged("IsQyxxType");
            }
        }


        /// <summary>
        /// 企业抬头信息
        /// </summary>
        private bool _IsFDunit;
        /// <summary>
        /// 企业抬头信息
        /// </summary>
        public bool IsFDunit
        {
            get
            {
                return _IsFDunit;
            }
            set
            {
                _IsFDunit = value;
                RaisePropertyChanged("IsFDunit");
            }
        }

        /// <summary>
        /// 自返模块是否启用的
        /// </summary>
        private Visibility _FpfpVisbility;
        /// <summary>
        /// 自返模块是否启用的
        /// </summary>
        public Visibility FpfpVisbility
        {
            get
            {
                return _FpfpVisbility;
            }
            // Written by the IsTypeShow setter. A direct write here does not change IsTypeShow, so
            // the two can differ. Until the first write the field holds the enum default,
            // Visibility.Visible.
            set
            {
                _FpfpVisbility = value;
                RaisePropertyChanged("FpfpVisbility");
            }
        }


        /// <summary>
        /// 是否启用类型设置
        /// </summary>
        private bool _IsTypeShow;
        /// <summary>
        /// 是否启用类型设置
        /// </summary>
        public bool IsTypeShow
        {
            get
            {
                return _IsTypeShow;
            }
            // Example: a model with an empty type gives true and Visible; a type of "A" gives
            // false and Collapsed.
            set
            {
                _IsTypeShow = value;
                if (_IsTypeShow)
                {
                    //显示
                    this.FpfpVisbility = Visibility.Visible;
                }
                else
                {
                    //不显示
                    this.FpfpVisbility = Visibility.Collapsed;
                }
                // The FpfpVisbility notification has already been raised above, before this one.
                RaisePropertyChanged("IsTypeShow");
            }
        }


        /// <summary>
        /// 错误实体
        /// </summary>
        private ZdkpSettingErrorEntity errorEntity;
        /// <summary>
        /// 错误实体
        /// </summary>
        public ZdkpSettingErrorEntity ErrorEntity
        {
            get
            {
                return this.errorEntity;
            }
            set
            {
                this.errorEntity = value;
                //系统属性通知
                this.RaisePropertyChanged("ErrorEntity");
            }
        }

      
        /// <summary>
        /// 开票接口是税控的
        /// </summary>
        private bool _IsInterface_Zzsfp;
        /// <summary>
        /// 开票接口是税控的
        /// </summary>
        public bool IsInterface_Zzsfp
        {
            get
            {
                return _IsInterface_Zzsfp;
            }
            // Same radio pattern as IsHangXin, paired with IsInterface_Dzfp. Unlike that pair, a
            // model load always sets one side true.
            set
            {
                if (value == true)
                {
                    _IsInterface_Zzsfp = true;

                    // This comes after the field write so Dzfp's guard sees Zzsfp on and clears
                    // Dzfp; in the other order both could stay true.
                    this.IsInterface_Dzfp = false;
                }
                else
                {
                    // Refuses to uncheck the only selected interface. Example: Zzsfp on, Dzfp off,
                    // setting false keeps true and still notifies.
                    if (_IsInterface_Zzsfp && !this._IsInterface_Dzfp)
                    {
                        //没有用航信的就不能取消
                        _IsInterface_Zzsfp = true;
                    }
                    else
                    {
                        _IsInterface_Zzsfp = false;
                    }
                }

                RaisePropertyChanged("IsInterface_Zzsfp");
            }
        }

        /// <summary>
        /// 开票接口是航信的
        /// </summary>
        private bool _IsInterface_Dzfp;
        /// <summary>
        /// 开票接口是航信的
        /// </summary>
        public bool IsInterface_Dzfp
        {
            get
            {
                return _IsInterface_Dzfp;
            }
            // Mirror of IsInterface_Zzsfp: true clears the other side, and false is refused while
            // this is the only interface on.
            set
            {
                if (value == true)
                {
                    this._IsInterface_Dzfp = true;

                    // This depends on the field being written first, for the same reason as in the
                    // Zzsfp setter.
                    this.IsInterface_Zzsfp = false;
                }
                else
                {
                    // Both fields false falls through, leaving this one false.
                    if (this._IsInterface_Dzfp && !this._IsInterface_Zzsfp)
                    {
                        //没有用税控的就不能取消
                        this._IsInterface_Dzfp = true;
                    }
                    else
                    {
                        this._IsInterface_Dzfp = false;
                    }
                }
                RaisePropertyChanged("IsInterface_Dzfp");
            }
        }

        /// <summary>
        /// 是否包含规格型号
        /// </summary>
        private bool _IsHaveGgxh;
        /// <summary>
        /// 是否包含规格型号
        /// </summary>
        public bool IsHaveGgxh
        {
            get
            {
                return this._IsHaveGgxh;
            }
            set
            {
                this._IsHaveGgxh = value;
                RaisePropertyChanged("IsHaveGgxh");

            }
        }

        /// <summary>
        /// 百望的版本
        /// </summary>
        private string _BwVersion;
        /// <summary>
        /// 百望的版本
        /// </summary>
        public string BwVersion
        {
            get
            {
                return this._BwVersion;
            }
            set
            {
                this._BwVersion = value;
                RaisePropertyChanged("BwVersion");
            }
        }


        /// <summary>
        /// 是否需要用到防伪接口(自定义)
        /// </summary>
        private bool _IsHaveFob;
        /// <summary>
        /// 是否有防伪接口
        /// </summary>
        public bool IsHaveFob
        {
            get
            {
                return _IsHaveFob;
            }
            // Unlike the interface pairs, unchecking is never refused here, so Fob and CIF may
            // both be false. The code row is shown only while Fob is on.
            set
            {
                if (value == true)
                {
                    this._IsHaveFob = true;
                    //有防伪接口就不用CIF接口
                    this.IsHaveCIF = false;
                    //有防伪接口 那么抬头的授权防伪码 就能够设置
                    this.HaveFobTextWarpVisibility = Visibility.Visible;
                }
                else
                {
                    // Collapsed before the field changes; both notifications are raised within
                    // this call.
                    this.HaveFobTextWarpVisibility = Visibility.Collapsed;
                    this._IsHaveFob = false;
                }
                RaisePropertyChanged("IsHaveFob");
            }
        }


        /// <summary>
        /// 有防伪接口中的是否有CIF接口
        /// </summary>
        private bool _IsHaveCIF;
        /// <summary>
        /// 有防伪接口中的是否有CIF接口
        /// </summary>
        public bool IsHaveCIF
        {
            get
            {
                return _IsHaveCIF;
            }
            set
            {
                if (value == true)
                {
                    // IsHaveFob(false) below already collapses the code row; its setter does not
                    // call back into this one, so no loop occurs.
                    this._IsHaveCIF = true;
                    //有cif接口 那么就不用防伪接口 抬头的授权防伪码也不能设置
                    IsHaveFob = false;
                    this.HaveFobTextWarpVisibility = Visibility.Collapsed;
                }
                else
                {
                    // A false value leaves IsHaveFob and the code row as they are; it does not
                    // turn Fob back on.
                    this._IsHaveCIF = false;
                }
                RaisePropertyChanged("IsHaveCIF");
            }
        }


        /// <summary>
        /// 抬头的授权防伪码 选择 
        /// </summary>
        private Visibility _HaveFobTextWarpVisibility;
        /// <summary>
        /// 抬头的授权防伪码 选择 
        /// </summary>
        public Visibility HaveFobTextWarpVisibility
        {
            get
            {
                return _HaveFobTextWarpVisibility;
            }
            // Normally written by the IsHaveFob and IsHaveCIF setters. A direct write here does
            // not change either flag.
            set
            {
                _HaveFobTextWarpVisibility = value;
                RaisePropertyChanged("HaveFobTextWarpVisibility");
            }
        }

        /// <summary>
        /// 抬头的单位授权防伪码 选择 
        /// </summary>
        private Visibility _HaveFDunitTextWarpVisibility;
        /// <summary>
        /// 抬头的单位授权防伪码 选择 
        /// </summary>
        public Visibility HaveFDunitTextWarpVisibility
        {
            get
            {
                return _HaveFDunitTextWarpVisibility;
            }
            // Nothing in this class writes this, so it stays at the enum default,
            // Visibility.Visible, until a caller sets it.
            set
            {
                _HaveFDunitTextWarpVisibility = value;
                RaisePropertyChanged("HaveFDunitTextWarpVisibility");
            }
        }
        /// <summary>
        /// 邮箱设置的界面显示隐藏
        /// </summary>
        private Visibility _ProEmailsVisibility;
        /// <summary>
        /// 邮箱设置的界面显示隐藏
        /// </summary>
        public Visibility ProEmailsVisibility
        {
            get
            {
                return _ProEmailsVisibility;
            }
            // Like HaveFDunitTextWarpVisibility, this is only set from outside, and starts as
            // Visible.
            set
            {
                _ProEmailsVisibility = value;
                RaisePropertyChanged("ProEmailsVisibility");
            }
        }
        /// <summary>
        /// 邮箱服务器
        /// </summary>
        private string emailServerName;
        /// <summary>
        /// 邮箱服务器
        /// </summary>
        public string EMailServerName
        {
            get { return emailServerName; }
            // Stored exactly as given, with no trimming or format check; the same holds for the
            // other email fields below.
            set
            {
                emailServerName = value;
                RaisePropertyChanged("EMailServerName");
            }

        }
        /// <summary>
        /// 邮件发件人地址
        /// </summary>
        private string eMailFromAddress;
        /// <summary>
        /// 邮件发件人地址
        /// </summary>
        public string EMailFromAddress
        {
            get { return eMailFromAddress; }
            set
            {
                eMailFromAddress = value;
                RaisePropertyChanged("EMailFromAddress");
            }
        }

        /// <summary>
        /// 邮件的发件人登录名
        /// </summary>
        private string eMailFromUserName;
        /// <summary>
        /// 邮件的发件人登录名
        /// </summary>
        public string EMailFromUserName
        {
            get { return eMailFromUserName; }
            set
            {
                eMailFromUserName = value;
                RaisePropertyChanged("EMailFromUserName");
            }
        }
        /// <summary>
        /// 邮件的发件人登录密码
        /// </summary>
        private string eMailFromPassword;
        /// <summary>
        /// 邮件的发件人登录密码
        /// </summary>
        public string EMailFromPassword
        {
            get { return eMailFromPassword; }
            // Kept as a plain string property so a view can bind to it, with no transformation
            // here.
            set
            {
                eMailFromPassword = value;
                RaisePropertyChanged("EMailFromPassword");
            }
        }
        /// <summary>
        /// 邮箱设置
        /// </summary>
        public ICommand EmailSettingCommand
        {
            // Each read builds a new RelayCommand, so a binding that re-reads the property gets a
            // different instance every time.
            get
            {
                var res = new RelayCommand(() =>
                {
                    // Hands a fixed web address to Process.Start. Any exception it throws comes
                    // out of the command's execution, not out of this getter.
                    Process.Start("https://lmail.qq.com/login_rtx.html");
                });
                return res;
            }
        }
        /// <summary>
        /// Held as a string despite the Is prefix; nothing here converts it. From here to the end,
        /// each setter only stores its value and raises its own name, even when the value is
        /// unchanged.
        /// </summary>
        private string _IsEnableDelegateEntrust;
        public string IsEnableDelegateEntrust
        {
            get { return _IsEnableDelegateEntrust; }
            set { _IsEnableDelegateEntrust = value; RaisePropertyChanged("IsEnableDelegateEntrust"); }
        }
        /// <summary>
        /// A bool flag with no links to other properties in this class.
        /// </summary>
        private bool _IsGuideBillMSFileProcessFlow;
        public bool IsGuideBillMSFileProcessFlow
        {
            get { return _IsGuideBillMSFileProcessFlow; }
            set { _IsGuideBillMSFileProcessFlow = value; RaisePropertyChanged("IsGuideBillMSFileProcessFlow"); }
        }
        /// <summary>
        /// Free text; no list of allowed values is checked here.
        /// </summary>
        private string _DefaultExpLicenceType;
        public string DefaultExpLicenceType
        {
            get { return _DefaultExpLicenceType; }
            set { _DefaultExpLicenceType = value; RaisePropertyChanged("DefaultExpLicenceType"); }
        }
        /// <summary>
        /// Independent of IsNotNeedContractNo; both can be true at once.
        /// </summary>
        private bool _IsNotNeedApprovalTime;
        public bool IsNotNeedApprovalTime
        {
            get { return _IsNotNeedApprovalTime; }
            set { _IsNotNeedApprovalTime = value; RaisePropertyChanged("IsNotNeedApprovalTime"); }
        }
        private bool _IsNotNeedContractNo;
        public bool IsNotNeedContractNo
        {
            get { return _IsNotNeedContractNo; }
            set { _IsNotNeedContractNo = value; RaisePropertyChanged("IsNotNeedContractNo"); }
        }
        /// <summary>
        /// The BlnWith properties, and NVOCC among them, are all strings, so any parsing into flags
        /// has to happen where they are consumed.
        /// </summary>
        private string _BlnWithCustomOrder;
        public string BlnWithCustomOrder
        {
            get { return _BlnWithCustomOrder; }
            set { _BlnWithCustomOrder = value; RaisePropertyChanged("BlnWithCustomOrder"); }
        }
        private string _BlnWithForwarderOrder;
        public string BlnWithForwarderOrder
        {
            get { return _BlnWithForwarderOrder; }
            set { _BlnWithForwarderOrder = value; RaisePropertyChanged("BlnWithForwarderOrder"); }
        }
        private string _BlnWithBookingNo;
        public string BlnWithBookingNo
        {
            get { return _BlnWithBookingNo; }
            set { _BlnWithBookingNo = value; RaisePropertyChanged("BlnWithBookingNo"); }
        }
        private string _BlnWithWCKY;
        public string BlnWithWCKY
        {
            get { return _BlnWithWCKY; }
            set { _BlnWithWCKY = value; RaisePropertyChanged("BlnWithWCKY"); }
        }
        /// <summary>
        /// Same plain string store as the BlnWith properties around it.
        /// </summary>
        private string _NVOCC;
        public string NVOCC
        {
            get { return _NVOCC; }
            set { _NVOCC = value; RaisePropertyChanged("NVOCC"); }
        }
        private string _BlnWithQty;
        public string BlnWithQty
        {
            get { return _BlnWithQty; }
            set { _BlnWithQty = value; RaisePropertyChanged("BlnWithQty"); }
        }
        private string _BlnWithPack;
        public string BlnWithPack
        {
            get { return _BlnWithPack; }
            set { _BlnWithPack = value; RaisePropertyChanged("BlnWithPack"); }
        }
        private string _BlnWithGW;
        public string BlnWithGW
        {
            get { return _BlnWithGW; }
            set { _BlnWithGW = value; RaisePropertyChanged("BlnWithGW"); }
        }
        private string _BlnWithNW;
        public string BlnWithNW
        {
            get { return _BlnWithNW; }
            set { _BlnWithNW = value; RaisePropertyChanged("BlnWithNW"); }
        }
        private string _BlnWithCBM;
        public string BlnWithCBM
        {
            get { return _BlnWithCBM; }
            set { _BlnWithCBM = value; RaisePropertyChanged("BlnWithCBM"); }
        }
        /// <summary>
        /// The GWU, NWU and CBMU variants are stored separately from BlnWithGW, BlnWithNW and
        /// BlnWithCBM; setting one does not change its partner.
        /// </summary>
        private string _BlnWithGWU;
        public string BlnWithGWU
        {
            get { return _BlnWithGWU; }
            set { _BlnWithGWU = value; RaisePropertyChanged("BlnWithGWU"); }
        }
        private string _BlnWithNWU;
        public string BlnWithNWU
        {
            get { return _BlnWithNWU; }
            set { _BlnWithNWU = value; RaisePropertyChanged("BlnWithNWU"); }
        }
        private string _BlnWithCBMU;
        public string BlnWithCBMU
        {
            get { return _BlnWithCBMU; }
            set { _BlnWithCBMU = value; RaisePropertyChanged("BlnWithCBMU"); }
        }
        private string _BlnWithMOT;
        public string BlnWithMOT
        {
            get { return _BlnWithMOT; }
            set { _BlnWithMOT = value; RaisePropertyChanged("BlnWithMOT"); }
        }
        /// <summary>
        /// Starts with a new instance, so bindings see a non-null model until a caller assigns
        /// null.
        /// </summary>
        private GuideBillingOptionModel _GuideBillingModel = new GuideBillingOptionModel();
        public GuideBillingOptionModel GuideBillingModel
        {
            // Replacing the whole model raises only GuideBillingModel; changes inside the model
            // raise nothing here.
            get { return _GuideBillingModel; }
            set { _GuideBillingModel = value; RaisePropertyChanged("GuideBillingModel"); }
        }
        /// <summary>
        /// The IsCheck flags are independent bools; none clears another.
        /// </summary>
        private bool _IsCheckBrand;
        public bool IsCheckBrand
        {
            get { return _IsCheckBrand; }
            set { _IsCheckBrand = value; RaisePropertyChanged("IsCheckBrand"); }
        }
        private bool _IsCheckElement;
        public bool IsCheckElement
        {
            get { return _IsCheckElement; }
            set { _IsCheckElement = value; RaisePropertyChanged("IsCheckElement"); }
        }
        private bool _IsCheckGoodsName;
        public bool IsCheckGoodsName
        {
            get { return _IsCheckGoodsName; }
            set { _IsCheckGoodsName = value; RaisePropertyChanged("IsCheckGoodsName"); }
        }
        private bool _IsCheckModel;
        public bool IsCheckModel
        {
            get { return _IsCheckModel; }
            set { _IsCheckModel = value; RaisePropertyChanged("IsCheckModel"); }
        }
        private bool _IsCheckSpec;
        public bool IsCheckSpec
        {
            get { return _IsCheckSpec; }
            set { _IsCheckSpec = value; RaisePropertyChanged("IsCheckSpec"); }
        }
        private bool _IsCheckUnit;
        public bool IsCheckUnit
        {
            get { return _IsCheckUnit; }
            set { _IsCheckUnit = value; RaisePropertyChanged("IsCheckUnit"); }
        }
        /// <summary>
        /// IsMergeAll and IsNotMerge are separate fields; unlike the pairs above, nothing here
        /// keeps them exclusive.
        /// </summary>
        private bool _IsMergeAll;
        public bool IsMergeAll
        {
            get { return _IsMergeAll; }
            set { _IsMergeAll = value; RaisePropertyChanged("IsMergeAll"); }
        }
        private bool _IsNoSeparator;
        public bool IsNoSeparator
        {
            get { return _IsNoSeparator; }
            set { _IsNoSeparator = value; RaisePropertyChanged("IsNoSeparator"); }
        }
        /// <summary>
        /// Not linked to IsCheckGoodsName, so both can be true at the same time.
        /// </summary>
        private bool _IsNotCheckGoodsName;
        public bool IsNotCheckGoodsName
        {
            get { return _IsNotCheckGoodsName; }
            set { _IsNotCheckGoodsName = value; RaisePropertyChanged("IsNotCheckGoodsName"); }
        }
        private bool _IsNotMerge;
        public bool IsNotMerge
        {
            get { return _IsNotMerge; }
            set { _IsNotMerge = value; RaisePropertyChanged("IsNotMerge"); }
        }
        /// <summary>
        /// The three IsTransmitTo flags are independent; any number of them can be on.
        /// </summary>
        private bool _IsTransmitToFirstBase;
        public bool IsTransmitToFirstBase
        {
            get { return _IsTransmitToFirstBase; }
            set { _IsTransmitToFirstBase = value; RaisePropertyChanged("IsTransmitToFirstBase"); }
        }
        private bool _IsTransmitToOtherBase;
        public bool IsTransmitToOtherBase
        {
            get { return _IsTransmitToOtherBase; }
            set { _IsTransmitToOtherBase = value; RaisePropertyChanged("IsTransmitToOtherBase"); }
        }
        private bool _IsTransmitToSecondBase;
        public bool IsTransmitToSecondBase
        {
            get { return _IsTransmitToSecondBase; }
            set { _IsTransmitToSecondBase = value; RaisePropertyChanged("IsTransmitToSecondBase"); }
        }
        /// <summary>
        /// Free text that IsNoSeparator neither reads nor clears; an empty or null value is stored
        /// as given.
        /// </summary>
        private string _SpecSeparator;
        public string SpecSeparator
        {
            get { return _SpecSeparator; }
            set { _SpecSeparator = value; RaisePropertyChanged("SpecSeparator"); }
        }
    }
}
