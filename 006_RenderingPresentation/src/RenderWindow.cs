/*
 * Base user control for a titled drawing area that tracks pending requests per message type and
 * shows a centered marquee progress bar while any request is pending. AddRequest keeps the newest
 * timestamp for each type, and RemoveRequest drops a type only when the reply carries that same
 * timestamp, so replies to superseded requests leave the bar visible. The bar is removed once the
 * dictionary empties or on Reset, and IsBusy reports whether any request remains. Subclasses call
 * DrawWatermark from their paint handlers to overlay the optional image.
 */
using System.Drawing;
using System.Windows.Forms;
using Dictionary;
using RenderingPresentation.Properties;
using System.Collections.Generic;
using VolumeRenderEngine;

namespace RenderingPresentation
{
    public partial class RenderWindow : UserControl
    {
        protected bool toDrawWatermark;
        protected ProgressBar progressBar = new ProgressBar();

        /// <summary>
        /// Maps each message type to the timestamp of its latest outstanding request.
        /// </summary>
        protected Dictionary<MessageType, long> requests = new Dictionary<MessageType, long>();

        public RenderWindow(bool drawWatermark = false)
        {
            InitializeComponent();
            toDrawWatermark = drawWatermark;

            progressBar.ForeColor = SystemColors.GrayText;
            progressBar.Size = new Size(200, 10);
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.Value = 5;
        }

        public Size DrawingAreaSize { get { return DrawingArea.Size; } }

        public void DrawingAreaRefresh()
        {
            DrawingArea.Refresh();
        }

        protected void DrawWatermark(Graphics gr)
        {
            if (toDrawWatermark == false)
                return;

            Bitmap img = Resources.MELLARO;
            int SizeX = img.Width;
            // Each dimension is capped at the area's size and the image is drawn into that
            // centered rectangle, so an oversized image is shrunk to fit.
            if (SizeX > DrawingArea.Width)
                SizeX = DrawingArea.Width;
            int SizeY = img.Height;
            if (SizeY > DrawingArea.Height)
                SizeY = DrawingArea.Height;

            gr.DrawImage(img, new RectangleF((DrawingArea.Width - SizeX) / 2, (DrawingArea.Height - SizeY) / 2, SizeX, SizeY));
        }

        public bool IsBusy { get { return requests.Count > 0; } }

        public void AddRequest(MessageType type, long newTimeStamp)
        {
            if (requests.ContainsKey(type))
            {
                long oldTimeStamp = requests[type];

                // Equal or older timestamps leave the stored one unchanged.
                if (newTimeStamp > oldTimeStamp)
                {
                    requests.Remove(type);
                    requests.Add(type, newTimeStamp);
                }
            }
            else
            {
                requests.Add(type, newTimeStamp);
            }

            AddProgressBar();
        }

        public void RemoveRequest( MessageType type, long newTimeStamp)
        {
            if (requests.ContainsKey(type))
            {
                long oldTimeStamp = requests[type];

                // If requests went out at 10 and then 20, a reply stamped 10 is ignored and only
                // the reply stamped 20 clears the entry.
                if (newTimeStamp == oldTimeStamp)
                {//если ответ пришел с таким же timestamp, то запрос можно удалять 
                    //это значит, что ответ нужен именно на последний запрос
                    requests.Remove(type);
                }
            }

            if (requests.Count == 0)
            {
                RemoveProgressBar();
            }
        }

        protected void AddProgressBar()
        {
            DrawingArea.Controls.Add(progressBar);
            // The bar is re-centered on each add, so it follows the current drawing area size.
            progressBar.Location = new Point(DrawingArea.Width / 2 - progressBar.Width / 2, DrawingArea.Height / 2 - progressBar.Height / 2);
        }

        protected void RemoveProgressBar()
        {
            DrawingArea.Controls.Remove(progressBar);
        }

        public virtual void Reset()
        {
            RemoveProgressBar();
            requests.Clear();
        }
    }
}
