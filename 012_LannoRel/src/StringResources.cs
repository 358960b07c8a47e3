// Written for the build: the program's string-resource classes (their .resx files are not in the
// repository). They hold no texts: every string is string.Empty and the ResourceManager finds none.
using System.Globalization;
using System.Resources;

namespace LannoRel
{
    internal static class ScreenResources
    {
        internal static string UnhandledException { get { return string.Empty; } }

        internal static string ExceptionDetail { get { return string.Empty; } }
    }

    internal static class Window_strings
    {
        internal static string OpenApplication { get { return string.Empty; } }

        internal static string NoChoiceBatch { get { return string.Empty; } }

        internal static string GroupsBy { get { return string.Empty; } }

        internal static string PrintInvoice { get { return string.Empty; } }
    }

    internal static class CustomerSystemResource
    {
        internal static string NotQualifiedSoftVersion { get { return string.Empty; } }
    }

    internal static class FparamResource
    {
        internal static string ScdzfpSucessCode { get { return string.Empty; } }

        internal static string ScdzfpSucessMore { get { return string.Empty; } }

        internal static ResourceManager ResourceManager { get; } = new EmptyResourceManager();

        private sealed class EmptyResourceManager : ResourceManager
        {
            public override string GetString(string name, CultureInfo culture)
            {
                return string.Empty;
            }
        }
    }
}
