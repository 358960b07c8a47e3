namespace CaldaNia.WebReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.36373")]
    public delegate void CktsQyFwCompletedEventHandler(object sender, CktsQyFwCompletedEventArgs e);
}
