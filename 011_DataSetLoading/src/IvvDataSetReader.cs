/*
 * Loads a single volume file and shrinks it into two arrays for display. The file has a header
 * with fields at fixed offsets, followed at headerSize by 16-bit samples. Read runs three steps in
 * a fixed order. ReadHeader checks the file and sets the type, grid size, voxel size and origin.
 * ReadVolume uses headerSize and the grid size to load the raw bytes into binData. CompressVolume
 * pools binData by maximum into dataSet and cubesSet. Each step relies on fields the previous one
 * filled, so they cannot be reordered or called on their own.
 */
using System;
using System.IO;

namespace DataSetLoading
{
    /// <summary>
    /// Reads the layout that IvvDataSetWriter.Write produces; the offsets that ReadHeader seeks to
    /// are the same ones the writer seeks to.
    /// </summary>
    public class IvvDataSetReader : DataSetReader
    {
        /// <summary>
        /// Byte offset where the sample data begins, taken from the first int of the file;
        /// ReadHeader rejects values below 0 or past the end of the file.
        /// </summary>
        private int headerSize = 0;
        /// <summary>
        /// Grid size in samples, with x varying fastest in binData; all three are positive after
        /// ReadHeader succeeds.
        /// </summary>
        private int dimX = 0;
        private int dimY = 0;
        private int dimZ = 0;
        /// <summary>
        /// Raw sample bytes, two per voxel, filled by ReadVolume and consumed by CompressVolume.
        /// </summary>
        private byte[] binData;

        public IvvDataSetReader(int maxTextureAllSize, int maxTextureDimSize, string dataFileName, bool isFull)
            : base(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull)
        {
        }

        /// <summary>
        /// Every failure reports FileNotFound, including a missing file, an unknown device code,
        /// non-positive dimensions, a data block that does not fit after the header, and a short
        /// read.
        /// </summary>
        public override LoadingErrorEnum Read()
        {
            if (!ReadHeader())
            {
                return LoadingErrorEnum.FileNotFound;
            }

            if (!ReadVolume())
            {
                return LoadingErrorEnum.FileNotFound;
            }

            CompressVolume();

            return LoadingErrorEnum.OK;
        }

        #region Utils

        /// <summary>
        /// Reads the header size at offset 0 and the device code at 4, then the three dimensions at
        /// 16, the voxel sizes at 32 and the origin at 48. Returns false before reading the
        /// dimensions when the device code is not one of the listed values.
        /// </summary>
        private bool ReadHeader()
        {
            if (!File.Exists(fileName))
            {
                return false;
            }

            BinaryReader binReader = new BinaryReader(File.OpenRead(fileName));

            // размер заголовка
            headerSize = binReader.ReadInt32();
            // условный тип устройства
            int deviceTypeInt = binReader.ReadInt32();
            // Each accepted code maps to exactly one DataSetType, using the same table
            // IvvDataSetWriter writes, so a written file reads back with its Type.
            if (deviceTypeInt == 16)
            {
                DataType = DataSetType.MONOLITH_CFG_CLASSIC;
            }
            else if (deviceTypeInt == 11)
            {
                DataType = DataSetType.MONOLITH_CFG_ADVANCED;
            }
            else if (deviceTypeInt == 13)
            {
                DataType = DataSetType.JALBETOR_LBV;
            }
            else if (deviceTypeInt == 17)
            {
                DataType = DataSetType.MIRALITE_MLC;
            }
            else if (deviceTypeInt == 19)
            {
                DataType = DataSetType.MIRANEO_M3D;
            }
            else if (deviceTypeInt == 31)
            {
                DataType = DataSetType.INTROVISOR_SGR;
            }
            else if (deviceTypeInt == 33)
            {
                DataType = DataSetType.INTROVISOR_SCM;
            }
            else if (deviceTypeInt == 1)
            {
                DataType = DataSetType.SIMPLE_VOLUME;
            }
            else if (deviceTypeInt == 21)
            {
                DataType = DataSetType.MONOLITH_TCF;
            }
            else if (deviceTypeInt == 23)
            {
                DataType = DataSetType.LAUS_LIE;
            }
            else
            {
                return false;
            }

            // пропускаем офсет
            binReader.BaseStream.Seek(16, SeekOrigin.Begin);

            // количество пикселей
            dimX = binReader.ReadInt32();
            dimY = binReader.ReadInt32();
            dimZ = binReader.ReadInt32();

            // размеры должны быть положительными, а данные - помещаться в файл после заголовка
            long streamLength = binReader.BaseStream.Length;
            // Rejects a header size outside 0 to the file length before it is used as the seek
            // position for the data.
            if (dimX <= 0 || dimY <= 0 || dimZ <= 0 || headerSize < 0 || headerSize > streamLength)
            {
                binReader.Close();
                return false;
            }

            // Computed in long so a large grid cannot wrap around. For example, 2000×2000×1000×2 =
            // 8,000,000,000 fails the int.MaxValue test instead of overflowing. Passing both tests
            // guarantees that dimX*dimY*dimZ*2 fits in an int in ReadVolume and CompressVolume.
            long dataBytes = (long)dimX * dimY * dimZ * 2;
            if (dataBytes > int.MaxValue || dataBytes > streamLength - headerSize)
            {
                binReader.Close();
                return false;
            }

            // пропускаем офсет
            binReader.BaseStream.Seek(32, SeekOrigin.Begin);

            // размер воксела
            sizeGLX = binReader.ReadSingle();
            sizeGLY = binReader.ReadSingle();
            sizeGLZ = binReader.ReadSingle();

            // пропускаем офсет
            binReader.BaseStream.Seek(48, SeekOrigin.Begin);

            // начало воксела
            originGLX = binReader.ReadSingle();
            originGLY = binReader.ReadSingle();
            originGLZ = binReader.ReadSingle();

            // пропускаем офсет
            binReader.BaseStream.Seek(64, SeekOrigin.Begin);

            binReader.Close();

            return true;
        }

        /// <summary>
        /// Reads dimX*dimY*dimZ*2 bytes starting at headerSize. ReadBytes returns fewer bytes at
        /// end of file, and that case returns false. Progress is raised to 20 before the read and
        /// to 70 after it.
        /// </summary>
        private bool ReadVolume()
        {
            RaiseEvent(20, "");
            int dataCount = dimX * dimY * dimZ;

            BinaryReader binReader = new BinaryReader(File.OpenRead(fileName));

            // пропускаем офсет
            binReader.BaseStream.Seek(headerSize, SeekOrigin.Begin);

            binData = binReader.ReadBytes(dataCount * 2);

            binReader.Close();

            if (binData.Length != dataCount * 2)
            {
                return false;
            }

            dataBitCount = -1;
            RaiseEvent(70, "");
            return true;
        }

        /// <summary>
        /// Builds two downsampled copies of the volume, each cell keeping the maximum of the source
        /// voxels nearest to it. dataSet aims at about maxTextureAllSize voxels when isFull and
        /// 10,000,000 otherwise, with each side capped at maxTextureDimSize. cubesSet aims at about
        /// 100,000 voxels and has no side cap. Every side is divided by the cube root of the size
        /// ratio, so the proportions stay roughly the same.
        /// </summary>
        private void CompressVolume()
        {
            int dimCount = dimX * dimY * dimZ;

            // сжимаем объем до допустимого количества вокселей
            double compress = dimCount / (isFull ? maxTextureAllSize : 10000000.0);
            // Example: 1000×1000×100 voxels, not full, gives 100,000,000 / 10,000,000 = 10, with a
            // cube root of about 2.154. The sides become 464, 464 and 46 if maxTextureDimSize
            // allows. A volume already under the target gives compress below 1, and every side
            // keeps its source size.
            compress = Math.Pow(compress, 1.0 / 3.0);

            // определяем максимальные размеры одной стороны текстуры
            int maxHeightX = Math.Min(maxTextureDimSize, Math.Max(1, (int)(dimX / compress)));
            int maxHeightY = Math.Min(maxTextureDimSize, Math.Max(1, (int)(dimY / compress)));
            int maxHeightZ = Math.Min(maxTextureDimSize, Math.Max(1, (int)(dimZ / compress)));

            // если в кадре больше одной текселы по ширине
            int pixelHorizLimitForDataSet;
            double scaleHorizForDataSet;
            if (dimX > maxHeightX)
            {
                // Dividing dimX by dimX/maxHeightX gives back maxHeightX, up to floating-point
                // rounding. The scale is then source voxels per target voxel, about 2.155 for 1000
                // → 464.
                double compress1 = (double)dimX / (double)maxHeightX;
                pixelHorizLimitForDataSet = (int)Math.Floor(dimX / compress1);
                scaleHorizForDataSet = (double)dimX / (double)pixelHorizLimitForDataSet;
            }
            else
            {
                // A scale of 1 maps each source index to the same target index.
                pixelHorizLimitForDataSet = dimX;
                scaleHorizForDataSet = 1.0f;
            }

            // если в кадре больше одной текселы по высоте
            int pixelVertLimitForDataSet;
            double scaleVertForDataSet;
            if (dimY > maxHeightY)
            {
                double compress2 = (double)dimY / (double)maxHeightY;
                pixelVertLimitForDataSet = (int)Math.Floor(dimY / compress2);
                scaleVertForDataSet = (double)dimY / (double)pixelVertLimitForDataSet;
            }
            else
            {
                pixelVertLimitForDataSet = dimY;
                scaleVertForDataSet = 1.0f;
            }

            // если в кадре больше одной текселы по глубине
            int pixelDepthLimitForDataSet;
            double scaleDepthForDataSet;
            if (dimZ > maxHeightZ)
            {
                double compress3 = (double)dimZ / (double)maxHeightZ;
                pixelDepthLimitForDataSet = (int)Math.Floor(dimZ / compress3);
                scaleDepthForDataSet = (double)dimZ / (double)pixelDepthLimitForDataSet;
            }
            else
            {
                pixelDepthLimitForDataSet = dimZ;
                scaleDepthForDataSet = 1.0f;
            }

            dimensionGLX = pixelHorizLimitForDataSet;
            dimensionGLY = pixelVertLimitForDataSet;
            dimensionGLZ = pixelDepthLimitForDataSet;

            // сжимаем объем примерно до 100000 вокселей
            compress = dimCount / 100000.0;
            compress = Math.Pow(compress, 1.0 / 3.0);

            // определяем максимальные размеры одной стороны текстуры
            int maxHeightXCubes = Math.Max(1, (int)(dimX / compress));
            int maxHeightYCubes = Math.Max(1, (int)(dimY / compress));
            int maxHeightZCubes = Math.Max(1, (int)(dimZ / compress));

            // если в кадре больше одной текселы по ширине
            int pixelHorizLimitForCubes;
            double scaleHorizForCubes;
            if (dimX > maxHeightXCubes)
            {
                double compress1 = (double)dimX / (double)maxHeightXCubes;
                pixelHorizLimitForCubes = (int)Math.Floor(dimX / compress1);
                scaleHorizForCubes = (double)dimX / (double)pixelHorizLimitForCubes;
            }
            else
            {
                pixelHorizLimitForCubes = dimX;
                scaleHorizForCubes = 1.0f;
            }

            // если в кадре больше одной текселы по высоте
            int pixelVertLimitForCubes;
            double scaleVertForCubes;
            if (dimY > maxHeightYCubes)
            {
                double compress2 = (double)dimY / (double)maxHeightYCubes;
                pixelVertLimitForCubes = (int)Math.Floor(dimY / compress2);
                scaleVertForCubes = (double)dimY / (double)pixelVertLimitForCubes;
            }
            else
            {
                pixelVertLimitForCubes = dimY;
                scaleVertForCubes = 1.0f;
            }

            // если в кадре больше одной текселы по глубине
            int pixelDepthLimitForCubes;
            double scaleDepthForCubes;
            if (dimZ > maxHeightZCubes)
            {
                double compress3 = (double)dimZ / (double)maxHeightZCubes;
                pixelDepthLimitForCubes = (int)Math.Floor(dimZ / compress3);
                scaleDepthForCubes = (double)dimZ / (double)pixelDepthLimitForCubes;
            }
            else
            {
                pixelDepthLimitForCubes = dimZ;
                scaleDepthForCubes = 1.0f;
            }

            dimensionCubesX = pixelHorizLimitForCubes;
            dimensionCubesY = pixelVertLimitForCubes;
            dimensionCubesZ = pixelDepthLimitForCubes;

            // Both arrays start at zero, so the max-pooling below leaves zero in any cell that no
            // source voxel maps to.
            int dataSetCount = pixelHorizLimitForDataSet * pixelVertLimitForDataSet * pixelDepthLimitForDataSet;
            dataSet = new ushort[dataSetCount];
            int cubesCount = pixelHorizLimitForCubes * pixelVertLimitForCubes * pixelDepthLimitForCubes;
            cubesSet = new ushort[cubesCount];

            for (int z = 0; z < dimZ; z++)
            {
                // The Z and Y target indices are worked out once per slice and once per row,
                // outside the inner loops.
                int dataSetZ = Math.Min((int)Math.Floor(z / scaleDepthForDataSet + 0.5), pixelDepthLimitForDataSet - 1);
                int cubesSetZ = Math.Min((int)Math.Floor(z / scaleDepthForCubes + 0.5), pixelDepthLimitForCubes - 1);

                for (int y = 0; y < dimY; y++)
                {
                    int dataSetY = Math.Min((int)Math.Floor(y / scaleVertForDataSet + 0.5), pixelVertLimitForDataSet - 1);
                    int cubesSetY = Math.Min((int)Math.Floor(y / scaleVertForCubes + 0.5), pixelVertLimitForCubes - 1);

                    for (int x = 0; x < dimX; x++)
                    {
                        // Rounds to the nearest target index, then clamps. With a scale of about
                        // 2.155, x 999 gives 463.5 + 0.5 → 464, which is clamped to the last cell,
                        // 463.
                        int dataSetX = Math.Min((int)Math.Floor(x / scaleHorizForDataSet + 0.5), pixelHorizLimitForDataSet - 1);
                        int cubesSetX = Math.Min((int)Math.Floor(x / scaleHorizForCubes + 0.5), pixelHorizLimitForCubes - 1);

                        // Samples are unsigned 16-bit, read in the machine's byte order; voxel (x,
                        // y, z) starts at byte (z·dimY·dimX + y·dimX + x)·2.
                        float v = BitConverter.ToUInt16(binData, (z * dimY * dimX + y * dimX + x) * 2);

                        int dataSetOffset = dataSetZ * pixelVertLimitForDataSet * pixelHorizLimitForDataSet + dataSetY * pixelHorizLimitForDataSet + dataSetX;
                        // A target cell only ever grows, so it ends up holding the largest source
                        // value that maps into it.
                        if (dataSet[dataSetOffset] < v)
                        {
                            dataSet[dataSetOffset] = (ushort)v;
                        }

                        int cubesSetOffset = cubesSetZ * pixelVertLimitForCubes * pixelHorizLimitForCubes + cubesSetY * pixelHorizLimitForCubes + cubesSetX;
                        if (cubesSet[cubesSetOffset] < v)
                        {
                            cubesSet[cubesSetOffset] = (ushort)v;
                        }
                    }
                }
            }
            // Progress reaches 100 only after both arrays are fully filled.
            RaiseEvent(100, "");
        }
        #endregion
    }
}
