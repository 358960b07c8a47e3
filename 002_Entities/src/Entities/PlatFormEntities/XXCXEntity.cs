/*
 * Holds one platform record as nineteen properties on a ParentClass base: eighteen strings and one
 * DateTime. Each setter writes its private field first and then calls NotifyPropertyChanged with
 * the property's name, so a handler that reads the property back sees the new value. No setter
 * compares the old and new values, so every assignment notifies. No setter checks or converts its
 * input, so null or empty strings are stored as given.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;

using Entities.Annotations;

namespace Entities.PlatFormEntities
{
    public class XXCXEntity : ParentClass
    {
        #region Entity Fields

        /// <summary>
        /// PlatformId is the only property with the Property attribute given "Key". It reads and
        /// writes _xxcxId, and it is one of several properties whose backing field has a different
        /// name.
        /// </summary>
        [Property("Key")]
        public string PlatformId
        {
            get { return _xxcxId; }
            set
            {
                _xxcxId = value;
                NotifyPropertyChanged("PlatformId");
            }
        }

        /// <summary>
        /// The notified string is the property name, not the field name (SubmitYearMonth, not
        /// _sbYm). Renaming a property without changing its string would send a name that no longer
        /// matches any property.
        /// </summary>
        public string SubmitYearMonth
        {
            get { return _sbYm; }
            set
            {
                _sbYm = value;
                NotifyPropertyChanged("SubmitYearMonth");
            }
        }

        public string SubmitPostCode
        {
            get { return _sbPc; }
            set
            {
                _sbPc = value;
                NotifyPropertyChanged("SubmitPostCode");
            }
        }

        public string SubmitNumber
        {
            get { return _sbNo; }
            set
            {
                _sbNo = value;
                NotifyPropertyChanged("SubmitNumber");
            }
        }

        public string dzxx_type
        {
            get { return _dzxxType; }
            set
            {
                _dzxxType = value;
                NotifyPropertyChanged("dzxx_type");
            }
        }

        public string dzxx_name
        {
            get { return _dzxxName; }
            set
            {
                _dzxxName = value;
                NotifyPropertyChanged("dzxx_name");
            }
        }

        public string RecordNumber
        {
            get { return _dzxxNo; }
            set
            {
                _dzxxNo = value;
                NotifyPropertyChanged("RecordNumber");
            }
        }

        /// <summary>
        /// Unlike the other eighteen properties, this one is a DateTime value type. An entity never
        /// given a date returns DateTime.MinValue rather than null, and it cannot hold an empty
        /// value.
        /// </summary>
        public DateTime dzxx_date
        {
            get { return _dzxxDate; }
            set
            {
                _dzxxDate = value;
                NotifyPropertyChanged("dzxx_date");
            }
        }

        public string qr_flag
        {
            get { return _qrFlag; }
            set
            {
                _qrFlag = value;
                NotifyPropertyChanged("qr_flag");
            }
        }

        public string xx_flag
        {
            get { return _xxFlag; }
            set
            {
                _xxFlag = value;
                NotifyPropertyChanged("xx_flag");
            }
        }

        public string note
        {
            get { return _note; }
            set
            {
                _note = value;
                NotifyPropertyChanged("note");
            }
        }

        public string sb_flag
        {
            get { return _sbFlag; }
            set
            {
                _sbFlag = value;
                NotifyPropertyChanged("sb_flag");
            }
        }

        public string sh_flag
        {
            get { return _shFlag; }
            set
            {
                _shFlag = value;
                NotifyPropertyChanged("sh_flag");
            }
        }

        public string Flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                NotifyPropertyChanged("Flag");
            }
        }

        public string rsv_flag
        {
            get { return _rsvFlag; }
            set
            {
                _rsvFlag = value;
                NotifyPropertyChanged("rsv_flag");
            }
        }

        /// <summary>
        /// Busy is backed by _bsy and holds a string, not a bool.
        /// </summary>
        public string Busy
        {
            get { return _bsy; }
            set
            {
                _bsy = value;
                NotifyPropertyChanged("Busy");
            }
        }

        /// <summary>
        /// UpdateTime is kept as a string, unlike the DateTime dzxx_date, so it takes whatever text
        /// is assigned without parsing it.
        /// </summary>
        public string UpdateTime
        {
            get { return _updateTime; }
            set
            {
                _updateTime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }

        public string SubmitStatus
        {
            get { return _sbzt; }
            set
            {
                _sbzt = value;
                NotifyPropertyChanged("SubmitStatus");
            }
        }

        public string QrStatus
        {
            get { return _qrzt; }
            set
            {
                _qrzt = value;
                NotifyPropertyChanged("QrStatus");
            }
        }

        /// <summary>
        /// The class declares no constructor or field initializers, so the string fields start as
        /// null and _dzxxDate starts as DateTime.MinValue. Only the setters above change them.
        /// </summary>
        private string _xxcxId;
        private string _sbYm;
        private string _sbPc;
        private string _sbNo;
        private string _dzxxType;
        private string _dzxxName;
        private string _dzxxNo;
        private DateTime _dzxxDate;
        private string _qrFlag;
        private string _xxFlag;
        private string _note;
        private string _sbFlag;
        private string _shFlag;
        private string _flag;
        private string _rsvFlag;
        private string _bsy;
        private string _updateTime;
        private string _sbzt;
        private string _qrzt;

        #endregion
    }
}
