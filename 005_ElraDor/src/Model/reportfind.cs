namespace ElraDor.Model
{
    /// <summary>
    /// One replacement entry of a report menu node (see OptionXmlCommon.GetReplaceMenuList): the
    /// attribute values of the child element and its position.
    /// </summary>
    public class reportfind
    {
        public string ID { get; set; }
        public string Fpdmcol { get; set; }
        public string Qshcol { get; set; }
        public string Zzshcol { get; set; }
        public string HYlx { get; set; }
        public string SFCHGFP { get; set; }
    }
}
