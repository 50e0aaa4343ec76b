/*
 * Tests the vertical slice track bar by hosting it in a shown form and driving its private handle,
 * triangle buttons and edit boxes through reflection, as the mouse and keyboard would. ShowBar
 * gives each bar 11 slices over 5 units, so slice n sits at n × 0.5 units, and every expected
 * position below follows from that. Each test collects the PositionChanged events in a list and
 * checks the last one against the bar's gate, slice and box values. The tests cover dragging free
 * and inside bounds, key and box steps in slice mode, and typed values with an offset.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SliceTrackBar;
using Xunit;

namespace Tests
{
    public class SliceTrackBarTests
    {
        /// <summary>
        /// Lets the reflection helpers reach private fields and protected event handlers as well as
        /// public members.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Looks the field up on the runtime type only, so a private field declared by a base class
        /// is not found here.
        /// </summary>
        private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        /// <summary>
        /// Invokes methods such as the protected OnMouseDown directly, so input is simulated
        /// without real mouse or key messages.
        /// </summary>
        private static object Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, Any).Invoke(o, args);

        /// <summary>
        /// The bar is vertical, so only y matters; x stays at 20 within the 45-pixel width, with
        /// one click and no wheel delta.
        /// </summary>
        private static MouseEventArgs Mouse(MouseButtons button, int y) => new MouseEventArgs(button, 1, 20, y, 0);

        /// <summary>
        /// A slice track bar shown in a form, as the sliders panel hosts it: 11 slices over 5 units.
        /// </summary>
        private static SliceTrackBarControl ShowBar(Form form, List<SliceChangedEventArgs> changes)
        {
            // The form is shown before TotalSize and TotalSlices are set, and the handler is
            // attached last, so events raised by this setup are not in the list.
            var bar = new SliceTrackBarControl { Size = new Size(45, 500) };
            form.Controls.Add(bar);
            form.Show();
            bar.TotalSize = 5;
            bar.TotalSlices = 11;
            bar.PositionChanged += (s, e) => changes.Add(e);
            return bar;
        }

        /// <summary>
        /// Uses the handle's own slice-to-pixel mapping, so the tests put the mouse on a slice
        /// whatever the bar's pixel layout.
        /// </summary>
        private static int Pixel(TrackHandle handle, int slice) => (int)Call(handle, "SliceToPixel", slice);

        private static void Press(CustomNudEditControl nud, string button)
        {
            // A down followed by an up on the triangle control makes one step, as a click does; y
            // 5 lies inside the small button.
            var btn = Field<TriangleControl>(nud, button);
            Call(btn, "OnMouseDown", Mouse(MouseButtons.Left, 5));
            Call(btn, "OnMouseUp", Mouse(MouseButtons.Left, 5));
        }

        [Fact]
        public void DraggingTheHandleMovesTheGateAndReportsTheMoveAndItsEnd()
        {
            var changes = new List<SliceChangedEventArgs>();
            using (var form = new Form())
            {
                var bar = ShowBar(form, changes);
                bar.CurrentGate = new Point(2, 4);
                var handle = Field<TrackHandle>(bar, "handle");

                // Pressing at slice 3, inside the gate 2 to 4, grabs the whole gate; moving to
                // slice 6 shifts it by 3, to 5 to 7.
                Call(handle, "OnMouseDown", Mouse(MouseButtons.Left, Pixel(handle, 3)));
                Call(handle, "OnMouseMove", Mouse(MouseButtons.Left, Pixel(handle, 6)));
                // While the button is still held, the reported change is marked as an update in
                // progress.
                Assert.True(changes[changes.Count - 1].IsUpdating);
                Call(handle, "OnMouseUp", Mouse(MouseButtons.Left, Pixel(handle, 6)));

                var last = changes[changes.Count - 1];
                Assert.Equal(new[] { 5, 7 }, new[] { last.StartSlice, last.EndSlice });
                // The positions are slice × 0.5: 5 gives 2.5 and 7 gives 3.5.
                Assert.Equal(new[] { 2.5, 3.5 }, new[] { last.StartPos, last.EndPos });
                Assert.False(last.IsUpdating);
                Assert.Equal(new Point(5, 7), bar.CurrentGate);
                Assert.Equal(2.5m, Field<CustomNudEditControl>(bar, "top").Value);
                Assert.Equal(3.5m, Field<CustomNudEditControl>(bar, "down").Value);

                // The handle is drawn over slices 5 to 7 only.
                using (var bmp = new Bitmap(handle.Width, handle.Height))
                {
                    handle.DrawToBitmap(bmp, handle.ClientRectangle);
                    // Slice 6 lies inside the moved gate and is painted blue; slice 3 lies in the
                    // old gate and no longer is.
                    Assert.Equal(Color.DodgerBlue.ToArgb(), bmp.GetPixel(10, Pixel(handle, 6)).ToArgb());
                    Assert.NotEqual(Color.DodgerBlue.ToArgb(), bmp.GetPixel(10, Pixel(handle, 3)).ToArgb());
                }
            }
        }

        [Fact]
        public void InGatedModeMouseAndButtonsKeepToTheBounds()
        {
            var changes = new List<SliceChangedEventArgs>();
            using (var form = new Form())
            {
                var bar = ShowBar(form, changes);
                bar.WithBounds = true;
                bar.BoundStartSlice = 2;
                bar.BoundEndSlice = 8;
                bar.CurrentGate = new Point(3, 5);
                var handle = Field<TrackHandle>(bar, "handle");

                // The end dragged to the bottom stops at the bound; so does the whole gate dragged up.
                Call(handle, "OnMouseDown", Mouse(MouseButtons.Left, Pixel(handle, 5)));
                // Pressing at slice 5, the gate's end, and dragging to the bottom pixel moves only
                // the end, which stops at bound 8 rather than the last slice 10.
                Call(handle, "OnMouseMove", Mouse(MouseButtons.Left, handle.Height - 1));
                Call(handle, "OnMouseUp", Mouse(MouseButtons.Left, handle.Height - 1));
                Assert.Equal(new Point(3, 8), bar.CurrentGate);
                Call(handle, "OnMouseDown", Mouse(MouseButtons.Left, Pixel(handle, 6)));
                // Pressing at slice 6 inside the gate 3 to 8 moves all of it; dragged up, the
                // start stops at bound 2 and the five-slice length is kept, giving 2 to 7.
                Call(handle, "OnMouseMove", Mouse(MouseButtons.Left, 0));
                Call(handle, "OnMouseUp", Mouse(MouseButtons.Left, 0));
                Assert.Equal(new Point(2, 7), bar.CurrentGate);

                // The start's up button stops at the bound start, its down button below the end.
                var top = Field<CustomNudEditControl>(bar, "top");
                Press(top, "upBtn");
                Assert.Equal(new Point(2, 7), bar.CurrentGate);
                bar.CurrentGate = new Point(5, 6);
                // With the gate 5 to 6, stepping the start down would make it equal the end, so
                // nothing changes.
                Press(top, "downBtn");
                Assert.Equal(new Point(5, 6), bar.CurrentGate);
                Press(top, "upBtn");
                Assert.Equal(new Point(4, 6), bar.CurrentGate);
                // The start box shows slice 4 as 4 × 0.5 = 2.0.
                Assert.Equal(2.0m, top.Value);
            }
        }

        [Fact]
        public void KeysAndTheTopBoxMoveTheSliceInSliceModeAndTheGateComesBack()
        {
            var changes = new List<SliceChangedEventArgs>();
            using (var form = new Form())
            {
                var bar = ShowBar(form, changes);
                bar.CurrentGate = new Point(2, 6);
                bar.SliceMode = SliceMode.Slice;
                bar.CurrentSlice = 9;
                var handle = Field<TrackHandle>(bar, "handle");

                // The Down key moves the single slice one step toward the end, 9 to 10, and the
                // event gives start and end both 10 at position 5.0.
                Call(handle, "OnKeyDown", new KeyEventArgs(Keys.Down));
                Assert.Equal(10, bar.CurrentSlice);
                var last = changes[changes.Count - 1];
                Assert.Equal(new[] { 10, 10 }, new[] { last.StartSlice, last.EndSlice });
                Assert.Equal(5.0, last.StartPos);

                // No step past the last slice, and no event for it.
                int count = changes.Count;
                // Slice 10 is the last of 11, so a further Down key changes nothing and raises no
                // event.
                Call(handle, "OnKeyDown", new KeyEventArgs(Keys.Down));
                Assert.Equal(10, bar.CurrentSlice);
                Assert.Equal(count, changes.Count);

                Call(handle, "OnKeyDown", new KeyEventArgs(Keys.Up));
                Assert.Equal(9, bar.CurrentSlice);
                Assert.Equal(4.5m, Field<CustomNudEditControl>(bar, "top").Value);

                // A typed position and the top box's steps move the whole one-slice handle.
                var top = Field<CustomNudEditControl>(bar, "top");
                var edit = Field<UpDownEdit>(top, "edit");
                // Typing 1.5 and pressing Enter moves the one-slice handle to 1.5 / 0.5 = slice 3.
                edit.Text = "1.5";
                Call(edit, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal(new[] { 3, 3 }, new[] { handle.StartSlice, handle.EndSlice });
                Press(top, "downBtn");
                Assert.Equal(new[] { 4, 4 }, new[] { handle.StartSlice, handle.EndSlice });
                Press(top, "upBtn");
                last = changes[changes.Count - 1];
                Assert.Equal(new[] { 3, 3 }, new[] { last.StartSlice, last.EndSlice });

                bar.SliceMode = SliceMode.Gated;
                // Returning to gated mode brings back the gate set before slice mode, while the
                // slice keeps the value it last had.
                Assert.Equal(new Point(2, 6), bar.CurrentGate);
                Assert.Equal(3, bar.CurrentSlice);
            }
        }

        [Fact]
        public void TypedValuesAreTakenLessTheOffsetSnappedAndKeptWithinLimits()
        {
            var changes = new List<SliceChangedEventArgs>();
            using (var form = new Form())
            {
                var bar = ShowBar(form, changes);
                // With an offset of 10 the boxes show positions plus 10 and typed values have 10
                // taken off.
                bar.Offset = 10;
                bar.CurrentGate = new Point(1, 8);
                var top = Field<CustomNudEditControl>(bar, "top");
                var edit = Field<UpDownEdit>(top, "edit");

                edit.Text = "12.6";
                // 12.6 less the offset is 2.6, which snaps to slice 5 at 2.5; the box then shows
                // 12.50, the snapped value with the offset added back.
                Call(edit, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal(new Point(5, 8), bar.CurrentGate);
                Assert.Equal(2.5m, top.Value);
                // Formatting the expected text with F2 keeps the check valid in any culture's
                // decimal separator.
                Assert.Equal(12.5m.ToString("F2"), edit.Text);

                edit.Text = "99";
                Call(edit, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                // 99 less the offset lies far past the data; the start is held at slice 7, one
                // below the end at 8.
                Assert.Equal(new Point(7, 8), bar.CurrentGate);

                var down = Field<CustomNudEditControl>(bar, "down");
                var downEdit = Field<UpDownEdit>(down, "edit");
                downEdit.Text = "-3";
                Call(downEdit, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal(new Point(7, 8), bar.CurrentGate);
                // -3 less the offset would put the end before the start, so the gate stays and the
                // box shows the current end again: slice 8 is 4.0, plus 10.
                Assert.Equal(14.0m.ToString("F2"), downEdit.Text);
            }
        }
    }
}
