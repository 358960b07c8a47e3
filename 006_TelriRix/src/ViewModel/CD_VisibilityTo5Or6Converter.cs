/*
 * Converts a Visibility into the integer 6 when it is Visible or null, and 5 otherwise.
 * ConvertBack always throws NotSupportedException. A lazily created shared instance is exposed
 * through Instance.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace TelriRix.ViewModel
{
    [ValueConversion(typeof(Visibility), typeof(string))]
    public class CD_VisibilityTo5Or6Converter : IValueConverter
    {
        #region Fields

        /// <summary>
        /// Backing field for Instance, which stays null until the first get.
        /// </summary>
        private static CD_VisibilityTo5Or6Converter instance;

        #endregion //Fields


        #region Public Properties

        /// <summary>
        /// Gets the one and only instance of this class.
        /// </summary>
        public static CD_VisibilityTo5Or6Converter Instance
        {
            get
            {
                // Creates the instance on first access and returns that same object afterwards.
                if (instance == null)
                    instance = new CD_VisibilityTo5Or6Converter();

                return instance;
            }
        }

        #endregion //Public Properties


        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null maps to 6, the same result as Visible.
            if (value == null)
                return 6;

            // Null has already returned, so this cast always runs, and a value that is not a
            // Visibility throws InvalidCastException.
            var visibility = (value == null) ? Visibility.Collapsed : (Visibility)value;

            // Hidden and Collapsed both give 5.
            return visibility == Visibility.Visible ? 6 : 5;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion //IValueConverter Members
    }
}
