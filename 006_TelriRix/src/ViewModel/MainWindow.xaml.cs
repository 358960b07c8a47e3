/*
 * Supplies the WPF commands for a data-check window and the input filters for two text boxes. Each
 * command property builds a RelayCommand that forwards a click, key, paste, text change, selection
 * or grid event to a handler method. The paste handlers read the pasted text and cancel the paste
 * unless isNumberic (digits only) or isNumberic_ (letters or digits) accepts all of it. Pressing
 * Return in the grid moves focus to the next control, and a WinINet call reports whether Windows
 * sees a network connection.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.Interactivity;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// Imports the WinINet function whose bool result tells whether Windows reports any
        /// internet connection; IsInternetConnected calls it.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(int flag, int mustBeZero);

        /// <summary>
        /// 粘贴时只允许数字
        /// </summary>
        /// <param name="e"></param>
        private void HandleNumericPaste(ExCommandParameter e)
        {
            // The cast assumes the command is bound to a DataObject.Pasting event; any other
            // argument type throws, the empty catch swallows it, and the paste then goes ahead
            // unchanged.
            try
            {
                System.Windows.DataObjectPastingEventArgs a = (System.Windows.DataObjectPastingEventArgs)e.EventArgs;
                string text = null;
                // Only string data is checked, so pasting anything that is not text, such as a
                // file list or an image, is cancelled outright.
                if (a.SourceDataObject.GetDataPresent(typeof(string)))
                {
                    text = (string)a.SourceDataObject.GetData(typeof(string));

                    // The whole paste is accepted or cancelled, never trimmed: "202405" passes,
                    // while "2024-05" or " 202405" fails at its first non-digit and nothing is
                    // inserted.
                    if (!isNumberic(text))
                    {
                        a.CancelCommand();
                    }
                }
                else
                {
                    a.CancelCommand();
                }
            }

            catch (Exception ex)
            {

            }
        }



        /// <summary>
        /// Returns true only for a non-empty string in which every character passes char.IsDigit,
        /// which also accepts Unicode decimal digits such as full-width ones, not just ASCII 0-9.
        /// </summary>
        public bool isNumberic(string _string)
        {
            // Null or empty counts as not numeric, so an empty pasted string is cancelled by
            // HandleNumericPaste.
            if (string.IsNullOrEmpty(_string))
            {
                return false;
            }

            string temp = _string;
            int Length = temp.Length;
            int k = 0;
            while (k < Length)
            {
                char c = temp.ElementAt(k);

                if (!char.IsDigit(c))
                {
                    return false;
                }
                k++;
            }

            return true;
        }

        /// <summary>
        /// Follows the same flow as HandleNumericPaste but tests with isNumberic_, so pasting
        /// "AB12" is kept while "AB-12" is cancelled.
        /// </summary>
        private void HandleCodePaste(ExCommandParameter e)
        {
            try
            {
                System.Windows.DataObjectPastingEventArgs f = (System.Windows.DataObjectPastingEventArgs)e.EventArgs;
                string text = null;
                if (f.SourceDataObject.GetDataPresent(typeof(string)))
                {
                    text = (string)f.SourceDataObject.GetData(typeof(string));
                    if (!isNumberic_(text))
                    {
                        f.CancelCommand();
                    }
                }
                else
                {
                    f.CancelCommand();
                }
            }

            catch (Exception ex)
            {

            }

        }




        /// <summary>
        /// Accepts a non-empty string made only of characters that pass char.IsDigit or
        /// char.IsLetter; letters include non-Latin ones, so "批次1" passes, while spaces,
        /// punctuation and symbols fail.
        /// </summary>
        public bool isNumberic_(string _string)
        {
            if (string.IsNullOrEmpty(_string))
            {
                return false;
            }

            string temp = _string;
            int Length = temp.Length;
            int k = 0;
            while (k < Length)
            {
                char c = temp.ElementAt(k);

                if (!char.IsDigit(c) && !char.IsLetter(c))
                {
                    return false;
                }
                k++;
            }
            return true;
        }

        /// <summary>
        /// When a grid cell edit ends, finds the DataGridRow that holds the edited element and
        /// hands it to GetCmnameValue; any exception is swallowed so the edit itself still
        /// completes.
        /// </summary>
        private void CellEditEnding(ExCommandParameter e)
        {

            try
            {
                // e.Sender must be a FrameworkElement; if it is not, the cast throws and the catch
                // below ends the handler quietly.
                DataGridRow selectedRow = GetDataGridRow((FrameworkElement)e.Sender);
                GetCmnameValue(selectedRow);
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Turns Return into a move to the next focusable element. Marking the key handled in the
        /// preview phase stops the control underneath from also acting on Enter, so only the focus
        /// move happens.
        /// </summary>
        private void PreviewKeyDown(ExCommandParameter e)
        {
            System.Windows.Input.KeyEventArgs args = (System.Windows.Input.KeyEventArgs)e.EventArgs;
            System.Windows.UIElement element = args.Source as System.Windows.UIElement;
            if (args.Key == Key.Return)
            {
                args.Handled = true;
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }


        }


        /// <summary>
        /// Always true, so the two TextChanged commands that use it as their can-execute test are
        /// never disabled.
        /// </summary>
        public bool CanExcute()
        {
            return true;
        }

        /// <summary>
        /// Each command getter returns a new RelayCommand on every read and keeps no state of its
        /// own; all behavior lives in the method it wraps.
        /// </summary>
        public System.Windows.Input.ICommand btnOk_Click
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        Closeinit();
                    }
                );
            }
        }

        /// <summary>
        /// The command parameter must be the Window, typed through RelayCommand&lt;Window&gt;, and
        /// it is passed on to CancelAndClose.
        /// </summary>
        public System.Windows.Input.ICommand btnCancel_Click
        {
            get
            {
                return new RelayCommand<System.Windows.Window>
                    (
                        (obj) =>
                        {
                            CancelAndClose(obj);
                        }
                    );
            }
        }

        public System.Windows.Input.ICommand btnSave_Click
        {
            get
            {
                return new RelayCommand
                    (
                        () =>
                        {
                            SaveDataCheck();
                        }
                    );
            }
        }

        public System.Windows.Input.ICommand btnJumping_HL_MouseDown
        {
            get
            {
                return new RelayCommand
                    (
                        () =>
                        {
                            RunOnDispatcher();
                        }
                    );
            }
        }

        public System.Windows.Input.ICommand btnRetry_Click
        {
            get
            {
                return new RelayCommand
                    (
                        () =>
                        {
                            StartWorker();
                        }
                    );
            }
        }

        /// <summary>
        /// ExCommandParameter carries the sender and the event arguments of the selection change,
        /// and HandleCmcodeSelection receives it unchanged.
        /// </summary>
        public System.Windows.Input.ICommand SelectionChangedCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>
                    (
                        (obj) =>
                        {
                            HandleCmcodeSelection(obj);

                        }
                    );
            }
        }

        /// <summary>
        /// As with Cancel, the bound Window is passed through, here to ResetCheckView.
        /// </summary>
        public System.Windows.Input.ICommand btnAchieve_Click
        {
            get
            {
                return new RelayCommand<System.Windows.Window>
                    (
                        (obj) =>
                        {
                            ResetCheckView(obj);
                        }
                    );
            }
        }

        public System.Windows.Input.ICommand txbClickHereChecking_MouseDown
        {
            get
            {
                return new RelayCommand
                    (
                        () =>
                        {
                            UpdateCheckStatus();
                        }
                    );
            }
        }

        public System.Windows.Input.ICommand btnSbYmOk_Click
        {
            get
            {
                return new RelayCommand
                    (
                        () =>
                        {
                            StartCheckIfNeeded();
                        }
                    );
            }
        }

        public System.Windows.Input.ICommand btnDataConfirmRetry_Click
        {
            get
            {
                return new RelayCommand
                    (
                        () =>
                        {
                            RestartCheck();
                        }
                    );
            }
        }

        public System.Windows.Input.ICommand btnSaveCoverSet_Click
        {
            get
            {
                return new RelayCommand
                    (
                        () =>
                        {
                            MarkCoverageSet();
                        }
                    );
            }
        }

        public System.Windows.Input.ICommand btnSplxSave_Click
        {
            get
            {
                return new RelayCommand
                    (
                        () =>
                        {
                            ExecuteUserDefinedChecks();
                        }
                    );
            }
        }


        /// <summary>
        /// The two text boxes get different key filters, matching their paste filters further down,
        /// where ym pastes must be digits only and pc pastes may hold letters and digits.
        /// </summary>
        public System.Windows.Input.ICommand txtSb_ym_KeyDown
        {
            get
            {
                return new RelayCommand<ExCommandParameter>
                    (
                        (obj) =>
                        {
                            KeyDown(obj);
                        }
                    );
            }
        }

        public System.Windows.Input.ICommand txtSb_pc_KeyDown
        {
            get
            {
                return new RelayCommand<ExCommandParameter>
                    (
                        (obj) =>
                        {
                            LetterOrDigitKeyDown(obj);
                        }
                    );
            }
        }


        /// <summary>
        /// The second lambda is the can-execute predicate; through CanExcute it always allows
        /// ClearInvalidSbYm to run.
        /// </summary>
        public System.Windows.Input.ICommand txtSb_ym_TextChanged
        {
            get
            {
                return new RelayCommand
                    (
                        () =>
                        {
                            ClearInvalidSbYm();
                        },
                        () =>
                        {
                            return CanExcute();
                        }
                    );
            }
        }

        /// <summary>
        /// Same pattern for the pc box: ClearInvalidSbPc runs on each text change with no
        /// can-execute restriction.
        /// </summary>
        public System.Windows.Input.ICommand txtSb_pc_TextChanged
        {
            get
            {
                return new RelayCommand
                    (
                        () =>
                        {
                            ClearInvalidSbPc();
                        },
                        () =>
                        {
                            return CanExcute();
                        }
                    );
            }
        }

        /// <summary>
        /// Routes ym pastes through the digit-only check of HandleNumericPaste.
        /// </summary>
        public System.Windows.Input.ICommand txtSb_ym_Pasting
        {
            get
            {
                return new RelayCommand<ExCommandParameter>
                    (
                        (obj) =>
                        {
                            HandleNumericPaste(obj);
                        }
                    );
            }
        }

        /// <summary>
        /// Routes pc pastes through the letters-or-digits check of HandleCodePaste.
        /// </summary>
        public System.Windows.Input.ICommand txtSb_pc_Pasting
        {
            get
            {
                return new RelayCommand<ExCommandParameter>
                    (
                        (obj) =>
                        {
                            HandleCodePaste(obj);
                        }
                    );
            }
        }

        /// <summary>
        /// Grid cell edits end in CellEditEnding, which locates the edited row from the event
        /// sender.
        /// </summary>
        public System.Windows.Input.ICommand griAdjust_CellEditEnding
        {
            get
            {
                return new RelayCommand<ExCommandParameter>
                (
                    (e) =>
                    {
                        CellEditEnding(e);
                    }
                );
            }
        }

        /// <summary>
        /// The grid's preview key events go to PreviewKeyDown so that Enter moves focus instead of
        /// taking the grid's default action.
        /// </summary>
        public System.Windows.Input.ICommand griAdjust_PreviewKeyDown
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(
                    (e) =>
                    {
                        PreviewKeyDown(e);
                    }
                    );
            }
        }

        /// <summary>
        /// Returns the WinINet result as is; true means Windows reports some connection, such as
        /// LAN, modem or proxy, not that any particular server can be reached.
        /// </summary>
        private static bool IsInternetConnected()
        {
            int flag = 0;
            return InternetGetConnectedState(flag, 0);
        }
    }
}
