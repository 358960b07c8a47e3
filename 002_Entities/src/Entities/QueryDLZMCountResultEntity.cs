/*
 * Holds a document count and an item count as plain settable integers, shaped like
 * QueryBgdCountResultEntity but as a separate type.
 */
namespace Entities
{
    public class QueryDLZMCountResultEntity
    {
        /// <summary>
        /// Unset counts read as zero.
        /// </summary>
        private int _sheetCount;
        private int _dataCount;
        /// <summary>
        /// 单据数量
        /// </summary>
        public int sheetCount
        {
            get { return _sheetCount; }
            set { _sheetCount = value; }
        }
        /// <summary>
        /// 商品数量
        /// </summary>
        public int dataCount
        {
            get { return _dataCount; }
            set { _dataCount = value; }
        }
    }
}
