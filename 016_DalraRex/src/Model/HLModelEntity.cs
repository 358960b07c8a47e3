/*
 * Holds a code, a name, a declaration year-month and a decimal hl value for data binding. Each
 * setter stores the value first and then passes the property's own name to RaisePropertyChanged,
 * with no equality check, so even assigning an unchanged value notifies.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;

namespace DalraRex.Model
{
    public class HLModelEntity : ObservableObject
    {
        private string hg_code;

        public string bicode
        {
            get { return hg_code; }
            set { hg_code = value; RaisePropertyChanged("bicode"); }
        }

        private string hg_cname;

        public string biname
        {
            get { return hg_cname; }
            set { hg_cname = value; RaisePropertyChanged("biname"); }
        }

        private string sbtype_ym;/*申报年月*/

        public string sb_ym
        {
            get { return sbtype_ym; }
            set { sbtype_ym = value; RaisePropertyChanged("sb_ym"); }
        }

        private decimal sl;

        public decimal hl
        {
            get { return sl; }
            set { sl = value; RaisePropertyChanged("hl"); }
        }
        public HLModelEntity() 
        {
            // Assigns through the setter, not the field, so constructing an instance already
            // raises one hl notification.
            this.hl = 1.16m;
        }
    }
}
