// Written for the build: what the VAT invoice import's built pieces (.cs, .4, .6, .8) call and no
// piece declares: the obfuscated names of its own fields (bound to the named fields they stand for,
// or declared beside them), its commands, the file choice, the unmatched-row load, and the columns
// the hub hands it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using Entities.InvoiceEntities;
using SeldaLix;

namespace LannoRel.ViewModel
{
    public partial class InvoiceImportViewModel
    {
        /// <summary>the hub's column captions of the list the import goes into</summary>
        public Dictionary<string, string> _importCnColumns = new Dictionary<string, string>();

        // the piece's own fields under their obfuscated names
        private StringBuilder yjnavxfoFR { get { return stringBuilder; } }

        private BackgroundWorker zDqaLX6a4I { get { return _worker; } }

        private string kveaUj7PI4 { get { return _browseDataImportPathText; } }

        private List<VatInvoice> lg5Py2nt6O { get { return _importDataList; } }

        private System.Collections.ObjectModel.ObservableCollection<VatInvoice> KJDP1MMlBK { get { return _importDataCollections; } }

        private InvoiceBizLogic RixaSpSFXN { get { return _invoiceBizLogic; } }

        private InvoiceDataLogic RHcap9mqVp { get { return _invoiceDataLogic; } }

        private string ygdPgDojhc { get { return _failReason; } set { _failReason = value; } }

        /// <summary>working copy of the chosen file, the unzip folder and the file name inside it</summary>
        private string ocQPf4a6mL = string.Empty;

        private string qxuPEc99Av = string.Empty;

        private string pfFPI49wCU = string.Empty;

        /// <summary>rows read and rows refused in the last run</summary>
        private int PI0aGN6XSJ;

        private int sjMa78vKnI;

        /// <summary>invoice numbers sent to the duplicate check (飞票检测)</summary>
        private List<string> fh3aDymGVW = new List<string>();

        /// <summary>a file has been chosen</summary>
        private bool HXHPdnMInL { get { return !string.IsNullOrEmpty(kveaUj7PI4); } }

        private void aIskeQwaiF()
        {
            BrowseDataImportPath();
        }

        /// <summary>opens the chosen (or unzipped) file</summary>
        private static void saveUrl(string path)
        {
            if (File.Exists(path))
            {
                System.Diagnostics.Process.Start(path);
            }
        }

        // .2 (still out) declares DataImportCommand/CancelCommand/OpenDetailCommand itself and sets the worker up in
        // RegisterEvents: when .2 builds, these three properties go and InitializeCommand calls RegisterEvents.
        public ICommand DataImportCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand DetailCommand { get; private set; }

        private void InitializeCommand()
        {
            DataImportCommand = new RelayCommand<Window>(StartImport);
            CancelCommand = new RelayCommand<Window>(CancelImport);
            DetailCommand = new RelayCommand<Window>(ShowDetectDetail);
        }

        /// <summary>chooses the Excel or zip file to import</summary>
        private void BrowseDataImportPath()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Excel/Zip (*.xls;*.xlsx;*.zip)|*.xls;*.xlsx;*.zip", Multiselect = false };
            if (dialog.ShowDialog() == true)
            {
                BrowseDataImportPathText = dialog.FileName;
                ErrowDetailVisibility = Visibility.Collapsed;
            }
        }

        private void BackDetailsMouseClick()
        {
            IsFlyDetail = false;
        }

        /// <summary>the rows of the current list (tabName) shown after the import</summary>
        public IList UnMatchingEntityDatas { get; private set; }

        private void LoadUnMatchingEntityDatas<T>()
        {
            UnMatchingEntityDatas = _invoiceDataLogic.QueryData<T>(tabName).ToList();
            RaisePropertyChanged("UnMatchingEntityDatas");
        }
    }

    /// <summary>the entity-field keys of a column's length limits</summary>
    internal static class InvoiceFieldData
    {
        internal const string MaxLengthFieldName = "MaxLength";

        internal const string MinLengthFieldName = "MinLength";
    }

    internal static class StringNumberExtensions
    {
        /// <summary>the text as a whole number (0 when it is none)</summary>
        internal static int AsInt(this string text)
        {
            int value;
            return int.TryParse((text ?? string.Empty).Trim(), out value) ? value : 0;
        }
    }

    /// <summary>the signed-in user's staff number</summary>
    internal static class UserInfo
    {
        internal static string tjr_gh { get { return ETRIMP_Common.SysInformation.UserName ?? string.Empty; } }
    }

    /// <summary>the folder files are copied or unzipped into before an import</summary>
    internal static class FileHelper
    {
        internal static string GetAvailabeImportDirectory()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Import", DateTime.Now.ToString("yyyyMMddHHmmss"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}

namespace SeldaLix
{
    /// <summary>Written for the build: the duplicate-check result of one invoice as its update (as the info detection writes it).</summary>
    internal static class Strings
    {
        internal static string InsertInspectTaxInformations(LannoRel.Model.FpExistCheckEntity item, string submitter)
        {
            return new InvoiceDataLogic().GetUpdateXXJCSql(item.ZYFP_NO, item.RZRQ, item.XF_FLAG, "W".Equals(item.RZ_FLAG) ? "1" : "H");
        }
    }
}
