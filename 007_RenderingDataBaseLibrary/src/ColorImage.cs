/*
 * Packs a volume of 16-bit samples into a flat RGBA byte buffer and unpacks it again, with four
 * bytes per voxel in x-fastest, then y, then z order. Each sample is multiplied by a scale and
 * capped at 0xFFFF, then split through Color.FromArgb, so the high byte lands in G and the low
 * byte in B while R and A stay zero. GetData reverses this through Color.ToArgb and divides by the
 * scale, so a round trip returns the original value unless the cap cut it.
 */
using System.Drawing;

namespace RenderingDataBaseLibrary
{
    public class ColorImage
    {
        protected int _dimX;
        protected int _dimY;
        protected int _dimZ;

        public byte[] Pixels { get; set; }

        /// <summary>
        /// Dimensions below 1 are raised to 1, so the buffer always holds at least one voxel; a
        /// 4×3×2 image gets 96 bytes.
        /// </summary>
        public ColorImage(int dimX, int dimY, int dimZ)
        {
            if (dimZ < 1) dimZ = 1;
            if (dimY < 1) dimY = 1;
            if (dimX < 1) dimX = 1;

            _dimX = dimX;
            _dimY = dimY;
            _dimZ = dimZ;

            Pixels = new byte[_dimX * _dimY * _dimZ * 4];
        }
        /// <summary>
        /// Reads data in the same layout as Pixels, so it must hold at least dimX*dimY*dimZ
        /// entries. Example: 300 with scale 2 gives 600 = 0x258, stored as R 0, G 0x02, B 0x58, A
        /// 0.
        /// </summary>
        public void SetData(ushort[] data, int scale)
        {
            for (int z = 0; z < _dimZ; z++)
            {
                for (int y = 0; y < _dimY; y++)
                {
                    for (int x = 0; x < _dimX; x++)
                    {
                        int p = z * (_dimY * _dimX) + y * _dimX + x;

                        int val = (int)data[p] * scale;
                        if (val > 0xFFFF)
                        {
                            val = 0xFFFF;
                        }

                        Color asColor = Color.FromArgb(val);

                        int pos = z * _dimY * _dimX + y * _dimX + x;
                        Pixels[4 * pos] = asColor.R;
                        Pixels[4 * pos + 1] = asColor.G;
                        Pixels[4 * pos + 2] = asColor.B;
                        Pixels[4 * pos + 3] = asColor.A;
                    }
                }
            }
        }

        /// <summary>
        /// Copies a block the size of this image out of a larger source volume of dimX×dimY×dimZ,
        /// starting at (offX, offY, offZ). The block must lie inside the source, or the array read
        /// throws.
        /// </summary>
        public void SetData(ushort[] data, int dimX, int dimY, int dimZ, int offX, int offY, int offZ, int scale)
        {
            for (int z = 0; z < _dimZ; z++)
            {
                for (int y = 0; y < _dimY; y++)
                {
                    for (int x = 0; x < _dimX; x++)
                    {
                        int pos = (offZ + z) * (dimY * dimX) + (offY + y) * dimX + (offX + x);

                        int val = (int)data[pos] * scale;
                        if (val > 0xFFFF)
                        {
                            val = 0xFFFF;
                        }

                        Color asColor = Color.FromArgb(val);

                        // Reuses pos as the destination index inside this image, which ignores the
                        // offsets.
                        pos = z * _dimY * _dimX + y * _dimX + x;
                        Pixels[4 * pos] = asColor.R;
                        Pixels[4 * pos + 1] = asColor.G;
                        Pixels[4 * pos + 2] = asColor.B;
                        Pixels[4 * pos + 3] = asColor.A;
                    }
                }
            }
        }

        public ushort[] GetData(int scale) {
            ushort[] image = new ushort[_dimX * _dimY * _dimZ];

            for (int z = 0; z < _dimZ; z++)
            {
                for (int y = 0; y < _dimY; y++)
                {
                    for (int x = 0; x < _dimX; x++)
                    {
                        int p = z * (_dimY * _dimX) + y * _dimX + x;
                        byte red = Pixels[4 * p];
                        byte green = Pixels[4 * p + 1];
                        byte blue = Pixels[4 * p + 2];
                        byte alpha = Pixels[4 * p + 3];

                        Color asColor = Color.FromArgb(alpha, red, green, blue);
                        int val = asColor.ToArgb();

                        int pos = z * _dimY * _dimX + y * _dimX + x;
                        // This is integer division: with scale 3, a stored 4095 comes back as
                        // 1365.
                        image[pos] = (ushort)(val / scale);
                    }
                }
            }
            return image;
        }
    }
}
