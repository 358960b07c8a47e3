// Stand-in for the System.Windows.Interactivity library (Blend SDK), which no registry here serves:
// the XML namespace XAML uses for it.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/expression/2010/interactivity", "i")]
