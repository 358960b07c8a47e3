/*
 * Holds one shared view model for a dialog that lists NewMatchingFpModel rows and lets the user
 * tick, filter and confirm them. FpCollectionNewTemp keeps the unfiltered rows, and the query
 * command rebuilds FpCollectionNew from it by amount or quantity. SelectedDc records ticked rows.
 * The select-all command fills it from a worker task, while the SourceUpdated command updates it
 * per checkbox and then recomputes IsAllSelected. The OK and Cancel commands set the window's
 * DialogResult, and OK keeps the dialog open while nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public class MatchingCommodityViewModel : ObservableObject
    {
        #region 私有字段

        /// <summary>
        /// Unfiltered row source that BtnQueryCommand copies from, so it must be assigned before a
        /// query runs; as a plain field it raises no change notification.
        /// </summary>
        public ObservableCollection<NewMatchingFpModel> FpCollectionNewTemp;

        private ObservableCollection<NewMatchingFpModel> _fpCollectionNew;

        /// <summary>
        /// Ticked rows keyed by fp_dm, fp_no and spxh joined with no separator, so "A", "12", "3"
        /// gives "A123"; Add throws on a key already present.
        /// </summary>
        private Dictionary<string, NewMatchingFpModel> _selectedDc = new Dictionary<string, NewMatchingFpModel>();

        private bool _isAllSelected;

        private bool _waitImg;

        /// <summary>
        /// Filter field for BtnQueryCommand: "金额" filters on je, any other non-empty value filters
        /// on qnt.
        /// </summary>
        private string _selectedValue = "金额";

        private string _queryText = "";

        #endregion

        /// <summary>
        /// 初始化 类
        /// </summary>
        private static readonly object Locker = new object();

        /// <summary>
        /// Created lazily by Instance; the private constructor leaves Instance as the only way to
        /// obtain an instance.
        /// </summary>
        private static MatchingCommodityViewModel _first;

        #region 构造函数

        private MatchingCommodityViewModel()
        { }

        #endregion

        /// <summary>
        /// instance or create
        /// </summary>
        public static MatchingCommodityViewModel Instance
        {
            get
            {
                // Double-checked creation: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both passed the outer test from each
                // creating one.
                if (_first == null)
                {
                    lock (Locker)
                    {
                        if (_first == null)
                        {
                            _first = new MatchingCommodityViewModel();
                        }
                    }
                }
                return _first;
            }
        }

        public ObservableCollection<NewMatchingFpModel> FpCollectionNew
        {
            get
            {
                return _fpCollectionNew;

            }
            set
            {
                _fpCollectionNew = value;
                // A newly assigned list starts fully unticked, with the header flag and every row
                // flag cleared; SelectedDc is not touched here.
                IsAllSelected = false;
                FpCollectionNew.ToList().ForEach(e => e.Selected = false);
                RaisePropertyChanged(nameof(FpCollectionNew));
            }
        }

        /// <summary>
        /// select documents property
        /// </summary>
        public Dictionary<string, NewMatchingFpModel> SelectedDc
        {
            get
            {
                return _selectedDc;
            }
            set
            {
                _selectedDc = value;
            }
        }

        /// <summary>
        /// select all  property
        /// </summary>
        public bool IsAllSelected
        {
            get
            {
                return _isAllSelected;
            }
            set
            {
                _isAllSelected = value;
                RaisePropertyChanged("IsAllSelected");

            }
        }

        /// <summary>
        /// property
        /// </summary>
        public bool WaitImg
        {
            get
            {
                return _waitImg;
            }
            set
            {
                _waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }
        /// <summary>
        /// property
        /// </summary>
        public string SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                _selectedValue = value;
                RaisePropertyChanged("SelectedValue");

            }
        }

        public string QueryText
        {
            get
            {
                return _queryText;
            }
            set
            {
                _queryText = value;
                RaisePropertyChanged("QueryText");
            }
        }




        #region check all method when press checkbox
        /// <summary>
        /// Called on a worker task by CheckAll. It rebuilds SelectedDc from scratch, holding every
        /// row when bl is true and nothing when false, and then sets each row's Selected to bl.
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
          
            try
            {
                // Waiting on the BeginInvoke operation blocks this worker until WaitImg is set on
                // the UI thread, and the short sleep gives the indicator time to show before the
                // loop.
                App.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                Thread.Sleep(80);

                SelectedDc.Clear();
                if (bl)
                {
                    foreach (var e in FpCollectionNew)
                    {
                        SelectedDc.Add($"{e.fp_dm}{e.fp_no}{e.spxh}", e);
                    }
                }
                // ToList takes a snapshot so the row flags are set over a copy of the sequence.
                FpCollectionNew.ToList().ForEach(e => e.Selected = bl);
                App.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));

            }
            catch (Exception ex)
            {
                // Hides the wait indicator on failure as well, for example when two rows produce
                // the same key and Add throws.
                App.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                Console.WriteLine(ex);
            }
         
        }

        #endregion


        #region select checked checkbox
        /// <summary>
        /// Sets IsAllSelected to true only when the list is non-empty and no row is unticked, and
        /// to false when any row is unticked; with 3 rows and 2 ticked, the count of unticked rows
        /// is 1, giving false, and an empty list leaves the flag unchanged.
        /// </summary>
        private void IsAllMakeDecison()
        {
            //可以判断选中和未选中
            if (FpCollectionNew.Count(e => !e.Selected) == 0 && FpCollectionNew.Count > 0)
            {
                //选中
                IsAllSelected = true;
                return;
            }
            else if (FpCollectionNew.Count(e => !e.Selected) > 0)
            {
                //未选中
                IsAllSelected = false;

                return;
            }
        }

        #endregion

        #region property might used in xaml

        /// <summary>
        /// Select all of the control by the IsAllSelected in grid
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                // IsAllSelected is read when the command runs, after the header checkbox binding
                // has already written the new value.
                return new RelayCommand(() =>
                {
                    //执行异步方法
                    Task.Factory.StartNew(() =>
                    {

                        IfAllSelectMethod(IsAllSelected);

                    });
                });
            }
        }

        /// <summary>
        /// Monitor the dependencyproperty in Window xaml
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(e =>
                {
                    DataTransferEventArgs eTmp = e.EventArgs as DataTransferEventArgs;
                    // Only sources whose exact type is CheckBox update SelectedDc; any other
                    // source falls through to the recompute.
                    if (eTmp.OriginalSource.GetType() == typeof(CheckBox))
                    {
                        var tmp = ((CheckBox) eTmp.OriginalSource).DataContext as NewMatchingFpModel;

                        if (tmp==null)
                        {
                            return;
                        }

                        // An unticked row's key is removed, which does nothing if the key is
                        // absent; a ticked row is added only when its key is missing, which avoids
                        // the duplicate-key exception.
                        if (tmp.Selected == false)
                        {
                            SelectedDc.Remove($"{tmp.fp_dm}{tmp.fp_no}{tmp.spxh}");
                        }
                        else if (tmp.Selected && !SelectedDc.ContainsKey($"{tmp.fp_dm}{tmp.fp_no}{tmp.spxh}"))
                        {
                            SelectedDc.Add($"{tmp.fp_dm}{tmp.fp_no}{tmp.spxh}", tmp);
                        }

                    }

                    // Runs for every source update so the header checkbox follows the rows.
                    IsAllMakeDecison();

                });
            }

        }
        #endregion

        #region 界面操作按钮
        /// <summary>
        /// 双被选中之后取消或者确定
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Setting DialogResult on a window shown with ShowDialog closes it, and false
                // reports the dialog as cancelled.
                return new RelayCommand<Window>(e =>
                {
                    if (e != null)
                    {
                        e.DialogResult = false;
                    }

                });

            }
        }

        /// <summary>
        /// 双被选中之后取消或者确定
        /// </summary>
        public ICommand BtnOkCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>((e =>
                {

                    // With no rows selected the command shows the count in a message and returns
                    // without closing the window.
                    if (SelectedDc.Count < 1)
                    {
                        ETRIMP_MessageBoxWPF.Show(e, "您选中了" + SelectedDc.Count + "行跨境贸易单据");
                        return;
                    }

                    if (e != null)
                    {
                        e.DialogResult = true;
                    }

                }));

            }
        }

        public ICommand BtnQueryCommand
        {
            get
            {

                return new RelayCommand<MetroWindow>(e =>
                {
                    // An empty field name or empty query text restores the full unfiltered list.
                    if (string.IsNullOrEmpty(SelectedValue))
                    {
                        FpCollectionNew = new ObservableCollection<NewMatchingFpModel>(FpCollectionNewTemp);
                        return;
                    }

                    if (string.IsNullOrEmpty(QueryText))
                    {
                        FpCollectionNew = new ObservableCollection<NewMatchingFpModel>(FpCollectionNewTemp);
                        return;
                    }

                    // The query text is converted with CommonFunctions.ToDecimal, and only rows
                    // whose je or qnt equals that value are kept, so "100" matches a row with je
                    // 100 but not one with 100.5.
                    decimal a = ETRIMP_Common.CommonFunctions.ToDecimal(QueryText);
                    if (SelectedValue.Equals("金额"))
                    {
                        FpCollectionNew = new ObservableCollection<NewMatchingFpModel>(FpCollectionNewTemp.Where(exp => exp.je.Equals(a)));

                    }
                    else
                    {
                        FpCollectionNew = new ObservableCollection<NewMatchingFpModel>(FpCollectionNewTemp.Where(exp => exp.qnt.Equals(a)));
                    }

                });

            }
        }
        #endregion
    }
}
