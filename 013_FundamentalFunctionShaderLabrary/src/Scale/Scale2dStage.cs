/*
 * Multiplies every sample of _signalCount signals of _signalLength values by a scalar, in place,
 * using one compute shader. Init compiles the shader with the length defined and sizes a grid of
 * one invocation per sample. Process binds the buffer, sets the factor, dispatches and waits on a
 * storage barrier.
 */
using System.Reflection;
using OpenTK.Graphics.OpenGL;
using ShaderCommonLibrary;

namespace FundamentalFunctionShaderLabrary.Scale
{
  /// <summary>
  /// Scale 2D.
  /// </summary>
  public class Scale2dStage : StageBase
  {
    protected ComputeShaderProgram _program;
    protected ProcessingWorkGroup2D _pwg;
    protected int _signalCount;
    protected int _signalLength;

    /// <summary>
    /// 構築子
    /// </summary>
    public Scale2dStage(int signalCount, int signalLength)
    {
      _signalCount = signalCount;
      _signalLength = signalLength;
    }

    /// <summary>
    /// 開始する
    /// </summary>
    public override void Init()
    {
      base.Init();

      _pwg = new ProcessingWorkGroup2D(_signalLength, _signalCount);
      CalculateWorkGroup(_pwg);

      var assembly = Assembly.GetExecutingAssembly();
      var source = "";
      source += string.Format("#define SIGNAL_LENGTH {0}\n", _signalLength);
      source += ShaderSource(assembly, "scale_2D.comp");

      _program?.Dispose();
      _program = ComputeShaderProgram.Create(source, _pwg.SizeX, _pwg.SizeY, 1);
    }

    /// <summary>
    /// 信号に倍率を掛ける
    /// </summary>
    public void Process(StorageBufferObject dataBuffer, float scale)
    {
      _program.Enable();
      dataBuffer.EnableBinding(0);

      // The factor is set on each call, so one compiled program serves any scale without
      // rebuilding.
      _program.SetUniform("u_scale", scale);

      GL.DispatchCompute(_pwg.CountX, _pwg.CountY, 1);
      // The barrier makes the scaled values visible to the next shader that reads this buffer.
      GL.MemoryBarrier(MemoryBarrierFlags.ShaderStorageBarrierBit);

      _program.Disable();
    }

    /// <summary>
    /// 解放する
    /// </summary>
    public void Dispose()
    {
      _program?.Dispose();
    }
  }
}
