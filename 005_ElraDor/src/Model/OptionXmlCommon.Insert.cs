namespace ElraDor.Model
{
    public partial class OptionXmlCommon
    {
        /// <summary>
        /// Saves one check item's value in the option file (TelriRix ExportAgentProveConfirmVM.GridEditingAndCmname saves each
        /// check item's tick under its name): a CheckItem node keyed by name, read back by ReadBoolValue.
        /// </summary>
        public void Insert(string name, string value)
        {
            WriteValue("CheckItem", name, value);
        }
    }
}
