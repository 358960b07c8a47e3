/*
 * Holds the commands for the import window: picking a file, validating input and resetting state
 * before calling wClXIWHIHq, toggling the error flyout, and closing or cancelling the window
 * through DialogResult. Each getter builds a new RelayCommand on every read. The import and cancel
 * commands share backgroundWorker, so a busy worker blocks a new run and is asked to stop on
 * cancel.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using TorvoNix;
using WelveLio;
using Microsoft.Win32;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ElraDor.Model;
using Entities;
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
        public RelayCommand OpenFileCommand
        {
            get
            {
                return new RelayCommand(GetFilePath);
            }
        }

        public RelayCommand DataImportCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Returns silently while the worker is busy, so repeated clicks cannot start a
                    // second run over the shared state.
                    if (backgroundWorker != null && backgroundWorker.IsBusy)
                    {
                        return;
                    }

                    // If both are blank, both error flags become true and the label is shown; if
                    // only FilePath is blank, only IsErrorFilePath becomes true.
                    if (string.IsNullOrWhiteSpace(FilePath) || string.IsNullOrWhiteSpace(SelectedEntityName))
                    {
                        if (string.IsNullOrWhiteSpace(SelectedEntityName))
                        {
                            LbViewVisibility = Visibility.Visible;
                            IsErrorSelectedEntityName = true;
                        }
                        else
                        {
                            IsErrorSelectedEntityName = false;
                        }
                        IsErrorFilePath = string.IsNullOrWhiteSpace(FilePath);
                        return;
                    }
                    LbViewVisibility = Visibility.Hidden;
                    ProgressBarVisibility = Visibility.Visible;
                    IsErrorSelectedEntityName = false;
                    IsErrorFilePath = false;
                    // Clears earlier results before wClXIWHIHq runs, so nothing from a previous
                    // run carries over.
                    Rsj4XmvjyM.Clear();
                    bvi4uJsPXl = null;
                    wClXIWHIHq();
                });
            }
        }

        public RelayCommand DetailMouseClickCommands
        {
            get
            {
                return new RelayCommand(() => 
                {
                    FlyImportErrowIsOpen = true;
                });
            }
        }

        public RelayCommand BackDetailsMouseClickCommand
        {
            get
            {
                return new RelayCommand(()=> 
                {
                    FlyImportErrowIsOpen = false;
                });
            }
        }
        public ICommand ResultCommandClose
        {
            get
            {               
                // Setting DialogResult closes a window shown as a dialog; a null window is
                // ignored.
                return new RelayCommand<Window>((e)=> { if (e != null) { e.DialogResult = true;  } });
            }
        }
        public RelayCommand<Window> CancelCommand
        {
            get { return new RelayCommand<Window>((e) => 
            {
                if(backgroundWorker!=null)
                {
                   if (backgroundWorker.IsBusy)
                    {
                        // CancelAsync only requests a stop, so the window closes without waiting
                        // for the worker.
                        backgroundWorker.CancelAsync();
                        DoWorkStop = true;
                    }
                }
                if (e != null)
                {
                    e.DialogResult = false;
                }
                
            }); }
        }
        
    }
}
