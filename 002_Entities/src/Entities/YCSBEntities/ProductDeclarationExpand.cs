/*
 * Holds FK_CPCODE plus the same DeclarationPeriod and DeclarationYearMonth strings that
 * DeclarationQueryExpand exposes, each backed by one private field over the Expand base.
 */
namespace Entities.YCSBEntities
{
    public class ProductDeclarationExpand : Expand
    {
        #region Model
        private string _fk_cpcode;
        private string _fk_sb_pc;
        private string _fk_sb_ym;
        /// <summary>
        /// Values are stored exactly as assigned, with no trimming or checks.
        /// </summary>
        public string FK_CPCODE
        {
            set { _fk_cpcode = value; }
            get { return _fk_cpcode; }
        }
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
