/*
 * Builds a search-mode caption from a set of bound flags and a parameter that picks either the
 * "SearchByName" wording or the other one. The first value that is true, or is not a bool at all,
 * chooses the caption by its position. Positions 2 and 4 are passed over, so the scan keeps
 * looking beyond them.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;

namespace DalraRex.ViewModel
{
    [ValueConversion(typeof(bool), typeof(String))]
    public class ProcessingImportedMaterials_RadioButtonToStringMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values,
   Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null)
            {
                return string.Empty;
            }
            // Example: values {false, false, true, true} skip index 2 and stop at index 3. That
            // returns "" for "SearchByName" and the index-3 string otherwise. All-false values
            // reach the final "".
            for (int count = 0; count < values.Count(); count++)
            {
                // A non-bool entry, such as null or an unset binding value, counts as selected and
                // stops the scan at its own position.
                if (!(values[count] is bool) || (bool)values[count])
                {
                    int index = count;

                    switch (index)
                    {
                        case 0:
                            // The parameter must not be null here, because Equals is called on it.
                            // Any value other than the exact string "SearchByName" selects the
                            // second wording.
                            if (parameter.Equals("SearchByName"))
                                return ("По объекту учета");
                            return ("По номеру зоны");
                        case 1:
                            if (parameter.Equals("SearchByName"))
                                return ("Прямой поиск");
                            return "";
                        case 2:
                        case 4:
                            continue;
                        case 3:
                            if (parameter.Equals("SearchByName"))
                                return "";
                            return ("<нечитаемая строка 1>");
                        case 5:
                            if (parameter.Equals("SearchByName"))
                                return ("<нечитаемая строка 2>");
                            return ("<нечитаемая строка 3>");
                        // Positions past 5 return an empty caption instead of scanning further.
                        default:
                            return "";
                    }
                }
            }
            return ("");
        }
        public object[] ConvertBack(object value,
                Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
