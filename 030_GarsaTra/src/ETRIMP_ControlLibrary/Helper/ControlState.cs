namespace ETRIMP_ControlLibrary
{
    /// <summary>
    /// The drawing state of the skinned controls (BELMETRA_Button, ETRIMP_TextBox).
    /// </summary>
    internal enum ControlState
    {
        Normal,
        Highlight,
        Focus,
        Down,
        Disabled,
    }
}
