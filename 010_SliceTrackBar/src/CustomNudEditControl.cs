/*
 * Builds a stacked spin box: an up triangle button, a text box and a down triangle button, with a
 * black frame drawn around them. Button presses and the Up and Down arrow keys never change the
 * number here; they raise ValueChanged with ButtonUp, ButtonDown or UpdateFinish, and the owner
 * writes the result back through Value. Typed text is marked by userEdit and parsed on Enter, on
 * losing focus, or when Value is read, and is then raised as NewPosition with Offset subtracted.
 * The changingText flag tells the control's own writes to the text box apart from typing, so a
 * programmatic update is not later parsed as input.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WinAPI;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SliceTrackBar
{
  /// <summary>
  /// Custom NUD. The names stick to .NET default styling
  /// </summary>
  public class CustomNudEditControl : UserControl, ICustomNudEditControl {

    public CustomNudEditControl()
    {
      InitializeComponent();

      this.SetStyle(ControlStyles.UserPaint |
        ControlStyles.ResizeRedraw |
        ControlStyles.AllPaintingInWmPaint |
        ControlStyles.OptimizedDoubleBuffer, true);

      // Each child is handed this control so that its input can be routed back here.
      upBtn.IParent = this;
      downBtn.IParent = this;
      edit.SetParent(this);

      // With StandardClick off, Click is raised only where this class calls OnClick itself, such
      // as through _onClick.
      this.SetStyle(ControlStyles.StandardClick, false);
      this.SetStyle(ControlStyles.UseTextForAccessibility, false);
      // Starts with buttonPressedStartTime at -1, which Spinning treats as not spinning.
      StopAcceleration();
    }

    public override Font Font {
      get { return base.Font; }
      set {
        base.Font = value;
        // The font is copied to the text box so that the digits use it as well.
        edit.Font = value;
      }
    }

    //==========================================================================
    public Color ButtonColor {
      get { return upBtn.ButtonColor; }
      set {
        upBtn.ButtonColor = value;
        downBtn.ButtonColor = value;
        // Each channel is darkened by 50 and floored at 0, but a channel that is exactly 0 is
        // raised to 50 instead; DodgerBlue (30, 144, 255) gives a border of (0, 94, 205). FromArgb
        // with three values makes the border opaque.
        int r = (value.R == 0) ? (value.R + 50) : Math.Max(value.R - 50, 0);
        int g = (value.G == 0) ? (value.G + 50) : Math.Max(value.G - 50, 0);
        int b = (value.B == 0) ? (value.B + 50) : Math.Max(value.B - 50, 0);
        Color borderColor = Color.FromArgb(r, g, b);
        upBtn.BorderColor = borderColor;
        downBtn.BorderColor = borderColor;
      }
    }

    //==========================================================================
    protected virtual void OnTextBoxKeyDown(object source, KeyEventArgs e)
    {
      // The key is first raised as this control's own KeyDown; arrow keys then become a spin step
      // and are marked handled so the text box does not process them further.
      OnKeyDown(e);

      if (e.KeyData == Keys.Up) {
        UpButton(ButtonEventArgs.ActionType.Pressed);
        e.Handled = true;
      } else if (e.KeyData == Keys.Down) {
        DownButton(ButtonEventArgs.ActionType.Pressed);
        e.Handled = true;
      }

      // KeyCode is compared here, unlike the arrows, so Enter with a modifier also commits; only
      // text typed since the last parse is committed.
      if (e.KeyCode == Keys.Enter && userEdit) {
        ValidateEditText();
      }
    }

    private void OnTextBoxKeyPress(object source, KeyPressEventArgs e)
    {
      // Typed characters are raised again as this control's KeyPress.
      OnKeyPress(e);
    }

    private void OnTextBoxLostFocus(object source, EventArgs e)
    {
      // Leaving the box commits pending typed text.
      if (userEdit) {
        ValidateEditText();
      }
    }

    private void OnTextBoxTextChanged(object source, EventArgs e)
    {
      // A write by UpdateEditText or DecimalPlaces sets changingText beforehand, and it is
      // consumed once here; any other change marks the text as user input.
      if (changingText) {
        changingText = false;
      } else {
        userEdit = true;
      }
      // TextChanged is raised again for both kinds of change.
      OnTextChanged(e);
    }

    //==========================================================================
    private void UpDown(object sender, ButtonEventArgs e)
    {
      // Both buttons share this handler; the sender's Direction picks the side, and the action
      // type is passed on so that any action other than Pressed becomes UpdateFinish.
      TriangleControl ud = sender as TriangleControl;
      if (ud != null) {
        if (ud.Direction == TriangleControl.TriangleDirection.Up) {
          UpButton(e.actionType);
        } else {
          DownButton(e.actionType);
        }
      }
    }

    //==========================================================================
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      //visual elements are using '2' pixel leftright and updown padding
      //divide control to equal rectangles for ud's and middle stretchable box
      int height = (Height - edit.Height - 8) / 2;
      // The 8 is four 2 pixel gaps. Example: a 55 pixel control with a 20 pixel text box gives
      // buttons of (55 - 20 - 8) / 2 = 13 pixels, so the up button is at top 2, the text box at 17
      // and the down button at 39. An odd remainder leaves one spare pixel at the bottom.
      upBtn.Left = 2;
      upBtn.Width = Width - 4;
      upBtn.Top = 2;
      upBtn.Height = height;

      edit.Left = 2;
      edit.Width = Width - 4;
      edit.Top = upBtn.Bottom + 2;

      downBtn.Left = 2;
      downBtn.Width = Width - 4;
      downBtn.Top = edit.Bottom + 2;
      downBtn.Height = height;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      //primitive 'slider frame'
      Rectangle rect = ClientRectangle;
      // DrawRectangle with a one pixel pen covers width + 1 pixels, so one is taken off so that
      // the right and bottom edges stay inside the client area.
      rect.Width -= 1;
      rect.Height -= 1;
      e.Graphics.DrawRectangle(Pens.Black, rect);
    }
    //==========================================================================
    /// <summary>
    /// Called by UDSubClass
    /// Go into NUD accelerations mode
    /// </summary>
    public void OnStartTimer()
    {
      StartAcceleration();
    }

    /// <summary>
    /// Called by UDSubClass
    /// Stop NUD accelerations mode
    /// </summary>
    public void OnStopTimer()
    {
      StopAcceleration();
    }

    /// <summary>
    /// True when spinning the slider - return true to allow fast movement
    /// </summary>
    internal bool IsUpdating {
      // SliceTrackBarControl reads this to mark a reported position as still in progress.
      get { return upBtn.IsUpdating || downBtn.IsUpdating; }
    }

    /// <summary>
    /// Init Sequence for spinning the slider - reset the seq ind and start time
    /// </summary>
    private void StartAcceleration()
    {
      // Ticks are 100 ns units, the same unit that SetNextAcceleration measures against.
      buttonPressedStartTime = DateTime.Now.Ticks;
    }

    /// <summary>
    /// Clear values that spinning the slider needs
    /// </summary>
    private void StopAcceleration()
    {
      // -1 in buttonPressedStartTime is the value Spinning checks, and index -1 makes
      // accelerations[0] the first step to be tested.
      accelerationsCurrentIndex = -1;
      buttonPressedStartTime = -1;
    }

    /// <summary>
    /// Shift event cords by child position to parent cords
    /// </summary>
    /// <param name="child" type="Control">
    ///     <para>
    ///         Child control
    ///     </para>
    /// </param>
    /// <param name="e" type="MouseEventArgs">
    ///     <para>
    ///         Child cords
    ///     </para>
    /// </param>
    /// <returns>
    ///     <para>Child control cords as parent container cords</para>
    /// </returns>
    public MouseEventArgs TranslateMouseEvent(Control child, MouseEventArgs e)
    {
      // With no handle created there is no window to map from, so the event is returned unchanged
      // in child coordinates.
      if (child != null && IsHandleCreated) {
        POINT p = new POINT(e.X, e.Y);
        // MapWindowPoints converts from the child's client coordinates to this control's, and the
        // result is read back from p; for example, (3, 4) in a child placed at (2, 2) becomes (5,
        // 6).
        WinAPI.API.MapWindowPoints(new HandleRef(child, child.Handle),
          new HandleRef(this, this.Handle), p, 1);
        return new MouseEventArgs(e.Button, e.Clicks, p.x, p.y, e.Delta);
      } else {
        return e;
      }
    }

    #region direct access:

    //give direct access from TSubClass to the private interface
    public void _onMouseDown(MouseEventArgs e) { OnMouseDown(e); }
    /// <summary>
    /// Each of these wrappers only calls the protected handler of the same name, which raises the
    /// matching event on this control.
    /// </summary>
    public void _onMouseLeave(EventArgs e) { OnMouseLeave(e); }
    public void _onMouseMove(MouseEventArgs e) { OnMouseMove(e); }
    public void _onMouseUp(MouseEventArgs e) { OnMouseUp(e); }
    public void _onClick(MouseEventArgs e) { OnClick(e); }
    public void _onMouseClick(MouseEventArgs e) { OnMouseClick(e); }
    public void _onDoubleClick(MouseEventArgs e) { OnDoubleClick(e); }
    public void _onMouseDoubleClick(MouseEventArgs e) { OnMouseDoubleClick(e); }
    public void _OnGotFocus(EventArgs e) { OnGotFocus(e); }
    public void _OnKeyUp(KeyEventArgs e) { OnKeyUp(e); }
    public void _OnLostFocus(EventArgs e) { OnLostFocus(e); }

    #endregion

    //==========================================================================
    public void DownButton(ButtonEventArgs.ActionType actionType)
    {
      // The acceleration step is advanced before reporting. The position is -1 because the owner
      // works out the new position itself.
      SetNextAcceleration();
      if (actionType == ButtonEventArgs.ActionType.Pressed) {
        OnValueChanged(ButtonsEditEventArgs.ActionType.ButtonDown, -1);
      } else {
        // UpdateFinish moves nothing in SliceTrackBarControl, but it still lets that control
        // report a final PositionChanged after one flagged as updating.
        OnValueChanged(ButtonsEditEventArgs.ActionType.UpdateFinish, -1);
      }
    }

    public void UpButton(ButtonEventArgs.ActionType actionType)
    {
      SetNextAcceleration();
      if (actionType == ButtonEventArgs.ActionType.Pressed) {
        OnValueChanged(ButtonsEditEventArgs.ActionType.ButtonUp, -1);
      } else {
        OnValueChanged(ButtonsEditEventArgs.ActionType.UpdateFinish, -1);
      }
    }

    //==========================================================================
    protected void ParseEditText()
    {
      try {
        // Empty text and a lone minus sign are treated as unfinished input and skipped. Parsing
        // uses the current culture, like GetNumberText, and Offset is removed; for example, text
        // 12.50 with Offset 2 reports 10.5.
        if (!String.IsNullOrEmpty(edit.Text) &&
          (edit.Text.Length != 1 || edit.Text != "-")) {
          OnValueChanged(ButtonsEditEventArgs.ActionType.NewPosition,
            (double)(decimal.Parse(edit.Text,
            CultureInfo.CurrentCulture) - offset));
        }
      } catch {
      } finally {
        // Text that fails to parse or overflows raises no event, and in every case the
        // pending-edit flag is cleared so the same text is not parsed again.
        userEdit = false;
      }
    }

    //==========================================================================
    /// <summary>
    /// Go to the next NUD acceleration step (typed from collection)
    /// </summary>
    private void SetNextAcceleration()
    {
      // A step is taken only once the press has lasted longer than the next step's Seconds, and
      // the start time then restarts. With steps of 2 and 4 seconds, index 0 is reached after 2 s
      // and index 1 after another 4 s; the last step is kept.
      if (Spinning && accelerationsCurrentIndex < accelerations.Count - 1) {
        long nowTicks = DateTime.Now.Ticks;
        long buttonPressedDuration = nowTicks - buttonPressedStartTime;
        long nextSequenceDuration = (long)accelerations[accelerationsCurrentIndex + 1].Seconds * TimeSpan.TicksPerSecond;
        if (buttonPressedDuration > nextSequenceDuration) {
          buttonPressedStartTime = nowTicks;
          accelerationsCurrentIndex++;
        }
      }
    }

    protected void UpdateEditText()
    {
      // Pending typed text is parsed first, which raises NewPosition, so the owner can set Value
      // before the box is refreshed below.
      if (userEdit) {
        ParseEditText();
      }

      // The box is rewritten when Value changed or when it holds more than an empty string or a
      // lone '-', which brings typed text back to the formatted form; unfinished input is left
      // alone unless the value changed.
      if (currentValueChanged ||
        (!string.IsNullOrEmpty(edit.Text) &&
        (edit.Text.Length != 1 || edit.Text != "-"))) {
        currentValueChanged = false;
        // Set before the write so the resulting TextChanged is not taken as user input. Writing
        // the same text raises no TextChanged, so then it stays clear for the next typed text.
        string num = GetNumberText(offset + currentValue);
        changingText = edit.Text != num;
        edit.Text = num;
      }
    }

    private string GetNumberText(decimal num)
    {
      // The format is F followed by the digit count; DecimalPlaces 2 and 3.456 give F2 and 3.46,
      // with the culture's decimal separator.
      return num.ToString("F" + decimalPlaces.ToString(CultureInfo.CurrentCulture), CultureInfo.CurrentCulture);
    }

    protected void ValidateEditText()
    {
      // Parsing comes before refreshing, so the box shows the value that the owner set back.
      ParseEditText();
      UpdateEditText();
    }

    //==========================================================================
    private bool Spinning {
      // Both a collection and a recorded start time are needed before a step can be taken.
      get { return accelerations != null && buttonPressedStartTime != -1; }
    }

    public int DecimalPlaces {
      get { return decimalPlaces; }
      set {
        // Clamped to 0..99; for example, -3 becomes 0.
        if (value < 0) {
          value = 0;
        }
        if (value > 99) {
          value = 99;
        }
        decimalPlaces = value;
        // Marked as a programmatic write so that the reformatted text is not taken as typing.
        changingText = true;
        edit.Text = GetNumberText(offset + currentValue);
      }
    }

    public decimal Value {
      get {
        // Reading Value commits pending typed text first, so the owner handles NewPosition before
        // the value is returned.
        if (userEdit) {
          ValidateEditText();
        }
        return currentValue;
      }
      set {
        // Setting the value it already holds does nothing, not even a redraw of the text.
        if (value != currentValue) {
          currentValue = value;
          currentValueChanged = true;
          UpdateEditText();
        }
      }
    }

    public decimal Offset {
      get { return offset; }
      set {
        // The box shows offset + currentValue, so Offset changes the text but not Value; Value 3
        // with Offset 10 shows 13.00 at two decimals.
        offset = value;
        UpdateEditText();
      }
    }

    /// <summary>
    /// Define the current Speash NUD acceleration steps
    /// </summary>
    /// <value name="NumericUpDownAccelerationCollection">
    /// Result is the steps
    /// </value>
    private NumericUpDownAccelerationCollection Accelerations {
      get {
        // Created on first read, so accelerations stays null until then.
        if (accelerations == null) {
          accelerations = new NumericUpDownAccelerationCollection();
        }
        return accelerations;
      }
    }

    //==========================================================================

    decimal currentValue = DefaultValue;
    /// <summary>
    /// True between a programmatic write to the box and the TextChanged that it causes.
    /// </summary>
    bool changingText;
    /// <summary>
    /// Forces the next UpdateEditText to rewrite the box even when the box is empty or holds '-'.
    /// </summary>
    bool currentValueChanged;
    int decimalPlaces;
    NumericUpDownAccelerationCollection accelerations;
    /// <summary>
    /// Index of the acceleration step reached; -1 before the first step.
    /// </summary>
    int accelerationsCurrentIndex = 0;
    /// <summary>
    /// Tick count when the current step began; -1 when not spinning.
    /// </summary>
    long buttonPressedStartTime = 0;
    /// <summary>
    /// Added to the value for display and subtracted from parsed text.
    /// </summary>
    decimal offset;
    static readonly decimal DefaultValue = 0;
    //true when potential manual input
    //if input is final, force validate edit text and update the edit box
    bool userEdit;

    public event ButtonsEditEventHandler ValueChanged;

    private void OnValueChanged(ButtonsEditEventArgs.ActionType actionType, double pos)
    {
      // Nothing is raised while the control is disabled, so buttons, keys and typed text have no
      // effect then.
      if (Enabled && ValueChanged != null) {
        ValueChanged(this, new ButtonsEditEventArgs(actionType, pos));
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region components

    TriangleControl upBtn;
    TriangleControl downBtn;
    UpDownEdit edit;
    IContainer components;

    private void InitializeComponent()
    {
      this.upBtn = new SliceTrackBar.TriangleControl();
      this.downBtn = new SliceTrackBar.TriangleControl();
      this.edit = new SliceTrackBar.UpDownEdit();
      this.SuspendLayout();
      // 
      // upBtn
      // 
      this.upBtn.BackColor = System.Drawing.Color.DodgerBlue;
      this.upBtn.BorderColor = System.Drawing.Color.Aqua;
      this.upBtn.ButtonColor = System.Drawing.Color.DodgerBlue;
      this.upBtn.Direction = SliceTrackBar.TriangleControl.TriangleDirection.Up;
      this.upBtn.Location = new System.Drawing.Point(2, 2);
      this.upBtn.Name = "upBtn";
      this.upBtn.Size = new System.Drawing.Size(41, 15);
      this.upBtn.TabIndex = 0;
      this.upBtn.UpDown += new SliceTrackBar.ButtonEventHandler(this.UpDown);
      // 
      // downBtn
      // 
      this.downBtn.BackColor = System.Drawing.Color.DodgerBlue;
      this.downBtn.BorderColor = System.Drawing.Color.Aqua;
      this.downBtn.ButtonColor = System.Drawing.Color.DodgerBlue;
      this.downBtn.Direction = SliceTrackBar.TriangleControl.TriangleDirection.Down;
      this.downBtn.Location = new System.Drawing.Point(2, 38);
      this.downBtn.Name = "downBtn";
      this.downBtn.Size = new System.Drawing.Size(41, 15);
      this.downBtn.TabIndex = 1;
      this.downBtn.UpDown += new SliceTrackBar.ButtonEventHandler(this.UpDown);
      // 
      // edit
      // 
      this.edit.Location = new System.Drawing.Point(2, 18);
      this.edit.Name = "edit";
      this.edit.Size = new System.Drawing.Size(41, 20);
      this.edit.TabIndex = 3;
      this.edit.TabStop = false;
      this.edit.Text = "0";
      this.edit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.edit.TextChanged += new System.EventHandler(this.OnTextBoxTextChanged);
      this.edit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnTextBoxKeyDown);
      this.edit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBoxKeyPress);
      this.edit.LostFocus += new System.EventHandler(this.OnTextBoxLostFocus);
      // 
      // CustomNudEditControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.edit);
      this.Controls.Add(this.downBtn);
      this.Controls.Add(this.upBtn);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
      this.Name = "CustomNudEditControl";
      this.Size = new System.Drawing.Size(45, 55);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    /// <summary>
    /// Exposes the base AccessibilityObject through the ICustomNudEditControl interface.
    /// </summary>
    AccessibleObject ICustomNudEditControl.AccessibilityObject {
        get
        {
            return AccessibilityObject;
        }
    }

  }
}
