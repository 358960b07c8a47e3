using System;
using Entities; 

namespace Entities.SC.PIMVerificationEntities
{
    /// <summary>
    /// One feedback line per good on a filed declaration, carrying its quantity in the first unit
    /// and its value in both yuan and dollars. The amount and fstcount fields are non-nullable
    /// decimals, so an absent value reads as 0, not null, and sums over lines treat it as zero.
    /// lj_date and DeclareDate are nullable and may be unset. AddTime and UpdateTime are strings,
    /// so any ordering by them compares text, not time.
    /// </summary>
    public class DeclarationFeedbackRecord : ParentClass
    {
    		
    	/// <summary> hxbgd_fk_ID</summary>
    	[Property("Key")]
    	public string DeclarationFeedbackId { get; set; }
    	
    	/// <summary> ba_no</summary>
    	public string FilingNo { get; set; }
    	
    	/// <summary> jckbz</summary>
    	public string ImportExportFlag { get; set; }
    	
    	/// <summary> bgd_no</summary>
    	public string DeclarationNo { get; set; }
    	
    	/// <summary> lj_date</summary>
    	public DateTime? lj_date { get; set; }
    	
    	/// <summary> sbrq</summary>
    	public DateTime? DeclareDate { get; set; }
    	
    	/// <summary> kacode_ID</summary>
    	public string kacode_ID { get; set; }
    	
    	/// <summary> tdcode_ID</summary>
    	public string tdcode_ID { get; set; }
    	
    	/// <summary> cmcode</summary>
    	public string cmcode { get; set; }
    	
    	/// <summary> cmname</summary>
    	public string cmname { get; set; }
    	
    	/// <summary> fstunit</summary>
    	public string fstunit { get; set; }
    	
    	/// <summary> fstcount</summary>
    	public decimal fstcount { get; set; }
    	
    	/// <summary> rmb_amt</summary>
    	public decimal RmbAmount { get; set; }
    	
    	/// <summary> usd_amt</summary>
    	public decimal UsdAmount { get; set; }
    	
    	/// <summary> AddUserID</summary>
    	public string AddUserID { get; set; }
    	
    	/// <summary> AddTime</summary>
    	public string AddTime { get; set; }
    	
    	/// <summary> UpdateUserID</summary>
    	public string UpdateUserID { get; set; }
    	
    	/// <summary> UpdateTime</summary>
    	public string UpdateTime { get; set; }
    	
    	
    	/// <summary> tdcode</summary>
    	public string tdcode { get; set; }
    	
    	/// <summary> kacode</summary>
    	public string kacode { get; set; }
    	
    	/// <summary> name</summary>
    	public string name { get; set; }
    	
    	/// <summary> tdname</summary>
    	public string tdname { get; set; }
    	
    	/// <summary> lb</summary>
    	public string Category { get; set; }
    	
    	/// <summary> jckbzChinese</summary>
    	public string jckbzChinese { get; set; }
    }
}
