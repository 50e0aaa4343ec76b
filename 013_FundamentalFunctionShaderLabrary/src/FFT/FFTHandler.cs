/*
 * Runs a batch of FFTs or inverse FFTs on the GPU for _count signals of _length samples each,
 * padding every signal to the next power of two. Init allocates a shared storage buffer and an
 * FFTStage through _worker. The Load methods pack host data into that buffer, DoFFT or DoIFFT
 * transforms it in place, and ReadData copies back the unpadded complex result. Init must run
 * before any other call, because the buffer and the stage are created only there.
 */
using ShaderCommonLibrary;

namespace FundamentalFunctionShaderLabrary.FFT
{
  /// <summary>
  /// FFTを実行する処理ハンドラ。
  /// </summary>
  public class FFTHandler : ProcessingHandlerBase
  {
    protected int _count;
    protected int _length;
    protected int _fftLength;
    protected FFTStage _fftStage;

    protected StorageBufferObject _buffer;

    /// <summary>
    /// 構築子
    /// </summary>
    public FFTHandler(int count, int length)
    {
      _count = count;
      _length = length;
      // Padded length used on the GPU: for example, 1000 samples give 1024.
      _fftLength = FFTStage.ComputeFFTLength(_length);
    }

    /// <summary>
    /// 開始する
    /// </summary>
    public void Init()
    {
      _worker.Execute(() =>
      {
        _buffer?.Dispose();
        // The buffer holds two floats per sample, real then imaginary, and each signal takes one
        // row of _fftLength complex values.
        _buffer = StorageBufferObject.CreateFloat(_count * _fftLength * 2);

        _fftStage?.Dispose();
        _fftStage = new FFTStage(_count, _fftLength);
        _fftStage.Init();
      });
    }

    /// <summary>
    /// 時系列データを読み込む
    /// </summary>
    public void LoadData(float[] data)
    {
      LoadScalarData(data);
    }

    /// <summary>
    /// スカラー時系列データを読み込む
    /// </summary>
    public void LoadScalarData(float[] data)
    {
      var dataC = new float[2 * _count * _fftLength];

      for (var i = 0; i < _count; i++)
      {
        for (var j = 0; j < _length; j++)
        {
          // Only the real slots are written, so imaginary parts and padding stay zero from the
          // array's creation. Example: with count 2, length 3 and fftLength 4, input index 5
          // (signal 1, sample 2) lands at 2*(1*4+2) = 12.
          dataC[2 * (i * _fftLength + j)] = data[i * _length + j];
        }
      }

      _worker.Execute(() =>
      {
        _buffer.Update(dataC);
      });
    }

    /// <summary>
    /// 複素信号データを読み込む
    /// </summary>
    public void LoadComplexData(float[] data)
    {
      var dataC = new float[2 * _count * _fftLength];

      for (var i = 0; i < _count; i++)
      {
        for (var j = 0; j < _length; j++)
        {
          dataC[2 * (i * _fftLength + j)] = data[2 * (i * _length + j)];
          dataC[2 * (i * _fftLength + j) + 1] = data[2 * (i * _length + j) + 1];
        }
      }

      _worker.Execute(() =>
      {
        _buffer.Update(dataC);
      });
    }

    /// <summary>
    /// FFTを実行する
    /// </summary>
    public void DoFFT()
    {
      _worker.Execute(() => _fftStage.Process(_buffer, false));
    }

    /// <summary>
    /// IFFTを実行する
    /// </summary>
    public void DoIFFT()
    {
      _worker.Execute(() => _fftStage.Process(_buffer, true));
    }

    /// <summary>
    /// 信号配列を読み出す
    /// </summary>
    public float[] ReadData()
    {
      var dataC = ReadFloatData(_buffer, -1);

      var data = new float[2 * _count * _length];
      for (var i = 0; i < _count; i++)
      {
        for (var j = 0; j < _length; j++)
        {
          // The padded tail of each row is dropped, but values stay interleaved real and
          // imaginary, so the result holds 2*_count*_length floats.
          data[2 * (i * _length + j)] = dataC[2 * (i * _fftLength + j)];
          data[2 * (i * _length + j) + 1] = dataC[2 * (i * _fftLength + j) + 1];
        }
      }
      return data;
    }

    /// <summary>
    /// 解放する
    /// </summary>
    public override void Dispose()
    {
      _worker.Execute(() =>
      {
        _fftStage?.Dispose();
        _buffer?.Dispose();
      });
      // The worker is disposed only after the GPU cleanup is queued on it, because that cleanup
      // needs the worker to run.
      _worker.Dispose();
    }
  }
}
