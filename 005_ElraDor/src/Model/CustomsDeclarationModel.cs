/*
 * Stores 36 independent string values, each in a private backing field exposed through a public
 * property. Each getter returns its field. Each setter stores the new value and then calls the
 * inherited RaisePropertyChanged with that property's name. No property reads or changes another,
 * and no setter validates, converts or compares. Values can therefore be set in any order, and
 * null or empty strings are kept exactly as given.
 */
using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// Derives from ObservableObject to get RaisePropertyChanged. The class declares no constructor
    /// and no field initializers, so a new instance reads null from every property until a caller
    /// assigns it.
    /// </summary>
    public class CustomsDeclarationModel : ObservableObject
    {
        /// <summary>
        /// The backing fields are spelled differently from their properties, for example cKka
        /// behind Ckka and fHDW_CODE behind FhdwCode. The strings passed to RaisePropertyChanged
        /// follow the property names, not these field names.
        /// </summary>
        private string ylu_no;
        private string cKka;
        private string bah;
        private string cKRQ;
        private string sBRQ;
        private string ysfs;
        private string ysgjmc;
        private string tYDH;
        private string fHDW_CODE;
        private string fHDW_NAME;
        private string mYFS;
        private string zMXZ;
        private string jHFS;
        private string xKZH;
        private string yDG;
        private string zYG;
        private string jYDW_CODE;
        private string jYDW_NAME;
        private string jNHYD;
        private string pZWH;
        private string cJFS;
        private string yF;
        private string bF;
        private string zF;
        private string hTXYH;
        private string jS;
        private string bZZL;
        private string mz;
        private string jz;
        private string jZXH;
        private string sFDJ;
        private string sCCJ;
        private string bJMMJBZ;
        private string hGBH;
        private string jZXSL;
        /// <summary>
        /// This is the only field with an underscore prefix. Its property ylr_no is the only
        /// property with a lower-case first letter, and its notification string keeps that
        /// lower-case spelling.
        /// </summary>
        private string _ylr_no;

        public string Ylu_no
        {
            get { return ylu_no; }
            // The setter has no equality check, so it raises the notification on every assignment,
            // even when the new value matches the current one.
            set
            {
                // The field is assigned before the notification. A handler that reads Ylu_no
                // during the notification therefore sees the new value; swapping the two lines
                // would give it the old one.
                ylu_no = value;
                // The name is a plain string literal that the compiler does not check against the
                // property. If the property is renamed and this string is not, the code still
                // compiles, but the notification keeps the old name.
                RaisePropertyChanged("Ylu_no");
            }
        }

        public string Ckka
        {
            get { return cKka; }
            set
            {
                cKka = value;
                RaisePropertyChanged("Ckka");
            }
        }

        public string Bah
        {
            get { return bah; }
            set
            {
                bah = value;
                RaisePropertyChanged("Bah");
            }
        }

        /// <summary>
        /// Like every property here, this one is a string, so any parsing of its text happens
        /// outside this class. An empty or malformed value is stored without complaint.
        /// </summary>
        public string Ckrq
        {
            get { return cKRQ; }
            set
            {
                cKRQ = value;
                RaisePropertyChanged("Ckrq");
            }
        }

        public string Sbrq
        {
            get { return sBRQ; }
            set
            {
                sBRQ = value;
                RaisePropertyChanged("Sbrq");
            }
        }

        public string Ysfs
        {
            get { return ysfs; }
            set
            {
                ysfs = value;
                RaisePropertyChanged("Ysfs");
            }
        }

        public string Ysgjmc
        {
            get { return ysgjmc; }
            set
            {
                ysgjmc = value;
                RaisePropertyChanged("Ysgjmc");
            }
        }

        public string Tydh
        {
            get { return tYDH; }
            set
            {
                tYDH = value;
                RaisePropertyChanged("Tydh");
            }
        }

        /// <summary>
        /// FhdwCode and FhdwName use separate fields with no link between them. Setting one neither
        /// updates nor clears the other, so callers must keep the pair consistent themselves.
        /// </summary>
        public string FhdwCode
        {
            get { return fHDW_CODE; }
            set
            {
                fHDW_CODE = value;
                RaisePropertyChanged("FhdwCode");
            }
        }

        public string FhdwName
        {
            get { return fHDW_NAME; }
            set
            {
                fHDW_NAME = value;
                RaisePropertyChanged("FhdwName");
            }
        }

        public string Myfs
        {
            get { return mYFS; }
            set
            {
                mYFS = value;
                RaisePropertyChanged("Myfs");
            }
        }

        public string Zmxz
        {
            get { return zMXZ; }
            set
            {
                zMXZ = value;
                RaisePropertyChanged("Zmxz");
            }
        }

        public string Jhfs
        {
            get { return jHFS; }
            set
            {
                jHFS = value;
                RaisePropertyChanged("Jhfs");
            }
        }

        public string Xkzh
        {
            get { return xKZH; }
            set
            {
                xKZH = value;
                RaisePropertyChanged("Xkzh");
            }
        }

        public string Ydg
        {
            get { return yDG; }
            set
            {
                yDG = value;
                RaisePropertyChanged("Ydg");
            }
        }

        public string Zyg
        {
            get { return zYG; }
            set
            {
                zYG = value;
                RaisePropertyChanged("Zyg");
            }
        }

        /// <summary>
        /// JydwCode and JydwName work the same way: two unrelated fields that are set and notified
        /// separately.
        /// </summary>
        public string JydwCode
        {
            get { return jYDW_CODE; }
            set
            {
                jYDW_CODE = value;
                RaisePropertyChanged("JydwCode");
            }
        }

        public string JydwName
        {
            get { return jYDW_NAME; }
            set
            {
                jYDW_NAME = value;
                RaisePropertyChanged("JydwName");
            }
        }

        public string Jnhyd
        {
            get { return jNHYD; }
            set
            {
                jNHYD = value;
                RaisePropertyChanged("Jnhyd");
            }
        }

        public string Pzwh
        {
            get { return pZWH; }
            set
            {
                pZWH = value;
                RaisePropertyChanged("Pzwh");
            }
        }

        public string Cjfs
        {
            get { return cJFS; }
            set
            {
                cJFS = value;
                RaisePropertyChanged("Cjfs");
            }
        }

        public string Yf
        {
            get { return yF; }
            set
            {
                yF = value;
                RaisePropertyChanged("Yf");
            }
        }

        public string Bf
        {
            get { return bF; }
            set
            {
                bF = value;
                RaisePropertyChanged("Bf");
            }
        }

        public string Zf
        {
            get { return zF; }
            set
            {
                zF = value;
                RaisePropertyChanged("Zf");
            }
        }

        public string Htxyh
        {
            get { return hTXYH; }
            set
            {
                hTXYH = value;
                RaisePropertyChanged("Htxyh");
            }
        }

        public string Js
        {
            get { return jS; }
            set
            {
                jS = value;
                RaisePropertyChanged("Js");
            }
        }

        public string Bzzl
        {
            get { return bZZL; }
            set
            {
                bZZL = value;
                RaisePropertyChanged("Bzzl");
            }
        }

        /// <summary>
        /// The fields mz and jz differ from Mz and Jz only in letter case. Code inside this class
        /// that writes mz or jz directly skips the RaisePropertyChanged call that the property
        /// setter makes.
        /// </summary>
        public string Mz
        {
            get { return mz; }
            set
            {
                mz = value;
                RaisePropertyChanged("Mz");
            }
        }

        public string Jz
        {
            get { return jz; }
            set
            {
                jz = value;
                RaisePropertyChanged("Jz");
            }
        }

        public string Jzxh
        {
            get { return jZXH; }
            set
            {
                jZXH = value;
                RaisePropertyChanged("Jzxh");
            }
        }

        public string Sfdj
        {
            get { return sFDJ; }
            set
            {
                sFDJ = value;
                RaisePropertyChanged("Sfdj");
            }
        }

        public string Sccj
        {
            get { return sCCJ; }
            set
            {
                sCCJ = value;
                RaisePropertyChanged("Sccj");
            }
        }

        public string Bjmmjbz
        {
            get { return bJMMJBZ; }
            set
            {
                bJMMJBZ = value;
                RaisePropertyChanged("Bjmmjbz");
            }
        }

        public string Hgbh
        {
            get { return hGBH; }
            set
            {
                hGBH = value;
                RaisePropertyChanged("Hgbh");
            }
        }

        public string Jzxsl
        {
            get { return jZXSL; }
            set
            {
                jZXSL = value;
                RaisePropertyChanged("Jzxsl");
            }
        }

        /// <summary>
        /// C# member names are case-sensitive, so this property must be written as ylr_no in lower
        /// case, unlike Ylu_no above.
        /// </summary>
        public string ylr_no
        {
            get { return _ylr_no; }
            set
            {
                _ylr_no = value;
                RaisePropertyChanged("ylr_no");
            }
        }
    }
}
