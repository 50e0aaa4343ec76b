/*
 * Turns mouse button, move and wheel events into camera moves. A button press chooses the mode and
 * records the cursor position; each MouseMove converts the change since the last recorded position
 * into a pan, zoom or rotation and then records the new position, and MouseUp ends the drag.
 */
using System;
using System.Drawing;

namespace RenderingBaseLibrary
{
    public class InteractedSceneWindow : BaseSceneWindow
    {
        private enum MouseMode : int
        {
            Standard = 0,
            Panning = 1,
            Zooming = 2,
            Rotating = 3,
        };

        /// <summary>
        /// Standard means no drag is active, so MouseMove does nothing.
        /// </summary>
        private MouseMode _mouseMode = MouseMode.Standard;

        private float _fXPrev = 0;
        private float _fYPrev = 0;

        public InteractedSceneWindow() { }
        public InteractedSceneWindow(IntPtr handle) : base(handle) { }

        public void LeftMouseDown(Point location)
        {
            _mouseMode = MouseMode.Rotating;
            _fXPrev = location.X;
            _fYPrev = location.Y;
        }
        public void RightMouseDown(Point location)
        {
            _mouseMode = MouseMode.Panning;
            _fXPrev = location.X;
            _fYPrev = location.Y;
        }
        public void MiddleMouseDown(Point location)
        {
            _mouseMode = MouseMode.Zooming;
            _fXPrev = location.X;
            _fYPrev = location.Y;
        }
        public void MouseUp()
        {
            _mouseMode = MouseMode.Standard;
        }
        public void MouseMove(Point location)
        {
            float fxNew, fyNew;
            // Returns before updating the stored position; that is harmless because each button
            // press records a fresh start point.
            if (_mouseMode == MouseMode.Standard) return;

            switch (_mouseMode)
            {
                case MouseMode.Panning:
                    // Panning moves the camera one unit per pixel, with the horizontal part
                    // negated.
                    fxNew = (location.X - _fXPrev) * 1.0f;
                    fyNew = (location.Y - _fYPrev) * 1.0f;
                    _camera.Translate(-fxNew, fyNew);
                    break;
                case MouseMode.Zooming:
                    // Zoom uses only vertical motion at a quarter rate: dragging 8 pixels down
                    // gives Zoom(2).
                    fyNew = (location.Y - _fYPrev) * 1.0f / 4.0f;
                    _camera.Zoom(fyNew);
                    break;
                case MouseMode.Rotating:
                    // Horizontal motion rotates at a quarter rate and vertical at half: a drag 8
                    // pixels right and 4 down gives Rotate(2, -2, 0).
                    fxNew = (location.X - _fXPrev) * 1.0f / 4.0f;
                    fyNew = (location.Y - _fYPrev) * 1.0f / 2.0f;
                    _camera.Rotate(fyNew, -fxNew, 0);
                    break;
            }

            // Storing the new position makes the next move relative to this one, so deltas are
            // never counted twice.
            _fXPrev = location.X;
            _fYPrev = location.Y;
        }

        public void WheelForward()
        {
            _camera.Zoom(-2.0f);
        }

        public void WheelBackward()
        {
            _camera.Zoom(2.0f);
        }
    }
}
