/*
 * Reads data sets the same way the engine does and checks the reader's type, GL-ordered
 * dimensions, origins, sizes, voxel placement, progress reports and error codes. Load creates a
 * reader for a path and subscribes to LoadStateEvent before calling Read, so every percentage is
 * recorded. WriteVlm and WriteLbv write small volumes with known values into a per-test temporary
 * folder, which Dispose deletes. WriteLbv is also used by DataSetJobsTests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataSetLoading;
using VlmFileFormat;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Data sets read as the engine reads them: Loader.CreateReader, LoadStateEvent, Read.
    /// </summary>
    public class DataSetLoadingTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public DataSetLoadingTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static DataSetReader Load(string fileName, List<int> progress, out LoadingErrorEnum error)
        {
            // The numeric and boolean arguments are the ones used for every load in these tests.
            DataSetReader reader = Loader.CreateReader(16777216, 256, fileName, null, true, true, false);
            // The handler must be attached before Read so that the final 100 is captured.
            reader.LoadStateEvent += (percent, comment) => progress.Add(percent);
            error = reader.Read();
            return reader;
        }

        /// <summary>A file voxel (fx, fy, fz) of a 3 x 4 x 5 test volume.</summary>
        private static ushort Voxel(int fx, int fy, int fz)
        {
            // With fx < 3, fy < 4 and fz < 5, every voxel gets a distinct value; for example, (2,
            // 3, 4) gives 1 + 2 + 30 + 400 = 433, which fits in a ushort.
            return (ushort)(1 + fx + 10 * fy + 100 * fz);
        }

        private string WriteVlm()
        {
            // In file order X runs fastest, so voxel (fx, fy, fz) is stored at (fz * 4 + fy) * 3 +
            // fx.
            var volume = new ushort[3 * 4 * 5];
            for (int fz = 0; fz < 5; fz++)
                for (int fy = 0; fy < 4; fy++)
                    for (int fx = 0; fx < 3; fx++)
                        volume[(fz * 4 + fy) * 3 + fx] = Voxel(fx, fy, fz);
            string path = Path.Combine(folder, "volume.vlm");
            // The origins (1, 2, 3) and sizes (0.5, 1, 2) are in file order. After the X/Z swap
            // the reader reports them as 3, 2, 1 and 2, 1, 0.5.
            VlmReaderWriter.Write(path, new VLMdescriptor(3, 4, 5, 1f, 2f, 3f, 0.5f, 1f, 2f), volume);
            return path;
        }

        [Fact]
        public void VlmLoadsWithItsAxesInGlOrderAndItsValues()
        {
            var progress = new List<int>();
            DataSetReader reader = Load(WriteVlm(), progress, out var error);

            Assert.Equal(LoadingErrorEnum.OK, error);
            Assert.Equal(DataSetType.SIMPLE_VOLUME, reader.DataType);
            // File X and Z swap into GL order.
            Assert.Equal(new[] { 5, 4, 3 }, new[] { reader.DimensionGLX, reader.DimensionGLY, reader.DimensionGLZ });
            Assert.Equal(new[] { 3f, 2f, 1f }, new[] { reader.OriginGLX, reader.OriginGLY, reader.OriginGLZ });
            Assert.Equal(new[] { 2f, 1f, 0.5f }, new[] { reader.SizeGLX, reader.SizeGLY, reader.SizeGLZ });
            // In GL order file Z runs fastest. For example, voxel (1, 2, 3) sits at (1 * 4 + 2) *
            // 5 + 3 = 33 and holds 1 + 1 + 20 + 300 = 322.
            for (int fz = 0; fz < 5; fz++)
                for (int fy = 0; fy < 4; fy++)
                    for (int fx = 0; fx < 3; fx++)
                        Assert.Equal(Voxel(fx, fy, fz), reader.DataSet[(fx * 4 + fy) * 5 + fz]);
            // CubesSet has 60 entries, which is the same as the voxel count 3 * 4 * 5.
            Assert.Equal(60, reader.CubesSet.Length);
            Assert.Equal(100, progress[progress.Count - 1]);
        }

        [Fact]
        public void SavedIvvOfALoadedVlmReadsBack()
        {
            DataSetReader vlm = Load(WriteVlm(), new List<int>(), out var vlmError);
            // Each ushort becomes two bytes, so the copy is DataSet.Length * 2 bytes long.
            byte[] bytes = new byte[vlm.DataSet.Length * 2];
            Buffer.BlockCopy(vlm.DataSet, 0, bytes, 0, bytes.Length);
            string path = Path.Combine(folder, "saved.ivv");
            new IvvDataSetWriter
            {
                FileName = path,
                Type = vlm.DataType,
                DimX = vlm.DimensionGLX,
                DimY = vlm.DimensionGLY,
                DimZ = vlm.DimensionGLZ,
                SizeX = vlm.SizeGLX,
                SizeY = vlm.SizeGLY,
                SizeZ = vlm.SizeGLZ,
                OriginX = vlm.OriginGLX,
                OriginY = vlm.OriginGLY,
                OriginZ = vlm.OriginGLZ,
                Data = bytes
            }.Write();

            DataSetReader ivv = Load(path, new List<int>(), out var error);

            Assert.Equal(LoadingErrorEnum.OK, error);
            Assert.Equal(DataSetType.SIMPLE_VOLUME, ivv.DataType);
            Assert.Equal(new[] { 5, 4, 3 }, new[] { ivv.DimensionGLX, ivv.DimensionGLY, ivv.DimensionGLZ });
            Assert.Equal(new[] { 2f, 1f, 0.5f }, new[] { ivv.SizeGLX, ivv.SizeGLY, ivv.SizeGLZ });
            Assert.Equal(3f, ivv.OriginGLX);
            // A volume saved from the GL-ordered data must read back with identical samples, with
            // no second axis swap.
            Assert.Equal(vlm.DataSet, ivv.DataSet);
        }

        [Theory]
        [InlineData(".vlm")]
        [InlineData(".ivv")]
        public void FileShorterThanItsHeaderTellsGivesTheLoadError(string extension)
        {
            // The .ivv variant is a 5 x 4 x 3 volume of 60 samples, or 120 bytes. Both files are
            // then cut by two bytes, one sample short of what their header states.
            string path = WriteVlm();
            if (extension == ".ivv")
            {
                path = Path.Combine(folder, "short.ivv");
                new IvvDataSetWriter { FileName = path, Type = DataSetType.JALBETOR_LBV, DimX = 5, DimY = 4, DimZ = 3, Data = new byte[120] }.Write();
            }
            using (var stream = File.OpenWrite(path))
                stream.SetLength(stream.Length - 2);

            Load(path, new List<int>(), out var error);

            // A file shorter than its header states is expected to report FileNotFound.
            Assert.Equal(LoadingErrorEnum.FileNotFound, error);
        }

        [Fact]
        public void LbvFolderOfFramesLoadsEveryFrameInPlace()
        {
            // Each sample spells out its frame and position in decimal digits, h, v, k and i; for
            // example, h = 2, v = 1, k = 3, i = 0 gives 2130.
            DataSetReader reader = Load(WriteLbv(folder, (h, v, k, i) => (uint)(1000 * h + 100 * v + 10 * k + i)), new List<int>(), out var error);

            Assert.Equal(LoadingErrorEnum.OK, error);
            // GL X holds the 2 passes (v), GL Y the 4 rows (k), and GL Z the 2 frames of 3 columns
            // each. Sample (h = 2, v = 1, k = 3, i = 0) lands at Z = 3 + 2 - 0 = 5, so its index
            // is 5 * 8 + 3 * 2 + 0 = 46.
            Assert.Equal(new[] { 2, 4, 6 }, new[] { reader.DimensionGLX, reader.DimensionGLY, reader.DimensionGLZ });
            Assert.Equal(new[] { 5f, 3f, 5f }, new[] { reader.SizeGLX, reader.SizeGLY, reader.SizeGLZ });
            // A frame's columns run mirrored, from its place along the scan.
            for (int v = 1; v <= 2; v++)
                for (int h = 1; h <= 2; h++)
                    for (int k = 0; k < 4; k++)
                        for (int i = 0; i < 3; i++)
                            Assert.Equal(1000 * h + 100 * v + 10 * k + i,
                                reader.DataSet[((h - 1) * 3 + 2 - i) * 4 * 2 + k * 2 + v - 1]);
        }

        /// <summary>
        /// An .lbv folder of frames "H-V": 2 along the scan (3 mm apart), 2 passes; each 3 x 4 px
        /// over 2 x 3 mm, sample (k, i) of frame (h, v) given by value. Returns the first frame's path.
        /// </summary>
        internal static string WriteLbv(string folder, Func<int, int, int, int, uint> value)
        {
            for (int v = 1; v <= 2; v++)
            {
                for (int h = 1; h <= 2; h++)
                {
                    string name = Path.Combine(folder, h + "-" + v);
                    using (var header = new BinaryWriter(File.Create(name + ".lbv")))
                    {
                        // The header starts as 80 zero bytes, and a few int fields are then
                        // overwritten at offsets 32 and 60; every other byte stays zero.
                        header.Write(new byte[80]);
                        header.Seek(32, SeekOrigin.Begin);
                        header.Write(3);
                        header.Write(5);
                        header.Seek(60, SeekOrigin.Begin);
                        foreach (int field in new[] { 2, 3, 3, 4 })
                            header.Write(field);
                    }
                    // Each frame's data file sits next to its header and holds 12 uints, row by
                    // row with i running fastest.
                    using (var data = new BinaryWriter(File.Create(name + ".bin")))
                        for (int k = 0; k < 4; k++)
                            for (int i = 0; i < 3; i++)
                                data.Write(value(h, v, k, i));
                }
            }
            // Only the first frame's header path is returned, and that is the path the tests pass
            // to the loader.
            return Path.Combine(folder, "1-1.lbv");
        }
    }
}
