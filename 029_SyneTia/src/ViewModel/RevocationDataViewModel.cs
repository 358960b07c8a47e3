using ElraDor.Helper;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 撤销 (WPF_Revocation), absent from the first commit and written from its caller (the collection screen's
    /// OnRevocationClick, which hands it the entity type of the records shown): only that member is called.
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
    }
}
