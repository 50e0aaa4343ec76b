/*
 * Keeps a private copy of a colour table and draws it as a bar with a gradient between each pair
 * of neighbouring entries, plus a triangle marker for each entry. GetLutData and SetLutData copy
 * every entry on the way out and on the way in, so the caller never holds the editor's own BinData
 * objects. A left-button press picks a marker in dragIndex, moves then change its BinRange within
 * its neighbours' positions, and the release raises OnChanged once if anything moved. A
 * double-click on a marker opens a colour dialog for that entry.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IDealColorLut
{
    /// <summary>
    /// Colour table editor: the table drawn as a colour bar, with a marker under the bar for each
    /// entry. A marker is dragged with the left mouse button to move its entry along the range
    /// (between its neighbours), and double-clicked to choose its colour.
    /// </summary>
    public class ColorLutControl : UserControl
    {
        private const int margin = 10;
        private const int markerHeight = 12;
        private const int hitWidth = 6;

        private LutEntries entries = new LutEntries();
        /// <summary>
        /// -1 while no marker is held; otherwise the index into entries of the marker under drag,
        /// outlined red when painted.
        /// </summary>
        private int dragIndex = -1;
        /// <summary>
        /// Set by any change of position during the current drag, so a plain click without a move
        /// raises no OnChanged.
        /// </summary>
        private bool moved;

        /// <summary>
        /// Raised when the user has moved an entry or changed its colour (not by SetLutData).
        /// </summary>
        public event EventHandler OnChanged;

        /// <summary>
        /// When false, the first and the last entry keep their places and only the inner entries
        /// move; when true, every entry moves.
        /// </summary>
        public bool CustomRange { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        public ColorLutControl()
        {
            // Marker and bar positions scale with the width, so the control repaints on each
            // resize and paints double-buffered to avoid flicker while dragging.
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// A copy of the table as it stands in the editor.
        /// </summary>
        public LutEntries GetLutData()
        {
            LutEntries copy = new LutEntries();
            // Each entry is copied as a new BinData, so later edits in the editor do not reach the
            // returned table.
            copy.Entries = new BinData[entries.Count];
            for (int i = 0; i < entries.Count; i++)
            {
                copy[i] = new BinData { ColorVal = entries[i].ColorVal, BinRange = entries[i].BinRange };
            }
            return copy;
        }

        /// <summary>
        /// Shows a copy of the given table in the editor; null shows an empty table.
        /// </summary>
        public void SetLutData(LutEntries data)
        {
            LutEntries copy = new LutEntries();
            if (data != null)
            {
                copy.Entries = new BinData[data.Count];
                for (int i = 0; i < data.Count; i++)
                {
                    copy[i] = new BinData { ColorVal = data[i].ColorVal, BinRange = data[i].BinRange };
                }
            }
            entries = copy;
            // A drag still in progress would otherwise keep an index into the old table.
            dragIndex = -1;
            Invalidate();
        }

        private int BarWidth
        {
            // Never below 1, so XToPos never divides by zero when the control is narrower than its
            // two margins.
            get { return Math.Max(1, ClientSize.Width - 2 * margin); }
        }

        private int PosToX(int binRange)
        {
            // Example: width 220 gives BarWidth 200, and BinRange 50 maps to 10 + 50 * 200 / 100 =
            // 110; multiplying before the integer division keeps the precision.
            return margin + binRange * BarWidth / 100;
        }

        private int XToPos(int x)
        {
            // Inverse of PosToX, rounded: x 110 at BarWidth 200 gives (100 * 100 / 200) = 50.
            // Positions left or right of the bar come out below 0 or above 100; OnMouseMove clamps
            // them.
            return (int)Math.Round((x - margin) * 100.0 / BarWidth);
        }

        private int HitMarker(Point p)
        {
            // Only the strip under the bar, where the markers are drawn, counts; when markers
            // overlap, the lowest index within 6 pixels wins.
            if (p.Y < ClientSize.Height - markerHeight - 4) return -1;
            for (int i = 0; i < entries.Count; i++)
            {
                if (Math.Abs(p.X - PosToX(entries[i].BinRange)) <= hitWidth) return i;
            }
            return -1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int top = 4;
            int bottom = ClientSize.Height - markerHeight - 6;
            if (entries.Count == 0 || bottom <= top) return;

            int first = PosToX(entries[0].BinRange);
            int last = PosToX(entries[entries.Count - 1].BinRange);
            using (Brush b = new SolidBrush(Color.FromArgb(entries[0].ColorVal)))
            {
                // Left of the first entry the bar is filled flat with the first entry's colour,
                // and right of the last with the last colour.
                g.FillRectangle(b, margin, top, first - margin, bottom - top);
            }
            using (Brush b = new SolidBrush(Color.FromArgb(entries[entries.Count - 1].ColorVal)))
            {
                g.FillRectangle(b, last, top, margin + BarWidth - last, bottom - top);
            }
            for (int i = 0; i + 1 < entries.Count; i++)
            {
                int x0 = PosToX(entries[i].BinRange);
                int x1 = PosToX(entries[i + 1].BinRange);
                // Entries at the same position leave no width to fill.
                if (x1 <= x0) continue;
                // The brush's end points lie one pixel outside the filled span, so the fill never
                // reaches the point where a tiling gradient brush starts over with its first
                // colour.
                using (Brush b = new LinearGradientBrush(new Point(x0 - 1, 0), new Point(x1 + 1, 0),
                    Color.FromArgb(entries[i].ColorVal), Color.FromArgb(entries[i + 1].ColorVal)))
                {
                    g.FillRectangle(b, x0, top, x1 - x0, bottom - top);
                }
            }
            g.DrawRectangle(Pens.Black, margin, top, BarWidth, bottom - top);

            int y = ClientSize.Height - markerHeight - 2;
            for (int i = 0; i < entries.Count; i++)
            {
                int x = PosToX(entries[i].BinRange);
                // The triangle's tip touches the entry's position and its base is 2 * hitWidth
                // wide, matching the area HitMarker accepts.
                Point[] marker = { new Point(x, y), new Point(x - hitWidth, y + markerHeight), new Point(x + hitWidth, y + markerHeight) };
                using (Brush b = new SolidBrush(Color.FromArgb(entries[i].ColorVal)))
                {
                    g.FillPolygon(b, marker);
                }
                g.DrawPolygon(i == dragIndex ? Pens.Red : Pens.Black, marker);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            // A press beside every marker gives -1, and the following moves do nothing.
            dragIndex = HitMarker(e.Location);
            moved = false;
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragIndex < 0 || e.Button != MouseButtons.Left) return;
            // With CustomRange off the two end entries stay fixed.
            if (!CustomRange && (dragIndex == 0 || dragIndex == entries.Count - 1)) return;

            int low = dragIndex > 0 ? entries[dragIndex - 1].BinRange : 0;
            int high = dragIndex < entries.Count - 1 ? entries[dragIndex + 1].BinRange : 100;
            // Clamped between the neighbours' positions, so the entries stay in order; example:
            // neighbours at 20 and 60 and the mouse at 75 give 60.
            int pos = Math.Max(low, Math.Min(high, XToPos(e.X)));
            if (pos != entries[dragIndex].BinRange)
            {
                entries[dragIndex].BinRange = pos;
                moved = true;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragIndex >= 0 && moved)
            {
                moved = false;
                // Raised once per drag, after the release.
                OnChanged?.Invoke(this, EventArgs.Empty);
            }
            dragIndex = -1;
            Invalidate();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int index = HitMarker(e.Location);
            if (index < 0) return;
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = Color.FromArgb(entries[index].ColorVal);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    entries[index].ColorVal = dialog.Color.ToArgb();
                    Invalidate();
                    // Raised only when the dialog was confirmed with OK.
                    OnChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
