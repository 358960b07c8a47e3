/*
 * View model for an add-or-modify window: setting WinState flips two Visibility properties so that
 * bound elements for adding or for modifying show one at a time, and ItemsSource holds the title
 * text boxes to display. Every property setter other than WinState raises PropertyChanged with the
 * property's name so bindings refresh.
 */
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using ElraDor.ResourceDic.TextBoxs;
using System.Collections.ObjectModel;
using System.Windows;
#pragma warning disable 1591

namespace ElraDor.ViewModel
{
  public  class ModificationViewModel : ObservableObject
    {
        #region 属性字段

        private WinModificationState _winState;
        /// <summary>
        /// Both visibilities start as Visible, the zero value of Visibility, until WinState is
        /// first set.
        /// </summary>
        private Visibility _ModifyVisibility;
        private Visibility _AddVisibility;
        private ObservableCollection<TitleTextBox> _itemsSource;

        /// <summary>
        /// 控件状态（新增，修改）
        /// </summary>
        public WinModificationState WinState
        {
            get { return _winState; }
            set
            {
                _winState = value;
                // Only Add and Modify change the visibilities; any other state leaves them as they
                // were.
                if (_winState == WinModificationState.Add)
                {
                    ModifyVisibility = Visibility.Collapsed;
                    AddVisibility = Visibility.Visible;
                }
                else if (_winState == WinModificationState.Modify)
                {
                    ModifyVisibility = Visibility.Visible;
                    AddVisibility = Visibility.Collapsed;
                }
            }
        }



        /// <summary>
        /// 非新增时可视状态
        /// </summary>
        public Visibility ModifyVisibility
        {
            get { return _ModifyVisibility; }
            set
            {
                _ModifyVisibility = value;
                // Raised on every assignment, even when the value is unchanged.
                RaisePropertyChanged("ModifyVisibility");
            }
        }

        /// <summary>
        /// 新增时可视状态
        /// </summary>
        public Visibility AddVisibility
        {
            get { return _AddVisibility; }
            set
            {
                _AddVisibility = value;
                RaisePropertyChanged("AddVisibility");
            }
        }

       


        public ObservableCollection<TitleTextBox> ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // Replacing the collection notifies bindings, while ObservableCollection itself
                // reports items being added or removed.
                _itemsSource = value;
                RaisePropertyChanged("ItemsSource");
            }
        }




        #endregion
    }
}
