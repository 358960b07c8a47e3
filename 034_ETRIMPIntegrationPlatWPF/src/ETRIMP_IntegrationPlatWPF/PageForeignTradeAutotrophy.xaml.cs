/*
 * A user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
	public partial class PageForeignTradeAutotrophy : UserControl
	{
		public PageForeignTradeAutotrophy()
		{
            InitializeComponent();
        }
	}
}
