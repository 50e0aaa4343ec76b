/*
 * Runs delegates one at a time on a dedicated thread and blocks the calling thread until each one
 * finishes. Execute hands the delegate over through _method, signals _hasWork and waits on
 * _hasResult. The worker sets _hasResult in a finally block, so the caller returns even when the
 * delegate throws; such exceptions are traced and raised through ThreadException instead of
 * reaching the caller.
 */
using System;
using System.Threading;
using System.Diagnostics;

namespace ShaderCommonLibrary
{
    public class SingleThreadWorker
    {
        private Thread _thread;
        private volatile bool _disposed;
        private ThreadStart _method;

        private AutoResetEvent _hasWork = new AutoResetEvent(false);
        private AutoResetEvent _hasResult = new AutoResetEvent(false);

        private object _locker = new object();
        private readonly object _executeLocker = new object();
        public event DelegateSingleThreadWorkerException ThreadException;

        public SingleThreadWorker(ThreadPriority priority)
        {
            _thread = new Thread(TargetMethod) { Priority = priority };
            _thread.Start();
        }

        private void TargetMethod()
        {
            while (!_disposed)
            {
                _hasWork?.WaitOne();

                try
                {
                    lock (_locker)
                    {
                        _method?.Invoke();
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Shader caused some exception: " + ex.Message);
                    ThreadException?.Invoke(ex);
                }
                finally
                {
                    _hasResult?.Set();
                }
            }
        }

        public void Execute(ThreadStart method)
        {
            if (method == null)
            {
                throw new Exception("single worker method is null");
            }

            // Serializes callers so a second Execute cannot overwrite _method while the first is
            // still waiting for its result.
            lock (_executeLocker)
            {
                lock (_locker)
                {
                    this._method = method;
                }

                // signal work.
                _hasWork.Set();

                // wait for completion.
                _hasResult.WaitOne();

                lock (_locker)
                {
                    this._method = null;
                }
            }
        }

        public void Dispose()
        {
            lock(_locker)
            {
                _method = null;
                _disposed = true;
            }

            // Wakes the worker so it sees _disposed, runs no delegate and leaves its loop.
            _hasWork.Set();
        }     
    }
}
