// The statements of the processing-trade feedback record (YZQFeedbackLogic) that it names as ETRIMP_Common.TCSQL and
// that stand nowhere, written from that caller: the latest record of its table YZQ_RECORD (the table its UpdateRecord
// writes), and that table's name for DataOperate.Insert.
namespace ETRIMP_Common
{
    internal static class TCSQL
    {
        internal const string QUERY_YZQ_FK = "select * from YZQ_RECORD order by rowid desc";
        internal const string INSERT_RECORD = "YZQ_RECORD";
    }
}
