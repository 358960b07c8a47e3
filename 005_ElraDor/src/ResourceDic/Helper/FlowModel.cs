/*
 * Three change modes, numbered 0, 1 and 2 in the order they are declared.
 */
namespace ElraDor.ResourceDic.Helper
{
    public enum FlowModel
    {
        ChangeAfter = 0,
        ChangeCurrentOnly = 1,
        ChangeAll = 2,
    }
}
