/*
 * Holds seven string counts for a risk information detail view. Each property keeps its value in a
 * private field and, on every set, passes its own property name to RaisePropertyChanged. No setter
 * compares the new value with the old one, so assigning an equal value still raises a
 * notification. Values stay strings, with no parsing or range check, so an empty or non-numeric
 * count is stored as given.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// 标签：风险信息详情实体
    /// </summary>
    public class FxInfoShowEntity : ObservableObject
    {
        /// <summary>
        /// The empty constructor leaves every count null until a setter runs.
        /// </summary>
        public FxInfoShowEntity()
        {

        }

        /// <summary>
        /// Backing field for highFxQyCount. The string passed to RaisePropertyChanged must name the
        /// property rather than this field, or a listener matching by property name misses the
        /// change.
        /// </summary>
        private string encryption_filename;

        public string highFxQyCount
        {
            // The getter returns the stored string unchanged, so it stays null when the setter has
            // never run.
            get { return encryption_filename; }
            set
            {
                encryption_filename = value;
                RaisePropertyChanged("highFxQyCount");
            }
        }

        private string file_path;

        public string mediumHighFxQyCount
        {
            get { return file_path; }
            set
            {
                file_path = value;
                RaisePropertyChanged("mediumHighFxQyCount");
            }
        }

        
        private string file_size;

        public string mediumFxQyCount
        {
            get { return file_size; }
            set
            {
                file_size = value;
                RaisePropertyChanged("mediumFxQyCount");
            }
        }
        
        private string file_name;

        public string mediumLowFxQyCount
        {
            get { return file_name; }
            set
            {
                file_name = value;
                RaisePropertyChanged("mediumLowFxQyCount");
            }
        }

        private string FRPT_ID;

        public string lowFxQyCount
        {
            get { return FRPT_ID; }
            set
            {
                FRPT_ID = value;
                RaisePropertyChanged("lowFxQyCount");
            }
        }

        private string upload_user;

        public string ghsTotalCount
        {
            get { return upload_user; }
            set
            {
                upload_user = value;
                RaisePropertyChanged("ghsTotalCount");
            }
        }

        private string upload_date;

        public string fmQyCount
        {
            get { return upload_date; }
            set
            {
                upload_date = value;
                RaisePropertyChanged("fmQyCount");
            }
        }
    }
}
