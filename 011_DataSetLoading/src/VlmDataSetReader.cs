/*
 * Loads a 16-bit volume through VlmFileFormat and reduces it to two max-pooled grids. Read first
 * takes the geometry from the file header, with the X and Z axes swapped. CheckSizes then picks a
 * texture-sized target grid and a coarse grid of about 46 per axis. Finally, ReadDataVolume reads
 * all voxels once and keeps, in each cell of both grids, the largest source value that maps to it.
 * The header step fills the file sizes that the later steps use, so the three must run in this
 * order.
 */
using System;
using System.IO;
using VlmFileFormat;

namespace DataSetLoading
{
    /// <summary>
    /// Загрузчик VLM-данных
    /// </summary>
    public class VlmDataSetReader : DataSetReader
    {
        // Запомненные размеры в voxel'ах во внешнем представлении
        protected int dimXfile;
        protected int dimYfile;
        protected int dimZfile;

        // Запомненные нужные размеры
        protected int dimXlimit;
        protected int dimYlimit;
        protected int dimZlimit;

        // Запомненные коэффициенты масштабирования
        protected double scaleX;
        /// <summary>
        /// These give source voxels per target voxel on each axis, or 1 when the axis already fits.
        /// ReadDataVolume divides source indices by them.
        /// </summary>
        protected double scaleY;
        protected double scaleZ;

        // Нужные размеры для compact-представления
        private int cubesDimXLimit;
        /// <summary>
        /// These are the cube-grid sizes, capped near 46 per axis, which CheckSizes copies into
        /// dimensionCubesX/Y/Z.
        /// </summary>
        private int cubesDimYLimit;
        private int cubesDimZLimit;

        // Запомненные коэффициенты масштабирования для compact-представления
        private double cubesScaleX;
        private double cubesScaleY;
        private double cubesScaleZ;

        public VlmDataSetReader(int maxTextureAllSize, int maxTextureDimSize, string dataFileName, bool isFull)
            : base(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull)
        {
            DataType = DataSetType.SIMPLE_VOLUME;
        }

        /// <summary>
        /// A read failure after the header also reports FileNotFound, so callers cannot tell a
        /// short file from a missing one.
        /// </summary>
        public override LoadingErrorEnum Read()
        {
            if (!ReadHeader())
            {
                return LoadingErrorEnum.FileNotFound;
            }

            CheckSizes();

            if (!ReadDataVolume())
            {
                return LoadingErrorEnum.FileNotFound;
            }

            return LoadingErrorEnum.OK;
        }

        /// <summary>
        /// Метод читает информацию о VLM-исследовании
        /// </summary>
        /// <returns>Возвращает признак успешного выполнения метода</returns>
        private Boolean ReadHeader()
        {
            // A missing file fails here, a short one in ReadDataVolume; any other header problem
            // surfaces from ReadHeader itself.
            if (!System.IO.File.Exists(fileName)) return false;

            //читаем хидер;
            VlmFileFormat.VLMdescriptor fileInfo;
            VlmFileFormat.VlmReaderWriter.ReadHeader(fileName, out fileInfo);

            // Axes are swapped: GL X takes the file's Z values, and GL Z takes the file's X, for
            // origin, size and voxel counts alike.
            originGLX = (float)fileInfo.OriginZ;
            originGLY = (float)fileInfo.OriginY;
            originGLZ = (float)fileInfo.OriginX;
            sizeGLX = (float)fileInfo.SizeZ;
            sizeGLY = (float)fileInfo.SizeY;
            sizeGLZ = (float)fileInfo.SizeX;
            dimXfile = fileInfo.DimZ;
            dimYfile = fileInfo.DimY;
            dimZfile = fileInfo.DimX;
            // The bit count is set to 15 for all volumes this reader loads; it does not depend on
            // the header.
            dataBitCount = 15;

            return true;
        }

        /// <summary>
        /// Метод подбирает нужные размерности текстуры для графического процессора и сжатия данных
        /// </summary>
        protected void CheckSizes()
        {
            // размерности тектуры для графического процессора
            int textureDimX, textureDimY, textureDimZ;
            // In full mode each axis may use the cube root of the total texture budget, capped by
            // the per-axis limit. A budget of 200,000,000 gives about 584.8, floored to 584, and
            // then capped to 512 if maxTextureDimSize is 512.
            if (isFull)
            {
                int Vmax = (int)Math.Floor(Math.Pow(maxTextureAllSize, 1.0 / 3));
                if (Vmax > maxTextureDimSize) Vmax = maxTextureDimSize;

                textureDimX = Vmax;
                textureDimY = Vmax;
                textureDimZ = Vmax;
            }
            else
            {
                // Outside full mode each axis is capped at 300 voxels.
                textureDimX = 300;
                textureDimY = 300;
                textureDimZ = 300;
            }

            // подбор конечной размерности по оси X
            if (dimXfile > textureDimX)
            {
                double tmp = (double)dimXfile / textureDimX;
                // The limit lands on the cap, apart from floating-point rounding: 600 voxels
                // against 300 give tmp 2, a limit of 300 and a scale of 2, while 250 voxels stay
                // at 250 with a scale of 1.
                dimXlimit = (int)Math.Floor(dimXfile / tmp);
                scaleX = (double)dimXfile / dimXlimit;
            }
            else
            {
                dimXlimit = dimXfile;
                scaleX = 1;
            }

            // подбор конечной размерности по оси Y
            if (dimYfile > textureDimY)
            {
                double tmp = (double)dimYfile / textureDimY;
                dimYlimit = (int)Math.Floor(dimYfile / tmp);
                scaleY = (double)dimYfile / dimYlimit;
            }
            else
            {
                dimYlimit = dimYfile;
                scaleY = 1;
            }

            // подбор конечной размерности по оси Z
            if (dimZfile > textureDimZ)
            {
                double tmp = (double)dimZfile / textureDimZ;
                dimZlimit = (int)Math.Floor(dimZfile / tmp);
                scaleZ = (double)dimZfile / dimZlimit;
            }
            else
            {
                dimZlimit = dimZfile;
                scaleZ = 1;
            }

            // конечные размерности области значений
            dimensionGLX = dimXlimit;
            dimensionGLY = dimYlimit;
            dimensionGLZ = dimZlimit;

            // размерности тектуры для подсчета максимумов
            int cubesTextureDimX = 46, cubesTextureDimY = 46, cubesTextureDimZ = 46;

            // подбор конечной размерности по оси X
            if (dimXfile > cubesTextureDimX)
            {
                double tmp = (double)dimXfile / cubesTextureDimX;
                cubesDimXLimit = (int)Math.Floor(dimXfile / tmp);
                cubesScaleX = (double)dimXfile / cubesDimXLimit;
            }
            else
            {
                cubesDimXLimit = dimXfile;
                cubesScaleX = 1;
            }

            // подбор конечной размерности по оси Y
            if (dimYfile > cubesTextureDimY)
            {
                double tmp = (double)dimYfile / cubesTextureDimY;
                cubesDimYLimit = (int)Math.Floor(dimYfile / tmp);
                cubesScaleY = (double)dimYfile / cubesDimYLimit;
            }
            else
            {
                cubesDimYLimit = dimYfile;
                cubesScaleY = 1;
            }

            // подбор конечной размерности по оси Z
            if (dimZfile > cubesTextureDimZ)
            {
                double tmp = (double)dimZfile / cubesTextureDimZ;
                cubesDimZLimit = (int)Math.Floor(dimZfile / tmp);
                cubesScaleZ = (double)dimZfile / cubesDimZLimit;
            }
            else
            {
                cubesDimZLimit = dimZfile;
                cubesScaleZ = 1;
            }

            dimensionCubesX = cubesDimXLimit;
            dimensionCubesY = cubesDimYLimit;
            dimensionCubesZ = cubesDimZLimit;
        }

        /// <summary>
        /// Метод сжимает данные изображения
        /// </summary>
        /// <returns>False where the file holds fewer voxels than its header tells</returns>
        protected bool ReadDataVolume()
        {
            // сжатие данных
            ushort[] aData;
            VlmReaderWriter.ReadData(fileName, out aData);
            if (aData == null) return false;

            // New arrays start at zero, so the max comparisons below fill them from zero; a voxel
            // whose sources are all 0 stays 0.
            dataSet = new ushort[dimXlimit * dimYlimit * dimZlimit];
            cubesSet = new ushort[cubesDimXLimit * cubesDimYLimit * cubesDimZLimit];

            for (int z0 = 0; z0 < dimZfile; z0++)
            {
                // Math.Round rounds halves to even, so 5 / 2 = 2.5 becomes 2. With a scale of 2
                // and 600 voxels, z0 = 599 gives 299.5, which rounds to 300 and is clamped to 299.
                int z1 = (int)Math.Round(((double)z0 / scaleZ));
                // контроль сверху:
                if (z1 >= dimZlimit)
                {
                    z1 = dimZlimit - 1;
                }

                int cubesZ = (int)Math.Round(((double)z0 / cubesScaleZ));
                // контроль сверху (коррекция возможных ошибок округления и т. п.)
                if (cubesZ >= cubesDimZLimit)
                {
                    cubesZ = cubesDimZLimit - 1;
                }

                for (int y0 = 0; y0 < dimYfile; y0++)
                {
                    int y1 = (int)Math.Round(((double)y0 / scaleY));
                    // контроль сверху:
                    if (y1 >= dimYlimit)
                    {
                        y1 = dimYlimit - 1;
                    }

                    int cubesY = (int)Math.Round(((double)y0 / cubesScaleY));
                    // контроль сверху (коррекция возможных ошибок округления и т. п.)
                    if (cubesY >= cubesDimYLimit)
                    {
                        cubesY = cubesDimYLimit - 1;
                    }

                    for (int x0 = 0; x0 < dimXfile; x0++)
                    {
                        int x1 = (int)Math.Round(((double)x0 / scaleX));
                        // контроль сверху:
                        if (x1 >= dimXlimit)
                        {
                            x1 = dimXlimit - 1;
                        }

                        int cubesX = (int)Math.Round(((double)x0 / cubesScaleX));
                        // контроль сверху (коррекция возможных ошибок округления и т. п.)
                        if (cubesX >= cubesDimXLimit)
                        {
                            cubesX = cubesDimXLimit - 1;
                        }

                        // In the source array the file's Z-derived index x0 varies slowest and z0
                        // varies fastest, following the file's X.
                        ushort curElemValue = aData[(x0 * dimYfile * dimZfile) + (y0 * dimZfile) + z0];

                        // уменьшение размера области аппликации данных
                        int index = z1 * dimYlimit * dimXlimit + y1 * dimXlimit + x1;
                        // Each target voxel keeps the brightest of all source voxels mapped to it,
                        // not the last one read.
                        if (dataSet[index] < curElemValue)
                        {
                            dataSet[index] = curElemValue;
                        }

                        int cubesIndex = cubesZ * cubesDimYLimit * cubesDimXLimit + cubesY * cubesDimXLimit + cubesX;
                        if (cubesSet[cubesIndex] < curElemValue)
                        {
                            cubesSet[cubesIndex] = curElemValue;
                        }
                    }
                    // Progress is recomputed once per source row, counting rows finished so far
                    // plus one voxel, against the total voxel count.
                    int loaded = (z0 * dimYfile * dimXfile + y0 * dimXfile + 1) * 100 / (dimZfile * dimYfile * dimXfile);
                    if (loaded > percentLoaded)
                    {
                        RaiseEvent(loaded, "");
                    }
                    percentLoaded = loaded;
                }
            }
            // A final event reports completion, since integer progress inside the loop may stop
            // short of 100.
            RaiseEvent(100, "");
            return true;
        }
    }
}
