/*
 * A WinForms TextBox that paints its own one-pixel border in a color chosen by a
 * hover/focus/disabled state, shows a hint text while empty and unfocused, and can filter typed
 * keys down to integer or decimal input. The mouse, focus and enabled overrides write the
 * controlState field. WndProc lets the base control handle each message first; after messages 0xF
 * and 0x133 it draws the border and hint over the native rendering. OnKeyPress sends keys by
 * InputStyle to IntKeyPress, PositiveKeyPress or DecimalNumberKeyPress, which reject keys by
 * setting Handled and sometimes rewrite Text to move a minus sign to the front.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace ETRIMP_ControlLibrary
{
    /// <summary>
    /// Summary description for ETRIMP_TextBox.
    /// </summary>
    public partial class ETRIMP_TextBox : System.Windows.Forms.TextBox
    {

        #region 声明

        /// <summary>
        /// Written by the mouse, focus and enabled overrides and read by DrawTextBox to pick the
        /// border; DrawTextBox also forces it to Disabled whenever the control is disabled.
        /// </summary>
        private ControlState controlState;//当前控件状态
        private Font controlFont;//字体
        private string controlEmptyTip;//为空时显示
        private Color controlEmptyTipColor;//为空时显示的颜色
        private Color normalColor;//正常状态颜色
        private Color highlightColor;//高亮颜色
        private Color inputColor;//编辑状态颜色
        private Color disableColor;//禁用颜色
        /// <summary>
        /// Only the Decimal and Int values make OnKeyPress run a filter; with any other value every
        /// key goes straight to the base handler.
        /// </summary>
        private ControlInputStyle inputStyle = ControlInputStyle.Default;
        /// <summary>
        /// Digits allowed after the decimal point; DecimalNumberKeyPress also keeps precision + 1
        /// characters of MaxLength free for the point and those digits.
        /// </summary>
        private int precision = 0;//精度（保留几位小数）
        /// <summary>
        /// Read only when InputStyle is Int, to choose between IntKeyPress and PositiveKeyPress.
        /// </summary>
        private bool IsNegativeNum = false;//整数输入格式,是否能输入负数
        /// <summary>
        /// Records whether MaxLength currently includes the extra character for a minus sign, so
        /// the +1 or -1 is applied once per change rather than on every key.
        /// </summary>
        private bool maxLengthExtended = false;//最大长度是否已因负号加一
        private System.ComponentModel.IContainer components;

        #endregion

        #region 构造方法

        #region WndProc

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The base paints the text first, so the border is drawn on top of it; any other
            // message returns without custom drawing.
            if (0xF != m.Msg && 0x133 != m.Msg) return;
            DrawTextBox(ref m);
        }

        #endregion

        #region 构造函数

        public ETRIMP_TextBox()
        {
            #region 初始化

            // Kept in a field and assigned to Font only after InitializeComponent has run.
            this.controlFont = new Font("宋体", 9);

            this.controlEmptyTipColor = System.Drawing.Color.DarkGray;
            this.normalColor = System.Drawing.Color.LightGray;

            this.highlightColor = ColorPalette.ThemeColors.HighlightColor;
            this.inputColor = ColorPalette.ThemeColors.ShadowColor;
            this.disableColor = System.Drawing.SystemColors.ControlDark;

            #endregion

            InitializeComponent();
            // Turns on double buffering, full repaint on resize and transparent back colors before
            // the border style is set.
            this.SupportsTransparentBackColors();
            this.Font = controlFont;
            this.BorderStyle = BorderStyle.FixedSingle;
        }
        #endregion
        #endregion

        #region 属性

        [Description("当Text属性为空时编辑框内出现的提示文本")]
        public string EmptyTextTip
        {
            get
            {
                return this.controlEmptyTip;
            }

            set
            {
                if (this.controlEmptyTip == value) return;
                this.controlEmptyTip = value;
                // Repaints at once so the new hint appears; the four border-color setters below do
                // not invalidate, so a new color shows only on the next repaint.
                this.Invalidate();

            }
        }

        [Description("获取或设置EmptyTextTip的颜色")]
        public Color EmptyTextTipColor
        {
            get
            {
                return this.controlEmptyTipColor;
            }

            set
            {
                if (this.controlEmptyTipColor == value) return;
                this.controlEmptyTipColor = value;
                this.Invalidate();
            }
        }

        public Color NormalColor
        {
            get
            {
                return normalColor;
            }

            set
            {
                this.normalColor = value;
            }
        }

        public Color HighLightColor
        {
            get
            {
                return highlightColor;
            }
            set
            {
                this.highlightColor = value;
            }
        }

        public Color InputColor
        {
            get
            {
                return inputColor;
            }
            set
            {
                this.inputColor = value;
            }
        }

        public Color DisableColor
        {
            get
            {
                return disableColor;
            }
            set
            {
                this.disableColor = value;
            }
        }


        /// <summary>
        /// 获得或设置控件的输入类型。
        /// </summary>
        [Category("自定义属性")]
        [Description("获得或设置控件的输入类型。")]
        [DefaultValue(ControlInputStyle.Default)]
        public ControlInputStyle InputStyle
        {

            get
            {
                return this.inputStyle;
            }
            set
            {
                this.inputStyle = value;
            }

        }


        /// <summary>
        /// 获得或设置控件的小数位精度。
        /// </summary>
        [Category("自定义属性")]
        [Description("获得或设置控件的小数位精度。")]
        [DefaultValue(0)]
        public int Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        /// <summary>
        ///  整数输入格式,是否能输入负数。        
        /// </summary>
        [Category("自定义属性")]
        [Description("整数输入格式,是否能输入负数。")]
        [DefaultValue(false)]
        public bool NegativeNumber
        {
            get { return IsNegativeNum; }
            set { IsNegativeNum = value; }

        }

        #endregion

        #region 成联方法

        #region  1 重载方法




        /// <summary>
        /// Hovering always switches to Highlight, even if the control already has focus.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            #region 固有代码
            controlState = ControlState.Highlight;

            base.OnMouseEnter(e);
            #endregion
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            #region 固有代码
            // Leaving while focused goes back to Focus. Otherwise the state drops to Normal,
            // unless it was already Focus.
            if (controlState == ControlState.Highlight && this.Focused)
                controlState = ControlState.Focus;
            else if (controlState != ControlState.Focus)
                controlState = ControlState.Normal;

            base.OnMouseLeave(e);
            #endregion
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            #region 固有代码
            // Only the left button changes state; other buttons leave the border as it is.
            if (mevent.Button == MouseButtons.Left)
                controlState = ControlState.Highlight;

            base.OnMouseDown(mevent);
            #endregion
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            #region 固有代码
            if (mevent.Button == MouseButtons.Left)
            {
                Rectangle clientRectangle = this.ClientRectangle;
                // Releasing inside the client area keeps the hover border; releasing outside it,
                // for example after dragging out, leaves the focus border.
                if (clientRectangle.Contains(mevent.Location))
                    controlState = ControlState.Highlight;
                else
                    controlState = ControlState.Focus;
            }

            base.OnMouseUp(mevent);
            #endregion
        }

        protected override void OnLostFocus(EventArgs e)
        {
            #region 固有代码
            // Losing focus always resets to Normal, whatever the mouse position.
            controlState = ControlState.Normal;
            base.OnLostFocus(e);
            #endregion
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            #region 固有代码
            // A re-enabled control starts from Normal, which clears the Disabled state that
            // DrawTextBox forces.
            controlState = this.Enabled ? ControlState.Normal : ControlState.Disabled;
            base.OnEnabledChanged(e);
            #endregion
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            #region 小数判断控制
            // The filters run before base.OnKeyPress, so KeyPress subscribers already see Handled
            // set by them.
            if (this.inputStyle == ControlInputStyle.Decimal)
            {
                DecimalNumberKeyPress(e, this.Precision);
            }
            #endregion

            #region 整数判断控制
            if (this.inputStyle == ControlInputStyle.Int)
            {
                if (this.NegativeNumber)
                {
                    //整数输入,能输入负数
                    IntKeyPress(e);
                }
                else
                {
                    PositiveKeyPress(e);
                }
            }
            #endregion

            base.OnKeyPress(e);

        }

        #endregion

        #region 2 Check Key-Press


        /// <summary>
        /// Characters at or below 31 are control keys such as backspace; they skip the first branch
        /// and pass unless the caret placement rules below block them. A typed '-' is never
        /// inserted directly. For example, with Text "12", it becomes "-12" with "12" selected, and
        /// the keystroke itself is swallowed.
        /// </summary>
        public void IntKeyPress(KeyPressEventArgs e)
        {
            //判断输入的键
            if ((e.KeyChar > '9' || e.KeyChar < '0') && e.KeyChar > 31)
            {
                #region 设置负数
                if (e.KeyChar != '-')
                {
                    e.Handled = true;
                    return;
                }

                // A second minus is refused unless the selection contains the existing one and
                // will be replaced by it.
                if (this.Text.Trim().IndexOf('-') >= 0)
                {
                    //已有负号,只有选中负号时才能输入
                    if (this.SelectedText.IndexOf('-') > -1)
                        e.Handled = false;
                    else
                        e.Handled = true;
                }
                else
                {
                    //负号加到文本最前面,并选中数字
                    this.Text = this.Text.Replace("-", "");
                    this.Text = "-" + this.Text;
                    this.SelectionStart = 1;
                    this.SelectionLength = this.Text.Length - 1;
                    e.Handled = true;
                }
                #endregion

                return;
            }

            //如果是数字或控制键
            if (this.Text.Trim().IndexOf('-') <= -1) return;

            #region 判断负号位置
            // A minus that is not at the front, for example from a paste, is moved there before
            // the key is taken. With Text "5-3", caret 0 and key '7', Text becomes "-53", the
            // caret goes to 3, and the result is "-537".
            if (this.SelectionStart == 0 && this.SelectedText.IndexOf('-') < 0 && this.Text.Trim().IndexOf('-') != 0)
            {
                //负号移到文本最前面
                this.Text = this.Text.Replace("-", "");
                this.Text = "-" + this.Text;
                this.SelectionStart = this.Text.Length;
                e.Handled = false;
                return;
            }

            // Overwriting a selection that contains the minus is allowed; otherwise a caret at or
            // before the minus is refused. For "-12" with the caret at 0, 0 < 1 rejects the key.
            if (this.SelectedText.IndexOf('-') > -1)
            {
                e.Handled = false;
            }
            else if (this.SelectionStart < this.Text.Trim().IndexOf('-') + 1)
            {
                //不能在负号前输入
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
            #endregion
        }


        public void PositiveKeyPress(KeyPressEventArgs e)
        {
            // Control keys always pass; every other non-digit, including '-' and '.', is rejected.
            if (e.KeyChar <= 31) return;
            if (e.KeyChar > '9' || e.KeyChar < '0')
            {
                e.Handled = true;
            }
        }

        #endregion

        #endregion

        #region 辅助方法

        #region  释放对象
        /// <summary>
        /// Disposes the container created in InitializeComponent before the base TextBox releases
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 初始化

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        private void SupportsTransparentBackColors()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.UpdateStyles();
        }
        #endregion

        #region 绘图

        private void DrawTextBox(ref Message m)
        {
            // Draws straight onto the window handle after the base has painted, so the border is
            // drawn inside the client area rather than in the non-client frame.
            using (Graphics g = Graphics.FromHwnd(this.Handle))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                if (!this.Enabled)
                {
                    this.controlState = ControlState.Disabled;
                }

                // ControlState values other than these four draw no border.
                switch (this.controlState)
                {
                    case ControlState.Focus:
                        DrawFocusBorder(g);
                        break;
                    case ControlState.Highlight:
                        DrawHighlightBorder(g);
                        break;
                    case ControlState.Normal:
                        DrawNormalBorder(g);
                        break;
                    case ControlState.Disabled:
                        DrawDisabledBorder(g);
                        break;
                }

                // The hint is drawn only when Text is empty, a hint is set, and the control is
                // unfocused, so it disappears as soon as the user clicks in.
                if (this.Text.Length != 0)
                    return;
                if (string.IsNullOrEmpty(this.EmptyTextTip))
                    return;
                if (this.Focused)
                    return;

                TextRenderer.DrawText(g, this.EmptyTextTip,
                   this.Font, this.ClientRectangle, this.EmptyTextTipColor,
                   ETRIMP_TextBox.ConvertStringFormats(this.TextAlign, this.RightToLeft == RightToLeft.Yes));
            }
        }

        private void DrawNormalBorder(System.Drawing.Graphics g)
        {
            using (Pen p = new System.Drawing.Pen(normalColor))
            {
                // Width and height are reduced by one because DrawRectangle with a one-pixel pen
                // covers width + 1 pixels. A 100×20 client area gives a rectangle from 0,0 to
                // 99,19.
                g.DrawRectangle(p, new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1));
            }
        }
        private void DrawHighlightBorder(System.Drawing.Graphics g)
        {
            using (Pen p = new System.Drawing.Pen(highlightColor))
            {
                // Highlight is a two-pixel border. For a 100×20 client area, the outer 99×19
                // rectangle is drawn in highlightColor, then Inflate(-1,-1) gives a 97×17
                // rectangle at 1,1 in inputColor.
                Rectangle myRectangle = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
                g.DrawRectangle(p, myRectangle);
                myRectangle.Inflate(-1, -1);
                p.Color = this.inputColor;
                g.DrawRectangle(p, myRectangle);

            }
        }
        private void DrawFocusBorder(System.Drawing.Graphics g)
        {
            using (Pen p = new System.Drawing.Pen(this.inputColor))
            {
                g.DrawRectangle(p, new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1));
            }
        }
        private void DrawDisabledBorder(System.Drawing.Graphics g)
        {
            using (Pen p = new System.Drawing.Pen(disableColor))
            {
                g.DrawRectangle(p, new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1));

            }

        }

        /// <summary>
        /// Left alignment adds only VerticalCenter, because left is the default for TextRenderer.
        /// In right-to-left mode, Right is added on top of the chosen alignment, so a Center
        /// alignment ends up with both HorizontalCenter and Right.
        /// </summary>
        private static TextFormatFlags ConvertStringFormats(HorizontalAlignment align, bool rightToLeft)
        {
            TextFormatFlags tff = TextFormatFlags.SingleLine | TextFormatFlags.WordBreak;

            switch (align)
            {
                case HorizontalAlignment.Left:
                    tff |= TextFormatFlags.VerticalCenter;
                    break;
                case HorizontalAlignment.Right:
                    tff |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    break;
                case HorizontalAlignment.Center:
                    tff |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    break;
            }

            if (rightToLeft)
            {
                tff |= TextFormatFlags.Right | TextFormatFlags.RightToLeft;
            }

            return tff;
        }


        #endregion

        #region KeyPressEvent小数点判断
        /// <summary>
        /// 判断输入的是否是小数
        /// </summary>
        /// <param name="e"></param>
        /// <param name="precision"></param>
        private void DecimalNumberKeyPress(KeyPressEventArgs e, int precision)
        {
            //含有负号时,最大长度加一
            bool hasMinus = this.Text.IndexOf("-") > -1;
            // Checked against Text before this key is applied. With MaxLength 8, the first
            // keypress after a minus appears sets it to 9 and the flag to true; once the minus is
            // gone, the next keypress sets it back to 8.
            if (hasMinus != this.maxLengthExtended)
            {
                this.MaxLength = hasMinus ? this.MaxLength + 1 : this.MaxLength - 1;
                this.maxLengthExtended = hasMinus;
            }

            if ((e.KeyChar > '9' || e.KeyChar < '0') && e.KeyChar > 31)
            {
                #region 小数点
                if (e.KeyChar == '.')
                {
                    // A point is refused if one already exists, if the caret sits right after the
                    // minus, or if the caret is at 0. Without a minus, IndexOf gives -1 and -1 + 1
                    // = 0, so that test also covers caret 0. For "-5" with the caret at 1, ".5"
                    // after the minus cannot be typed.
                    if ((this.Text.IndexOf('.') > -1) || (this.Text.IndexOf('-') + 1 == this.SelectionStart) || (this.SelectionStart == 0))
                    {
                        //只有选中原有小数点时才能输入
                        if ((this.SelectionStart != 0) && (this.SelectedText.IndexOf('.') > -1))
                            e.Handled = false;
                        else
                            e.Handled = true;
                    }
                    else
                    {
                        e.Handled = false;
                    }
                    return;
                }
                #endregion

                #region 负号
                // Apart from '.' and '-', every printable non-digit is rejected.
                if (e.KeyChar != '-')
                {
                    e.Handled = true;
                    return;
                }

                if (this.Text.IndexOf('-') >= 0)
                {
                    //已有负号,只有选中负号时才能输入
                    if (this.SelectedText.IndexOf('-') > -1)
                        e.Handled = false;
                    else
                        e.Handled = true;
                }
                else
                {
                    //负号加到文本最前面,并选中数字
                    this.Text = this.Text.Replace("-", "");
                    this.Text = "-" + this.Text;
                    this.SelectionStart = 1;
                    this.SelectionLength = this.Text.Length - 1;
                    e.Handled = true;
                }
                #endregion

                return;
            }

            // Control keys such as backspace always pass in decimal mode.
            if (e.KeyChar <= 31)
            {
                e.Handled = false;
                return;
            }

            #region 数字
            // The three checks below cannot overlap: the first two need an empty selection and the
            // third needs a non-empty one.
            if (this.Text.IndexOf('.') > -1)
            {
                //小数位数已满
                if ((this.SelectionStart > this.Text.IndexOf('.')) && (this.SelectionLength == 0)
                    && (this.Text.Substring(this.Text.IndexOf('.') + 1).Length >= precision))
                {
                    // The fraction is full. With precision 2, Text "3.14" and the caret at 4, the
                    // two digits after the point reach the limit and the digit is rejected.
                    e.Handled = true;
                }

                //整数位数已满
                if ((this.SelectionStart <= this.Text.Trim().IndexOf('.')) && (this.SelectionLength == 0)
                    && (this.MaxLength - (precision + 1) <= this.Text.Substring(0, this.Text.IndexOf('.')).Length))
                {
                    // The integer part, counting any minus, is limited to MaxLength - (precision +
                    // 1). With MaxLength 8 and precision 2, "12345.6" with the caret at 2 has an
                    // integer part of 5 and the key is rejected.
                    e.Handled = true;
                }

                //选中内容含有小数点
                if ((this.SelectionLength != 0) && (this.SelectedText.IndexOf(".") != -1))
                {
                    // A selection that includes the point and starts at or after it is refused.
                    // One starting before the point is accepted and replaces it.
                    if (this.SelectionStart >= this.Text.Trim().IndexOf('.'))
                        e.Handled = true;
                    else
                        e.Handled = false;
                }
                return;
            }

            if (this.Text.IndexOf('-') > -1)
            {
                // Same move of a stray minus to the front as in IntKeyPress; the digit then lands
                // at the end of the text.
                if ((this.SelectionStart == 0) && (this.SelectedText.IndexOf('-') < 0) && (this.Text.IndexOf('-') != 0))
                {
                    //负号移到文本最前面
                    this.Text = this.Text.Replace("-", "");
                    this.Text = "-" + this.Text;
                    this.SelectionStart = this.Text.Length;
                    e.Handled = false;
                    return;
                }

                // Typing in front of the minus is blocked unless the selection covers it.
                if ((this.SelectedText.IndexOf('-') <= -1) && (this.SelectionStart < this.Text.IndexOf('-') + 1))
                {
                    //不能在负号前输入
                    e.Handled = true;
                    return;
                }

                // With no point yet, the whole text including the minus must stay below MaxLength
                // - (precision + 1). With MaxLength 9 (extended for the minus) and precision 2,
                // "-12345" has length 6 and the key is rejected.
                if (this.MaxLength - (precision + 1) <= this.Text.Length)
                    e.Handled = true;
                else
                    e.Handled = false;
                return;
            }

            // Without a point or minus, typing stops exactly at MaxLength - (precision + 1)
            // digits. With MaxLength 8 and precision 2, "12345" blocks a sixth digit, leaving room
            // for the point and two decimals.
            if ((this.MaxLength - (precision + 1) == this.Text.Length) && (this.SelectionLength == 0))
            {
                e.Handled = true;
            }
            #endregion
        }

        #endregion

        #endregion

    }
}
