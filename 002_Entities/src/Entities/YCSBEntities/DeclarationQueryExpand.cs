/*
 * Holds two strings alongside the inherited Expand members, each property simply reading and
 * writing one private field.
 */
namespace Entities.YCSBEntities
{
    public class DeclarationQueryExpand : Expand
    {
        #region Model
        private string _fk_sb_pc;
        private string _fk_sb_ym;
        /// <summary>
        /// Null or empty values pass through unchanged.
        /// </summary>
        public string DeclarationPeriod
        {
            set { _fk_sb_pc = value; }
            get { return _fk_sb_pc; }
        }
        public string DeclarationYearMonth
        {
            set { _fk_sb_ym = value; }
            get { return _fk_sb_ym; }
        }
        #endregion Model
    }
}
