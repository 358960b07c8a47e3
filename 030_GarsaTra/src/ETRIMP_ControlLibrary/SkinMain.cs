/*
 * Provides a borderless form base that shapes its window region from a helper-built path, lets the
 * user drag it from anywhere in the client area and resize it from a 5-pixel edge band. The first
 * time it becomes visible outside the designer it creates and shows a SkinnedMainForm owned by
 * itself, and closes that form when this one closes. Hiding or closing runs a 150 ms blend-out
 * animation through AnimateWindow.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SkinnedForms;
#endregion
namespace ETRIMP_ControlLibrary
{
    public class SkinMain : Form
	{
		private SkinnedMainForm _skinForm;
		private IContainer components;

		public SkinMain()
		{
			this.InitializeComponent();			
            // User painting with double buffering and full repaint on resize.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            this.AutoScaleMode = AutoScaleMode.None;
		}

		/// <summary>
		/// Hidden from the designer and serialization; the setter ignores its value, so the border
		/// style is always None.
		/// </summary>
		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new FormBorderStyle FormBorderStyle
		{
			get
			{
                return base.FormBorderStyle;
			}
			set
			{
                base.FormBorderStyle = FormBorderStyle.None;
			}
		}
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible)
            {
                // The companion form is created once; later show/hide cycles reuse it.
                if (!DesignMode && _skinForm == null)
                {
                    _skinForm = new SkinnedMainForm(this);
                    _skinForm.Show(this);
                }
                base.OnVisibleChanged(e);
                return;
            }

            // On hide the base handler runs first, then the window fades out.
            base.OnVisibleChanged(e);
            const int AW_HIDE = 0x00010000;
            const int AW_BLEND = 0x00080000;
            int flags = AW_BLEND | AW_HIDE;
            Win32.AnimateWindow(this.Handle, 150, flags);
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // A cancelled close leaves both forms open and skips the fade.
            if (e.Cancel)
                return;
            if (_skinForm != null)
            {
                _skinForm.Close();
            }
            const int AW_HIDE = 0x00010000;
            const int AW_BLEND = 0x00080000;
            int flags = AW_BLEND | AW_HIDE;
            Win32.AnimateWindow(this.Handle, 150, flags);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            this.RoundForm();
        }

        /// <summary>
        /// The region is rebuilt from the current Size, so it must run again whenever the size
        /// changes.
        /// </summary>
        private void RoundForm()
        {
            GraphicsPath path = GraphicsPathHelper.CreatePath(new Rectangle(Point.Empty, this.Size), 6, RoundStyle.None, true);
            try
            {
                Region region = new Region(path);
                // Widening by a 1-pixel pen and uniting adds the outline's own pixels to the
                // filled interior region.
                path.Widen(Pens.White);
                region.Union(path);
                this.Region = region;
            }
            finally
            {
                if (path != null)
                {
                    path.Dispose();
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.RoundForm();
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_NCHITTEST = 0x84;
            const int WM_LBUTTONDOWN = 0x201;
            const int WM_NCLBUTTONDOWN = 0xA1;
            const int HTCAPTION = 2;
            const int HTLEFT = 10;
            const int HTRIGHT = 11;
            const int HTTOP = 12;
            const int HTTOPLEFT = 13;
            const int HTTOPRIGHT = 14;
            const int HTBOTTOM = 15;
            const int HTBOTTOMLEFT = 16;
            const int HTBOTTOMRIGHT = 17;
            if (m.Msg == WM_LBUTTONDOWN)
            {
                // A client-area left click is reported as a press on the caption, so the system
                // starts a window drag from any point.
                m.Msg = WM_NCLBUTTONDOWN;
                m.LParam = IntPtr.Zero;
                m.WParam = new IntPtr(HTCAPTION);
                base.WndProc(ref m);
                return;
            }
            // For hit tests the base result is kept unless the point lies in the edge band below.
            base.WndProc(ref m);

            if (m.Msg == WM_NCHITTEST)
            {
                // LParam packs screen coordinates as low word X and high word Y; each word is read
                // as a signed 16-bit value, so negative coordinates on monitors left of or above
                // the primary screen keep their sign.
                var v = this.PointToClient(new Point((short)(m.LParam.ToInt64() & 0xFFFF), (short)((m.LParam.ToInt64() >> 16) & 0xFFFF)));

                // Example with ClientSize 284x262: (2,100) gives HTLEFT; (280,260) meets X >= 279
                // and Y >= 257, giving HTBOTTOMRIGHT; (100,100) keeps the base result.
                if (v.X <= 5)
                {
                    if (v.Y <= 5)
                        m.Result = (IntPtr)(HTTOPLEFT);
                    else
                    if (v.Y >= ClientSize.Height - 5)
                        m.Result = (IntPtr)(HTBOTTOMLEFT);
                    else
                        m.Result = (IntPtr)(HTLEFT);
                }
                else if (v.X >= ClientSize.Width - 5)
                {
                    if (v.Y <= 5)
                        m.Result = (IntPtr)(HTTOPRIGHT);
                    else
                    if (v.Y >= ClientSize.Height - 5)
                        m.Result = (IntPtr)(HTBOTTOMRIGHT);
                    else
                        m.Result = (IntPtr)(HTRIGHT);
                }
                else if (v.Y <= 5)
                {
                    m.Result = (IntPtr)(HTTOP);
                }
                else if (v.Y >= ClientSize.Height - 5)
                {
                    m.Result = (IntPtr)(HTBOTTOM);
                }

            }
        }
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                // Adds one extra window style bit to the base styles.
                cp.Style |= 0x00020000;
                return cp;
            }
        }
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = SystemColors.Control;
			this.ClientSize = new Size(284, 262);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = Localization.ResourceLookup.GetString(96);
			this.Text = Localization.ResourceLookup.GetString(96);
			this.ResumeLayout(false);
		}
	}
}
