/*
 * Holds two integer counts as plain settable properties, with no checks and no link between them.
 */
namespace Entities
{
    /// <summary>
    /// 保税核注清单统计结果实体
    /// </summary>
    public class QueryBgdCountResultEntity
    {
        /// <summary>
        /// Both counts start at zero, so an unfilled result reads as zero rather than as missing.
        /// </summary>
        private int _sheetCount;
        private int _dataCount;

        /// <summary>
        /// 单据份数
        /// </summary>
        public int sheetCount
        {
            get { return _sheetCount; }
            set { _sheetCount = value; }
        }
        /// <summary>
        /// 商品项数
        /// </summary>
        public int dataCount
        {
            get { return _dataCount; }
            set { _dataCount = value; }
        }
    }
}
