// Test-run stand-in for the WPF assembly PresentationFramework, which Mono does not have. It holds only the WPF
// types that the invoice program's tested view models name in their fields, bases and constructors, so that the
// tests can load those classes under Mono. It is copied beside the tests only; the program builds against the
// real framework assembly.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class Window
    {
    }
}
