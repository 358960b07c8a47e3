/*
 * Builds and shows a modal message dialog with a caption, message text, an icon and one of four
 * button sets. The static Show creates the form, whose constructor runs the designer layout and
 * then MsgTxTInit, which fills the labels and calls SetMsgBoxButton and SetMsgBoxIcon. Each
 * button's click handler sets DialogResult and closes the form, and Show returns that result and
 * then disposes the form. Pressing the mouse on the title panel, the message label, the icon or
 * the form background starts a window drag through two user32 calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ElraDor.WPFWindow;
using System.Drawing;


namespace ETRIMP_ControlLibrary
{
    public partial class BELMETRA_MessageBox : SkinMain
    {
        #region 属性相关
        /// <summary>
        /// Starts as the same RGB (32, 88, 165) that InitializeComponent gives the title panel pnl.
        /// </summary>
        Color titlebackground = Color.FromArgb(32, 88, 165);

        /// <summary>
        /// 标题颜色
        /// </summary>
        [System.ComponentModel.Description("标题颜色")]
        public Color TitleBackground
        {
            get { return titlebackground; }
            set { titlebackground = value; }
        }

      
        /// <summary>
        /// Backing field for ButtionImage; it holds whatever the caller assigns and is null until
        /// then.
        /// </summary>
        Bitmap mImage;
        /// <summary>
        /// 按钮上的图片
        /// </summary>
        public Bitmap ButtionImage
        {
            get { return mImage; }
            set { mImage = value; }
        }

        #endregion


        #region Windows API
        #region 系统API
        /// <summary>
        /// 调用系统模块ID
        /// </summary>
        public const int WM_SYSCOMMAND = 0x112;
        /// <summary>
        /// 移动DWORD值
        /// </summary>
        public const int SC_MOVE = 0xF010;
        /// <summary>
        /// 标题移动DWORD值
        /// </summary>
        public const int HTCAPTION = 0x2;
        /// <summary>
        /// 窗体按下鼠标
        /// </summary>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        /// <summary>
        /// 人为控制标题栏的WM消息.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="wMsg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        #endregion
        #endregion

        #region 共用方法      
        /// <summary>
        /// 构造函数
        /// </summary>
        public BELMETRA_MessageBox(string msgText, ETRIMP_MessageBoxCaption caption, ETRIMP_MessageBoxIcon msgBoxIcon, ETRIMP_MessageBoxButtons msgBoxButtons)
        {
            // InitializeComponent must run first, because MsgTxTInit writes into lbCaption,
            // lbMsgText and msbBoxImg, which are only created there; in the other order those
            // fields are still null and the writes would throw.
            InitializeComponent();
            MsgTxTInit(msgText, caption, msgBoxIcon, msgBoxButtons);
        }
        /// <summary>
        /// 初始化控件
        /// </summary>
        /// <param name="msgText">MessageBox显示词</param>       
        /// <param name="caption">窗体标题</param>        
        /// <param name="msgBoxIcon">指示MessageBox上显示的图标</param>
        /// <param name="msgBoxButtons">渲染MessageBox上显示的Button</param>
        private void MsgTxTInit(string msgText, ETRIMP_MessageBoxCaption caption, ETRIMP_MessageBoxIcon msgBoxIcon, ETRIMP_MessageBoxButtons msgBoxButtons)
        {
            // The enum member name itself becomes the title text, so renaming a
            // ETRIMP_MessageBoxCaption member changes what the user sees.
            this.lbCaption.Text = caption.ToString();
            // lbMsgText has a fixed designer size of 238x87 and draws its text vertically centred
            // at the left edge.
            this.lbMsgText.Text = msgText;
            //设置按钮
            SetMsgBoxButton(msgBoxButtons);
            //图片样式
            SetMsgBoxIcon(msgBoxIcon);
        }
        /// <summary>
        /// 显示方法.
        /// </summary>
        /// <param name="owner">显示 System.Windows.Forms.MessageBox 的顶级窗口</param>
        /// <param name="msgText">要显示的文本</param>
        /// <param name="caption">消息框的标题</param>
        /// <param name="msgBoxIcon">要显示的图标</param>
        /// <param name="msgBoxButtons">要显示的按钮</param>
        /// <returns></returns>
        public static DialogResult Show(System.Windows.Forms.Form owner = null, string msgText = "请输入提示信息", ETRIMP_MessageBoxCaption caption = ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon msgBoxIcon = ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons msgBoxButtons = ETRIMP_MessageBoxButtons.OK)
        {
            // Every parameter has a default, so a bare Show() displays the default prompt under
            // the 系统提示 caption with the Information icon and a single OK button.
            BELMETRA_MessageBox messageBox = new BELMETRA_MessageBox(msgText, caption, msgBoxIcon, msgBoxButtons);
            try
            {
                // The owner argument only chooses the start position: null centres the dialog on
                // the screen, and anything else asks for CenterParent.
                if (owner == null) messageBox.StartPosition = FormStartPosition.CenterScreen;
                else messageBox.StartPosition = FormStartPosition.CenterParent;
                messageBox.ShowDialog();
                return messageBox.DialogResult;
            }
            finally
            {
                // A form shown with ShowDialog is not disposed when it closes, so the finally
                // block disposes it, including when ShowDialog throws.
                if (messageBox != null) messageBox.Dispose(); 
            }
        }
        /// <summary>
        /// 设置图片样式.
        /// </summary>
        /// <param name="msgBoxIcon">指示MessageBox上显示的图标</param>
        private void SetMsgBoxIcon(ETRIMP_MessageBoxIcon msgBoxIcon)
        {
            Image image = null;
            //信息
            ETRIMP_MessageBoxIcon messageBoxIcon = msgBoxIcon;
            // Maps each of the five listed icon values to a resource bitmap; the default branch
            // covers any other value, such as an integer cast to the enum.
            switch (messageBoxIcon)
            {
                case ETRIMP_MessageBoxIcon.Warning:
                    image = ETRIMP_ControlLibrary.Properties.Resources.LoadBitmap6916();
                    break;
                case ETRIMP_MessageBoxIcon.OK:
                    image = ETRIMP_ControlLibrary.Properties.Resources.LoadBitmap6876();
                    break;
                case ETRIMP_MessageBoxIcon.Question:
                    image = ETRIMP_ControlLibrary.Properties.Resources.LoadBitmap6834();
                    break;
                case ETRIMP_MessageBoxIcon.Error:
                    image = ETRIMP_ControlLibrary.Properties.Resources.LoadBitmap6798();
                    break;
                case ETRIMP_MessageBoxIcon.Information:
                    image = ETRIMP_ControlLibrary.Properties.Resources.LoadBitmap6916();
                    break;
                default:
                    image = ETRIMP_ControlLibrary.Properties.Resources.LoadBitmap6876();
                    break;
            }
            this.msbBoxImg.Image = image;
        }
        /// <summary>
        /// 设置显示按钮
        /// </summary>
        /// <param name="msgBoxButtons">渲染MessageBox上显示的Button</param>
        private void SetMsgBoxButton(ETRIMP_MessageBoxButtons msgBoxButtons)
        {
            // Runs once per form, so only one button layout, and one set of button names, is ever
            // added. Any value other than the four listed falls back to the single OK button.
            switch (msgBoxButtons)
            {
                case ETRIMP_MessageBoxButtons.OK:
                    this.OkBtnInit();
                    break;
                case ETRIMP_MessageBoxButtons.OKCancel:
                    this.OkCancelBtnInit();
                    break;
                case ETRIMP_MessageBoxButtons.YesNo:
                    this.YesNoBtnInit();
                    break;
                case ETRIMP_MessageBoxButtons.RetryCancel:
                    this.RetryCancelBtnInit();
                    break;
                default:
                    this.OkBtnInit();
                    break;
            }
        }
        #region 按钮初始化
        /// <summary>
        /// 快速建立一个OK按钮的视窗。
        /// </summary>
        private void OkBtnInit()
        {
            BELMETRA_Button ok = new BELMETRA_Button();
            // SuspendLayout and ResumeLayout bracket the property changes so the form lays out
            // once after the button is added, not after each change.
            this.SuspendLayout();
            ok.Text = "确认(&O)";
            // The lone button sits at x=180, y=140. It is 75x30, so it ends at x=255 and y=170,
            // inside the 400x180 client area.
            ok.Location = new Point(180, 140);
            ok.TabIndex = 0;
            ok.UseVisualStyleBackColor = true;
            ok.Name = "okBtn";
            ok.Size = new Size(75, 30);
            ok.Font = new Font("宋体", 11F);

            ok.Click += new EventHandler(this.OkBtn_Click);

            this.Controls.Add(ok);
            // AcceptButton makes Enter click this button. The "&O" in its text also makes Alt+O
            // click it.
            this.AcceptButton = ok;
            this.ResumeLayout();
        }
        /// <summary>
        /// 快速建立一个Yes/No按钮的视窗。
        /// </summary>
        private void YesNoBtnInit()
        {
            BELMETRA_Button yes = new BELMETRA_Button();
            BELMETRA_Button no = new BELMETRA_Button();
            this.SuspendLayout();
            // 
            // btnYes
            // 
            yes.TabIndex = 0;
            yes.Text = "是(&Y)";
            // The two-button layouts put the first button at x=140 and the second at x=230; with
            // 75-pixel widths that leaves a 15-pixel gap (140+75=215, then 230).
            yes.Location = new Point(140, 140);
            yes.UseVisualStyleBackColor = true;
            yes.Name = "btnYes";
            yes.Size = new Size(75, 30);
            yes.Font = new Font("宋体", 10F);
            //
            // btnNo
            // 
            no.TabIndex = 1;
            no.Text = "否(&N)";
            no.Location = new Point(230, 140);
            no.UseVisualStyleBackColor = true;
            no.Name = "btnNo";
            no.Size = new Size(75, 30);
            no.Font = new Font("宋体", 10F);

            // Yes reuses OkBtn_Click and No reuses CancelBtn_Click, so this layout makes Show
            // return DialogResult.OK or DialogResult.Cancel, never Yes or No.
            yes.Click += new EventHandler(this.OkBtn_Click);
            no.Click += new EventHandler(this.CancelBtn_Click);

            this.Controls.Add(yes);
            this.Controls.Add(no);
            // Enter chooses Yes, which returns OK, as worked out above.
            this.AcceptButton = yes;
            this.ResumeLayout();
        }
        /// <summary>
        /// 快速建立一个OK/Cancel按钮的视窗。
        /// </summary>     
        private void OkCancelBtnInit()
        {
            BELMETRA_Button ok = new BELMETRA_Button();
            BELMETRA_Button cancel = new BELMETRA_Button();
            this.SuspendLayout();
            ok.Text = "确认(&O)";
            ok.Location = new Point(140, 140);
            ok.TabIndex = 0;
            ok.UseVisualStyleBackColor = true;
            ok.Name = "okBtn";
            ok.Size = new Size(75, 30);
            ok.Font = new Font("宋体", 10F);

            ok.Click += new EventHandler(this.OkBtn_Click);

            cancel.Text = "取消(&C)";
            cancel.Location = new Point(230, 140);
            cancel.TabIndex = 1;
            cancel.UseVisualStyleBackColor = true;
            cancel.Name = "cancelBtn";
            cancel.Size = new Size(75, 30);
            cancel.Font = new Font("宋体", 10F);

            cancel.Click += new EventHandler(this.CancelBtn_Click);

            this.Controls.Add(ok);
            this.Controls.Add(cancel);
            // Enter confirms with OK.
            this.AcceptButton = ok;
            this.ResumeLayout();
        }

        /// <summary>
        /// 快速建立一个重试/取消组合按钮的视窗。
        /// </summary>
        private void RetryCancelBtnInit()
        {

            BELMETRA_Button yes = new BELMETRA_Button();
            BELMETRA_Button no = new BELMETRA_Button();
            this.SuspendLayout();

            yes.Location = new Point(140, 140);
            yes.TabIndex = 0;
            yes.UseVisualStyleBackColor = true;
            yes.Name = "btnYes";
            yes.Size = new Size(75, 30);
            yes.Font = new Font("宋体", 10F);

            yes.Text = "重试(&R)";

            no.Location = new Point(230, 140);
            no.TabIndex = 1;
            no.UseVisualStyleBackColor = true;
            no.Name = "cancelBtn";
            no.Size = new Size(75, 30);
            no.Font = new Font("宋体", 10F);

            no.Text = "取消(&C)";


            // Retry returns DialogResult.Retry and Cancel returns DialogResult.Cancel; Enter
            // chooses Retry.
            yes.Click += new EventHandler(this.RetryBtn_Click);
            no.Click += new EventHandler(this.CancelBtn_Click);

            this.Controls.Add(yes);
            this.Controls.Add(no);
            this.AcceptButton = yes;
            this.ResumeLayout();
        }

        // 按下OK键时的处理代码。
        private void OkBtn_Click(object sender, EventArgs e)
        {
            // On a modal form, setting DialogResult alone already ends ShowDialog; Close then
            // closes the form, and the value set here is the one Show returns.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        // 按下Cancel键时的处理代码。
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        // 按下重试键时的处理代码。
        private void RetryBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Retry;
            this.Close();
        }
        // 点击关闭按钮时的处理代码。
        private void CancelBtnRe_Click(object sender, EventArgs e)
        {
            // No DialogResult is set here. WinForms reports a modal form closed this way as
            // DialogResult.Cancel, so the close picture box gives Show the same result as a Cancel
            // button.
            this.Close();
        }
        #endregion
        #endregion

        #region 共用控件
        #region 拖拽标题栏移动                                                                        
        /// <summary>
        /// Wired in InitializeComponent to the MouseDown of pnl, msbBoxImg, lbMsgText and the form
        /// itself. The mouse button is not checked, so any button starts a drag.
        /// </summary>
        private void Form_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The control under the cursor takes mouse capture on button-down; releasing it lets
            // the system move loop started by the next call take over the mouse.
            ReleaseCapture();
            // 0xF012 is SC_MOVE (0xF010) plus HTCAPTION (0x2). Sending it as WM_SYSCOMMAND makes
            // Windows move the window with the mouse as if its caption were being dragged.
            SendMessage(this.Handle, WM_SYSCOMMAND, 0xF012, 0);
        }
        #endregion

       #region 控件属性
        /// <summary>
        /// 清除任何正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components owns closeMsgBox1, which is constructed with it. The base Dispose
            // disposes the child controls, including the buttons added at run time.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region 组件初始化
        /// <summary>
        /// Container handed to BELMETRA_PictureBox's constructor so that the picture box is
        /// disposed together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnl;
        private System.Windows.Forms.Label lbCaption;
        private System.Windows.Forms.Label lbMsgText;
        private System.Windows.Forms.PictureBox msbBoxImg;
        /// <summary>
        /// Close image in the top-right corner of the title panel. Its click goes to
        /// CancelBtnRe_Click, and it swaps between NormalImg and MouseMoveImg resources.
        /// </summary>
        private ETRIMP_ControlLibrary.BELMETRA_PictureBox closeMsgBox1;

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnl = new System.Windows.Forms.Panel();
            this.lbCaption = new System.Windows.Forms.Label();
            this.msbBoxImg = new System.Windows.Forms.PictureBox();
            this.lbMsgText = new System.Windows.Forms.Label();
            this.closeMsgBox1 = new ETRIMP_ControlLibrary.BELMETRA_PictureBox(this.components);
            this.pnl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.closeMsgBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.msbBoxImg)).BeginInit();
            this.SuspendLayout();
            // 
            // pnl
            // 
            this.pnl.BackColor = System.Drawing.Color.FromArgb(32, 88, 165);
            this.pnl.Controls.Add(this.closeMsgBox1);
            this.pnl.Controls.Add(this.lbCaption);
            this.pnl.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl.Location = new System.Drawing.Point(0, 0);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(400, 30);
            this.pnl.TabIndex = 3;
            this.pnl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_MouseDown);
            // 
            // lbCaption
            // 
            this.lbCaption.AutoSize = true;
            this.lbCaption.BackColor = System.Drawing.Color.Transparent;
            this.lbCaption.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,((byte)(134)));
            this.lbCaption.ForeColor = System.Drawing.Color.White;
            this.lbCaption.Location = new System.Drawing.Point(12, 9);
            this.lbCaption.Name = "lbCaption";
            this.lbCaption.Size = new System.Drawing.Size(53, 18);
            this.lbCaption.TabIndex = 0;
            this.lbCaption.Text = "标题";
            // 
            // msbBoxImg
            // 
            this.msbBoxImg.Location = new System.Drawing.Point(28, 52);
            this.msbBoxImg.Name = "msbBoxImg";
            this.msbBoxImg.Size = new System.Drawing.Size(116, 87);
            this.msbBoxImg.TabIndex = 5;
            this.msbBoxImg.TabStop = false;
            this.msbBoxImg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_MouseDown);
            // 
            // lbMsgText
            // 
            this.lbMsgText.Font = new System.Drawing.Font("宋体", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,((byte)(134)));
            this.lbMsgText.Location = new System.Drawing.Point(150, 43);
            this.lbMsgText.Name = "lbMsgText";
            this.lbMsgText.Size = new System.Drawing.Size(238, 87);
            this.lbMsgText.TabIndex = 4;
            this.lbMsgText.Text = "提示描述";
            this.lbMsgText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbMsgText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_MouseDown);
            // 
            // closeMsgBox1
            // 
            this.closeMsgBox1.Image = global::ETRIMP_ControlLibrary.Properties.Resources.LoadBitmap5738();
            this.closeMsgBox1.Location = new System.Drawing.Point(370, 0);
            this.closeMsgBox1.MouseMoveImg = global::ETRIMP_ControlLibrary.Properties.Resources.LoadBitmap7228();
            this.closeMsgBox1.Name = "closeMsgBox1";
            this.closeMsgBox1.NormalImg = global::ETRIMP_ControlLibrary.Properties.Resources.LoadBitmap5738();
            this.closeMsgBox1.Size = new System.Drawing.Size(30, 30);
            this.closeMsgBox1.TabIndex = 1;
            this.closeMsgBox1.TabStop = false;
            this.closeMsgBox1.Click += new System.EventHandler(this.CancelBtnRe_Click);
            // 
            // BELMETRA_MessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 180);
            this.ControlBox = false;
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.lbMsgText);
            this.Controls.Add(this.msbBoxImg);
            this.Name = "BELMETRA_MessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BELMETRA_MessageBox";
            this.TopMost = true;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_MouseDown);
            this.pnl.ResumeLayout(false);
            this.pnl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.closeMsgBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.msbBoxImg)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
