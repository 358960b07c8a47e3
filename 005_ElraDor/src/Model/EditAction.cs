/*
 * Names the three kinds of edit, numbered 0 to 2: add, modify and delete.
 */
namespace ElraDor.Model
{
    public enum EditAction
    {
        Add = 0,
        Modify = 1,
        Delete = 2,
    }
}
