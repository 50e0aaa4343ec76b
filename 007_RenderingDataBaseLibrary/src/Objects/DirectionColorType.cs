/*
 * Chooses the axis-to-color scheme for SetColor: red-green-blue, blue-green-red, or all gray.
 */
namespace RenderingDataBaseLibrary.Objects
{
    public enum DirectionColorType
    {
        RGB_COLOR,
        BGR_COLOR,
        GrayColor
    }
}
