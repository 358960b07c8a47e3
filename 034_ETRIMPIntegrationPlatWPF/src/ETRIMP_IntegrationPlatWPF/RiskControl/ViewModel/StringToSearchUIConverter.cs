/*
 * Follows the same lookup as StringToDesktopUIConverter without its fallback: the second string
 * picks a mapped name from GlobalModel.EntityToUIName, and that name is appended to the trimmed
 * first string to form the UserControl type created by reflection.
 */
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class StringToSearchUIConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (null == value) return null;
            var routedValue = value as string[];
            // A null input gives null, fewer than two elements give an empty string, and an
            // unknown key gives null.
            if (routedValue.Count() < 2) return string.Empty;
            var assembly = Assembly.GetExecutingAssembly();
            var matches = GlobalModel.EntityToUIName.Where(o => routedValue[1].Equals(o.Key));
            if (matches.Count() <= 0) return null;
            // With a 15-character first element, its first 6 characters followed by the mapped
            // value form the type name.
            var viewName = string.Concat("", routedValue[0].Substring(0, routedValue[0].Length - 9), "", matches.First().Value);
            var viewObj = assembly.CreateInstance(viewName) as UserControl;
            if (null != viewObj)
            {
                var parent = viewObj.Parent;
                // The control is released from any previous host so the binding target can display
                // it.
                if (null != parent) parent.SetValue(ContentControl.ContentProperty, null);
            }
            return viewObj;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) { return null; }
    }
}
