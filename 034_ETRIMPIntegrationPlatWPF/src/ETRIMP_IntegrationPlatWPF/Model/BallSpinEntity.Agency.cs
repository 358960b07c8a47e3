// Names the agency check page (ForeignTradeAgencyViewModel .2/.3) gives a ball's colour and its result button
// and link; they are the ball's own BallColor / ButtonVisibility / ButtonContent / ButtonCommand / LinkVisibility / LinkText.
using ElraDor.Helper;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public partial class BallSpinEntity
    {
        /// <summary>小球颜色 (= BallColor)</summary>
        public string Bcolor
        {
            get { return BallColor; }
            set { BallColor = value; }
        }

        /// <summary>结果按钮 (= ButtonVisibility / ButtonContent / ButtonCommand)</summary>
        public Visibility BallSpinVisibility
        {
            get { return ButtonVisibility; }
            set { ButtonVisibility = value; }
        }

        public string Btext
        {
            get { return ButtonContent as string; }
            set { ButtonContent = value; }
        }

        public RelayCommand BallSpinCommand
        {
            get { return ButtonCommand; }
            set { ButtonCommand = value; }
        }

        /// <summary>打印链接 (= LinkVisibility / LinkText; the link runs LinkCommand)</summary>
        public Visibility PrintVisibility
        {
            get { return LinkVisibility; }
            set { LinkVisibility = value; }
        }

        public string JumptoMessage
        {
            get { return LinkText; }
            set { LinkText = value; }
        }

        /// <summary>the link's command (LinkCommand) under the name the agency page sets it by</summary>
        public RelayCommand UnCommitCommand
        {
            get { return LinkCommand; }
            set { LinkCommand = value; }
        }
    }
}
