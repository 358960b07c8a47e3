/*
 * Backs a side-panel form that builds an invoice notice. On construction a background task fills
 * in a new notice number and the current enterprise record. Choosing a contract in the lower grid
 * fills GhsName, Gxht_no and the seller address and bank text, and edits in a detail-row text box
 * recompute that row's amounts and the form totals. Confirming checks the contract choice and
 * every detail row, then a background task builds one header insert and one insert per detail row,
 * all sharing a fresh key, and runs them as one list while the panel closes and the parent list is
 * queried again. WaitImgCreateInvoice is set on the UI thread around both background tasks and
 * cleared on success and on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.Interactivity;
using DradaZo;
using System.Collections.ObjectModel;
using Entities.WM.RiskControlEntities;
using Entities.PlatFormEntities;
using ElraDor.ViewModel;
using ElraDor.ResourceDic.Helper;
using ETRIMP_Common;
using System.Threading;
using System.Threading.Tasks;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    /// <summary>
    /// 进销存-开票通知单 画面
    /// </summary>
    public class InvoiceNotificationCreateViewModel : ViewModelBase
    { 
        // BizLogic
        protected readonly RiskControlBizLogic _bizLogic = new RiskControlBizLogic();

        /// <summary>
        /// Both the OK and the return commands close the panel by setting this to false; the setter
        /// raises change notification even when the value does not change.
        /// </summary>
        private Boolean _flyoutIsOpen;
        /// <summary>
        /// 右侧弹出栏的IsOpen（画面上必须跟IsOpen绑定）
        /// </summary>
        public Boolean FlyoutIsOpen
        {
            get { return _flyoutIsOpen; }
            set 
            { 
                _flyoutIsOpen = value;
                this.RaisePropertyChanged("FlyoutIsOpen");
            }
        }

        // MenuTag
        public string MenuTag = "";

        #region 通知单明细表格控件数据属性

        /// <summary>
        /// Detail rows of the notice. CalcAmt sums je, se and jghj over this collection, and
        /// InsertData writes one detail insert per row in collection order.
        /// </summary>
        private ObservableCollection<kp_tzd_glxx> _kpTzdData = new ObservableCollection<kp_tzd_glxx>();
        /// <summary>
        /// 通知单明细表格数据集
        /// </summary>
        public ObservableCollection<kp_tzd_glxx> KpTzdData
        {
            get { return _kpTzdData; }
            set
            {
                _kpTzdData = value;
                this.RaisePropertyChanged("KpTzdData");
            }
        }

        /// <summary>
        /// Starts as an empty row rather than null, so the null guard in TextChangedCommandExecute
        /// passes on the first edit. That method then replaces it with the row the edited text box
        /// belongs to, and UpdateItemByColumn writes into whatever row is held here.
        /// </summary>
        private kp_tzd_glxx _SelectItemKp_tzd = new kp_tzd_glxx();
        /// <summary>
        /// 通知单明细表格数据集选中项
        /// </summary>
        public kp_tzd_glxx SelectItemKp_tzd
        {
            get { return _SelectItemKp_tzd; }
            set
            {
                _SelectItemKp_tzd = value;
                this.RaisePropertyChanged("SelectItemKp_tzd");
            }
        }

        #endregion

        #region 下部购销合同表格控件数据属性
 

        private ObservableCollection<gxht> _bottomCollectionGxht = new ObservableCollection<gxht>();
        /// <summary>
        /// 下部购销合同表格数据集
        /// </summary>
        public ObservableCollection<gxht> BottomCollectionGxht
        {
            get { return _bottomCollectionGxht; }
            set
            {
                _bottomCollectionGxht = value;
                this.RaisePropertyChanged("BottomCollectionGxht");
            }
        }
        private gxht _bottomCollectionSelectedItemGxht = new gxht();
        /// <summary>
        /// 选择的表格项
        /// </summary>
        public gxht BottomCollectionSelectedItemGxht
        {
            get { return _bottomCollectionSelectedItemGxht; }
            set
            {
                _bottomCollectionSelectedItemGxht = value;
                // Gxht_no has to be assigned before LoadXfCpInfo, which reads it in both of its
                // queries. A null selection skips the lookups and leaves GhsName, Gxht_no and the
                // seller text from the previous contract in place. The lookup runs synchronously
                // on whichever thread sets this property.
                if (value != null)
                {
                    GhsName = value.nsrmc;// 通过选中的合同，取得购方名称
                    Gxht_no = value.gxht_no;// 销售合同号
                    LoadXfCpInfo();
                }
                this.RaisePropertyChanged("BottomCollectionSelectedItemGxht");
            }
        }
        #endregion

        private String _ghsName;
        /// <summary>
        /// 购方名称
        /// </summary>
        public String GhsName
        {
            get { return _ghsName; }
            set
            {
                _ghsName = value;
                this.RaisePropertyChanged("GhsName");
            }
        }

        private String _gxht_no;
        /// <summary>
        /// 销售合同号
        /// </summary>
        public String Gxht_no
        {
            get { return _gxht_no; }
            set
            {
                _gxht_no = value;
                this.RaisePropertyChanged("Gxht_no");
            }
        }

        /// <summary>
        /// Filled by the background LoadBaseInfo task, either as "KPT-" plus year, month and a
        /// suffix, or with the "-****" placeholder when the max query returns null. It is passed
        /// unchanged to the header insert.
        /// </summary>
        private String _kptzd_no;
        /// <summary>
        /// 开票通知单号
        /// </summary>
        public String Kptzd_no
        {
            get { return _kptzd_no; }
            set
            {
                _kptzd_no = value;
                this.RaisePropertyChanged("Kptzd_no");
            }
        }
         
        /// <summary>
        /// Holds the first row returned for the current enterprise. It stays an empty instance if
        /// that query returns no rows, and is passed to the header insert as it is.
        /// </summary>
        private EnterpriceRDXXEntity rdxxEntity = new EnterpriceRDXXEntity();
        /// <summary>
        /// 企业代码/日期/自由位
        /// </summary>
        public EnterpriceRDXXEntity RdxxEntity
        {
            get { return rdxxEntity; }
            set
            {
                rdxxEntity = value;
                this.RaisePropertyChanged("RdxxEntity");
            }
        }

        /// <summary>
        /// Set by LoadXfCpInfo to the first matching row; it keeps its previous value when that
        /// lookup finds nothing.
        /// </summary>
        private ghs _ghsEntity = new ghs();
        /// <summary>
        /// 购方实体
        /// </summary>
        public ghs GhsEntity
        {
            get { return _ghsEntity; }
            set
            {
                _ghsEntity = value;
                this.RaisePropertyChanged("GhsEntity");
            }
        }


        private String _xfAddressPhone;
        /// <summary>
        /// 销方地址电话
        /// </summary>
        public String XfAddressPhone
        {
            get { return _xfAddressPhone; }
            set
            {
                _xfAddressPhone = value;
                this.RaisePropertyChanged("XfAddressPhone");
            }
        }

        private String _xfKhhAndNumber;
        /// <summary>
        /// 销方开户行及账号
        /// </summary>
        public String XfKhhAndNumber
        {
            get { return _xfKhhAndNumber; }
            set
            {
                _xfKhhAndNumber = value;
                this.RaisePropertyChanged("XfKhhAndNumber");
            }
        }

        private bool _WaitImgCreateInvoice;
        /// <summary>
        /// 等待画面控制
        /// </summary>
        public bool WaitImgCreateInvoice
        {
            get { return _WaitImgCreateInvoice; }
            set
            {
                _WaitImgCreateInvoice = value;
                this.RaisePropertyChanged("WaitImgCreateInvoice");
            }
        }

        #region 合计
        /// <summary>
        /// These totals are written only by CalcAmt and CalcTrayIsEmpty, and InsertData reads
        /// Sum_je, Sum_se and JshjXx for the header row.
        /// </summary>
        private decimal _sum_je;
        /// <summary>
        /// 金额合计
        /// </summary>
        public decimal Sum_je
        {
            get { return _sum_je; }
            set { _sum_je = value; this.RaisePropertyChanged("Sum_je"); }
        }

        private decimal _sum_se;
        /// <summary>
        /// 税额合计
        /// </summary>
        public decimal Sum_se
        {
            get { return _sum_se; }
            set { _sum_se = value; this.RaisePropertyChanged("Sum_se"); }
        }

        private decimal _JshjXx;
        /// <summary>
        /// 含税额合计（小写）
        /// </summary>
        public decimal JshjXx
        {
            get { return _JshjXx; }
            set { _JshjXx = value; this.RaisePropertyChanged("JshjXx"); }
        }

        private string _JshjDx;
        /// <summary>
        /// 含税额合计（大写）
        /// </summary>
        public string JshjDx
        {
            get { return _JshjDx; }
            set { _JshjDx = value; this.RaisePropertyChanged("JshjDx"); }
        }

        #endregion

        private string _NoteText;
        /// <summary>
        /// 备注
        /// </summary>
        public string NoteText
        {
            get { return _NoteText; }
            set { _NoteText = value; this.RaisePropertyChanged("NoteText"); }
        }



        /// <summary>
        /// 关联订单号，用于检查数量
        /// </summary>
        public Dictionary<string, decimal> Bgd_noSumQnt;
         
        /// <summary>
        /// 构造函数
        /// </summary>
        public InvoiceNotificationCreateViewModel()
        {
            // Starts loading the base data without waiting for it, so Kptzd_no and RdxxEntity are
            // still empty when the constructor returns and fill in later through change
            // notification.
            Initial();
        }

        /// <summary>
        /// TextBox数值更改命令
        /// </summary>
        public RelayCommand<ExCommandParameter> TextChangedCommand
        {
            // Each read of a command property builds a new RelayCommand around the same handler;
            // the commands keep no state of their own.
            get { return new RelayCommand<ExCommandParameter>(TextChangedCommandExecute); }
        }

        /// <summary>
        /// 确认按钮命令
        /// </summary>
        public ICommand BtnOKCommand
        {
            get { return new RelayCommand<object>(BtnOKCommandExecute); }
        }

        /// <summary>
        /// 明细表格删除按钮命令
        /// </summary>
        public ICommand BtnDeleteKpCommand
        {
            get { return new RelayCommand<object>(BtnDeleteKpCommandcExecute); }
        }

        /// <summary>
        /// 关闭右侧Flyout栏按钮命令
        /// </summary>
        public ICommand BtnReturnCommand
        {
            get { return new RelayCommand(BtnReturnCommandExecute); }
        }

        #region Public Method

        /// <summary>
        /// Task.Factory.StartNew queues LoadBaseInfo on the thread pool and the returned task is
        /// discarded; exceptions are caught and logged inside LoadBaseInfo itself.
        /// </summary>
        public void Initial()
        {
            // 异步加载开票通知单号及企业信息
            Task.Factory.StartNew(LoadBaseInfo);
        }

        /// <summary>
        /// 加载销方的产地名称,地址，开户行，账号
        /// </summary>
        public void LoadXfCpInfo()
        {
            // Both lookups filter on Gxht_no after quote doubling, and a null Gxht_no becomes an
            // empty quoted string in the filter. The ghs query compares ghs_no with the contract
            // number, and the bank text is written only when that first query finds a row.
            try
            {
                IList<ghs> ghstable = _bizLogic.QueryData<ghs>("ghs_no = '" + EscapeSql(Gxht_no) + "'");
                IList<gxht> gxhttable = _bizLogic.QueryData<gxht>("gxht_no = '" + EscapeSql(Gxht_no) + "'");
                if (ghstable != null)
                {
                    if (ghstable.Count > 0)
                    {
                        // The address text is zcdz, two spaces, then lxdh when present, otherwise
                        // frlxfs. For example, zcdz "Road 1" with lxdh "123" gives "Road 1  123".
                        // When both are empty, XfAddressPhone keeps its earlier value.
                        GhsEntity = ghstable[0];
                        if (!string.IsNullOrEmpty(GhsEntity.lxdh))
                        {
                            XfAddressPhone = GhsEntity.zcdz + "  " + GhsEntity.lxdh;
                        }
                        else if (!string.IsNullOrEmpty(GhsEntity.frlxfs))
                        {
                            XfAddressPhone = GhsEntity.zcdz + "  " + GhsEntity.frlxfs;
                        }
                        if (gxhttable != null)
                        {
                            if (gxhttable.Count > 0)
                            {
                                // Joins khh_mc and acc_no of the first contract row with two
                                // spaces.
                                XfKhhAndNumber = gxhttable[0].khh_mc + "  " + gxhttable[0].acc_no;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in either lookup is only logged, and properties assigned before the
                // failure keep their new values.
                CommonFunctions.WriteExceptionLog(ex, "");
            }
        }
        #endregion

        #region Private Method

        /// <summary>
        /// SQL字符串中的单引号转义
        /// </summary>
        /// <param name="value">字符串值</param>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so the value stays inside one SQL string literal: a'b
            // becomes a''b. Null is returned as null, and string concatenation renders it as
            // nothing.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 数据改变时，更新相应的字段
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <param name="value">输入值</param>
        private void UpdateItemByColumn(string columnName, string value)
        {
            // Recomputes the derived money fields of SelectItemKp_tzd from the column just edited.
            // The edited column's value comes from the typed text and the other inputs come from
            // the row. sl and tsl are percentages, so each is divided by 100. Math.Round on
            // decimal rounds midpoints to even, so 0.125 becomes 0.12. Empty text, or a column
            // name outside the four cases, changes nothing.
            switch (columnName)
            {
                case "amt":
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Example: typed amt 4 with pri 25, sl 13 and tsl 9 gives je 100.00, se
                        // 13.00, jghj 113.00 and tse 9.00. The amt field itself is not written
                        // here.
                        SelectItemKp_tzd.je = Math.Round(CommonFunctions.ToDecimal(value) * SelectItemKp_tzd.pri, 2);
                        SelectItemKp_tzd.se = Math.Round(SelectItemKp_tzd.je * SelectItemKp_tzd.sl / 100, 2);
                        SelectItemKp_tzd.jghj = Math.Round(SelectItemKp_tzd.je + SelectItemKp_tzd.se, 2);
                        SelectItemKp_tzd.tse = Math.Round(SelectItemKp_tzd.je * SelectItemKp_tzd.tsl / 100, 2);
                    }
                    break;
                case "pri":
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Runs the same chain as the amt case, but multiplies the stored amt by
                        // the typed price.
                        SelectItemKp_tzd.je = Math.Round(SelectItemKp_tzd.amt * CommonFunctions.ToDecimal(value), 2);
                        SelectItemKp_tzd.se = Math.Round(SelectItemKp_tzd.je * SelectItemKp_tzd.sl / 100, 2);
                        SelectItemKp_tzd.jghj = Math.Round(SelectItemKp_tzd.je + SelectItemKp_tzd.se, 2);
                        SelectItemKp_tzd.tse = Math.Round(SelectItemKp_tzd.je * SelectItemKp_tzd.tsl / 100, 2);
                    }
                    break;
                case "je":
                    if (!string.IsNullOrEmpty(value))
                    {
                        // The price is derived from the typed amount to nine decimals, so je 100
                        // over amt 3 gives pri 33.333333333. With amt 0 the division is skipped
                        // and pri keeps its old value, while se, jghj and tse are still computed
                        // from the typed je. The je field itself is not written here.
                        if (SelectItemKp_tzd.amt != 0)
                        {
                            SelectItemKp_tzd.pri = Math.Round(CommonFunctions.ToDecimal(value) / SelectItemKp_tzd.amt, 9);
                        }
                        SelectItemKp_tzd.se = Math.Round(CommonFunctions.ToDecimal(value) * SelectItemKp_tzd.sl / 100, 2);
                        SelectItemKp_tzd.jghj = Math.Round(CommonFunctions.ToDecimal(value) + SelectItemKp_tzd.se, 2);
                        SelectItemKp_tzd.tse = Math.Round(CommonFunctions.ToDecimal(value) * SelectItemKp_tzd.tsl / 100, 2);
                    }
                    break;
                case "tsl":
                    if (!string.IsNullOrEmpty(value))
                    {
                        // In this branch the typed tsl value is applied to je to give se, and then
                        // jghj. Neither tse nor the stored tsl is written.
                        SelectItemKp_tzd.se = Math.Round(SelectItemKp_tzd.je * CommonFunctions.ToDecimal(value) / 100, 2);
                        SelectItemKp_tzd.jghj = Math.Round(SelectItemKp_tzd.je + SelectItemKp_tzd.se, 2);
                    }
                    break;
            }
        }


        /// <summary>
        /// 进行金额相关（合计）的计算
        /// </summary>
        public void CalcAmt()
        {
            // The totals are plain sums over all detail rows, including rows that failed
            // validation. A null or empty collection goes to CalcTrayIsEmpty, so totals from rows
            // that are no longer there do not remain.
            if (KpTzdData != null)
            {
                if (KpTzdData.Count > 0)
                {
                    Sum_se = KpTzdData.Sum(table => table.se);
                    Sum_je = KpTzdData.Sum(table => table.je);
                    JshjXx = KpTzdData.Sum(table => table.jghj);
                    // The uppercase text is built from JshjXx, converted through its string form
                    // to double and then passed to ChineseNum.GetUpperMoney.
                    JshjDx = ChineseNum.GetUpperMoney(Convert.ToDouble(JshjXx.ToString()));    //金额转换为大写
                    return;
                }
            }
            CalcTrayIsEmpty();
        }

        /// <summary>
        /// 明细为空时：合计区域全部置空
        /// </summary>
        private void CalcTrayIsEmpty()
        {
            // Zeroes the three numeric totals and blanks the uppercase text.
            Sum_je = 0;
            Sum_se = 0;
            JshjXx = 0;
            JshjDx = "";
        }
        

        #endregion       

        #region Private Method (UI操作部分)

        /// <summary>
        /// 加载开票通知单号及企业信息
        /// </summary>
        private void LoadBaseInfo()
        {
            string kptzdNotes=null;
            string new_kptzd_no = null;
            IList<EnterpriceRDXXEntity> RdxxTable = null;
            // 异步调用

            try
            {
                // Runs on a thread-pool thread. Wait blocks until the UI thread has applied the
                // wait flag, and an 80 ms sleep follows before the database calls.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImgCreateInvoice = true; })).Wait();
                Thread.Sleep(80);

                // 发票通知单号取得
                int year = DateTime.Now.Year;
                // Builds the year and the zero-padded month, so March 2024 gives "202403". With
                // "KPT-" in front this is ten characters, which is the length the query compares
                // through left(kptzd_no,10).
                kptzdNotes = year.ToString() + (DateTime.Now.Month.ToString().Length < 2 ? DateTime.Now.Month.ToString().PadLeft(2, '0').ToString() : DateTime.Now.Month.ToString());
                // Takes the largest number among notices whose number starts with "KPT-" and the
                // prefix, as the numbers are built below. The prefix is built from the date alone,
                // so only digits reach this SQL text.
                var id = _bizLogic.GetSclareData("select MAX(kptzd_no) as max from kp_tzd_gl where left(kptzd_no,10)='KPT-" + kptzdNotes + "'");
                if (id != null)
                {
                    // Only results longer than four characters keep their last four characters:
                    // "KPT-2024030005" becomes "0005". A month with no notice yet gives an empty
                    // result, which falls to "0001".
                    if (id.ToString().Length > 4)
                    {
                        new_kptzd_no = id.ToString().Substring(id.ToString().Length - 4, 4).ToString();
                    }
                    else
                    {
                        new_kptzd_no = "0001";
                    }
                    // The four-character suffix goes through Calculation_sbno, and its result is
                    // appended straight after the year and month, with no separator, to form
                    // Kptzd_no.
                    new_kptzd_no = _bizLogic.Calculation_sbno(new_kptzd_no);
                    Kptzd_no = "KPT-" + kptzdNotes + new_kptzd_no;
                }
                else
                {
                    // When the max query returns null, the number gets a "-****" placeholder
                    // instead of a numeric suffix.
                    Kptzd_no = "KPT-" + kptzdNotes + "-****";
                }

                // 得到当前登录企业数据
                RdxxTable = _bizLogic.QueryData<EnterpriceRDXXEntity>(" ");

                // Only the first enterprise row is kept; a null or empty result leaves RdxxEntity
                // as it was.
                if (RdxxTable != null)
                {
                    if (RdxxTable.Count > 0)
                    {
                        // 记录RDXXDto中
                        RdxxEntity = RdxxTable[0];
                    }
                }
                // The flag is cleared with a blocking Invoke here and again in the catch block, so
                // the wait image is also turned off after a failure.
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImgCreateInvoice = false; }));
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImgCreateInvoice = false; }));
                CommonFunctions.WriteExceptionLog(ex, Messages.AMSA011);
            }
        }


        #endregion

        #region Private Method
        /// <summary>
        /// TextBox数字大小Validation命令
        /// </summary>
        /// <param name="parameter">自定义命令参数，包括判断所需参数</param>
        private void TextChangedCommandExecute(ExCommandParameter parameter)
        {
            try
            {
                // Only TipTextBox senders are handled. The box's Tag names the column, and its
                // DataContext replaces SelectItemKp_tzd, so the update lands on the row being
                // edited even when the grid selection is elsewhere. A DataContext that is not a
                // kp_tzd_glxx makes the row null, and the next access throws into the catch block.
                var mySender = parameter.Sender as ElraDor.ResourceDic.TextBoxs.TipTextBox;
                if (mySender != null && SelectItemKp_tzd != null)
                {
                    SelectItemKp_tzd = mySender.DataContext as kp_tzd_glxx;
                    // A zero amount sets the row's error text. Otherwise Bgd_noSumQnt, which must
                    // be non-null by this point, is searched for the row's bgd_no and the amount
                    // is capped at that entry's value. With a limit of 50, typing 60 sets amt to
                    // 50. Rows whose bgd_no has no entry get no cap.
                    if (mySender.Tag.ToString() == "amt")
                    {
                        if (CommonFunctions.ToDecimal(mySender.Text) == 0)
                        {
                            SelectItemKp_tzd.AmtErrorText = Messages.CommCheckInput;
                        }
                        else
                        {
                            SelectItemKp_tzd.AmtErrorText = "";
                        }
                        if (string.IsNullOrEmpty(SelectItemKp_tzd.AmtErrorText))
                        {
                            foreach (var i in Bgd_noSumQnt)
                            {
                                if (i.Key == SelectItemKp_tzd.bgd_no)
                                {
                                    if (CommonFunctions.ToDecimal(mySender.Text) > i.Value)
                                    {
                                        SelectItemKp_tzd.amt = i.Value;
                                    }
                                    else
                                    {
                                        SelectItemKp_tzd.AmtErrorText = "";
                                    }
                                }
                            } // 超过最大值时取最大值
                        }
                    }
                    // For the price and amount columns this step only sets or clears the error
                    // text, and zero is the only value it rejects.
                    if (mySender.Tag.ToString() == "pri")
                    {
                        if (CommonFunctions.ToDecimal(mySender.Text) == 0)
                        {
                            SelectItemKp_tzd.PriErrorText = Messages.CommCheckInput;
                        }
                        else
                        {
                            SelectItemKp_tzd.PriErrorText = "";
                        }
                    }
                    if (mySender.Tag.ToString() == "je")
                    {
                        if (CommonFunctions.ToDecimal(mySender.Text) == 0)
                        {
                            SelectItemKp_tzd.JeErrorText = Messages.CommCheckInput;
                        }
                        else
                        {
                            SelectItemKp_tzd.JeErrorText = "";
                        }
                    }
                    // 更新相关列
                    UpdateItemByColumn(mySender.Tag.ToString(), mySender.Text);
                    // 合计
                    CalcAmt();
                }

            }
            catch (Exception ex)
            {
                // Any exception in validation, recalculation or totalling is logged, and the row
                // keeps whatever fields were already updated.
                CommonFunctions.WriteExceptionLog(ex, Messages.C3W002);
            }
        }

        /// <summary>
        /// 确认按钮命令
        /// </summary>
        /// <param name="parameter">自定义命令参数，包括判断所需参数</param>
        private void BtnOKCommandExecute(object parameter)
        {
            try
            {
                // The contract check runs before the empty-grid check, so a missing contract is
                // reported first. Either check returns before any row is examined.
                Boolean hasError = false;

                // 明细行不输入合同信息则报错
                if (BottomCollectionSelectedItemGxht == null)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, Messages.AMSA007,
                        ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Error, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Error,
                        ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // 表格行数为0则返回
                if (KpTzdData.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, Messages.AMSA010,
                        ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Error, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Error,
                        ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                // 数据检查
                object firstErrorItem = null;
                // The rows are copied to a list before the loop. Every row is checked, not just
                // those up to the first failure, so each row's amt, pri and je error text is set
                // or cleared. firstErrorItem keeps the first row with any zero field, and that row
                // is passed on to be selected in the grid.
                IEnumerable<kp_tzd_glxx> lst = KpTzdData.ToList();
                foreach (var item in lst)
                {
                    if (item.amt == 0)//数量为空
                    {
                        if (firstErrorItem == null) { firstErrorItem = item; }
                        item.AmtErrorText = Messages.CommCheckInput;
                        hasError = true;
                    }
                    else
                    {
                        item.AmtErrorText = "";
                    }
                    if (item.pri == 0)//单价为空
                    {
                        if (firstErrorItem == null) { firstErrorItem = item; }
                        item.PriErrorText = Messages.CommCheckInput;
                        hasError = true;
                    }
                    else
                    {
                        item.PriErrorText = "";
                    }
                    if (item.je == 0)//金额为空
                    {
                        if (firstErrorItem == null) { firstErrorItem = item; }
                        item.JeErrorText = Messages.CommCheckInput;
                        hasError = true;
                    }
                    else
                    {
                        item.JeErrorText = "";
                    }
                }
                // 定位到第一个错误行
                ControlHelper.SetSelectedItemFirstRow(parameter, firstErrorItem);
                if (hasError)
                {
                    return;
                }

                // 创建开票通知单（添加两个表）  
                InsertData();

                // 关闭侧边栏并刷新列表
                FlyoutIsOpen = false;
                // InsertData only starts its background task, so closing the panel, clearing the
                // parent's check boxes and running its query again happen without waiting for the
                // inserts to finish.
                RiskControlViewModel.Instence.BaseViewModel.WaitImg = false;
                RiskControlViewModel.Instence.BaseViewModel.ClearCheckBox();
                RiskControlViewModel.Instence.BaseViewModel.QueryData();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, Messages.AMSA011);
            }            
        }

        /// <summary>
        /// 保存开票通知单数据
        /// </summary>
        private void InsertData()
        {
            // Builds every statement text on a thread-pool thread from the current property
            // values, then hands the whole list to UserDefineExecute in a single call.
            Task.Factory.StartNew(()=> {

                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImgCreateInvoice = true; })).Wait();
                    Thread.Sleep(80);
                    // 创建开票通知单
                    List<string> CmList = new List<string>();
                    // A new GUID in "N" format (32 hex digits, no hyphens) is passed to the header
                    // builder and to every detail builder, so all rows of this notice share the
                    // same key.
                    string sqlKpCmdString = Guid.NewGuid().ToString("N");                 

                    // The header statement comes first, followed by one detail statement per row
                    // in KpTzdData order. The header takes the totals last computed by CalcAmt;
                    // they are not recomputed here.
                    CmList.Add(_bizLogic.GetInserttzdData(sqlKpCmdString, RdxxEntity, GhsEntity, BottomCollectionSelectedItemGxht, Kptzd_no, Sum_je, Sum_se, JshjXx));

                    foreach (var tzd in KpTzdData)
                    {
                        CmList.Add(_bizLogic.GetTzd_GlxxData(sqlKpCmdString, tzd));
                    }
                    _bizLogic.UserDefineExecute(CmList);
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImgCreateInvoice = false; }));

                }
                catch (Exception ex)
                {
                    // On failure the wait flag is cleared on the UI thread and the exception is
                    // logged with the same message the OK command uses.
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImgCreateInvoice = false; }));
                    CommonFunctions.WriteExceptionLog(ex, Messages.AMSA011);
                }

            });
        }

        /// <summary>
        /// 删除明细表格行
        /// </summary>
        /// <param name="parameter">表格行</param>
        private void BtnDeleteKpCommandcExecute(object parameter)
        {
            try
            {
                // ObservableCollection.Remove returns false and changes nothing when the parameter
                // is not a row of this collection, including when the cast yields null.
                KpTzdData.Remove(parameter as kp_tzd_glxx);             
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, Messages.AMSA012);
            }
        }

        
        
        /// <summary>
        /// 关闭右侧Flyout栏按钮命令Execute
        /// </summary>
        private void BtnReturnCommandExecute()
        {
            try
            {
                // This command resets both the local and the parent wait flags and closes the
                // panel, but leaves the entered rows, totals and notice number in the view model.
                WaitImgCreateInvoice = false;
                FlyoutIsOpen = false;
                RiskControlViewModel.Instence.BaseViewModel.WaitImg = false;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, Messages.AMSA011);
            }
        }
        #endregion
    }
}
