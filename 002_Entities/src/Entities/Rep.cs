namespace Entities
{
    /// <summary>
    /// Report query rows.
    /// </summary>
    public class Rep
    {
        /// <summary>
        /// Row of a count query (SELECT COUNT(*) AS CNT ...).
        /// </summary>
        public class Count
        {
            private int _CNT;

            public int CNT
            {
                get { return _CNT; }
                set { _CNT = value; }
            }
        }
    }
}
