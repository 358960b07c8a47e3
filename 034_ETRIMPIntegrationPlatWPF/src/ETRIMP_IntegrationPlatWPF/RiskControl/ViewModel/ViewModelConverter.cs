/*
 * Supplies WPF binding converters for the risk-control views. One builds a statistics user control
 * by reflection from a two-element string array: it looks up the second element in
 * GlobalModel.EntityToUIName and derives a view type name from the first. The others map status
 * strings to brushes, mostly blue #FF286AFF versus black, and StringToBrushConverter3 adds dark
 * gray and red cases. No converter holds fields, and each is one-way, since ConvertBack returns
 * null or Binding.DoNothing. Each brush converter coerces its input with value + "", so null is
 * treated as an empty string.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System.Windows.Media;
using System.Reflection;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class StringToStatisticsUIConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            UserControl uc = null;
            DependencyObject par = null;
            if (value != null)
            {
                string[] vv = value as string[];
                // An array with fewer than two elements yields an empty string instead of a
                // control, so the bound content shows nothing.
                if (vv.Count() < 2)
                {
                    return string.Empty;
                }
                // Only an entry whose key equals vv[1] counts. When one matches, the first match's
                // value becomes the suffix of the type name.
                var kv = GlobalModel.EntityToUIName.Where(pair => vv[1].Equals(pair.Key));

                if (kv.Count() > 0)
                {
                    Assembly asm = Assembly.GetExecutingAssembly();

                    // The type name is built as "ETRIMP_IntegrationPlatWPF.RiskControl.View." + vv[0] without its
                    // last 9 characters + "StatisticsUI" + the mapped UI name. For example, a
                    // 14-character vv[0] keeps only its first 5 characters, so the view class must
                    // be named to match that pattern.
                    string uiName = "ETRIMP_IntegrationPlatWPF.RiskControl.View." + vv[0].Substring(0, vv[0].Length - 9) + "StatisticsUI" + kv.First().Value;

                    // Assembly.CreateInstance uses the parameterless constructor and returns null
                    // when no type has that name. The as-cast also gives null for a type that is
                    // not a UserControl.
                    uc = asm.CreateInstance(uiName) as UserControl;

                    if (uc != null)
                    {
                        par = (DependencyObject)uc.Parent;
                        // A WPF element can have only one logical parent, so any existing host's
                        // Content is cleared before the control is handed to the binding.
                        if (par != null)
                        {
                            par.SetValue(UserControl.ContentProperty, null);
                        }
                    }
                }

                // The result is null when no mapping matched or the instance could not be created.
                return uc;
            }
            return null;
        }

        /// <summary>
        /// One-way: nothing is written back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class StringToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Concatenating with "" turns null into "", so null falls to the black branch.
            string newValue = (string)(value + "");
            if (newValue.Equals("1"))
            {
                return new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF286AFF"));
            }
            else
            {
                return new SolidColorBrush(System.Windows.Media.Colors.Black);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // DoNothing leaves the source value untouched.
            return System.Windows.Data.Binding.DoNothing;
        }
    }

    public class StringToBrushConverter2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // "1" and "0" both give the same blue. Any other string, including null or empty,
            // gives black.
            string newValue = (string)(value + "");
            if (newValue.Equals("1"))
            {
                return new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF286AFF"));
            }
            else if (newValue.Equals("0"))
            {
                return new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF286AFF"));
            }
            else
            {
                // Brushes.Black is a shared frozen instance, unlike the new brushes returned
                // above.
                return (System.Windows.Media.Brushes.Black);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.Data.Binding.DoNothing;
        }
    }

    public class StringToBrushConverter4 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The branches are tested in order. "1", any string containing "#" or "[", empty or
            // null, and "0" all give blue, while anything else, such as "2", gives black.
            string newValue = (string)(value + "");
            if (newValue.Equals("1"))
            {
                return new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF286AFF"));
            }
            else if (newValue.Contains("#"))
            {
                return new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF286AFF"));
            }
            else if (string.IsNullOrEmpty(newValue))
            {
                return new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF286AFF"));
            }
            else if (newValue.Equals("0"))
            {
                return new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF286AFF"));
            }
            else if (newValue.Contains("["))
            {
                return new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF286AFF"));
            }
            else
            {
                return new SolidColorBrush(Colors.Black);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.Data.Binding.DoNothing;
        }
    }

    public class StringToBrushConverter3 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Order matters here. For example, "#FF666666" matches the red branch before the
            // general "#" check, so it is not blue. All comparisons are case-sensitive.
            string newValue = (string)(value + "");
            if (newValue.Equals("1"))
            {
                return (new BrushConverter()).ConvertFromString("#FF286AFF");
            }
            else if (newValue.Equals("0"))
            {
                // "0" maps to opaque black through the same BrushConverter path as blue.
                return (new BrushConverter()).ConvertFromString("#FF000000");
            }
            else if (newValue.Equals("indianred") || newValue.Equals("tomato"))
            {
                // "indianred" and "tomato" are both shown as dark gray.
                return new SolidColorBrush(Colors.DarkGray);
            }
            else if (string.IsNullOrEmpty(newValue) || newValue.Equals("red") || newValue.Equals("#FF666666"))
            {
                // Empty, null, "red" and "#FF666666" give the red #FFDE4343.
                return (new BrushConverter()).ConvertFromString("#FFDE4343");
            }
            else if (newValue.Contains("#"))
            {
                return (new BrushConverter()).ConvertFromString("#FF286AFF");
            }
            else
            {
                // An unmatched value such as "Red" returns DoNothing, so the target keeps its
                // current brush.
                return System.Windows.Data.Binding.DoNothing;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.Data.Binding.DoNothing;
        }
    }
}
