/*
 * Changes the picture on hover: entering shows MouseMoveImg and leaving shows NormalImg, each only
 * when that image is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ETRIMP_ControlLibrary
{
    /// <summary>
    /// A picture button: it shows NormalImg and switches to MouseMoveImg while the mouse is over it.
    /// </summary>
    public class BELMETRA_PictureBox : PictureBox
    {
        private Image normalImg;
        private Image mouseMoveImg;

        /// <summary>
        /// Adds the control to the container so that it is disposed with the container.
        /// </summary>
        public BELMETRA_PictureBox(IContainer container)
        {
            container.Add(this);
        }

        [Description("正常样式的图片")]
        public Image NormalImg
        {
            get { return normalImg; }
            set { normalImg = value; }
        }

        [Description("鼠标经过时的图片")]
        public Image MouseMoveImg
        {
            get { return mouseMoveImg; }
            set { mouseMoveImg = value; }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Neither property sets Image on its own, so the picture shown before the first mouse
            // enter comes from Image.
            if (mouseMoveImg != null)
                this.Image = mouseMoveImg;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (normalImg != null)
                this.Image = normalImg;
            base.OnMouseLeave(e);
        }
    }
}
