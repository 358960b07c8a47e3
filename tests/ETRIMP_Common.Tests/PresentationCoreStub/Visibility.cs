// Test-run stand-in for the WPF assembly PresentationCore, which Mono does not have. It holds
// System.Windows.Visibility, the PresentationCore type that ETRIMP_Common's static state
// (GlobalSystemParam) is laid out with, so that the tests can load that class under Mono, and (each in
// its own file) the few other PresentationCore types the tested code names. Every test project copies it
// beside itself (with the PresentationFramework stand-in in tests/ETRIMP_IntegrationPlatWPF.Tests);
// the programs build against the real framework assembly.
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
