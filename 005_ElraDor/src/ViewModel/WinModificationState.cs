/*
 * A separate type from ElraDor.ResourceDic.Windows.WinModificationState, though Modity and Add
 * have the same values, 0 and 1.
 */
namespace ElraDor.ViewModel
{
    public enum WinModificationState
    {
        Modity = 0,
        Add = 1,
    }
}
