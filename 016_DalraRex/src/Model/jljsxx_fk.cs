namespace DalraRex.Model
{
    /// <summary>
    /// A row of the processing-trade settlement feedback (jljsxx_fk) the trade feedback screen
    /// (TradeFeedbackViewModel) carries over onto the collected rows, matched by PID or FORWARD_ID.
    /// </summary>
    public class jljsxx_fk
    {
        public string PID { get; set; }
        public string FORWARD_ID { get; set; }
        public decimal JILTZL { get; set; }
        public decimal JILTJE { get; set; }
        public decimal RXCS_SL { get; set; }
        public decimal RXCS_JE { get; set; }
        public decimal mdtdje { get; set; }
        public decimal bmzdkdje { get; set; }
        public decimal mdtse { get; set; }
        public decimal bmzdkse { get; set; }
    }
}
