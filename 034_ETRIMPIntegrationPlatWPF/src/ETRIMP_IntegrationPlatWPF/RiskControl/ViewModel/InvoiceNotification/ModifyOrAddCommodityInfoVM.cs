/*
 * Edits a single kp_tzd_glxx commodity line in a modal dialog and hands the result back to the
 * invoice notification view model. The constructor loads per-field metadata that LostFocusCommond
 * uses to format decimals typed into text boxes. Each text box event first validates the value
 * through the base CheckValue and then recomputes the derived money fields in CalculatePriAndAmt.
 * Save2Command runs CheckAllValue, which rebuilds DataGridOneItemsSource with one message per
 * failing field; only an empty list lets the values be copied into
 * ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection and the dialog close
 * with a true result.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using DradaZo;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    public class ModifyOrAddCommodityInfoVM : AddUpdBaseVM
    {
        #region 字段

        /// <summary>
        /// Business-logic helper; the constructor uses it once to load the field dictionary.
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic = new RiskControlBizLogic();

        protected List<string> listColNames = null;
        private Visibility _InvoiceVisibility = System.Windows.Visibility.Collapsed;
        private Visibility _InvoiceHztxVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// Starts as an empty object so validation and CalculatePriAndAmt can read its members
        /// before any item is assigned; assigning null here would make both throw when they
        /// dereference it.
        /// </summary>
        kp_tzd_glxx _BottomDoubleSelectItemKp_tzd = new kp_tzd_glxx();
        /// <summary>
        /// Holds one flag per field, set by CheckAllValue; a new instance is created on each check
        /// so flags from an earlier run never linger.
        /// </summary>
        private AddedValueTaxInvoiceEntity _ErrorEntity = null;
        private bool isInital = false;

        #endregion

        #region 属性
        /// <summary>
        /// Exposes the isInital flag without raising property-changed, so bindings to it are not
        /// refreshed when it changes.
        /// </summary>
        public bool _isInital
        {
            get
            {
                return isInital;
            }
            set
            {
                isInital = value;
                
            }
        }
        /// <summary>
        /// Both visibility properties start Collapsed and raise change notification on every set,
        /// even when the value is unchanged.
        /// </summary>
        public Visibility InvoiceVisibility
        {
            get { return _InvoiceVisibility; }
            set { _InvoiceVisibility = value; RaisePropertyChanged("InvoiceVisibility"); }
        }
        public Visibility InvoiceHztxVisibility
        {
            get { return _InvoiceHztxVisibility; }
            set { _InvoiceHztxVisibility = value; RaisePropertyChanged("InvoiceHztxVisibility"); }
        }

        /// <summary>
        /// The line being edited; its setter notifies the view only when the whole item is
        /// replaced, while setting its members, as CalculatePriAndAmt does, raises no notification
        /// from this property.
        /// </summary>
        public kp_tzd_glxx BottomDoubleSelectItemKp_tzd
        {
            get
            {
                return _BottomDoubleSelectItemKp_tzd;
            }
            set
            {
                _BottomDoubleSelectItemKp_tzd = value;
                RaisePropertyChanged("BottomDoubleSelectItemKp_tzd");
            }
        }
        public AddedValueTaxInvoiceEntity ErrorEntity
        {
            get
            {
                return _ErrorEntity;
            }
            set
            {
                _ErrorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        #endregion

        #region 构造函数

        public ModifyOrAddCommodityInfoVM()
            : base()
        {
            // The base metadata is set before the dictionary load because EntityName is passed to
            // it below.
            base.TableName = "对应费用";
            base.EntityName = "ENTITY_NAME";
            base.KeyFiled = "KEY_FIELD";

            // Keys of this dictionary are looked up by TextBox name in LostFocusCommond, so each
            // numeric text box must be named after a field present here.
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(base.EntityName, "kp_tzd_glxx");
        }
        #endregion

        #region 命令

        public ICommand Save2Command
        {
            get
            {
                // A new command is created on each get; the parameter is the dialog window itself,
                // and a null window makes the command do nothing.
                return new RelayCommand<Window>(b =>
                {
                    if (b != null)
                    {
                        // Validation fills DataGridOneItemsSource; any message keeps the dialog
                        // open and shows the error grid instead of saving.
                        this.CheckAllValue();
                        if (this.DataGridOneItemsSource.Count > 0)
                        {
                            this.IsDataGridVisibility = true;
                            return;
                        }
                        // Copies each edited field one by one into the parent view model's shared
                        // item, so the parent sees the edit in its own object rather than
                        // receiving this item.
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.cmname = this.BottomDoubleSelectItemKp_tzd.cmname;
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.ggxh = this.BottomDoubleSelectItemKp_tzd.ggxh;
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.unit = this.BottomDoubleSelectItemKp_tzd.unit;
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.amt = this.BottomDoubleSelectItemKp_tzd.amt;
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.pri = this.BottomDoubleSelectItemKp_tzd.pri;
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.je = this.BottomDoubleSelectItemKp_tzd.je;
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.sl = this.BottomDoubleSelectItemKp_tzd.sl;
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.se = this.BottomDoubleSelectItemKp_tzd.se;
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.tsl = this.BottomDoubleSelectItemKp_tzd.tsl;
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.tse = this.BottomDoubleSelectItemKp_tzd.tse;
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.jghj = this.BottomDoubleSelectItemKp_tzd.jghj;
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.uuid = this.BottomDoubleSelectItemKp_tzd.uuid;
                        ModifyOrAddSCInvoiceNotificationJSVM.instance.BottomSelectItmCollection.kp_tzd_id = this.BottomDoubleSelectItemKp_tzd.kp_tzd_id;
                        // Setting DialogResult to true closes a window shown with ShowDialog and
                        // returns true to the caller; it happens only after every field is copied.
                        b.DialogResult = new bool?(true);
                    }
                });
            }
        }
        public ICommand Cancel2Command
        {
            get
            {
                return new RelayCommand<Window>(delegate(Window b)
                {
                    if (b != null)
                    {
                        // Closing without a DialogResult makes ShowDialog return false, and
                        // nothing is copied back.
                        b.Close();
                    }
                });
            }
        }

        public ICommand LostFocusCommond
        {
            get
            {
                // Bound to text box events, including TextChanged as checked below; parameters
                // whose sender is not a TextBox are ignored.
                return new RelayCommand<ExCommandParameter>(b =>
                {
                    #region b
                    try
                    {
                        if (b.Sender is TextBox)
                        {
                            TextBox textBox = (TextBox)b.Sender;

                            // The trimmed text is checked first; derived fields are recalculated
                            // only when the base CheckValue accepts the value, so an invalid entry
                            // leaves je, se, jghj and tse as they were.
                            if (CheckValue(textBox.Name, textBox.Text.Trim(), false, null, false))
                            {
                                CalculatePriAndAmt(textBox.Name, textBox.Text.Trim());
                            }

                            // Formatting applies only to TextChanged events, not to other events
                            // routed here.
                            if (b.EventArgs.GetType() == typeof(TextChangedEventArgs))
                            {
                                // The field's metadata, looked up by the text box name, decides
                                // how the number is formatted.
                                string txt = FormatDecimal(textBox.Text, _filedsInfo[textBox.Name]);

                                // Text is reassigned only when formatting changes it, so the
                                // TextChanged raised by the assignment finds the text already
                                // formatted and does not set it again.
                                if (!txt.Equals(textBox.Text))
                                {
                                    textBox.Text = txt;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception is logged and swallowed so a bad entry does not break the
                        // dialog.
                        CommonFunctions.WriteExceptionLog(ex, "RiskControl.ViewModel.InvoiceNotification.ModifyOrAddCommodityInfoVM.LostFocusCommond");
                    }
                    #endregion
                });
            }
        }
        #endregion
        #region 公共方法

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {

        }

        /// <summary>
        /// 提交
        /// </summary>
        protected override void Submit()
        {

        }

        /// <summary>
        /// 校验所有数据
        /// </summary>
        protected override void CheckAllValue()
        {
            // Each check starts from a fresh error entity and an empty message list so results
            // from the previous save attempt do not remain.
            ErrorEntity = new AddedValueTaxInvoiceEntity();
            DataGridOneItemsSource.Clear();

            #region 商品名称校验
           
            // Text fields fail when null or empty; whitespace-only text passes.
            if (string.IsNullOrEmpty(BottomDoubleSelectItemKp_tzd.cmname))
            {
                DataGridOneItemsSource.Add("请输入货物或应税劳务、服务名称");
                ErrorEntity.cmname = true;
            }
            #endregion

            #region 单位校验
            if (string.IsNullOrEmpty(BottomDoubleSelectItemKp_tzd.unit))
            {
                DataGridOneItemsSource.Add("请输入单位");
                ErrorEntity.unit = true;
            }
            #endregion

            #region 金额
            // Each numeric field fails when zero or negative; every failing field adds its own
            // message, so several messages can appear at once.
            if (BottomDoubleSelectItemKp_tzd.amt <= 0)
            {
                DataGridOneItemsSource.Add("请输入金额");
                ErrorEntity.amt = true;
            }
            #endregion

            #region 单价
            if (BottomDoubleSelectItemKp_tzd.pri <= 0)
            {
                DataGridOneItemsSource.Add("请输入单价");
                ErrorEntity.pri = true;
            }
            #endregion

            #region 金额
            // This check and the amt check add identical message text, so the two are told apart
            // only by their flag on ErrorEntity.
            if (BottomDoubleSelectItemKp_tzd.je <= 0)
            {
                DataGridOneItemsSource.Add("请输入金额");
                ErrorEntity.je = true;
            }
            #endregion

            #region 税率
            if (BottomDoubleSelectItemKp_tzd.sl <= 0)
            {
                DataGridOneItemsSource.Add("请输入税率");
                ErrorEntity.sl = true;
            }
            #endregion

            #region 税额
            if (BottomDoubleSelectItemKp_tzd.se <= 0)
            {
                DataGridOneItemsSource.Add("请输入税额");
                ErrorEntity.se = true;
            }
            #endregion

            #region 价格含税金额
            if (BottomDoubleSelectItemKp_tzd.jghj <= 0)
            {
                DataGridOneItemsSource.Add("请输入价格含税金额");
                ErrorEntity.jghj = true;
            }
            #endregion
        }
        /// <summary>
        /// Recomputes the fields derived from the one just edited, named by b; c is the trimmed
        /// text, and an empty value skips recalculation. Each result is rounded to two decimals and
        /// later formulas use the already rounded je and se. Example: amt 3, pri 2.5, sl 10 and tsl
        /// 4 give je 7.5, se 0.75, jghj 8.25 and tse 0.3.
        /// </summary>
        private void CalculatePriAndAmt(string b, string c)//计算金额、税额、价格含税合计
        {
            // Changing amt or pri recomputes the whole chain: je as amt times pri, then se and tse
            // as percentages of je, then jghj as je plus se.
            if (b == "amt")
            {
                if (!string.IsNullOrEmpty(c))
                {
                    BottomDoubleSelectItemKp_tzd.je = Math.Round(BottomDoubleSelectItemKp_tzd.amt * BottomDoubleSelectItemKp_tzd.pri, 2);
                    BottomDoubleSelectItemKp_tzd.se = Math.Round(BottomDoubleSelectItemKp_tzd.je * BottomDoubleSelectItemKp_tzd.sl / 100, 2);
                    BottomDoubleSelectItemKp_tzd.jghj = Math.Round(BottomDoubleSelectItemKp_tzd.je + BottomDoubleSelectItemKp_tzd.se, 2);
                    BottomDoubleSelectItemKp_tzd.tse = Math.Round(BottomDoubleSelectItemKp_tzd.je * BottomDoubleSelectItemKp_tzd.tsl / 100, 2);
                }
            }
            if (b == "pri")
            {
                if (!string.IsNullOrEmpty(c))
                {
                    BottomDoubleSelectItemKp_tzd.je = Math.Round(BottomDoubleSelectItemKp_tzd.amt * BottomDoubleSelectItemKp_tzd.pri, 2);
                    BottomDoubleSelectItemKp_tzd.se = Math.Round(BottomDoubleSelectItemKp_tzd.je * BottomDoubleSelectItemKp_tzd.sl / 100, 2);
                    BottomDoubleSelectItemKp_tzd.jghj = Math.Round(BottomDoubleSelectItemKp_tzd.je + BottomDoubleSelectItemKp_tzd.se, 2);
                    BottomDoubleSelectItemKp_tzd.tse = Math.Round(BottomDoubleSelectItemKp_tzd.je * BottomDoubleSelectItemKp_tzd.tsl / 100, 2);
                }
            }
            // An edited je leaves amt and pri unchanged and recomputes only the fields that depend
            // on je.
            if (b == "je")
            {
                if (!string.IsNullOrEmpty(c))
                {
                    BottomDoubleSelectItemKp_tzd.se = Math.Round(BottomDoubleSelectItemKp_tzd.je * BottomDoubleSelectItemKp_tzd.sl / 100, 2);
                    BottomDoubleSelectItemKp_tzd.jghj = Math.Round(BottomDoubleSelectItemKp_tzd.je + BottomDoubleSelectItemKp_tzd.se, 2);
                    BottomDoubleSelectItemKp_tzd.tse = Math.Round(BottomDoubleSelectItemKp_tzd.je * BottomDoubleSelectItemKp_tzd.tsl / 100, 2);
                }
            }
            // A new sl changes se and jghj; tse does not depend on sl and is left as it is.
            if (b == "sl")
            {
                if (!string.IsNullOrEmpty(c))
                {
                    BottomDoubleSelectItemKp_tzd.se = Math.Round(BottomDoubleSelectItemKp_tzd.je * BottomDoubleSelectItemKp_tzd.sl / 100, 2);
                    BottomDoubleSelectItemKp_tzd.jghj = Math.Round(BottomDoubleSelectItemKp_tzd.je + BottomDoubleSelectItemKp_tzd.se, 2);
                }
            }
            // tsl affects only tse; for example je 7.5 with tsl 4 gives 7.5 × 4 / 100 = 0.3.
            if (b == "tsl")
            {
                if (!string.IsNullOrEmpty(c))
                {
                    BottomDoubleSelectItemKp_tzd.tse = Math.Round(BottomDoubleSelectItemKp_tzd.je * BottomDoubleSelectItemKp_tzd.tsl / 100, 2);
                }
            }
        }
        #endregion
    }
}
