using System;
using System.Drawing;
using System.Windows.Forms;

namespace SliceTrackBar
{
  /// <summary>
  /// Vertical track of TotalSlices slices, slice 0 at the top, with a handle that covers StartSlice
  /// to EndSlice. The handle is dragged with the left mouse button (by its ends too, when
  /// IsResizable) and stepped by one slice with the Up and Down keys.
  /// </summary>
  public class TrackHandle : Control
  {
    const int margin = 4;
    const int grip = 4;

    enum DragPart { None, Start, End, Whole }

    int startSlice;
    int endSlice = 1;
    int totalSlices = 2;
    double totalSize;
    bool isResizable = true;
    bool isMoving;
    DragPart dragPart;
    int grabOffset;

    /// <summary>
    /// True while bounds limit the handle to boundStartSlice..boundEndSlice.
    /// </summary>
    public bool withBounds;
    /// <summary>
    /// Lowest start slice while withBounds is set.
    /// </summary>
    public int boundStartSlice;
    /// <summary>
    /// Highest end slice while withBounds is set.
    /// </summary>
    public int boundEndSlice = 100;

    /// <summary>
    /// Raised when the mouse, a key or StartSlice/EndSlice moves the handle, and when a drag ends.
    /// </summary>
    public event EventHandler ValueChanged;

    /// <summary>
    /// Raised on a right-button release over the track.
    /// </summary>
    public event MouseEventHandler ContextMenuClick;

    /// <summary>
    /// constructor
    /// </summary>
    public TrackHandle()
    {
      this.SetStyle(ControlStyles.UserPaint |
        ControlStyles.ResizeRedraw |
        ControlStyles.AllPaintingInWmPaint |
        ControlStyles.OptimizedDoubleBuffer |
        ControlStyles.Selectable, true);
    }

    /// <summary>
    /// First slice under the handle. On a handle that is not resizable the whole handle moves.
    /// </summary>
    public int StartSlice {
      get { return startSlice; }
      set { MoveHandle(value, isResizable ? endSlice : value + endSlice - startSlice); }
    }

    /// <summary>
    /// Last slice under the handle.
    /// </summary>
    public int EndSlice {
      get { return endSlice; }
      set { MoveHandle(startSlice, value); }
    }

    /// <summary>
    /// Number of slices on the track.
    /// </summary>
    public int TotalSlices {
      get { return totalSlices; }
      set { totalSlices = value; Invalidate(); }
    }

    /// <summary>
    /// Physical length from the first slice to the last.
    /// </summary>
    public double TotalSize {
      get { return totalSize; }
      set { totalSize = value; }
    }

    /// <summary>
    /// True when the handle's ends can be dragged apart (gated mode).
    /// </summary>
    public bool IsResizable {
      get { return isResizable; }
      set { isResizable = value; }
    }

    /// <summary>
    /// Physical distance between neighbouring slices.
    /// </summary>
    public double Spacing {
      get { return totalSize / (totalSlices - 1); }
    }

    /// <summary>
    /// Physical position of the start slice.
    /// </summary>
    public double StartPos {
      get { return startSlice * Spacing; }
    }

    /// <summary>
    /// Physical position of the end slice.
    /// </summary>
    public double EndPos {
      get { return endSlice * Spacing; }
    }

    /// <summary>
    /// True while the handle is held with the mouse.
    /// </summary>
    public bool IsMoving {
      get { return isMoving; }
    }

    /// <summary>
    /// Back to one gate over slices 0 and 1 of 2, with no size.
    /// </summary>
    public void Reset()
    {
      startSlice = 0;
      endSlice = 1;
      totalSlices = 2;
      totalSize = 0;
      isResizable = true;
      isMoving = false;
      dragPart = DragPart.None;
      Invalidate();
    }

    //==========================================================================
    int MinSlice {
      get { return withBounds ? boundStartSlice : 0; }
    }

    int MaxSlice {
      get { return withBounds ? Math.Min(boundEndSlice, totalSlices - 1) : totalSlices - 1; }
    }

    int SliceToPixel(int slice)
    {
      return margin + (int)Math.Round((double)slice * (Height - 1 - 2 * margin) / (totalSlices - 1));
    }

    int PixelToSlice(int y)
    {
      return (int)Math.Round((double)(y - margin) * (totalSlices - 1) / (Height - 1 - 2 * margin));
    }

    /// <summary>
    /// Puts the handle at start..end and raises ValueChanged when that moved it.
    /// </summary>
    void MoveHandle(int start, int end)
    {
      if (start != startSlice || end != endSlice) {
        startSlice = start;
        endSlice = end;
        Invalidate();
        OnValueChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Moves the whole handle so that it starts at start, kept inside the limits.
    /// </summary>
    void MoveWhole(int start)
    {
      int width = endSlice - startSlice;
      start = Math.Max(MinSlice, Math.Min(start, MaxSlice - width));
      MoveHandle(start, start + width);
    }

    void DragTo(int y)
    {
      int slice = PixelToSlice(y);
      switch (dragPart) {
        case DragPart.Start:
          MoveHandle(Math.Max(MinSlice, Math.Min(slice, endSlice - 1)), endSlice);
          break;
        case DragPart.End:
          MoveHandle(startSlice, Math.Min(MaxSlice, Math.Max(slice, startSlice + 1)));
          break;
        case DragPart.Whole:
          MoveWhole(slice - grabOffset);
          break;
      }
    }

    protected virtual void OnValueChanged(EventArgs e)
    {
      if (ValueChanged != null) {
        ValueChanged(this, e);
      }
    }

    //==========================================================================
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      if (e.Button != MouseButtons.Left) {
        return;
      }
      Focus();
      int top = SliceToPixel(startSlice);
      int bottom = SliceToPixel(endSlice);
      isMoving = true;
      // An end is taken within grip pixels of it; elsewhere the whole handle is taken, and a click
      // beside the handle first brings the handle's start there.
      if (isResizable && Math.Abs(e.Y - top) <= grip) {
        dragPart = DragPart.Start;
      } else if (isResizable && Math.Abs(e.Y - bottom) <= grip) {
        dragPart = DragPart.End;
      } else {
        dragPart = DragPart.Whole;
        if (e.Y < top - grip || e.Y > bottom + grip) {
          MoveWhole(PixelToSlice(e.Y));
        }
        grabOffset = PixelToSlice(e.Y) - startSlice;
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (isMoving) {
        DragTo(e.Y);
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (e.Button == MouseButtons.Left && isMoving) {
        isMoving = false;
        dragPart = DragPart.None;
        // Tells the listeners that the move is over.
        OnValueChanged(EventArgs.Empty);
      } else if (e.Button == MouseButtons.Right && ContextMenuClick != null) {
        ContextMenuClick(this, e);
      }
    }

    protected override bool IsInputKey(Keys keyData)
    {
      return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.KeyCode == Keys.Up) {
        MoveWhole(startSlice - 1);
        e.Handled = true;
      } else if (e.KeyCode == Keys.Down) {
        MoveWhole(startSlice + 1);
        e.Handled = true;
      }
    }

    //==========================================================================
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      int x = Width / 2;
      e.Graphics.DrawLine(Pens.Gray, x, margin, x, Height - 1 - margin);
      Rectangle rect = new Rectangle(2, SliceToPixel(startSlice) - grip / 2, Width - 5,
        SliceToPixel(endSlice) - SliceToPixel(startSlice) + grip);
      e.Graphics.FillRectangle(Brushes.DodgerBlue, rect);
      e.Graphics.DrawRectangle(Pens.Black, rect);
    }
  }
}
