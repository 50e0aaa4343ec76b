/*
 * Reads and writes a volume file laid out as a 36-byte header (three Int32 grid dimensions, then
 * origin and size as six floats) followed by one ushort per voxel. VLMdescriptor carries the
 * header. Write emits the header fields and then the raw voxel bytes. Read, ReadHeader and
 * ReadData parse the fields in that same order. Read and ReadData check the dimensions against the
 * bytes left in the file through TryGetVoxelCount, and report a bad or short file by setting their
 * outputs to null rather than throwing.
 */
using System;
using System.IO;

namespace VlmFileFormat
{
    public class VLMdescriptor
    {
        public Int32 DimX;
        public Int32 DimY;
        public Int32 DimZ;
        public float OriginX;
        public float OriginY;
        public float OriginZ;
        public float SizeX;
        public float SizeY;
        public float SizeZ;

        public VLMdescriptor(){}

        public VLMdescriptor(Int32 dimX, Int32 dimY, Int32 dimZ, 
            float originX, float originY, float originZ, 
            float sizeX, float sizeY, float sizeZ)
        {
            this.DimX = dimX;
            this.DimY = dimY;
            this.DimZ = dimZ;
            this.OriginX = originX;
            this.OriginY = originY;
            this.OriginZ = originZ;
            this.SizeX = sizeX;
            this.SizeY = sizeY;
            this.SizeZ = sizeZ;
        }


        /// <summary>
        /// Derives each size as the distance from the first sample to the last, with the origin at
        /// zero. For example, dimX = 5 and stepX = 0.5 give SizeX = 0.5 * 4 = 2.0.
        /// </summary>
        public VLMdescriptor(Int32 dimX, Int32 dimY, Int32 dimZ,
            float stepX, float stepY, float stepZ)
        {
            this.DimX = dimX;
            this.DimY = dimY;
            this.DimZ = dimZ;
            this.OriginX = 0.0f;
            this.OriginY = 0.0f;
            this.OriginZ = 0.0f;
            this.SizeX = stepX * (dimX - 1);
            this.SizeY = stepY * (dimY - 1);
            this.SizeZ = stepZ * (dimZ - 1);
        }
    }


    public static class VlmReaderWriter
    {

        public static void Write(String filePath,
            VLMdescriptor content,
            ushort[] volume)
        {
            // On a length mismatch nothing is written and no file is created, and the caller gets
            // no signal.
            if (volume.Length != content.DimX * content.DimY * content.DimZ) return;

            // Each ushort takes two bytes. BlockCopy copies them in the machine's byte order.
            byte[] b = new byte[volume.Length * 2];
            Buffer.BlockCopy(volume, 0, b, 0, b.Length);

            BinaryWriter w = new BinaryWriter(File.Create(filePath));

            // This field order defines the file header. The three readers depend on it byte for
            // byte.
            w.Write(content.DimX);
            w.Write(content.DimY);
            w.Write(content.DimZ);
            w.Write(content.OriginX);
            w.Write(content.OriginY);
            w.Write(content.OriginZ);
            w.Write(content.SizeX);
            w.Write(content.SizeY);
            w.Write(content.SizeZ);
            w.Write(b);

            w.Close();
        }


        public static void Read(String filePath,
            out VLMdescriptor content,
            out ushort[] volume)
        {
            content = new VLMdescriptor();

            BinaryReader r = new BinaryReader(File.OpenRead(filePath));

            content.DimX = r.ReadInt32();
            content.DimY = r.ReadInt32();
            content.DimZ = r.ReadInt32();
            content.OriginX = r.ReadSingle();
            content.OriginY = r.ReadSingle();
            content.OriginZ = r.ReadSingle();
            content.SizeX = r.ReadSingle();
            content.SizeY = r.ReadSingle();
            content.SizeZ = r.ReadSingle();
            int count;
            // Checks the dimensions before allocating, so a damaged header cannot request an array
            // larger than the data actually present.
            if (!TryGetVoxelCount(content.DimX, content.DimY, content.DimZ, r.BaseStream, out count))
            {
                r.Close();
                content = null;
                volume = null;
                return;
            }
            byte[] b = r.ReadBytes(count * 2);

            r.Close();
            // ReadBytes returns fewer bytes when the stream ends early. A short read is reported
            // like a failed size check.
            if (b.Length < count * 2)
            {
                content = null;
                volume = null;
                return;
            }
            volume = new ushort[count];
            Buffer.BlockCopy(b, 0, volume, 0, volume.Length * 2);
        }


        /// <summary>
        /// Reads only the header and applies no validation, so the dimensions may be negative or
        /// disagree with the file length.
        /// </summary>
        public static void ReadHeader(String filePath,
            out VLMdescriptor content)
        {
            content = new VLMdescriptor();

            BinaryReader r = new BinaryReader(File.OpenRead(filePath));

            content.DimX = r.ReadInt32();
            content.DimY = r.ReadInt32();
            content.DimZ = r.ReadInt32();
            content.OriginX = r.ReadSingle();
            content.OriginY = r.ReadSingle();
            content.OriginZ = r.ReadSingle();
            content.SizeX = r.ReadSingle();
            content.SizeY = r.ReadSingle();
            content.SizeZ = r.ReadSingle();

            r.Close();
        }


        /// <summary>
        /// Follows the same path as Read, but the header values serve only to size the voxel data.
        /// </summary>
        public static void ReadData(String filePath, out ushort[] data)
        {
            BinaryReader r = new BinaryReader(File.OpenRead(filePath));

            int dimX = r.ReadInt32();
            int dimY = r.ReadInt32();
            int dimZ = r.ReadInt32();
            float originX = r.ReadSingle();
            float originY = r.ReadSingle();
            float originZ = r.ReadSingle();
            float sizeX = r.ReadSingle();
            float sizeY = r.ReadSingle();
            float sizeZ = r.ReadSingle();
            int count;
            if (!TryGetVoxelCount(dimX, dimY, dimZ, r.BaseStream, out count))
            {
                r.Close();
                data = null;
                return;
            }
            byte[] b = r.ReadBytes(count * 2);

            r.Close();
            if (b.Length < count * 2)
            {
                data = null;
                return;
            }
            data = new ushort[count];
            Buffer.BlockCopy(b, 0, data, 0, data.Length * 2);           
        }


        /// <summary>
        /// Example: dimensions 100, 100, 50 give xy = 10000 and bytes = 1,000,000, so with that
        /// many bytes remaining, count = 500,000. Any negative dimension is rejected. A zero
        /// dimension gives count 0 and later an empty array.
        /// </summary>
        private static bool TryGetVoxelCount(int dimX, int dimY, int dimZ, Stream s, out int count)
        {
            count = 0;
            if (dimX < 0 || dimY < 0 || dimZ < 0) return false;
            long xy = (long)dimX * dimY;
            // Capping xy at int.MaxValue keeps the next product below long.MaxValue: (2^31 - 1)^2
            // * 2 is still less than 2^63.
            if (xy > int.MaxValue) return false;
            long bytes = xy * dimZ * 2;
            if (bytes > int.MaxValue || bytes > s.Length - s.Position) return false;
            count = (int)(bytes / 2);
            return true;
        }
    }
}
