/*
 * Turns a type code into a display label for one-way bindings: SA and SC each map to a fixed
 * label, and null or any other code yields an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;




namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public class YWLXToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string str = value + "";
            if (str.Equals("SA"))
            {
                return "货交";
            }
            else if(str.Equals("SC"))
            {
                return "废液";
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
