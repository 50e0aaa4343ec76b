/*
 * Lists the rendering modes for the data and for volume raycasting.
 */
namespace RenderingSimpleVolumeLibrary
{
  public enum DataRenderingMode
  {
    MipRaycasting,
    TextureMapping,
    IsoSurface,
  }
  public enum VolumeRaycastMode
  {
    MIP,
    TextureMapping
  }
}
