namespace ElraDor
{
    /// <summary>
    /// Stand-in for the constant table (messages, SQL texts, setting keys, paths) that the option
    /// screen names but the repository lacks. Nothing in the repository shows the values: it holds
    /// no texts, every constant is string.Empty.
    /// </summary>
    public static class ConstantString
    {
        public const string DefaultFind = "";
        public const string IniProfileMainInterfaceUpdateSwitch = "";
        public const string InnerXmlPath = "";
        public const string IntQ = "";
        public const string MessageImprovedCustomsDeclarationSystem = "";
        public const string OutsourceDeclaration = "";
        public const string SelectLocalFactoryIdSql = "";
        public const string SelectMaxVerionSql = "";
        public const string Valuea = "";
        public const string XmlNotExisting = "";
    }
}
