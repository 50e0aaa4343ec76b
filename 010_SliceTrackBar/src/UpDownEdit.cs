using System;
using System.Windows.Forms;

namespace SliceTrackBar
{
  /// <summary>
  /// Text box of a CustomNudEditControl. Its mouse, key-up and focus events are passed on to the
  /// host set through SetParent, mouse positions in the host's coordinates.
  /// </summary>
  public class UpDownEdit : TextBox
  {
    ICustomNudEditControl parent;
    bool doubleClickFired;

    /// <summary>
    /// Sets the host that gets this box's events.
    /// </summary>
    public void SetParent(ICustomNudEditControl parent)
    {
      this.parent = parent;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      // Lets OnMouseUp pass on a double-click instead of a click.
      if (e.Clicks == 2 && e.Button == MouseButtons.Left) {
        doubleClickFired = true;
      }
      if (parent != null) {
        parent._onMouseDown(parent.TranslateMouseEvent(this, e));
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (parent == null) {
        return;
      }
      MouseEventArgs margs = parent.TranslateMouseEvent(this, e);
      if (e.Button == MouseButtons.Left) {
        if (!doubleClickFired) {
          parent._onClick(margs);
          parent._onMouseClick(margs);
        } else {
          parent._onDoubleClick(margs);
          parent._onMouseDoubleClick(margs);
        }
        doubleClickFired = false;
      }
      parent._onMouseUp(margs);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);
      if (parent != null) {
        parent._OnKeyUp(e);
      }
    }

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      if (parent != null) {
        parent._OnGotFocus(e);
      }
    }

    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      if (parent != null) {
        parent._OnLostFocus(e);
      }
    }
  }
}
