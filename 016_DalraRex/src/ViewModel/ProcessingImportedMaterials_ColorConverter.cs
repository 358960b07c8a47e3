/*
 * Maps an inspection text to a colour name for a binding. An exact match of "защитный расширенный
 * досмотр" gives "LightGreen", and two other exact phrases give "LightCoral". Every other text
 * gives "LightBlue".
 */
namespace DalraRex.ViewModel
{
    using System;

    using System.Windows.Data;
    using System.Windows;

    [ValueConversion(typeof(String), typeof(String))]
    class ProcessingImportedMaterials_ColorConverter : IValueConverter
    {
        #region IValueConverter Members

        public Object Convert(Object c, Type e, Object h, System.Globalization.CultureInfo i)
        {
            // The value must not be null, since ToString is called on it directly. The comparisons
            // below are exact and case-sensitive, so an extra space or a capital letter falls
            // through to "LightBlue".
            String o = c.ToString();
            if (((String)o) == ("защитный расширенный досмотр"))
            {
                return ("LightGreen");
            }

            else if (((String)o) == ("досмотр в полном объеме"))
            {
                return ("LightCoral");
            }

            else if (((String)o) == ("<нечитаемая строка>"))
            {
                return ("LightCoral");
            }

            return ("LightBlue");
        }

        /// <summary>
        /// Converting back returns an empty string whatever the input.
        /// </summary>
        public Object ConvertBack(Object c, Type e, Object h, System.Globalization.CultureInfo i)
        {
            { return ""; }
        }

        #endregion

    }
}
