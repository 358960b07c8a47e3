/*
 * Code-behind whose constructor only builds its XAML-defined content.
 */
#pragma warning disable CA1416

namespace LannoRel;

/// <summary>
/// WPF_DownloadInfo.xaml 的交互逻辑
/// </summary>
public partial class WPF_DownloadInfo
{
    public WPF_DownloadInfo()
    {
        InitializeComponent();

    }

}
