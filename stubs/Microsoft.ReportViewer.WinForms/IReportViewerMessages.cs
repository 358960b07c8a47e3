// Stand-in for Microsoft.Reporting.WinForms (Microsoft ReportViewer, not served here): the
// interfaces through which a program supplies the viewer's user-interface texts. Members are the
// ones the suite's message class (030 ReportViewerMessagesZhcn) implements.
namespace Microsoft.Reporting.WinForms
{
    public interface IReportViewerMessages
    {
        string BackButtonToolTip { get; }
        string BackMenuItemText { get; }
        string ChangeCredentialsText { get; }
        string CurrentPageTextBoxToolTip { get; }
        string DocumentMapButtonToolTip { get; }
        string DocumentMapMenuItemText { get; }
        string ExportButtonToolTip { get; }
        string ExportMenuItemText { get; }
        string FalseValueText { get; }
        string FindButtonText { get; }
        string FindButtonToolTip { get; }
        string FindNextButtonText { get; }
        string FindNextButtonToolTip { get; }
        string FirstPageButtonToolTip { get; }
        string LastPageButtonToolTip { get; }
        string NextPageButtonToolTip { get; }
        string NoMoreMatches { get; }
        string NullCheckBoxText { get; }
        string NullCheckBoxToolTip { get; }
        string NullValueText { get; }
        string PageOf { get; }
        string PageSetupButtonToolTip { get; }
        string PageSetupMenuItemText { get; }
        string ParameterAreaButtonToolTip { get; }
        string PasswordPrompt { get; }
        string PreviousPageButtonToolTip { get; }
        string PrintButtonToolTip { get; }
        string PrintLayoutButtonToolTip { get; }
        string PrintLayoutMenuItemText { get; }
        string PrintMenuItemText { get; }
        string ProgressText { get; }
        string RefreshButtonToolTip { get; }
        string RefreshMenuItemText { get; }
        string SearchTextBoxToolTip { get; }
        string SelectAValue { get; }
        string SelectAll { get; }
        string StopButtonToolTip { get; }
        string StopMenuItemText { get; }
        string TextNotFound { get; }
        string TotalPagesToolTip { get; }
        string TrueValueText { get; }
        string UserNamePrompt { get; }
        string ViewReportButtonText { get; }
        string ViewReportButtonToolTip { get; }
        string ZoomControlToolTip { get; }
        string ZoomMenuItemText { get; }
        string ZoomToPageWidth { get; }
        string ZoomToWholePage { get; }
    }

    public interface IReportViewerMessages2 : IReportViewerMessages
    {
        string AllFilesFilter { get; }
        string CredentialMissingUserNameError(string dataSourcePrompt);
        string DateToolTip { get; }
        string ExportErrorTitle { get; }
        string FloatToolTip { get; }
        string GetLocalizedNameForRenderingExtension(string format);
        string HyperlinkErrorTitle { get; }
        string IntToolTip { get; }
        string MessageBoxTitle { get; }
        string ParameterMissingSelectionError(string parameterPrompt);
        string ParameterMissingValueError(string parameterPrompt);
        string ProcessingStopped { get; }
        string PromptAreaErrorTitle { get; }
        string StringToolTip { get; }
    }

    public interface IReportViewerMessages3 : IReportViewerMessages2
    {
        string CancelLinkText { get; }
        string ExportDialogCancelButton { get; }
        string ExportDialogStatusText { get; }
        string ExportDialogTitle { get; }
        string FalseBooleanToolTip { get; }
        string TotalPages(int pageCount, PageCountMode pageCountMode);
        string TrueBooleanToolTip { get; }
    }
}
