/*
 * Adds three plain string properties to Expand. Each setter just stores the value, with no
 * validation and no change notification, so null or empty input is kept as given.
 */
namespace Entities.YCSBEntities
{
    public   class CodeExpand : Expand
    {
        private string dZTYPE;
        public string DZTYPE
        {
            get { return dZTYPE; }
            set
            {
                dZTYPE = value;

            }
        }
        private string fK_CPCODE;
        public string FK_CPCODE
        {
            get { return fK_CPCODE; }
            set
            {
                fK_CPCODE = value;

            }
        }
        private string fK_SB_YM;
        public string FK_SB_YM
        {
            get { return fK_SB_YM; }
            set
            {
                fK_SB_YM = value;

            }
        }

    }
}
