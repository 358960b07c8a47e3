/*
 * Holds one record of plain values in nineteen private fields. Each field is exposed through a
 * public property whose getter returns the field and whose setter stores the given value
 * unchanged. No member validates, converts or links one value to another, so any rules about valid
 * combinations belong to the code that fills and reads the object.
 */
using System;
namespace Entities.PlatFormEntities
{
    /// <summary>
    /// A new instance starts with every string null, both dates at DateTime.MinValue, both bools
    /// false and all three decimals at zero, because no constructor or field initializer sets them.
    /// </summary>
    public class TaxRefundRateEntity
    {
        private string cmcode;
        /// <summary>
        /// Backs St_Date; nothing compares it with endDate, so a start that falls after the end is
        /// stored exactly as given.
        /// </summary>
        private DateTime stDate;
        private string cmname;
        private string cmunit;
        private string bcflag;
        private DateTime endDate;
        private string dwcode;
        /// <summary>
        /// The two bool fields cannot hold an unset state the way the string flags can be null, so
        /// a value that was never assigned reads as false.
        /// </summary>
        private bool stdflag;
        private bool dwflag;
        private string cmsz;
        private string zsslSet;
        /// <summary>
        /// The three decimal fields keep whatever precision and sign the caller supplies; nothing
        /// rounds them, limits their range or rejects negatives.
        /// </summary>
        private decimal clde;
        private decimal cjdl;
        private decimal cmtsl;
        private string splb;
        private string tsflag;
        private string cmnote;
        private string flag;
        private string rsvFlag;
        public string Cmcode
        {
            get
            {
                return cmcode;
            }
            set
            {
                cmcode = value;
            }
        }
        /// <summary>
        /// The property name differs from its backing field stDate, so any code that matches
        /// members by name sees St_Date rather than stDate.
        /// </summary>
        public DateTime St_Date
        {
            get
            {
                return stDate;
            }
            set
            {
                stDate = value;
            }
        }
        public string Cmname
        {
            get
            {
                return cmname;
            }
            set
            {
                cmname = value;
            }
        }
        public string Cmunit
        {
            get
            {
                return cmunit;
            }
            set
            {
                cmunit = value;
            }
        }
        public string Bcflag
        {
            get
            {
                return bcflag;
            }
            set
            {
                bcflag = value;
            }
        }
        /// <summary>
        /// Has the same naming split as St_Date: the property is End_Date while the field is
        /// endDate, and an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime End_Date
        {
            get
            {
                return endDate;
            }
            set
            {
                endDate = value;
            }
        }
        public string Dwcode
        {
            get
            {
                return dwcode;
            }
            set
            {
                dwcode = value;
            }
        }
        public bool Stdflag
        {
            get
            {
                return stdflag;
            }
            set
            {
                stdflag = value;
            }
        }
        public bool Dwflag
        {
            get
            {
                return dwflag;
            }
            set
            {
                dwflag = value;
            }
        }
        public string Cmsz
        {
            get
            {
                return cmsz;
            }
            set
            {
                cmsz = value;
            }
        }
        public string ZsslSet
        {
            get
            {
                return zsslSet;
            }
            set
            {
                zsslSet = value;
            }
        }
        public decimal Clde
        {
            get
            {
                return clde;
            }
            set
            {
                clde = value;
            }
        }
        public decimal Cjdl
        {
            get
            {
                return cjdl;
            }
            set
            {
                cjdl = value;
            }
        }
        public decimal Cmtsl
        {
            get
            {
                return cmtsl;
            }
            set
            {
                cmtsl = value;
            }
        }
        public string Splb
        {
            get
            {
                return splb;
            }
            set
            {
                splb = value;
            }
        }
        public string Tsflag
        {
            get
            {
                return tsflag;
            }
            set
            {
                tsflag = value;
            }
        }
        public string Cmnote
        {
            get
            {
                return cmnote;
            }
            set
            {
                cmnote = value;
            }
        }
        public string Flag
        {
            get
            {
                return flag;
            }
            set
            {
                flag = value;
            }
        }
        /// <summary>
        /// Like every other string property here, the setter accepts null or empty input without
        /// complaint and returns it unchanged on the next read.
        /// </summary>
        public string RsvFlag
        {
            get
            {
                return rsvFlag;
            }
            set
            {
                rsvFlag = value;
            }
        }
    }
}
