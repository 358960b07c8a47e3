namespace ETRIMP_ControlLibrary
{
    /// <summary>
    /// What ETRIMP_TextBox lets the user type: anything, a decimal number or a whole number.
    /// </summary>
    public enum ControlInputStyle
    {
        Default,
        Decimal,
        Int,
    }
}
