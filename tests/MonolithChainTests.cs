using System;
using System.Collections.Generic;
using System.Linq;
using MonolithShaderLibrary;
using Xunit;

namespace Tests
{
    public class MonolithChainTests
    {
        // A line of probes 5 mm apart, sampled at 1 MHz; 4 mm/us gives 2 mm of depth per sample.
        private const int Probes = 32, Samples = 128;
        private const float Step = 5f, Velocity = 4f, AdcFrequency = 1f, SignalFrequency = 0.1f;

        /// <summary>The A-scan a probe at x records from a point reflector at (rx, rz), in mm.</summary>
        private static void AddEcho(float[] data, int probe, double rx, double rz)
        {
            double r = Math.Sqrt(Math.Pow(probe * Step - rx, 2) + rz * rz);
            double echo = 2 * r / Velocity * AdcFrequency;
            for (int n = 0; n < Samples; n++)
            {
                double t = n - echo;
                data[probe * Samples + n] += (float)(1000 / r * Math.Exp(-t * t / (2 * 3 * 3)) * Math.Cos(2 * Math.PI * SignalFrequency / AdcFrequency * t));
            }
        }

        [Theory]
        [InlineData(true, 5f)]
        [InlineData(false, 2.5f)]
        public void ChainReconstructsAPointReflectorAtItsPlaceAndMaskedSignalsDoNotCount(bool doHilbert, float recStep)
        {
            // The reflector at x = 40 mm, depth 60 mm: voxel (8, 0, 12) of 5 mm, (16, 0, 24) of the
            // configured step 2.5 mm. Probes 19 to 29 are masked out; their signals hold a deeper
            // reflector (x = 120, depth 150 mm) that eleven probes would see within the beam
            // angle, against five for the real one.
            var data = new float[Probes * Samples];
            var map = new int[Probes];
            for (int p = 0; p < Probes; p++)
            {
                bool masked = p >= 19 && p <= 29;
                map[p] = masked ? 0 : 1;
                if (masked) AddEcho(data, p, 120, 150);
                else AddEcho(data, p, 40, 60);
            }

            // As the SAFT readers set it up: one line (Y count 1, the X step reused for Y),
            // DataCount the number of signals read.
            var container = new MonolithContainer(new MonolithConfig
            {
                AscanCountX = Probes,
                AscanCountY = 1,
                AscanStepX = Step,
                AscanStepY = Step,
                SampleCount = Samples,
                DataCount = map.Count(m => m != 0),
                Velocity = Velocity,
                ADCFrequency = AdcFrequency,
                SignalFrequency = SignalFrequency,
                FilterBandwidth100pc = true,
                DoHilbert = doHilbert,
                RecStep = recStep
            });
            int nx = container.Nx, ny = container.Ny, nz = container.Nz;

            var errors = new List<Exception>();
            var handler = new MonolithProcessingHandler(container);
            handler.ThreadException += errors.Add;
            handler.Init();
            handler.LoadSignalData(data);
            handler.LoadMapData(map);
            handler.Do();
            float[] volume = handler.ReadData();
            handler.Dispose();

            Assert.Empty(errors);
            Assert.Equal(nx * ny * nz, volume.Length);
            float max = volume.Max();
            Assert.True(max > 0);
            // Read as the readers read it: (iy * Nx + ix) * Nz + iz.
            int at = Array.IndexOf(volume, max);
            int iz = at % nz, ix = at / nz % nx, iy = at / nz / nx;
            Assert.Equal(0, iy);
            Assert.InRange(ix, 40 / recStep - 1, 40 / recStep + 1);
            Assert.InRange(iz, 60 / recStep - 1, 60 / recStep + 1);
        }
    }
}
