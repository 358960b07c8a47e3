/*
 * Holds plain data rows. Ledger carries string, boolean and decimal columns for one record and
 * derives a status label from pp_flag. Through INotifyPropertyChanged it reports changes only for
 * its Selected property. YwNo and LdlpNo each pair a single string with an IsChecked flag and
 * raise no notifications.
 */
namespace Entities.MatchingDocuments
{
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    using MatchingDocuments.Annotations;

    /// <summary>
    /// Every property except Selected is an auto-property or a derived getter, so a binding sees
    /// new values for those only when it re-reads the object, not when they are set.
    /// </summary>
    public class Ledger : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing store for Selected; writing this field directly skips the change notification.
        /// </summary>
        bool selected;
        public string ledger_ID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public bool sx_flag { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string yw_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public decimal qnt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public decimal amt { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string bgd_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string zyfp_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string sz { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string pp_flag { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string DeclarationNo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string Num { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string MCK_ID { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string YbylId { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string DataErrorInfo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        // Columns of etrimp_zm_source that the self-run check's ledger step (034 ForeignTradeAutotrophyViewModel) counts:
        // 港口现场核对单编号, 监管证编号, 申请外汇外贸编码.
        public string gkxcdhdbh { get; set; }
        public string jgzbh { get; set; }
        public string sqwxwmbm { get; set; }
        /// <summary>
        /// Only the exact value "A" gives the first label; null, empty, "a" or any other text gives
        /// the second. Setting pp_flag raises no event for PpStr, so a bound label keeps its old
        /// text until it is re-read.
        /// </summary>
        public string PpStr { [MethodImpl(MethodImplOptions.NoInlining)] get { if (pp_flag == "A") { return "匹配完成"; } return "未匹配"; } }
        /// <summary>
        /// Raises PropertyChanged on every set, even when the new value equals the old one.
        /// </summary>
        public bool Selected { [MethodImpl(MethodImplOptions.NoInlining)] get { return selected; } [MethodImpl(MethodImplOptions.NoInlining)] set { selected = value; this.NotifyPropertyChanged("Selected"); } }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the handler to a local first, so a subscriber that removes itself between the
        /// null check and the call cannot cause a NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName) { var changed = PropertyChanged; if (changed != null) { changed(this, new PropertyChangedEventArgs(propertyName)); } }
    }

    /// <summary>
    /// Checkable entry for one yw_no value; changes to IsChecked are not announced to bindings.
    /// </summary>
    public class YwNo
    {
        public bool IsChecked { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string yw_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }

    /// <summary>
    /// Same shape as YwNo, holding an ldlp_no value instead.
    /// </summary>
    public class LdlpNo
    {
        public bool IsChecked { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string ldlp_no { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
