
/*
 * Holds three bool flags that mirror the amounts of TshzCalEntity, stored and announced the same
 * way.
 */
namespace Entities.SC
{
    public class TshzCalErrorEntity:ParentClass
    {
        private bool _zzsxselj;
        /// <summary>
        /// The notification names "zzsxselj" and "zzsbddklj" are the field names, which match the
        /// amount properties of TshzCalEntity.
        /// </summary>
        public bool TaxAmountError { 
            get { return _zzsxselj; }
            set { _zzsxselj = value; NotifyPropertyChanged("zzsxselj"); } }
        
        private bool _zzsbddklj;
        public bool BaseAmountError
        {
            get { return _zzsbddklj; }
            set { _zzsbddklj = value; NotifyPropertyChanged("zzsbddklj"); }
        }

        private bool _qmldse;
        public bool qmldse
        {
            get { return _qmldse; }
            set { _qmldse = value; NotifyPropertyChanged("qmldse"); }
        }
    }
}
