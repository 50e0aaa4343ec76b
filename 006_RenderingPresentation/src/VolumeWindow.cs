/*
 * Volume view that paints a supplied bitmap stretched over the whole drawing area, with the
 * optional watermark on top, and re-raises the drawing area's mouse down, move and up events as
 * its own events with this window as sender. SetBitmap disposes the previous bitmap before taking
 * the new one and forcing a repaint. Reset clears pending requests and drops the bitmap reference.
 * SetVolumeSize fits the drawing area into the space under the title.
 */
using System.Drawing;
using System.Windows.Forms;
using Dictionary;

namespace RenderingPresentation
{
    public class VolumeWindow : RenderWindow
    {
        protected Bitmap volumeBitmap;

        public VolumeWindow(bool drawWatermark = false)
            : base(drawWatermark)
        {
            Titel.Text = "Volume";
            // Starts the drawing area directly below the title label, whatever height that label
            // has.
            DrawingArea.Location = new Point(0, Titel.Height);
            DrawingArea.Paint += DrawingArea_Paint;

            DrawingArea.MouseDown += VolumeDrawingArea_MouseDown;
            DrawingArea.MouseMove += VolumeDrawingArea_MouseMove;
            DrawingArea.MouseUp += VolumeDrawingArea_MouseUp;
        }

        public void UpdateGuiLanguage()
        {
            Titel.Text = Dictionary.Languages.Process.GuiResource.Volume;
        }

        public void SetVolumeSize()
        {
            DrawingArea.Size = new Size(this.Width, this.Height - Titel.Height);
        }

        public void SetBitmap(Bitmap volBmp)
        {
            if (volumeBitmap != null)
                volumeBitmap.Dispose();

            volumeBitmap = null;
            System.GC.Collect();

            volumeBitmap = volBmp;

            DrawingAreaRefresh();
        }

        #region Метод перерисовки Volume

        private void DrawingArea_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // With no bitmap, nothing is drawn, not even the watermark, so only the white
                // background shows.
                if (volumeBitmap != null)
                {
                    e.Graphics.DrawImage(volumeBitmap, DrawingArea.ClientRectangle);
                    DrawWatermark(e.Graphics);
                }
            }
            catch (System.Exception)
            {

                // After a drawing failure the bitmap reference is cleared, so later paints skip
                // drawing until SetBitmap supplies a new one.
                volumeBitmap = null;
                System.GC.Collect();
            }
        }

        #endregion Метод перерисовки Volume

        #region Обработчики событий

        public event MouseEventHandler VolumeMouseDown;
        public event MouseEventHandler VolumeMouseMove;
        public event MouseEventHandler VolumeMouseUp;

        private void VolumeDrawingArea_MouseDown(object sender, MouseEventArgs e)
        {
            if (VolumeMouseDown != null)
                VolumeMouseDown(this, e);
        }

        private void VolumeDrawingArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (VolumeMouseMove != null)
                VolumeMouseMove(this, e);
        }

        private void VolumeDrawingArea_MouseUp(object sender, MouseEventArgs e)
        {
            if (VolumeMouseUp != null)
                VolumeMouseUp(this, e);
        }

        #endregion Обработчики событий

        public override void Reset()
        {
            base.Reset();
            volumeBitmap = null;
        }
    }
}
