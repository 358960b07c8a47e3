using System.Windows;

namespace DalraRex
{
    /// <summary>
    /// The application Program.Main runs once the start check has passed; its StartupUri opens MainWindow.
    /// </summary>
    public partial class App : Application
    {
    }
}
