/*
 * Colours a status text for display: any text containing "блокирован" becomes "LightCoral", and
 * everything else becomes "LightBlue".
 */
namespace DalraRex.ViewModel
{
    using System;
    using System.Linq;

    using System.Windows.Data;
    using System.Windows;

    [ValueConversion(typeof(String), typeof(String))]
    class ProcessingImportedMaterials_ColorConverterText : IValueConverter
    {
        #region IValueConverter Members

        public Object Convert(Object c, Type e, Object h, System.Globalization.CultureInfo i)
        {
            String o = c.ToString();

            // Contains is an ordinal, case-sensitive substring test. Forms such as "заблокирован"
            // or "блокирована" therefore match, while a capitalised "Блокирован" does not.
            if (((String)o).Contains("блокирован"))
            {
                return ("LightCoral");
            }
            else
            {
                return ("LightBlue");
            }
        }

        public Object ConvertBack(Object c, Type e, Object h, System.Globalization.CultureInfo i)
        {
            { return ""; }
        }

        #endregion

    }
}
