/*
 * Nested helper types for the declaration view model. QueryCondition pairs a key with a value.
 * LoadContext carries a keyword, a view model and a select-or-clear flag into ExecuteLoad, which
 * shows the wait indicator, marks every row, rebuilds the SelectedDC map from a full query when
 * selecting, refreshes the count display and hides the indicator. ExportBuffer and
 * ConstantBoolHelpers keep their inputs in public fields, which the caller must set before calling
 * their methods.
 */
using ElraDor.ViewModel;
using ETRIMP_Common;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using TelriRix.Model;
using System.Collections.ObjectModel;
using ETRIMP_BusinessLogic;
using Microsoft.Win32;
using WelveLio;
using ElraDor;
using ElraDor.WPFControl;
using DDIT.OnlineDeclare;
using Newtonsoft.Json;
using EvmeBex;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities.CustomsDeclaration;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 報關單上傳查詢vm
    /// </summary>
    public partial class YcustomsDeclarationVM : ScreenViewModel
    {
        #region 查詢
        /// <summary>
        /// Holds one key and value pair as plain strings, with no checks on either.
        /// </summary>
        public class QueryCondition
        {
            private string keyText;
            public string Key
            {
                get { return keyText; }
                set { keyText = value; }
            }


            private string valueText;
            public string Value
            {
                get { return this.valueText; }
                set { this.valueText = value; }
            }


            public QueryCondition()
            {
            }
            
        }
        #endregion

        /// <summary>
        /// The caller fills keyword, viewModel and applyQuery before ExecuteLoad runs, because
        /// ExecuteLoad reads only these fields.
        /// </summary>
        private sealed class LoadContext
        {
            public string keyword;
            public YcustomsDeclarationVM viewModel;
            public bool applyQuery;

            public void ExecuteLoad()
            {
                try
                {
                    // BeginInvoke followed by Wait blocks until the UI thread has set WaitImg, so
                    // the indicator is on before the work starts.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)delegate
                    {
                        viewModel.WaitImg = true;
                    }).Wait();
                    System.Threading.Thread.Sleep(80);

                    // ToList iterates a copy of the collection, and every row gets Selected equal
                    // to applyQuery, so this either selects all rows or clears all of them.
                    viewModel.CustomsDeclarationsCollection.ToList().ForEach(item => item.Selected = applyQuery);

                    int nrow;
                    ObservableCollection<CustomsDeclarationForExport> result = new ObservableCollection<CustomsDeclarationForExport>();
                    if (applyQuery)
                    {
                        // The map is emptied first so it holds only rows from this query.
                        viewModel.SelectedDC.Clear();
                        result = viewModel.QueryAll(keyword, viewModel.NMax, 1, out nrow);
                        foreach (var item in result)
                        {
                            // In product mode each row is keyed by bgd_no, and otherwise by
                            // ckbgd_ID.
                            if (viewModel.CargoOrProduct == Inquire.Product)
                            {
                                viewModel.SelectedDC.Add(item.bgd_no, item);
                            }
                            else
                            {
                                viewModel.SelectedDC.Add(item.ckbgd_ID, item);
                            }
                        }
                    }
                    else
                    {
                        viewModel.SelectedDC.Clear();
                    }

                    // Runs in both branches, so the count display follows the current sWhere
                    // filter whether rows were selected or cleared.
                    viewModel.UpdateShowDataCurrentNum(viewModel.sWhere);

                    System.Windows.Application.Current.Dispatcher.Invoke(delegate
                    {
                        viewModel.WaitImg = false;
                    });
                }
                catch (Exception ex)
                {
                    // Turns the indicator off here as well, so a failed load does not leave it
                    // showing, and then logs the exception with a resource text.
                    System.Windows.Application.Current.Dispatcher.Invoke(delegate
                    {
                        viewModel.WaitImg = false;
                    });
                    CommonFunctions.WriteExceptionLog(ex, Resources2.CryptoHelper.DecryptPayloadText(60918));
                }
            }
        }

        /// <summary>
        /// Both builders must be assigned before either Append method is called, and each call adds
        /// one ID written through the same resource format string.
        /// </summary>
        private sealed class ExportBuffer
        {
            public StringBuilder bgdNoBuilder;
            public StringBuilder ckbgdIdBuilder;

            public void AppendBgdNo(CustomsDeclarationForExport item)
            {
                bgdNoBuilder.Append(string.Format(Resources2.CryptoHelper.DecryptPayloadText(12498), item.bgd_no));
            }

            public void AppendCkbgdId(CustomsDeclarationForExport item)
            {
                ckbgdIdBuilder.Append(string.Format(Resources2.CryptoHelper.DecryptPayloadText(12498), item.ckbgd_ID));
            }
        }

        private sealed partial class ConstantBoolHelpers
        {
            public ObservableCollection<CustomsDeclarationForExport> snapshot;
            public YcustomsDeclarationVM viewModel;

            /// <summary>
            /// The selected item is set to null first, and then the collection's contents are
            /// copied from snapshot.
            /// </summary>
            public void RestoreCollection()
            {
                viewModel.CustomsDeclarationsSelectedItem = null;
                DataGridQuickUpdate.CopyCollection<CustomsDeclarationForExport>(viewModel.CustomsDeclarationsCollection, snapshot);
            }
        }
    }
}
