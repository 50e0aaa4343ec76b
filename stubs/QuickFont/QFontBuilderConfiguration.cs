// Stands in for the QuickFont library's QFontBuilderConfiguration (outside code no registry
// serves): the glyph builder settings, which this stand-in does not need.

namespace QuickFontOTK.QuickFont.Configuration
{
    /// <summary>
    /// Settings for building a font; the stand-in draws whole strings and reads none.
    /// </summary>
    public class QFontBuilderConfiguration
    {
    }
}
