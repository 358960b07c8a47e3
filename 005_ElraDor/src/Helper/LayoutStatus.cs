// The work states a view model reports through ObservableObject.UpdateStatus (014's feedback read-in names Busy and
// CompletedError); written from those callers.
namespace ElraDor.Helper
{
    public enum LayoutStatus
    {
        Idle,
        Busy,
        Completed,
        CompletedError
    }
}
