/*
 * Lets the user pick a feedback file in an open-file dialog and stores the chosen path in
 * FilePath.
 */
using System.Windows.Forms;
using ElraDor.Helper;


namespace DalraRex.ViewModel
{
	//
	//---反馈税款发票流入企业台账表------//
	//
	public partial class TradeFeedbackViewModel : ObservableObject
	{
		/// <summary>
		/// 选择反馈文件并记录文件路径
		/// </summary>
		public void ReadInAuditingFeedbackDirectory()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			// Cancelling or closing the dialog leaves FilePath unchanged.
			if (dialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			this.FilePath = dialog.FileName;
		}
	}
}
