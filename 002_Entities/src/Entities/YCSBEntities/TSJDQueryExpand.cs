/*
 * Holds five string values on an Expand subclass, with a constructor that only runs the base
 * constructor. Each property reads and writes its own backing field directly, with no validation
 * and no change notification.
 */
using Entities;

namespace Entities.YCSBEntities
{
    public class TSJDQueryExpand : Expand
    {
      
        
		private string SB_YM_;
        public TSJDQueryExpand()
            : base()
        {

        }
        public string SB_YM
        {
            get
            {
                return SB_YM_;
            }
            set
            {
                SB_YM_ = value;
            }
        }
		
		private string ACC_NO_;
      
        public string ACC_NO
        {
            get
            {
                return ACC_NO_;
            }
            set
            {
                ACC_NO_ = value;
            }
        }
		
		private string VALI_INFO_;
      
        public string VALI_INFO
        {
            get
            {
                return VALI_INFO_;
            }
            set
            {
                VALI_INFO_ = value;
            }
        }
		
		/// <summary>
		/// Paging values are stored as strings, so a caller that needs numbers must parse them.
		/// Empty or non-numeric text is accepted here unchanged.
		/// </summary>
		private string PAGE_PER_NUM_;
      
        public string PAGE_PER_NUM
        {
            get
            {
                return PAGE_PER_NUM_;
            }
            set
            {
                PAGE_PER_NUM_ = value;
            }
        }
		
		private string PAGE_NEXT_NUM_;
      
        public string PAGE_NEXT_NUM
        {
            get
            {
                return PAGE_NEXT_NUM_;
            }
            set
            {
                PAGE_NEXT_NUM_ = value;
            }
        }

    }
}
