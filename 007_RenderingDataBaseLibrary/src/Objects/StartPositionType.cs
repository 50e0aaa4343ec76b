/*
 * Names four corners, each a lower or upper edge combined with a left or right side.
 */
namespace RenderingDataBaseLibrary.Objects
{
    public enum StartPositionType
    {
        LOWERLEFT,
        UPPERLEFT,
        LOWERRIGHT,
        UPPERRIGHT
    }
}
