/*
 * Shows operation logs grouped by date. On construction it fetches the available log dates from
 * OperationLog and loads the entries for the first date. When the view runs the selection command
 * with a date, it swaps in that date's entries. Both collections are replaced through their
 * setters rather than edited in place, so the property-change notices are what refresh the view.
 * Load errors are written to the exception log instead of propagating.
 */
using System;
using System.Collections.ObjectModel;
using ElraDor.Helper;
using DradaZo;
using System.Windows;
using System.Windows.Forms;



namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class UpDownLoadLogViewModel : ObservableObject
    {
        #region 属性

        private ObservableCollection<string> _DateteList;
        /// <summary>
        /// 时间列表
        /// </summary>
        public ObservableCollection<string> DateList
        {
            get
            {
                return _DateteList;
            }
            set
            {
                this._DateteList = value;
                this.RaisePropertyChanged("DateList");
            }
        }

        private ObservableCollection<FjLogEntity> _FjLogCollection;
        /// <summary>
        /// 舱单文件列表
        /// </summary>
        public ObservableCollection<FjLogEntity> FjLogCollection
        {
            get { return _FjLogCollection; }
            set
            {
                _FjLogCollection = value;
                RaisePropertyChanged("FjLogCollection");
            }
        }
        #endregion

        #region 构造方法
        public UpDownLoadLogViewModel()
        {
            // The collections start empty so bindings see a non-null list even if LoadLogData
            // fails or finds nothing.
            _DateteList = new ObservableCollection<string>();
            _FjLogCollection = new ObservableCollection<FjLogEntity>();
            LoadLogData();
        }
        #endregion

        #region ICommand
        /// <summary>
        /// 时间选择改变Command
        /// </summary>
        public System.Windows.Input.ICommand SelectionChangedCommand
        {
            get
            {
                // Each read of this property builds a new RelayCommand instance.
                return new RelayCommand<string>(new Action<string>(SelectionChanged));
            }
        }

        #endregion

        #region 方法
        /// <summary>
        /// 加载日志数据
        /// </summary>
        public void LoadLogData()
        {
            try
            {
                DateList = new ObservableCollection<string>(OperationLog.GetLogList());
                // With no dates, FjLogCollection keeps its current contents, which are empty right
                // after construction.
                if (DateList.Count > 0)
                    FjLogCollection = new ObservableCollection<FjLogEntity>(OperationLog.GetLogDetail(DateList[0]));
            }
            catch(Exception ex)
            {
                // The exception is swallowed, so DateList may already hold new dates while the
                // details remain unchanged.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "RCUpDownLogCodeTitle");
            }
        }
        /// <summary>
        /// 时间选择改变
        /// </summary>
        /// <param name="selectValue"></param>
        private void SelectionChanged(string selectValue)
        {
            try
            {
                // A null selection, for example when the selection is cleared, leaves the shown
                // entries as they were.
                if (selectValue == null)
                    return;
                string date = selectValue;
                FjLogCollection = new ObservableCollection<FjLogEntity>(OperationLog.GetLogDetail(date));
            }
            catch(Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "RCUpDownLogCodeTitle");
            }
        }

        #endregion
    }
}
