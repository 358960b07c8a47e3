/*
 * Holds one editable grid row as nine string properties, each backed by a private field. Every
 * setter stores the value and then raises a change notification through the ObservableObject base,
 * so bound views refresh on each assignment, even when the new value equals the old one.
 */
using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// 报关单中直接改变的数据
    /// </summary>
    public class CustomsDeclarationGridModel : ObservableObject
    {
        private string xh;
        /// <summary>
        /// The notification passes the property name as a string literal, so renaming a property
        /// without changing its literal leaves bindings on the new name unrefreshed.
        /// </summary>
        public string Xh
        {
            get { return xh; }
            set { xh = value; RaisePropertyChanged("Xh"); }
        }
        private string spbh;
        public string Spbh
        {
            get { return spbh; }
            set { spbh = value; RaisePropertyChanged("Spbh"); }
        }
        private string spmcggxh;
        public string Spmcggxh
        {
            get { return spmcggxh; }
            set { spmcggxh = value; RaisePropertyChanged("Spmcggxh"); }
        }
        private string sljdw;
        public string Sljdw
        {
            get { return sljdw; }
            set { sljdw = value; RaisePropertyChanged("Sljdw"); }
        }
        private string zzmdg;
        public string Zzmdg
        {
            get { return zzmdg; }
            set { zzmdg = value; RaisePropertyChanged("Zzmdg"); }
        }
        private string dj;
        public string Dj
        {
            get { return dj; }
            set { dj = value; RaisePropertyChanged("Dj"); }
        }
        private string zj;
        public string Zj
        {
            get { return zj; }
            set { zj = value; RaisePropertyChanged("Zj"); }
        }
        private string zm;
        public string Zm
        {
            get { return zm; }
            set { zm = value; RaisePropertyChanged("Zm"); }
        }
        private string bz;
        public string Bz
        {
            get { return bz; }
            set { bz = value; RaisePropertyChanged("Bz"); }
        }
    }
}
