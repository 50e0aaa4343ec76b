/*
 * Holds a 3D volume as a flat float array ordered x fastest, then y, then z, and converts between
 * 16-bit unsigned samples and normalized floats in [0,1]. The constructor fixes the sizes and
 * allocates Pixels. Either SetData fills it, from a same-sized buffer or from a sub-block of a
 * larger one, multiplying by an integer scale. GetData reverses this by dividing by the scale.
 */
namespace RenderingDataBaseLibrary
{
    public class FloatImage
    {

        protected int _dimX;
        protected int _dimY;
        protected int _dimZ;

        public float[] Pixels { get; set; }

       
        public FloatImage(int dimX, int dimY, int dimZ)
           
        {
            
            // Sizes below 1 become 1, so Pixels is never empty; (4,3,0) gives 12 pixels.
            if (dimZ < 1) dimZ = 1;
            if (dimY < 1) dimY = 1;
            if (dimX < 1) dimX = 1;

            _dimX = dimX;
            _dimY = dimY;
            _dimZ = dimZ;
            Pixels = new float[_dimX * _dimY * _dimZ];
        }

        public void SetData(ushort[] data, int scale)   // [0,65535]
        {
            for (int i = 0; i < _dimZ; i++)
                for (int j = 0; j < _dimY; j++)
                    for (int k = 0; k < _dimX; k++)
                    {
                        // For example, sample 1000 with scale 100 gives 100000, which is clamped
                        // to 65535 and stored as 1.0.
                        int temp = (int)data[i * _dimY * _dimX + j * _dimX + k]*scale;
                        if (temp > 65535) temp = 65535;                                              //clamp overflow
                        Pixels[i * _dimY * _dimX + j * _dimX + k] = (float)temp / 65535.0f;
                    }
        }

        public void SetData(ushort[] data, int dimX, int dimY, int dimZ, int offX, int offY, int offZ, int scale) // [0,65535]
        {
            for (int i = 0; i < _dimZ; i++)
                for (int j = 0; j < _dimY; j++)
                    for (int k = 0; k < _dimX; k++)
                    {
                        // Reads a block the size of this image from a dimX×dimY×dimZ source,
                        // starting at (offX,offY,offZ).
                        int temp = (int)data[(offZ+i) * dimY * dimX + (offY+j) * dimX + (offX+k)] * scale;
                        if (temp > 65535) temp = 65535;                                              //clamp overflow
                        Pixels[i * _dimY * _dimX + j * _dimX + k] = (float)temp / 65535.0f;
                    }
        }

        public ushort[] GetData(int scale)
        {
            ushort[] data = new ushort[_dimX * _dimY * _dimZ];
            for (int i = 0; i < _dimZ; i++)
                for (int j = 0; j < _dimY; j++)
                    for (int k = 0; k < _dimX; k++)
                    {
                        // The cast truncates, so with scale 2 a pixel of 0.5 becomes 32767, then
                        // 16383.
                        int temp1 = (ushort)(Pixels[i * _dimY * _dimX + j * _dimX + k] * 65535);
                        data[i * _dimY * _dimX + j * _dimX + k] = (ushort)(temp1 / scale);
                    }
            return data;
        }

        
    }


}
