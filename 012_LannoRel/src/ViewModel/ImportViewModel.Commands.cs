/*
 * Exposes the import dialog's actions as bindable commands and holds the handlers for choosing an
 * import file and handing the chosen workbook path on. Each command getter builds a new
 * RelayCommand on every read; the parameterless ones pass an always-true can-execute. The browse
 * handler clears ErrorBuilder and the path text, then stores the picked path and hides the error
 * details. SimulatedClickEvents later reads ImportFilePath's extension to decide which path goes
 * to ApplicaionSetBox.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using EvmeBex;
using ETRIMP_ControlLibrary;
using MahApps.Metro.Controls;
using ElraDor.Model;
using System.Windows.Interactivity;
using ElraDor.ViewModel;
using ETRIMP_Common;
using CylaVio;
using System.Windows.Controls;
using Entities.InvoiceEntities;
using System.Diagnostics.CodeAnalysis;
using Entities.PlatFormEntities;
using WelveLio;
using System.Windows.Automation.Peers;

namespace LannoRel.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
        public ICommand BackDetailsMouseClickCommand
        {
            get
            {
                // A binding that reads this property twice gets two separate command objects,
                // since nothing is cached.
                return new RelayCommand(() => errowDetailView_BackMouseClickExec(), () => true);
            }

        }

        public ICommand BtnOkCommand
        {
            get
            {
                // The generic form passes the binding's command parameter to the handler as a
                // Window, so the handler can act on the calling dialog.
                return new RelayCommand<Window>(BtnOkExecute);
            }

        }
        public ICommand BrowseDataImportPathCommand
        {
            get
            {
                return new RelayCommand(BrowseDataImportPathExecute, () => true);
            }
        }
        public ICommand DetailMouseClickCommands
        {
            get
            {
                return new RelayCommand(other_ContentRendered_DetailMouseClickExec, () => true);
            }

        }
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(CancelCommandExecute);
            }

        }

        public ICommand DataImportCommand
        {
            get
            {
                return new RelayCommand<Window>(DataImportExecute);
            }

        }

        public ICommand DetailCommands
        {
            get
            {
                return new RelayCommand(DetailCommandExecute, () => true);
            }

        }

        public ICommand DetailBackCommands
        {
            get
            {
                return new RelayCommand(DetailBackCommandExecute, () => true);
            }

        }

        public ICommand BtnYesCommand
        {
            get
            {
                return new RelayCommand(other_BtnYesClickEventExec, () => true);
            }

        }
        private void BrowseDataImportPathExecute()
        {
            ErrorBuilder.Clear();

            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Both filters match every file, so the entity type only changes the label shown in
            // the dialog.
            if (this._theCurrentEntityType != default(TheCurrentEntityType))
                openFileDialog.Filter = "Data files (*.*)|*.*";
            else
                openFileDialog.Filter = "Import files (*.*)|*.*";

            //set selectfiles
            openFileDialog.Multiselect = false;

            //preview path bar
            this.BrowseDataImportPathText = "";

            // ShowDialog returns a nullable bool; on cancel the path text stays empty from the
            // reset above.
            if (openFileDialog.ShowDialog() == true)
            {
                // The filter string has one entry and FilterIndex counts from 1, so a chosen file
                // with that filter sets _firstFilterChosen to true.
                if (openFileDialog.FilterIndex == 1)
                {
                    string[] files = openFileDialog.FileNames;
                    _firstFilterChosen = true;
                    if (files.Count() > 1)
                    {
                        ErrorBuilder.AppendLine("Only a single file can be imported.");
                        this.BrowseDataImportPathText = "";

                        //show path bar
                        this.ErrowDetailVisibility = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    _firstFilterChosen = false;
                }

                // The full path: the import (.ColumnsAndHeaderCheck) copies the file from it and reads it.
                BrowseDataImportPathText = openFileDialog.FileName;

                //preview err mssage
                this.ErrowDetailVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void BVersionForming()
        {
            this.BorderThicknessVisibility = Visibility.Visible;
        }

        private static void ShowCallwayChooseView()
        {
            // The open window is matched by its ToString text; CallView(false) runs only when that
            // window is open and the option check also passes.
            if (Application.Current.Windows.Cast<Window>().Count(b => b.ToString() == "LannoRel.View.CallwayChooseView") > 0
                && new OptionXmlCommon().IsNoticeDataImportVersion())
            {
                new PlatformProcessing().CallView(false);
            }
        }
        private void SimulatedClickEvents()
        {
            // The extension runs from the last dot and is lower-cased, so "Book.XLS" gives ".xls";
            // ImportFilePath must contain a dot for Substring to succeed.
            string extension = ImportFilePath.Substring(ImportFilePath.LastIndexOf(".", StringComparison.Ordinal)).ToLower();
            if (extension == ".xls")
            {
                // An .xls file goes through its unzipped copy, built as folder plus backslash plus
                // name; a blank name skips the call, as does any extension other than the two
                // handled.
                if (_unzipFileName.Trim() != "")
                {
                    ApplicaionSetBox(_unzipFolder + "\\" + _unzipFileName);
                }
            }
            else if (extension == ".xlsx")
            {
                // An .xlsx file uses DataImportPathSheet as is, with no unzipped copy.
                ApplicaionSetBox(DataImportPathSheet);
            }
        }

        private void ClearInvoiceList()
        {
            // Empties the bound invoice collection in place, so views bound to FpzzItems see it
            // cleared.
            FpzzItems.Clear();
        }
    }
}
