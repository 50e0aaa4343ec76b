// Stands in for the QuickFont library's QFontAlignment (outside code no registry serves).

namespace QuickFontOTK.QuickFont
{
    /// <summary>
    /// Where the text stands against the print position.
    /// </summary>
    public enum QFontAlignment
    {
        Left,
        Right,
        Centre
    }
}
