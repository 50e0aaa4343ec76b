/*
 * Builds a vertical slice selector: a title label, a top spin box for the start, a TrackHandle
 * filling the middle and a bottom spin box for the end. In Gated mode the handle spans a start and
 * an end slice; in Slice mode the bottom box is hidden and the handle is not resizable. Spin-box
 * events become whole-slice moves on the handle, clamped to the mode's limits and to the optional
 * bounds, and each box is then set back to the handle's physical position. Switching modes stores
 * the gate or the single slice of the mode being left and restores the other. Changes from the
 * boxes and the handle end in OnSlicePositionChanged, which raises PositionChanged only for a new
 * slice range or a finished update.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SliceTrackBar
{
  /// <summary>
  /// Validat value for setting via code:
  /// \ntop and bottom is two nuds, named up&amp; and down nud, 
  /// and the 'bar' is a slider that has adjustable position of the handle.
  /// </summary>
  public class SliceTrackBarControl : UserControl
  {
    #region components

    System.Windows.Forms.Label Titel;
    CustomNudEditControl top;
    CustomNudEditControl down;
    TrackHandle handle;

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Docked controls are laid out in reverse order of adding, so Titel takes the top edge first,
    /// top sits below it, down takes the bottom and handle fills the rest.
    /// </summary>
    private void InitializeComponent()
    {
      this.Titel = new System.Windows.Forms.Label();
      this.handle = new SliceTrackBar.TrackHandle();
      this.down = new SliceTrackBar.CustomNudEditControl();
      this.top = new SliceTrackBar.CustomNudEditControl();
      this.SuspendLayout();
      // 
      // Titel
      // 
      this.Titel.Dock = System.Windows.Forms.DockStyle.Top;
      this.Titel.Location = new System.Drawing.Point(0, 0);
      this.Titel.Name = "Titel";
      this.Titel.Size = new System.Drawing.Size(45, 30);
      this.Titel.TabIndex = 0;
      this.Titel.Text = "Plane";
      this.Titel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // handle
      // 
      this.handle.Dock = System.Windows.Forms.DockStyle.Fill;
      this.handle.EndSlice = 1;
      this.handle.IsResizable = true;
      this.handle.Location = new System.Drawing.Point(0, 85);
      this.handle.Name = "handle";
      this.handle.Size = new System.Drawing.Size(45, 360);
      this.handle.StartSlice = 0;
      this.handle.TabIndex = 3;
      this.handle.TotalSize = ((double)(0));
      this.handle.TotalSlices = 2;
      this.handle.ValueChanged += new System.EventHandler(this.handle_ValueChanged);
      this.handle.ContextMenuClick += new System.Windows.Forms.MouseEventHandler(this.handle_ContextMenuClick);
      // 
      // down
      // 
      this.down.ButtonColor = System.Drawing.Color.DodgerBlue;
      this.down.DecimalPlaces = 2;
      this.down.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.down.Location = new System.Drawing.Point(0, 445);
      this.down.Name = "down";
      this.down.Offset = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.down.Size = new System.Drawing.Size(45, 55);
      this.down.TabIndex = 2;
      this.down.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.down.ValueChanged += new SliceTrackBar.ButtonsEditEventHandler(this.bounds_ValueChanged);
      // 
      // top
      // 
      this.top.ButtonColor = System.Drawing.Color.DodgerBlue;
      this.top.DecimalPlaces = 2;
      this.top.Dock = System.Windows.Forms.DockStyle.Top;
      this.top.Location = new System.Drawing.Point(0, 30);
      this.top.Name = "top";
      this.top.Offset = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.top.Size = new System.Drawing.Size(45, 55);
      this.top.TabIndex = 1;
      this.top.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.top.ValueChanged += new SliceTrackBar.ButtonsEditEventHandler(this.bounds_ValueChanged);
      // 
      // SliceTrackBarControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.handle);
      this.Controls.Add(this.down);
      this.Controls.Add(this.top);
      this.Controls.Add(this.Titel);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
      this.Name = "SliceTrackBarControl";
      this.Size = new System.Drawing.Size(45, 500);
      this.ResumeLayout(false);

    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    public event EventHandler<SliceChangedEventArgs> PositionChanged;
    /// <summary>
    /// Starts in Gated mode, which matches the bottom box being visible.
    /// </summary>
    SliceMode sliceMode = SliceMode.Gated;
    /// <summary>
    /// Gate end kept while in Slice mode; the gate starts as slices 0 to 1.
    /// </summary>
    int currentGateEnd = 1;
    /// <summary>
    /// Upper limit for the bottom box when WithBounds is on.
    /// </summary>
    int boundEndSlice = 100;

    /// <summary>
    /// Last event data seen by IsChanged, used to drop repeats.
    /// </summary>
    SliceChangedEventArgs prevChange;
    /// <summary>
    /// Keeps PositionChanged from being raised while a mode switch moves the handle.
    /// </summary>
    bool sliceModeChanging;
    /// <summary>
    /// Single slice kept while in Gated mode.
    /// </summary>
    int currentSlice = 0;
    int currentGateStart = 0;
    /// <summary>
    /// When true, the top box cannot go below boundStartSlice and the bottom box cannot go above
    /// boundEndSlice.
    /// </summary>
    bool withBounds;
    int boundStartSlice;

    /// <summary>
    /// constructor
    /// </summary>
    public SliceTrackBarControl()
    {
      InitializeComponent();
      // Applies the starting mode's resize and visibility settings and fills the bottom box from
      // the handle.
      UpdateControlLayout();
    }

    private void bounds_ValueChanged(object sender, ButtonsEditEventArgs e)
    {
      // Both boxes share this handler, and the sender picks which end of the handle moves.
      CustomNudEditControl ced = sender as CustomNudEditControl;
      if (ced != null) {

        if (ced == top) {

          int minLimit;
          int maxLimit;

          switch (e.actionType) {
            case ButtonsEditEventArgs.ActionType.ButtonUp:
              minLimit = 0;
              // Up lowers the start slice, because the top box holds the smaller end; it stops at
              // 0, or at boundStartSlice when bounds are on.
              if (withBounds) { minLimit = boundStartSlice; }
              if (handle.StartSlice > minLimit) {
                handle.StartSlice -= 1;
                top.Value = (decimal)handle.StartPos;
              }
              break;

            case ButtonsEditEventArgs.ActionType.ButtonDown:
              // In Gated mode the start stays below the end, so with EndSlice 5 it stops at 4; in
              // Slice mode it can reach the last slice.
              maxLimit = (sliceMode == SliceMode.Gated
              ? handle.EndSlice
              : handle.TotalSlices)
              - 1;

              if (handle.StartSlice < maxLimit) {
                handle.StartSlice += 1;
                top.Value = (decimal)handle.StartPos;
              }
              break;

            case ButtonsEditEventArgs.ActionType.NewPosition:
              minLimit = 0;
              if (withBounds) { minLimit = boundStartSlice; }
              maxLimit = (sliceMode == SliceMode.Gated
              ? handle.EndSlice
              : handle.TotalSlices)
              - 1;

              //get slice from dimension selector value dimension and set valid value
              int newPos = (int)Math.Round(e.newPosition / handle.Spacing, 0);
              // Example: 7.4 with Spacing 2 gives 3.7, rounded to slice 4; halves go to even, so 5
              // gives 2.5 and slice 2. The result is then clamped to the same limits that the
              // buttons use.
              if (newPos < minLimit) {
                newPos = minLimit;
              }
              if (newPos > maxLimit) {
                newPos = maxLimit;
              }
              handle.StartSlice = newPos;
              // The box takes the handle's position for the clamped slice, so input that is out of
              // range or between slices snaps to a slice.
              top.Value = (decimal)handle.StartPos;
              break;
          }

        } else {

          int minLimit;
          int maxLimit;

          switch (e.actionType) {
            case ButtonsEditEventArgs.ActionType.ButtonUp:
              // In Gated mode the end stays at least one above the start; in Slice mode it can go
              // down to 0.
              minLimit = sliceMode == SliceMode.Gated
              ? handle.StartSlice + 1
              : 0;
              if (handle.EndSlice > minLimit) {
                handle.EndSlice -= 1;
                down.Value = (decimal)handle.EndPos;
              }
              break;

            case ButtonsEditEventArgs.ActionType.ButtonDown:
              maxLimit = handle.TotalSlices - 1;
              // With bounds on, the end is also capped at boundEndSlice.
              if (withBounds) { maxLimit = Math.Min(maxLimit, boundEndSlice); }
              if (handle.EndSlice < maxLimit) {
                handle.EndSlice += 1;
                down.Value = (decimal)handle.EndPos;
              }
              break;

            case ButtonsEditEventArgs.ActionType.NewPosition:
              minLimit = sliceMode == SliceMode.Gated
              ? handle.StartSlice + 1
              : 0;
              maxLimit = handle.TotalSlices - 1;
              if (withBounds) { maxLimit = Math.Min(maxLimit, boundEndSlice); }

              //get slice from dimension selector value dimension and set valid value
              int newPos = (int)Math.Round(e.newPosition / handle.Spacing, 0);
              if (newPos < minLimit) {
                newPos = minLimit;
              }
              if (newPos > maxLimit) {
                newPos = maxLimit;
              }

              handle.EndSlice = newPos;
              down.Value = (decimal)handle.EndPos;
              break;
          }
        }
        // Runs for every action, including UpdateFinish, which moves nothing, so the end of a
        // press can still be reported.
        OnSlicePositionChanged();
      }
    }

    private void handle_ValueChanged(object sender, EventArgs e)
    {
      // Both boxes follow the handle after it moves, and the change is then reported.
      top.Value = (decimal)handle.StartPos;
      down.Value = (decimal)handle.EndPos;
      OnSlicePositionChanged();
    }

    private bool IsChanged(SliceChangedEventArgs newChange)
    {
      // A change counts if it is the first, if either slice differs, or if an update has just
      // finished; a differing position with the same slices does not count. During a drag, events
      // with the same slices are dropped, and then the one with IsUpdating false that follows a
      // flagged one is sent.
      bool change = prevChange == null
        || prevChange.StartSlice != newChange.StartSlice
        || prevChange.EndSlice != newChange.EndSlice
        || (prevChange.IsUpdating && !newChange.IsUpdating);

      // Stored on every call, reported or not, so the next comparison is against the latest state.
      prevChange = new SliceChangedEventArgs(
        newChange.StartPos, newChange.EndPos,
        newChange.StartSlice, newChange.EndSlice, newChange.IsUpdating);

      return change;
    }

    private void OnSlicePositionChanged()
    {
      // Marked as updating while the handle moves or either box is spinning.
      bool movingOrUpdating = handle.IsMoving || top.IsUpdating || down.IsUpdating;
      SliceChangedEventArgs sca = new SliceChangedEventArgs(
        handle.StartPos, handle.EndPos,
        handle.StartSlice, handle.EndSlice, movingOrUpdating);

      // IsChanged runs first, so prevChange is updated even when Enabled, sliceModeChanging or a
      // missing listener stops the event; that change is then not reported later.
      if (IsChanged(sca) && Enabled && !sliceModeChanging && PositionChanged != null) {
        PositionChanged(this, sca);
      }
    }

    /// <summary>
    /// Determines appeareance of lift / right movers.
    /// </summary>
    public System.Drawing.Color SliderColor {
      get { return top.ButtonColor; }
      set {
        top.ButtonColor = value;
        down.ButtonColor = value;
      }
    }

    public Font TitelFont {
      get { return Titel.Font; }
      set { Titel.Font = value; }
    }

    public string TitelText {
      get { return Titel.Text; }
      set { Titel.Text = value; }
    }

    /// <summary>
    /// Set \n1. 'Slice' in TextBox near the upDown control \n2. Show/Hide labels and textBox for Gate pin
    /// </summary>
    public SliceMode SliceMode {
      get { return sliceMode; }
      set {
        // Switching to Slice mode saves the gate and puts both ends on the stored slice; switching
        // back stores the start as the slice and restores the gate. A gate of 3..8 with
        // currentSlice 5 becomes 5..5, and returning gives 3..8 again and keeps 5.
        if (value != sliceMode) {
          sliceMode = value;
          sliceModeChanging = true;

          switch (SliceMode) {
            case SliceMode.Slice:
            currentGateStart = handle.StartSlice;
            currentGateEnd = handle.EndSlice;
            handle.StartSlice = currentSlice;
            handle.EndSlice = currentSlice;
            break;

            case SliceMode.Gated:
            currentSlice = handle.StartSlice;
            handle.StartSlice = currentGateStart;
            handle.EndSlice = currentGateEnd;
            break;
          }
          // Layout is applied while the flag is still set, and the boxes are refreshed after it is
          // cleared.
          UpdateControlLayout();
          sliceModeChanging = false;

          //update values
          top.Value = (decimal)handle.StartPos;
          down.Value = (decimal)handle.EndPos;
        }
      }
    }

    //==========================================================================
    /// <summary>
    /// Set Offset of the nud's
    /// </summary>
    public double Offset {
      // Both boxes share one offset, and the getter reads it from top.
      get { return (double)top.Offset; }
      set {
        top.Offset = (decimal)value;
        down.Offset = (decimal)value;
      }
    }

    /// <summary>
    /// Get/set the total number of slices.
    /// Use with TotalSize to determine slices Phisical position.
    /// </summary>
    public int TotalSlices {
      get { return handle.TotalSlices; }
      set {
        // At least 2 slices are kept; for example, 0 becomes 2.
        if (value < 2) {
          value = 2;
        }
        // A new count can change the slice positions, so both boxes are refreshed from the handle.
        handle.TotalSlices = value;

        //update values
        top.Value = (decimal)handle.StartPos;
        down.Value = (decimal)handle.EndPos;
      }
    }

    /// <summary>
    /// Get/set the total physical size of the track bar.
    /// Use with TotalSlices to determine slices Phisical position.
    /// </summary>
    public double TotalSize {
      get { return handle.TotalSize; }
      set {
        // Negative sizes become 0.
        if (value < 0) {
          value = 0;
        }
        handle.TotalSize = value;

        //update values
        top.Value = (decimal)handle.StartPos;
        down.Value = (decimal)handle.EndPos;
      }
    }

    /// <summary>
    /// Set/Get Current slice number in the start handle
    /// </summary>
    public int CurrentSlice {
      // In Slice mode the live value is the handle's start; in Gated mode it is the stored one.
      get { return sliceMode == SliceMode.Slice
        ? handle.StartSlice
        : currentSlice; }
      set {
        // Clamped to 0..TotalSlices - 1, so 12 with 10 slices becomes 9. Outside Slice mode the
        // value is only stored for the next switch.
        if (value < 0) {
          value = 0;
        }
        if (value >= TotalSlices) {
          value = TotalSlices - 1;
        }
        currentSlice = value;
        if (sliceMode == SliceMode.Slice) {
          handle.StartSlice = currentSlice;
          // Only the top box is refreshed, because the bottom one is hidden in Slice mode.
          handle.EndSlice = currentSlice;

          //update values
          top.Value = (decimal)handle.StartPos;
        }
      }
    }

    public Point CurrentGate {
      get {
        return sliceMode == SliceMode.Slice
          ? new Point(currentGateStart, currentGateEnd)
          : new Point(handle.StartSlice, handle.EndSlice);
      }
      set {
        // X and Y are swapped if they are reversed, then the start is clamped to 0..TotalSlices -
        // 2 and the end to 1..TotalSlices - 1; (12, 4) with 10 slices becomes start 4, end 9.
        // Outside Gated mode the gate is only stored.
        int s = value.X;
        int e = value.Y;
        if (s > e) {
          s = value.Y;
          e = value.X;
        }
        if (s < 0) {
          s = 0;
        }
        if (s >= TotalSlices - 1) {
          s = TotalSlices - 2;
        }
        if (e <= 0) {
          e = 1;
        }
        if (e >= TotalSlices) {
          e = TotalSlices - 1;
        }
        currentGateStart = s;
        currentGateEnd = e;
        if (sliceMode == SliceMode.Gated) {
          handle.StartSlice = currentGateStart;
          handle.EndSlice = currentGateEnd;

          //update values
          top.Value = (decimal)handle.StartPos;
          down.Value = (decimal)handle.EndPos;
        }
      }
    }

    //==========================================================================
    /// <summary>
    /// true when the lower level of slices are dynamic
    /// </summary>
    public bool WithBounds {
      get { return withBounds; }
      set {
        withBounds = value;
        // The same value is written to the handle's own field.
        handle.withBounds = value;
      }
    }

    public int BoundStartSlice {
      get { return boundStartSlice; }
      set {
        boundStartSlice = value;
        // Used as the top box's lower limit when WithBounds is on, and copied to the handle.
        handle.boundStartSlice = value;
      }
    }

    public int BoundEndSlice {
      get { return boundEndSlice; }
      set {
        boundEndSlice = value;
        // Used as the bottom box's upper limit when WithBounds is on, and copied to the handle.
        handle.boundEndSlice = value;
      }
    }
    #region Context Menu

    public event MouseEventHandler ContextMenuClick;

    private void handle_ContextMenuClick(object sender, MouseEventArgs e)
    {
      // Only Y is shifted, by handle.Top, so the coordinates are relative to this control; a click
      // at Y 10 in a handle at Top 85 is reported at Y 95.
      if (ContextMenuClick != null) {

        //remap to this
        e = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y + handle.Top, e.Delta);

        ContextMenuClick(this, e);
      }
    }

    #endregion

    //==========================================================================
    public void Reset()
    {
      // The fields are set directly instead of through SliceMode, so no mode swap runs; the bottom
      // box is shown to match Gated mode.
      sliceMode = SliceMode.Gated;
      currentSlice = 0;
      currentGateStart = 0;
      currentGateEnd = 1;
      down.Visible = true;

      //update values
      top.Value = (decimal)0;
      down.Value = (decimal)0;

      // The handle is reset after the boxes are cleared.
      handle.Reset();
    }

    //==========================================================================
    private void UpdateControlLayout()
    {
      // Only Gated mode lets the handle be resized and shows the bottom box, which is refreshed
      // only when it is visible.
      handle.IsResizable = SliceMode == SliceMode.Gated;
      down.Visible = SliceMode == SliceMode.Gated;
      if (down.Visible) {
        down.Value = (decimal)handle.EndPos;
      }
    }
  }

  //==========================================================================
  public class SliceChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Read-only fields make each instance a fixed snapshot, which IsChanged keeps as the previous
    /// state.
    /// </summary>
    public readonly double StartPos;
    public readonly double EndPos;
    public readonly int StartSlice;
    public readonly int EndSlice;
    public readonly bool IsUpdating;

    public SliceChangedEventArgs(double startPos, double endPos, int startSlice, int endSlice, bool isUpdating)
    {
      this.StartPos = startPos;
      this.EndPos = endPos;
      this.StartSlice = startSlice;
      this.EndSlice = endSlice;
      this.IsUpdating = isUpdating;
    }

    public override string ToString()
    {
      // The text ends with a newline.
      return String.Format(
        "Start :{0}, End :{1}, Start Sclice: {2}, End Slice:{3}, IsUpdating:{4} {5}",
        StartPos, EndPos, StartSlice, EndSlice, IsUpdating, Environment.NewLine);
    }
  }
}
