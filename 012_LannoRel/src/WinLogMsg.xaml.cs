using System.Windows;

namespace LannoRel
{
    /// <summary>
    /// Written for the build: the log-message window the invoice download shows when a step fails
    /// (title, kind, message); its XAML is absent from the repository.
    /// </summary>
    public partial class WinLogMsg : Window
    {
        public WinLogMsg(string title, string kind, string message)
        {
            InitializeComponent();
            Title = title;
            Tag = kind;
            MessageText.Text = message;
        }
    }
}
