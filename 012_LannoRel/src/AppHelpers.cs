// Written for the build: the language-pack and window-state helpers (AppUtils, AppStateManager)
// that the converter and the template-download window name. The language pack is not in the
// repository: its lookups return string.Empty and Init leaves the window's texts as they are.
using System.Windows;

namespace LannoRel
{
    internal static class AppUtils
    {
        internal static string GetLanguageReplaceValue(string key)
        {
            return string.Empty;
        }

        internal static string GetLanguageValueString(int id)
        {
            return string.Empty;
        }

        internal static void Init(Window window)
        {
        }
    }

    internal sealed class AppStateManager
    {
        private static readonly AppStateManager instance = new AppStateManager();

        internal static AppStateManager Instance()
        {
            return instance;
        }

        /// <summary>
        /// A window opened from a function screen stays above it.
        /// </summary>
        internal void SetTopMostWithInFunction(Window window)
        {
            window.Topmost = true;
        }
    }
}
