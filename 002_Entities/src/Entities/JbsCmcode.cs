/*
 * Holds one finished-product code record with IDs, names, a note, a flag, a start and end date and
 * four quantity values, all as plain get/set properties with no validation. The quantities can be
 * reached by two sets of names that do not share storage. Category, SubCategory, Tier and SubTier
 * use private fields, while zssl, tzzssl, tsl and tztsl are separate auto-properties. A value set
 * through one name is not seen through the other.
 */
using System;

namespace Entities
{
    public class JbsCmcode
    {
        private string _cmcode_ID;
        private string _cmcode;
        private string _cmname;
        private string _note;
        private string _flag;
        /// <summary>
        /// Unset dates stay at DateTime.MinValue, since DateTime is a value type and cannot be
        /// null.
        /// </summary>
        private DateTime _st_date;
        private DateTime _end_date;
        private string _zssl;

        /// <summary>
        /// 成品码ID
        /// </summary>
        public string cmcode_ID
        {
            set { _cmcode_ID = value; }
            get { return _cmcode_ID; }
        }
        /// <summary>
        /// 成品码
        /// </summary>
        public string cmcode
        {
            set { _cmcode = value; }
            get { return _cmcode; }
        }
        /// <summary>
        /// 成品名称
        /// </summary>
        public string cmname
        {
            set { _cmname = value; }
            get { return _cmname; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string note
        {
            set { _note = value; }
            get { return _note; }
        }
        public string flag
        {
            set { _flag = value; }
            get { return _flag; }
        }
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime st_date
        {
            set { _st_date = value; }
            get { return _st_date; }
        }
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime end_date
        {
            set { _end_date = value; }
            get { return _end_date; }
        }
        /// <summary>
        /// 制单数量
        /// </summary>
        public string Category
        {
            // Reads and writes _zssl, not the zssl auto-property declared below, so the two can
            // hold different values.
            set { _zssl = value; }
            get { return _zssl; }
        }
        private string _tzzssl;
        private string _tsl;
        private string _tztsl;
        /// <summary>
        /// 投造制单数量
        /// </summary>
        public string SubCategory
        {
            set { _tzzssl = value; }
            get { return _tzzssl; }
        }
        /// <summary>
        /// 投料数量
        /// </summary>
        public string Tier
        {
            set { _tsl = value; }
            get { return _tsl; }
        }
        /// <summary>
        /// 投造投料数量
        /// </summary>
        public string SubTier
        {
            set { _tztsl = value; }
            get { return _tztsl; }
        }
        /// <summary>
        /// Each starts null and changes only through its own setter, so a caller that needs both
        /// names to agree must assign both.
        /// </summary>
        public string tsl { get; set; }
        public string tztsl { get; set; }
        public string tzzssl { get; set; }
        public string zssl { get; set; }
    }
}
