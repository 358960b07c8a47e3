/*
 * Two observable classes each hold a fixed set of independent bool flags, one per named field, and
 * do nothing beyond storing them. Each setter writes its backing field and then calls the
 * inherited RaisePropertyChanged with the same fixed argument, so a change to any one flag sends
 * the same notification no matter which flag changed. Nothing validates the flags or ties them to
 * one another, and both constructors are empty, so every flag starts false until a caller sets it.
 */
using ElraDor.Helper;

namespace GardeDex.Model
{
    /// <summary>
    /// Nine flags, each read and written only through the matching public property below.
    /// </summary>
    public class khda_infoErrorEntity : ObservableObject
    {
        #region///自定义审批错误状态
       private bool _qylx;
       private bool _cpcode;
       private bool _shxy_no;
       private bool _nsrdj_no;
       private bool _cpname;
       private bool _dlr;
       private bool _khda_no;
       private bool _areacode;
       private bool _dldate;

       public bool qylx
       {
           get { return _qylx; }
           set
           {
               _qylx = value;
               // The call runs on every assignment, even when the new value equals the old one,
               // and its argument does not name qylx; every other setter in both classes follows
               // the same pattern.
               RaisePropertyChanged("");
           }
       }

       public bool cpcode
       {
           get { return _cpcode; }
           set
           {
               _cpcode = value;
               RaisePropertyChanged("");
           }
       }

       public bool shxy_no
       {
           get { return _shxy_no; }
           set
           {
               _shxy_no = value;
               RaisePropertyChanged("");
           }
       }

       public bool nsrdj_no
       {
           get { return _nsrdj_no; }
           set
           {
               _nsrdj_no = value;
               RaisePropertyChanged("");
           }
       }

       public bool cpname
       {
           get { return _cpname; }
           set
           {
               _cpname = value;
               RaisePropertyChanged("");
           }
       }

       public bool dlr
       {
           get { return _dlr; }
           set
           {
               _dlr = value;
               RaisePropertyChanged("");
           }
       }

       public bool khda_no
       {
           get { return _khda_no; }
           set
           {
               _khda_no = value;
               RaisePropertyChanged("");
           }
       }

       public bool areacode
       {
           get { return _areacode; }
           set
           {
               _areacode = value;
               RaisePropertyChanged("");
           }
       }

       public bool dldate
       {
           get { return _dldate; }
           set
           {
               _dldate = value;
               RaisePropertyChanged("");
           }
       }
       #endregion

       #region 构造函数
       /// <summary>
       /// The constructor is empty and sets no flag, so all nine stay at the bool default of false.
       /// </summary>
       public khda_infoErrorEntity()
       {
       }
        #endregion


    }


    /// <summary>
    /// Follows the same pattern as the class above, with three flags instead of nine.
    /// </summary>
    public class DepartinfoErrorEntity : ObservableObject
    {
        #region///自定义审批错误状态
       private bool _dp_no;
       private bool _dpname;
       private bool _dp_func;

       public bool dp_no
       {
           get { return _dp_no; }
           set
           {
               _dp_no = value;
               RaisePropertyChanged("");
           }
       }

       public bool dpname
       {
           get { return _dpname; }
           set
           {
               _dpname = value;
               RaisePropertyChanged("");
           }
       }

       public bool dp_func
       {
           get { return _dp_func; }
           set
           {
               _dp_func = value;
               RaisePropertyChanged("");
           }
       }
       #endregion

       #region 构造函数
       public DepartinfoErrorEntity()
       {
       }
        #endregion


    }
}
