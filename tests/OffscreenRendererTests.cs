using System.Drawing;
using OpenTK;
using RenderingBaseLibrary;
using RenderingBaseLibrary.Objects;
using Xunit;

namespace Tests
{
    public class OffscreenRendererTests
    {
        /// <summary>A scene window as 004's windows make one: a camera and a shape drawn over the background.</summary>
        private class BoxSceneWindow : BaseSceneWindow
        {
            private readonly BoundingBoxShape _shape;

            public BoxSceneWindow()
            {
                var box = new BoundingBox(new Vector3(-1, -1, -1), new Vector3(1, 1, 1));
                _camera = new OrthographicCamera { SceneBox = box };
                _camera.Reset();
                _shape = new BoundingBoxShape(box) { BorderColor = Color.Red, BorderWidth = 3 };
            }

            protected override void Render()
            {
                base.Render();
                _shape.Render();
            }
        }

        [Fact]
        public void SceneRendersItsShapeOverTheBackgroundIntoABitmap()
        {
            var window = new BoxSceneWindow();
            window.SetViewSize(200, 100);
            Bitmap bitmap = window.RenderToBitmap();
            window.Dispose();

            Assert.Equal(new Size(200, 100), bitmap.Size);
            // The box spans half the view's width (twice its side across), centred: its edges
            // stand at x = 50 and x = 150, and the background around them is white.
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(10, 50).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(100, 50).ToArgb());
            int red = 0;
            for (int x = 45; x <= 55; x++)
            {
                var c = bitmap.GetPixel(x, 50);
                if (c.R > 200 && c.G < 60 && c.B < 60) red++;
            }
            Assert.True(red > 0, "the box's left edge is drawn in red");
        }
    }
}
