/*
 * Holds one role, an ID and a name, as a change-notifying data object. Each setter stores the
 * value in its private field and then calls the inherited NotifyPropertyChanged with the
 * property's own name.
 */
namespace Entities
{
    /// <summary>
    /// role_info:role_info
    /// </summary>
    public class role_info : ParentClass
    {
        #region Model
        private string _Role_ID;
        private string _Role_Name;

        /// <summary>
        /// Role_ID carries the same Property("Key") marker that jljk_info puts on jljk_ID.
        /// </summary>
        [Property("Key")]
        public string Role_ID
        {
            get
            {
                return _Role_ID;
            }
            set
            {
                _Role_ID = value;
                NotifyPropertyChanged("Role_ID");
            }
        }
        public string Role_Name
        {
            get
            {
                return _Role_Name;
            }
            set
            {
                _Role_Name = value;
                NotifyPropertyChanged("Role_Name");
            }
        }
        #endregion Model
    }
}
