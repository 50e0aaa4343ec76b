// Stands in for the user32 POINT structure, passed by reference (as a class) to API.MapWindowPoints.
namespace WinAPI
{
    /// <summary>
    /// A point in window coordinates.
    /// </summary>
    public class POINT
    {
        /// <summary>Horizontal coordinate.</summary>
        public int x;
        /// <summary>Vertical coordinate.</summary>
        public int y;

        /// <summary>
        /// Makes a point at (x, y).
        /// </summary>
        public POINT(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
