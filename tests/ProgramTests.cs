/*
 * Drives the whole program through RunningProgram. The first test runs the controller's start for
 * each software type: it refuses and stops at the start screen with the not-found status. The
 * second takes the steps a valid licence leads to, then has the Viewer open a VLM file and draw
 * its volume. The test writes its own small volume to a temporary file so the drawn colours can be
 * checked against known values.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IntroView_JALBETOR;
using VlmFileFormat;
using XMLLicensing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 015, the program: ViewerController's start with the licence stand-in (which refuses), and
    /// the Viewer form and the engine built as the controller builds them after a valid licence.
    /// </summary>
    public class ProgramTests
    {
        [Theory]
        [InlineData(SoftwareTypeEnum.Concrete)]
        [InlineData(SoftwareTypeEnum.Metal)]
        public void WithoutALicenceTheStartScreenShowsNotFoundAndTheProgramGoesNoFurther(SoftwareTypeEnum type)
        {
            StartForm start;
            string status;
            // StartRefused returns once the start screen was read and closed; start and status
            // hold what that screen showed.
            ViewerController controller = RunningProgram.StartRefused(type, out start, out status);

            Assert.NotNull(start);
            Assert.Equal(Dictionary.Languages.Messages.GuiResource.LicenseFileNotFound, status);
            // guiForm stays null because the controller never got past the licence check to build
            // the Viewer.
            Assert.Null(RunningProgram.Get(controller, "guiForm"));
            Assert.False(Application.OpenForms.OfType<Viewer>().Any());
        }

        [Fact]
        public void AfterTheLicenceTheViewerOpensAVlmFileAndDrawsTheVolume()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vlm");
            var data = new ushort[12 * 10 * 8];
            // Each run of 12 consecutive values is half 30000 and half 10000 (i = 5 gives 30000, i
            // = 6 gives 10000), so the drawn volume holds both values.
            for (int i = 0; i < data.Length; i++) data[i] = (ushort)(i % 12 < 6 ? 30000 : 10000);
            VlmReaderWriter.Write(path, new VLMdescriptor(12, 10, 8, 1f, 1f, 1f), data);

            using (var program = RunningProgram.Start())
            {
                program.Open("test.vlm", path);

                // Grab copies from the screen, so the form must be shown and visible; each value
                // must show as more than 20 pixels of the colour it maps to.
                var shot = RunningProgram.Grab(program.Field<Control>("volumeWindow"));
                Assert.True(VolumeEngineTests.Count(shot, VolumeEngineTests.MapColor(30000)) > 20, "the volume view shows the high values");
                Assert.True(VolumeEngineTests.Count(shot, VolumeEngineTests.MapColor(10000)) > 20, "the volume view shows the low values");
            }
            // Runs after the using block has closed the Viewer and waited for the engine thread to
            // end.
            File.Delete(path);
        }
    }
}
