/*
 * Holds one record as private backing fields behind public properties, and tells listeners about
 * every change. Each setter first stores the incoming value and then calls the inherited
 * NotifyPropertyChanged with that property's own name, so a handler that reads the property gets
 * the new value. No setter validates, trims or compares values. Assigning the same value again
 * still raises a notification, and null is stored as given. The four date properties are nullable,
 * so a date can stay unset.
 */
using System;

namespace Entities.RiskControlEntities
{
    /// <summary>
    /// Getters return the backing field unchanged, and no member computes or derives a value from
    /// another.
    /// </summary>
    public class RiskControlRecord3 : ParentClass
    {
        private string _recordId;


        /// <summary>
        /// RecordId is the only property here that carries this attribute with the argument "Key".
        /// </summary>
        [Property("Key")]
        public string RecordId
        {
            get { return _recordId; }
            set
            {
                // The field is written before the notification, so the stored value is already in
                // place when listeners run.
                _recordId = value;
                // nameof resolves at compile time, so renaming the property also changes the name
                // sent to listeners.
                this.NotifyPropertyChanged(nameof(RecordId));
            }
        }

        private string _entryId;


        public string EntryId
        {
            get { return _entryId; }
            set
            {
                _entryId = value;
                this.NotifyPropertyChanged(nameof(EntryId));
            }
        }

        private string _cmcode;


        /// <summary>
        /// The name passed to listeners is exactly "cmcode", lowercase. Any code that filters
        /// notifications by name must match that spelling.
        /// </summary>
        public string cmcode
        {
            get { return _cmcode; }
            set
            {
                _cmcode = value;
                this.NotifyPropertyChanged(nameof(cmcode));
            }
        }

        private string _cmname;


        public string cmname
        {
            get { return _cmname; }
            set
            {
                _cmname = value;
                this.NotifyPropertyChanged(nameof(cmname));
            }
        }

        private string _fxFlag;


        /// <summary>
        /// The flag is a plain string, so any text or null is accepted. This setter attaches no
        /// meaning to particular values.
        /// </summary>
        public string fx_flag
        {
            get { return _fxFlag; }
            set
            {
                _fxFlag = value;
                this.NotifyPropertyChanged(nameof(fx_flag));
            }
        }

        private string _jobGrade;


        public string JobGrade
        {
            get { return _jobGrade; }
            set
            {
                _jobGrade = value;
                this.NotifyPropertyChanged(nameof(JobGrade));
            }
        }

        /// <summary>
        /// Being nullable lets this date hold no value; assigning null stores it and still raises a
        /// notification.
        /// </summary>
        private DateTime? _stDate;


        public DateTime? st_date
        {
            get { return _stDate; }
            set
            {
                _stDate = value;
                this.NotifyPropertyChanged(nameof(st_date));
            }
        }

        private DateTime? _endDate;


        /// <summary>
        /// No order between st_date and end_date is enforced. Each is set independently, so an end
        /// date earlier than the start date is stored as given.
        /// </summary>
        public DateTime? end_date
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                this.NotifyPropertyChanged(nameof(end_date));
            }
        }

        private string _investigationReason;


        public string InvestigationReason
        {
            get { return _investigationReason; }
            set
            {
                _investigationReason = value;
                this.NotifyPropertyChanged(nameof(InvestigationReason));
            }
        }

        private string _specification;


        public string Specification
        {
            get { return _specification; }
            set
            {
                _specification = value;
                this.NotifyPropertyChanged(nameof(Specification));
            }
        }

        private string _applicant;


        public string Applicant
        {
            get { return _applicant; }
            set
            {
                _applicant = value;
                this.NotifyPropertyChanged(nameof(Applicant));
            }
        }

        private DateTime? _sqDate;


        /// <summary>
        /// Like the other date properties, this accepts null and keeps whatever time-of-day part
        /// the assigned DateTime carries.
        /// </summary>
        public DateTime? sq_date
        {
            get { return _sqDate; }
            set
            {
                _sqDate = value;
                this.NotifyPropertyChanged(nameof(sq_date));
            }
        }

        private string _creator;


        public string Creator
        {
            get { return _creator; }
            set
            {
                _creator = value;
                this.NotifyPropertyChanged(nameof(Creator));
            }
        }

        private DateTime? _cjDate;


        public DateTime? cj_date
        {
            get { return _cjDate; }
            set
            {
                _cjDate = value;
                this.NotifyPropertyChanged(nameof(cj_date));
            }
        }

        private string _approver;


        public string Approver
        {
            get { return _approver; }
            set
            {
                _approver = value;
                this.NotifyPropertyChanged(nameof(Approver));
            }
        }

        private DateTime? _spDate;


        public DateTime? sp_date
        {
            get { return _spDate; }
            set
            {
                _spDate = value;
                this.NotifyPropertyChanged(nameof(sp_date));
            }
        }

        private string _approvalOpinion;


        public string ApprovalOpinion
        {
            get { return _approvalOpinion; }
            set
            {
                _approvalOpinion = value;
                this.NotifyPropertyChanged(nameof(ApprovalOpinion));
            }
        }

        private string _spFlag;


        /// <summary>
        /// This is a string rather than a bool, so callers compare it as text. Null and empty stay
        /// distinct values.
        /// </summary>
        public string sp_flag
        {
            get { return _spFlag; }
            set
            {
                _spFlag = value;
                this.NotifyPropertyChanged(nameof(sp_flag));
            }
        }

        private string _remark;


        public string Remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                this.NotifyPropertyChanged(nameof(Remark));
            }
        }

        private string _status;


        /// <summary>
        /// Status accepts any string. No set of allowed values or transitions is checked here.
        /// </summary>
        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                this.NotifyPropertyChanged(nameof(Status));
            }
        }

        private string _cgname;


        /// <summary>
        /// Like every property above, the setter stores the value and reports the lowercase name
        /// "cgname".
        /// </summary>
        public string cgname
        {
            get { return _cgname; }
            set
            {
                _cgname = value;
                this.NotifyPropertyChanged(nameof(cgname));
            }
        }
    }
}
