/*
 * Carries four int counts for the year-end settlement; each defaults to 0, so an unset count
 * cannot be told apart from a real zero.
 */
namespace Entities
{
    /// <summary>
    /// Declared-document counts of the year-end settlement.
    /// </summary>
    public class DeclareBGDResultEntity
    {
        /// <summary>
        /// Unlike the row entities, this class has no base class, and its setters raise no change
        /// notification.
        /// </summary>
        private int _taxRefundCount;
        private int _dbtsCount;
        private int _dlzmCount;
        private int _tyzmCount;

        public int taxRefundCount
        {
            get { return _taxRefundCount; }
            set { _taxRefundCount = value; }
        }
        public int dbtsCount
        {
            get { return _dbtsCount; }
            set { _dbtsCount = value; }
        }
        public int dlzmCount
        {
            get { return _dlzmCount; }
            set { _dlzmCount = value; }
        }
        public int tyzmCount
        {
            get { return _tyzmCount; }
            set { _tyzmCount = value; }
        }
    }
}
