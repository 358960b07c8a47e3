/*
 * Window modes with many alias names. Every alias equals one of the four base values, so aliases
 * compare equal to their base.
 */
namespace ElraDor.ResourceDic.Windows
{
    public enum WinModificationState
    {
        Modity = 0,
        Add = 1,
        View = 2,
        OnlyView = 3,
        /// <summary>
        /// Unknown is -1, so the default value of this type (0) is Modity, not Unknown.
        /// </summary>
        Unknown = -1,
        Modify = Modity,
        Motify = Modity,
        Modification = Modity,
        ModifyInfo = Modity,
        Edit = Modity,
        Update = Modity,
        修改 = Modity,
        Addition = Add,
        Insert = Add,
        New = Add,
        IsView = View,
        ReadOnly = View,
        read = View,
    }
}
