/*
 * Loads summary rows on a background task and exposes them for binding, switching a wait flag on
 * and off around the load. SelectData starts the task. SelectTotalData sets WaitImg on the UI
 * dispatcher, queries the business logic, replaces the collection, then clears WaitImg; if
 * anything throws, it clears the flag and logs the exception. ConfirmCommand closes the window
 * passed as its parameter.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ETRIMP_Common;

using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    public class SubTotalViewModel : ObservableObject
    {
        readonly BizLogic bizlogic = new BizLogic();

        public SubTotalViewModel()
        {
        }

        ObservableCollection<SubTatolEntity> subtatolcollection = new ObservableCollection<SubTatolEntity>();
        public ObservableCollection<SubTatolEntity> SubTatolCollection
        {
            get { return subtatolcollection; }
            set
            {
                // The load assigns a new collection from a worker thread, so bindings pick it up
                // through this notification rather than through collection change events.
                subtatolcollection = value;
                RaisePropertyChanged("SubTatolCollection");
            }
        }

        bool waitimg = false;
        public bool WaitImg
        {
            get { return waitimg; }
            set
            {
                waitimg = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        #region 查询

        public void SelectData()
        {
            Action changeData = delegate()
                {
                    SelectTotalData();
                };
            Task.Factory.StartNew(changeData);

        }

        void SelectTotalData()
        {
            Action closeChanged = delegate()
            {
                WaitImg = true;
            };

            try
            {
                // Waiting on the dispatcher operation makes the wait flag visible before the query
                // starts.
                Application.Current.Dispatcher.BeginInvoke(closeChanged).Wait();
                

                Thread.Sleep(80);

                SubTatolCollection = new ObservableCollection<SubTatolEntity>(bizlogic.GetSzchxTotalData<SubTatolEntity>());

                Action closeChanged1 = delegate()
                {
                    WaitImg = false;
                };

                Application.Current.Dispatcher.Invoke(closeChanged1);
            }
            catch (Exception ex)
            {
                Action closeChanged2 = delegate()
                {
                    WaitImg = false;
                };

                // Clears the flag on failure as well, so a failed load does not leave the
                // indicator shown.
                Application.Current.Dispatcher.Invoke(closeChanged2);


                CommonFunctions.WriteExceptionLog(ex, "SubTotalView");
            }
        }

        #endregion

        #region 命令

        public ICommand ConfirmCommand
        {
            get
            {
                // A new command is built on each get; the bound command parameter must be the
                // window to close.
                return new RelayCommand<Window>(t => t.Close());
            }
        }

        #endregion 
    }
}
