namespace ElraDor.WPFWindow
{
    /// <summary>
    /// The lower-right notice of a feedback read-in (016 ReadInFeedBackViewModel.Reader), hosting
    /// LowerRightReadInMsgViewModel: the lower-right message window with its slide-in and
    /// auto-close.
    /// </summary>
    public class WinLowerRightReadInMsg : WinLowerRightMsg
    {
        public WinLowerRightReadInMsg(bool isAutoClose = true) : base(isAutoClose)
        {
        }
    }
}
