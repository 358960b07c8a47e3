namespace DalraRex
{
    /// <summary>
    /// Input patterns the validation rules (ViewModel/UserDefinedRule.cs) check entered text against.
    /// </summary>
    public static class DefinedCommonClass
    {
        /// <summary>Digits only.</summary>
        public const string RegularNumberPom = "^[0-9]+$";
        /// <summary>Net weight: digits and letters.</summary>
        public const string RegularNumberOrCharNetWeight = "^[0-9A-Za-z]+$";
        /// <summary>A positive whole or decimal number.</summary>
        public const string RegularNumberOrDecimalsPositive = "^[0-9]+(\\.[0-9]+)?$";
    }

    /// <summary>
    /// Report names the print options screen (ViewModel/PrintingOptionsVM.cs) prints by; the others it names inline (ICS_Status_SB, _CK, _JK, _FK).
    /// </summary>
    public static class ReportName
    {
        public const string BaReportName = "ICS_Status_BA";
    }
}
