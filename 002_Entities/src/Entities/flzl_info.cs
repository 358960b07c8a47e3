/*
 * Carries one classification record: declaration keys, tax-kind and invoice-kind code/name pairs,
 * attachment name and text, several flag/reason string pairs and three display booleans. Every
 * setter stores to its private field and then calls the inherited NotifyPropertyChanged with a
 * string, so bound views hear of each assignment. That string matches the property name except on
 * the two properties whose names differ from their fields. bb_flagCny is the one computed member:
 * it derives a currency symbol from bb_flag each time it is read.
 */
namespace Entities
{
   public class flzl_info:ParentClass
    {

       private string flzl_ID_;              //主键分类资料ID
       /// <summary>
       /// Marked as the key through the Property attribute.
       /// </summary>
       [Property("Key")]
       public string flzl_ID
       {
           get { return flzl_ID_; }
           // The notification fires even when the new value equals the old one, because no setter
           // in this class compares the two first.
           set { flzl_ID_ = value; NotifyPropertyChanged("flzl_ID"); }
       }

       private string sb_ym_;                //申报年月
       public string sb_ym
       {
           get { return sb_ym_; }
           set { sb_ym_ = value; NotifyPropertyChanged("sb_ym"); }
       }

       private string sb_pc_;                //申报批次
       public string sb_pc
       {
           get { return sb_pc_; }
           set { sb_pc_ = value; NotifyPropertyChanged("sb_pc"); }
       }

       private string sb_id_;                //申报ID
       public string sb_id
       {
           get { return sb_id_; }
           set { sb_id_ = value; NotifyPropertyChanged("sb_id"); }
       }
       private string ysb_id_;                //源申报ID
       public string OriginalInsuranceId
       {
           get { return ysb_id_; }
           // Raises the change under "ysb_id" rather than "OriginalInsuranceId", so a handler must
           // listen for ysb_id to react to this property.
           set { ysb_id_ = value; NotifyPropertyChanged("ysb_id"); }
       }

       private string lc_id_;                //流程ID
       public string lc_id
       {
           get { return lc_id_; }
           set { lc_id_ = value; NotifyPropertyChanged("lc_id"); }
       }

       private string slzl_code_;            //税种分类编码
       public string slzl_code
       {
           get { return slzl_code_; }
           set { slzl_code_ = value; NotifyPropertyChanged("slzl_code"); }
       }

       private string slzl_name_;            //税种分类名称
       public string slzl_name
       {
           get { return slzl_name_; }
           set { slzl_name_ = value; NotifyPropertyChanged("slzl_name"); }
       }

       private string flzl_code_;            //发票种类编码
       public string flzl_code
       {
           get { return flzl_code_; }
           set { flzl_code_ = value; NotifyPropertyChanged("flzl_code"); }
       }

       private string flzl_name_;            //发票种类名称
       public string flzl_name
       {
           get { return flzl_name_; }
           set { flzl_name_ = value; NotifyPropertyChanged("flzl_name"); }
       }


       private string filename_;            //附件名称
       public string filename
       {
           get { return filename_; }
           set { filename_ = value; NotifyPropertyChanged("filename"); }
       }

       private string filetext_;            //附件文稿
       public string filetext
       {
           get { return filetext_; }
           set { filetext_ = value; NotifyPropertyChanged("filetext"); }
       }

       private string tabname_;             //档案名称 CustomerInfo  Base_LineCross
       public string tabname
       {
           get { return tabname_; }
           set { tabname_ = value; NotifyPropertyChanged("tabname"); }
       }

       private string tabtype_;             //表类型
       public string tabtype
       {
           get { return tabtype_; }
           set { tabtype_ = value; NotifyPropertyChanged("tabtype"); }
       }

       private string jq_flag_;             //缴圈标示
       public string jq_flag
       {
           get { return jq_flag_; }
           set { jq_flag_ = value; NotifyPropertyChanged("jq_flag"); }
       }

       private string sl_flag_;             //申领标示
       public string sl_flag
       {
           get { return sl_flag_; }
           set { sl_flag_ = value; NotifyPropertyChanged("sl_flag"); }
       }

       private string sl_yy_;             //申领原因
       public string sl_yy
       {
           get { return sl_yy_; }
           set { sl_yy_ = value; NotifyPropertyChanged("sl_yy"); }
       }

       private string zf_flag_;             //作废标示
       public string zf_flag
       {
           get { return zf_flag_; }
           set { zf_flag_ = value; NotifyPropertyChanged("zf_flag"); }
       }

       private string zf_yy_;             //作废原因
       public string zf_yy
       {
           get { return zf_yy_; }
           set { zf_yy_ = value; NotifyPropertyChanged("zf_yy"); }
       }

       private string bz_flag_;             //备注标示
       public string bz_flag
       {
           get { return bz_flag_; }
           set { bz_flag_ = value; NotifyPropertyChanged("bz_flag"); }
       }

       private string bz_yy_;             //备注原因
       public string bz_yy
       {
           get { return bz_yy_; }
           set { bz_yy_ = value; NotifyPropertyChanged("bz_yy"); }
       }


       private bool isShowsc_;
       /// <summary>
       /// Starts false, like isShowck and isShowdl, so unlike the string fields these three are
       /// never null.
       /// </summary>
       public bool isShowsc
       {
           get { return isShowsc_; }
           set { isShowsc_ = value; NotifyPropertyChanged("isShowsc"); }
       }

       private bool isShowck_;
       public bool isShowck
       {
           get { return isShowck_; }
           set { isShowck_ = value; NotifyPropertyChanged("isShowck"); }
       }

       private bool isShowdl_;
       public bool isShowdl
       {
           get { return isShowdl_; }
           set { isShowdl_ = value; NotifyPropertyChanged("isShowdl"); }
       }

       private string flzlcode_ID_;
       public string flzlcode_ID
       {
           get { return flzlcode_ID_; }
           set { flzlcode_ID_ = value; NotifyPropertyChanged("flzlcode_ID"); }
       }

       private string bb_flag_;                 //币别标示
       public string bb_flag
       {
           get { return bb_flag_; }
           // bb_flagCny reads this value to pick its symbol. Setting it raises only "bb_flag", so
           // a view bound to bb_flagCny is not told that the symbol may have changed.
           set { bb_flag_ = value; NotifyPropertyChanged("bb_flag"); }
       }
       private string sub_id_;                 // 直接下级SBID
       public string sub_id
       {
           get { return sub_id_; }
           set { sub_id_ = value; NotifyPropertyChanged("sub_id"); }
       }

       private string zssb_id_;                 //主申报ID
       public string CollectionInsuranceId
       {
           get { return zssb_id_; }
           // Raises the change under "zssb_id" rather than "CollectionInsuranceId", matching the
           // field's stem instead of the property name.
           set { zssb_id_ = value; NotifyPropertyChanged("zssb_id"); }
       }


       private string slzl_ID_;
       public string slzl_ID
       {
           get { return slzl_ID_; }
           set { slzl_ID_ = value; NotifyPropertyChanged("slzl_ID"); }
       }

       // 属性，非数据表字段

       private string bb_flagCny_;     
       /// <summary>
       /// Not a table column: the value is computed from bb_flag and rewritten into the backing
       /// field on every read.
       /// </summary>
       public string bb_flagCny
       {
         // Only the exact strings for US dollar and renminbi map to a symbol. For example, bb_flag
         // "美元" gives "$", "人民币" gives "￥", and null or any other text gives "".
         get { if (bb_flag == "美元") bb_flagCny_ = "$"; else if (bb_flag == "人民币") bb_flagCny_ = "￥"; else bb_flagCny_ = ""; return bb_flagCny_; }
         // A value set here is raised to listeners, but the next get overwrites it with the symbol
         // derived from bb_flag, so the assignment does not persist.
         set { bb_flagCny_ = value; NotifyPropertyChanged("bb_flagCny"); }
       }
       
    }
}
