/*
 * Runs the GPU FFT and Hilbert stages on known signals and compares the results with analytic
 * expectations. The FFT test calls the handler in the order Init, LoadData, DoFFT, ReadData,
 * DoIFFT, ReadData, Dispose, and exceptions from the worker are collected through ThreadException.
 * The nested HilbertHandler runs both Hilbert stages in a single call on its worker and keeps
 * their outputs for the second test to compare.
 */
using System;
using System.Collections.Generic;
using FundamentalFunctionShaderLabrary.FFT;
using FundamentalFunctionShaderLabrary.HilbertEnvelope;
using MonolithShaderLibrary;
using MonolithShaderLibrary.Stages;
using ShaderCommonLibrary;
using Xunit;

namespace Tests
{
    public class FundamentalFunctionShaderTests
    {
        [Fact]
        public void FFTHandlerFindsTheSineBinAndTheInverseGivesTheSignalBack()
        {
            // There are two signals of 64 samples: a sine with exactly 5 periods, and noise from a
            // fixed seed so the run can be repeated.
            const int count = 2, length = 64, bin = 5;
            var signal = new float[count * length];
            var random = new Random(1);
            for (var j = 0; j < length; j++)
            {
                signal[j] = (float)Math.Sin(2 * Math.PI * bin * j / length);
                signal[length + j] = (float)random.NextDouble() - 0.5f;
            }

            var errors = new List<Exception>();
            var handler = new FFTHandler(count, length);
            // Worker exceptions are collected here rather than thrown, so the test can assert
            // afterwards that there were none.
            handler.ThreadException += errors.Add;
            handler.Init();
            handler.LoadData(signal);
            handler.DoFFT();
            // The spectrum is stored as interleaved pairs of real and imaginary values, hence the
            // indices 2 * k and 2 * k + 1.
            var spectrum = handler.ReadData();
            handler.DoIFFT();
            var back = handler.ReadData();
            handler.Dispose();

            Assert.Empty(errors);
            // A sine of amplitude 1 over whole periods gives length / 2 at its bin (and its mirror),
            // and nothing elsewhere.
            for (var k = 0; k < length; k++)
            {
                var magnitude = Math.Sqrt(spectrum[2 * k] * spectrum[2 * k] + spectrum[2 * k + 1] * spectrum[2 * k + 1]);
                // Only the first signal's 64 bins are checked: magnitude 32 at bins 5 and 59, and
                // zero elsewhere, to three decimal places.
                Assert.Equal(k == bin || k == length - bin ? length / 2.0 : 0.0, magnitude, 3);
            }
            for (var n = 0; n < count * length; n++)
            {
                // The inverse must give the input back in the real parts with no scaling applied
                // by the test, so the inverse transform does its own division by the length.
                Assert.Equal(signal[n], back[2 * n], 4);
                Assert.Equal(0.0, back[2 * n + 1], 4);
            }
        }

        /// <summary>Runs the Hilbert stages on a worker's GL context, as the Monolith handler does.</summary>
        private class HilbertHandler : ProcessingHandlerBase
        {
            /// <summary>
            /// The worker sets these results, and the test reads them after Run returns.
            /// </summary>
            public float[] Complex;
            public float[] Envelope;

            public void Run(MonolithContainer container, float[] data)
            {
                _worker.Execute(() =>
                {
                    var input = StorageBufferObject.CreateConstantFloat(data);
                    // The analytic signal needs a real and an imaginary part per sample, so its
                    // buffer is twice the input length.
                    var complex = StorageBufferObject.CreateFloat(2 * data.Length);
                    var envelope = StorageBufferObject.CreateFloat(data.Length);

                    var stage = new HilbertEnvelopeStage(container);
                    stage.Init();
                    stage.Process(input, complex);
                    // This stage's output buffer holds one float per sample, which the test
                    // compares with the Gaussian envelope.
                    var absStage = new HilbertStage(container.SignalCountX * container.SignalCountY, container.SignalLength, true);
                    absStage.Init();
                    absStage.Process(input, envelope);

                    // Both outputs are read back before any buffer is disposed, all inside the
                    // same worker call.
                    Complex = complex.ReadFloats();
                    Envelope = envelope.ReadFloats();
                    stage.Dispose();
                    absStage.Dispose();
                    input.Dispose();
                    complex.Dispose();
                    envelope.Dispose();
                });
            }
        }

        [Fact]
        public void HilbertEnvelopeOfAGaussianModulatedSineFollowsTheGaussian()
        {
            // Two signals of 100 samples (padded to 128 for the FFT): carriers of 0.2 and 0.15
            // cycles per sample under Gaussians at samples 50 and 40.
            var config = new MonolithConfig { AscanCountX = 2, AscanCountY = 1, SampleCount = 100, DoHilbert = true };
            var container = new MonolithContainer(config);
            const int length = 100;
            var data = new float[2 * length];
            var gauss = new double[2 * length];
            for (var j = 0; j < length; j++)
            {
                // The envelopes are Gaussians with sigma 8 and amplitude 1, and sigma 10 and
                // amplitude 2. The first carrier is a sine and the second a cosine.
                gauss[j] = Math.Exp(-(j - 50) * (j - 50) / (2.0 * 8 * 8));
                gauss[length + j] = 2 * Math.Exp(-(j - 40) * (j - 40) / (2.0 * 10 * 10));
                data[j] = (float)(gauss[j] * Math.Sin(2 * Math.PI * 0.2 * j));
                data[length + j] = (float)(gauss[length + j] * Math.Cos(2 * Math.PI * 0.15 * j));
            }

            var errors = new List<Exception>();
            var handler = new HilbertHandler();
            handler.ThreadException += errors.Add;
            handler.Run(container, data);
            handler.Dispose();

            Assert.Empty(errors);
            for (var n = 0; n < data.Length; n++)
            {
                // The analytic signal keeps the signal as its real part; its magnitude, and the
                // envelope the ABS variant writes, follow the Gaussian.
                Assert.Equal(data[n], handler.Complex[2 * n], 4);
                var magnitude = Math.Sqrt(handler.Complex[2 * n] * handler.Complex[2 * n] + handler.Complex[2 * n + 1] * handler.Complex[2 * n + 1]);
                // Each sample's magnitude may differ from the Gaussian by less than 0.02; the
                // message gives the sample number and both values.
                Assert.True(Math.Abs(magnitude - gauss[n]) < 0.02, $"sample {n}: {magnitude} vs {gauss[n]}");
                Assert.True(Math.Abs(handler.Envelope[n] - gauss[n]) < 0.02, $"sample {n}: {handler.Envelope[n]} vs {gauss[n]}");
            }
        }
    }
}
