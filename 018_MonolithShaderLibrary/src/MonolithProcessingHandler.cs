namespace MonolithShaderLibrary {
    using MonolithShaderLibrary.Stages;
    using OpenTK.Graphics.OpenGL;
    using ShaderCommonLibrary;
    using System;

    /// <summary>Обработчик данных монолитного ВРЭМ на графическом процессоре.</summary>
    public class MonolithProcessingHandler: ProcessingHandlerBase {


        /*
         этапы обработки: 
         1. нормализация C/max
         2. гауссовская фильтрация
         3. обработка регулярной помехи
         4. масштабирование C/ст.откл.
         5. построение огибающих (гильбертовских или гауссовских) 
         6. построение реконструкции  
         */


        /// <summary>Параметры обработки</summary>
        protected IMonolithContainer _config;

        /// <summary>Выполнена реконструкция данных.</summary>
        protected bool _isReconstructed;


        // Компоненты и этапы

        /// <summary>Этап нормализации.</summary>
        protected NormalizationStage _normStage; 

        /// <summary>Этап гауссовской фильтрации.</summary>
        protected GaussFilterStage _filterStage;

        /// <summary>Этап обработки регулярной помехи.</summary>
        protected RegularRejectionStage _regularStage;

        /// <summary>Этап масштабирования.</summary>
        protected ScaleStage _scaleStage;

        /// <summary>Этап построения огибающих.</summary>
        protected GaussEnvelopeStage _gEnvelopeStage;

        /// <summary>Этап Гильбертовских огибающх.</summary>
        protected HilbertEnvelopeStage _hEnvelopeStage;

        /// <summary>Этап SAFT реконструкции.</summary>
        protected SaftStage _saftStage;



        // Буферы

        /// <summary>Буфер входных данных.</summary>
        protected StorageBufferObject _inputBuffer;

        /// <summary>Буфер структуры зондирования.</summary>
        protected StorageBufferObject _mapBuffer;

        /// <summary>Буфер результата.</summary>
        protected StorageBufferObject _outputBuffer;

        /// <summary>Буфер спектра сигналов.</summary>
        protected StorageBufferObject _complexBuffer;

        /// <summary>Стандартное отклонение контроля в области корпуса.</summary>
        protected Single _stdMean;


        /// <summary>Данные нулевой длинны для сброса на устройства.</summary>
        protected Single[] _emptyInputData;

        /// <summary>Данные структуры нулевой длинны для сброса на устройства.</summary>
        protected Int32[] _emptyMapData;

        /// <summary>Размер исходных данных.</summary>
        protected Int32 _InputDataSize {
            // Element count, not bytes: one float per sample of every signal in the X by Y grid.
            // For example 100 x 50 signals of 2000 samples give 10 000 000.
            get { return _config.SignalCountX * _config.SignalCountY * _config.SignalLength; }
        }

        /// <summary>Размер результирующих данных.</summary>
        protected Int32 _OutputDataSize {
            // Voxel count of the reconstructed volume. Nx, Ny and Nz are truncated to whole voxels
            // by the container, so a zero on any axis gives an empty output buffer.
            get { return _config.Nx * _config.Ny * _config.Nz; }
        }



        /// <summary>
        /// Buffers and stages are not created here. Init must run before any Load or Do call,
        /// because those use the buffers through the OpenGL worker.
        /// </summary>
        public MonolithProcessingHandler(IMonolithContainer config) {
            // устанавливает данные
            _config = config;

            // считаем что реконструкция не выполнена
            _isReconstructed = false;

            // инициализируем журнал времени
            TimeLog.Add("NORM", 0);
            // Keys must match the ones Do_Time writes. Adding them here lets the timed run assign
            // by key without a missing-key failure.
            TimeLog.Add("FILTER", 0);
            TimeLog.Add("REGULAR", 0);
            TimeLog.Add("SCALE", 0);
            TimeLog.Add("ENVELOPE", 0);
            TimeLog.Add("SAFT", 0);

            // инициализация пустых данных
            _emptyInputData = new Single[_InputDataSize];
            // Holds one map entry per signal, all zero. It is uploaded when LoadMapData gets null,
            // so the map buffer keeps its full size.
            _emptyMapData = new Int32[_config.SignalCountX * _config.SignalCountY];
            
        }



        /// <summary>Инициализация обработчика</summary>
        public void Init() {

            // инициализируем в потоке OpenGL
            _worker.Execute(() => {

                // буфер входных данных
                _inputBuffer?.Dispose();
                // Every GL object must be created on the worker's context thread. The old buffer
                // is released first, so calling Init again after a config change does not leak
                // device memory.
                _inputBuffer = StorageBufferObject.CreateFloat(_InputDataSize);

                // буфер структуры зондирования
                _mapBuffer?.Dispose();
                // One integer per signal, describing the probing structure. Several stages read it
                // at binding 1.
                _mapBuffer = StorageBufferObject.CreateInt(_config.SignalCountX * _config.SignalCountY);

                // буфер спектра сигналов 
                _complexBuffer?.Dispose();
                // Twice the input size, because the envelope stages write two floats per sample
                // into it, apparently real and imaginary parts. SAFT then reads this buffer, not
                // the input buffer.
                _complexBuffer = StorageBufferObject.CreateFloat(_InputDataSize * 2);

                // буфер результата
                _outputBuffer?.Dispose();
                // Sized from Nx, Ny and Nz as they are at this moment. If the reconstruction step
                // or geometry changes, Init must run again.
                _outputBuffer = StorageBufferObject.CreateFloat(_OutputDataSize);

                // этапы - компоненты
                DisposeStages();

                // 1. нормализация по максимуму
                _normStage = new NormalizationStage(_config);
                // Each stage compiles its shaders with sizes baked in as defines. A change in
                // signal count or length therefore needs a fresh Init, not just new data.
                _normStage.Init();

                // 2. гауссовская фильтрация
                _filterStage = new GaussFilterStage(_config);
                _filterStage.Init();

                // 3. обработка регулярной помехи
                _regularStage = new RegularRejectionStage(_config);
                _regularStage.Init();

                // 4. масштабирование 
                _scaleStage = new ScaleStage(_config);
                _scaleStage.Init();

                // 5a. построение огибающих гауссовских
                _gEnvelopeStage = new GaussEnvelopeStage(_config);
                _gEnvelopeStage.Init();

                // 5b. построение огибающих гильбертовских
                _hEnvelopeStage = new HilbertEnvelopeStage(_config);
                // Both envelope stages are built, so that DoHilbert can be switched between runs
                // without calling Init again.
                _hEnvelopeStage.Init();

                // 6. SAFT реконструкция
                _saftStage = new SaftStage(_config, _config);
                // The same container is passed twice because it implements both the input and the
                // output parameter interfaces.
                _saftStage.Init();

            });

            // пока пуст - нет реконструкции
            _isReconstructed = false;

        }


        /// <summary>Сброс признака реконструкции и очистка журнала.</summary>
        protected void Configure() {
            // признак - реконструкция не выполнена
            _isReconstructed = false;

            // очистка журнала
            ClearTimeLog();

            // среднее стандартное отклонение
            _stdMean = 0;
        }


        /// <summary>Загрузка данных сигнала.</summary>
        public void LoadSignalData(Single[] data) {

            // Execute is given a lambda that captures the array, and the upload must happen on the
            // GL thread. Callers should not modify the array until the upload is done.
            _worker.Execute(() => {

                // если данные не заданы, то ставим нулевые данные
                if(data == null) {
                    // Null clears the whole input to zeros instead of throwing. Data of the wrong
                    // length is passed to Update unchecked.
                    _inputBuffer.Update(_emptyInputData);
                    return;
                }

                // загружает данные в буфер
                _inputBuffer.Update(data);

            });

            // очищает журнал времени
            ClearTimeLog();

            // сбрасывает стадию
            _isReconstructed = false;
        }


        /// <summary>Загрузка данных структуры зондирования</summary>
        public void LoadMapData(Int32[] data) {

            _worker.Execute(() => {

                // если данные не заданы
                if(data == null) {
                    // Null resets every signal's map entry to zero.
                    _mapBuffer.Update(_emptyMapData);
                    return;
                }

                _mapBuffer.Update(data);

            });

            // очищает журнал времени
            ClearTimeLog();

            // сбрасывает стадию
            _isReconstructed = false;
        }



        /// <summary>Выполняет стадию нормализации C / max.</summary>
        protected void DoNormStage() {
            // выполняет нормализацию
            // также вычисляет среднее значение стандартного отклонения
            _normStage.Process(_inputBuffer, _mapBuffer, out _stdMean);
        }


        /// <summary>Выполняет стадию фильтрации.</summary>
        protected void DoGaussFilterStage() {
            // Filtering works in place on the input buffer, through a temporary buffer.
            _filterStage.Process(_inputBuffer, _mapBuffer, _config);
        }


        /// <summary>Выполняет стадию обработки регулярной помехи.</summary>
        protected void DoRegularStage() {
            _regularStage.Process(_inputBuffer, _mapBuffer, _config);
        }


        /// <summary>Выполняет стадию масштабирования.</summary>
        protected void DoScaleStage() {
            // The scale stage uses the mean standard deviation produced by the normalization step
            // in the same run. Running this before DoNormStage uses a zero, or a stale value.
            _scaleStage.Process(_inputBuffer, _stdMean);
        }


        /// <summary>Выполняет стадию построения огибающих.</summary>
        protected void DoEnvelopeStage() {
            // Гильбертовские огибающие
            if(_config.DoHilbert) {
                // Both envelope paths write into the complex buffer, which is the only buffer the
                // SAFT stage reads.
                _hEnvelopeStage.Process(_inputBuffer, _complexBuffer);
                return;
            }

            // в противном случае - Гауссовские
            _gEnvelopeStage.Process(_inputBuffer, _mapBuffer, _complexBuffer, _config);
        }


        /// <summary>Выполняет стадию SAFT реконструкции.</summary>
        protected void DoSaftStage( ) {
            // The shader builds the volume from the envelope data in the complex buffer, not from
            // the filtered input.
            _saftStage.Process(_complexBuffer, _mapBuffer, _outputBuffer, _config);
        }


        /// <summary>Собственно расчет.</summary>
        public void Do( ) {

            // сброс признаков расчета сигнала
            Configure();

            // The order is fixed. Each stage rewrites the input buffer in place, and the scale
            // stage needs the value normalization computes.
            _worker.Execute(() => {

                // 1. нормализация по максимуму
                DoNormStage();

                // 2. гауссовская фильтрация
                DoGaussFilterStage();

                // 3. обработка регулярной помехи
                DoRegularStage();

                // 4. масштабирование 
                DoScaleStage();

                // 5. построение огибающих 
                DoEnvelopeStage();

                // 6. построение реконструкции
                DoSaftStage();
            });

            // завершает реконструкцию
            _isReconstructed = true;
        }


        /// <summary>Вариант с выводом времени выполнения.</summary>
        public void Do_Time() {

            // сброс признаков расчета сигнала
            Configure();

            // Same pipeline as Do, but each stage is followed by GL.Finish, so the stopwatch
            // measures GPU completion and not just command submission. This makes the run slower
            // than Do.
            _worker.Execute(() => {

                // необходимо дождаться завершения отрисовки
                GL.Finish();

                // 1. нормализация по максимуму
                Watcher.Restart();

                // Timed individually; the mean standard deviation read back here forces a sync
                // anyway.
                DoNormStage();
                GL.Finish();

                Watcher.Stop();
                TimeLog[ "NORM" ] = Watcher.ElapsedMilliseconds;


                // 2. гауссовская фильтрация
                Watcher.Restart();

                // Filter coefficients are recomputed and uploaded inside this timing on every run.
                DoGaussFilterStage();
                GL.Finish();

                Watcher.Stop();
                TimeLog[ "FILTER" ] = Watcher.ElapsedMilliseconds;


                // 3. обработка регулярной помехи
                Watcher.Restart();

                // Interference estimation and subtraction are timed together.
                DoRegularStage();
                GL.Finish();

                Watcher.Stop();
                TimeLog[ "REGULAR" ] = Watcher.ElapsedMilliseconds;


                // 4. масштабирование 
                Watcher.Restart();

                // Scaling uses the standard deviation from step 1.
                DoScaleStage();
                GL.Finish();

                Watcher.Stop();
                TimeLog[ "SCALE" ] = Watcher.ElapsedMilliseconds;


                // 5. построение огибающих 
                Watcher.Restart();

                // Only the branch selected by DoHilbert is timed.
                DoEnvelopeStage();

                GL.Finish();
                Watcher.Stop();
                TimeLog[ "ENVELOPE" ] = Watcher.ElapsedMilliseconds;


                // 6. построение реконструкции
                Watcher.Restart();

                // The final Finish makes sure the output buffer is complete before the flag is
                // set.
                DoSaftStage();
                GL.Finish();

                Watcher.Stop();
                TimeLog[ "SAFT" ] = Watcher.ElapsedMilliseconds;
            });

            // завершает реконструкцию
            _isReconstructed = true;
        }


        /// <summary>Чтение резульатирующего изображения.</summary>
        public Single[] ReadData( ) {
            // если реконструкция не выполнялась, то ничего не возвращает
            if(!_isReconstructed)
                return null;

            // в противном случае возвращает то, что выполнено
            return ReadFloatData(_outputBuffer);
        }



        /// <summary>Освобождение занятых ресурсов.</summary>
        protected void DisposeStages( ) {
            // Null-conditional, so this is safe before the first Init and when Init is called
            // again.
            _normStage?.Dispose( );
            _filterStage?.Dispose( );
            _regularStage?.Dispose( );
            _scaleStage?.Dispose( );
            _gEnvelopeStage?.Dispose( );
            _hEnvelopeStage?.Dispose( );
            _saftStage?.Dispose( );
        }


        /// <summary>Освобождение занятых ресурсов.</summary>
        public override void Dispose() {

            // сброс признаков расчета сигнала
            _isReconstructed = false;

            // очистка журнала
            ClearTimeLog();

            // GL objects must be released on their own context thread before the worker itself is
            // disposed.
            _worker.Execute(() => {

                // освобождает все стадии
                DisposeStages();

                // освобождает данные
                _inputBuffer?.Dispose();
                _mapBuffer?.Dispose();
                _complexBuffer?.Dispose();
                _outputBuffer?.Dispose();
            });

            // After this, no method that uses the worker can be called.
            _worker.Dispose();
        }


    }
}
