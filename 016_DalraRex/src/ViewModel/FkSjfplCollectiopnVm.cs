/*
 * Loads jlsb_info rows on a background task and exposes a command that closes a window. SelectData
 * raises WaitImg through the UI dispatcher, queries BizLogic, sets each row's tzFlag, copies the
 * rows into the bound collection on the UI thread, then clears WaitImg; on failure it clears
 * WaitImg and logs the exception.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using Entities.SC.PIMVerificationEntities;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using TalviFen;

namespace DalraRex.ViewModel
{
    public class FkSjfplCollectiopnVm : ObservableObject
    {
        private readonly BizLogic _SjBizLoistic;
        /// <summary>
        /// SelectData fills this same instance rather than replacing it, so the property setter's
        /// change notification does not fire on reload.
        /// </summary>
        private ObservableCollection<jlsb_info> _FkSjfplCollectiopn = new ObservableCollection<jlsb_info>();

        /// <summary>
        /// 付款税金分配集合
        /// </summary>
        public ObservableCollection<jlsb_info> FkSjfplCollectiopn
        {
            get { return _FkSjfplCollectiopn; }
            set { _FkSjfplCollectiopn = value; RaisePropertyChanged("FkSjfplCollectiopn"); }
        }

        private bool _WaitImg = false;
        /// <summary>
        /// 加载数据等待控件
        /// </summary>
        public bool WaitImg
        {
            get { return _WaitImg; }
            set { _WaitImg = value; RaisePropertyChanged("WaitImg"); }
        }

        public FkSjfplCollectiopnVm()
        {
            _SjBizLoistic = new BizLogic();
        }

        /// <summary>
        /// 查询数据方法，调用BizLogic中的GetAllBgdData方法
        /// </summary>
        public void SelectData()
        {
            Action action = delegate
            {
                try
                {
                    #region 调用查询方法

                    var Dispatcher1 = Application.Current.Dispatcher;
                    // Wait blocks the worker until the UI thread has set WaitImg, so the flag is
                    // raised before the query starts.
                    Dispatcher1.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                    System.Threading.Thread.Sleep(80);

                    ObservableCollection<jlsb_info> tempCollection = new ObservableCollection<jlsb_info>();
                    // The first empty collection is discarded; the query result is wrapped in a
                    // new collection built off the UI thread.
                    tempCollection = new ObservableCollection<jlsb_info>(  _SjBizLoistic.GetAllBgdData<jlsb_info>("GetJlsbPaySjMessage"));
                    foreach (var item in tempCollection)
                    {
                        // tzFlag is true only when all three pairs match; for example, jssjfpl
                        // equal to sjfpl but tzmdtse unequal to jstzmdtdje gives false.
                        if (item.jssjfpl == item.sjfpl && item.jstzmdtdje == item.tzmdtse && item.jstzbmzdkdje == item.tzbmzdkse)
                        {
                            item.tzFlag = true;
                        }
                        else
                        {
                            item.tzFlag = false;
                        }
                    }

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DataGridQuickUpdate.CopyCollection<jlsb_info>(FkSjfplCollectiopn, tempCollection);
                    }));
                    var Dispatcher2 = Application.Current.Dispatcher;
                    Dispatcher2.Invoke(new Action(() => { WaitImg = false; }));
                    #endregion
                }
                catch (Exception ex)
                {
                    var Dispatcher1 = Application.Current.Dispatcher;
                    // Resets the indicator so it does not stay visible after a failed load.
                    Dispatcher1.Invoke(new Action(() => { WaitImg = false; }));
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "窗口加载调用方法时出现异常");
                }
            };
            // StartNew returns at once, so SelectData does not wait for the load, and errors are
            // handled inside the action.
            System.Threading.Tasks.Task.Factory.StartNew(action);
        }

        /// <summary>
        /// Static, so the close action is built once and shared by all instances; each get still
        /// wraps it in a new RelayCommand. A null window is ignored.
        /// </summary>
        private static Action<Window> _btnOk_Click;
        public ICommand btnOk_Click
        {
            get
            {
                if (_btnOk_Click == null)
                {
                    _btnOk_Click = new Action<Window>((c) =>
                    {
                        if (c != null)
                            c.Close();
                    });
                }
                return new RelayCommand<Window>(_btnOk_Click);
            }
        }
    }
}
