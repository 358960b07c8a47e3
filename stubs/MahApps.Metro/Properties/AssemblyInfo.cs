// Stand-in for the MahApps.Metro library, which no registry here serves: assembly attributes.
// The XAML of this suite names the controls through the metro XML namespace, so it is mapped here;
// the default styles of the stand-in controls sit in Themes/Generic.xaml.
using System.Windows;
using System.Windows.Markup;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsPrefix("http://metro.mahapps.com/winfx/xaml/controls", "Controls")]
