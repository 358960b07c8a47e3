/*
 * Holds one editable record of a code, its name, a period (Sbym) and a rate with its rate-code id,
 * and raises a change notification for each property so bound controls refresh. Assigning BiCode
 * also looks up and fills BiName.
 */
using System;
using System.Linq;
using Entities;
using System.Data;
using EvmeBex;
using System.Data.SqlClient;
using ElraDor.Helper;



namespace LorleRix.Model {
    public  class CompileEntity : ObservableObject {
        #region Property
        private String _BiCode;
        private String _BiName;
        private String _Sbym;
        private decimal _Hl;
        private String _Hlcode_ID;

        public String BiCode {
            get { return _BiCode; }
            set {
                _BiCode = value;
                // If the query throws, the error goes to the console, BiName keeps its previous
                // value, and BiCode still reports its change.
                try {
                    // Single quotes are doubled so the code fits inside the quoted SQL literal;
                    // with "O'K", the filter becomes bicode = 'O''K'.
                    DataTable dt = (DataTable)new DataOperate().Query(string.Format(@"select biname from v_acmcode where bicode = '{0}'", value == null ? null : value.Replace("'", "''"))).Tables[0];
                    // An unknown code clears BiName instead of leaving a stale name, and the
                    // BiName notification fires before the BiCode one.
                    this.BiName = dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : string.Empty;
                }
                catch (Exception ex) { Console.WriteLine(ex); }
                this.RaisePropertyChanged("BiCode");
            }
        }

        public String BiName {
            get { return _BiName; }
            set {
                _BiName = value;
                this.RaisePropertyChanged("BiName");
            }
        }

        public String Sbym {
            get { return _Sbym; }
            set {
                _Sbym = value;
                this.RaisePropertyChanged("Sbym");
            }
        }

        /// <summary>
        /// Rate is stored in _Hl, so bindings and the notification use the name Rate.
        /// </summary>
        public decimal Rate {
            get { return _Hl; }
            set {
                _Hl = value;
                this.RaisePropertyChanged("Rate");
            }
        }

        public String Hlcode_ID {
            get { return _Hlcode_ID; }
            set {
                _Hlcode_ID = value;
                this.RaisePropertyChanged("Hlcode_ID");
            }
        }




        #endregion

        #region Constructor
        public CompileEntity() {
        }
        #endregion
    }
}
