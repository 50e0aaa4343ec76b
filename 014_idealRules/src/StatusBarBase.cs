/*
 * Base user control that caches its status drawing in a bitmap and repaints by copying that bitmap
 * to the screen. OnPaint rebuilds the bitmap through the PaintStatus hook only when isValidBuffer
 * is false. Resizing, UpdateStatus and StatusVisible clear that flag, and the latter two also call
 * Invalidate to schedule a paint. Subclasses override PaintStatus to draw.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace idealRules
{
    public class StatusBarBase : UserControl
    {
        #region Members
        protected bool isValidBuffer = false;
        protected Bitmap buffer = null;
        protected bool statusVisible = false;
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (!Visible)
            {
                return;
            }

            // The cached bitmap is reused until something clears isValidBuffer.
            if (!isValidBuffer)
            {
                PaintToBuffer();
            }

            e.Graphics.DrawImage(buffer, 0, 0);
        }

        private void PaintToBuffer()
        {
            // The old bitmap is disposed before a new one sized to the control replaces it.
            if (buffer != null)
            {
                buffer.Dispose();
            }
            //creating temporal Graphics object -- should be here because it is not possible to create image before CreateGraphics
            Graphics g = CreateGraphics();
            // Creating the bitmap from a screen Graphics gives it that surface's resolution.
            buffer = new Bitmap(this.Width, this.Height, g);
            g.Dispose(); //disposing unnecessary Graphics

            Rectangle bounds = ClientRectangle;
            g = Graphics.FromImage(buffer);
            // PaintStatus draws into the bitmap within ClientRectangle.
            PaintStatus(g, bounds);
            g.Dispose();

            isValidBuffer = true;
        }

        protected virtual void PaintStatus(Graphics painter, Rectangle bounds)
        {
        }

        protected override void OnSizeChanged(EventArgs args)
        {
            base.OnSizeChanged(args);
            // After a resize the bitmap has the wrong size, so it is rebuilt on the next paint.
            isValidBuffer = false;
        }

        #region Properties
        /// <summary>
        /// Returns the control itself.
        /// </summary>
        public UserControl Control
        {
            get { return this; }
        }
        #endregion

        public void UpdateStatus()
        {
            isValidBuffer = false;
            Invalidate();
        }

        /// <summary>
        /// gets/sets the StatusVisible property
        /// </summary>
        public bool StatusVisible
        {
            set
            {
                statusVisible = value;
                isValidBuffer = false;
                Invalidate();
            }
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StatusBarBase
            // 
            this.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "StatusBarBase";
            this.ResumeLayout(false);
        }

        #endregion


    }
}
