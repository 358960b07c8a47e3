/*
 * Plain carrier for one result row with four string columns. Unlike the table entities beside it,
 * its setters only store the value and raise no change notification, so a view bound to it will
 * not refresh when a property changes after binding.
 */
namespace Entities
{
    /// <summary>
    /// Row of the export no-goods-information query (WuxxInforQueryWM) of the year-end settlement.
    /// </summary>
    public class WuxxInforQueryResultEntity
    {
        private string _SEOFLYQDM;
        private string _SEOXULNBH;
        private string _SEXMBSLX;
        private string _CTFQSXXBQK;

        public string SEOFLYQDM
        {
            get { return _SEOFLYQDM; }
            set { _SEOFLYQDM = value; }
        }
        public string SEOXULNBH
        {
            get { return _SEOXULNBH; }
            set { _SEOXULNBH = value; }
        }
        public string SEXMBSLX
        {
            get { return _SEXMBSLX; }
            set { _SEXMBSLX = value; }
        }
        public string CTFQSXXBQK
        {
            get { return _CTFQSXXBQK; }
            set { _CTFQSXXBQK = value; }
        }
    }
}
