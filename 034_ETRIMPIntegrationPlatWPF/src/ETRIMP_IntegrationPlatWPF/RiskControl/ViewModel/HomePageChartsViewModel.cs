/*
 * Shows supplier and commodity charts as two pages and lets the user flip between them.
 * CurrentShowViewModel holds the page on screen, and m_IsFlipPage records which page that is, so
 * Next and Back each act only from the opposite page. Loading prepares the data for both chart
 * view models and opens on the supplier page. Refresh runs the business-logic call on a worker
 * thread, then reloads both charts' data on the UI thread, showing the wait indicator while it
 * runs.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using WelveLio;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.HomePage;
using CylaVio;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class HomePageChartsViewModel : RCBaseViewModel
    {
        /// <summary>
        /// A string pair whose setters each raise a change notification, so bound controls update
        /// when either value changes.
        /// </summary>
        public class KeyValue : ObservableObject
        {
            public string Key
            {
                get { return this.myKey; }
                set { this.myKey = value; this.RaisePropertyChanged("Key"); }
            }
            private string myKey;
            public string Value
            {
                get { return this.myValue; }
                set { this.myValue = value; this.RaisePropertyChanged("Value"); }
            }
            private string myValue;

            public KeyValue()
            {
            }

        }
        /// <summary>
        /// True while the supplier page is shown and false while the commodity page is shown. Next
        /// and Back check this flag and then flip it.
        /// </summary>
        private bool m_IsFlipPage = false;
        /// <summary>
        /// Gates the one-time setup in OnLoaded. It starts false and is cleared again after the
        /// setup runs.
        /// </summary>
        private bool m_IsRender = false;
        public SupplierChartsViewModel SupplierChartsViewModel
        {
            get { return mySupplierChartsViewModel; }
            set { mySupplierChartsViewModel = value; this.RaisePropertyChanged("SupplierChartsViewModel"); }
        }
        private SupplierChartsViewModel mySupplierChartsViewModel;
        public CommodityChartsViewModel CommodityChartsViewModel
        {
            get { return myCommodityChartsViewModel; }
            set { myCommodityChartsViewModel = value; this.RaisePropertyChanged("CommodityChartsViewModel"); }
        }
        private CommodityChartsViewModel myCommodityChartsViewModel;
        /// <summary>
        /// Typed as ObservableObject so it can hold either chart view model.
        /// </summary>
        public ObservableObject CurrentShowViewModel
        {
            get { return this.myCurrentShowViewModel; }
            set { this.myCurrentShowViewModel = value; this.RaisePropertyChanged("CurrentShowViewModel"); }
        }
        private ObservableObject myCurrentShowViewModel;

        public string SelectedTable
        {
            get { return this.mySelectedTable; }
            set { this.mySelectedTable = value; this.RaisePropertyChanged("SelectedTable"); }
        }
        private string mySelectedTable;

        /// <summary>
        /// 加载前准备商品信息和供应商信息
        /// </summary>
        private void DoBeforeShow()
        {
            // Both chart view models must already be assigned; these calls load their data before
            // either page is shown.
            SupplierChartsViewModel.InitStaticData();
            CommodityChartsViewModel.InitStaticData();

            CurrentShowViewModel = SupplierChartsViewModel;
            this.m_IsFlipPage = true;
        }

        public ICommand LoadedCommand
        {
            // Each read of the property builds a new command instance.
            get { return new RelayCommand<ExCommandParameter>(OnLoaded); }
        }

        private void OnLoaded(ExCommandParameter p)
        {
            // Setup runs only while the flag is set. Clearing it afterwards stops repeated Loaded
            // events from reloading the data and jumping back to the supplier page.
            if (this.m_IsRender)
            {
                DoBeforeShow();
                this.m_IsRender = false;
            }
        }

        public RelayCommand<ExCommandParameter> ContentRenderedCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(param => this.ContentRendered(param));
            }
        }

        /// <summary>
        /// 界面渲染完成后执行的命令
        /// </summary>
        /// <param name="param"></param>
        private void ContentRendered(object param)
        {

        }

        /// <summary>
        /// 下一个界面
        /// </summary>
        public ICommand NextCommand
        {
            get { return new RelayCommand(Next); }
        }

        private void Next()
        {
            // Moves forward only from the supplier page, so a second Next does nothing.
            if (this.m_IsFlipPage == true)
            {
                CurrentShowViewModel = CommodityChartsViewModel;
                this.m_IsFlipPage = false;
            }
        }
        /// <summary>
        /// 返回前一个界面
        /// </summary>
        public ICommand BackCommand
        {
            get { return new RelayCommand(Back); }
        }

        private void Back()
        {
            // Moves back only from the commodity page, so a second Back does nothing.
            if (this.m_IsFlipPage == false)
            {
                CurrentShowViewModel = SupplierChartsViewModel;
                this.m_IsFlipPage = true;
            }
        }
        public ICommand RefreshCommand
        {
            get { return new RelayCommand(Refresh); }
        }

        private void Refresh()
        {
            Task.Factory.StartNew(() =>
            {
                // The wait flag is set through the dispatcher because views bound to it live on
                // the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = true));
                _bizLogic.CreateTzInfo();
            }).ContinueWith((t) =>
            {
                // ContinueWith without options also runs if CreateTzInfo threw, so the wait
                // indicator is still cleared. The page flag is left unchanged, so the page on
                // screen stays the same.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    SupplierChartsViewModel.InitStaticData();/// 初始化静态数据
                    CommodityChartsViewModel.InitStaticData();/// 初始化静态数据
                    this.WaitImg = false;
                }));
            });
        }

        public override void RefreshUI()
        {
        }
    }
}
