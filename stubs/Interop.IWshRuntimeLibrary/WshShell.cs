// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary: WshShell, WshShellClass,
// IWshShortcut). The host is not rebuilt: a shortcut object keeps the settings given to it, and
// saving it throws a COMException saying that Windows Script Host is not present, so no .lnk file
// is written.
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        /// <summary>A shortcut (IWshShortcut) for the .lnk path; nothing is written until Save.</summary>
        object CreateShortcut(string PathLink);
    }

    public interface IWshShortcut
    {
        string FullName { get; }

        string TargetPath { get; set; }

        int WindowStyle { get; set; }

        void Save();
    }

    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }

        private sealed class WshShortcut : IWshShortcut
        {
            /// <summary>REGDB_E_CLASSNOTREG: the host's shell object is not registered here.</summary>
            private const int ClassNotRegistered = unchecked((int)0x80040154);

            internal WshShortcut(string fullName)
            {
                FullName = fullName;
            }

            public string FullName { get; private set; }

            public string TargetPath { get; set; }

            public int WindowStyle { get; set; }

            public void Save()
            {
                throw new COMException("Windows Script Host is not present on this machine; the shortcut '" + FullName + "' was not created.", ClassNotRegistered);
            }
        }
    }
}
