/*
 * Carries two string values, FK_CPCODE and FkSbYm, on an Expand subclass. The constructor only
 * runs the base constructor, and the setters just store values with no change notification.
 */
using Entities;

namespace Entities.YCSBEntities
{
    public class FkCodeExpand : Expand
    {
      
        
		private string FK_CPCODE_;
        public FkCodeExpand()
            : base()
        {

        }
        public string FK_CPCODE
        {
            get
            {
                return FK_CPCODE_;
            }
            set
            {
                FK_CPCODE_ = value;
            }
        }
		
		private string FK_SB_YM_;
      
        /// <summary>
        /// The public name FkSbYm differs in form from its backing field FK_SB_YM_.
        /// </summary>
        public string FkSbYm
        {
            get
            {
                return FK_SB_YM_;
            }
            set
            {
                FK_SB_YM_ = value;
            }
        }

    }
}
