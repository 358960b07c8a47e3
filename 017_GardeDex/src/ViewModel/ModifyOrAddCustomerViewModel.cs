/*
 * View model for a dialog that adds or edits a customer record (khda_info) against the integration
 * platform. The constructor fixes the table, key and field metadata. Initial loads the selectable
 * user list and either prepares a blank entity or fetches the existing one by KeyValue, then maps
 * qylx onto the radio flags. CheckAllValue writes the radio and user selections back into the
 * entity, runs the base field check plus its own rules, and only when no message was collected
 * adds or edits the record through PlatformDataLogic. Submit then hands the entity to
 * ServerManagerViewModel.
 */
using ElraDor.Interactivity;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using DradaZo;
using Entities;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using GardeDex.Model;

namespace GardeDex.ViewModel
{

    /// <summary>
    /// 增加或者编辑客户ViewModel
    /// </summary>
    public class ModifyOrAddCustomerViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// 集成平台数据接口
        /// </summary>
        private readonly PlatformDataLogic platformDataLogic = new PlatformDataLogic();

        /// <summary>
        /// 数据检测接口
        /// </summary>
        private readonly IntelligentReportDataCheckLogic intelligentReportDataCheckLogic = new IntelligentReportDataCheckLogic();

        /// <summary>
        /// 平台处理接口
        /// </summary>
        PlatformProcessing platformProcessing = new PlatformProcessing();

        /// <summary>
        /// 需要特殊check required的列
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// 是否初始化
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// 当前主体信息实体
        /// </summary>
        private khda_info _DataEntity;
        /// <summary>
        /// Bound entity being edited; Initial replaces it either with a fresh instance or with the
        /// record returned by the platform query.
        /// </summary>
        public khda_info DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 主体信息错误实体
        /// </summary>
        private khda_infoErrorEntity _ErrorEntity;
        /// <summary>
        /// Per-field error flags; CheckAllValue recreates it on each run so flags from an earlier
        /// attempt do not carry over.
        /// </summary>
        public khda_infoErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set
            {
                _ErrorEntity = value;
                this.RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// 证件是营业执照还是其它证件
        /// </summary>
        private bool _ProductRadio = true;
        /// <summary>
        /// True maps to qylx "1" and false to "2" when CheckAllValue writes the entity back.
        /// </summary>
        public bool ProductRadio
        {
            get { return _ProductRadio; }
            set
            {
                _ProductRadio = value;
                this.RaisePropertyChanged("ProductRadio");
            }
        }

        /// <summary>
        /// 是内资企业还是外资企业
        /// </summary>
        private bool _ProductOrForeign;
        public bool ProductOrForeign
        {
            get { return _ProductOrForeign; }
            set
            {
                _ProductOrForeign = value;
                this.RaisePropertyChanged("ProductOrForeign");
            }
        }

        /// <summary>
        /// 是否可选内资企业或者外资企业
        /// </summary>
        private bool _EnterPriseEnable = true;
        public bool EnterPriseEnable
        {
            get
            {
                return _EnterPriseEnable;
            }
            set
            {
                _EnterPriseEnable = value;
                this.RaisePropertyChanged("EnterPriseEnable");
            }
        }

        /// <summary>
        /// 所有用户集合
        /// </summary>
        private ObservableCollection<user_info> _userInfoCollection;
        /// <summary>
        /// Users offered for selection. Each item's Selected flag is the working state that
        /// CheckAllValue joins into DataEntity.dlr.
        /// </summary>
        public ObservableCollection<user_info> UserInfoCollection
        {
            get { return _userInfoCollection; }
            set
            {
                _userInfoCollection = value;
                this.RaisePropertyChanged("UserInfoCollection");
            }
        }

        /// <summary>
        /// 上一个客户信息
        /// </summary>
        public khda_info LastKhdaInfo;

        /// <summary>
        /// 是否等待
        /// </summary>
        private bool _WaitImg = false;
        public bool WaitImg
        {
            get { return _WaitImg; }
            set
            {
                _WaitImg = value;
                this.RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// 地区代码列表
        /// </summary>
        private List<ColumnTemp> _areaCodeDic;
        /// <summary>
        /// Built lazily on first read from GlobalSystemParam.AreaCodeDictionary, with key to
        /// ColumnT and value to ColumnDate. It is then cached, and the getter raises no change
        /// notification.
        /// </summary>
        public List<ColumnTemp> AreaCodeDic
        {
            get
            {
                if (_areaCodeDic == null)
                {
                    _areaCodeDic = new List<ColumnTemp>();
                    foreach (KeyValuePair<string, string> tp in GlobalSystemParam.AreaCodeDictionary)
                    {
                        _areaCodeDic.Add(new ColumnTemp()
                        {
                            ColumnT = tp.Key,
                            ColumnDate = tp.Value
                        });
                    }
                }
                return _areaCodeDic;
            }
            set
            {
                _areaCodeDic = value;
                this.RaisePropertyChanged("AreaCodeDic");
            }
        }

        /// <summary>
        /// 当前选择的地区代码
        /// </summary>
        private ColumnTemp _selectAreaCode;
        public ColumnTemp SelectAreaCode
        {
            get
            {
                return _selectAreaCode;
            }
            set
            {
                _selectAreaCode = value;
                this.RaisePropertyChanged("SelectAreaCode");
            }
        }

        /// <summary>
        /// 是否可编辑
        /// </summary>
        private bool _editEnable = true;
        public bool EditEnable
        {
            get
            {
                return _editEnable;
            }
            set
            {
                _editEnable = value;
                this.RaisePropertyChanged("EditEnable");
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ModifyOrAddCustomerViewModel()
        {
            // Tells the base class which table, entity and key column this dialog works on;
            // _filedsInfo holds the field metadata loaded for that entity.
            this.TableName = "khda_info";
            this.EntityName = "khda_info";
            this.KeyFiled = "khda_ID";
            _filedsInfo = platformDataLogic.LoadEntitiesDictionary(this.EntityName, "Integration");
            //初始化部分不需要check的字段
            continueFields = new string[] { "khda_info.khda_ID" };
        }


        /// <summary>
        /// 文本框失去焦点后触发事件
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // A new RelayCommand is created on every read of the property.
                return new RelayCommand<ExCommandParameter>(x =>
                {
                    try
                    {
                        if (x.Sender is TextBox)
                        {
                            var sender = (TextBox)x.Sender;
                            // Fires only for the text box named "areacode" with 1 to 3 non-blank
                            // characters after trimming. The padded text goes into khda_no, so "7"
                            // becomes "0007"; text of four or more characters is left alone.
                            if ((sender.Name == "areacode") && !string.IsNullOrEmpty(sender.Text.Trim()) && sender.Text.Trim().Length < 4)
                            {
                                this.DataEntity.khda_no = (sender.Text.Trim()).PadLeft(4, '0');
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures are logged and swallowed so focus changes never raise to the
                        // UI.
                        CommonFunctions.WriteExceptionLog(e, "LostFocusCommond");
                    }
                });
            }
        }

        /// <summary>
        /// 加载初始值
        /// </summary>
        public override void Initial()
        {
            // Column names reset on each Initial; these are the fields singled out for special
            // required checks.
            listColNames = new List<string>() { "khda_ID", "nsrdj_no", "shxy_no", "cpcode", "cpname", "qylx", "dlr", "dldate", "areacode", "khda_info.khda_ID" };
            // The user list is fetched only once per view model instance, so reopening keeps
            // earlier Selected flags.
            if (this.UserInfoCollection == null)
            {
                SDQueryRequestEntity requestEntity1 = new SDQueryRequestEntity();
                requestEntity1.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;
                Dictionary<string, object> AreaCodeData = platformDataLogic.SDQueryUserInfo(requestEntity1);
                if (AreaCodeData.ContainsKey("data"))
                {
                    List<user_info> userList = new List<user_info>();
                    ((List<user_info>)AreaCodeData["data"]).ForEach(x =>
                   {
                       // Skips every user whose role equals the first entry of
                       // GlobalSystemParam.UserRoleMB, then orders the rest by Role_ID descending.
                       if (!(x.Role_ID == GlobalSystemParam.UserRoleMB[0].Role_ID))
                       {
                           userList.Add(x);
                       }
                   });
                    userList = userList.OrderByDescending(mm => mm.Role_ID).ToList();
                    this.UserInfoCollection = new ObservableCollection<user_info>(userList);
                }
            }
            // _isInital is true only while the rest of Initial runs, unless it throws before the
            // reset at the end.
            _isInital = true;
            this.ErrorEntity = new khda_infoErrorEntity();
            // An empty KeyValue means add mode, and anything else means edit mode.
            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                if (this.DataEntity == null)
                {
                    this.DataEntity = new khda_info();
                }
                else
                {
                    // Reusing the existing entity clears its values through the base helper,
                    // except the fields listed in continueFields.
                    base.ResetDataEntiyValue(this.DataEntity, continueFields);
                }
                //地区代码显示
                if (this.LastKhdaInfo != null)
                {
                    // The previous customer's areacode is matched against dictionary values and
                    // the key is stored. If nothing matches, the default pair's Key (null) is
                    // assigned.
                    this.DataEntity.areacode = GlobalSystemParam.AreaCodeDictionary.FirstOrDefault(m => m.Value == this.LastKhdaInfo.areacode).Key;
                }
            }
            else
            {
                SDQueryRequestEntity requestEntity = new SDQueryRequestEntity();
                requestEntity.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;
                requestEntity.khda_ID = this.KeyValue;
                Dictionary<string, object> dicKhda = platformDataLogic.SDQueryKhdaInfo(requestEntity);

                // Only the first record of the returned list is used.
                if (dicKhda.ContainsKey("data"))
                {
                    this.DataEntity = ((List<khda_info>)dicKhda["data"])[0];
                    // dlr holds comma-separated login names; each name that equals a user's
                    // User_LogName marks that user Selected, so "a,b" checks users a and b.
                    this.DataEntity.dlr.Split(new char[] { ',' }).ToList().ForEach(name =>
                    {
                        this.UserInfoCollection.ToList().ForEach(u =>
                        {
                            if (name.Equals(u.User_LogName))
                            {
                                u.Selected = true;
                            }
                        });
                    });
                }
                else
                {
                    // Not found: a blank entity is set so the bindings below still have an object,
                    // then the dialog result is set to false.
                    this.DataEntity = new khda_info();
                    ETRIMP_MessageBoxWPF.Show(null, "未找到该客户信息！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Exclamation, ETRIMP_MessageBoxButtons.OK);
                    this.ThisWin.DialogResult = false;
                }
            }
            // An empty qylx or "1" selects ProductRadio; any other value sets ProductOrForeign and
            // leaves ProductRadio unchanged.
            if (string.IsNullOrEmpty(this.DataEntity.qylx) || this.DataEntity.qylx.Equals("1"))
            {
                ProductRadio = true;
            }
            else
            {
                ProductOrForeign = true;
            }
            // The date field is always overwritten with the current time in "yyyy-MM-dd HH:mm:ss"
            // format, in both add and edit mode.
            this.DataEntity.dldate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            _isInital = false;
        }

        /// <summary>
        /// 提交
        /// </summary>
        protected override void Submit()
        {
            try
            {
                // Passes the saved entity and its key to the shared ServerManagerViewModel
                // instance; any exception is only logged.
                ServerManagerViewModel.instance.RefreshCollection(this.DataEntity, this.KeyValue);
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "ModifyOrAddCustomerVM.Submit()");
            }
        }

        /// <summary>
        /// 检查所有字段并保存
        /// </summary>
        protected override void CheckAllValue()
        {
            // BeginInvoke(...).Wait() blocks until the dispatcher has set WaitImg, and the short
            // sleep gives the UI time to show the wait indicator before the work starts.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
            System.Threading.Thread.Sleep(80);
            try
            {
                List<khda_info> ListEntities = new List<khda_info>();
                ErrorEntity = new khda_infoErrorEntity();

                if (this.ProductRadio)
                {
                    this.DataEntity.qylx = "1";
                }
                else
                {
                    this.DataEntity.qylx = "2";
                }

                // The area code saved is always GlobalSystemParam.TheAreaCode, not the value shown
                // in the form.
                this.DataEntity.areacode = GlobalSystemParam.TheAreaCode;

                StringBuilder dlr = new StringBuilder();
                this.DataEntity.dlr = "";
                // Selected users are joined as "name1,name2,"; the trailing comma is trimmed
                // below. With none selected, dlr stays "".
                UserInfoCollection.ToList().ForEach(p =>
                {
                    if (p.Selected)
                        dlr.Append(p.User_LogName + ",");
                });
                if (dlr.Length > 0)
                {
                    this.DataEntity.dlr = dlr.ToString().TrimEnd(',');
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The generic field check runs on the dispatcher because it fills the bound
                    // error entity and message list.
                    base.BaseAllFiledCheck(this.DataEntity, true, this.ErrorEntity, true, null);
                }));

                // A message count of zero here means the base check passed, so the owner and
                // update user are stamped before the rules specific to this dialog run.
                if (this.dataGridOneItemsSource.Count == 0)
                {
                    this.DataEntity.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;
                    this.DataEntity.UpdateUserID = (GlobalSystemParam.LoginUser as user_info).User_ID;
                }

                // At least one of nsrdj_no or shxy_no must be filled; if both are empty, both are
                // flagged.
                if (string.IsNullOrEmpty(this.DataEntity.shxy_no) && string.IsNullOrEmpty(this.DataEntity.nsrdj_no))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        base.DataGridOneItemsSource.Add("纳税人登记号和社会信用代码不能同时为空！");
                        this.ErrorEntity.nsrdj_no = true;
                        this.ErrorEntity.shxy_no = true;
                    }));
                }

                // A non-empty nsrdj_no shorter than 15 characters is rejected, so 14 characters
                // fail and 15 pass.
                if (!string.IsNullOrEmpty(this.DataEntity.nsrdj_no) && this.DataEntity.nsrdj_no.Length < 15)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        base.DataGridOneItemsSource.Add("纳税人登记号长度不能少于15位！");
                        this.ErrorEntity.nsrdj_no = true;
                    }));
                }

                // cpcode of up to 10 characters, or exactly 18, passes. For example, a
                // 12-character code is rejected.
                if (!string.IsNullOrEmpty(this.DataEntity.cpcode) && this.DataEntity.cpcode.Length > 10 && this.DataEntity.cpcode.Length != 18)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        base.DataGridOneItemsSource.Add("企业代码长度不正确！");
                        this.ErrorEntity.cpcode = true;
                    }));
                }

                // Saving happens only if neither the base check nor the three rules above added a
                // message.
                if (this.dataGridOneItemsSource.Count == 0)
                {
                    if (string.IsNullOrWhiteSpace(this.KeyValue))//添加
                    {
                        // A new GUID becomes the key, and the current login user is recorded as
                        // the creator.
                        this.DataEntity.khda_ID = Guid.NewGuid().ToString();
                        this.DataEntity.AddUserID = (GlobalSystemParam.LoginUser as user_info).User_ID;
                        ListEntities.Add(this.DataEntity);
                        Dictionary<string, object> dicData = this.platformDataLogic.SDAddKhdaInfo(ListEntities);
                        // On an "ERR" entry the message is queued with BeginInvoke, so it may
                        // appear after WaitImg is cleared below.
                        if (dicData.ContainsKey("ERR"))
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.dataGridOneItemsSource.Add("添加失败：" + dicData["ERR"]);
                            }));
                        }
                        else if (this.platformDataLogic.CopyDLDBFile(int.Parse(this.DataEntity.qylx), this.DataEntity.cpcode, this.DataEntity.nsrdj_no))
                        {
                            // For the new customer, LocalBaseName temporarily points at the
                            // per-customer database, so cpcode "A1" and nsrdj_no "B2" give
                            // "DataBase\A1B2\A1B2.db". Setup then runs against it, with the script
                            // flag true when qylx is 2, and the shared collection database is
                            // restored afterwards.
                            GlobalSystemParam.LocalBaseName = "DataBase\\" + this.DataEntity.cpcode + this.DataEntity.nsrdj_no + "\\" + this.DataEntity.cpcode + this.DataEntity.nsrdj_no + ".db";
                            this.platformDataLogic.FirstUpdateIntegrationSysinfo(this.DataEntity.cpcode, this.DataEntity.cpname, this.DataEntity.nsrdj_no, this.DataEntity.shxy_no);
                            platformProcessing.ExecuteScript(int.Parse(this.DataEntity.qylx) == 2);
                            GlobalSystemParam.LocalBaseName = GlobalSystemParam.DataCollecetBase;
                        }
                        else
                        {
                            // If the database file could not be copied, the just-added platform
                            // record is deleted and an error is shown.
                            this.platformDataLogic.SDDeleteKhdaInfo(ListEntities);
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                base.DataGridOneItemsSource.Add("客户数据库文件创建失败！");
                            }));
                        }
                    }
                    else//修改
                    {
                        ListEntities.Add(this.DataEntity);
                        // Edit mode only updates the platform record; no database file work is
                        // done.
                        Dictionary<string, object> dicData = this.platformDataLogic.SDEditKhdaInfo(ListEntities);
                        if (dicData.ContainsKey("ERR"))
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.dataGridOneItemsSource.Add("修改失败：" + dicData["ERR"]);
                            }));
                        }
                    }
                }

                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));

            }
            catch (Exception e)
            {
                // Restores the shared database name in case the exception happened while the
                // per-customer one was active, and clears the wait indicator.
                GlobalSystemParam.LocalBaseName = GlobalSystemParam.DataCollecetBase;
                CommonFunctions.WriteExceptionLog(e, "ModifyOrAddCustomerVM.CheckAllValue()");
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
            }
        }
    }
}
