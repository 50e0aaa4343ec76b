/*
 * Displays a volume in a 3D scene with a perspective camera, drawing an outline, cube axes, origin
 * arrows, clip planes and image slice planes over the base data. SetInput builds all of these
 * overlays from the volume's bounding box and wires the clip and slice planes into the volume and
 * the optional cubes, so it must run before any other method that touches a widget. Callers give
 * positions in world coordinates, and the plane setters shift them into scene coordinates using
 * the world origin and the volume's minimum corner. Slice mode and clip mode exclude each other:
 * switching one on switches the other off.
 */
using RenderingBaseLibrary;
using RenderingBaseLibrary.Objects;
using OpenTK;
using RenderingDataBaseLibrary;
using RenderingDataBaseLibrary.Objects;

namespace RenderingSimpleVolumeLibrary
{
  public class VolumeSceneWindow : DataSceneWindow
  {
    protected BoundingBoxShape _outline;
    /// <summary>
    /// worldOrigin is where the caller's coordinates start; sceneOrigin is the volume box minimum,
    /// set in SetInput.
    /// </summary>
    protected Vector3 worldOrigin;
    protected Vector3 sceneOrigin;
    protected DirectionColorType bcdColor;
    protected StartPositionType startPosition;
    protected CubeAxesWidget cubeAxesWidget;
    protected OriginArrowsWidget originArrowsWidget;
    protected ClipPlane3DWidget clipPlaneWidget;
    protected ImagePlane3DWidget imagePlaneWidget;

    /// <summary>
    /// The cast holds because the constructor stores a PerspectiveCamera in the base camera field.
    /// </summary>
    protected PerspectiveCamera _worldCamera
    {
      get { return (PerspectiveCamera)_camera; }
    }
    /// <summary>
    /// These clip plane descriptions are read straight from the clip widget, so they fail with a
    /// null reference until SetInput has created it.
    /// </summary>
    public PlaneDescription XStartPlane
    {
      get { return clipPlaneWidget.XStartPlane; }
    }
    public PlaneDescription XEndPlane
    {
      get { return clipPlaneWidget.XEndPlane; }
    }
    public PlaneDescription YStartPlane
    {
      get { return clipPlaneWidget.YStartPlane; }
    }
    public PlaneDescription YEndPlane
    {
      get { return clipPlaneWidget.YEndPlane; }
    }
    public PlaneDescription ZStartPlane
    {
      get { return clipPlaneWidget.ZStartPlane; }
    }
    public PlaneDescription ZEndPlane
    {
      get { return clipPlaneWidget.ZEndPlane; }
    }

    /// <summary>
    /// Only stores the colour and start position, because the widgets need the volume's bounding
    /// box and are built later in SetInput.
    /// </summary>
    public VolumeSceneWindow(DirectionColorType bcdcolor, StartPositionType startposition)
    {
      this._camera = new PerspectiveCamera();
      bcdColor = bcdcolor;
      startPosition = startposition;
    }

    public override void Dispose()
    {
      _outline = null;
      clipPlaneWidget.Dispose();
      cubeAxesWidget.Dispose();
      base.Dispose();
    }

    /// <summary>
    /// The base data is drawn first, then each overlay on top of it in this order.
    /// </summary>
    protected override void Render()
    {
      // Render base data.
      base.Render();
      // Render outline.
      _outline.Render();
      // Render cube axes.
      cubeAxesWidget.Render();
      // Render origin arrows.
      originArrowsWidget.Render();
      // Render clip plane.
      clipPlaneWidget.Render();
      // Render image plane.
      imagePlaneWidget.Render();
    }

    /// <summary>
    /// Only stores the value. The axes box is built from it in SetInput, so call this first or that
    /// box starts at (0,0,0). The plane and gate setters read it on every call.
    /// </summary>
    public void SetWorldOtigin(float worldOriginX, float worldOriginY, float worldOriginZ)
    {
      worldOrigin = new Vector3(worldOriginX, worldOriginY, worldOriginZ);
    }

    public override void SetInput(DataGeometry dataGeometry, ColorImage input, DataGeometry cubesDataGeometry, CubesImage cubesData)
    {
      base.SetInput(dataGeometry, input, cubesDataGeometry, cubesData);
      _outline = new BoundingBoxShape(_volume.BoundingBox);
      ((CameraBase)_worldCamera).Zoom(10.0f);
      _worldCamera.ResetForMinusY();

      // Origins.
      sceneOrigin = _volume.BoundingBox.Min;
      // The axes are labelled over a box the size of the volume but starting at worldOrigin. For
      // example, origin (10,0,0) and size (4,4,4) give (10,0,0) to (14,4,4).
      BoundingBox box = new BoundingBox(worldOrigin, worldOrigin + _volume.BoundingBox.Size);
      cubeAxesWidget = new CubeAxesWidget(_worldCamera, _volume.BoundingBox, startPosition, box);
      originArrowsWidget = new OriginArrowsWidget(_volume.BoundingBox.Min, _volume.BoundingBox.Max, bcdColor, startPosition);
      clipPlaneWidget = new ClipPlane3DWidget(_volume.BoundingBox);
      clipPlaneWidget.SetColor(bcdColor);
      // Clip planes start on and image planes off, which is the same state EnableSlices(false)
      // sets.
      clipPlaneWidget.EnabledOn();
      // Image planes.
      imagePlaneWidget = new ImagePlane3DWidget(_volume.BoundingBox);
      imagePlaneWidget.SetColor(bcdColor);
      imagePlaneWidget.EnabledOff();
      // Set volume data.
      _volume.BoundXStart = clipPlaneWidget.XStartPlane;
      _volume.BoundXEnd = clipPlaneWidget.XEndPlane;
      _volume.BoundYStart = clipPlaneWidget.YStartPlane;
      _volume.BoundYEnd = clipPlaneWidget.YEndPlane;
      _volume.BoundZStart = clipPlaneWidget.ZStartPlane;
      _volume.BoundZEnd = clipPlaneWidget.ZEndPlane;
      _volume.SliceX = imagePlaneWidget.XPlane;
      _volume.SliceY = imagePlaneWidget.YPlane;
      _volume.SliceZ = imagePlaneWidget.ZPlane;
      // Cubes data is optional; when it is present it gets the same clip bounds but no slice
      // planes.
      if (_cubes != null)
      {
        _cubes.BoundXStart = clipPlaneWidget.XStartPlane;
        _cubes.BoundXEnd = clipPlaneWidget.XEndPlane;
        _cubes.BoundYStart = clipPlaneWidget.YStartPlane;
        _cubes.BoundYEnd = clipPlaneWidget.YEndPlane;
        _cubes.BoundZStart = clipPlaneWidget.ZStartPlane;
        _cubes.BoundZEnd = clipPlaneWidget.ZEndPlane;
      }
    }
    public void SetAxesText(string scanText, string indexText, string depthText)
    {
      cubeAxesWidget.SetAxesText(scanText, indexText, depthText);
    }
    public void EnableOriginArrows(bool bEnable)
    {
      if (bEnable)
      {
        originArrowsWidget.EnabledOn();
      }
      else
      {
        originArrowsWidget.EnabledOff();
      }
    }
    /// <summary>
    /// Turning slices on hides the cubes. Turning them off does not show the cubes here; instead it
    /// re-applies the rendering path for the current RenderingMode.
    /// </summary>
    public void EnableSlices(bool bEnable)
    {
      if (bEnable)
      {
        // Clip planes off.
        clipPlaneWidget.EnabledOff();
        imagePlaneWidget.EnabledOn();
        _volume.ShowSlices = true;
        _volume.Visible = true;
        if (_cubes != null)
        {
          _cubes.Visible = false;
        }
      }
      else
      {
        // Image planes off.
        imagePlaneWidget.EnabledOff();
        clipPlaneWidget.EnabledOn();
        _volume.ShowSlices = false;
        switch (RenderingMode)
        {
          case DataRenderingMode.MipRaycasting:
            SetRayCastRendering();
            break;
          case DataRenderingMode.TextureMapping:
            SetTextureRendering();
            break;
          case DataRenderingMode.IsoSurface:
            SetSurfaceRendering();
            break;
        }
      }
    }
    /// <summary>
    /// Each axis toggle switches the clip and image planes together, so that axis has the same
    /// state in both modes.
    /// </summary>
    public void EnableXPlanes(bool bEnable)
    {
      if (bEnable)
      {
        clipPlaneWidget.PlaneXEnabledOn();
        imagePlaneWidget.PlaneXEnabledOn();
      }
      else
      {
        clipPlaneWidget.PlaneXEnabledOff();
        imagePlaneWidget.PlaneXEnabledOff();
      }
    }
    public void EnableYPlanes(bool bEnable)
    {
      if (bEnable)
      {
        clipPlaneWidget.PlaneYEnabledOn();
        imagePlaneWidget.PlaneYEnabledOn();
      }
      else
      {
        clipPlaneWidget.PlaneYEnabledOff();
        imagePlaneWidget.PlaneYEnabledOff();
      }
    }
    public void EnableZPlanes(bool bEnable)
    {
      if (bEnable)
      {
        clipPlaneWidget.PlaneZEnabledOn();
        imagePlaneWidget.PlaneZEnabledOn();
      }
      else
      {
        clipPlaneWidget.PlaneZEnabledOff();
        imagePlaneWidget.PlaneZEnabledOff();
      }
    }
    /// <summary>
    /// Shifts a world position into scene coordinates, moves the slice there and narrows the clip
    /// gate to one spacing step around it. Example: position 12, worldOrigin.X 10, sceneOrigin.X 0
    /// and SpacingX 1 put the slice at 2 and the gate from 1.5 to 2.5.
    /// </summary>
    public void SetXPlanePosition(float position)
    {
      position = position - worldOrigin.X + sceneOrigin.X;
      imagePlaneWidget.MoveToX(position);
      clipPlaneWidget.SetPlaneXstartPosition(position - 0.5f * _dataGeometry.SpacingX);
      clipPlaneWidget.SetPlaneXendPosition(position + 0.5f * _dataGeometry.SpacingX);
    }
    /// <summary>
    /// Uses the same world-to-scene shift, but sets both gate ends directly and leaves the image
    /// plane where it is. posStart is not checked against posEnd.
    /// </summary>
    public void SetXGatePositions(float posStart, float posEnd)
    {
      posStart = posStart - worldOrigin.X + sceneOrigin.X;
      posEnd = posEnd - worldOrigin.X + sceneOrigin.X;
      clipPlaneWidget.SetPlaneXstartPosition(posStart);
      clipPlaneWidget.SetPlaneXendPosition(posEnd);
    }
    /// <summary>
    /// The Y and Z setters below follow the X pattern, using their own origin and spacing
    /// components.
    /// </summary>
    public void SetYPlanePosition(float position)
    {
      position = position - worldOrigin.Y + sceneOrigin.Y;
      imagePlaneWidget.MoveToY(position);
      clipPlaneWidget.SetPlaneYstartPosition(position - 0.5f * _dataGeometry.SpacingY);
      clipPlaneWidget.SetPlaneYendPosition(position + 0.5f * _dataGeometry.SpacingY);
    }
    public void SetYGatePositions(float posStart, float posEnd)
    {
      posStart = posStart - worldOrigin.Y + sceneOrigin.Y;
      posEnd = posEnd - worldOrigin.Y + sceneOrigin.Y;
      clipPlaneWidget.SetPlaneYstartPosition(posStart);
      clipPlaneWidget.SetPlaneYendPosition(posEnd);
    }
    public void SetZPlanePosition(float position)
    {
      position = position - worldOrigin.Z + sceneOrigin.Z;
      imagePlaneWidget.MoveToZ(position);
      clipPlaneWidget.SetPlaneZstartPosition(position - 0.5f * _dataGeometry.SpacingZ);
      clipPlaneWidget.SetPlaneZendPosition(position + 0.5f * _dataGeometry.SpacingZ);
    }
    public void SetZGatePositions(float posStart, float posEnd)
    {
      posStart = posStart - worldOrigin.Z + sceneOrigin.Z;
      posEnd = posEnd - worldOrigin.Z + sceneOrigin.Z;
      clipPlaneWidget.SetPlaneZstartPosition(posStart);
      clipPlaneWidget.SetPlaneZendPosition(posEnd);
    }
    /// <summary>
    /// Call this after the volume data changes. The renderer is made current first so that Init
    /// runs against this window's OpenGL context.
    /// </summary>
    public void DataModified()
    {
      _renderer.MakeCurrent();
      _volume.Init();
    }
  }
}
