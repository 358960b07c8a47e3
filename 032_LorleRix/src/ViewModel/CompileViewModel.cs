/*
 * Backs an edit dialog for a rate record held in Compile. Three commands check the target month,
 * the name and the rate as the user changes them, and leave any error text in SbymMessage,
 * BiCodeMessage and HLMessage. CompileSave reads those messages before it writes anything. Saving
 * builds one parameter dictionary from Compile and hands it to ExchangeRateDataLogic together with
 * IsUpd and the old month and code. The dialog closes with true only when that call reports rows
 * and no error. The per-field commands must run before saving, because save only checks that their
 * messages are empty.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using PrisaTia;
using LorleRix.Model;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace LorleRix.ViewModel
{
    public class CompileViewModel : ObservableObject
    {
        private CompileEntity _compile;
        public CompileEntity Compile
        {
            get
            {
                return _compile;
            }
            set
            {
                _compile = value;
                base.RaisePropertyChanged("Compile");
            }
        }

        /// <summary>
        /// Chooses update over insert: when false, save gives Compile a new Hlcode_ID. This flag
        /// and the two old keys below are passed unchanged to the logic call.
        /// </summary>
        public bool IsUpd { get; set; }

        public string Sb_Ym_Old { get; set; }
        public string Bicode_Old { get; set; }

        private string _errText;
        public string ErrText
        {
            get
            {
                return _errText;
            }
            set
            {
                _errText = value;
                base.RaisePropertyChanged("ErrText");
            }
        }

        private string _sbymMessage;
        public string SbymMessage
        {
            get
            {
                return _sbymMessage;
            }
            set
            {
                _sbymMessage = value;
                base.RaisePropertyChanged("SbymMessage");
            }
        }

        private string _biCodeMessage;
        public string BiCodeMessage
        {
            get
            {
                return _biCodeMessage;
            }
            set
            {
                _biCodeMessage = value;
                base.RaisePropertyChanged("BiCodeMessage");
            }
        }

        private string _hlMessage;
        public string HLMessage
        {
            get
            {
                return _hlMessage;
            }
            set
            {
                _hlMessage = value;
                base.RaisePropertyChanged("HLMessage");
            }
        }

        public CompileViewModel()
        {
            _compile = new CompileEntity();
        }

        /// <summary>
        /// Each read of a command property builds a new RelayCommand. Setting DialogResult on a
        /// window shown with ShowDialog closes it, here with false.
        /// </summary>
        public System.Windows.Input.ICommand CompileClose
        {
            get
            {
                return new RelayCommand<System.Windows.Window>((e) =>
                {
                    if (e != null)
                    {
                        e.DialogResult = false;
                    }
                });
            }
        }

        public System.Windows.Input.ICommand SbymChangedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        SbymMessage = "";

                        #region 社保対象年月
                        // Any exception in this block is swallowed by the empty catch, for example
                        // a null Sbym reaching Regex.IsMatch or a non-numeric month reaching
                        // Convert.ToInt32. SbymMessage then stays at the empty value set above.
                        if (!Regex.IsMatch(Compile.Sbym, RegularCommon.YYYYMMDD))
                        {
                            SbymMessage = Message.ERROR_MSG_2023;
                            return;
                        }

                        string _sbym = Compile.Sbym;
                        int _ym = 0;

                        if (_sbym.Length < 4)
                        {
                            SbymMessage = Message.ERROR_MSG_2024;
                            return;
                        }

                        // Only a six-character value gets a month, taken from positions 4 and 5.
                        // For any other length _ym stays 0 and the range check below rejects it.
                        // Example: 202405 gives month 5 and passes, 202413 gives 13 and fails, and
                        // 2024 keeps 0 and fails.
                        if (_sbym.Length == 6)
                        {
                            _ym = Convert.ToInt32(_sbym.Substring(4, 2));
                        }

                        if (_ym < 1 || _ym > 12)
                        {
                            SbymMessage = Message.ERROR_MSG_2024;
                            return;
                        }
                        #endregion
                    }
                    catch
                    {
                    }
                });
            }
        }

        public System.Windows.Input.ICommand BiCodeChangedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        BiCodeMessage = "";
                        // The check is on BiName, not BiCode: an empty name sets ERROR_MSG_2025.
                        if (string.IsNullOrEmpty(Compile.BiName)) { BiCodeMessage = Message.ERROR_MSG_2025; return; }
                    }
                    catch
                    {
                    }
                });
            }
        }

        public System.Windows.Input.ICommand HLChangedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        HLMessage = "";
                        decimal _hl = Compile.Rate;
                        // The decimal is turned into text with the current culture before it is
                        // matched against RegularCommon.DECIMAL, so the decimal separator in that
                        // text follows the culture.
                        if (!Regex.IsMatch(_hl.ToString(), RegularCommon.DECIMAL))
                        {
                            HLMessage = Message.ERROR_MSG_2027;
                            return;
                        }
                    }
                    catch
                    {
                    }
                });
            }
        }

        public System.Windows.Input.ICommand CompileSave
        {
            get
            {
                return new RelayCommand<System.Windows.Window>((e) =>
                {
                    try
                    {
                        ErrText = "";
                        Dictionary<string, object> where = new Dictionary<string, object>();

                        #region 入力ＣＨＫ
                        var hl = Compile.Rate;
                        // A missing code or month shows ERROR_MSG_2026 in a message box and stops
                        // the save.
                        if (string.IsNullOrEmpty(Compile.BiCode) || string.IsNullOrEmpty(hl.ToString()) || string.IsNullOrEmpty(Compile.Sbym))
                        {
                            ETRIMP_MessageBoxWPF.Show(null, Message.ERROR_MSG_2026, ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information);
                            return;
                        }
                        // Any message left by the field commands blocks the save without a further
                        // prompt.
                        if (string.IsNullOrEmpty(SbymMessage) == false) { return; }
                        if (string.IsNullOrEmpty(BiCodeMessage) == false) { return; }
                        if (string.IsNullOrEmpty(HLMessage) == false) { return; }
                        #endregion

                        if (!IsUpd)
                        {
                            // The N format gives 32 hex digits without hyphens. An update keeps
                            // the existing Hlcode_ID.
                            Compile.Hlcode_ID = Guid.NewGuid().ToString("N");
                        }

                        where.Add(ExchangeRateTable.BI_CODE, Compile.BiCode);
                        where.Add(ExchangeRateTable.BI_NAME, Compile.BiName);
                        where.Add(ExchangeRateTable.HL, Compile.Rate);
                        where.Add(HealthCarecodeMasterrateTable.HLCODE_ID, Compile.Hlcode_ID);
                        where.Add(ExchangeRateTable.SBYM, Compile.Sbym);
                        // the rate's currency (the logic's duplicate check and insert read HLBZ)
                        where.Add(ExchangeRateTable.HLBZ, Compile.BiCode);

                        ExchangeRateDataLogic _logic = new ExchangeRateDataLogic();

                        // The logic takes a list of parameter sets. This dialog always sends
                        // exactly one, along with the fixed operation identifier, the update flag
                        // and the old keys.
                        List<Dictionary<string, object>> _listParams = new List<Dictionary<string, object>>();
                        _listParams.Add(where);
                        string _errText = "";
                        int _num = _logic.SelectionActions(_listParams, (string)"A1_01_A_0028", out _errText, IsUpd, Sb_Ym_Old, Bicode_Old);
                        ErrText = _errText;

                        // Error text from the logic keeps the dialog open with ErrText set.
                        if (string.IsNullOrEmpty(ErrText) == false)
                        {
                            return;
                        }

                        // A positive returned count closes the dialog with true, and zero or less
                        // closes it with false. When no window is passed, nothing closes.
                        if (_num > 0 && e != null)
                        {
                            e.DialogResult = true;
                        }
                        else if (e != null)
                        {
                            e.DialogResult = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are written to the console only, and the dialog stays open.
                        Console.WriteLine(ex);
                    }
                });
            }
        }
    }
}
