/*
 * Runs one list screen whose behaviour depends on a menu tag: gxht_fkd, gw_gxht_fkd, ysxy_fkd,
 * kp_hzd, tdjs_fkd or zzf. MenuChanged reads the tag once, picks the entity type, sets which
 * buttons show and loads the first page. The search-panel properties are copied into QueryDic by
 * Query, and InputCollection turns some of them into extra SQL clauses. QueryExecuteData then
 * reads the matching "V_" view. The add, edit, export, delete and zzfp toggle actions also branch
 * on MenuTag, and most of them act on the rows checked in SelectedDC.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using ElraDor.WPFWindow;
using DradaZo;
using Entities.WM.RiskControlEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment;
using Entities;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Payment;
using ETRIMP_Common;
using ElraDor.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using System.Windows.Controls;
using Entities.SC.RiskControlEnttities;
using MahApps.Metro.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// MenuTag, AsEntity, SelectedDC, SelectItem, QueryDic and _bizLogic are not declared here, so
    /// they come from RCBaseViewModel. Every method below reads them as shared state, and most of
    /// the behaviour is chosen by switching on MenuTag.
    /// </summary>
    public class PaymentViewModel : RCBaseViewModel
    {
        #region 属性
        #region 按钮显示属性
        /// <summary>
        /// 撤回按钮是否显示
        /// </summary>
        private Visibility _BtnRecoverVisibility;
        /// <summary>
        /// Each property setter in this class raises PropertyChanged on every assignment, even when
        /// the new value equals the old one. Any binding on the property therefore refreshes each
        /// time the property is written.
        /// </summary>
        public Visibility BtnRecoverVisibility
        {
            get { return _BtnRecoverVisibility; }
            set
            {
                _BtnRecoverVisibility = value;
                RaisePropertyChanged("BtnRecoverVisibility");
            }
        }

        /// <summary>
        /// 状态信息按钮是否显示
        /// </summary>
        private Visibility _SpztAllVisibility;

        public Visibility SpztAllVisibility
        {
            get { return _SpztAllVisibility; }
            set
            {
                _SpztAllVisibility = value;
                RaisePropertyChanged("SpztAllVisibility");
            }
        }
        /// <summary>
        /// 转发票按钮是否显示
        /// </summary>
        private Visibility _BtnZZFPVisibility;

        /// <summary>
        /// MenuChanged shows this only for kp_hzd and collapses it for the three payment menus and
        /// for tdjs_fkd. MenuChanged never writes it for zzf, and an unassigned Visibility field
        /// holds Visibility.Visible, the enum's zero value.
        /// </summary>
        public Visibility BtnZZFPVisibility
        {
            get { return _BtnZZFPVisibility; }
            set
            {
                _BtnZZFPVisibility = value;
                RaisePropertyChanged("BtnZZFPVisibility");
            }
        }
        /// <summary>
        /// 撤回发票按钮是否显示
        /// </summary>
        private Visibility _BtnRZFPVisibility;

        /// <summary>
        /// This is set in the same places as BtnZZFPVisibility, so the two zzfp buttons are always
        /// shown or hidden together.
        /// </summary>
        public Visibility BtnRZFPVisibility
        {
            get { return _BtnRZFPVisibility; }
            set
            {
                _BtnRZFPVisibility = value;
                RaisePropertyChanged("BtnRZFPVisibility");
            }
        }
        #endregion
        /// <summary>
        /// Query maps this shared name filter to a different column for each menu. It is 单位名称 for
        /// gxht_fkd and gw_gxht_fkd, 往来单位 for ysxy_fkd, and 发票单位 for kp_hzd and tdjs_fkd. The zzf
        /// menu ignores it.
        /// </summary>
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Query sends this value to contract_id for gxht_fkd and gw_gxht_fkd, to xmht_no for
        /// ysxy_fkd, and to 合同编号 for kp_hzd and tdjs_fkd.
        /// </summary>
        private string _xmht_no;
        public string xmht_no
        {
            get { return _xmht_no; }
            set
            {
                _xmht_no = value;
                RaisePropertyChanged("xmht_no");
            }
        }

        /// <summary>
        /// Only the gw_gxht_fkd branch of Query reads this value. Reset empties it.
        /// </summary>
        private string _pz_no;
        public string pz_no
        {
            get { return _pz_no; }
            set
            {
                _pz_no = value;
                RaisePropertyChanged("pz_no");
            }
        }

        /// <summary>
        /// This is normally written through the ZffsSelectedItem setter. InputCollection appends it
        /// as a direct SQL clause for the three payment menus, and it never goes into QueryDic.
        /// </summary>
        private string _pay_type;
        public string pay_type
        {
            get { return _pay_type; }
            set
            {
                _pay_type = value;
                RaisePropertyChanged("pay_type");
            }
        }

        /// <summary>
        /// This date filter is used only by kp_hzd and tdjs_fkd. Reset sets it to null, and a null
        /// value adds no kp_date key.
        /// </summary>
        private DateTime? _kp_date;
        public DateTime? kp_date
        {
            get { return _kp_date; }
            set
            {
                _kp_date = value;
                base.RaisePropertyChanged("kp_date");
            }
        }

        /// <summary>
        /// Only the kp_hzd branch of InputCollection reads this value. Null or empty adds no shzt
        /// clause, and Reset sets it to null.
        /// </summary>
        private string _Spzt;
        public string Spzt
        {
            get { return _Spzt; }
            set
            {
                _Spzt = value;
                RaisePropertyChanged("Spzt");
            }
        }

        /// <summary>
        /// Like Spzt, this is read only for kp_hzd. Null or empty skips the zzdj and 剩余应付定金
        /// clauses.
        /// </summary>
        private string _Rzdj;
        public string Rzdj
        {
            get { return _Rzdj; }
            set
            {
                _Rzdj = value;
                RaisePropertyChanged("Rzdj");
            }
        }

        /// <summary>
        /// Only the tdjs_fkd branch of InputCollection reads this value. Reset sets it to "0", not
        /// null.
        /// </summary>
        private string _Djzt;
        public string Djzt
        {
            get { return _Djzt; }
            set
            {
                _Djzt = value;
                RaisePropertyChanged("Djzt");
            }
        }

        /// <summary>
        /// Fylx, Kplx, Zyfp_no, Qsym and Jzym are the zzf filters. In that order, Query maps them
        /// to 风宇类型, 合同付款条款, 足够金额, 数字金额 and 汉字金额.
        /// </summary>
        private string _Fylx;
        public string Fylx
        {
            get { return _Fylx; }
            set
            {
                _Fylx = value;
                RaisePropertyChanged("Fylx");
            }
        }

        private string _Kplx;
        public string Kplx
        {
            get { return _Kplx; }
            set
            {
                _Kplx = value;
                RaisePropertyChanged("Kplx");
            }
        }

        private string _Zyfp_no;
        public string Zyfp_no
        {
            get { return _Zyfp_no; }
            set
            {
                _Zyfp_no = value;
                RaisePropertyChanged("Zyfp_no");
            }
        }

        private string _Qsym;
        public string Qsym
        {
            get { return _Qsym; }
            set
            {
                _Qsym = value;
                RaisePropertyChanged("Qsym");
            }
        }

        private string _Jzym;
        public string Jzym
        {
            get { return _Jzym; }
            set
            {
                _Jzym = value;
                RaisePropertyChanged("Jzym");
            }
        }

        /// <summary>
        /// NotZzdj, NotRzdj and ZzdjAndRzdj hold tdjs_fkd totals. They are read from the first row
        /// of the first table that GetHzdFpDjCount returns, in MenuChanged and in RefreshUI.
        /// </summary>
        private string _NotZzdj;
        public string NotZzdj
        {
            get { return _NotZzdj; }
            set
            {
                _NotZzdj = value;
                RaisePropertyChanged("NotZzdj");
            }
        }

        private string _NotRzdj;
        public string NotRzdj
        {
            get { return _NotRzdj; }
            set
            {
                _NotRzdj = value;
                RaisePropertyChanged("NotRzdj");
            }
        }

        private string _ZzdjAndRzdj;
        public string ZzdjAndRzdj
        {
            get { return _ZzdjAndRzdj; }
            set
            {
                _ZzdjAndRzdj = value;
                RaisePropertyChanged("ZzdjAndRzdj");
            }
        }

        /// <summary>
        /// MenuChanged fills this from dm_fkfs for gxht_fkd, gw_gxht_fkd and ysxy_fkd only. For the
        /// other menus it stays unassigned.
        /// </summary>
        private ObservableCollection<dm_fkfs> _ZffsCollection;
        /// <summary>
        /// 支付方式
        /// </summary>
        public ObservableCollection<dm_fkfs> ZffsCollection
        {
            get { return _ZffsCollection; }
            set
            {
                _ZffsCollection = value;
                base.RaisePropertyChanged("ZffsCollection");
            }
        }
        private dm_fkfs _ZffsSelectedItem;
        /// <summary>
        /// 支付方式
        /// </summary>
        public dm_fkfs ZffsSelectedItem
        {
            get { return _ZffsSelectedItem; }
            set
            {
                _ZffsSelectedItem = value;
                // pay_type is set through its property, so its own notification is raised first,
                // followed by the one for ZffsSelectedItem. A null selection empties pay_type, and
                // InputCollection then adds no pay_type clause.
                if (this._ZffsSelectedItem == null)
                {
                    pay_type = string.Empty;
                }
                else
                {
                    // fkfs_dm goes through an explicit (string) cast, so at runtime it must hold a
                    // string or null.
                    pay_type = (string)this._ZffsSelectedItem.fkfs_dm;
                }
                RaisePropertyChanged("ZffsSelectedItem");
            }
        }
        #endregion


        #region 命令
        /// <summary>
        /// 目录树按钮命令
        /// </summary>
        public override RelayCommand<TreeViewItem> MenuCommand
        {
            // A new RelayCommand wrapping MenuChanged is built on every get. MenuChanged ends by
            // running the base MenuCommand, so this override only adds its setup step in front of
            // the base behaviour.
            get { return new RelayCommand<TreeViewItem>(MenuChanged); }
        }

        /// <summary>
        /// 转发票命令
        /// </summary>
        public ICommand BtnZZFPCommand
        {
            // A fresh command is created on each get. The MetroWindow argument goes to ZZFP, which
            // shows all of its message boxes with a null owner.
            get { return new RelayCommand<MetroWindow>(this.ZZFP); }
        }
        /// <summary>
        /// 撤回发票命令
        /// </summary>
        public ICommand BtnRZFPCommand
        {
            // This has the same shape as BtnZZFPCommand but is wired to RZFP, which sets zzfp back
            // to '0'.
            get { return new RelayCommand<MetroWindow>(this.RZFP); }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 初始化获取字段属性
        /// </summary>
        protected override void InitialCall()
        {
            // The base initialization runs first, and then the entity attributes are looked up by
            // type name and menu tag. AsEntity must already be set, because GetType on a null
            // AsEntity throws NullReferenceException.
            base.InitialCall();
            SetEntityAtributeMinlenth(AsEntity.GetType().Name, MenuTag);
        }

        /// <summary>
        /// 获取查询条件
        /// </summary>
        /// <returns></returns>
        public override string InputCollection()
        {
            // Query() must run before base.InputCollection(), because the base call is expected to
            // read QueryDic when it builds the condition. Swapping the order would filter on the
            // previous search's values.
            Query();
            // Each clause added below begins with " and ", so it is appended directly after
            // whatever condition this base call returns.
            string result = base.InputCollection();
            // Only the menus listed here get extra SQL clauses on top of the base condition. zzf
            // and unknown tags return the base condition unchanged.
            switch (MenuTag)
            {
                case "gxht_fkd":
                case "gw_gxht_fkd":
                case "ysxy_fkd":
                    // An empty or null pay_type adds nothing. Clearing the payment-method
                    // selection therefore removes the filter.
                    if (!string.IsNullOrEmpty(pay_type))
                    {
                        // Each quote inside pay_type is doubled so that the value stays one SQL
                        // string literal. For example, A'B becomes 'A''B'.
                        result = result + " and pay_type='" + pay_type.Replace("'", "''") + "'";
                    }
                    break;
                // kp_hzd and tdjs_fkd share the kp_hzd entity but get separate cases here, so the
                // Spzt and Rzdj filters never apply to tdjs_fkd.
                case "kp_hzd":
                    // Spzt "1" keeps shzt 3 or 1. Any other non-empty value keeps shzt 1 or 2, so
                    // rows with shzt 1 match both choices.
                    if (!string.IsNullOrEmpty(Spzt))
                    {
                        if (Spzt == "1")
                        {
                            result += " and (shzt='3' or shzt='1')";
                        }
                        else
                        {
                            result += " and (shzt='1' or shzt='2')";
                        }
                    }
                    // Rzdj "1" compares zzdj with the 入账定金 column. Any other non-empty value keeps
                    // only rows where 剩余应付定金 is above zero.
                    if (!string.IsNullOrEmpty(this.Rzdj))
                    {
                        if (Rzdj == "1")
                        {
                            result += " and zzdj<=入账定金";
                        }
                        else
                        {
                            result += " and 剩余应付定金>0";
                        }
                    }
                    break;
                case "tdjs_fkd":
                    // A null or empty Djzt skips the inner switch entirely. Only Reset, or the
                    // bound control, gives it a value.
                    if (!string.IsNullOrEmpty(Djzt))
                    {
                        // Only Djzt values "0", "2" and "3" add a clause. Any other value,
                        // including "1", leaves the condition unfiltered. Reset() sets Djzt to
                        // "0", so after a reset this menu filters on zzdj = 0.
                        switch (Djzt)
                        {
                            case "0":
                                result += " and zzdj =0 ";
                                break;
                            case "2":
                                result += " and 剩余应付定金>0";
                                break;
                            case "3":
                                result += " and zzdj >入账定金";
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // zzf filters only through QueryDic entries, so the condition here is exactly the
                // base result.
                case "zzf":
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// 查询操作
        /// </summary>
        private void Query()
        {
            // QueryDic is cleared on every call, so a filter that was blanked since the last
            // search is not carried over.
            QueryDic.Clear();
            // QueryDic keys are column names. A key is written only when its field is non-empty,
            // so a blank field means no filter on that column.
            switch (MenuTag)
            {
                case "gxht_fkd":
                    if (!string.IsNullOrEmpty(Name))
                    {
                        // Dictionary.Add throws on a duplicate key. The Clear above and the single
                        // Add per key in each branch keep every key unique.
                        QueryDic.Add("单位名称", Name);
                    }
                    if (!string.IsNullOrEmpty(xmht_no))
                    {
                        QueryDic.Add("contract_id", xmht_no);
                    }
                    break;
                case "gw_gxht_fkd":
                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("单位名称", Name);
                    }
                    if (!string.IsNullOrEmpty(xmht_no))
                    {
                        QueryDic.Add("contract_id", xmht_no);
                    }
                    if (!string.IsNullOrEmpty(pz_no))
                    {
                        QueryDic.Add("pz_no", pz_no);
                    }
                    break;
                case "ysxy_fkd":
                    if (!string.IsNullOrEmpty(Name))
                    {
                        // ysxy_fkd uses the key xmht_no where gxht_fkd uses contract_id, so the
                        // same text box filters different columns depending on the menu.
                        QueryDic.Add("往来单位", Name);
                    }
                    if (!string.IsNullOrEmpty(xmht_no))
                    {
                        QueryDic.Add("xmht_no", xmht_no);
                    }
                    break;
                case "kp_hzd":
                case "tdjs_fkd":
                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("发票单位", Name);
                    }
                    if (!string.IsNullOrEmpty(xmht_no))
                    {
                        QueryDic.Add("合同编号", xmht_no);
                    }
                    // HasValue guards the conversion below, so a cleared date picker adds no
                    // kp_date entry.
                    if (kp_date.HasValue)
                    {
                        // Only the date part reaches QueryDic, as a ten-character year-month-day
                        // string. The time of day is dropped.
                        QueryDic.Add("kp_date", Convert.ToDateTime(kp_date).ToString("yyyy-MM-dd"));
                    }
                    break;
                case "zzf":
                    if (!string.IsNullOrEmpty(Fylx))
                    {
                        // Each zzf filter is added independently, so any combination of the five
                        // fields can be active at once.
                        QueryDic.Add("风宇类型", Fylx);
                    }
                    if (!string.IsNullOrEmpty(Kplx))
                    {
                        QueryDic.Add("合同付款条款", Kplx);
                    }
                    if (!string.IsNullOrEmpty(Zyfp_no))
                    {
                        QueryDic.Add("足够金额", Zyfp_no);
                    }
                    if (!string.IsNullOrEmpty(Qsym))
                    {
                        QueryDic.Add("数字金额", Qsym);
                    }
                    if (!string.IsNullOrEmpty(Jzym))
                    {
                        QueryDic.Add("汉字金额", Jzym);
                    }
                    break;
                default:
                    break;
            }
            #region
            // Every QueryDic value has its single quotes doubled here, after all the keys are
            // added. The keys are copied into a list first because writing to a Dictionary while
            // enumerating its Keys throws. Assigning to an existing key does not change Count, so
            // the loop bound stays valid.
            if (QueryDic != null && QueryDic.Count > 0)
            {
                // For example, with Name = A'B under gxht_fkd, QueryDic["单位名称"] ends up as A''B.
                List<string> queryKeyList = new List<string>(QueryDic.Keys);
                for (var i = 0; i < QueryDic.Count; i++)
                {
                    QueryDic[queryKeyList[i]] = QueryDic[queryKeyList[i]].Replace("'", "''");
                }
            }
            #endregion
        }

        /// <summary>
        /// 数据查询
        /// </summary>
        /// <param name="condition">过滤条件</param>
        /// <param name="pageSize">每页个数</param>
        /// <param name="currentPage">当前页</param>
        /// <param name="displayCount">返回显示个数</param>
        /// <returns></returns>
        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int
        currentPage, out int displayCount)
        {
            // displayCount starts at 0, so the out parameter already holds a value when no branch
            // matches.
            displayCount = 0;
            // This empty collection is what gets returned for an entity type name that no case
            // handles.
            ObservableCollection<ParentClass> tempCollection = new ObservableCollection<ParentClass>();
            // This switch uses the runtime entity type name, not MenuTag. tdjs_fkd uses a kp_hzd
            // entity, so it falls into the kp_hzd branch and reads the V_kp_hzd view.
            switch (AsEntity.GetType().Name)
            {
                case "gxht_fkd":
                    // Each branch queries the view named "V_" plus the entity type name.
                    // displayCount is returned through the out parameter. An unknown type returns
                    // an empty collection with a count of 0.
                    tempCollection = new
                    ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<gxht_fkd>("V_" +
                    AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount));
                    break;
                case "gw_gxht_fkd"://集团项目付款查询
                    // The third argument to QueryAndPagingGroupBy is null in every branch. Only
                    // the view name, the condition and the paging values change.
                    tempCollection = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<gw_gxht_fkd>("V_" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount));
                    // ToList copies only the references into a new list, which lets ForEach be
                    // used. Changes to the items show up in tempCollection.
                    var gwfkList = tempCollection.ToList();
                    // have_fj is set only to true, and only when fj_name is non-empty. The list
                    // holds the same object references as tempCollection, so the flag shows up in
                    // the returned rows.
                    gwfkList.ForEach(b => { if (!string.IsNullOrEmpty(((gw_gxht_fkd)b).fj_name)) { ((gw_gxht_fkd)b).have_fj = true; } });
                    break;
                case "ysxy_fkd":
                    tempCollection = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<ysxy_fkd>("V_" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount));
                    break;
                case "kp_hzd":
                    // The generic type argument must match the entity that MenuChanged chose,
                    // because each lambda below casts every row to that type.
                    tempCollection = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<kp_hzd>("V_" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount));
                    var jzList = tempCollection.ToList();
                    // zz_dj and rz_dj are rewritten in place for display. "1" becomes 是 and every
                    // other value, including null, becomes 否. The returned rows therefore no
                    // longer hold the raw codes.
                    jzList.ForEach(b =>
                    {
                        if (((kp_hzd)b).zz_dj == "1")
                        {
                            ((kp_hzd)b).zz_dj = "是";
                        }
                        else
                        {
                            ((kp_hzd)b).zz_dj = "否";
                        }
                        if (((kp_hzd)b).rz_dj == "1")
                        {
                            ((kp_hzd)b).rz_dj = "是";
                        }
                        else
                        {
                            ((kp_hzd)b).rz_dj = "否";
                        }
                    });
                    break;
                case "zzf":
                    // zzf rows are returned as the view gives them, with no post-processing.
                    tempCollection = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<zzf>("V_" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount));
                    break;
                default:
                    break;
            }
            return tempCollection;
        }

        /// <summary>
        /// 显示新增View
        /// </summary>
        /// <returns></returns>
        protected override EditDataResult ShowAddView(object parentWindow)
        {
            // tempVm is dynamic, so ChangedDatas, Count and AsEntity are resolved at runtime. Each
            // dialog view model must expose those members, or a RuntimeBinderException is thrown.
            dynamic tempVm = null;
            switch (MenuTag)
            {
                case "gxht_fkd":
                    // Each Add branch follows the same steps: create the view, set the owner, take
                    // its view model from DataContext, configure it, run Initial, assign AsEntity,
                    // subscribe to changes, then open the dialog modally.
                    ModifyOrAddProcurementContractPayment procurementContractPaymentView = new ModifyOrAddProcurementContractPayment();
                    procurementContractPaymentView.IsAddIcoVisibility = Visibility.Visible;
                    // The as cast gives null when parentWindow is not a Window, and the dialog
                    // then opens without an owner.
                    procurementContractPaymentView.Owner = parentWindow as Window;
                    // A direct cast is used here. It throws InvalidCastException if the view's
                    // DataContext holds any other type.
                    ModifyOrAddProcurementContractPaymentVM procurementContractPaymentVm = (ModifyOrAddProcurementContractPaymentVM)procurementContractPaymentView.DataContext;
                    tempVm = procurementContractPaymentVm;
                    procurementContractPaymentVm.IsHaveSubItem = true;
                    procurementContractPaymentVm.IsShowAddSubItem = false;
                    // In the Add path Initial() runs before AsEntity is assigned. The
                    // ChangedDatasChanged handler is attached last, just before the dialog opens.
                    procurementContractPaymentVm.Initial();
                    procurementContractPaymentVm.AsEntity = new kp_hzd();
                    procurementContractPaymentVm.ThisWin = procurementContractPaymentView;
                    // OnChangedDatasChanged receives the dialog's change notifications while the
                    // modal window is open.
                    procurementContractPaymentVm.ChangedDatasChanged+=new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    // ShowDialog blocks until the window closes, so ChangedDatas read after the
                    // switch holds everything the dialog saved. Its return value is ignored in the
                    // Add path.
                    procurementContractPaymentView.ShowDialog();
                    break;
                case "gw_gxht_fkd":
                    ModifyOrAddAbdProcurementContractPayment abbprocurementContractPaymentView = new ModifyOrAddAbdProcurementContractPayment();
                    abbprocurementContractPaymentView.IsAddIcoVisibility = Visibility.Visible;
                    abbprocurementContractPaymentView.Owner = parentWindow as Window;
                    ModifyOrAddAbdProcurementContractPaymentVM abdprocurementContractPaymentVm = (ModifyOrAddAbdProcurementContractPaymentVM)abbprocurementContractPaymentView.DataContext;
                    tempVm = abdprocurementContractPaymentVm;
                    // Unlike the gxht_fkd branch, this one never sets IsShowAddSubItem. The
                    // dialog's entity is gw_gxht_fkd_cpqd.
                    abdprocurementContractPaymentVm.IsHaveSubItem = true;
                    abdprocurementContractPaymentVm.Initial();
                    abdprocurementContractPaymentVm.AsEntity = new gw_gxht_fkd_cpqd();
                    abdprocurementContractPaymentVm.ThisWin = abbprocurementContractPaymentView;
                    abdprocurementContractPaymentVm.ChangedDatasChanged+=new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    abbprocurementContractPaymentView.ShowDialog();
                    break;
                case "ysxy_fkd":
                    ModifyOrAddTransportationPayment transportationPaymentView = new ModifyOrAddTransportationPayment();
                    transportationPaymentView.IsAddIcoVisibility = Visibility.Visible;
                    transportationPaymentView.Owner = parentWindow as Window;
                    ModifyOrAddTransportationPaymentVM transportationPaymentVm = (ModifyOrAddTransportationPaymentVM)transportationPaymentView.DataContext;
                    tempVm = transportationPaymentVm;
                    // The transport-agreement dialog is the only Add dialog opened with
                    // IsHaveSubItem set to false.
                    transportationPaymentVm.IsHaveSubItem = false;
                    transportationPaymentVm.Initial();
                    transportationPaymentVm.AsEntity = new ysxy_fkd();
                    transportationPaymentVm.ThisWin = transportationPaymentView;
                    transportationPaymentVm.ChangedDatasChanged+=new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    transportationPaymentView.ShowDialog();
                    break;
                case "zzf":
                    ModifyOrAddOverhead overheadView = new ModifyOrAddOverhead();
                    overheadView.IsAddIcoVisibility = Visibility.Visible;
                    overheadView.Owner = parentWindow as Window;
                    ModifyOrAddOverheadVM overheadVm = (ModifyOrAddOverheadVM)overheadView.DataContext;
                    tempVm = overheadVm;
                    overheadVm.IsHaveSubItem = true;
                    overheadVm.Initial();
                    // The zzf dialog works on zzf_fymx while the list itself shows zzf rows.
                    overheadVm.AsEntity = new zzf_fymx();
                    overheadVm.ThisWin = overheadView;
                    overheadVm.ChangedDatasChanged+=new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    overheadView.ShowDialog();
                    break;
            }
            if (tempVm != null)
            {
                // An Add counts as successful only when the dialog's VM reports changed rows. A
                // tag with no dialog here (kp_hzd, tdjs_fkd) leaves tempVm null and returns
                // Failed.
                return new EditDataResult(tempVm.ChangedDatas, EditAction.Add, tempVm.ChangedDatas.Count != 0);
            }
            return EditDataResult.Failed;
        }


        /// <summary>
        /// 显示编辑View
        /// </summary>
        /// <returns></returns>
        protected override EditDataResult ShowUpdateView(object parentWindow, Boolean isView = false)
        {
            // The first checked row takes priority over the focused row. With several rows
            // checked, only the first one in SelectedDC is edited.
            ParentClass currentSelect = null;
            // SelectedDC maps each row's key to the row. If nothing is checked and SelectItem is
            // null, currentSelect stays null, and the id read in every branch then throws
            // NullReferenceException.
            if (SelectedDC.Count > 0)
            {
                currentSelect = SelectedDC.First().Value;
            }
            else
            {
                currentSelect = SelectItem;
            }
            bool? result = null;
            dynamic tempVm = null;
            switch (MenuTag)
            {
                case "gxht_fkd":
                    ModifyOrAddProcurementContractPayment modifyOrAddProcurementContractPaymentView = new ModifyOrAddProcurementContractPayment();
                    // Edit dialogs hide the add icon and show the modify icon, and WinState
                    // switches them into Modify mode.
                    modifyOrAddProcurementContractPaymentView.IsAddIcoVisibility = Visibility.Collapsed;
                    modifyOrAddProcurementContractPaymentView.IsMotifyIcoVisibility = Visibility.Visible;
                    modifyOrAddProcurementContractPaymentView.WinState = WinModificationState.Modify;
                    modifyOrAddProcurementContractPaymentView.Owner = parentWindow as Window;
                    ModifyOrAddProcurementContractPaymentVM modifyOrAddProcurementContractPaymentVm =
                    (ModifyOrAddProcurementContractPaymentVM)modifyOrAddProcurementContractPaymentView.DataContext;
                    tempVm = modifyOrAddProcurementContractPaymentVm;
                    // KeyValue must be set before Initial() and QueryData(), so the dialog loads
                    // the chosen record.
                    modifyOrAddProcurementContractPaymentVm.KeyValue = ((gxht_fkd)currentSelect).gxht_fkd_id;
                    modifyOrAddProcurementContractPaymentVm.Initial();
                    modifyOrAddProcurementContractPaymentVm.AsEntity = new kp_hzd();
                    modifyOrAddProcurementContractPaymentVm.IsView = isView;
                    modifyOrAddProcurementContractPaymentVm.ThisWin = modifyOrAddProcurementContractPaymentView;
                    // QueryData runs after KeyValue, Initial and AsEntity are set, so it loads the
                    // record and its sub-items for the chosen id.
                    modifyOrAddProcurementContractPaymentVm.QueryData();
                    modifyOrAddProcurementContractPaymentVm.ChangedDatasChanged+=new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    result = modifyOrAddProcurementContractPaymentView.ShowDialog();
                    break;
                case "gw_gxht_fkd":
                    ModifyOrAddAbdProcurementContractPayment modifyOrAddAbdProcurementContractPaymentView = new ModifyOrAddAbdProcurementContractPayment();
                    modifyOrAddAbdProcurementContractPaymentView.IsAddIcoVisibility = Visibility.Collapsed;
                    modifyOrAddAbdProcurementContractPaymentView.IsMotifyIcoVisibility = Visibility.Visible;
                    modifyOrAddAbdProcurementContractPaymentView.WinState = WinModificationState.Modify;
                    modifyOrAddAbdProcurementContractPaymentView.Owner = parentWindow as Window;
                    ModifyOrAddAbdProcurementContractPaymentVM modifyOrAddAbdProcurementContractPaymentVm =
                    (ModifyOrAddAbdProcurementContractPaymentVM)modifyOrAddAbdProcurementContractPaymentView.DataContext;
                    tempVm = modifyOrAddAbdProcurementContractPaymentVm;
                    // In this branch QueryData and SetBtnEnable run before IsView and ThisWin are
                    // assigned.
                    modifyOrAddAbdProcurementContractPaymentVm.KeyValue = ((gw_gxht_fkd)currentSelect).gxht_fkd_id;
                    modifyOrAddAbdProcurementContractPaymentVm.Initial();
                    modifyOrAddAbdProcurementContractPaymentVm.AsEntity = new gw_gxht_fkd_cpqd();
                    modifyOrAddAbdProcurementContractPaymentVm.QueryData();
                    modifyOrAddAbdProcurementContractPaymentVm.SetBtnEnable();
                    modifyOrAddAbdProcurementContractPaymentVm.IsView = isView;
                    modifyOrAddAbdProcurementContractPaymentVm.ThisWin = modifyOrAddAbdProcurementContractPaymentView;
                    modifyOrAddAbdProcurementContractPaymentVm.ChangedDatasChanged+=new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    result = modifyOrAddAbdProcurementContractPaymentView.ShowDialog();
                    break;
                case "ysxy_fkd":
                    ModifyOrAddTransportationPayment modifyOrAddTransportationPaymentView = new ModifyOrAddTransportationPayment();
                    modifyOrAddTransportationPaymentView.IsAddIcoVisibility = Visibility.Collapsed;
                    modifyOrAddTransportationPaymentView.IsMotifyIcoVisibility = Visibility.Visible;
                    modifyOrAddTransportationPaymentView.WinState = WinModificationState.Modify;
                    modifyOrAddTransportationPaymentView.Owner = parentWindow as Window;
                    ModifyOrAddTransportationPaymentVM modifyOrAddTransportationPaymentVm =
                    (ModifyOrAddTransportationPaymentVM)modifyOrAddTransportationPaymentView.DataContext;
                    tempVm = modifyOrAddTransportationPaymentVm;
                    // The transport dialog gets IsSubItemEdit = true and no QueryData call here,
                    // so its loading is left to Initial.
                    modifyOrAddTransportationPaymentVm.KeyValue = ((ysxy_fkd)currentSelect).ysxy_fkd_id;
                    modifyOrAddTransportationPaymentVm.Initial();
                    modifyOrAddTransportationPaymentVm.AsEntity = new ysxy_fkd();
                    modifyOrAddTransportationPaymentVm.IsView = isView;
                    modifyOrAddTransportationPaymentVm.ThisWin = modifyOrAddTransportationPaymentView;
                    modifyOrAddTransportationPaymentVm.IsSubItemEdit = true;
                    modifyOrAddTransportationPaymentVm.ChangedDatasChanged+=new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    result = modifyOrAddTransportationPaymentView.ShowDialog();
                    break;
                case "kp_hzd":
                    // kp_hzd and tdjs_fkd open the same ModifyOrAddInvoiceInfo dialog. Neither
                    // assigns AsEntity or IsView, so isView does not reach this dialog, and
                    // tempVm.AsEntity below is whatever the dialog set itself.
                    ModifyOrAddInvoiceInfo modifyOrAddInvoiceInfoView = new ModifyOrAddInvoiceInfo();
                    modifyOrAddInvoiceInfoView.IsAddIcoVisibility = Visibility.Visible;
                    modifyOrAddInvoiceInfoView.Owner = parentWindow as Window;
                    modifyOrAddInvoiceInfoView.WinState = WinModificationState.Modify;
                    ModifyOrAddInvoiceInfoVM modifyOrAddInvoiceInfoVM =
                    (ModifyOrAddInvoiceInfoVM)modifyOrAddInvoiceInfoView.DataContext;
                    tempVm = modifyOrAddInvoiceInfoVM;
                    modifyOrAddInvoiceInfoVM.ThisWin = modifyOrAddInvoiceInfoView;
                    // KeyValue is set before Initial, as in the other branches, so Initial can
                    // load the record with this kp_hzd_id.
                    modifyOrAddInvoiceInfoVM.KeyValue = ((kp_hzd)currentSelect).kp_hzd_id;
                    modifyOrAddInvoiceInfoVM.Initial();
                    modifyOrAddInvoiceInfoVM.ChangedDatasChanged+=new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    result = modifyOrAddInvoiceInfoView.ShowDialog();
                    break;
                case "tdjs_fkd":
                    ModifyOrAddInvoiceInfo invoiceInfoView = new ModifyOrAddInvoiceInfo();
                    invoiceInfoView.IsAddIcoVisibility = Visibility.Visible;
                    invoiceInfoView.Owner = parentWindow as Window;
                    invoiceInfoView.WinState = WinModificationState.Modify;
                    ModifyOrAddInvoiceInfoVM invoiceInfoVM =
                    (ModifyOrAddInvoiceInfoVM)invoiceInfoView.DataContext;
                    tempVm = invoiceInfoVM;
                    invoiceInfoVM.ThisWin = invoiceInfoView;
                    // tdjs_fkd rows are kp_hzd entities (see MenuChanged), so the cast to kp_hzd
                    // and the kp_hzd_id key are used here too.
                    invoiceInfoVM.KeyValue = ((kp_hzd)currentSelect).kp_hzd_id;
                    invoiceInfoVM.Initial();
                    invoiceInfoVM.ChangedDatasChanged+=new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    result = invoiceInfoView.ShowDialog();
                    break;
                case "zzf":
                    ModifyOrAddOverhead modifyOrAddOverheadView = new ModifyOrAddOverhead();
                    modifyOrAddOverheadView.IsAddIcoVisibility = Visibility.Visible;
                    modifyOrAddOverheadView.Owner = parentWindow as Window;
                    modifyOrAddOverheadView.WinState = WinModificationState.Modify;
                    ModifyOrAddOverheadVM modifyOrAddOverheadVM =
                    (ModifyOrAddOverheadVM)modifyOrAddOverheadView.DataContext;
                    tempVm = modifyOrAddOverheadVM;
                    modifyOrAddOverheadVM.ThisWin = modifyOrAddOverheadView;
                    modifyOrAddOverheadVM.AsEntity = new zzf_fymx();
                    modifyOrAddOverheadVM.IsView = isView;
                    // The zzf branch assigns AsEntity and IsView before KeyValue and Initial, then
                    // calls QueryData and SetBtnEnable.
                    modifyOrAddOverheadVM.KeyValue = ((zzf)currentSelect).zzf_id;
                    modifyOrAddOverheadVM.Initial();
                    modifyOrAddOverheadVM.QueryData();
                    modifyOrAddOverheadVM.SetBtnEnable();
                    modifyOrAddOverheadVM.ChangedDatasChanged+=new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
                    result = modifyOrAddOverheadView.ShowDialog();
                    break;

            }
            if (tempVm != null)
            {
                // The result pairs the dialog's AsEntity with the originally selected row. Success
                // requires ShowDialog to return exactly true; false and null both count as not
                // saved.
                return new EditDataResult(tempVm.AsEntity, currentSelect, result == true);
            }
            return EditDataResult.Failed;
        }

        /// <summary>
        /// 数据导出
        /// </summary>
        protected override void DataExport(RCDataExport wpfDataExport, DataTable selectTable)
        {
            string createTable = string.Empty;
            switch (MenuTag)
            {
                case "ysxy_fkd":
                    // The transport-agreement export adds the jldh column and drops 往来单位 before
                    // the export dialog is built.
                    AddVisibleColumn(selectTable, "jldh", null, -1);
                    // DataColumnCollection.Remove(string) throws ArgumentException when the column
                    // is absent. selectTable must contain 往来单位 here, and 单位名称 in the gw_gxht_fkd
                    // case.
                    selectTable.Columns.Remove("往来单位");
                    createTable = "运输协议支付";
                    break;
                case "gxht_fkd":
                    createTable = "支付";
                    // The export name depends on the global declare-system type. Only G_KS uses
                    // 购销合同支付, and everything else uses 支付.
                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.G_KS)
                    {
                        createTable = "购销合同支付";
                    }
                    break;
                case "gw_gxht_fkd":
                    selectTable.Columns.Remove("单位名称");
                    createTable = "集团支付";
                    break;
                default:
                    break;
            }
            ((RCDataExportViewModel)wpfDataExport.DataContext).WPF_DataExport(new ObservableCollection<ParentClass>(SelectedDC.Values.ToList()), selectTable, true, createTable, EntityAttribute);
            // The export view model is filled before ShowDialog, so the dialog opens with its data
            // already prepared.
            wpfDataExport.ShowDialog();
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        protected override int DeleteData()
        {
            int rowsNumber = 0;
            // The base delete runs first. The mapping rows keyed by the same selected ids are
            // removed afterwards.
            rowsNumber = base.DeleteData();
            // Each extra delete reads the keys still in SelectedDC after the base delete. The base
            // call must not clear the selection first, or these statements would lose their ids.
            if (string.Equals("gxht_fkd", MenuTag))
            {
                string idList = "";
                foreach (var item in SelectedDC)
                {
                    // Ids are quoted with inner quotes doubled and joined with commas. The
                    // trailing comma is trimmed below, so ids a and b give ('a','b').
                    idList = idList + "'" + item.Key.Replace("'", "''") + "',";
                }
                // With ids a and b this builds Delete from ysxy_fkd_mapping_hzd where paymentid in
                // ('a','b').
                string endIdList = "Delete from ysxy_fkd_mapping_hzd where paymentid in (" + idList.TrimEnd(',') + ")";
                // Only the mapping delete for gxht_fkd adds to the returned count. The gw_gxht_fkd
                // branch's mapping delete is not counted.
                rowsNumber += _bizLogic.ExecuteSql(endIdList);
            }
            else if ("gw_gxht_fkd".Equals(MenuTag))
            {
                List<string> strSql = new List<string>();
                StringBuilder strwhereIds = new StringBuilder();
                foreach (var item in SelectedDC)
                {
                    strwhereIds.Append(",'" + item.Key.Replace("'", "''") + "'");
                }
                // Remove(0, 1) drops the leading comma. It needs at least one selected id, because
                // an empty builder throws ArgumentOutOfRangeException.
                strwhereIds.Remove(0, 1);
                // GetDeleteByColumnInSql builds the statement from the view name, the column and
                // the joined id list. UserDefineExecute then runs the list, and its result is not
                // read here.
                strSql.Add(_bizLogic.GetDeleteByColumnInSql("v_ysxy_fkd_mapping_hzd", "paymentid", strwhereIds.ToString()));
                _bizLogic.UserDefineExecute(strSql);
            }
            return rowsNumber;
        }

        /// <summary>
        /// 重置
        /// </summary>
        protected override void Reset()
        {

            // Clears every filter field. Djzt is set to "0" instead of null, so it stays an active
            // filter for tdjs_fkd. ZffsSelectedItem = null also clears pay_type through its
            // setter.
            Name = "";
            // ZffsSelectedItem = null also empties pay_type through its setter, so setting
            // pay_type a few lines earlier does not change the outcome.
            xmht_no = "";
            pay_type = "";
            Spzt = null;
            Rzdj = null;
            kp_date = null;
            Djzt = "0";
            ZffsSelectedItem = null;
            Fylx = "";
            Kplx = "";
            Zyfp_no = "";
            Qsym = "";
            Jzym = "";
            pz_no = "";
        }

        /// <summary>
        /// 设置发票状态
        /// </summary>
        /// <param name="isInvoice">是否转为发票</param>
        private void SetInvoiceState(bool isInvoice)
        {
            StringBuilder strSql = new StringBuilder();
            // The table name is the runtime entity type name. Both kp_hzd and tdjs_fkd therefore
            // update kp_hzd.
            strSql.Append("update " + AsEntity.GetType().Name + " set ");
            if (isInvoice)
            {
                strSql.Append("zzfp='1'");
            }
            else
            {
                strSql.Append("zzfp='0'");
            }
            // SelectedDC must not be empty. On an empty dictionary FirstOrDefault returns a pair
            // with a null Value, and GetPrimaryKeyName then throws. ZZFP and RZFP check the count
            // before they get here.
            strSql.Append(" where " + SelectedDC.FirstOrDefault().Value.GetPrimaryKeyName() + " in (");
            foreach (var item in SelectedDC)
            {
                // For ids a and b and a primary key named k, the finished statement is update
                // kp_hzd set zzfp='1' where k in ('a','b').
                strSql.Append("'" + item.Key.Replace("'", "''") + "',");
            }
            // Removes the trailing comma after the last quoted id, so the IN list closes as
            // ('a','b').
            strSql.Remove(strSql.Length - 1, 1);
            strSql.Append(")");
            // This runs on the worker thread started by ZZFP or RZFP. Any exception from
            // ExecuteSql propagates to their inner catch.
            _bizLogic.ExecuteSql(strSql.ToString());
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public override void RefreshUI()
        {
            // For tdjs_fkd the invoice totals are reloaded before the base refresh. The first
            // table's first row must contain the columns 未制票据, 剩余应付定金 and 入账票据.
            if (MenuTag == "tdjs_fkd")
            {
                DataSet hzDataSet = _bizLogic.GetHzdFpDjCount();
                // Tables[0] requires the DataSet to contain at least one table. A null DataSet or
                // an empty first table leaves the previous totals in place.
                if (hzDataSet != null && hzDataSet.Tables[0].Rows.Count > 0)
                {
                    // These writes go through the property setters, unlike the ones in
                    // MenuChanged, so the bound totals refresh at once.
                    NotZzdj = hzDataSet.Tables[0].Rows[0]["未制票据"].ToString();
                    NotRzdj = hzDataSet.Tables[0].Rows[0]["剩余应付定金"].ToString();
                    ZzdjAndRzdj = hzDataSet.Tables[0].Rows[0]["入账票据"].ToString();
                }
            }
            // The base refresh runs for every menu. Only tdjs_fkd reloads the totals first.
            base.RefreshUI();
        }

        /// <summary>
        /// 设置附件下载参数
        /// </summary>
        protected override void SetFjDownloadParam()
        {
            // Other menus keep their current DownloadFjType and FjName.
            if (MenuTag == "gw_gxht_fkd")
            {
                DownloadFjType = FjType.GwGxhtFkd;
                // The timestamp is precise to the second, so two downloads within the same second
                // get the same file name.
                FjName = "集团付款附件" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip";
            }
        }
        #endregion

        #region 按钮命令事件
        /// <summary>
        /// 按钮Command方法
        /// </summary>
        /// <param name="parameter"></param>
        private void MenuChanged(TreeViewItem parameter)
        {
            // Setup runs only while AsEntity is null, so the first menu tag chosen fixes the
            // entity for this view model. The base menu command still runs every time.
            if (parameter.Tag != null && AsEntity == null)
            {
                // Tag.ToString() is stored as the menu key. The parameter itself must be non-null,
                // since parameter.Tag is read before anything else.
                MenuTag = parameter.Tag.ToString();
                // SearchContent pairs this class name with the tag, so stored search settings are
                // kept per menu.
                SearchContent = new string[] { this.GetType().Name, MenuTag };
                switch (MenuTag)
                {
                    case "gxht_fkd":
                        AsEntity = new gxht_fkd();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnZZFPVisibility = Visibility.Collapsed;
                        BtnRZFPVisibility = Visibility.Collapsed;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        // Each payment menu queries dm_fkfs again and replaces ZffsCollection,
                        // which notifies the combo box.
                        ZffsCollection = new ObservableCollection<dm_fkfs>(_bizLogic.QueryData<dm_fkfs>("dm_fkfs"));
                        break;
                    case "gw_gxht_fkd":
                        AsEntity = new gw_gxht_fkd();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnZZFPVisibility = Visibility.Collapsed;
                        BtnRZFPVisibility = Visibility.Collapsed;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        ZffsCollection = new ObservableCollection<dm_fkfs>(_bizLogic.QueryData<dm_fkfs>("dm_fkfs"));
                        break;
                    case "ysxy_fkd":
                        AsEntity = new ysxy_fkd();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnZZFPVisibility = Visibility.Collapsed;
                        BtnRZFPVisibility = Visibility.Collapsed;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        ZffsCollection = new ObservableCollection<dm_fkfs>(_bizLogic.QueryData<dm_fkfs>("dm_fkfs"));
                        break;
                    case "kp_hzd":
                        // These columns are listed in NotVisibleColNames for both kp_hzd and
                        // tdjs_fkd, which share the kp_hzd entity.
                        NotVisibleColNames = new string[]
                        {"receivable_org_id","receivable_account_id","pay_account_id","gxs_check","contract_id"};
                        AsEntity = new kp_hzd();
                        // kp_hzd hides add, modify and delete and shows only the two zzfp buttons.
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnZZFPVisibility = Visibility.Visible;
                        BtnRZFPVisibility = Visibility.Visible;
                        break;
                    case "tdjs_fkd":
                        NotVisibleColNames = new string[]
                        {"receivable_org_id","receivable_account_id","pay_account_id","gxs_check","contract_id"};
                        AsEntity = new kp_hzd();
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnZZFPVisibility = Visibility.Collapsed;
                        BtnRZFPVisibility = Visibility.Collapsed;
                        // tdjs_fkd reads the totals once here. RefreshUI reads them again later
                        // through the notifying setters.
                        DataSet dsres = _bizLogic.GetHzdFpDjCount();
                        if (dsres != null && dsres.Tables[0].Rows.Count > 0)
                        {
                            // This writes the backing fields directly, so no change notification
                            // is raised here. QueryData and RefreshUI are relied on to publish the
                            // values later.
                            _NotZzdj = dsres.Tables[0].Rows[0]["未制票据"].ToString();
                            _NotRzdj = dsres.Tables[0].Rows[0]["剩余应付定金"].ToString();
                            _ZzdjAndRzdj = dsres.Tables[0].Rows[0]["入账票据"].ToString();
                        }
                        break;
                    case "zzf":
                        // zzf sets only the add, modify and delete buttons and leaves the
                        // sub-edit, zzfp, import and export visibility as they were.
                        AsEntity = new zzf();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        break;
                    // For an unknown tag AsEntity stays null, so the next click runs the setup
                    // again. QueryData is still called below.
                    default:
                        break;
                }
                // QueryData runs after AsEntity and the buttons are set, so the first page loads
                // with the chosen entity. It runs only on this setup pass.
                QueryData();
            }
            // The base command runs on every click, including clicks where the setup above was
            // skipped.
            base.MenuCommand.Execute(parameter);
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// 转发票
        /// </summary>
        /// <param name="parameter"></param>
        private void ZZFP(MetroWindow parameter)
        {
            string message;
            try
            {
                // A null selection and an empty selection both show the same prompt and stop
                // before the confirmation dialog.
                if (SelectedDC == null)
                {
                    // The message boxes pass a null owner, and the OK-only prompt ends the command
                    // without touching any data.
                    ETRIMP_MessageBoxWPF.Show(null, "转发票要选择款项，请重新选择！", ETRIMP_MessageBoxCaption.RoadCondition, ETRIMP_MessageBoxIcon.Information,
                    ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                if (SelectedDC.Count() <= 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "转发票要选择款项，请重新选择！", ETRIMP_MessageBoxCaption.RoadCondition, ETRIMP_MessageBoxIcon.Information,
                    ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                else
                {
                    // For example, with three rows checked the prompt ends with 当前已选择了 3 条数据。
                    message =
                    $"你确定要进行转发票操作吗? 当前已选择了 {SelectedDC.Count()} 条数据。";
                }
                var result =
                    ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.RoadCondition, ETRIMP_MessageBoxIcon.Question,
                        ETRIMP_MessageBoxButtons.OKCancel);
                // Only a true result continues. Cancel, or closing the box, leaves the rows
                // unchanged.
                if (result == true)
                {
                    // The update runs on a worker thread. WaitImg is toggled through the
                    // dispatcher because it is bound to the UI. The 80 ms sleep lets the busy
                    // indicator show before the database call starts.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke(
                            new Action(
                                delegate
                                {
                                    // Dispatcher.Invoke is synchronous, so WaitImg is already true
                                    // on the UI thread before the sleep begins.
                                    WaitImg = true;
                                }));
                            Thread.Sleep(80);
                            SetInvoiceState(true);
                            Application.Current.Dispatcher.Invoke(
                            new Action(
                                delegate
                                {
                                    WaitImg = false;

                                }));
                            // The checkboxes are cleared and the grid reloaded only after the
                            // update succeeds. On an exception both are skipped and only a message
                            // is shown.
                            ClearCheckBox();
                            // ClearCheckBox and QueryData run on the worker thread, after WaitImg
                            // has been turned off.
                            QueryData();
                        }
                        catch (Exception ex)
                        {
                            // The log entry is written before the dispatcher call, and WaitImg is
                            // reset there so the busy indicator does not stay on after a failure.
                            CommonFunctions.WriteExceptionLog(ex, "发票款项操作");
                            Application.Current.Dispatcher.Invoke(
                            new Action(
                                delegate
                                {
                                    WaitImg = false;
                                    ETRIMP_MessageBoxWPF.Show(null, "转发票款项失败！", ETRIMP_MessageBoxCaption.RoadCondition,
                                    ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                                }));
                        }
                    });
                }
            }
            catch (Exception e1)
            {
                // This logs exceptions raised while checking the selection or showing the prompts,
                // before any update starts.
                CommonFunctions.WriteExceptionLog(e1, "获取转发票信息");
            }
        }
        /// <summary>
        /// 撤回发票
        /// </summary>
        /// <param name="parameter"></param>
        private void RZFP(MetroWindow parameter)
        {
            string message;
            try
            {
                // The selection checks and the prompt mirror ZZFP. Only the confirmation text and
                // the later update differ.
                if (SelectedDC == null)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "转发票要选择款项，请重新选择！", ETRIMP_MessageBoxCaption.RoadCondition, ETRIMP_MessageBoxIcon.Information,
                    ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                if (SelectedDC.Count() <= 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "转发票要选择款项，请重新选择！", ETRIMP_MessageBoxCaption.RoadCondition, ETRIMP_MessageBoxIcon.Information,
                    ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                else
                {
                    message =
                    $"你确定要进行撤回发票操作吗? 当前已选择了 {SelectedDC.Count()} 条数据。";
                }

                var result =
                    ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.RoadCondition, ETRIMP_MessageBoxIcon.Question,
                        ETRIMP_MessageBoxButtons.OKCancel);
                if (result == true)
                {
                    // This mirrors ZZFP but sets zzfp back to '0' on the checked rows.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke(
                            new Action(
                                delegate
                                {
                                    WaitImg = true;
                                }));
                            Thread.Sleep(80);
                            // SetInvoiceState(false) writes zzfp='0' for every checked row in one
                            // statement.
                            SetInvoiceState(false);
                            Application.Current.Dispatcher.Invoke(
                            new Action(
                                delegate
                                {
                                    WaitImg = false;

                                }));
                            ClearCheckBox();
                            // As in ZZFP, the checkboxes are cleared and the grid reloaded only
                            // when the update did not throw.
                            QueryData();
                        }
                        catch (Exception ex)
                        {
                            CommonFunctions.WriteExceptionLog(ex, "发票款项操作");
                            Application.Current.Dispatcher.Invoke(
                            new Action(
                                delegate
                                {
                                    WaitImg = false;
                                    // On failure only this message is shown. The checked rows stay
                                    // selected because ClearCheckBox was skipped.
                                    ETRIMP_MessageBoxWPF.Show(null, "回退发票款项失败！", ETRIMP_MessageBoxCaption.RoadCondition,
                                    ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                                }));
                        }
                    });
                }
            }
            catch (Exception e1)
            {
                // As in ZZFP, only exceptions from the checks and prompts reach this catch.
                CommonFunctions.WriteExceptionLog(e1, "获取撤回发票信息");
            }
        }
        #endregion

    }

}
