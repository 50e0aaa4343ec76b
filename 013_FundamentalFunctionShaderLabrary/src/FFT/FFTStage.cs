/*
 * Performs a batched radix-2 FFT with three compute shaders over one storage buffer holding _count
 * rows of _length interleaved complex values. Init builds the shaders with the length baked in as
 * preprocessor defines. It also sizes two work-group grids: one with an invocation per sample, and
 * one with half as many per row. Process runs the first program once, the second once, and the
 * third once per remaining pass. A memory barrier follows each dispatch, so every step sees the
 * previous step's writes.
 */
using System.Reflection;
using OpenTK.Graphics.OpenGL;
using ShaderCommonLibrary;

namespace FundamentalFunctionShaderLabrary.FFT
{
  /// <summary>
  /// パス処理で実装したFFT。
  /// </summary>
  public class FFTStage : StageBase
  {
    protected int _count = 1;
    protected int _length;
    protected ComputeShaderProgram _program1;
    protected ComputeShaderProgram _program2;
    protected ComputeShaderProgram _program3;
    protected ProcessingWorkGroup2D _pwg1;
    protected ProcessingWorkGroup2D _pwg2;

    protected readonly int _leadingBits;
    protected readonly int _passesCount;

    /// <summary>
    /// 構築子
    /// </summary>
    public FFTStage(int count, int length)
    {
      _count = count;
      _length = length;
      // Number of radix-2 passes, e.g. 3 for a length of 8; the logarithm is truncated to an int.
      _passesCount = (int)System.Math.Log(_length, 2);
      _leadingBits = (int)System.Math.Log(_length, 2);
    }

    /// <summary>
    /// 開始する
    /// </summary>
    public override void Init()
    {
      base.Init();

      _pwg1 = new ProcessingWorkGroup2D(_length, _count);
      CalculateWorkGroup(_pwg1);

      // Half as many invocations per row as _pwg1; this grid serves both the second and the third
      // program.
      _pwg2 = new ProcessingWorkGroup2D(_length / 2, _count);
      CalculateWorkGroup(_pwg2);

      var assembly = Assembly.GetExecutingAssembly();

      // fft_1.compを読み込む
      var source1 = "";
      source1 += string.Format("#define LENGTH {0}\n", _length);
      source1 += string.Format("#define LEADING_BITS {0}\n", _leadingBits);
      source1 += ShaderSource(assembly, "fft_1.comp");

      _program1?.Dispose();
      _program1 = ComputeShaderProgram.Create(source1, _pwg1.SizeX, _pwg1.SizeY, 1);

      // fft_2.compを読み込む
      var source2 = "";
      source2 += string.Format("#define LENGTH {0}\n", _length);
      source2 += ShaderSource(assembly, "fft_2.comp");

      _program2?.Dispose();
      _program2 = ComputeShaderProgram.Create(source2, _pwg2.SizeX, _pwg2.SizeY, 1);

      // fft_3.compを読み込む
      var source3 = "";
      source3 += string.Format("#define LENGTH {0}\n", _length);
      source3 += ShaderSource(assembly, "fft_3.comp");

      _program3?.Dispose();
      _program3 = ComputeShaderProgram.Create(source3, _pwg2.SizeX, _pwg2.SizeY, 1);
    }

    /// <summary>
    /// FFTを実行する
    /// </summary>
    public void Process(StorageBufferObject buffer, bool inverse)
    {
      // 前処理
      _program1.Enable();
      buffer.EnableBinding(0);

      GL.DispatchCompute(_pwg1.CountX, _pwg1.CountY, 1);
      GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

      _program1.Disable();

      // 初期化
      _program2.Enable();
      buffer.EnableBinding(0);

      GL.DispatchCompute(_pwg2.CountX, _pwg2.CountY, 1);
      GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

      _program2.Disable();

      // 残りのパスを実行する
      _program3.Enable();
      buffer.EnableBinding(0);

      // A direction of -1 selects the forward transform and +1 the inverse; either way the same
      // buffer is overwritten.
      _program3.SetUniform("u_direction", (float)(inverse ? 1 : -1));
      // For length 8 the loop dispatches passes 2 and 3; for length 2 or 1 it dispatches nothing.
      for (var pass = 2; pass <= _passesCount; pass++)
      {
        _program3.SetUniform("u_pass", pass);

        GL.DispatchCompute(_pwg2.CountX, _pwg2.CountY, 1);
        GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);
      }

      _program3.Disable();
    }

    /// <summary>
    /// 解放する
    /// </summary>
    public void Dispose()
    {
      _program1?.Dispose();
      _program2?.Dispose();
      _program3?.Dispose();
    }

    /// <summary>
    /// FFTの拡張した信号長を求める。
    /// </summary>
    public static int ComputeFFTLength(int length)
    {
      var length2 = 1;
      // Doubles from 1 until the value reaches length: 5 gives 8, 8 stays 8, and 0 or less gives
      // 1.
      for (; length2 < length; length2 *= 2)
      {
      }
      return length2;
    }
  }
}
