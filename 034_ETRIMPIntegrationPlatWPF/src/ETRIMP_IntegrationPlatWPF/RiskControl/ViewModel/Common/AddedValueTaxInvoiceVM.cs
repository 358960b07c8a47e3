/*
 * View model for a value-added tax invoice add/update screen, built on AddUpdBaseVM. Most
 * properties copy a value into a backing field and raise a change notification so WPF bindings
 * refresh. The constructor sets the starting state: panels and buttons collapsed, collections
 * empty, and a business-logic object ready. The command properties wrap handler methods so the
 * view can bind buttons and events to them.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using EvmeBex;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using Entities.PlatFormEntities;
using Entities.WM.RiskControlEntities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Windows.Input;
using ElraDor.Interactivity;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
    public partial class AddedValueTaxInvoiceVM: AddUpdBaseVM
    {
        public string jshjDx
        {
            get { return _jshjDx; }
            // The string passed to OnPropertyChanged must match the property name exactly, or
            // bound controls will not update.
            set { _jshjDx = value; OnPropertyChanged("jshjDx"); }
        }

        public string kp_hzd_no
        {
            get { return _kp_hzd_no; }
            // Unlike most properties here, this setter raises no change notification, so a bound
            // control shows a new value only when it reads the property again.
            set { _kp_hzd_no = value; }
        }
        public string kp_tzd_id
        {
            get { return _kp_tzd_id; }
            // This setter also raises no notification, just like kp_hzd_no.
            set { _kp_tzd_id = value; }
        }
        public AddedValueTaxInvoiceEntity ErrorEntity
        {
            get
            {
                return _errorEntity;
            }
            set
            {
                _errorEntity = value;
                OnPropertyChanged("ErrorEntity");
            }
        }

        public string gf_Name
        {
            get { return _gfName; }
            // The backing field is _gfName, but the notification uses the property name gf_Name,
            // which is the name bindings listen for.
            set { _gfName = value; OnPropertyChanged("gf_Name"); }
        }
        public string gf_nsrdj_no
        {
            get { return _gf_nsrdj_no; }
            set { _gf_nsrdj_no = value; OnPropertyChanged("gf_nsrdj_no"); }
        }
        public string ghsName
        {
            get
            {
                return _ghsName;
            }

            set
            {
                _ghsName = value;
                OnPropertyChanged("ghsName");
            }
        }

        public string ghs_Nsrdj_no
        {
            get
            {
                return _ghs_Nsrdj_no;
            }

            set
            {
                _ghs_Nsrdj_no = value;
                OnPropertyChanged("ghs_Nsrdj_no");
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AddedValueTaxInvoiceVM()
        {
            // All six of these flags start as true.
            AxR6DE4mrkh = true;
            klR6DkRP23P = true;
            Aqe6Dvxnvvv = true;
            DOx6Dg7Q4Tr = true;
            KYS6DR5BP1M = true;
            QbS6DtSKP9m = true;
            // Both invoice areas start hidden.
            _InvoiceVisibility = Visibility.Collapsed;
            _InvoiceHztxVisibility = Visibility.Collapsed;
            MenuTag = "";
            _DataEntity = new zzsfp();
            _DeclarationsCollection = new ObservableCollection<kp_tzd_glxx>();
            _BottomDoubleSelectItemKp_tzd = new kp_tzd_glxx();
            _BottomDoubleSelectItemKp_tzd2 = new kp_tzd_glxx();
            _BottomDoubleSelectItem = new kp_tzd_glxx();
            // SelectedDC maps a string key to a kp_tzd_glxx, so each key can hold only one
            // selected item.
            SelectedDC = new Dictionary<string, kp_tzd_glxx>();
            _rdxx = new Entities.PlatFormEntities.EnterpriceRDXXEntity();
            // The buyer and supplier text starts as an empty string rather than null, so bindings
            // show blank fields.
            _gfName = string.Empty;
            _gf_nsrdj_no = string.Empty;
            _ghsName = string.Empty;
            _ghs_Nsrdj_no = string.Empty;
            _ghsData = new ghs();
            _BottomVisibility = Visibility.Collapsed;
            _BtnModifyVisibility = Visibility.Collapsed;
            _BtnDeleteVisibility = Visibility.Collapsed;
            _declarationColumns = new Dictionary<string, string>();
            _entityXml = new Dictionary<string, Dictionary<string, object>>();

            // Each view model creates its own RiskControlBizLogic instance.
            _bizLogic = new DradaZo.RiskControlBizLogic();
        }

        public RelayCommand CheckAll
        {
            // Every read of the property creates a new RelayCommand, so two reads never return the
            // same command object.
            get { return new RelayCommand(t_CheckAll); }
        }

        public ICommand BtnDeleteCommand
        {
            get { return new RelayCommand(t_BtnDelete); }
        }

        public ICommand BtnModifyCommand
        {
            get { return new RelayCommand<object>(t_BtnModify); }
        }

        public ICommand Save2Command
        {
            // The command expects a Window as its parameter, so the view must pass its window
            // through CommandParameter.
            get { return new RelayCommand<Window>(t_BtnSave2); }
        }

        public ICommand Cancel2Command
        {
            get { return new RelayCommand<Window>(t_BtnCancel2); }
        }

        public ICommand LostFocusCommond
        {
            // The handler receives an ExCommandParameter from ElraDor.Interactivity instead of a
            // plain object.
            get { return new RelayCommand<ExCommandParameter>(p_LostFocus); }
        }
    }
}
