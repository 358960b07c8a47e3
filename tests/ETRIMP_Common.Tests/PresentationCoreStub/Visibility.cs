// Test-run stand-in for the WPF assembly PresentationCore, which Mono does not have. It holds only
// System.Windows.Visibility, the one PresentationCore type that ETRIMP_Common's static state
// (GlobalSystemParam) is laid out with, so that the tests can load that class under Mono.
// It is copied beside the tests only; the programs build against the real framework assembly.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public enum Visibility
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }
}
