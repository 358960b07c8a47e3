
/*
 * Holds three decimal amounts and two text values of a calculation result as properties that
 * notify listeners. None of them is computed or validated here: each setter stores the value in
 * its backing field and then calls the inherited NotifyPropertyChanged.
 */
namespace Entities.SC
{
    /// <summary>
    /// Calculation result; each setter raises its own name.
    /// </summary>
    public class TshzCalEntity:ParentClass
    {
        private decimal _zzsxselj;
        /// <summary>
        /// A listener can only match this property if the string literal stays equal to the
        /// property name, so renaming one means renaming the other.
        /// </summary>
        public decimal zzsxselj { 
            get { return _zzsxselj; }
            set { _zzsxselj = value; NotifyPropertyChanged("zzsxselj"); } }

        private decimal _zzsbddklj;
        public decimal zzsbddklj
        {
            get { return _zzsbddklj; }
            set { _zzsbddklj = value; NotifyPropertyChanged("zzsbddklj"); }
        }

        private decimal _qmldse;
        public decimal qmldse
        {
            get { return _qmldse; }
            set { _qmldse = value; NotifyPropertyChanged("qmldse"); }
        }

        private string _sq_ym;
        public string sq_ym
        {
            get { return _sq_ym; }
            set { _sq_ym = value; NotifyPropertyChanged("sq_ym"); }
        }

        private string _note;
        public string note
        {
            get { return _note; }
            set { _note = value; NotifyPropertyChanged("note"); }
        }
    }
}
