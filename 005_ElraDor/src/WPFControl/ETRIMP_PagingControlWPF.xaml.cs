/*
 * Paging bar for WPF lists: the host sets the total record count (NMax) and the page size, and the
 * control derives the page count, tracks the current page and raises a bubbling PageCurrentChanged
 * routed event when the page moves. A change to NMax resets to page 1, recomputes PageMax and
 * refreshes the first/previous/next/last button states. A change to PageCurrent refreshes the
 * buttons and raises the event. The four buttons, the page-number text box and the page-size combo
 * box drive PageCurrent through the handlers below, while PageMax follows PageSize only when NMax
 * or the combo selection changes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Collections;

namespace ElraDor.WPFControl
{
    /// <summary>
    /// ETRIMP_PagingControlWPF.xaml 的互動邏輯
    /// </summary>
    public partial class ETRIMP_PagingControlWPF : UserControl
    {
        public ETRIMP_PagingControlWPF()
        {
            // InitializeComponent must run first because it creates the named XAML elements
            // (PagingControl, the buttons, TxtCurrentPage) that the next line and the later
            // handlers use.
            InitializeComponent();

            #region  自訂Property

            PagingControl.Focusable = false;    //避免頁面按下Enter鍵後會跳至分頁控制項
            #endregion
        }


        #region  分頁Format轉換
        /// <summary>
        /// 分頁Format
        /// </summary>
        public static readonly DependencyProperty CmbVisibilityProperty = DependencyProperty.Register("CmbVisibility", typeof(Visibility),
            typeof(ETRIMP_PagingControlWPF), new UIPropertyMetadata(Visibility.Visible));
        /// <summary>
        /// 顯示ComboBox頁數
        /// </summary>
        public Visibility CmbVisibility
        {
            // Defaults to Visible. Nothing in this class reads it, so any effect comes from what
            // binds to it.
            set { SetValue(CmbVisibilityProperty, value); }
            get { return (Visibility)GetValue(CmbVisibilityProperty); }
        }

        /// <summary>
        /// 顯示跳至頁數
        /// </summary>
        public static readonly DependencyProperty SkipToVisibilityProperty = DependencyProperty.Register("SkipToVisibility", typeof(Visibility),
            typeof(ETRIMP_PagingControlWPF), new UIPropertyMetadata(Visibility.Visible));
        /// <summary>
        /// Skip到頁數
        /// </summary>
        public Visibility SkipToVisibility
        {
            set { SetValue(SkipToVisibilityProperty, value); }
            get { return (Visibility)GetValue(SkipToVisibilityProperty); }
        }

        /// <summary>
        /// 分頁格式的橫向排列
        /// </summary>
        public static readonly DependencyProperty PagingHorizontalAliProperty = DependencyProperty.Register("PagingHorizontalAli", typeof(HorizontalAlignment),
            typeof(ETRIMP_PagingControlWPF), new UIPropertyMetadata(HorizontalAlignment.Right));
        /// <summary>
        /// 分頁格式的橫向排列值
        /// </summary>
        public HorizontalAlignment PagingHorizontalAli
        {
            // Defaults to HorizontalAlignment.Right and, like the visibility properties, is not
            // read by this class.
            set { SetValue(PagingHorizontalAliProperty, value); }
            get { return (HorizontalAlignment)GetValue(PagingHorizontalAliProperty); }
        }



        #endregion

        #region 分頁參數
        /// <summary>
        /// 目前頁數
        /// </summary>
        public static readonly DependencyProperty PageCurrentProperty = DependencyProperty.Register("PageCurrent", typeof(int),
            typeof(UserControl), new UIPropertyMetadata(1, new PropertyChangedCallback(OnPageCurrentChanged)));
        /// <summary>
        /// 目前頁數
        /// </summary>
        public int PageCurrent
        {
            // Assigning the value it already holds does not invoke OnPageCurrentChanged, so no
            // button refresh or event follows. The setter does not clamp, so callers keep the page
            // within 1..PageMax.
            set { SetValue(PageCurrentProperty, value); }
            get { return (int)GetValue(PageCurrentProperty); }
        }


        /// <summary>
        /// 總頁數
        /// </summary>
        public static readonly DependencyProperty PageMaxProperty = DependencyProperty.Register("PageMax", typeof(int),
            typeof(UserControl), new UIPropertyMetadata(1));
        /// <summary>
        /// 總頁數
        /// </summary>
        public int PageMax
        {
            // Normally written by UpdateData_PageChanged; a value set by a host is overwritten the
            // next time NMax or the page-size selection changes.
            set { SetValue(PageMaxProperty, value); }
            get { return (int)GetValue(PageMaxProperty); }
        }

        /// <summary>
        /// 總筆數
        /// </summary>
        public static readonly DependencyProperty NMaxProperty = DependencyProperty.Register("NMax", typeof(int),
            typeof(UserControl), new UIPropertyMetadata(1, new PropertyChangedCallback(OnNMaxChanged)));
        /// <summary>
        /// 總筆數(第幾筆到末筆)
        /// </summary>
        public int NMax
        {
            // The default is 1, so assigning 1 as the first value does not trigger OnNMaxChanged,
            // and PageMax keeps its default of 1.
            set { SetValue(NMaxProperty, value); }
            get { return (int)GetValue(NMaxProperty); }
        }
        /// <summary>
        /// 總筆數改變時的執行方法
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnNMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ETRIMP_PagingControlWPF control = (ETRIMP_PagingControlWPF)d;
            // If the page was not already 1, this runs OnPageCurrentChanged, which updates the
            // buttons against the old PageMax and raises the event. UpdateData_PageChanged then
            // recomputes PageMax, and the next call refreshes the buttons again so they match the
            // new page count.
            control.PageCurrent = 1;
            control.UpdateData_PageChanged();
            control.ChangeButtonEnableStatus();
        }

        /// <summary>
        /// 每頁幾筆
        /// </summary>
        public static readonly DependencyProperty PageSizeProperty = DependencyProperty.Register("PageSize", typeof(int),
            typeof(UserControl), new UIPropertyMetadata(20));
        /// <summary>
        /// 每頁幾筆
        /// </summary>
        public int PageSize
        {
            // Defaults to 20. It has no change callback, so changing it alone leaves PageMax
            // unchanged until NMax or the combo selection changes.
            set { SetValue(PageSizeProperty, value); }
            get { return (int)GetValue(PageSizeProperty); }
        }

        /// <summary>
        /// 顯示每頁幾筆的選項
        /// </summary>
        public static readonly DependencyProperty  ComboxItemsSourceProperty = DependencyProperty.Register("ComboxItemsSource", typeof(System.Collections.IEnumerable),
             typeof(UserControl), new UIPropertyMetadata(null));
        /// <summary>
        /// 每頁幾筆的選項
        /// </summary>
        public System.Collections.IEnumerable ComboxItemsSource 
        {
            // Defaults to null, and this class never reads it.
            set { SetValue(ComboxItemsSourceProperty, value); }
            get { return (System.Collections.IEnumerable )GetValue(ComboxItemsSourceProperty); }
        }


        /// <summary>
        /// 每頁幾筆選項的index
        /// </summary>
        public static readonly DependencyProperty ComboxSelectedIndexProperty = DependencyProperty.Register("ComboxSelectedIndex", typeof(int),
            typeof(UserControl), new UIPropertyMetadata(0));
        /// <summary>
        /// 每頁幾筆選項的index
        /// </summary>
        public int ComboxSelectedIndex
        {
            set { SetValue(ComboxSelectedIndexProperty, value); }
            get { return (int)GetValue(ComboxSelectedIndexProperty); }
        }


        /// <summary>
        /// 頁數改變觸發事件
        /// </summary>
        public static readonly RoutedEvent PageCurrentChangedEvent = EventManager.RegisterRoutedEvent("PageCurrentChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<int>), typeof(UserControl));

        /// <summary>
        /// Handlers go through the routed event system. Because the event is registered with the
        /// Bubble strategy, ancestors of the control can also handle it.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<int> PageCurrentChanged
        {
            add { this.AddHandler(PageCurrentChangedEvent, value); }
            remove { this.RemoveHandler(PageCurrentChangedEvent, value); }
        }

        /// <summary>
        /// PageCurrent改變時執行動作
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected virtual void OnPageCurrentChanged(int oldValue, int newValue)
        {
            // The args carry the old and new page numbers. An override that skips this base method
            // stops the event from being raised.
            RoutedPropertyChangedEventArgs<int> e = new RoutedPropertyChangedEventArgs<int>(oldValue, newValue, PageCurrentChangedEvent);
            RaiseEvent(e);
        }
        /// <summary>
        /// PageCurrent改變時執行動作
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPageCurrentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ETRIMP_PagingControlWPF control = (ETRIMP_PagingControlWPF)d;
            // The buttons are refreshed before the event is raised, so listeners already see
            // button states that match the new page.
            control.ChangeButtonEnableStatus();
            control.OnPageCurrentChanged((int)e.OldValue, (int)e.NewValue);
        }
        #endregion

        #region  按鈕按下事件

        /// <summary>
        /// 點選第一頁
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private void OnPageCurrentIndexFirst(object d, RoutedEventArgs e)
        {
            // When already on page 1, the value does not change, so no event is raised.
            PageCurrent = 1;    //第一頁
        }
        /// <summary>
        /// 點選上一頁
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private void OnPageCurrentIndexPrev(object d, RoutedEventArgs e)
        {
            // This guard keeps the page from dropping below 1. ChangeButtonEnableStatus also
            // disables BtnPrev on page 1.
            if (PageCurrent > 1)
            {
                PageCurrent = PageCurrent - 1;
            }
        }
        /// <summary>
        /// 點選下一頁
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private void OnPageCurrentIndexNext(object d, RoutedEventArgs e)
        {
            if (PageCurrent < PageMax)
            {
                // For example, PageCurrent 2 with PageMax 3 moves to page 3, after which Next and
                // Last become disabled.
                PageCurrent = PageCurrent + 1;
            }
        }
        /// <summary>
        /// 點選最後頁
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private void OnPageCurrentIndexLast(object d, RoutedEventArgs e)
        {
            // When PageCurrent already equals PageMax, nothing changes and no event is raised.
            PageCurrent = PageMax;  //最後一頁
        }
        #endregion

        /// <summary>
        /// 前往輸入的頁數
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private void OnPageCurrentIndex(object d, RoutedEventArgs e)
        {
            int page;
            // Only integers in 1..PageMax are accepted. For example, with PageMax 3, "2" moves to
            // page 2, while "5", "0" or "abc" fall to the else branch.
            if (int.TryParse(TxtCurrentPage.Text, out page) && page >= 1 && page <= PageMax)
            {
                PageCurrent = page;
            }
            else
            {
                // Invalid input is replaced by the current page number, so the box never shows a
                // page that was not applied.
                TxtCurrentPage.Text = PageCurrent.ToString();
            }
        }

        /// <summary>
        /// 改變頁面時會更新分頁控制項
        /// </summary>
        private void UpdateData_PageChanged()
        {
            if (NMax > 0)
            {
                // The division rounds up so a partial last page counts. NMax 45 with PageSize 20
                // gives 45 / 20 = 2.25, so PageMax is 3; NMax 40 gives exactly 2. A PageSize of 0
                // makes the quotient infinity, and Convert.ToInt32 then throws OverflowException.
                this.PageMax = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(NMax) / Convert.ToDouble(PageSize)));
            }
            else
            {
                // Even with no records there is one empty page, so this branch never sets PageMax
                // below 1.
                this.PageMax = 1;
                this.PageCurrent = 1;   //總筆數是0或-1時，跳回第1頁
            }
        }

        /// <summary>
        /// 分頁按鈕會跟著頁數動態改變
        /// </summary>
        private void ChangeButtonEnableStatus()
        {
            //按下第一筆按鈕
            if (PageCurrent <= 1)
            {
                // First and Previous share the rule PageCurrent <= 1, and Next and Last below
                // share the rule PageCurrent >= PageMax. With PageMax 1, all four buttons end up
                // disabled.
                BtnFirst.IsEnabled = false;
            }
            else
            {
                BtnFirst.IsEnabled = true;
            }
            //按下上一筆按鈕
            if (PageCurrent <= 1)
            {
                BtnPrev.IsEnabled = false;
            }
            else
            {
                BtnPrev.IsEnabled = true;
            }
            //按下下一筆按鈕
            if (PageCurrent >= PageMax)
            {
                BtnNext.IsEnabled = false;
            }
            else
            {
                BtnNext.IsEnabled = true;
            }
            //按下最後一筆按鈕
            if (PageCurrent >= PageMax)
            {
                BtnLast.IsEnabled = false;
            }
            else
            {
                BtnLast.IsEnabled = true;
            }
        }
        /// <summary>
        /// 每頁筆數改變時的執行方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbPageSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //將現在選擇的頁數推回第一頁，避免小筆數時沒有選項可選
            PageCurrent = 1;
            //顯示第一頁字樣
            TxtCurrentPage.Text ="1";

            // Setting PageCurrent to 1 fires no callback when the page was already 1, so the event
            // is raised here with old and new values both 1, letting listeners reload after a
            // page-size change. When the page was not 1, listeners receive the event twice. Both
            // raises happen before UpdateData_PageChanged recomputes PageMax.
            OnPageCurrentChanged(1, 1);
            //當筆數變動時，自動調整分頁總數
            UpdateData_PageChanged();
            //改變下方按鈕的屬性
            ChangeButtonEnableStatus();
        }
    }
}
