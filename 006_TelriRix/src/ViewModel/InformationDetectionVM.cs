using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using Entities;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using MiroMex;
using Newtonsoft.Json;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Written from its callers (CustomsDeclarationVM.12, YcustomsDeclarationVM.9, WelviZoCkmxInfoVM.9):
    /// the customs declaration information check of WPF_InformationDetection. LoadData lists the selected
    /// declarations not yet confirmed (xxjc != "1"); the check asks the declaration-exists service
    /// (CustomsDeclarationDownloadDiSanFang.BgdExistQuery) in batches of BgdInfoDetectMaxCount and writes
    /// XXJC_FLAG through GetUpdateXXJCSql with the flag 011's MxDataBackstageLogic.GetXXJCFlag gives the status (the
    /// mapping of its UpdateBgdXXJC; a status it does not mark counts as not passed). It follows 012's invoice
    /// version of the same screen.
    /// </summary>
    public class InformationDetectionVM : ObservableObject
    {
        private readonly CustomsDeclarationDownloadDiSanFang _download = new CustomsDeclarationDownloadDiSanFang();
        private Window win;
        private int TotalCount;
        private Inquire CargoOrProduct;
        private bool IsRuning = false;

        public InformationDetectionVM()
        {
            DataCollection = new ObservableCollection<BgdExistCheckEntity>();
            ProgressBarVisibility = Visibility.Collapsed;
        }

        private ObservableCollection<BgdExistCheckEntity> _dataCollection;
        public ObservableCollection<BgdExistCheckEntity> DataCollection
        {
            get { return _dataCollection; }
            set { _dataCollection = value; RaisePropertyChanged("DataCollection"); }
        }

        private bool _waitImg;
        public bool WaitImg
        {
            get { return _waitImg; }
            set { _waitImg = value; RaisePropertyChanged("WaitImg"); }
        }

        private Visibility _progressBarVisibility;
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set { _progressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }

        public ICommand BtnCheckCommand
        {
            get { return new RelayCommand<Window>(Check); }
        }

        /// <summary>
        /// Lists the selected declarations (one row per declaration number, product rows repeat it)
        /// that are not confirmed yet. rowCount is the total the caller counts.
        /// </summary>
        public void LoadData(ObservableCollection<CustomsDeclarationForExport> declarations, Inquire cargoOrProduct, int rowCount, Window window)
        {
            TotalCount = rowCount;
            CargoOrProduct = cargoOrProduct;
            win = window;
            var items = declarations.Where(p => p.xxjc != "1" && !string.IsNullOrEmpty(p.bgd_no))
                .Select(p => p.bgd_no).Distinct()
                .Select(no => new BgdExistCheckEntity { BGD_NO = no });
            DataCollection = new ObservableCollection<BgdExistCheckEntity>(items);
        }

        private void Check(Window b)
        {
            if (b != null)
            {
                win = b;
            }
            if (IsRuning)
            {
                return;
            }
            IsRuning = true;
            Task.Factory.StartNew(() => Check());
        }

        private void Check()
        {
            try
            {
                if (DataCollection.Count == 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => ETRIMP_MessageBoxWPF.Show(null, "未识别到符合条件的报关单", ETRIMP_MessageBoxCaption.信息, ETRIMP_MessageBoxIcon.滴答信息, ETRIMP_MessageBoxButtons.OK)));
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => ProgressBarVisibility = Visibility.Visible));
                List<string> bgdNos = DataCollection.Select(x => x.BGD_NO).ToList();
                int countB = 0;
                while (bgdNos.Count > 0)
                {
                    int take = Math.Min(GlobalSystemParam.BgdInfoDetectMaxCount, bgdNos.Count);
                    Dictionary<string, string> ret = _download.BgdExistQuery(bgdNos.GetRange(0, take));
                    if (!ret.ContainsKey("TABLE"))
                    {
                        string msg = ret.ContainsKey("MSG") ? ret["MSG"] : string.Empty;
                        Application.Current.Dispatcher.Invoke(new Action(() => ShowMsg("报关单信息检测失败！", msg, ShowState.No)));
                        return;
                    }
                    List<BgdExistCheckEntity> results = JsonConvert.DeserializeObject<List<BgdExistCheckEntity>>(ret["TABLE"]) ?? new List<BgdExistCheckEntity>();
                    List<string> sqlList = new List<string>();
                    foreach (BgdExistCheckEntity p in results)
                    {
                        string flag = DradaZo.YearEndSettlement.MxDataBackstageLogic.GetXXJCFlag(p.RTN_STATUS);
                        if (flag == null)
                        {
                            countB++;
                            continue;
                        }
                        sqlList.Add(_download.GetUpdateXXJCSql(p.BGD_NO, flag));
                    }
                    if (sqlList.Count > 0)
                    {
                        _download.ExecuteNonQueryDataList(sqlList);
                    }
                    bgdNos.RemoveRange(0, take);
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ShowMsg("报关单信息检测完成！", string.Format("共 {0} 条，{1} 份报关单未通过检测", TotalCount, countB), ShowState.Yes);
                    if (win != null)
                    {
                        win.Close();
                    }
                }));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "InformationDetectionVM.Check");
            }
            finally
            {
                IsRuning = false;
                Application.Current.Dispatcher.Invoke(new Action(() => ProgressBarVisibility = Visibility.Collapsed));
            }
        }

        private void ShowMsg(string text, string explainText, ShowState state)
        {
            WinLowerRightMsg msgwin = new WinLowerRightMsg(true);
            LowerRightMsgViewModel viewmodel = new LowerRightMsgViewModel();
            viewmodel.Title = "报关单信息检测状态";
            viewmodel.Text = text;
            viewmodel.ExplainText = explainText;
            viewmodel.IsEnableClick = false;
            viewmodel.ShowState = state;
            msgwin.DataContext = viewmodel;
            msgwin.Show();
        }
    }
}
