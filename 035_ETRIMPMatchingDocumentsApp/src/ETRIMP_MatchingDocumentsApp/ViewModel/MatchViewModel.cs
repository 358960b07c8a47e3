/*
 * Loads a list of LdlpNo items through CommonFunction when it is built and exposes it, with export
 * and purchase detail collections, for data binding. Running LdlpCommand on an item replaces both
 * detail collections with those fetched for that item's ldlp_no. LdlpDeleteCommand gathers the
 * checked items into one quoted, comma-separated string and passes it to an update call. Only when
 * that call reports a count above zero does it call the delete method and reload the list.
 * Exceptions are written to the console, and the delete path also shows the user a failure
 * message.
 */
using System;
using System.Linq;
using System.Text;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using Entities.MatchingDocuments;
using DetailEntities.WM;
using ZalraRel;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public class MatchViewModel : ObservableObject
    {
        private string sb_ym;
        private string sb_pc;
        private ObservableCollection<LdlpNo> _LdlpNoes;
        private ObservableCollection<ExportDetailDeclarationEntity> _ExportDetailDeclarationItems;
        private ObservableCollection<PurchaseDetailDeclarationEntity> _PurchaseDetailDeclarationItems;

        /// <summary>
        /// Single CommonFunction instance shared by every data call in this class; it must be
        /// assigned before GetLdlpNo runs.
        /// </summary>
        private readonly CommonFunction CP;
        /// <summary>
        /// initialize
        /// </summary>
        public MatchViewModel()
        {
            sb_ym = string.Empty;
            _PurchaseDetailDeclarationItems = new ObservableCollection<PurchaseDetailDeclarationEntity>();
            sb_pc = string.Empty;
            _LdlpNoes = new ObservableCollection<LdlpNo>();
            _ExportDetailDeclarationItems = new ObservableCollection<ExportDetailDeclarationEntity>();
            CP = new CommonFunction();
            // Runs last in the constructor because it needs CP, which is assigned on the line
            // above.
            GetLdlpNo();
        }

        /// <summary>
        /// ldlp no detail command
        /// </summary>
        public ICommand LdlpCommand
        {
            get { return new RelayCommand<LdlpNo>(LdlpNoItemDetailAction); }
        }

        /// <summary>
        /// GetLdlpNo
        /// </summary>
        private void GetLdlpNo()
        {
            // If the call fails, LdlpNoes keeps its previous collection (the empty one on first
            // load), and the error only goes to the console.
            try
            {
                // Assigning through the property, not the field, raises the change notification
                // that bound views need.
                LdlpNoes = new ObservableCollection<LdlpNo>(CP.GetLdlpNo());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// LdlpNoes
        /// </summary>
        public ObservableCollection<LdlpNo> LdlpNoes
        {
            get
            { return _LdlpNoes; }

            set
            {
                _LdlpNoes = value;
                // The string must match the property name exactly, or bound controls will not
                // refresh.
                RaisePropertyChanged("LdlpNoes");
            }
        }

        /// <summary>
        /// ExportDetailDeclarationItems
        /// </summary>
        public ObservableCollection<ExportDetailDeclarationEntity> ExportDetailDeclarationItems
        {
            get
            { return _ExportDetailDeclarationItems; }

            set
            {
                _ExportDetailDeclarationItems = value;
                RaisePropertyChanged("ExportDetailDeclarationItems");
            }
        }
        /// <summary>
        /// PurchaseDetailDeclarationItems
        /// </summary>
        public ObservableCollection<PurchaseDetailDeclarationEntity> PurchaseDetailDeclarationItems
        {
            get
            { return _PurchaseDetailDeclarationItems; }

            set
            {
                _PurchaseDetailDeclarationItems = value;
                RaisePropertyChanged("PurchaseDetailDeclarationItems");
            }
        }

        /// <summary>
        /// LdlpNo delete command
        /// </summary>
        public ICommand LdlpDeleteCommand
        {
            get { return new RelayCommand(LdlpNoDeleteAction); }
        }

        /// <summary>
        /// LdlpNoDetailAction
        /// </summary>
        private void LdlpNoItemDetailAction(LdlpNo ld)
        {
            // Both collections are replaced rather than cleared, each through its property setter,
            // and both are keyed on the same ldlp_no.
            ExportDetailDeclarationItems = new ObservableCollection<ExportDetailDeclarationEntity>
                (CP.GetExportDetailDeclarationByLdloNo(ld.ldlp_no));
            PurchaseDetailDeclarationItems = new ObservableCollection<PurchaseDetailDeclarationEntity>
                (CP.GetPurchaseDetailDeclarationByLdloNo(ld.ldlp_no));

        }

        /// <summary>
        /// LdlpNoDeleteAction
        /// </summary>
        private void LdlpNoDeleteAction()
        {
            try
            {
                StringBuilder sb_ldlp_no = new StringBuilder();

                // Only items whose IsChecked is true take part in the update and delete.
                foreach (LdlpNo ld in LdlpNoes.Where(ld => ld.IsChecked))
                {
                    // Each number is wrapped in single quotes, with inner quotes doubled and null
                    // treated as empty; for example, A1 and B'2 give 'A1','B''2', with a trailing
                    // comma.
                    sb_ldlp_no.AppendFormat("'{0}',", (ld.ldlp_no ?? string.Empty).Replace("'", "''"));
                }

                // The trailing comma is trimmed; with nothing checked the string is empty, so the
                // method returns without calling CP or showing a message.
                var b = sb_ldlp_no.ToString().TrimEnd(',');
                if (string.IsNullOrEmpty(b))
                    return;


                // The returned count decides everything below: the delete call, the reload and
                // which message is shown.
                int l2lNum = CP.UpdCustomsDeclarationInvoiceByLdloNo(b);

                if (l2lNum > 0)
                    CP.DelExportDetailPurchaseDetailByLdloNo(b);

                if (l2lNum > 0)
                {
                    MessageBox.Show("update success!");

                    // Reloading assigns LdlpNoes, so a change notification is raised for the new
                    // list.
                    GetLdlpNo();
                }
                else
                    MessageBox.Show("update fail");


            }
            catch (Exception ex)
            {
                // Any exception from either CP call or the reload also ends in the failure
                // message.
                Console.WriteLine(ex);
                MessageBox.Show("update fail");
            }
        }
    }
}
