/*
 * Draws a WinForms button itself, using four swappable background images for the normal, hover,
 * focus and pressed looks and a drawn rounded gradient when disabled. The mouse, focus and enabled
 * overrides write the shared state field and pick ForeColor from FontColor or DefaultFontColor.
 * OnPaint reads that field to choose the background. It then gets icon and text rectangles from
 * Compute and draws the text with flags from ToTextFormatFlags. SetStyles must run in the
 * constructor so that UserPaint and double buffering are on before any painting happens.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ETRIMP_ControlLibrary
{
    public class BELMETRA_Button : Button
    {

        private IContainer components = null;

        private Image _normalImg;//正常的
        private Image _highlightImg;//高亮的
        private Image _focusImg;//焦點的
        private Image _DownImg;//按下的
        private Color fontColor;//文字鼠標經過用的字體顏色
        private Color defaultFontColor;//文字默認顏色
        /// <summary>
        /// This is the one value OnPaint switches on to choose a background; the event overrides
        /// write it, and so does OnPaint itself when the control is disabled.
        /// </summary>
        private ControlState state = ControlState.Normal;//默认为正常状态

        private Font AppFont = new Font("Kaiti", 10);


        //自定義組成：有圖片組成，有繪圖組成 gdi+ 

        private void InitializeComponent()
        {
            components = new Container();
        }

        /// <summary>
        /// 正常样式的图片
        /// </summary>
        [Description("Button正常样式")]//描述特性
        public Image NormalImg
        {
            get { return _normalImg; }
            set { _normalImg = value; }
        }

        [Description("鼠标移动到Button上样式")]//描述特性
        public Image HighlightImg
        {
            get { return _highlightImg; }
            set { _highlightImg = value; }
        }

        /// <summary>
        /// 焦点样式的图片
        /// </summary>
        [Description("Button焦点样式")]//描述特性
        public Image FocusImg
        {
            get { return _focusImg; }
            set { _focusImg = value; }
        }

        /// <summary>
        /// 按下样式的图片
        /// </summary>
        [Description("Button按下样式")]//描述特性
        public Image DownImg
        {
            get { return _DownImg; }
            set { _DownImg = value; }
        }

        [Description("ButtonFont鼠标经过")]//描述特性
        public Color FontColor
        {
            set
            {
                fontColor = value;
            }

            get
            {
                return fontColor;
            }
        }

        [Description("ButtonFont默认")]//描述特性
        public Color DefaultFontColor
        {
            set
            {
                defaultFontColor = value;
            }
            get
            {
                return defaultFontColor;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BELMETRA_Button()
            : base()
        {
            // The four backgrounds start as images from the library's resources; the image
            // properties can replace them at any time.
            _normalImg = global::ETRIMP_ControlLibrary.Properties.Resources.LoadBitmap5624();
            _highlightImg = global::ETRIMP_ControlLibrary.Properties.Resources.LoadBitmap5600();
            _focusImg = global::ETRIMP_ControlLibrary.Properties.Resources.belmetra_red;
            _DownImg = global::ETRIMP_ControlLibrary.Properties.Resources.LoadBitmap5522();
            // Both colors start as white, so hover text and default text look the same until a
            // caller sets one of them.
            this.fontColor = Color.White;
            this.defaultFontColor = Color.White;

            //设置控件自定义模式（绘制自行绘制，自画，由你控制）
            SetStyles();
            this.Font = new Font("Kaiti", 10f);
            this.ForeColor = fontColor;
            // The default size is 75 by 26, and the layout examples below use that size.
            this.Size = new Size(75, 26);

        }

        //图标的宽度，没有图标时为16
        private int GetImgDefaultWidth()
        {
            // With no Image this returns 16, and a 24-pixel-wide icon gives 24; Compute uses the
            // value as both width and height of the square icon rectangle.
            return (Image == null) ? 16 : Image.Width;
        }

        /// <summary>
        /// 重写鼠标进入控件方法
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            // Hovering always switches to the highlight image and the hover font color.
            state = ControlState.Highlight;
            this.ForeColor = fontColor;

            base.OnMouseEnter(e);//继续原来的功能
        }

        /// <summary>
        /// 重写鼠标离开控件
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            // If the pointer leaves while the button holds focus after a hover, or while it is
            // already in Focus, the focus look is kept; every other case drops back to Normal with
            // the default color.
            if ((state == ControlState.Highlight && this.Focused == true) || state == ControlState.Focus)
            {
                state = ControlState.Focus;
                this.ForeColor = fontColor;
            }
            else
            {
                state = ControlState.Normal;
                this.ForeColor = defaultFontColor;
            }
            base.OnMouseLeave(e);

        }

        /// <summary>
        /// 鼠标按下时的处理
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // Right and middle presses leave state unchanged and only run the base behaviour.
            if (mevent.Button != MouseButtons.Left)
            {
                base.OnMouseDown(mevent); //其他样式的
                return;
            }

            //只处理左键
            state = ControlState.Down;
            this.ForeColor = fontColor;
            base.OnMouseDown(mevent);
        }

        /// <summary>
        /// 松开鼠标时重绘
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            if (mevent.Button != MouseButtons.Left)
            {
                // A non-left release still switches the text to the hover color.
                this.ForeColor = fontColor;
                base.OnMouseUp(mevent);
                return;
            }


            // Release starts from Focus and upgrades to Highlight only if the pointer is still
            // over the button; on a 75x26 button a release at (80,10) is outside, so the state
            // stays Focus.
            state = ControlState.Focus;
            //判断鼠标位置是否在控件范围内
            Rectangle rect = this.ClientRectangle;
            if (rect.Contains(mevent.Location) == true)
            {
                state = ControlState.Highlight;
            }
            this.ForeColor = fontColor;
            base.OnMouseUp(mevent);
        }

        /// <summary>
        /// 处理控件失去焦点的情况---》确保还原原来的状态
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            // Losing focus always returns to Normal, even when the pointer is still over the
            // button.
            state = ControlState.Normal;
            this.ForeColor = defaultFontColor;
            base.OnLostFocus(e);
        }

        /// <summary>
        /// 启用状态改变时更新状态
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Re-enabling always restarts at Normal, whatever the state was before Disabled.
            if (this.Enabled == false)
            {
                state = ControlState.Disabled;
            }
            else
            { //意味着从Disable-->Enabled
                state = ControlState.Normal;
            }
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// 自行绘制时机
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            // The base paint runs first, and everything below is drawn over it.
            base.OnPaint(pevent);

            Graphics graphic = null;

            graphic = pevent.Graphics;

            //0、渲染模式图像平滑
            graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;

            Rectangle imageRect;
            Rectangle textRect;
            Compute(out imageRect, out textRect);

            // At paint time Disabled overrides any stored state, and this write stays in the
            // field.
            if (this.Enabled == false)
            {
                state = ControlState.Disabled;
            }

            //1、绘制背景
            switch (state)
            {
                case ControlState.Normal:
                    // Each image case passes the whole image as the source rectangle and the
                    // client area as the target; the image has to be non-null here because its
                    // Width and Height are read.
                    RenderHelper.DrawImageWithNineRect(graphic, _normalImg, this.ClientRectangle, new Rectangle(0, 0, _normalImg.Width, _normalImg.Height));
                    break;
                case ControlState.Highlight:
                    RenderHelper.DrawImageWithNineRect(graphic, _highlightImg, this.ClientRectangle, new Rectangle(0, 0, _highlightImg.Width, _highlightImg.Height));
                    break;
                case ControlState.Focus:
                    RenderHelper.DrawImageWithNineRect(graphic, _focusImg, this.ClientRectangle, new Rectangle(0, 0, _focusImg.Width, _focusImg.Height));
                    break;
                case ControlState.Down:
                    RenderHelper.DrawImageWithNineRect(graphic, _DownImg, this.ClientRectangle, new Rectangle(0, 0, _DownImg.Width, _DownImg.Height));
                    break;
                case ControlState.Disabled:
                    // Only the disabled look is drawn from code rather than from an image.
                    DrawBackgoundCustomerDiy(graphic);
                    break;
                default:
                    break;
            }

            //2、绘制图标
            if (this.Image != null)
            {
                // The source region starts at 0,0, with its width from GetImgDefaultWidth and its
                // height from the image, and it is drawn into the rectangle that Compute chose.
                graphic.DrawImage(Image, imageRect, 0, 0, GetImgDefaultWidth(), Image.Height, GraphicsUnit.Pixel);
            }

            //3、绘制文本
            Color foreColor;//字的颜色
            // When disabled, the text is painted in the system gray no matter what FontColor
            // holds.
            if (this.Enabled == true)
            {
                foreColor = this.ForeColor;
            }
            else
            {
                foreColor = SystemColors.GrayText;
            }

            // TextRenderer.DrawText() - 使用GDI的渲染引擎
            TextRenderer.DrawText(graphic, this.Text,
                this.Font, textRect, foreColor,
                (ToTextFormatFlags(this.TextAlign, this.RightToLeft == RightToLeft.Yes)));

        }

        //重新设置释放资源的方法
        protected override void Dispose(bool disposing)
        {
            // Images and the font are disposed only on the disposing path, but the fields are
            // cleared on both paths.
            if (disposing == true)
            {
                if (_normalImg != null)
                    _normalImg.Dispose();

                if (_highlightImg != null)
                    _highlightImg.Dispose();

                if (_DownImg != null)
                    _DownImg.Dispose();

                if (_focusImg != null)
                    _focusImg.Dispose();

                if (AppFont != null)
                    AppFont.Dispose();
            }
            _normalImg = null;
            _highlightImg = null;
            _focusImg = null;
            _DownImg = null;
            AppFont = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// 设置绘图的属性--把控制绘图的变量设置为最有效的
        /// </summary>
        private void SetStyles()
        {
            //1、SupportsTransparentBackColor：
            //支持背景透明（一定设置背景色加上Alpha）
            //BackColor-->Color.FromArgb(Alpha,)--->Alpha:透明度
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            //2、OptimizedDoubleBuffer：
            //优化Buffer
            //当绘制发生改变要重绘(就有可能发生闪烁)，
            //绘制时采用双缓冲机制，防止要重绘的时候原有的画面已经清除掉了
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);


            //3、AllPaintingInWmPaint
            //相当于：当监听到绘制消息，不会引发相应的绘制事件（绘制要不要自己调）；
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);


            //4、ResizeRedraw：
            //重绘函数：改变大小之后---》文字位置发生改变了
            SetStyle(ControlStyles.ResizeRedraw, true);


            //5、UserPaint:
            //用户自行处理大多数绘制，
            //也就是按钮的键，全部自己弄，一遍用你自己的绘制逻辑
            //不让它采用默认的
            SetStyle(ControlStyles.UserPaint, true);


            // Applies the style bits set above to the control.
            UpdateStyles();

        }

        /// <summary>
        /// 计算文本和图片的位置（也就是矩阵范围）---》给出图像矩阵和文本矩阵
        /// </summary>
        private void Compute(out Rectangle imageRect, out Rectangle textRect)
        {
            // Both rectangles start empty, so any TextImageRelation value not listed below leaves
            // them empty.
            imageRect = Rectangle.Empty;
            textRect = Rectangle.Empty;

            // With no icon, the text keeps a 3-pixel margin on each side; a 75-wide button gives
            // x=3 and width 69.
            if (this.Image == null)
            {
                //不显示图片
                textRect = new Rectangle(3, 0, this.Width - 6, this.Height);
                return;
            }

            switch (this.TextImageRelation)//文本和图片关系
            {
                case TextImageRelation.Overlay:
                    // Overlay puts the icon at the left, centred vertically, with text over the
                    // full width; height 26 and a 16 icon give y=(26-16)/2=5.
                    imageRect = new Rectangle(3, (this.Height - GetImgDefaultWidth()) / 2, GetImgDefaultWidth(), GetImgDefaultWidth());
                    textRect = new Rectangle(3, 0, this.Width - 6, this.Height);
                    break;

                case TextImageRelation.ImageAboveText:
                    // The icon is centred horizontally 3 pixels from the top, and the text runs
                    // from the icon's bottom to 2 pixels above the control's edge. For 75x60 with
                    // a 16 icon, the image is (29,3,16,16) and the text is y=19, height
                    // 60-19-2=39.
                    imageRect = new Rectangle((this.Width - GetImgDefaultWidth()) / 2, 3, GetImgDefaultWidth(), GetImgDefaultWidth());
                    textRect = new Rectangle(3, imageRect.Bottom, this.Width - 6, this.Height - imageRect.Bottom - 2);
                    break;
                case TextImageRelation.TextAboveImage:
                    // The icon sits 3 pixels above the bottom edge, and the text fills from y=3
                    // down to 3 pixels above the icon. For 75x60 with a 16 icon, the image y is 41
                    // and the text height is 35.
                    imageRect = new Rectangle((this.Width - GetImgDefaultWidth()) / 2, this.Height - GetImgDefaultWidth() - 3, GetImgDefaultWidth(), GetImgDefaultWidth());
                    textRect = new Rectangle(0, 3, this.Width, imageRect.Y - 3);
                    break;
                case TextImageRelation.ImageBeforeText:
                    // The text starts 3 pixels after the icon. For 75x26 with a 16 icon, the image
                    // is (3,5,16,16), Right=19, and the text is x=22 with width 75-19-6=50.
                    imageRect = new Rectangle(3, (this.Height - GetImgDefaultWidth()) / 2, GetImgDefaultWidth(), GetImgDefaultWidth());
                    textRect = new Rectangle(imageRect.Right + 3, 0, this.Width - imageRect.Right - 6, this.Height);
                    break;
                case TextImageRelation.TextBeforeImage:
                    // The icon sits 6 pixels from the right edge, and the text ends 3 pixels
                    // before it. For 75x26 with a 16 icon, the image x is 53 and the text width is
                    // 50.
                    imageRect = new Rectangle(this.Width - GetImgDefaultWidth() - 6, (this.Height - GetImgDefaultWidth()) / 2, GetImgDefaultWidth(), GetImgDefaultWidth());//图片
                    textRect = new Rectangle(3, 0, imageRect.X - 3, this.Height);//字
                    break;
                default:
                    break;
            }

            // Each rectangle is mirrored as X = Width - Right; an image at (3,5,16,16) on a
            // 75-wide button moves to X=75-19=56.
            if (this.RightToLeft == RightToLeft.Yes)
            {
                imageRect.X = this.Width - imageRect.Right;
                textRect.X = this.Width - textRect.Right;
            }
        }

        /// <summary>
        /// 自定义样式的绘制：！不能采用图片来绘制（慎用）（缩放，失真，主要目的：Button）
        /// 把绘制的目标定在自己的手里---》画布
        /// </summary>
        private void DrawBackgoundCustomerDiy(Graphics g)
        {
            // The same radius is used for the border path and the inner fill path.
            int radius = 4;//圆角半径
            //定义几个自定义的矩形
            Rectangle RectRound = this.ClientRectangle;
            // The path is one pixel shorter than the client area, so the one-pixel border's bottom
            // line falls on the last visible row.
            using (GraphicsPath path = RenderHelper.CreateRoundPath(new Rectangle(RectRound.X, RectRound.Y, RectRound.Width, RectRound.Height - 1), radius))//图形路径
            {
                //绘制边框
                using (Pen pen = new Pen(Color.FromArgb(156, 165, 177)))
                {
                    g.DrawPath(pen, path);
                }

                //里面的圆矩形范围
                Rectangle FirstRect = new Rectangle(RectRound.X + 1, RectRound.Y + 1, RectRound.Width - 2, RectRound.Height - 2 - 1);

                //定义圆形边框
                using (GraphicsPath frame = RenderHelper.CreateRoundPath(FirstRect, radius))
                {
                    //绘制里面的圆矩形
                    using (LinearGradientBrush lg = new LinearGradientBrush(FirstRect, Color.FromArgb(247, 252, 254),
                        Color.FromArgb(230, 240, 243), LinearGradientMode.Vertical))
                    {
                        // The gradient runs top to bottom between two fixed colors across the
                        // inner rectangle.
                        g.FillPath(lg, frame);
                    }
                }
            }
        }

        /// <summary>
        /// 文本格式化
        /// </summary>
        internal static TextFormatFlags ToTextFormatFlags(ContentAlignment align, bool rightToLeft)
        {

            //align -->TextFormatFlags


            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.WordBreak;

            if (rightToLeft)
            {
                // Right-to-left adds Right and RightToLeft before the alignment is mapped, and the
                // alignment flags are ORed on top of them.
                flags |= TextFormatFlags.Right | TextFormatFlags.RightToLeft;
            }

            // TopLeft and any unmatched value add nothing, which leaves the top-left default;
            // MiddleCenter, for example, gives
            // SingleLine|WordBreak|HorizontalCenter|VerticalCenter.
            if (align == ContentAlignment.BottomCenter)
            {
                flags |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
            }
            else if (align == ContentAlignment.BottomLeft)
            {
                // Left is the default horizontal placement, so BottomLeft needs only Bottom.
                flags |= TextFormatFlags.Bottom;
            }
            else if (align == ContentAlignment.BottomRight)
            {
                flags |= TextFormatFlags.Bottom | TextFormatFlags.Right;
            }
            else if (align == ContentAlignment.MiddleCenter)
            {
                flags |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
            }
            else if (align == ContentAlignment.MiddleLeft)
            {
                // MiddleLeft likewise needs only the vertical flag.
                flags |= TextFormatFlags.VerticalCenter;
            }
            else if (align == ContentAlignment.MiddleRight)
            {
                flags |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
            }
            else if (align == ContentAlignment.TopCenter)
            {
                // Top is the default vertical placement, so the top alignments add only a
                // horizontal flag.
                flags |= TextFormatFlags.HorizontalCenter;
            }
            else if (align == ContentAlignment.TopRight)
            {
                flags |= TextFormatFlags.Right;
            }
            return flags;  
        }
    }
}
