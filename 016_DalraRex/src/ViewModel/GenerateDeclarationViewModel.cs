using ElraDor.Helper;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// The generate-declaration dialog's view model (WPF_Generate's DataContext). Its openers hand it the title, the
    /// notice, the chosen grid column (PIMVerificationViewModel.CommandMethods) or the declare type, list type and row ids
    /// (JhfplViewModel.Events).
    /// </summary>
    public class GenerateDeclarationViewModel : ObservableObject
    {
        private string _title = string.Empty;
        private string _message = string.Empty;
        private string _errorColumn = string.Empty;

        public string Title
        {
            get { return _title; }
            set { _title = value; RaisePropertyChanged("Title"); }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; RaisePropertyChanged("Message"); }
        }

        /// <summary>The column whose attributes the notice asks to set first.</summary>
        public string ErrorColumn
        {
            get { return _errorColumn; }
            set { _errorColumn = value; RaisePropertyChanged("ErrorColumn"); }
        }

        public string DeclareType { get; set; }
        public string ListType { get; set; }
        public string Ids { get; set; }

        public void About(string message)
        {
            Message = message;
        }

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void HasError(string columnName)
        {
            ErrorColumn = columnName;
        }
    }
}
