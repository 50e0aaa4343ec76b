/*
 * Applies a Hilbert transform through FFTs to _signalCount signals on the GPU, with an optional
 * absolute-value variant chosen when the shader is built. In Process, the first shader fills a
 * private buffer of padded complex rows from the input, which is then transformed forward. The
 * second shader works on that spectrum, which is then transformed back. The third shader combines
 * the original input with that result into the output buffer. Each step ends with a storage
 * barrier, and the FFTStage rewrites _bufferExt in place, so the order of these dispatches must
 * stay as written.
 */
using System.Reflection;
using OpenTK.Graphics.OpenGL;
using ShaderCommonLibrary;
using FundamentalFunctionShaderLabrary.FFT;

namespace FundamentalFunctionShaderLabrary.HilbertEnvelope
{
  /// <summary>
  /// ヒルベルト変換
  /// </summary>
  public class HilbertStage : StageBase
  {
    protected StorageBufferObject _bufferExt;
    protected FFTStage _FFT;
    protected ComputeShaderProgram _program1;
    protected ComputeShaderProgram _program2;
    protected ComputeShaderProgram _program3;
    protected ProcessingWorkGroup2D _pwg1;
    protected ProcessingWorkGroup2D _pwg2;
    protected int _signalCount;
    protected int _signalLength;
    protected int _signalLengthExt;
    protected bool _isAbs;

    /// <summary>
    /// 構築子
    /// </summary>
    public HilbertStage(int signalCount, int signalLength, bool isAbs = false)
    {
      _signalCount = signalCount;
      _signalLength = signalLength;
      // Padded length for the FFT: for example, 300 samples give 512.
      _signalLengthExt = FFTStage.ComputeFFTLength(_signalLength);
      _isAbs = isAbs;
    }

    /// <summary>
    /// 開始する
    /// </summary>
    public override void Init()
    {
      base.Init();

      _bufferExt?.Dispose();
      // Holds interleaved real and imaginary floats for every padded signal, and is reused by each
      // call to Process.
      _bufferExt = StorageBufferObject.CreateFloat(_signalCount * _signalLengthExt * 2);

      _FFT?.Dispose();
      _FFT = new FFTStage(_signalCount, _signalLengthExt);
      _FFT.Init();

      // _pwg1 covers the padded length and serves the first two shaders, while _pwg2 covers only
      // the original samples and serves the last shader, which writes the output.
      _pwg1 = new ProcessingWorkGroup2D(_signalLengthExt, _signalCount);
      CalculateWorkGroup(_pwg1);

      _pwg2 = new ProcessingWorkGroup2D(_signalLength, _signalCount);
      CalculateWorkGroup(_pwg2);


      var assembly = Assembly.GetExecutingAssembly();

      var source1 = "";
      source1 += string.Format("#define SIGNAL_LENGTH {0}\n", _signalLength);
      source1 += string.Format("#define SIGNAL_LENGTH_EXT {0}\n", _signalLengthExt);
      source1 += ShaderSource(assembly, "hilbert_1.comp");

      _program1?.Dispose();
      _program1 = ComputeShaderProgram.Create(source1, _pwg1.SizeX, _pwg1.SizeY, 1);

      var source2 = "";
      source2 += string.Format("#define SIGNAL_LENGTH_EXT {0}\n", _signalLengthExt);
      source2 += ShaderSource(assembly, "hilbert_2.comp");

      _program2?.Dispose();
      _program2 = ComputeShaderProgram.Create(source2, _pwg1.SizeX, _pwg1.SizeY, 1);

      var source3 = "";
      if (_isAbs)
      {
        // ABS is defined only when isAbs was passed to the constructor, which switches the last
        // shader to its absolute-value variant.
        source3 += "#define ABS\n";
      }
      source3 += string.Format("#define SIGNAL_LENGTH {0}\n", _signalLength);
      source3 += string.Format("#define SIGNAL_LENGTH_EXT {0}\n", _signalLengthExt);
      source3 += ShaderSource(assembly, "hilbert_3.comp");

      _program3?.Dispose();
      _program3 = ComputeShaderProgram.Create(source3, _pwg2.SizeX, _pwg2.SizeY, 1);
    }

    /// <summary>
    /// 処理を実行する
    /// </summary>
    public void Process(StorageBufferObject inputBuffer, StorageBufferObject outputBuffer)
    {
      {
        _program1.Enable();
        inputBuffer.EnableBinding(0);
        _bufferExt.EnableBinding(1);

        GL.DispatchCompute(_pwg1.CountX, _pwg1.CountY, 1);
        GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

        _program1.Disable();

        // 前進 FFT
        _FFT.Process(_bufferExt, false);
      }

      // 後進 FFT
      {
        _program2.Enable();
        _bufferExt.EnableBinding(0);

        GL.DispatchCompute(_pwg1.CountX, _pwg1.CountY, 1);
        GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

        _program2.Disable();

        _FFT.Process(_bufferExt, true);
      }

      {
        _program3.Enable();
        inputBuffer.EnableBinding(0);
        _bufferExt.EnableBinding(1);
        // The output has its own binding, so the input buffer is still readable here alongside the
        // inverse-transformed data.
        outputBuffer.EnableBinding(2);

        GL.DispatchCompute(_pwg2.CountX, _pwg2.CountY, 1);
        GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

        _program3.Disable();
      }
    }

    /// <summary>
    /// 解放する
    /// </summary>
    public void Dispose()
    {
      _bufferExt?.Dispose();
      _FFT?.Dispose();
      _program1?.Dispose();
      _program2?.Dispose();
      _program3?.Dispose();
    }
  }
}
