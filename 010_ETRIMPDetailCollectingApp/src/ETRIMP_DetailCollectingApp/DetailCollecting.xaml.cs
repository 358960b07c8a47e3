/*
 * Code-behind for a MetroWindow that handles its own dragging, closing, maximize/restore and
 * minimize, swapping the maximize button's image to match. On load it gives the DCollecting
 * element a new DetailCollectingViewModel as its DataContext. On tab switches it re-measures
 * DataGridOne.
 */
using DetailEntities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_DetailCollectingApp.ViewModel;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_InterfaceClassLibraryLogic.Common;
using MahApps.Metro.Controls;
using Microsoft.Reporting.WinForms;
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace ETRIMP_DetailCollectingApp
{
	/// <summary>
	/// DetailCollecting.xaml 的交互逻辑
	/// </summary>
	public partial class DetailCollecting : MetroWindow
	{
		public DetailCollecting()
		{

			InitializeComponent();


			
		}

		private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// DragMove requires the left mouse button to be down, which holds because this runs on
			// MouseLeftButtonDown.
			this.DragMove();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void BtnMax_Click(object sender, RoutedEventArgs e)
		{
			if (this.WindowState == System.Windows.WindowState.Normal)
			{
				this.WindowState = System.Windows.WindowState.Maximized;
				BtnMaxImg.Source = new BitmapImage(new Uri("Image/2.png", UriKind.Relative));
			}
			else {
				this.WindowState = System.Windows.WindowState.Normal;
				BtnMaxImg.Source = new BitmapImage(new Uri("Image/1.png", UriKind.Relative));
			}
			
		}

		private void BtnLeftResourceMinimize_Click(object sender, RoutedEventArgs e)
		{

			this.WindowState = System.Windows.WindowState.Minimized;

		}

		/// <summary>
		/// 加载
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Each Loaded event builds a fresh view model, so earlier bound state is not kept.
			DCollecting.DataContext = new DetailCollectingViewModel();
		}	

		private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// SelectionChanged bubbles up from child selectors, so exactly one added and one
			// removed item, with a TabItem added, picks out a real tab switch.
			if(e.AddedItems.Count==1&&e.RemovedItems.Count==1)
			{
			if(e.AddedItems[0] is TabItem)
				{
					DataGridOne.Measure(new Size(20, 20));
				}
			}
		}
	}
}
