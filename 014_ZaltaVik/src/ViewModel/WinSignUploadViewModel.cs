/*
 * Shows a list of records waiting to be signed and runs a download, sign and declare sequence for
 * the selected record. LoadData and SignAndUpload each run their work on a thread-pool task. They
 * send every change to the bound properties back to the UI thread through
 * Application.Current.Dispatcher. Both methods share one business-logic instance, and both read or
 * change SelectItem and DataCollection. The commands are the entry points from the view;
 * SignUploadCommand logs any exception thrown while starting the work.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;
using OnlineDeclarationAppAppBizLogic;
using Entities.YCSBEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace ZaltaVik.ViewModel
{
    public class WinSignUploadViewModel : ObservableObject
    {
        /// <summary>
        /// The same instance serves the query in LoadData and every signing step in SignAndUpload.
        /// </summary>
        private DeclarationProgressBizLogic _DeclarationProgressBizLogic = new DeclarationProgressBizLogic();
        /// <summary>
        /// LoadData copies new rows into this existing instance rather than assigning a new
        /// collection, so the setter does not run on a refresh.
        /// </summary>
        private ObservableCollection<WebCommQueryRetEntity> _DataCollection = new ObservableCollection<WebCommQueryRetEntity>();
        public ObservableCollection<WebCommQueryRetEntity> DataCollection
        {
            get { return _DataCollection; }
            set
            {
                _DataCollection = value;
                RaisePropertyChanged("DataCollection");
            }
        }

        /// <summary>
        /// Starts as an empty entity rather than null, but the setter accepts any value the binding
        /// supplies.
        /// </summary>
        private WebCommQueryRetEntity _SelectItem = new WebCommQueryRetEntity();
        public WebCommQueryRetEntity SelectItem
        {
            get { return _SelectItem; }
            set
            {
                _SelectItem = value;
                RaisePropertyChanged("SelectItem");
            }
        }

        /// <summary>
        /// Busy flag: LoadData sets it to true before querying and clears it on every exit path,
        /// including errors.
        /// </summary>
        private bool _WaitImg;

        public bool WaitImg
        {
            get { return _WaitImg; }
            set
            {
                _WaitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        private Visibility _PcVisibility = Visibility.Collapsed;

        public Visibility PcVisibility
        {
            get { return _PcVisibility; }
            set
            {
                _PcVisibility = value;
                RaisePropertyChanged("PcVisibility");
            }
        }
        public string sbym = string.Empty;
        List<WebCommQueryRetEntity> listData = new List<WebCommQueryRetEntity>();
        public WinSignUploadViewModel()
        {
            // Writes to a static setting that other code shares, so the choice applies to the
            // whole process and not just this window.
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.Online;
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.PC)
            {
                PcVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// A new RelayCommand is built on each get. The try only covers starting the task, since
        /// SignAndUpload catches its own exceptions inside the task.
        /// </summary>
        public System.Windows.Input.ICommand SignUploadCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        SignAndUpload();
                    }
                    catch (Exception ex)
                    {
                        ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "签名上传按钮");
                    }
                });
            }
        }
        /// <summary>
        /// Static, so every instance shares it. A null window parameter makes Close throw inside
        /// the try, and that exception is logged rather than passed on.
        /// </summary>
        private static Action<Window> CloseAction = (e) =>
        {
            try
            {
                e.Close();
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "关闭窗口");
            }
        };
        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return new RelayCommand<Window>(CloseAction);
            }
        }

        /// <summary>
        /// Runs off the UI thread so the query does not block the window.
        /// </summary>
        public void LoadData()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    // BeginInvoke(...).Wait() holds the background thread until the busy flag has
                    // been set on the UI thread. The thread then sleeps 80 ms before querying.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        WaitImg = true;
                    })).Wait();
                    System.Threading.Thread.Sleep(80);
                    Dictionary<string, object> da = _DeclarationProgressBizLogic.QueryWebSingedData();

                    // The result is read by key. "Error" carries a message to show. "NoData" only
                    // clears the busy flag and leaves the current rows unchanged. Any other result
                    // must hold a List of entities under Constant.Success; a different type throws
                    // InvalidCastException, which the catch below handles.
                    if (da.ContainsKey("Error"))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            WaitImg = false;
                            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "查询失败：" + da["Error"].ToString(), ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                        }));
                    }
                    else if (da.ContainsKey("NoData"))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            WaitImg = false;
                        }));
                    }
                    else
                    {
                        ObservableCollection<WebCommQueryRetEntity> data = new ObservableCollection<WebCommQueryRetEntity>((List<WebCommQueryRetEntity>)da[Constant.Success]);
                        Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            // WPF requires that a bound ObservableCollection be changed on its
                            // dispatcher thread, so the copy runs inside Invoke.
                            ETRIMP_BusinessLogic.DataGridQuickUpdate.CopyCollection<WebCommQueryRetEntity>(this.DataCollection, data);
                        }));
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            WaitImg = false;
                        }));
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including the cast above, is logged. The flag is then cleared
                    // and a generic message is shown.
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "下载及签名刷新");
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                        ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "查询失败", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                    }));
                }
            });
        }

        public void SignAndUpload()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    // The synchronous Invoke marks the item as in progress (signStatus "1") before
                    // any download starts.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        SelectItem.status = "签名上传中";
                        SelectItem.signStatus = "1";
                    }));
                    string file = "";
                    // Each step runs only if the one before it returned true, so result ends up
                    // holding the outcome of the last step attempted. For example, if the download
                    // succeeds but SignFile returns false, DeclareData is skipped and the item
                    // gets signStatus "3".
                    bool result = _DeclarationProgressBizLogic.DownloadFileFromOss(this.SelectItem.fileName, out file);
                    if (result)//下载成功
                    {
                        // The item's md5Sign value is parsed from JSON into the dictionary that
                        // SignFile uses.
                        Dictionary<string, object> data = _DeclarationProgressBizLogic.JsonToDic(SelectItem.md5Sign);
                        result = _DeclarationProgressBizLogic.SignFile(file, data);
                        if (result)//签名成功
                        {
                            result = _DeclarationProgressBizLogic.DeclareData(this.SelectItem, file);
                        }
                    }
                    if (!result)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            SelectItem.status = "签名上传失败";
                            SelectItem.signStatus = "3";
                        }));
                    }
                    else
                    {
                        // On success, the Downloads folder under the application base directory is
                        // deleted recursively before the item is marked "2". If the delete throws,
                        // the catch marks the item as failed instead.
                        string dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Downloads");
                        CommonFunctions.DeleteDirectory(dir, true);
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            SelectItem.status = "签名上传成功";
                            SelectItem.signStatus = "2";
                        }));
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, from a step or from the cleanup, is logged and leaves the
                    // item with the failure text and signStatus "3".
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "签名上传");
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        SelectItem.status = "签名上传失败";
                        SelectItem.signStatus = "3";
                    }));
                }
            });
        }
    }
}
