using System;
using System.Windows;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using Entities.YCSBEntities;
using TalviFen;

namespace DalraRex
{
    /// <summary>The message box the trade feedback calls (TradeFeedbackViewModel.WindowHandlers): text, caption, icon.</summary>
    public static class MessageBoxWPF
    {
        public static bool? Show(string text, string caption, MessageBoxIcon icon)
        {
            return ETRIMP_MessageBoxWPF.Show(null, text, ETRIMP_MessageBoxCaption.系统提示,
                icon == MessageBoxIcon.Error ? ETRIMP_MessageBoxIcon.Error : icon == MessageBoxIcon.Warning ? ETRIMP_MessageBoxIcon.Warning : ETRIMP_MessageBoxIcon.Information);
        }
    }

    /// <summary>Icons of MessageBoxWPF.</summary>
    public enum MessageBoxIcon { Information, Warning, Error }

    /// <summary>The trade feedback's small status window (the verify command): it shows the feedback view model.</summary>
    public static class TradeFeedbackWin
    {
        public class TradeFeedbackSmallWin : Window
        {
            public TradeFeedbackSmallWin(object viewModel)
            {
                DataContext = viewModel;
                SizeToContent = SizeToContent.WidthAndHeight;
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            public void ShowStatus()
            {
                Owner = Application.Current.Windows.Count > 0 ? Application.Current.MainWindow : null;
                Show();
            }
        }
    }

    /// <summary>The latest feedback dispatch the trade feedback shows (TradeFeedbackViewModel.LoadData).</summary>
    public class FeedBackDispatch
    {
        public string SEND_UNIT_INSIDE_NO { get; set; }
        public string DISPATCH_ID { get; set; }
        public string INSIDE_NO { get; set; }
    }

    public static class TradeFeedbackExtensions
    {
        /// <summary>The latest feedback record (YCSB_YZQ_RECORD) as the screen shows it: its business type, month and
        /// file (null when there is none).</summary>
        public static FeedBackDispatch GetFeedBackData(this YZQFeedbackLogic logic)
        {
            YZQRecordInfo record = logic.QueryLatestYzqRecord();
            if (record == null) return null;
            return new FeedBackDispatch { SEND_UNIT_INSIDE_NO = record.ywlx, DISPATCH_ID = record.sb_ym, INSIDE_NO = record.filename };
        }

        /// <summary>Shows the corner notice with the view model over the owner.</summary>
        public static void Show(this WinLowerRightMsg window, LowerRightMsgViewModel viewModel, Window owner)
        {
            window.DataContext = viewModel;
            if (owner != null && owner.IsLoaded) window.Owner = owner;
            window.Show();
        }
    }
}
