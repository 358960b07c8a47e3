/*
 * Same shape as JLBAIsErrorEntity with fewer members: each bool property stores into its private
 * field and then calls RaisePropertyChanged with its own name on every assignment, whether or not
 * the value changed. It keeps jhfpl beside jhfpl_new, a separate flag for the new value, and every
 * field starts false.
 */
using ElraDor.Helper;

namespace DalraRex.Model
{
    /// <summary>
    ///处理进口料件功能-进料备案-批量审核-信息是否有误实体类 
    /// </summary>
    public class JLBGIsErrorEntity : ObservableObject
    {
        //声波编码
        private bool _sb_ym;
        public bool sb_ym
        {
            get { return _sb_ym; }
            set
            {
                _sb_ym = value;
                RaisePropertyChanged("sb_ym");
            }
        }

        //进料总料件费
        private bool _jhfpl;
        /// <summary>
        /// A bool despite the fee named in its comment, so it flags the total rather than holding
        /// it; jhfpl_new below is set and notified on its own, and nothing ties the two together.
        /// </summary>
        public bool jhfpl
        {
            get { return _jhfpl; }
            set
            {
                _jhfpl = value;
                RaisePropertyChanged("jhfpl");
            }
        }

        //新进料总料件费
        private bool _jhfpl_new;
        public bool jhfpl_new
        {
            get { return _jhfpl_new; }
            set
            {
                _jhfpl_new = value;
                RaisePropertyChanged("jhfpl_new");
            }
        }

        //备注
        private bool _note;
        public bool note
        {
            get { return _note; }
            set
            {
                _note = value;
                RaisePropertyChanged("note");
            }
        }

        //声波标识
        private bool _sb_flag;
        public bool sb_flag
        {
            get { return _sb_flag; }
            set
            {
                _sb_flag = value;
                RaisePropertyChanged("sb_flag");
            }
        }

        //上海标识
        private bool _sh_flag;
        public bool sh_flag
        {
            get { return _sh_flag; }
            set
            {
                _sh_flag = value;
                RaisePropertyChanged("sh_flag");
            }
        }

        //标识页签
        private bool _bsy;
        public bool bsy
        {
            get { return _bsy; }
            set
            {
                _bsy = value;
                RaisePropertyChanged("bsy");
            }
        }

        //是否由订单界面传过来
        private bool _flag;
        public bool flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                RaisePropertyChanged("flag");
            }
        }

        /// <summary>
        /// Explicitly initialised to false, the same value every other field here starts with by
        /// default; the raised name "Upbool" follows the property's capitalisation.
        /// </summary>
        private bool upbool = false;
        /// <summary>
        /// 批量修改无料号选中
        /// </summary>
        public bool Upbool
        {
            get { return (upbool); }
            set
            {
                upbool = value;
                RaisePropertyChanged("Upbool");
            }
        }

    }
}
