/*
 * Writes a small volume to a temporary .vlm file, reads it back whole, header only and data only,
 * and checks the dimensions, the sizes derived from the spacings and the samples. A second test
 * cuts the file short and expects the reader to give null for both the header and the data.
 */
using System.IO;
using System.Linq;
using VlmFileFormat;
using Xunit;

namespace Tests
{
    public class VlmFileFormatTests
    {
        [Fact]
        public void WrittenVolumeReadsBackWithItsHeaderAndValues()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vlm");
            var volume = new ushort[3 * 4 * 5];
            // The samples run from 7 to 59 * 1000 + 7 = 59007, so every value fits in a ushort and
            // each sample differs from the others.
            for (int i = 0; i < volume.Length; i++)
                volume[i] = (ushort)(i * 1000 + 7);
            VlmReaderWriter.Write(path, new VLMdescriptor(3, 4, 5, 0.5f, 1f, 2f), volume);

            VlmReaderWriter.Read(path, out var header, out var read);
            VlmReaderWriter.ReadHeader(path, out var headerOnly);
            VlmReaderWriter.ReadData(path, out var dataOnly);
            File.Delete(path);

            Assert.Equal(new[] { 3, 4, 5 }, new[] { header.DimX, header.DimY, header.DimZ });
            // Each size is (dim - 1) * spacing: (3 - 1) * 0.5 = 1, (4 - 1) * 1 = 3 and (5 - 1) * 2
            // = 8.
            Assert.Equal(new[] { 1f, 3f, 8f }, new[] { header.SizeX, header.SizeY, header.SizeZ });
            Assert.Equal(0f, header.OriginZ);
            Assert.Equal(volume, read);
            Assert.Equal(volume, dataOnly);
            Assert.Equal(header.SizeZ, headerOnly.SizeZ);
        }

        [Fact]
        public void TruncatedFileIsRejected()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vlm");
            VlmReaderWriter.Write(path, new VLMdescriptor(4, 4, 4, 1f, 1f, 1f), new ushort[64]);
            var bytes = File.ReadAllBytes(path);
            // Dropping the last two bytes removes one 16-bit sample, so the file no longer holds 4
            // * 4 * 4 samples.
            File.WriteAllBytes(path, bytes.Take(bytes.Length - 2).ToArray());

            VlmReaderWriter.Read(path, out var header, out var read);
            File.Delete(path);

            Assert.Null(header);
            Assert.Null(read);
        }
    }
}
