/*
 * Runs delegates one at a time on a single dedicated thread, so callers on any thread can have
 * work done on that one thread. Execute hands a delegate over under a lock, wakes the thread with
 * one event and blocks on a second until the delegate finishes, then rethrows any failure wrapped
 * in a new exception. Dispose clears the delegate, sets the stop flag and wakes the thread so its
 * loop ends.
 */
using System;
using System.Threading;


namespace DataSetLoading
{
    public class CudaSingleThreadWorker : IDisposable
    {
        private Thread _thread;
        private bool _disposed = false;
        private System.Threading.AutoResetEvent _hasWork = new System.Threading.AutoResetEvent(false);
        private System.Threading.AutoResetEvent _hasResult = new System.Threading.AutoResetEvent(false);
        private ThreadStart _method;
        private object locker = new object();
        /// <summary>
        /// executeLocker serializes whole Execute calls so only one hand-over is in flight; locker
        /// guards _method and _error between the two threads.
        /// </summary>
        private object executeLocker = new object();
        private Exception _error;

        public CudaSingleThreadWorker(System.Threading.ThreadPriority priority)
        {
            this._thread = new System.Threading.Thread(new System.Threading.ThreadStart(TargetMethod));
            this._thread.Priority = priority;
            this._thread.Start();
        }

        private void TargetMethod()
        {
            // это та функция, которую запускает поток._thread
            Thread.CurrentThread.Name = "Single thread worker";
            try
            {
                while (!_disposed)
                {
                    _hasWork.WaitOne(); // читает _hasWork и не перескакивает дальше, пока тот не будет = 1 , но затем переключается не него = 0 // ждем вердикта 'Execute'

                    lock (locker)
                    {
                        // A wake-up with no delegate, as from Dispose, skips the result signal and
                        // returns to the stop-flag check.
                        if (_method == null) continue;

                        try
                        {
                            _method.Invoke();
                        }
                        catch (Exception methodError)
                        {
                            // The failure is stored for Execute to rethrow instead of ending the
                            // loop.
                            _error = methodError;
                        }
                    }

                    _hasResult.Set();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Execute(ThreadStart method)
        {
            if (method == null)
            {
                throw new Exception("single worker method is null");
            }
            
            lock (executeLocker)
            {
                lock (locker)
                {
                    _method = method;
                    _error = null;
                }

                _hasWork.Set(); // выдает добро на работу потоку, который работает с CUDA
                _hasResult.WaitOne();

                Exception error;
                lock (locker)
                {
                    _method = null;
                    error = _error;
                    _error = null;
                }

                if (error != null)
                {
                    throw new Exception("single worker method failed", error);
                }
            }
        }

        public void Dispose()
        {
            lock (locker)
            {
                _method = null;
                _disposed = true;
            }

            // Wakes the thread so it sees the null delegate and the stop flag; Dispose returns
            // without waiting for the thread to end.
            _hasWork.Set();
        }
    }
}
