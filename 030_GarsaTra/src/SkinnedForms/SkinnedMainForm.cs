/*
 * Draws a skin image as a per-pixel-alpha layered window that surrounds a SkinMain form by 5
 * pixels on every side. The constructor copies the main form's topmost state, icon, text and
 * bounds, hooks its location, size and visibility events, then renders the bitmap. Moves only
 * reposition this window, while resizes also redraw it. WindowStyleHelper separately adds
 * system-menu and minimize-box styles to a control's window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ETRIMP_ControlLibrary;
using ETRIMP_ControlLibrary.Properties;
using Localization;

namespace SkinnedForms
{
  internal class SkinnedMainForm : Form
  {
    private IContainer components;
    /// <summary>
    /// Tracked form; every handler below reads its bounds or visibility to keep this window aligned
    /// with it.
    /// </summary>
    private SkinMain mainForm;

    public SkinnedMainForm(SkinMain main)
    {
      this.mainForm = main;
      this.InitializeComponent();
      // The chained assignment copies the main form's TopMost onto this form and writes the same
      // value back to the main form.
      this.mainForm.TopMost = this.TopMost = this.mainForm.TopMost;
      this.mainForm.BringToFront();
      this.ShowInTaskbar = false;
      this.FormBorderStyle = FormBorderStyle.None;
      // A main form at (100,100) sized 300x200 yields this window at (95,95) sized 310x210.
      this.Location = new Point(this.mainForm.Location.X - 5, this.mainForm.Location.Y - 5);
      this.Icon = this.mainForm.Icon;
      this.ShowIcon = this.mainForm.ShowIcon;
      this.Width = this.mainForm.Width + 10;
      this.Height = this.mainForm.Height + 10;
      this.Text = this.mainForm.Text;
      this.mainForm.LocationChanged += new EventHandler(this.MainForm_LocationChanged);
      this.mainForm.SizeChanged += new EventHandler(this.MainForm_SizeChanged);
      this.mainForm.VisibleChanged += new EventHandler(this.MainForm_VisibleChanged);
      // CreateParams has already added WS_EX_LAYERED when the handle was created, so
      // UpdateLayeredWindow can supply the pixels here.
      this.RenderLayeredBitmap();
      this.SetLayeredExStyle();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.AutoScaleDimensions = new SizeF(6f, 12f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(259, 271);
      this.FormBorderStyle = FormBorderStyle.None;
      this.Name = SkinnedMainForm.GetResourceString(0);
      this.Text = SkinnedMainForm.GetResourceString(0);
      this.ResumeLayout(false);
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams createParams = base.CreateParams;
        // 524288 is WS_EX_LAYERED.
        createParams.ExStyle |= 524288;
        return createParams;
      }
    }

    private void MainForm_LocationChanged(object sender, EventArgs e)
    {
      // A move changes no pixels, so only the position is updated.
      this.Location = new Point(this.mainForm.Left - 5, this.mainForm.Top - 5);
    }

    private void MainForm_SizeChanged(object sender, EventArgs e)
    {
      this.Width = this.mainForm.Width + 10;
      this.Height = this.mainForm.Height + 10;
      // The skin is drawn to the client size, so a new size needs a new bitmap.
      this.RenderLayeredBitmap();
    }

    private void MainForm_VisibleChanged(object sender, EventArgs e)
    {
      this.Visible = this.mainForm.Visible;
    }

    private void SetLayeredExStyle()
    {
      Win32.GetWindowLong(this.Handle, -20);
      // -20 is GWL_EXSTYLE; 524320 is WS_EX_LAYERED plus WS_EX_TRANSPARENT, which replaces the
      // extended style so mouse input passes through this window.
      Win32.SetWindowLong(this.Handle, -20, 524320);
    }

    public void RenderLayeredBitmap()
    {
      Bitmap bitmap = new Bitmap(this.mainForm.Width + 10, this.mainForm.Height + 10);
      Rectangle rectangle = new Rectangle(20, 20, 20, 20);
      Graphics graphics = Graphics.FromImage((Image) bitmap);
      graphics.SmoothingMode = SmoothingMode.HighQuality;
      graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
      ImageDrawRect.DrawRect(graphics, (Bitmap) Resources.SkinForm, this.ClientRectangle, Rectangle.FromLTRB(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height), 1, 1);
      // UpdateLayeredWindow with per-pixel alpha needs a 32-bit alpha bitmap; new Bitmap(w, h)
      // defaults to 32bppArgb.
      if (!Image.IsCanonicalPixelFormat(bitmap.PixelFormat) || !Image.IsAlphaPixelFormat(bitmap.PixelFormat))
        throw new ApplicationException(SkinnedMainForm.GetResourceString(20));
      IntPtr oldBitmap = IntPtr.Zero;
      IntPtr screenDc = Win32.GetDC(IntPtr.Zero);
      IntPtr hBitmap = IntPtr.Zero;
      IntPtr memDc = Win32.CreateCompatibleDC(screenDc);
      try
      {
        Win32.Point topPos = new Win32.Point(this.Left, this.Top);
        Win32.Size size = new Win32.Size(this.Width, this.Height);
        Win32.BLENDFUNCTION blendfunction = new Win32.BLENDFUNCTION();
        Win32.Point pointSource = new Win32.Point(0, 0);
        // A transparent-black background keeps the alpha channel in the GDI bitmap selected into
        // the memory DC.
        hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
        oldBitmap = Win32.SelectObject(memDc, hBitmap);
        blendfunction.BlendOp = (byte) 0;
        // byte.Parse requires the resource text to be an integer from 0 to 255, or it throws.
        blendfunction.SourceConstantAlpha = byte.Parse(SkinnedMainForm.GetResourceString(64));
        // AlphaFormat 1 is AC_SRC_ALPHA, and the final argument 2 is ULW_ALPHA, so per-pixel alpha
        // is combined with the constant alpha.
        blendfunction.AlphaFormat = (byte) 1;
        blendfunction.BlendFlags = (byte) 0;
        Win32.UpdateLayeredWindow(this.Handle, screenDc, ref topPos, ref size, memDc, ref pointSource, 0, ref blendfunction, 2);
      }
      finally
      {
        // The original bitmap is selected back before deletion, because a GDI object still
        // selected into a DC should not be deleted.
        if (hBitmap != IntPtr.Zero)
        {
          Win32.SelectObject(memDc, oldBitmap);
          Win32.DeleteObject(hBitmap);
        }
        Win32.ReleaseDC(IntPtr.Zero, screenDc);
        Win32.DeleteDC(memDc);
        graphics.Dispose();
        bitmap.Dispose();
      }
    }

    private static string GetResourceString(int index)
    {
      // The cast throws InvalidCastException if the lookup returns a non-string.
      return (string) Localization.ResourceLookup.Get(index);
    }

    public class WindowStyleHelper
    {
      [DllImport("user32.dll", EntryPoint = "GetWindowLong", CharSet = CharSet.Auto)]
      private static extern int GetWindowLong(HandleRef hWnd, int nIndex);

      [DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
      private static extern IntPtr SetWindowLong(HandleRef hWnd, int nIndex, int dwNewLong);

      /// <summary>
      /// control must be a Control or the cast throws; -16 is GWL_STYLE, and WS_SYSMENU (0x80000)
      /// and WS_MINIMIZEBOX (0x20000) are ORed onto the existing bits.
      /// </summary>
      public static void ApplyWindowStyle(object control)
      {
        int style = WindowStyleHelper.GetWindowLong(new HandleRef(control, ((Control) control).Handle), -16);
        WindowStyleHelper.SetWindowLong(new HandleRef(control, ((Control) control).Handle), -16, style | 524288 | 131072);
      }
    }
  }
}
