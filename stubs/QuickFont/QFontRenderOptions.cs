// Stands in for the QuickFont library's QFontRenderOptions (outside code no registry serves).

using OpenTK.Graphics;

namespace QuickFontOTK.QuickFont
{
    /// <summary>
    /// How printed text looks.
    /// </summary>
    public class QFontRenderOptions
    {
        /// <summary>
        /// Colour of the text.
        /// </summary>
        public Color4 Color = Color4.White;
    }
}
