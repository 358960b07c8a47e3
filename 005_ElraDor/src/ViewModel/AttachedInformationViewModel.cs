/*
 * Backs a WPF window that lists the attachments of one declaration record, lets the user retrieve
 * a single attachment to disk and, with a password, encrypts all of them. InitCheck must run
 * first: it stores the period, batch and id, resolves the flow id from the passed record, and maps
 * tableEnum to SlzlCode and TableName; later refreshes, downloads and uploads reuse these values.
 * RefershDataMeth loads the rows through Platform and Logic and sets per-row flags that show or
 * hide the three action buttons built by CreateOperateColumn. Retrieval goes through DownLoad_YSB
 * (web service or e-tax bridge), caches the name and Base64 content in the local table, then
 * writes the file with DownLoadFlzl into a time-stamped export folder. Slow work runs on
 * Task.Factory threads; every UI change goes back through the dispatcher, and WaitImg marks the
 * view model as busy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Entities;
using ETRIMP_Common;
using System.IO;
using System.Threading;
using ElraDor.Helper;
using System.Windows.Input;
using System.Threading.Tasks;
using static ETRIMP_Common.CommonEnum;
using ElraDor.WPFWindow;
using ETRIMP_BusinessLogic;
using Entities.YCSBEntities;
using CaldaNia;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using ElraDor.CEF;
using DDIT.OnlineDeclare;
using DDIT.OnlineDeclare.Entities.ETAX;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Diagnostics;
using ElraDor.Converters;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// View model for the attachment grid. Its public fields are set by the owning window before
    /// InitCheck is called and are read on background threads afterwards.
    /// </summary>
    public class AttachedInformationViewModel : ObservableObject
    {
        public readonly CryptFileAndEncodeSbFile Crypt = new CryptFileAndEncodeSbFile();
        public readonly PlatformProcessing Platform = new PlatformProcessing();
        public readonly FlzlLogic Logic = new FlzlLogic();
        /// <summary>
        /// Only used to supply the e-tax service URL in CreateETaxInterface.
        /// </summary>
        private readonly InterfaceClassLibrary m_InterFace = new InterfaceClassLibrary();

        /// <summary>
        /// Set only by InitCheck when a record is passed. While it is non-null, RefershDataMeth
        /// copies its table name and type, together with Fsb_id and LcID, onto every loaded row.
        /// </summary>
        private YcsblshInfo m_YcsbInfo;//当前操作的业务申报流程

        /// <summary>
        /// Attachment type code chosen by the switch in InitCheck. It is passed to the queries and
        /// used to find the "&lt;code&gt;_en" row, so "01" looks for "01_en".
        /// </summary>
        public string SlzlCode;
        public SlzlTableNameEnum tableEnum;
        /// <summary>
        /// Mode selector. 1 makes every row view-only and hides the title. 2 and 5 look up and
        /// check the stored key password in InitCheck. 2 also makes ZLCount count only uploaded
        /// rows. The value is also passed to QuryFlzlData as its first argument.
        /// </summary>
        public int Index;
        /// <summary>
        /// Folder of the last successful DownLoadFlzl write. It is emptied at the start of each
        /// write, so after a failure it stays empty.
        /// </summary>
        public string ExportPath;
        public string Fsb_ym;
        /// <summary>
        /// Fsb_ym, Fsb_pc and Fsb_id hold the values given to InitCheck so that RefershData and the
        /// upload dialog can repeat the same query without parameters.
        /// </summary>
        public string Fsb_pc;
        public string Fsb_id;
        /// <summary>
        /// When false, RefershDataMeth drops the "&lt;SlzlCode&gt;_en" row from the list.
        /// </summary>
        public bool IsHaveSelfZl;
        /// <summary>
        /// Flow id for the record. InitCheck fills it from the table name and then lets the
        /// record's own lcID override it. UploadDataCol uses it as the default for rows without
        /// lc_id.
        /// </summary>
        public string LcID;

        #region 属性

        private string tableName;

        public string TableName
        {
            get { return tableName; }

            set
            {
                tableName = value;
                this.RaisePropertyChanged("TableName");
            }
        }

        /// <summary>
        /// Password typed into the window. SaveAndCryptCommand reads it, and in modes 2 and 5
        /// InitCheck fills it from the stored value.
        /// </summary>
        private string m_Pwd;

        public string Pwd
        {
            get { return m_Pwd; }
            set { m_Pwd = value; this.RaisePropertyChanged("Pwd"); }
        }

        private string zlcount;

        public string ZLCount
        {
            get { return zlcount; }
            set { zlcount = value; this.RaisePropertyChanged("ZLCount"); }
        }

        private Visibility m_SuccessVisibility=Visibility.Collapsed;

        public Visibility SuccessVisibility
        {
            get { return m_SuccessVisibility; }
            set { m_SuccessVisibility = value; this.RaisePropertyChanged("SuccessVisibility"); }
        }

        private Visibility flzlTitleVisibility = Visibility.Collapsed;

        public Visibility FlzlTitleVisibility
        {
            get { return flzlTitleVisibility; }
            set { flzlTitleVisibility = value; this.RaisePropertyChanged("FlzlTitleVisibility"); }
        }

        private Visibility m_ErrorVisibility=Visibility.Collapsed;

        public Visibility ErrorVisibility
        {
            get { return m_ErrorVisibility; }
            set { m_ErrorVisibility = value; this.RaisePropertyChanged("ErrorVisibility"); }
        }

        /// <summary>
        /// Doubles as the busy indicator and as a re-entry guard. CheckDataCol and DelDataCol
        /// return at once while it is true, and every background path clears it when it finishes or
        /// fails.
        /// </summary>
        private bool waitImg=false;
        public bool WaitImg
        {
            get { return waitImg; }
            set { waitImg = value;  RaisePropertyChanged("WaitImg"); }
        }

        private ObservableCollection<DataGridColumn> _dataGridColumns = new ObservableCollection
            <DataGridColumn>();

        public ObservableCollection<DataGridColumn> DataGridColumns
        {
            get
            {
                return _dataGridColumns;
            }
            set
            {
                _dataGridColumns = value;
                RaisePropertyChanged("DataGridColumns");
            }
        }
        /// <summary>
        /// The bound row collection. RefershDataMeth refills this same instance through
        /// DataGridQuickUpdate.CopyCollection on the UI thread instead of assigning a new
        /// collection.
        /// </summary>
        private ObservableCollection<flzl_info> _dataGridCollection = new ObservableCollection<flzl_info>();

        public ObservableCollection<flzl_info> DataGridCollection
        {
            get
            {
                return _dataGridCollection;
            }
            set
            {
                _dataGridCollection = value;
                RaisePropertyChanged("DataGridCollection");
            }
        }

        /// <summary>
        /// Row the commands act on. CheckSelectedFile copies it once at the start, so a selection
        /// change during the run does not change the target.
        /// </summary>
        private flzl_info m_SelectedDataItem;

        public flzl_info SelectedDataItem
        {
            get { return m_SelectedDataItem; }
            set { m_SelectedDataItem = value; RaisePropertyChanged("SelectedDataItem"); }
        }

        #endregion

        #region 命令

        /// <summary>
        /// A new command object is built on every get. A null window argument is ignored.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new RelayCommand<Window>((d) =>
                    {
                        if (d != null)
                            d.Close();
                    });
            }
        }

        /// <summary>
        /// The three row commands below are created lazily and cached, so bindings always receive
        /// the same instance.
        /// </summary>
        private RelayCommand checkdata;

        public RelayCommand CheckData
        {
            get { return checkdata ?? (checkdata = new RelayCommand(() => { CheckDataCol(); })); }
        }

        private RelayCommand uploaddata;

        public RelayCommand UploadData
        {
            get { return uploaddata ?? (uploaddata = new RelayCommand(() => { UploadDataCol(); })); }
        }

        private RelayCommand deldata;

        public RelayCommand DelData
        {
            get { return deldata ?? (deldata = new RelayCommand(() => { DelDataCol(); })); }
        }

        /// <summary>
        /// Process.Start with a folder path asks the shell to open that folder. The success popup
        /// of CheckSelectedFile uses this command to open ExportPath.
        /// </summary>
        public RelayCommand ExportDriectoryOpen
        {
            get { return new RelayCommand(() => { Process.Start(ExportPath); }); }
        }
        /// <summary>
        /// 保存并加密
        /// </summary>
        public RelayCommand<Window> SaveAndCryptCommand
        {
            get
            {
                // Runs the whole check, retrieve and encrypt sequence off the UI thread. Every
                // exit clears WaitImg: Message does it on failure, the final dispatcher block on
                // success, and the catch block on exceptions.
                return new RelayCommand<Window>((d) =>
                {
                    // The empty-password check runs on the UI thread before any background work
                    // starts, so nothing is shown as busy for this case.
                    if (string.IsNullOrEmpty(Pwd))
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "密码不能为空！", ETRIMP_MessageBoxCaption.系统提示,
                            ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                    // The task is not awaited. The command returns immediately, and the window is
                    // closed from inside the task once encryption has finished.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                WaitImg = true;
                            }));
                            Thread.Sleep(80);
                            // Local check of the password against the key. On failure Message
                            // clears WaitImg and shows the warning, and the return ends the task.
                            if (!Crypt.Crypt_CheckKey(Pwd))
                            {
                                Message("加密密码错误！");
                                return;
                            }
                            // The server-side check below reads the registration and credit
                            // numbers from SysInfo, so SysInfo is filled first when it is still
                            // null.
                            if(SysInformation.SysInfo==null)
                            {
                                PlatformProcessing.SetCommonSysinfo();
                            }
                            // The result is read by position: index 2 must hold the text
                            // "CheckOK", and index 1 carries the message shown when it does not.
                            object[] objresult = Crypt.Crypt_CheckKeyWithST(Pwd, SysInformation.SysInfo.Nsrdj_no, SysInformation.SysInfo.Shxy_no);
                            // objresult[2].ToString() throws if that slot is null. The catch below
                            // then logs it and shows the generic encryption failure.
                            if (!objresult[2].ToString().Equals("CheckOK"))
                            {
                                Message(objresult[1].ToString());
                                return;
                            }

                            // Stores the password before any attachment is touched, so it is saved
                            // even if encryption later fails.
                            Logic.FlzlUpdateCapwd(Pwd);
                            // Queries with mode 3 rather than Index, using the same code and
                            // period values as the grid.
                            var slzllist = new List<flzl_info>(Platform.QuryFlzlData(3, SlzlCode, Fsb_ym, Fsb_pc, Fsb_id));
                            if (slzllist != null && slzllist.Count > 0)
                            {                            
                                var dic = new Dictionary<string, string>();
                                // Writes every row's Base64 content to its own scratch subfolder
                                // and returns a map from flzl_ID to the path that was written.
                                dic =DownLoadFlzlList(slzllist);       //下载附件
                                // result[0] holds a success value that bool.Parse must accept
                                // ("True" or "False"); anything else throws into the catch.
                                // result[1] is read below as a map from flzl_ID to the value
                                // stored in filecrypt.
                                var result = Crypt.EncryptFlzl(dic, Pwd);
                                var isresult = bool.Parse(result[0].ToString());
                                if (isresult)
                                {
                                    List<string> sqllist = new List<string>();
                                    // One UPDATE per encrypted attachment. Both the value and the
                                    // id are quote-escaped because they are placed inside
                                    // single-quoted SQL literals.
                                    foreach (var item in (Dictionary<string, string>)result[1])
                                    {
                                        sqllist.Add(Logic.FlzlUpdateSql("filecrypt=\'" + EscapeSql(item.Value) + "\'", "flzl_id=\'" + EscapeSql(item.Key) + "\'"));  //处理加密数据
                                    }
                                    // The statements run as a list, and its boolean result
                                    // replaces the encryption flag. A database failure therefore
                                    // ends in the same "附件加密失败！" message.
                                    isresult = Logic.ExecuteSqlListBool(sqllist);
                                }
                                // Reached both when encryption itself failed and when the UPDATE
                                // list failed. When the query returns no rows, this block is
                                // skipped and the window closes as a success.
                                if(!isresult)
                                {
                                    Message("附件加密失败！");
                                    return;
                                }
                            }
                        
                            // Success path: the busy flag is cleared and the window is closed on
                            // the UI thread.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                WaitImg = false;
                                // Setting DialogResult on a window opened with ShowDialog closes
                                // it. Here it is always set to false, even after success.
                                if (d != null)
                                    d.DialogResult = false;
                            }));
                        }
                        catch (Exception ex)
                        {
                            // Any exception in the sequence, including parse and cast failures of
                            // the results, ends here. It is logged, and the user sees only a
                            // generic warning.
                            CommonFunctions.WriteExceptionLog(ex, "保存并加密附件异常");
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                WaitImg = false;
                                ETRIMP_MessageBoxWPF.Show(null, "附件加密异常！", ETRIMP_MessageBoxCaption.系统提示,
                                    ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                            }));
                        }
                    });
                });
            }
        }
        #endregion

        #region 初始化窗口执行的方法

        /// <summary>
        /// 初始化Check本地校验
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次</param>
        /// <param name="sb_id">申报id</param>
        /// <param name="info">业务申报流程</param>
        public void InitCheck(string sb_ym, string sb_pc = "", string sb_id = "", YcsblshInfo info = null)
        {
            // Mode 1 keeps the attachment title hidden. Other modes leave FlzlTitleVisibility as
            // it already is.
            if (Index == 1)
            {
                FlzlTitleVisibility = Visibility.Collapsed;
            }
            // These fields must be set before the background refresh below, because RefershData
            // and UploadDataCol read them later.
            Fsb_ym = sb_ym;
            Fsb_pc = sb_pc;
            Fsb_id = sb_id;

            // LcID is resolved in two steps. First the table name is looked up in
            // YcsbYwlxLCIDEnum. Then a non-empty lcID on the record overrides that result.
            if (info != null)
            {
                m_YcsbInfo = info;
                if (!string.IsNullOrEmpty(m_YcsbInfo.tabName))
                {
                    LcID = GetLcIdByTableName(m_YcsbInfo.tabName);
                }
                // When the record has a flow id but no table type, ResetTableInfo fills tabType
                // and tabName from the enum before LcID is taken from the record.
                if (!string.IsNullOrEmpty(m_YcsbInfo.lcID))
                {
                    if (string.IsNullOrEmpty(m_YcsbInfo.tabType))
                    {
                        ResetTableInfo(m_YcsbInfo);
                    }
                    LcID = m_YcsbInfo.lcID;
                }
            }

            // Maps the table kind to the attachment code and table name. JMSBB and TZWFSBB both
            // map to "06". Any enum value not listed leaves SlzlCode and TableName unchanged.
            switch (tableEnum)
            {
                case SlzlTableNameEnum.SBB:
                    SlzlCode = "01";
                    TableName = "YCSB_FLZLMX_SBB";
                    break;
                case SlzlTableNameEnum.JMSBB:
                    SlzlCode = "06";
                    TableName = "YCSB_FLZLMX_JMSBB";
                    break;
                case SlzlTableNameEnum.ZHSBB:
                    SlzlCode = "02";
                    TableName = "YCSB_FLZLMX_ZHSBB";
                    break;
                case SlzlTableNameEnum.TZWFSBB:
                    SlzlCode = "06";
                    TableName = "YCSB_FLZLMX_TZWFSBB";  //三方申报附件表
                    break;
                case SlzlTableNameEnum.ZJSBB:
                    SlzlCode = "04";
                    TableName = "YCSB_FLZLMX_ZJSBB";
                    break;
                case SlzlTableNameEnum.QLRSBB:
                    SlzlCode = "03";
                    TableName = "YCSB_FLZLMX_QLRSBB";
                    break;
                case SlzlTableNameEnum.EXP:
                    SlzlCode = "05";
                    TableName = "YCSB_FLZLMX_EXP";
                    break;
                case SlzlTableNameEnum.COM:
                    SlzlCode = "08";
                    TableName = "YCSB_FLZLMX_COM";
                    break;
                case SlzlTableNameEnum.JK:
                    SlzlCode = "07";
                    TableName = "YCSB_FLZLMX_JK";
                    break;
                case SlzlTableNameEnum.SMJCBG:
                    SlzlCode = "10";
                    TableName = "YCSB_FLZLMX_SMJCBG";
                    break;
                case SlzlTableNameEnum.FLZLMX:
                    SlzlCode = "09";
                    TableName = "YCSB_FLZLMX";
                    break;
            }

            // Password check and list loading run off the UI thread. The dispatcher wraps each
            // UI-bound change.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = true;
                    }));
                    Thread.Sleep(300);

                    // In modes 2 and 5, the stored password is fetched and checked. The Success
                    // and Error indicators are set as a pair, so exactly one of them is visible.
                    if (Index == 2 || Index == 5)
                    {
                        string pwd = Crypt.BizCheckCaPwd();
                        bool checkresult = Crypt.Crypt_CheckKey(pwd);
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            Pwd = pwd;
                            if (checkresult)
                            {
                                SuccessVisibility = Visibility.Visible;
                                ErrorVisibility = Visibility.Collapsed;
                            }
                            else
                            {
                                SuccessVisibility = Visibility.Collapsed;
                                ErrorVisibility = Visibility.Visible;
                            }
                        }));
                    }

                    // Uses the method arguments rather than the Fsb_ fields. The values are the
                    // same, since both were set above.
                    RefershDataMeth(sb_ym, sb_pc, sb_id);

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                }
                catch (Exception ex)
                {
                    // Failures are only logged and the busy flag is cleared. The grid keeps
                    // whatever rows it had before.
                    CommonFunctions.WriteExceptionLog(ex, "刷新附件数据异常");
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            WaitImg = false;
                        }));
                }
            }); 

        }

        /// <summary>
        /// Among the enum entries whose value equals tabName, returns the first key that contains
        /// an underscore. It returns null when there is no such key, for example when the only
        /// matching key has no underscore.
        /// </summary>
        private string GetLcIdByTableName(string tabName)
        {
            var e = CommonFunctions.GetEnumItemValue(typeof(YcsbYwlxLCIDEnum));
            var i = e.Where(n => n.Value == tabName).Select(n => n.Key);
            
            return i.FirstOrDefault(n => n.Contains("_"));
        }

        /// <summary>
        /// Fills tabType and tabName of the passed record in place. Any exception is swallowed,
        /// leaving the record as it was.
        /// </summary>
        private void ResetTableInfo(YcsblshInfo info)
        {
            try
            {
                var dic = CommonFunctions.GetEnumItemValue(typeof(YcsbYwlxLCIDEnum));
                if (dic.ContainsKey(info.lcID))
                {
                    // Looks for a different key that maps to the same value as info.lcID. The
                    // first such key becomes tabType, and the shared value becomes tabName. If
                    // none exists, the record is not changed.
                    var iss = dic.Where(n => n.Key != info.lcID && n.Value == dic[info.lcID]);
                    if (iss.Any())
                    {
                        info.tabType = iss.First().Key;
                        info.tabName = iss.First().Value;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 更新数据得到桥接对象
        /// </summary>
        /// <returns></returns>
        private ETaxPlatformInterface CreateETaxInterface()
        {
            // Reads SysInformation.SysInfo without a null check, so it must already be filled, as
            // SaveAndCryptCommand does with SetCommonSysinfo.
            var tmppcomp = new CompanyInfo();
            tmppcomp.cpcode = SysInformation.SysInfo.Cpcode;
            tmppcomp.nsrdj = SysInformation.SysInfo.Nsrdj_no;
            tmppcomp.shxy_no = SysInformation.SysInfo.Shxy_no;

            // A new bridge is built on every call. The fourth argument is true only when the
            // current declaration system type is ZLPT.
            var tmpbridge = new ETaxPlatformInterface(m_InterFace.ETaxInterface_URL, tmppcomp, GlobalSystemParam.TheAreaCode, GlobalSystemParam.CurrentSBVersionType ==
                           DeclareSystemType.ZLPT, "");
            // Hooks the bridge's login-data request to CEFManger.Instance.Login.
            tmpbridge.onGetLoginDic += new ETaxPlatformInterface.GetLoginDic(CEFManger.Instance.Login);

            return tmpbridge;
        }
        #endregion

        #region 列表

        /// <summary>
        /// 说明 列表绑定完成后 创建表头
        /// </summary>
        public void SetDataGridColumns()
        {
            // Rebuilds all three columns from scratch, so calling this again does not duplicate
            // them.
            DataGridColumns.Clear();
            var column = new DataGridTextColumn();
            // Star widths 5, 1 and 4 share the grid width in proportion: out of 10 parts, the name
            // column gets 50%, the check-state column 10% and the action column 40%.
            column.Width = new DataGridLength(5, DataGridLengthUnitType.Star);
            column.Binding = new Binding("filename");
            column.Header = "附件名称";
            column.IsReadOnly = true;
            DataGridColumns.Add(column);
            
            var column5 = new DataGridTextColumn();
            column5.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
            column5.Binding = new Binding("jq_flag");
            column5.Header = "验签状态";
            column5.IsReadOnly = true;
            DataGridColumns.Add(column5);

            DataGridColumns.Add(CreateOperateColumn());
        }

        /// <summary>
        /// Builds the action cell as a horizontal StackPanel with three link-style buttons. Each
        /// button's visibility follows a flag on the row that RefershDataMeth sets. "解除签名" follows
        /// isShowck, "验签" follows isShowsc and "删除" follows isShowdl.
        /// </summary>
        private DataGridColumn CreateOperateColumn()
        {
            var margin = new Thickness(5, 0, 5, 0);
            var style = "LinkButton";
            var solid = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#2E9DE3"));
            DataTemplate dt = new DataTemplate();
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(StackPanel), "ckzt");
            FrameworkElementFactory block = new FrameworkElementFactory(typeof(Button), "ckspan");
            FrameworkElementFactory checkbutton = new FrameworkElementFactory(typeof(Button), "yqspan");
            FrameworkElementFactory button = new FrameworkElementFactory(typeof(Button), "delspan");
            FrameworkElementFactory btn1 = new FrameworkElementFactory(typeof(TextBlock), "cksp");
            FrameworkElementFactory btn2 = new FrameworkElementFactory(typeof(TextBlock), "ckenclose");
            FrameworkElementFactory btn = new FrameworkElementFactory(typeof(TextBlock), "deldata");
            var visibilityconverter = new BoolToVisibilityHiddenConverter();
            var visibilityconverter2 = new BoolToVisibilityHiddenConverter();
            var visibilityconverter3 = new BoolToVisibilityHiddenConverter();

            factory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            // The command bindings use this view model as Source, because the cell's own
            // DataContext is the flzl_info row. "验签" is bound to CheckData, and the other two to
            // the paths named here.
            block.SetBinding(Button.CommandProperty, new Binding("DataContext.VerOrCrypt") { Source = this });
            checkbutton.SetBinding(Button.CommandProperty, new Binding("CheckData") { Source = this });
            button.SetBinding(Button.CommandProperty, new Binding("DelAttached") { Source = this });
            // SetResourceReference resolves the "LinkButton" style from the resources in scope
            // when the cell is created.
            block.SetResourceReference(FrameworkElement.StyleProperty, style);
            checkbutton.SetResourceReference(FrameworkElement.StyleProperty, style);
            button.SetResourceReference(FrameworkElement.StyleProperty, style);
            block.SetValue(FrameworkElement.MarginProperty, margin);
            checkbutton.SetValue(FrameworkElement.MarginProperty, margin);
            button.SetValue(FrameworkElement.MarginProperty, margin);

            // Each binding resolves against the row item. The converter turns the boolean flag
            // into a visibility value.
            Binding b = new Binding("isShowck");
            b.Converter = visibilityconverter;
            block.SetBinding(UIElement.VisibilityProperty, b);
            Binding c = new Binding("isShowsc");
            c.Converter = visibilityconverter2;
            checkbutton.SetBinding(UIElement.VisibilityProperty, c);
            Binding d = new Binding("isShowdl");
            d.Converter = visibilityconverter3;
            button.SetBinding(UIElement.VisibilityProperty, d);

            btn1.SetValue(TextBlock.TextProperty, "解除签名");
            btn2.SetValue(TextBlock.TextProperty, "验签");
            btn.SetValue(TextBlock.TextProperty, "删除");
            btn1.SetValue(TextBlock.ForegroundProperty, solid);
            btn2.SetValue(TextBlock.ForegroundProperty, solid);
            btn.SetValue(TextBlock.ForegroundProperty, solid);
            btn1.SetValue(FrameworkElement.CursorProperty, Cursors.Hand);
            btn2.SetValue(FrameworkElement.CursorProperty, Cursors.Hand);
            btn.SetValue(FrameworkElement.CursorProperty, Cursors.Hand);

            // Each TextBlock is placed inside its Button as content, and the Buttons are appended
            // to the panel in display order.
            factory.AppendChild(block);
            block.AppendChild(btn1);
            factory.AppendChild(checkbutton);
            checkbutton.AppendChild(btn2);
            factory.AppendChild(button);
            button.AppendChild(btn);

            // The template is sealed once its tree is complete. Each grid row then creates its own
            // copy from it.
            dt.VisualTree = factory;
            dt.Seal();
            dt.LoadContent();

            // The header text of this action column is "加密状态".
            var column6 = new DataGridTemplateColumn();
            column6.Header = "加密状态";
            column6.Width = new DataGridLength(4, DataGridLengthUnitType.Star);
            column6.CellTemplate = dt;
            return column6;
        }

        #endregion

        #region 条件查询列表

        /// <summary>
        /// 执行sql后刷新列表
        /// </summary>
        /// <param name="sql"></param>
        public void RefershData(string sql = "")
        {
            // Runs the optional SQL and the reload on a background thread. A caller that calls
            // this twice starts two independent tasks.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = true;
                    }));
                    Thread.Sleep(80);

                    // The SQL result is ignored. The list is reloaded with the stored Fsb_ values
                    // whether or not the statement succeeded.
                    if (!string.IsNullOrEmpty(sql))
                    {
                        Logic.ExecuteSqlBool(sql);
                    }

                    RefershDataMeth(Fsb_ym, Fsb_pc, Fsb_id);

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "刷新附件数据异常");
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                }
            });
        }

        /// <summary>
        /// 条件查询列表
        /// 参数查询方法
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <param name="sb_id"></param>
        public void RefershDataMeth(string sb_ym, string sb_pc = "", string sb_id = "")
        {
            // Runs on whichever thread calls it. Only the final collection update is sent to the
            // UI thread.
            var flzllist = new ObservableCollection<flzl_info>(Platform.QuryFlzlData(Index, SlzlCode, sb_ym, sb_pc, sb_id));
            // Removes only the first row whose code is SlzlCode plus "_en". For SlzlCode "01",
            // that is the row coded "01_en".
            if (!IsHaveSelfZl)
            {
                var encodelist = flzllist.Where(d => d.flzl_code == SlzlCode + "_en");
                if (encodelist.Any())
                {
                    flzllist.Remove(encodelist.First());
                }
            }

            // Any record returned here puts the whole list into view-only mode below.
            var ycsblist = new List<YcsblshInfo>(Logic.GetYcsb(sb_ym, sb_pc, sb_id));
            foreach (var item in flzllist)
            {
                // The copied values let later download and upload calls for a row use the record's
                // flow, table and id.
                if (m_YcsbInfo != null)
                {
                    item.sb_id = Fsb_id;
                    item.tabname = m_YcsbInfo.tabName;
                    item.tabtype = m_YcsbInfo.tabType;
                    item.lc_id = LcID;
                }

                // The flag rules are checked in order, and the first match wins. View-only mode
                // (Index 1 or existing records) shows only the "解除签名" button.
                if (Index == 1 || (ycsblist != null && ycsblist.Count > 0))
                {
                    item.isShowck = true;
                    item.isShowdl = false;
                    item.isShowsc = false;
                    continue;
                }

                // A row flagged bb_flag "1" whose code ends in "_en" is also view-only. The length
                // check keeps Substring from failing on codes of three characters or fewer.
                if (item.bb_flag == "1" && item.flzl_code.Length > 3
                    && item.flzl_code.Substring(item.flzl_code.Length - 3, 3) == "_en")
                {
                    item.isShowck = true;
                    item.isShowdl = false;
                    item.isShowsc = false;
                    continue;
                }

                // A row that already has an id shows "解除签名" and "删除". A row without an id shows
                // only "验签", which runs CheckData.
                if (!string.IsNullOrEmpty(item.flzl_ID))
                {
                    item.isShowck = true;
                    item.isShowdl = true;
                    item.isShowsc = false;
                }
                else
                {
                    item.isShowck = false;
                    item.isShowdl = false;
                    item.isShowsc = true;
                }
            }

            // Refilling and counting happen together on the UI thread. Example: with 5 rows of
            // which 3 have ids, mode 2 shows "已上传附件：3" and any other mode shows "附件总数：5".
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DataGridQuickUpdate.CopyCollection<flzl_info>(DataGridCollection, flzllist);
                if (this.Index == 2)
                {
                    ZLCount = "已上传附件：" + flzllist.Count(d => !string.IsNullOrEmpty(d.flzl_ID));
                }
                else
                {
                    ZLCount = "附件总数：" + flzllist.Count();
                }
            }));
        }
        #endregion

        #region 保存并加密已选附件（ingredients）
        /// <summary>
        /// 该功能已下沉到服务端
        /// </summary>
        public bool SaveAndCrypt()
        {
            // Always returns true and changes no state.
            return true;
        }
        #endregion

        #region 批量验签命令
        public void CheckDataCol()
        {
            // Nothing happens without a selection or while another operation holds WaitImg.
            if(SelectedDataItem==null)
            {
                return; 
            }

            if (WaitImg == true)
            {
                return;
            }

            // The flag is set on the UI thread before the task starts, so a second click during
            // the run is rejected. CheckSelectedFile clears it on both of its exits.
            WaitImg = true;
            Task.Factory.StartNew(CheckSelectedFile);
        }

        private void CheckSelectedFile()
        {
            try
            {
                var strmess = string.Empty;
                var filename = string.Empty;
                var filestr = string.Empty;
                var selected = SelectedDataItem;

                // The locally cached record is checked first. If it already has a file name, no
                // server request is made.
                var shlist = Logic.FlzlGetByWhere(string.Format("flzl_id='{0}'", EscapeSql(selected.flzl_ID)));
                if (shlist.Any())
                {
                    filename = shlist.First().filename;
                    filestr = shlist.First().filetext;
                }

                // Without a cached name, the file is fetched from the server, and the result is
                // cached in the local row.
                if (string.IsNullOrEmpty(filename))
                {
                    var downresult = DownLoad_YSB(selected.flzl_code, selected.lc_id, selected.slzl_code, selected.sb_id, selected.sub_id);
                    if ((bool)downresult[0])
                    {
                        // In e-tax mode DownLoad_YSB leaves slot 1 null on success. The name then
                        // falls back to the row's flzl_name with ".pdf" appended.
                        if (downresult[1] != null && !string.IsNullOrEmpty(downresult[1].ToString()))
                        {
                            filename = downresult[1].ToString();
                        }
                        else if (GlobalSystemParam.IsETaxDeclare)
                        {
                            filename = selected.flzl_name + ".pdf";
                        }
                        // Slot 2 holds the Base64 content in both download branches.
                        filestr = downresult[2].ToString();

                        // The name, the content and a jq_flag of "1" are saved together, so the
                        // next check reads them from the local table.
                        var dic = new Dictionary<string, string>();
                        dic.Add("filename", filename);
                        dic.Add("filetext", filestr);
                        dic.Add("jq_flag", "1");
                        var sql = Logic.FlzlUpdateSqlDic(dic, string.Format("flzl_id='{0}'", EscapeSql(selected.flzl_ID)));
                        Logic.ExecuteSqlBool(sql);
                    }
                    else
                    {
                        strmess = downresult[1].ToString();
                    }
                }

                // The file is written only when nothing failed so far, and a write failure message
                // replaces the empty one.
                if (string.IsNullOrEmpty(strmess))
                {
                    strmess = DownLoadFlzl(filestr, filename);
                }

                // The result is shown in a non-modal lower-right popup. On success it shows the
                // export folder, and clicking it opens that folder.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                    var win = new WinLowerRightMsg(true);
                    var model = new LowerRightMsgViewModel();
                    if (string.IsNullOrEmpty(strmess))
                    {
                        model.Text = "附件下载成功！";
                        model.Title = "提示";
                        model.ExplainText = ExportPath;
                        model.ExplainCommand = ExportDriectoryOpen;
                        model.ShowState = ShowState.OK;
                        model.IsEnableClick = true;
                    }
                    else
                    {
                        model.Text = "附件下载失败！";
                        model.Title = "提示";
                        model.ExplainText = strmess;
                        model.ShowState = ShowState.Warning;
                        model.IsEnableClick = false;
                    }
                    win.DataContext = model;
                    win.Show();
                }));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "附件验签异常");

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));
            }
        }
        #endregion

        #region 批量上传附件命令
        public void UploadDataCol()
        {
            try
            {
                if (SelectedDataItem == null)
                {
                    return;
                }

                var alert = new WinUpLoad();
                // The dialog is owned by whichever window is active, or by no window if none is.
                alert.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(n => n.IsActive);

                // Rows loaded without a flow id take the window's LcID before being handed to the
                // dialog.
                if (string.IsNullOrEmpty(SelectedDataItem.lc_id))
                {
                    SelectedDataItem.lc_id = LcID;
                }

                // The dialog's DataContext is assumed to be an UpLoadFileViewModel. It receives
                // the selected row and the period values, so the upload targets the same record.
                var dd = (UpLoadFileViewModel)alert.DataContext;
                dd.FlzlSelected = SelectedDataItem; //将当前flzl的信息传入弹出框界面
                dd.Sb_ym = Fsb_ym;
                dd.Sb_pc = Fsb_pc;
                dd.Sb_id = Fsb_id;

                // ShowDialog blocks until the dialog closes. The list is reloaded afterwards in
                // the background.
                var showresult = alert.ShowDialog();
                if (showresult.Value)
                {
                    RefershData();
                }
                RefershData();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "附件操作异常");
            }
        }
        #endregion

        #region 批量删除附件命令
        public void DelDataCol()
        {
            try
            {
                if (SelectedDataItem == null)
                {
                    return;
                }

                if (WaitImg == true)
                {
                    return;
                }

                // Only an explicit OK, reported as true, proceeds. Cancel or closing the box
                // leaves the row unchanged.
                var result = ETRIMP_MessageBoxWPF.Show(null, "您确认删除所选附件吗？", ETRIMP_MessageBoxCaption.系统提示,
                    ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OKCancel);
                if (result.HasValue && result.Value)
                {
                    // The DELETE statement is built here but run by RefershData on a background
                    // thread, followed by a reload.
                    var str1 =
                        Logic.FlzlDeleteSql(string.Format("flzl_id='{0}'", EscapeSql(SelectedDataItem.flzl_ID)));
                 
                    RefershData(str1);
                    RefershData();
                }
            }
            catch (Exception ex)
            {
                // Clears the busy flag in case an exception left it set.
                WaitImg = false;
                CommonFunctions.WriteExceptionLog(ex, "附件操作异常");
            }
        }
        #endregion

        #region 弹出消息框

        /// <summary>
        /// Can be called from any thread, because the work is sent to the UI dispatcher. It also
        /// clears WaitImg, so background paths can call it and then simply return.
        /// </summary>
        public void Message(string str)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WaitImg = false;
                ETRIMP_MessageBoxWPF.Show(null, str, ETRIMP_MessageBoxCaption.系统提示,
                    ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
            }));
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so that the value stays inside the single-quoted SQL literal
        /// it is put into. Null passes through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Compares full paths, without regard to case. Example: folder "C:\out" and path
        /// "C:\out\..\x.pdf" resolve to "C:\out\" and "C:\x.pdf", so the result is false.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            var root = Path.GetFullPath(folder);
            // The trailing separator keeps a sibling such as "C:\outer" from matching the root
            // "C:\out".
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        #region 获取并下载附件数据

        /// <summary>
        /// 更新数据得到Json对象
        /// </summary>
        /// <returns></returns>
        private JObject DownLoad_Fkxxst(string cpcode, string flzlcode, string lcid, string slzlcode, string sbid)
        {
            FlzlDownloadExpand request = new FlzlDownloadExpand();
            request.CPCODE = cpcode;
            request.FLZL_CODE = flzlcode;
            request.LC_ID = lcid;
            request.SLZL_CODE = slzlcode;
            request.SB_ID = sbid;

            // The service result is cast directly to JObject. A result of any other type throws,
            // and DownLoad_YSB turns that into its "下载异常" result.
            var flzlresultstr = (JObject)YCSBWebService.Instance.FLZL_DOWN(request);

            return flzlresultstr;
        }

        /// <summary>
        /// 附件下载
        /// </summary>
        /// <param name="flzlcode"></param>
        /// <param name="lcid"></param>
        /// <param name="slzlcode"></param>
        /// <param name="sbID"></param>
        /// <param name="subID"></param>
        /// <returns>object[] 是否成功、附件名称或提示信息、附件内容</returns>
        public object[] DownLoad_YSB(string flzlcode, string lcid, string slzlcode, string sbID, string subID = "")
        {
            var tfstr = string.Empty;
            var filename = string.Empty;
            var cpcode = GlobalSystemParam.Cpcode;
            // Result layout: slot 0 is success, slot 1 is the file name or the message, slot 2 is
            // the Base64 content.
            var returnobj = new object[3];
            var strmess = string.Empty;

            JObject flzlresultrsobj = null;
            ETaxFkResultEntity flzlresultetax = null;

            try
            {
                // The global IsETaxDeclare flag picks the source: the e-tax bridge, addressed by
                // subID, or the web service, addressed by code, flow and id.
                if (GlobalSystemParam.IsETaxDeclare)
                {
                    var bridge = CreateETaxInterface();
                    flzlresultetax = (ETaxFkResultEntity)bridge.FLZL_DOWN(ETaxYwlx.附件下载信息, subID);
                }
                else
                {
                    flzlresultrsobj = DownLoad_Fkxxst(cpcode, flzlcode, lcid, slzlcode, sbID);
                }
            }
            catch(Exception ex)
            {
                // Only failures of the request itself are caught here. Exceptions while parsing
                // the response further down go to the caller.
                CommonFunctions.WriteExceptionLog(ex,
                                    "附件下载DownLoad_YSB(string flzlcode, string lcid, string slzlcode, string sbID)");
                strmess = "下载异常";
                returnobj[0] = false; //判定是否有数据下载
                returnobj[1] = strmess; //判定附件是否下载成功
                return returnobj;
            }

            if (GlobalSystemParam.IsETaxDeclare)
            {
                if (flzlresultetax == null)
                {
                    returnobj[0] = false;
                    returnobj[1] = GlobalSystemParam.ErrorMsgE01;
                    return returnobj;
                }
                // The e-tax result carries raw bytes, which are converted to Base64 to match the
                // web service format. Slot 1 stays null, and the caller supplies a name.
                if (flzlresultetax.CODE == "CheckOK")
                {
                    returnobj[0] = true;
                    tfstr = Convert.ToBase64String(flzlresultetax.fileContent);
                    returnobj[2] = tfstr;
                    return returnobj;
                }
                returnobj[0] = false;
                returnobj[1] = CommonFunctions.GetEtaMsg(flzlresultetax.CODE, flzlresultetax.MSG);
                return returnobj;
            }

            // A null response from the web service is reported the same way as a request
            // exception.
            if (flzlresultrsobj == null)
            {
                strmess = "下载异常";
                returnobj[0] = false;
                returnobj[1] = strmess;
                return returnobj;
            }

            // The response is nested JSON. RTN_MSG holds an object whose returndata.returnbody
            // holds the status, and whose datafile.files holds the attachments.
            var rtnobj = JObject.Parse(flzlresultrsobj["RTN_MSG"].ToString());
            var returndata = JObject.Parse(rtnobj["returndata"].ToString());
            var status = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>(returndata["returnbody"].ToString());
            if (status.RTN_CODE == "CheckOK")
            {
                var datafile = JObject.Parse(rtnobj["datafile"].ToString());
                var files = JArray.Parse(datafile["files"].ToString());
                if (files.Count > 0)
                {
                    // Only the first file is used, and only when its name is not empty. An empty
                    // list, or an empty name or content, ends in "附件下载失败！".
                    var fileobj = JObject.Parse(files[0].ToString());
                    if (fileobj["filename"].ToString().Length > 0)
                    {
                        filename = fileobj["filename"].ToString();
                        tfstr = fileobj["fileText"].ToString();
                    }
                }

                if (string.IsNullOrEmpty(tfstr))
                {
                    strmess = "附件下载失败！";
                    returnobj[0] = false;
                    returnobj[1] = strmess;
                    return returnobj;
                }

                returnobj[0] = true;
                returnobj[1] = filename;
                returnobj[2] = tfstr;
                return returnobj;
            }

            CommonFunctions.WriterTestLog("FLZL:" + status.RTN_MSG);
            // Messages containing either configured error marker are replaced by the generic
            // failure text. Any other message is shown after "&amp;" and "&#xA;" are stripped from
            // it.
            if (status.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || status.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
            {
                strmess = "附件下载失败！";
            }
            else
            {
                strmess = status.RTN_MSG.Replace("&amp;", "");    // Replace("&amp;", "")兼容老系统
                strmess = strmess.Replace("&#xA;", "");
                strmess = "附件下载失败：" + strmess;
            }
            returnobj[0] = false;
            returnobj[1] = strmess;
            return returnobj;
        }
        #endregion

        #region 根据附件下载信息构造附件转换文本并下载
        /// <summary>
        /// 附件内容写入导出目录
        /// </summary> 
        /// <param name="fkxxstr">附件内容base64字符串</param>
        /// <param name="filename">附件名称</param>
        /// <returns>成功返回空字符串，否则返回提示信息</returns>
        public string DownLoadFlzl(string fkxxstr, string filename)
        {
            // A new time-stamped folder is requested on every call, so each retrieved file usually
            // lands in its own folder.
            string exportpath = GetDataExportPath() + "\\";
            // ExportPath is cleared before writing, so after a failure it stays empty.
            ExportPath = string.Empty;
            Thread.Sleep(500);
            string outfilename = Path.Combine(exportpath, filename);
            try
            {
                // Rejects names that would land outside the export folder, such as names
                // containing "..\".
                if (!IsInsideFolder(exportpath, outfilename))
                {
                    return "数据下载解密失败！";
                }
                // Invalid Base64 throws a FormatException. The catch logs it and returns the
                // failure message.
                byte[] arraymsg64 = Convert.FromBase64String(fkxxstr);
                if (arraymsg64 != null)
                {
                    if (!Directory.Exists(exportpath))
                        Directory.CreateDirectory(exportpath);
                    using (MemoryStream msl = new MemoryStream(arraymsg64))
                    {
                        // FileMode.Create replaces any existing file with the same name.
                        using (FileStream fs = new FileStream(outfilename, FileMode.Create))
                        {
                            msl.WriteTo(fs);
                        }
                    }
                }
                // ExportPath is set only after the file has been written. The success popup and
                // ExportDriectoryOpen read it.
                ExportPath = exportpath;

                return "";

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "DownLoadFlzlList");
                return "数据下载解密失败！";
            }
        }
        /// <summary>
        /// 针对连续下载附件做处理
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public Dictionary<string, string> DownLoadFlzlList(List<flzl_info> list)
        {
            var dic = new Dictionary<string, string>();
            //删除之前存储的附件
            string filepath = System.AppDomain.CurrentDomain.BaseDirectory + "Download的附件";
            // The scratch folder under the application directory is deleted entirely before each
            // run. Files from an earlier save never mix with this one.
            if (Directory.Exists(filepath))
            {
                Directory.Delete(filepath, true);
            }

            foreach (var item in list)
            {
                // Each attachment gets a subfolder named after its id, so two rows with the same
                // file name do not overwrite each other.
                string outdir = filepath + "\\" + item.flzl_ID;//用id区分

                string outfilename = Path.Combine(outdir, item.filename);
                // Rows whose id or file name would resolve outside the scratch folder are skipped
                // and left out of the returned map.
                if (!IsInsideFolder(filepath, outdir) || !IsInsideFolder(outdir, outfilename))
                {
                    continue;
                }

                if (Directory.Exists(outdir))
                {
                    Directory.Delete(outdir, true);
                }

                try
                {
                    byte[] arraymsg64 = Convert.FromBase64String(item.filetext);
                    if (arraymsg64 != null)
                    {
                        if (!Directory.Exists(outdir))
                            Directory.CreateDirectory(outdir);
                        using (MemoryStream msl = new MemoryStream(arraymsg64))
                        {
                            // OpenOrCreate does not truncate, but the subfolder was just removed,
                            // so the file is always new here.
                            using (FileStream fs = new FileStream(outfilename, FileMode.OpenOrCreate))
                            {
                                msl.WriteTo(fs);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A decode or write failure is only logged. The row's path is still added to
                    // the map below.
                    CommonFunctions.WriteExceptionLog(ex, "DownLoadFlzlList");
                }
                // A repeated flzl_ID makes Dictionary.Add throw, which ends the loop and passes
                // the exception to the caller.
                dic.Add(item.flzl_ID, outfilename);
            }

            return dic;

        }

        #endregion

        #region 附件存储路径
        /// <summary>
        /// 附件存储路径
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {
            try
            {
                // An empty configured path returns an empty string without creating anything.
                var outpathstr = new CommonXmlManager().GetExportPath();
                if (string.IsNullOrEmpty(outpathstr))
                {
                    return "";
                }

                // The folder name is the current local time down to the second. Calls within the
                // same second therefore produce the same folder.
                var timefolder = "\\" + DateTime.Now.ToString("yyyy年MM月dd日 HH时mm分ss秒");
                // A configured path that already ends with the folder for the current second is
                // returned as it is, so no second time folder is nested inside it.
                if (outpathstr.EndsWith(timefolder))
                {
                    return outpathstr;
                }

                string outpath;
                //判定导出地址是否以分隔符结尾
                if (outpathstr.EndsWith("\\"))
                {
                    // A trailing backslash means the time folder is appended directly. Otherwise a
                    // backslash is added first, so both forms give the same path.
                    outpath = outpathstr + DateTime.Now.ToString("yyyy年MM月dd日 HH时mm分ss秒");
                }
                else
                {
                    outpath = outpathstr + timefolder;
                }

                // The folder is created here, so callers receive a folder that exists. Any failure
                // is logged, and an empty string is returned.
                if (!Directory.Exists(outpath))
                {
                    DirectoryInfo dir = new DirectoryInfo(outpath);
                    dir.Create();
                }
                return outpath;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex,"附件存储路径获取异常！原因：");
                return "";
            }
        }
        #endregion

    }

}
