namespace ElraDor.Model
{
    /// <summary>
    /// The message a window sends (through ObservableObject.WindowSwitcher) to switch another window to a tab.
    /// </summary>
    public class TabNameAndConditionParameter
    {
        /// <summary>
        /// The tab (left menu tag) to switch to.
        /// </summary>
        public string TabName { get; set; }
    }
}
