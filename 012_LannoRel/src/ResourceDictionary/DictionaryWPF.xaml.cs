/*
 * Declares a WPF window subclass whose constructor adds no setup beyond the base Window.
 */
using System.Windows;

namespace LannoRel.ResourceDictionary
{
    public class DictionaryWPF : Window
    {
        public DictionaryWPF()
        {
        }
    }
}
