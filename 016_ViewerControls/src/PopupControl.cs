/*
 * Shows any given control as a drop-down popup sized exactly to it. The constructor wraps the
 * control in a ToolStripControlHost and pins both popup and control to the control's size. It also
 * hooks the control so that its Region is mirrored onto the popup and its disposal disposes the
 * popup. Opening is cancelled once the control is gone, and a successful open moves focus into it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ViewerControls
{
    public class PopupControl : ToolStripDropDown
    {
        public Control Content { get; private set; }

        public PopupControl(Control content)
        {
            if (content == null)
                throw new ArgumentNullException("content");

            Content = content;
            _host = new ToolStripControlHost(content);
            _host.Size = content.Size;
            _host.Padding = Padding.Empty;
            _host.Margin = Padding.Empty;

            components = new Container();

            AutoSize = false;
            DoubleBuffered = true;
            Margin = Padding.Empty;
            Padding = Padding.Empty;
            MinimumSize = content.Size;
            MaximumSize = content.Size;
            ResizeRedraw = true;
            Size = content.Size;
            TabStop = true;

            Items.Add(_host);

            content.Location = Point.Empty;
            content.MinimumSize = content.Size;
            content.MaximumSize = content.Size;
            content.TabStop = true;

            // Disposing the content disposes the popup too; the lambda clears only its captured
            // parameter, and Content keeps the reference.
            content.Disposed += (sender, args) =>
                {
                    content = null;
                    Dispose(true);
                };
            content.RegionChanged += (sender, args) => UpdateRegion();

            UpdateRegion();
        }
        /// <summary>
        /// Disposes the previous Region before replacing it and clones the content's region, so the
        /// popup holds its own copy; content without a region leaves the popup rectangular.
        /// </summary>
        protected void UpdateRegion()
        {
            if (Region != null)
            {
                Region.Dispose();
                Region = null;
            }
            if (Content.Region != null)
            {
                Region = Content.Region.Clone();
            }
        }
        protected override void OnOpening(CancelEventArgs e)
        {
            if (Content.IsDisposed || Content.Disposing)
            {
                e.Cancel = true;
                return;
            }

            UpdateRegion();

            base.OnOpening(e);
        }
        protected override void OnOpened(EventArgs e)
        {
            Content.Focus();

            base.OnOpened(e);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            if (Content != null)
            {
                // Minimum and maximum are set before Size, so the limits pinned in the constructor
                // cannot hold the content at its old size.
                Content.MinimumSize = Size;
                Content.MaximumSize = Size;
                Content.Size = Size;
                Content.Location = Point.Empty;
            }

            base.OnSizeChanged(e);
        }
        /// <summary>
        /// Opens just under the control's lower-left corner and extends down and to the right.
        /// </summary>
        public void Show(Control control)
        {
            if (control == null)
                throw new ArgumentNullException("control");
            this.Show(control, new Point(0, control.Height), ToolStripDropDownDirection.BelowRight);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private ToolStripControlHost _host;
    }
}
