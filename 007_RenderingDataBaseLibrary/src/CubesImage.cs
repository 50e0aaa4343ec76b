/*
 * Stores a scalar volume as a flat ushort array, x fastest, then y, then z, so that MarchingCubes
 * can sample it corner by corner.
 */
namespace RenderingDataBaseLibrary
{
    public class CubesImage
    {
        protected int _dimX;
        protected int _dimY;
        protected int _dimZ;

        public ushort[] Data { get; set; }

        public CubesImage(int dimX, int dimY, int dimZ)
        {
            if (dimZ < 1) dimZ = 1;
            if (dimY < 1) dimY = 1;
            if (dimX < 1) dimX = 1;

            _dimX = dimX;
            _dimY = dimY;
            _dimZ = dimZ;

            Data = new ushort[_dimX * _dimY * _dimZ];
        }
        /// <summary>
        /// Multiplies each sample by scale and caps it at 0xFFFF; data must hold at least as many
        /// entries as Data. Example: 40000 with scale 2 becomes 65535.
        /// </summary>
        public void SetData(ushort[] data, int scale)
        {
            for (int z = 0; z < _dimZ; z++)
            {
                for (int y = 0; y < _dimY; y++)
                {
                    for (int x = 0; x < _dimX; x++)
                    {
                        int pos = z * (_dimY * _dimX) + y * _dimX + x;

                        int val = (int)data[pos] * scale;
                        if (val > 0xFFFF)
                        {
                            val = 0xFFFF;
                        }

                        Data[pos] = (ushort)val;
                    }
                }
            }
        }

        public ushort GetValue(int x, int y, int z) {
            // There is no range check: callers must keep x, y and z below the dimensions, or the
            // index lands on another voxel or outside the array.
            return Data[z*_dimY*_dimX+y*_dimX+x];
        }
    }
}
