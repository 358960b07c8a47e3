/*
 * Supplies fixed English captions, tooltips and messages that a WinForms ReportViewer shows in its
 * toolbar, context menu, export dialog, parameter prompt area and credential prompts. Every member
 * is an explicit interface implementation that returns a literal, so the class keeps no state and
 * each read gives the same string whatever the call order. Only IReportViewerMessages3 is
 * declared, so the members of IReportViewerMessages and IReportViewerMessages2 come in through its
 * inheritance chain. The prefix on each member, not the region it sits in, decides which interface
 * it fulfils. The members that return null leave that text to the viewer's built-in default.
 */
using Microsoft.Reporting.WinForms;

namespace ETRIMP_ControlLibrary
{
    /// <summary>
    /// Because every member is explicit, none of these strings can be read from a variable typed as
    /// this class; callers must cast to one of the three interface types, which is how the viewer
    /// reads them through its Messages property.
    /// </summary>
    public class ReportViewerMessagesZhcn : IReportViewerMessages3
    {
        #region IReportViewerMessages Members

        string IReportViewerMessages.BackButtonToolTip
        {
            get { return "Back"; }
        }

        string IReportViewerMessages.CurrentPageTextBoxToolTip
        {
            get { return "Current page"; }
        }

        string IReportViewerMessages.DocumentMapButtonToolTip
        {
            get { return "Document Map"; }
        }

        string IReportViewerMessages.ExportButtonToolTip
        {
            get { return "Export"; }
        }

        /// <summary>
        /// Caption and tooltip are separate members, so the Find button's label and its hover text
        /// can be changed on their own even though both are the same word now.
        /// </summary>
        string IReportViewerMessages.FindButtonText
        {
            get { return "Find"; }
        }

        string IReportViewerMessages.FindButtonToolTip
        {
            get { return "Find"; }
        }

        string IReportViewerMessages.FindNextButtonText
        {
            get { return "Next"; }
        }

        string IReportViewerMessages.FindNextButtonToolTip
        {
            get { return "Next"; }
        }

        string IReportViewerMessages.FirstPageButtonToolTip
        {
            get { return "First Page"; }
        }

        string IReportViewerMessages.LastPageButtonToolTip
        {
            get { return "Last Page"; }
        }

        string IReportViewerMessages.NextPageButtonToolTip
        {
            get { return "Next Page"; }
        }

        string IReportViewerMessages.PreviousPageButtonToolTip
        {
            get { return "Previous Page"; }
        }

        string IReportViewerMessages.RefreshButtonToolTip
        {
            get { return "Stop"; }
        }

        string IReportViewerMessages.SearchTextBoxToolTip
        {
            get { return "Document Map"; }
        }

        string IReportViewerMessages.SelectAll
        {
            get { return "Select All"; }
        }

        string IReportViewerMessages.ViewReportButtonText
        {
            get { return "View report"; }
        }

        string IReportViewerMessages.ViewReportButtonToolTip
        {
            get { return "Document Map"; }
        }

        string IReportViewerMessages.ZoomControlToolTip
        {
            get { return "Zoom"; }
        }

        string IReportViewerMessages.ZoomToPageWidth
        {
            get { return "Page Width"; }
        }

        string IReportViewerMessages.ZoomToWholePage
        {
            get { return "Whole Page"; }
        }

        #endregion

        #region IReportViewerMessages3 Members

        /// <summary>
        /// Text for the export dialog: its cancel button, status label and window title, shown
        /// while a report is being rendered to a file.
        /// </summary>
        string IReportViewerMessages3.ExportDialogCancelButton
        {
            get { return "Cancel"; }
        }

        string IReportViewerMessages3.ExportDialogStatusText
        {
            // The ampersand is the WinForms mnemonic marker: it is not drawn, and the letter after
            // it is underlined as the access key. A literal ampersand in this text would have to
            // be doubled.
            get { return "&Status:"; }
        }

        string IReportViewerMessages3.ExportDialogTitle
        {
            get { return "Export"; }
        }

        string IReportViewerMessages.TotalPagesToolTip
        {
            get { return "Total Pages"; }
        }

        string IReportViewerMessages.PageSetupButtonToolTip
        {
            get { return "Page Setup"; }
        }

        string IReportViewerMessages.PrintButtonToolTip
        {
            get { return "Print"; }
        }

        /// <summary>
        /// Connector word placed between the current page and the total page count on the toolbar,
        /// as in 3 of 12, so it should stay a bare word without numbers.
        /// </summary>
        string IReportViewerMessages.PageOf
        {
            get { return "of"; }
        }

        string IReportViewerMessages.PrintLayoutButtonToolTip
        {
            get { return "Print Layout"; }
        }

        string IReportViewerMessages.ProgressText
        {
            get { return "Processing"; }
        }

        string IReportViewerMessages.ParameterAreaButtonToolTip
        {
            get { return "Parameters"; }
        }

        string IReportViewerMessages.TextNotFound
        {
            get { return "Text not found."; }
        }

        string IReportViewerMessages.StopButtonToolTip
        {
            get { return "Stop"; }
        }

        string IReportViewerMessages.ChangeCredentialsText
        {
            get { return "Change Credentials"; }
        }

        /// <summary>
        /// These three members label the checkbox that lets a nullable parameter be left null and
        /// the text shown for a null value; the angle brackets are plain characters, not markup.
        /// </summary>
        string IReportViewerMessages.NullCheckBoxText
        {
            get { return "<Null>"; }
        }

        string IReportViewerMessages.NullCheckBoxToolTip
        {
            get { return "<Null>"; }
        }

        string IReportViewerMessages.NullValueText
        {
            get { return "<Null>"; }
        }

        #endregion

        #region IReportViewerMessages2 Members

        /// <summary>
        /// Titles for the message boxes the viewer raises when an export fails and for its general
        /// messages.
        /// </summary>
        string IReportViewerMessages2.ExportErrorTitle
        {
            get { return "Error"; }
        }

        string IReportViewerMessages2.MessageBoxTitle
        {
            get { return "Report Viewer"; }
        }

        string IReportViewerMessages.NoMoreMatches
        {
            get { return "No more matches"; }
        }

        /// <summary>
        /// Display text for the two values of a Boolean report parameter.
        /// </summary>
        string IReportViewerMessages.TrueValueText
        {
            get { return "True"; }
        }

        string IReportViewerMessages.FalseValueText
        {
            get { return "False"; }
        }

        string IReportViewerMessages2.AllFilesFilter
        {
            get { return "All Files (*.*)"; }
        }

        /// <summary>
        /// This method and the next three ignore their argument and return null, so the viewer
        /// falls back to its own message; the prompt argument only matters once a formatted string
        /// is returned here.
        /// </summary>
        string IReportViewerMessages2.CredentialMissingUserNameError(string dataSourcePrompt)
        {
            return null;
        }

        string IReportViewerMessages2.ParameterMissingSelectionError(string parameterPrompt)
        {
            return null;
        }

        string IReportViewerMessages2.ParameterMissingValueError(string parameterPrompt)
        {
            return null;
        }

        /// <summary>
        /// format names a rendering extension whose display name appears in the export list; null
        /// keeps the default name.
        /// </summary>
        string IReportViewerMessages2.GetLocalizedNameForRenderingExtension(string format)
        {
            return null;
        }

        /// <summary>
        /// Context-menu counterparts of the toolbar tooltips above; they are separate members, so
        /// menu wording can differ from tooltip wording.
        /// </summary>
        string IReportViewerMessages.ZoomMenuItemText
        {
            get { return "Zoom"; }
        }

        string IReportViewerMessages.BackMenuItemText
        {
            get { return "Back"; }
        }

        string IReportViewerMessages.StopMenuItemText
        {
            get { return "Stop"; }
        }

        string IReportViewerMessages.RefreshMenuItemText
        {
            get { return "Refresh"; }
        }

        string IReportViewerMessages.PageSetupMenuItemText
        {
            get { return "Page Setup"; }
        }

        string IReportViewerMessages.PrintLayoutMenuItemText
        {
            get { return "Print Layout"; }
        }

        string IReportViewerMessages.ExportMenuItemText
        {
            get { return "Export"; }
        }

        string IReportViewerMessages.PrintMenuItemText
        {
            get { return "Print"; }
        }

        string IReportViewerMessages.DocumentMapMenuItemText
        {
            get { return "Document Map"; }
        }

        #endregion

        #region IReportViewerMessages3 Members


        /// <summary>
        /// Hover text on the False and True choices of a Boolean parameter in the prompt area.
        /// </summary>
        string IReportViewerMessages3.FalseBooleanToolTip
        {
            get
            {
                return "Select to set the value to False.";
            }
        }

        /// <summary>
        /// Text of the link that cancels report processing while it is in progress.
        /// </summary>
        string IReportViewerMessages3.CancelLinkText
        {
            get
            {
                return "Cancel";
            }
        }

        string IReportViewerMessages3.TrueBooleanToolTip
        {
            get
            {
                return "Select to set the value to True.";
            }
        }

        #endregion

        #region IReportViewerMessages2 Members


        /// <summary>
        /// Hints on parameter input boxes, picked by the parameter's declared type: date/time,
        /// float, integer or string.
        /// </summary>
        string IReportViewerMessages2.DateToolTip
        {
            get
            {
                return "Specify a Date/Time";
            }
        }

        string IReportViewerMessages2.FloatToolTip
        {
            get
            {
                return "Specify a floating-point or integer value";
            }
        }

        /// <summary>
        /// This title and the prompt-area title below both use the same word, so hyperlink failures
        /// and parameter input errors share a heading.
        /// </summary>
        string IReportViewerMessages2.HyperlinkErrorTitle
        {
            get
            {
                return "Help";
            }
        }

        string IReportViewerMessages2.IntToolTip
        {
            get
            {
                 return "Specify an integer value.";
            }
        }

        /// <summary>
        /// Shown in place of the report after the user stops processing.
        /// </summary>
        string IReportViewerMessages2.ProcessingStopped
        {
            get
            {
                 return "Processing stopped";
            }
        }

        string IReportViewerMessages2.PromptAreaErrorTitle
        {
            get
            {
                  return "Help";
            }
        }

        string IReportViewerMessages2.StringToolTip
        {
            get
            {
                  return "Specify a text value.";
            }
        }


        #endregion

        #region IReportViewerMessages Members


     /// <summary>
     /// Prompt shown in a parameter drop-down before the user picks an entry.
     /// </summary>
     string IReportViewerMessages.SelectAValue
        {
            get
            {
                return "Select a value:";
            }
        }

     /// <summary>
     /// 获取密码提示信息。
     /// </summary>
     /// <value>字符串类型。提示客户输入密码信息 <see cref="IReportViewerMessages.PasswordPrompt"/>。</value>
        string IReportViewerMessages.PasswordPrompt
        {
            get
            {
                return "Password:";
            }
        }

        /// <summary>
        /// 获取用户名提示信息。
        /// </summary>
        /// <value>字符串类型。提示客户输入用户名<see cref="IReportViewerMessages.UserNamePrompt"/></value>
        string IReportViewerMessages.UserNamePrompt
        {
            get
            {
                // Together with the password prompt above, this labels the credential fields the
                // viewer shows for a data source that asks the user for credentials.
                return "User Name:";
            }
        }


        #endregion

        #region IReportViewerMessages3 成员


        /// <summary>
        /// pageCountMode tells whether pageCount is final or only an estimate; returning null
        /// ignores both arguments and leaves the total-pages wording to the viewer's default.
        /// </summary>
        string IReportViewerMessages3.TotalPages(int pageCount, PageCountMode pageCountMode)
        {
            return null;
        }
        #endregion
    }
}
