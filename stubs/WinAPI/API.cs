// Stands in for the user32 calls MapWindowPoints and WindowFromPoint, which Mono on Linux lacks:
// the same work done with WinForms' own calls.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WinAPI
{
    /// <summary>
    /// Window calls, done through the WinForms controls that own the handles.
    /// </summary>
    public static class API
    {
        /// <summary>
        /// Maps a point from the client coordinates of one window to those of another, in place.
        /// Returns the horizontal offset in the low word and the vertical offset in the high word.
        /// </summary>
        public static int MapWindowPoints(HandleRef hWndFrom, HandleRef hWndTo, POINT pt, int cPoints)
        {
            Point screen = Control.FromHandle(hWndFrom.Handle).PointToScreen(new Point(pt.x, pt.y));
            Point client = Control.FromHandle(hWndTo.Handle).PointToClient(screen);
            int dx = client.X - pt.x;
            int dy = client.Y - pt.y;
            pt.x = client.X;
            pt.y = client.Y;
            return (dy << 16) | (dx & 0xFFFF);
        }

        /// <summary>
        /// Returns the handle of the innermost visible control under a screen point, or IntPtr.Zero.
        /// </summary>
        public static IntPtr WindowFromPoint(int x, int y)
        {
            Point p = new Point(x, y);
            foreach (Form form in Application.OpenForms)
            {
                if (form.Visible && form.Bounds.Contains(p))
                {
                    Control hit = form;
                    Control child = ChildAt(hit, p);
                    while (child != null)
                    {
                        hit = child;
                        child = ChildAt(hit, p);
                    }
                    return hit.Handle;
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// The topmost visible child of a control whose area (its region, where it has one) holds the
        /// screen point.
        /// </summary>
        private static Control ChildAt(Control parent, Point screen)
        {
            Point p = parent.PointToClient(screen);
            foreach (Control c in parent.Controls)
            {
                if (c.Visible && c.Bounds.Contains(p)
                    && (c.Region == null || c.Region.IsVisible(p.X - c.Left, p.Y - c.Top)))
                {
                    return c;
                }
            }
            return null;
        }
    }
}
