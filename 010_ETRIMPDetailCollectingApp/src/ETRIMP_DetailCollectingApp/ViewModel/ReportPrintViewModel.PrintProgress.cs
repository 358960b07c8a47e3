/*
 * Marks the print entry at idx complete and sets the next entry to waiting, if it has data rows.
 */
using ETRIMP_DetailCollectingApp.Model;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ReportPrintViewModel : ElraDor.Helper.ObservableObject
    {
        void UpdatePrintProgress(int idx)
        {
            PrintCollection[idx].PrintShowCurrentProgress = ShowCurrentProgress.Complete;
            // The last entry has no successor, so this guard keeps idx + 1 in range.
            if (idx < PrintCollection.Count - 1)
                if (PrintCollection[idx + 1].PrintDataRowsCount > 0)
                    PrintCollection[idx + 1].PrintShowCurrentProgress = ShowCurrentProgress.Wait;
        }
    }
}
