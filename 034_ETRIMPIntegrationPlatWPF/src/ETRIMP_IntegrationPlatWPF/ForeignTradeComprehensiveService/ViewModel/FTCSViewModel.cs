using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using Entities.WM.WZFEntities;
using Entities.WM.WZFEntities.InterfaceEntities;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View;
using ETRIMP_InterfaceClassLibraryLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    /// <summary>
    /// 外贸综合服务平台ViewModel
    /// </summary>
    public partial class FTCSViewModel : ObservableObject
    {
        //  外贸综合服务平台当前对象

        Visibility firstLoadField;
        /// <summary>
        /// Text shown with the first-load overlay; the constructor sets it to an initialising
        /// message and the startup sync clears it.
        /// </summary>
        string firstLoadTextField;
        /// <summary>
        /// Shared instance, assigned by the static constructor and replaced by MethodNew; because
        /// it is a plain public field, code that kept the old reference keeps using the old object
        /// after a replacement.
        /// </summary>
        public static FTCSViewModel Instance;
        /// <summary>
        /// Business-logic object used for every database read, web interface call and the final
        /// execution of queued SQL; it is created once per instance in the constructor.
        /// </summary>
        protected readonly WZFBizLogic _bizLogic;

        /// <summary>
        /// 界面是否首次加载
        /// </summary>
        public Visibility FirstLoad
        {
            // The backing field is never set before this is first read, so it holds
            // Visibility.Visible, the enum's zero value, and the overlay shows from construction
            // until QueryBljdByWeb collapses it.
            get
            {
                return this.firstLoadField;
            }
            set
            {
                this.firstLoadField = value;
                // The string passed must match the property name exactly, or bindings to it will
                // not refresh; the same holds for every setter in this class.
                this.RaisePropertyChanged("FirstLoad");
            }
        }
        /// <summary>
        /// 界面是否首次加载的文本信息
        /// </summary>
        public string FirstLoadText {
            get
            {
                return this.firstLoadTextField;
            }
            set
            {
                this.firstLoadTextField = value;
                this.RaisePropertyChanged("FirstLoadText");
            }
        }
        /// <summary>
        /// Backing field for the customer information child view model, filled in the constructor.
        /// </summary>
        CustomerInfoViewModel _customerViewModel;
        /// <summary>
        ///客户信息ViewModel
        /// </summary>
        public CustomerInfoViewModel CustomerViewModel
        {
            get
            {
                return _customerViewModel;
            }
            set
            {
                _customerViewModel = value;
                this.RaisePropertyChanged("CustomerViewModel");
            }
        }
        /// <summary>
        /// Backing field for the DBTS child view model, filled in the constructor.
        /// </summary>
        DBTSViewModel _dbtsViewModel;
        /// <summary>
        ///担保托收-委托ViewModel
        /// </summary>
        public DBTSViewModel DBTSViewModel
        {
            get
            {
                return _dbtsViewModel;
            }
            set
            {
                _dbtsViewModel = value;
                this.RaisePropertyChanged("DBTSViewModel");
            }
        }
        /// <summary>
        /// Backing fields for the three customer counts start at 0; each setter raises its own
        /// change notification, so the counters refresh independently.
        /// </summary>
        int CountOkField;
        /// <summary>
        /// 满足条件的客户信息数量
        /// </summary>
        public int CountOk
        {
            get
            {
                return this.CountOkField;
            }
            set
            {
                this.CountOkField = value;
                this.RaisePropertyChanged("CountOk");
            }
        }
        int CountUnderField;

        /// <summary>
        /// 不足条件的客户信息数量
        /// </summary>
        public int CountUnder
        {
            get
            {
                return this.CountUnderField;
            }
            set
            {
                this.CountUnderField = value;
                this.RaisePropertyChanged("CountUnder");
            }
        }

        int CountTotalField;

        /// <summary>
        /// 客户信息总数量
        /// </summary>
        public int CountTotal
        {
            get
            {
                return this.CountTotalField;
            }
            set
            {
                this.CountTotalField = value;
                this.RaisePropertyChanged("CountTotal");
            }
        }

        /// <summary>
        /// Statements gathered during a sync run: QueryRdxxInfo and UpdateCustomsState append
        /// updates, deletes and inserts here across every batch, and QueryCustomerInfoByBatch hands
        /// the whole list to UserDefineExecute in one call at the end.
        /// </summary>
        List<string> custDefineSql = new List<string>();

        /// <summary>
        /// Tag of the selected tab, set through the TabControlSelectedTag property;
        /// DownloadTemplate reads it to preset the template type.
        /// </summary>
        string tabControlSelectedTagField;

        /// <summary>
        /// 当前选中的选项卡的标签名 
        /// </summary>
        public string TabControlSelectedTag
        {
            get
            {
                return this.tabControlSelectedTagField;
            }
            set
            {
                this.tabControlSelectedTagField = value;
                this.RaisePropertyChanged("TabControlSelectedTag");
            }
        }
        /// <summary>
        /// 版权信息
        /// </summary>
        string copyRight = string.Empty;

        /// <summary>
        /// 版权信息
        /// </summary>
        public string CopyRight
        {
            get
            {
                return this.copyRight;
            }
            set
            {
                this.copyRight = value;
                this.RaisePropertyChanged("CopyRight");
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public FTCSViewModel()
        {
            // Shown in the first-load overlay until the startup sync clears it.
            FirstLoadText = "系统正在初始化...";
            // Every sync method in this class goes through this object; the field is readonly, so
            // this is its only assignment.
            _bizLogic = new WZFBizLogic();
            CustomerViewModel = new CustomerInfoViewModel();
            DBTSViewModel = new DBTSViewModel();
            CopyRight = "Syrivan武胜软件    ©Copyright武胜软件" + GlobalSystemParam.CopyRight + " 版权所有®";
            // Runs synchronously on whichever thread constructs the object, including through the
            // static constructor and MethodNew, and overwrites the global area code list each
            // time.
            GlobalSystemParam.OnlineAreaCodeList = new InterfaceClassLibrary().GetOnlineAreas();
        }

        /// <summary>
        /// 打开选项卡命令
        /// </summary>
        public RelayCommand<object> OpenOptionCommand
        {
            // Each read of the property returns a new RelayCommand; its parameter is an index into
            // OptionViewModel.Instance.OptionMenuList.
            get
            {
                return new RelayCommand<object>((tabIndex) =>
                {
                    try
                    {
                        // Convert.ToInt32 turns a null parameter into 0, so a command without a
                        // parameter selects the first menu entry; the string "2" selects the
                        // third.
                        int selectTabIndex = Convert.ToInt32(tabIndex);
                        OptionViewModel.Instance.SelectedOptionMenu = OptionViewModel.Instance.OptionMenuList[selectTabIndex];
                    }
                    catch (System.Exception ex)
                    {
                        // A parameter that cannot be converted, or an index outside the menu list,
                        // lands here; the error only goes to the debug output and the selected
                        // menu stays as it was.
                        System.Diagnostics.Debug.WriteLine(ex.StackTrace);
                    }
                });
            }
        }

        /// <summary>
        /// 更新&下载日志命令
        /// </summary>
        public ICommand UpDownManagerCommand
        {
            get
            {
                // Opens the update/download log dialog modally over the window given as parameter,
                // after choosing which list it shows first.
                return new RelayCommand<Window>((owner) =>
                {
                    UpDownLoadLog upDownLoadLog = new UpDownLoadLog();
                    upDownLoadLog.Owner = owner;
                    // The dialog always opens on its first tab; only the list-state index depends
                    // on the log contents.
                    UpdownLoadLogViewModel.instance.TabSelectIndex = 0;
                    // Example: 2 starting entries give index 2; 0 starting and 3 failed give index
                    // 1; both lists empty leave the previous index untouched.
                    if (UpdownLoadLogViewModel.instance.StrtingLogCollection.Count > 0)
                    {
                        UpdownLoadLogViewModel.instance.ListBoxStateItemIndex = 2;
                    }
                    else if (UpdownLoadLogViewModel.instance.StrtingLogCollection.Count == 0 && UpdownLoadLogViewModel.instance.FailLogCollection.Count > 0)
                    {
                        UpdownLoadLogViewModel.instance.ListBoxStateItemIndex = 1;
                    }
                    // ShowDialog blocks the calling UI code until the dialog closes.
                    upDownLoadLog.ShowDialog();
                });
            }
        }

        /// <summary>
        /// 下载模板命令
        /// </summary>
        public ICommand DownloadTemplateCommand
        {
            get
            {
                // As with the other commands, a new RelayCommand wrapping DownloadTemplate is
                // built on every read.
                return new RelayCommand<Window>(DownloadTemplate);
            }
        }

        /// <summary>
        /// 调用接口查询报关单编号信息/保证金编号/ 
        /// </summary>
        public void QueryBljdByWeb()
        {
            //初始化线程
            Task.Factory.StartNew(() =>
            {
                // Runs on a thread-pool task, so the database and web work stay off the UI thread;
                // bound properties are only changed inside the dispatcher call below.
                try
                {
                    int totalCount = 0;
                    // Reads all khxx_info rows matching 1=1, passing nsrdj_no as the grouping
                    // argument, and copies them into a new list for batching.
                    List<khxx_info> khxxInfoList = new List<khxx_info>(_bizLogic.QueryAndPagingGroupBy<khxx_info>(" 1=1 ", " nsrdj_no", null, 0, 0, out totalCount, null));
                    // Batching, the web calls and the final SQL execution all finish before this
                    // returns, and it catches and logs its own errors, so the overlay is still
                    // hidden when a batch fails.
                    QueryCustomerInfoByBatch(khxxInfoList);
                    // Invoke moves the property changes to the UI thread and waits for them to
                    // finish.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        FirstLoad = Visibility.Collapsed;
                        FirstLoadText = string.Empty;
                    }), new object[0]);
                }
                catch (System.Exception ex)
                {
                    // If the initial read throws, control jumps here, the dispatcher call is
                    // skipped and the overlay stays visible with its initialising text.
                    CommonFunctions.WriteExceptionLog(ex, "QueryBljdByWeb");
                }
            });

        }
        /// <summary>
        /// 获取接口-海关状态
        /// </summary>
        /// <param name="khxx"></param>
        void UpdateCustomsState(khxx_info khxx)
        {
            // Called by QueryRdxxInfo after a customer's web flags have been applied in memory, so
            // the checks below see any tmsba_flag or wtdb_flag just set to "3". The lookup key is
            // the trimmed nsrdj_no with single quotes doubled, compared with the khxx_ID column.
            string searchSql = " khxx_ID='" + khxx.nsrdj_no.Trim().Replace("'", "''") + "'";
            DataSet dt = _bizLogic.Get_ControlTable_ds(searchSql);  // 通过企业ID 查询 担保托收是否最新的电子账册号
            // Any row found sets zfdb_flag to "3" in memory only; no statement is queued for that
            // change on its own.
            if (dt != null && dt.Tables[0] != null && dt.Tables[0].Rows.Count > 0)
            {
                khxx.zfdb_flag = "3";
            }

            // Three outcomes: all three flags "3" queues an update writing all of them; zfdb_flag
            // not "3" with the other two "3" queues deletion of the local khxx_info row; any other
            // combination queues nothing. Example: zfdb "1", wtdb "3", tmsba "3" gives the delete.
            if (khxx.zfdb_flag == "3" && khxx.wtdb_flag == "3" && khxx.tmsba_flag == "3")
            {
                // Unlike the lookup above, this update and the delete below are keyed on khxx_ID
                // rather than nsrdj_no.
                custDefineSql.Add("update khxx_info set zfdb_flag='3',wtdb_flag='3',tmsba_flag='3' where khxx_ID='" + khxx.khxx_ID.Replace("'", "''") + "'");
            }
            else if (khxx.zfdb_flag != "3" && khxx.wtdb_flag == "3" && khxx.tmsba_flag == "3")
            {
                #region 如果本地库不存在
                custDefineSql.Add("delete from khxx_info where khxx_ID='" + khxx.khxx_ID.Replace("'", "''") + "'");
                #endregion
            }
        }
        /// <summary>
        /// 将相应查询结果作为自定义SQL保存再WZFBizLogic中
        /// </summary>
        /// <param name="khxxList"></param>
        void QueryCustomerInfoByBatch(List<khxx_info> khxxList)
        {
            try
            {
                // i counts the full batches sent. The loop sends a batch only while more than one
                // batch size of customers remains, so the last chunk, full or partial, is always
                // sent after it. With KhxxInterfaceMaxCount 100 and 250 customers: 0-99 and
                // 100-199 in the loop, then 200-249; with exactly 200: 0-99 in the loop, then
                // 100-199.
                int i = 0;
                //分批次调用个人登录档接口
                while (khxxList.Count - i * GlobalSystemParam.KhxxInterfaceMaxCount >
                    GlobalSystemParam.KhxxInterfaceMaxCount)
                {
                    // GetRange(i * size, size) takes the i-th full batch; the loop condition
                    // ensures more than size items remain, so it never runs past the end.
                    List<khxx_info> chlldAkList =
                        new List<khxx_info>(
                            khxxList.ToList()
                                .GetRange(i * GlobalSystemParam.KhxxInterfaceMaxCount,
                                    GlobalSystemParam.KhxxInterfaceMaxCount));
                    QueryRdxxInfo(chlldAkList);
                    i++; //批次加1循环
                }
                //获取当前批次查询剩余的集合
                List<khxx_info> curCustList =
                    new List<khxx_info>(
                        khxxList.ToList().GetRange(i * GlobalSystemParam.KhxxInterfaceMaxCount,
                            khxxList.Count - i * GlobalSystemParam.KhxxInterfaceMaxCount));
                // With an empty customer list the remainder is GetRange(0, 0), so QueryRdxxInfo is
                // still called once, with no customers.
                QueryRdxxInfo(curCustList);
                //执行定义的查询sql
                _bizLogic.UserDefineExecute(custDefineSql);
            }
            catch (System.Exception ex)
            {
                // An exception in any batch stops the remaining batches and skips
                // UserDefineExecute, so statements queued so far are not run by this call; the
                // error is logged under the name QueryBargainInfor.
                CommonFunctions.WriteExceptionLog(ex, "QueryBargainInfor");
            }
        }
        /// <summary>
        /// 后台调用个人登录档接口
        /// </summary>
        /// <param name="khxxList"></param>
        void QueryRdxxInfo(List<khxx_info> khxxList)
        {
            try
            {
                // Builds one request per customer from its khxx_ID and view_ID, sends the whole
                // batch in a single QueryWebRdxxInfo call, then turns the answer into queued SQL
                // and in-memory flag changes on the same khxx_info objects.
                List<InterfaceQueryRdxx> webQuery = new List<InterfaceQueryRdxx>();
                khxxList.ForEach(kh =>
                {
                    InterfaceQueryRdxx query = new InterfaceQueryRdxx();
                    query.khxxID = kh.khxx_ID;
                    query.viewID = kh.view_ID;
                    // Only customers whose tmsba_flag is not yet "3" get a method. The others are
                    // sent with method left unset.
                    if (kh.tmsba_flag != "3")
                    {
                        query.method = "GetRdxxInfo";
                    }
                    webQuery.Add(query);
                });
                //调用接口
                var result = _bizLogic.QueryWebRdxxInfo(webQuery);
                // Only a non-null result whose flag is "3" is processed; any other answer leaves
                // the batch with no flag changes and no queued statements.
                if (result != null && result.flag == "3")
                {
                    //调用成功返回企业用户信息
                    result.data.ForEach(rdxx =>
                    {
                        // Each returned item is matched to a customer by khxx_ID; items with no
                        // match are ignored, and the break below stops at the first match, so with
                        // a duplicate khxx_ID in the batch only the first such customer is
                        // updated.
                        foreach (khxx_info kh in khxxList)
                        {
                            if (kh.khxx_ID != rdxx.khxxID)
                            {
                                continue;
                            }
                            // If Convert.ToInt32 throws on the returned flag, the catch at the end
                            // logs it and the remaining returned items of this batch are skipped,
                            // while statements already queued stay in custDefineSql.
                            if (rdxx.method == "GetRdxxInfo" && Convert.ToInt32(rdxx.rdxxFlag) >= 3)
                            {
                                // The update is queued first, then the delete of existing
                                // ET_KHXXSHZT rows, then the insert of a fresh row. Because they
                                // run in this order, the customer ends with exactly one status
                                // row, taken from this answer.
                                kh.tmsba_flag = "3";
                                custDefineSql.Add("update khxx_info set tmsba_flag='3' where khxx_ID='" + kh.khxx_ID.Replace("'", "''") + "'");
                                custDefineSql.Add("delete from ET_KHXXSHZT where khxx_ID='" + kh.khxx_ID.Replace("'", "''") + "'");
                                Dictionary<string, string> khxx = new Dictionary<string, string>();
                                // The new row gets a GUID formatted as 32 hex digits without
                                // hyphens as its ID, plus the customer key.
                                khxx.Add("ID", Guid.NewGuid().ToString("N"));
                                khxx.Add("khxx_ID", kh.khxx_ID);
                                // Each field of xttsRdxx is copied only when it is not null, so
                                // fields missing from the answer are left out of the INSERT
                                // instead of being written as null.
                                if (rdxx.xttsRdxx.accNo != null)
                                {
                                    khxx.Add("accNo", rdxx.xttsRdxx.accNo);
                                }
                                if (rdxx.xttsRdxx.address != null)
                                {
                                    khxx.Add("address", rdxx.xttsRdxx.address);
                                }
                                if (rdxx.xttsRdxx.badjNo != null)
                                {
                                    khxx.Add("badjNo", rdxx.xttsRdxx.badjNo);
                                }
                                if (rdxx.xttsRdxx.bkname != null)
                                {
                                    khxx.Add("bkname", rdxx.xttsRdxx.bkname);
                                }
                                if (rdxx.xttsRdxx.bsy != null)
                                {
                                    khxx.Add("bsy", rdxx.xttsRdxx.bsy);
                                }
                                if (rdxx.xttsRdxx.bsyNo != null)
                                {
                                    khxx.Add("bsyNo", rdxx.xttsRdxx.bsyNo);
                                }
                                if (rdxx.xttsRdxx.bsyTel != null)
                                {
                                    khxx.Add("bsyTel", rdxx.xttsRdxx.bsyTel);
                                }
                                if (rdxx.xttsRdxx.bsy2 != null)
                                {
                                    khxx.Add("bsy2", rdxx.xttsRdxx.bsy2);
                                }
                                if (rdxx.xttsRdxx.bsy2No != null)
                                {
                                    khxx.Add("bsy2No", rdxx.xttsRdxx.bsy2No);
                                }
                                if (rdxx.xttsRdxx.bsy2Tel != null)
                                {
                                    khxx.Add("bsy2Tel", rdxx.xttsRdxx.bsy2Tel);
                                }
                                if (rdxx.xttsRdxx.cpcode != null)
                                {
                                    khxx.Add("cpcode", rdxx.xttsRdxx.cpcode);
                                }
                                if (rdxx.xttsRdxx.egName != null)
                                {
                                    khxx.Add("egName", rdxx.xttsRdxx.egName);
                                }
                                if (rdxx.xttsRdxx.email != null)
                                {
                                    khxx.Add("email", rdxx.xttsRdxx.email);
                                }
                                if (rdxx.xttsRdxx.fax != null)
                                {
                                    khxx.Add("fax", rdxx.xttsRdxx.fax);
                                }
                                if (rdxx.xttsRdxx.fbhs != null)
                                {
                                    khxx.Add("fbhs", rdxx.xttsRdxx.fbhs);
                                }
                                if (rdxx.xttsRdxx.fbhscode != null)
                                {
                                    khxx.Add("fbhscode", rdxx.xttsRdxx.fbhscode);
                                }
                                if (rdxx.xttsRdxx.fszl != null)
                                {
                                    khxx.Add("fszl", rdxx.xttsRdxx.fszl);
                                }
                                if (rdxx.xttsRdxx.gsdjzFzrq != null)
                                {
                                    khxx.Add("gsdjzFzrq", rdxx.xttsRdxx.gsdjzFzrq);
                                }
                                if (rdxx.xttsRdxx.gsdjzNo != null)
                                {
                                    khxx.Add("gsdjzNo", rdxx.xttsRdxx.gsdjzNo);
                                }
                                if (rdxx.xttsRdxx.gsdjzYxq != null)
                                {
                                    khxx.Add("gsdjzYxq", rdxx.xttsRdxx.gsdjzYxq);
                                }
                                if (rdxx.xttsRdxx.hycode != null)
                                {
                                    khxx.Add("hycode", rdxx.xttsRdxx.hycode);
                                }
                                if (rdxx.xttsRdxx.jsMode != null)
                                {
                                    khxx.Add("jsMode", rdxx.xttsRdxx.jsMode);
                                }
                                if (rdxx.xttsRdxx.jyAddress != null)
                                {
                                    khxx.Add("jyAddress", rdxx.xttsRdxx.jyAddress);
                                }
                                if (rdxx.xttsRdxx.name != null)
                                {
                                    khxx.Add("name", rdxx.xttsRdxx.name);
                                }
                                if (rdxx.xttsRdxx.nsrdjNo != null)
                                {
                                    khxx.Add("nsrdjNo", rdxx.xttsRdxx.nsrdjNo);
                                }
                                if (rdxx.xttsRdxx.nsrlb != null)
                                {
                                    khxx.Add("nsrlb", rdxx.xttsRdxx.nsrlb);
                                }
                                if (rdxx.xttsRdxx.nsxydj != null)
                                {
                                    khxx.Add("nsxydj", rdxx.xttsRdxx.nsxydj);
                                }
                                if (rdxx.xttsRdxx.postcode != null)
                                {
                                    khxx.Add("postcode", rdxx.xttsRdxx.postcode);
                                }
                                if (rdxx.xttsRdxx.qyfr != null)
                                {
                                    khxx.Add("qyfr", rdxx.xttsRdxx.qyfr);
                                }
                                if (rdxx.xttsRdxx.qyfrNo != null)
                                {
                                    khxx.Add("qyfrNo", rdxx.xttsRdxx.qyfrNo);
                                }
                                if (rdxx.xttsRdxx.qyfrTel != null)
                                {
                                    khxx.Add("qyfrTel", rdxx.xttsRdxx.qyfrTel);
                                }
                                if (rdxx.xttsRdxx.qylx != null)
                                {
                                    khxx.Add("qylx", rdxx.xttsRdxx.qylx);
                                }
                                if (rdxx.xttsRdxx.shxyNo != null)
                                {
                                    khxx.Add("shxyNo", rdxx.xttsRdxx.shxyNo);
                                }
                                if (rdxx.xttsRdxx.sjdwsb != null)
                                {
                                    khxx.Add("sjdwsb", rdxx.xttsRdxx.sjdwsb);
                                }
                                if (rdxx.xttsRdxx.sqDate != null)
                                {
                                    khxx.Add("sqDate", rdxx.xttsRdxx.sqDate);
                                }
                                if (rdxx.xttsRdxx.swcode != null)
                                {
                                    khxx.Add("swcode", rdxx.xttsRdxx.swcode);
                                }
                                if (rdxx.xttsRdxx.syscode != null)
                                {
                                    khxx.Add("syscode", rdxx.xttsRdxx.syscode);
                                }
                                if (rdxx.xttsRdxx.tel != null)
                                {
                                    khxx.Add("tel", rdxx.xttsRdxx.tel);
                                }
                                if (rdxx.xttsRdxx.yfsjfw != null)
                                {
                                    khxx.Add("yfsjfw", rdxx.xttsRdxx.yfsjfw);
                                }
                                if (rdxx.xttsRdxx.yhzc != null)
                                {
                                    khxx.Add("yhzc", rdxx.xttsRdxx.yhzc);
                                }
                                if (rdxx.xttsRdxx.ysfs != null)
                                {
                                    khxx.Add("ysfs", rdxx.xttsRdxx.ysfs);
                                }
                                if (rdxx.xttsRdxx.ysfw != null)
                                {
                                    khxx.Add("ysfw", rdxx.xttsRdxx.ysfw);
                                }
                                if (rdxx.xttsRdxx.ysfwcode != null)
                                {
                                    khxx.Add("ysfwcode", rdxx.xttsRdxx.ysfwcode);
                                }
                                if (rdxx.xttsRdxx.zclxcode != null)
                                {
                                    khxx.Add("zclxcode", rdxx.xttsRdxx.zclxcode);
                                }
                                if (rdxx.xttsRdxx.zczj != null)
                                {
                                    khxx.Add("zczj", rdxx.xttsRdxx.zczj);
                                }
                                if (rdxx.xttsRdxx.zgwgj != null)
                                {
                                    khxx.Add("zgwgj", rdxx.xttsRdxx.zgwgj);
                                }
                                if (rdxx.xttsRdxx.zzsbfs != null)
                                {
                                    khxx.Add("zzsbfs", rdxx.xttsRdxx.zzsbfs);
                                }
                                if (rdxx.xttsRdxx.jylxcode != null)
                                {
                                    khxx.Add("jylxcode", rdxx.xttsRdxx.jylxcode);
                                }
                                if (rdxx.xttsRdxx.lsgx != null)
                                {
                                    khxx.Add("lsgx", rdxx.xttsRdxx.lsgx);
                                }
                                if (rdxx.xttsRdxx.sjname != null)
                                {
                                    khxx.Add("sjname", rdxx.xttsRdxx.sjname);
                                }
                                if (rdxx.xttsRdxx.flag != null)
                                {
                                    khxx.Add("flag", rdxx.xttsRdxx.flag);
                                }
                                if (rdxx.xttsRdxx.sbFlag != null)
                                {
                                    khxx.Add("sbFlag", rdxx.xttsRdxx.sbFlag);
                                }
                                if (rdxx.xttsRdxx.shFlag != null)
                                {
                                    khxx.Add("shFlag", rdxx.xttsRdxx.shFlag);
                                }
                                // InsertSql builds the statement from the table name and the
                                // dictionary; the statement is only queued here, not executed.
                                custDefineSql.Add(_bizLogic.InsertSql("ET_KHXXSHZT", khxx));
                            }
                            // This check runs for every matched item whatever its method, and does
                            // not depend on the tmsba branch above.
                            if (Convert.ToInt32(rdxx.wtdbFlag) >= 3)
                            {
                                kh.wtdb_flag = "3";
                                custDefineSql.Add("update khxx_info set wtdb_flag='3' where khxx_ID='" + kh.khxx_ID.Replace("'", "''") + "'");
                            }
                            // Called after both flag updates so that UpdateCustomsState sees their
                            // new values.
                            UpdateCustomsState(kh);
                            break;
                        }
                    });
                }
            }
            catch (System.Exception ex)
            {
                // Logged under the same name as in QueryCustomerInfoByBatch, so the log entry
                // alone does not show which of the two methods failed.
                CommonFunctions.WriteExceptionLog(ex, "QueryBargainInfor");
            }
        }
        /// <summary>
        /// 下载模板
        /// </summary>
        /// <param name="owner"></param>
        void DownloadTemplate(Window owner)
        {
            // The owner is whichever application window is currently active; FirstOrDefault gives
            // null when none is active.
            FTCSDownloadTemplate ftcsDownloadTemplatePage = new FTCSDownloadTemplate();
            ftcsDownloadTemplatePage.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);


            // Presets the template type in the dialog's view model according to the selected tab
            // tag, casting the DataContext to FTCSDownloadTemplateViewModel; any other tag keeps
            // the dialog's own default.
            if (TabControlSelectedTag.Equals("dbtsClientTab"))
            {
                ((FTCSDownloadTemplateViewModel)ftcsDownloadTemplatePage.DataContext).CbxDbfcodeValue = "库存类";
            }
            else if (TabControlSelectedTag.Equals("dbtsClientListTab"))
            {
                ((FTCSDownloadTemplateViewModel)ftcsDownloadTemplatePage.DataContext).CbxDbfcodeValue = "委托申请单";
            }

            // Modal; returns once the template dialog closes.
            ftcsDownloadTemplatePage.ShowDialog();
        }
        /// <summary>
        /// 实例初始化
        /// </summary>
        public static void MethodNew()
        {
            // Replaces the shared instance with a new one, which runs the constructor again,
            // including the online area lookup; bindings that hold the previous object are not
            // switched over by this call.
            Instance = new FTCSViewModel();
        }

        /// <summary>
        /// Runs once, the first time the type is used, so Instance exists before any caller reads
        /// it, and the constructor's interface call happens at that moment.
        /// </summary>
        static FTCSViewModel()
        {
            Instance = new FTCSViewModel();
        }
    }
}
