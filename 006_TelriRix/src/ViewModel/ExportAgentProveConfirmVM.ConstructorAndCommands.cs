/*
 * Exposes WPF commands for a confirmation window, prepares the view model's helpers and
 * collections, and reconciles exchange rates for a list of declaration records. Each command
 * property wraps one handler method in a RelayCommand, passing the window or the event parameter
 * through where the command is generic. deal_hl loads a rate table, joins it against each record
 * in five separate passes, writes two of the matched rates back onto the records, and submits one
 * message per match as a single batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using System.Windows.Input;
using System.Windows;
using ETRIMP_Common;
using Entities.CustomsDeclaration;
using MiroMex;
using ETRIMP_BusinessLogic;
using TelriRix.Model;
using ElraDor.Model;
using ElraDor.Interactivity;
using System.Windows.Threading;
using ElraDor.ResourceDic.Helper;
using System.Collections.ObjectModel;
using Entities.ExchangeRateEntities;
using System.Windows.Controls;
using Resources2;

namespace TelriRix.ViewModel
{
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {
        /// <summary>
        /// A new command object is built on every read of this property, so each binding that reads
        /// it gets its own instance.
        /// </summary>
        public ICommand btnCancel_Click
        {
            get
            {
                // The generic form receives the bound command parameter as a Window, so the
                // handler can close the calling window.
                return new RelayCommand<Window>(new Action<Window>(CloseWithCancel));
            }
        }
        public ICommand btnRetry_Click
        {
            get
            {
                return new RelayCommand(new Action(CheckHlCodes));
            }
        }

        public ICommand btnOk_Click
        {
            get
            {
                return new RelayCommand(new Action(SaveAndRefreshCmcode));
            }
        }

        public ICommand btnSplxSave_Click
        {
            get
            {
                return new RelayCommand(new Action(CloseTaxRebatePanel));
            }
        }
        public ICommand btnOkClose_Click
        {
            get
            {
                return new RelayCommand<Window>(new Action<Window>(CloseWithConfirm));
            }
        }
        public ICommand griAdjust_CellEditEnding
        {
            get
            {
                // The grid event arrives wrapped in an ExCommandParameter, which the handler
                // unpacks.
                return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(CellEditEnding));
            }
        }
        public ICommand griAdjust_PreviewKeyDown
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(PreviewKeyDown));
            }
        }

        public ICommand SelectionChangedCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(SelectCmcodeOnClick));

            }
        }


        public ExportAgentProveConfirmVM()
        {
            this.customerDeclarationQuery = new CustomerDeclarationQuery();
            this.platformProcessing = new PlatformProcessing();
            // Dispatcher.CurrentDispatcher belongs to the thread running the constructor, so
            // constructing on the UI thread is what makes this the UI dispatcher.
            this.newDispatcher = Dispatcher.CurrentDispatcher;
            this.SqlListSplx = new List<string>();
            // Starts at -1, the value WPF selectors use to mean no selection.
            this.selectedIndex = -1;
            this.selectItemState = ItemState.Normal;
            // The status text is loaded from resources by numeric key.
            this.showCheckText = (string)GetResourceString(16822);
            this.hlModelItems = new ObservableCollection<HLModelEntity>();
            this.xmlManager = new CommonXmlManager();
            this.filterPeriod = string.Empty;
            this.hlCheckErrorText = "";
            this.collectionsKzmCmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
            this.collectionsSubCmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
            this.cmdyCmcodeItems = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
            this.checkItems = new ObservableCollection<DataCheckTdcodeModel>();
            this.cmcodeTypeImage = new Image();
            this.nameLookup = new Dictionary<string, string>();
            this.valueLookup = new Dictionary<string, string>();
            this.codeLookup = new Dictionary<string, string>();
        }

        public void deal_hl(IList<kjdl_info> _customList)
        {
            // The rate table is read once per call and stored on the instance before any pass
            // runs.
            this.exchangeRates = customerDeclarationQuery.GetTableInfo<HlCodeEntity>(ResourceStrings.CryptoHelper.DecryptPayloadText(15934));
            List<string> notInfoMessage = new List<string>();
            // Deferred LINQ query: it crosses each record with candidate rate rows, keeps matching
            // pairs and copies them. Nothing runs until the foreach below enumerates it. A null
            // list throws from SelectMany.
            var dataExeHL = _customList.SelectMany(GetRateRows, CreateRatePairObject).Where(IsRateRowMatch).Select(CopyRatePair);
            foreach (var de in dataExeHL)
            {
                // Writes the matched rate onto the record itself, so the caller's objects are
                // changed in place.
                de.GetKey().yb_hl = de.GetValue().hl;
                notInfoMessage.Add(string.Format(ResourceStrings.CryptoHelper.DecryptPayloadText(16270), de.GetValue().hl, de.GetKey().kjdl_ID));
            }

            // The second pass re-enumerates the whole list and, where its filter matches, sets the
            // USD rate field.
            var dataExeHL_USD = _customList.SelectMany(GetRateRowsAlt, CreateRatePair).Where(IsUsdUnpriced).Select(CopyPair);
            foreach (var de in dataExeHL_USD)
            {
                de.GetKey().usd_hl = de.GetValue().hl;
                notInfoMessage.Add(string.Format(ResourceStrings.CryptoHelper.DecryptPayloadText(16380), de.GetValue().hl, de.GetKey().kjdl_ID));
            }

            // The remaining three passes only report matches and change no field on the records.
            var dataExeHL_YF = _customList.SelectMany(SelectHlCodes, CreatePairFromBoxed).Where(IsYfUnpriced).Select(ClonePair);
            foreach (var de in dataExeHL_YF)
            {
                notInfoMessage.Add(string.Format(ResourceStrings.CryptoHelper.DecryptPayloadText(16492), de.GetValue().hl, de.GetKey().kjdl_ID));
            }

            var dataExeHL_BF = _customList.SelectMany(SelectAllHlCodes, CreatePairFromObjects).Where(IsBfUnpriced).Select(DuplicatePair);
            foreach (var de in dataExeHL_BF)
            {
                notInfoMessage.Add(string.Format(ResourceStrings.CryptoHelper.DecryptPayloadText(16602), de.GetValue().hl, de.GetKey().kjdl_ID));
            }

            var dataExeHL_ZF = _customList.SelectMany(GetHlCodeList, CreateTypedPair).Where(IsZfUnpriced).Select(ReplicatePair);
            foreach (var de in dataExeHL_ZF)
            {
                notInfoMessage.Add(string.Format(ResourceStrings.CryptoHelper.DecryptPayloadText(16712), de.GetValue().hl, de.GetKey().kjdl_ID));
            }
            // An empty list, or one with no matches, leaves the message list empty, so no batch is
            // executed.
            if (notInfoMessage.Count > 0)
            {
                customerDeclarationQuery.UserDefineExecute(notInfoMessage);
            }
        }
        private void ShowProgressRing()
        {
            this.ProRingControlVisibility = Visibility.Visible;
        }

        private void RefreshHlComboBox()
        {
            // Only clears the bound collection and adds nothing back. It throws if the collection
            // has not been assigned.
            this.ComboBoxCollections_HL.Clear();
        }
        private static string ConvertToStringValue(object e)
        {
            // Convert.ToString returns an empty string, not null, when given null.
            return Convert.ToString(e);
        }
        private static string GetXszcdm(object e)
        {
            // The as-cast yields null for anything that is not a kjdl_info, and reading the member
            // then throws a NullReferenceException.
            return (e as kjdl_info).xszcdm;
        }
    }
}
