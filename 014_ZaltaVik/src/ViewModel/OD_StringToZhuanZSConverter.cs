/*
 * Converts a bound value for a WPF binding by comparing its text to fixed codes, and the converter
 * parameter chooses the mode: pass a recognised code through as a string, or map two codes to true
 * and false.
 */
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ZaltaVik.ViewModel
{
    [ValueConversion(typeof(Boolean), typeof(Visibility))]
    public class OD_StringToZhuanZSConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or a null parameter gives null.
            if (value != null && parameter != null)
            {
                // The Equals comparisons here are ordinal and case-sensitive.
                if (parameter.ToString().Equals("PARAM_VALUE_1"))
                {
                    string _Val = value.ToString();
                    if (_Val.Equals("TYPE_CODE_1"))
                        return "TYPE_CODE_1";
                    if (_Val.Equals("TYPE_CODE_2"))
                        return "TYPE_CODE_2";
                    if (_Val.Equals("TYPE_CODE_3"))
                        return "TYPE_CODE_3";
                    // In the first mode, any unrecognised text gives null.
                    return null;
                }

                // In this mode, TYPE_CODE_3 and any other text fall through to the final null.
                if (parameter.ToString().Equals("PARAM_VALUE_2"))
                {
                    string _Val = value.ToString();
                    if (_Val.Equals("TYPE_CODE_1"))
                        return true;
                    if (_Val.Equals("TYPE_CODE_2"))
                        return false;
                }
            }

            // This is also reached for any parameter other than the two recognised ones.
            return null;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back always gives an empty string, whatever the input.
            return "";
        }
    }
}
