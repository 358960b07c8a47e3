using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DalraRex.Model;
using Entities;
using Entities.MatchingDocuments;
using Entities.SC.PIMVerificationEntities;
using ETRIMP_Common;
using TalviFen;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// The adjustment's next step (pieces .CustomsDownloadOrInsert, .InsertData, .CommodityCodeCheck): its command and the members those pieces call that none declares,
    /// written from their calls.
    /// </summary>
    public partial class AdjustmentViewModel
    {
        /// <summary>下一步 (the screen's OK button): the declarations still to download go to the customs download, else the
        /// chosen rows are checked and written (.CustomsDownloadOrInsert ShowCustomsDownloadOrInsertData)</summary>
        public ICommand NextCommand
        {
            get { return new ElraDor.Helper.RelayCommand<Window>(ShowCustomsDownloadOrInsertData); }
        }

        /// <summary>Declarations the check could not find, to fetch from customs: export lines, import lines, import
        /// declarations (handed to CustomsDownloadViewModel.LoadData in that order).</summary>
        public List<string> SendToCustomsDownloadCJC = new List<string>();
        public List<string> SendToCustomsDownloadCXC = new List<string>();
        public List<string> SendToCustomsDownloadAJC = new List<string>();

        /// <summary>The adjusted commodity codes of the lines (.CommodityCodeCheck).</summary>
        private IList<AdjustmentCommodityCode> AdjustmentCmdyList = new List<AdjustmentCommodityCode>();

        /// <summary>Lines whose codes were matched / lines with no valid code (.CommodityCodeCheck).</summary>
        public ObservableCollection<CustomsDeclarationForCheckCmcode> Success_data = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        public ObservableCollection<CustomsDeclarationForCheckCmcode> dataErrors = new ObservableCollection<CustomsDeclarationForCheckCmcode>();

        /// <summary>The stock and ledger records (.InsertData: their quoted ids) the adjustment covers.</summary>
        private string stockRecords = string.Empty;

        private void tO85eFsfWR(string records)
        {
            stockRecords = records;
        }

        /// <summary>
        /// After the checks: codes or rates left open go to the code check (WPF_CmdyCodeCheck, page 2); with none, the
        /// chosen declarations are marked adjusted in the ledger and the screen closes.
        /// </summary>
        private void InsertAllData(Window window)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                bool openCodes = CollectionsKzm_Cmcode.Count + CollectionsSub_Cmcode.Count + CollectionsCmdy_Cmcode.Count + dataErrors.Count > 0;
                bool openRates = ComboBoxCollections_HL != null && ComboBoxCollections_HL.Count > 0;
                if (openCodes && openRates)
                    PopupCmdyCodeCheckWithHl(window);
                else if (openCodes)
                    PopupCmdyCodeCheck(window);
                else if (openRates)
                    PopupHlCheck(window);
                else
                {
                    var numbers = selectedItemDic.Values.OfType<hxbgd_fk>().Where(f => !string.IsNullOrEmpty(f.bgd_no)).Select(f => f.bgd_no).Distinct().ToList();
                    if (numbers.Count > 0)
                        UpdateJltzFlag(string.Join(";", numbers));
                    CloseMethod(window);
                }
            }));
        }
    }

    /// <summary>The stored procedures of the adjustment (.InsertData), run with their argument as one text parameter.</summary>
    internal static class AdjustmentProcedures
    {
        public static object Runs(this BizLogic biz, string procedureName, string argument)
        {
            return biz.ExecuteQueryDataSet("exec " + procedureName + " ?", argument ?? string.Empty);
        }
    }

    /// <summary>Whether an enterprise code is kept under the CEP declaration system (.InsertData: such records go with the stock).</summary>
    internal static class Cep
    {
        public static bool CCEPNum(string enterpriseCode)
        {
            return !string.IsNullOrEmpty(enterpriseCode) && GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.CEP;
        }
    }

    /// <summary>The program's exception log.</summary>
    internal static class Logger
    {
        public static void WriteLog(Exception ex, string source)
        {
            CommonFunctions.WriteExceptionLog(ex, source);
        }
    }

    /// <summary>Collection helpers the adjustment uses on the UI thread.</summary>
    internal static class AddData
    {
        internal static class UIObject
        {
            public static void CollectionClear<T>(ICollection<T> collection)
            {
                if (collection != null) collection.Clear();
            }
        }
    }
}

namespace DalraRex.Views
{
    /// <summary>警告 (the adjustment's warnings): the message shown over its window.</summary>
    public class MsgWarning
    {
        private readonly Window owner;
        private readonly string text;

        public MsgWarning(Window owner, string text)
        {
            this.owner = owner;
            this.text = text;
        }

        public bool? ShowDialog()
        {
            return ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(owner as MahApps.Metro.Controls.MetroWindow, text, ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Warning, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Warning, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
        }
    }
}
