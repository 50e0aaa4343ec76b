// Stands in for the CUDA device library's A1220Monolith (a device library that can't be had here):
// the SAFT reconstruction of a grid of A-scans, handed on to MonolithShaderLibrary's compute
// shaders (MonolithConfig, MonolithContainer, MonolithProcessingHandler).
using System;
using MonolithShaderLibrary;

namespace DataSetProcessingOnCUDA
{
    /// <summary>
    /// SAFT reconstruction of countH x countV A-scans of countDepth samples each.
    /// </summary>
    public class A1220Monolith : IDisposable
    {
        private MonolithConfig config;
        private MonolithContainer container;

        /// <summary>
        /// Bytes the reconstruction needs: the samples, their complex envelope, the map and the
        /// result volume, as MonolithProcessingHandler allocates them.
        /// </summary>
        public static ulong GetNeededMemorySize(int countH, int countV, float stepH, float stepV, int countDepth, float depth)
        {
            ulong signals = (ulong)countH * (ulong)countV;
            ulong samples = signals * (ulong)countDepth;
            ulong nx = (ulong)(stepH * countH / 5f);
            ulong ny = (ulong)(stepV * countV / 5f);
            ulong nz = (ulong)(depth / 5f);
            return samples * 4 + samples * 8 + signals * 4 + nx * ny * nz * 4;
        }

        /// <summary>
        /// Sets up the reconstruction: steps in mm, velocity in mm/us, frequencies in MHz,
        /// filterBW 1.0 for the full filter bandwidth.
        /// </summary>
        public A1220Monolith(int countH, int countV, float stepH, float stepV, int countDepth,
            float velocity, float adcFrequency, float signalFrequency, float filterBW, float depth)
        {
            config = new MonolithConfig
            {
                AscanCountX = countH,
                AscanCountY = countV,
                AscanStepX = stepH,
                AscanStepY = stepV,
                SampleCount = countDepth,
                Velocity = velocity,
                ADCFrequency = adcFrequency,
                SignalFrequency = signalFrequency,
                FilterBandwidth100pc = filterBW == 1.0f,
                DoHilbert = true
            };
            container = new MonolithContainer(config);
        }

        /// <summary>
        /// Result voxels along the horizontal scan axis.
        /// </summary>
        public int ResultSizeX { get { return container.Nx; } }

        /// <summary>
        /// Result voxels along the depth.
        /// </summary>
        public int ResultSizeY { get { return container.Nz; } }

        /// <summary>
        /// Result voxels along the vertical scan axis.
        /// </summary>
        public int SliceCount { get { return container.Ny; } }

        /// <summary>
        /// Reconstructs the volume from the samples, laid out (h * countV + v) * countDepth + k,
        /// and the map of the A-scans present (same order); returns it laid out
        /// (v * ResultSizeX + h) * ResultSizeY + depth.
        /// </summary>
        public float[] CalculateSaftRaw(short[] inputData, bool[] inputMap, int dataCount)
        {
            int countH = config.AscanCountX;
            int countV = config.AscanCountY;
            int countDepth = config.SampleCount;
            // The shaders take the A-scans with the horizontal index fastest.
            float[] signals = new float[inputData.Length];
            int[] map = new int[inputMap.Length];
            for (int h = 0; h < countH; h++)
            {
                for (int v = 0; v < countV; v++)
                {
                    map[v * countH + h] = inputMap[h * countV + v] ? 1 : 0;
                    for (int k = 0; k < countDepth; k++)
                    {
                        signals[(v * countH + h) * countDepth + k] = inputData[(h * countV + v) * countDepth + k];
                    }
                }
            }
            config.DataCount = dataCount;

            float[] result = null;
            Exception error = null;
            MonolithProcessingHandler handler = new MonolithProcessingHandler(container);
            handler.ThreadException += ex => error = ex;
            handler.Init();
            handler.LoadSignalData(signals);
            handler.LoadMapData(map);
            handler.Do();
            if (error == null) result = handler.ReadData();
            handler.Dispose();
            if (error != null) throw new CudaErrorException(953);
            return result;
        }

        /// <summary>
        /// Nothing held between calls.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
