/*
 * Holds two notifying string values, FieldBgd and FieldKhname, for binding.
 */
using ElraDor.Helper;

namespace LannoRel.Model
{
    public class KhConfigModel : ObservableObject
    {
        private string _fieldBgd;
        public string FieldBgd
        {
            get { return _fieldBgd; }
            set
            {
                _fieldBgd = value;
                RaisePropertyChanged("FieldBgd");
            }
        }

        private string _fieldKhname;
        public string FieldKhname
        {
            get { return _fieldKhname; }
            set
            {
                _fieldKhname = value;
                RaisePropertyChanged("FieldKhname");
            }
        }

        /// <summary>
        /// Both strings start as null.
        /// </summary>
        public KhConfigModel()
        {
        }
    }
}
