/*
 * Defines the callbacks a host control exposes so that child controls can forward their mouse,
 * click, focus and key events to it, tell it when auto-repeat starts or stops, and reach its
 * accessibility object.
 */
using System;

namespace SliceTrackBar
{
    public interface ICustomNudEditControl
    {
        void _onMouseDown(System.Windows.Forms.MouseEventArgs e);
        void _onMouseLeave(EventArgs e);
        void _onMouseMove(System.Windows.Forms.MouseEventArgs e);
        void _onMouseUp(System.Windows.Forms.MouseEventArgs e);
        void _onClick(System.Windows.Forms.MouseEventArgs e);
        void _onMouseClick(System.Windows.Forms.MouseEventArgs e);
        void _onDoubleClick(System.Windows.Forms.MouseEventArgs e);
        void _onMouseDoubleClick(System.Windows.Forms.MouseEventArgs e);
        /// <summary>
        /// Converts a mouse event raised on the given child before it is handed to the other
        /// callbacks; TriangleControl passes each forwarded event through it.
        /// </summary>
        System.Windows.Forms.MouseEventArgs TranslateMouseEvent(System.Windows.Forms.Control child, System.Windows.Forms.MouseEventArgs e);
        void OnStartTimer();
        void OnStopTimer();
        void _OnGotFocus(EventArgs e);
        void _OnKeyUp(System.Windows.Forms.KeyEventArgs e);
        void _OnLostFocus(EventArgs e);
        System.Windows.Forms.AccessibleObject AccessibilityObject { get; }
    }
}
