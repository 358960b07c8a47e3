using System;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.LogTools;
using SyneTiaBizLogic;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 撤销 (WPF_Revocation), absent from the first commit and written from its caller and its window: the collection
    /// screen's 数据撤销导入 (OnRevocationClick) hands it the entity type of the records shown and re-queries after; the
    /// window offers OK / cancel and a failure mark. The revocation takes that type's certificates of one 所属年月
    /// (ss_ym, the month every certificate table carries) out of the type's table (XtHelper, as delete and declare name it).
    /// </summary>
    public class RevocationDataViewModel : ObservableObject
    {
        private string _entityName = string.Empty;
        private string _ssYm = DateTime.Now.ToString("yyyyMM");
        private string _message = string.Empty;
        private bool _isOpenFlyPanel;

        /// <summary>撤销的数据类型 (entity type name)</summary>
        public string EntityName
        {
            get { return _entityName; }
            set { _entityName = value; RaisePropertyChanged("EntityName"); }
        }

        /// <summary>所属年月 whose certificates are revoked (yyyyMM)</summary>
        public string SsYm
        {
            get { return _ssYm; }
            set { _ssYm = value; RaisePropertyChanged("SsYm"); }
        }

        /// <summary>结果提示</summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; RaisePropertyChanged("Message"); }
        }

        /// <summary>失败提示面板</summary>
        public bool IsOpenFlyPanel
        {
            get { return _isOpenFlyPanel; }
            set { _isOpenFlyPanel = value; RaisePropertyChanged("IsOpenFlyPanel"); }
        }

        public void Instance(string entityName)
        {
            EntityName = entityName;
        }

        /// <summary>撤销: the month's certificates removed; the window closes as confirmed, or shows why not</summary>
        public ICommand SaveCommand
        {
            get
            {
                return new RelayCommand<Window>(window =>
                {
                    if (Revoke() > 0 && window != null)
                        window.DialogResult = true;
                    else
                        IsOpenFlyPanel = true;
                });
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(window =>
                {
                    if (window != null)
                        window.DialogResult = false;
                });
            }
        }

        /// <summary>the number of certificates revoked (0: none of that month, -1: failed); Message says which</summary>
        public int Revoke()
        {
            if (string.IsNullOrWhiteSpace(EntityName) || string.IsNullOrWhiteSpace(SsYm))
            {
                Message = "请输入所属年月";
                return 0;
            }
            try
            {
                string tableName = XtHelper.GetXtName(EntityName, ETRIMP_Common.CommonEnum.XtHelperType.WMCertification);
                int count = new CertificationCollectingQuery().DeleteData(tableName, "ss_ym", SsYm.Trim());
                Message = count > 0 ? string.Format("撤销成功{0}条", count) : string.Format("所属年月{0}没有可撤销的数据", SsYm.Trim());
                return count;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, "RevocationDataViewModel.Revoke");
                Message = "撤销失败";
                return -1;
            }
        }
    }
}
