using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 撤销 (WPF_Revocation), absent from the first commit and written from its caller and its window: the collection
    /// screen's 数据撤销导入 (OnRevocationClick) hands it the entity type of the records shown and re-queries after.
    /// No first-commit code (nor another version) names what the revocation takes out, and the window's own control
    /// stands nowhere, so the window offers cancel only: the revocation has no work in the repository.
    /// </summary>
    public class RevocationDataViewModel : ObservableObject
    {
        private string _entityName = string.Empty;

        /// <summary>撤销的数据类型 (entity type name)</summary>
        public string EntityName
        {
            get { return _entityName; }
            set { _entityName = value; RaisePropertyChanged("EntityName"); }
        }

        public void Instance(string entityName)
        {
            EntityName = entityName;
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(window =>
                {
                    if (window != null)
                        window.DialogResult = false;
                });
            }
        }
    }
}
