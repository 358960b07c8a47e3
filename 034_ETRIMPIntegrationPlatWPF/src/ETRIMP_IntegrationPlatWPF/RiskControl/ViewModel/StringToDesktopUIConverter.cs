/*
 * Turns a binding's string array into a new UserControl created by reflection from the running
 * assembly. The second element is a key into GlobalModel.EntityToUIName, and the mapped value is
 * appended to the trimmed first element to form the type name. If no control results, the trimmed
 * first element is tried as the key instead. ConvertBack always returns null.
 */
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class StringToDesktopUIConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (null == value) return null;
            var routedValue = value as string[];
            if (routedValue.Count() < 2) return string.Empty;
            var assembly = Assembly.GetExecutingAssembly();
            var matches = GlobalModel.EntityToUIName.Where(o => routedValue[1].Equals(o.Key));
            // Trimming keeps all but the last nine characters, so a 20-character element leaves
            // its first 11. This runs before the match check, even when the method then returns
            // null.
            var entityName = routedValue[0].Substring(0, routedValue[0].Length - 9);
            if (matches.Count() <= 0) return null;
            // CreateInstance returns null when no such type exists, and the cast gives null for a
            // non-UserControl, so both cases reach the fallback.
            var viewObj = assembly.CreateInstance(string.Concat("", entityName, "", matches.First().Value)) as UserControl;
            if (null == viewObj)
            {
                var fallbackMatches = GlobalModel.EntityToUIName.Where(o => o.Key.Equals(entityName + "")).ToList();
                if (fallbackMatches.Count > 0) viewObj = assembly.CreateInstance(string.Concat("", entityName, "", fallbackMatches.First().Value)) as UserControl;
            }
            if (null != viewObj)
            {
                var parent = viewObj.Parent;
                // Clearing the parent's Content detaches the control from its old host before the
                // binding target uses it.
                if (null != parent) parent.SetValue(ContentControl.ContentProperty, null);
            }
            return viewObj;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) { return null; }
    }
}
