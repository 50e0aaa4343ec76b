using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

namespace ShaderCommonLibrary
{
    //delegate to notify other of error
    public delegate void DelegateSingleThreadWorkerException(Exception ex);

    /// <summary>
    /// Owns one worker thread; all graphics work for this handler must run through _worker.Execute
    /// so it uses the context made current there.
    /// </summary>
    public abstract class ProcessingHandlerBase
    {
        protected SingleThreadWorker _worker;  //single thread to run commands

        // write time measurements to here
        public Dictionary<string, long> TimeLog { get; } = new Dictionary<string, long>();
        
        // base time capture stopwatch
        protected Stopwatch Watcher = new Stopwatch();

        //create single thread worker
        protected ProcessingHandlerBase()
        {
            this._worker = new SingleThreadWorker(ThreadPriority.Normal);
            this._worker.ThreadException += _worker_ThreadException;

            //create command context in worker thread
            this._worker.Execute(() =>
            {
                // 8-bit RGBA with a 24-bit depth buffer and no stencil, antialiasing or
                // accumulation buffer; only the context is used.
                GraphicsMode mode = new GraphicsMode(new ColorFormat(8, 8, 8, 8), 24, 0, 0, ColorFormat.Empty, 1);

                // A 1x1 window gives the worker thread a context; compute shaders need version
                // 4.3, so the requested 3.0 must be met by a newer compatible context.
                GameWindow gws = new GameWindow(1, 1, mode, "", GameWindowFlags.Default,
                    DisplayDevice.Default, 3, 0, GraphicsContextFlags.Default);

                // hide it
                gws.Visible = false;
                
                gws.MakeCurrent();

                // Throws inside the worker if no context is current, which reaches
                // ThreadException.
                GraphicsContext.Assert();
            });
        }

        // catch worker exception and allow other data to write to here, for notification of error to user.
        private void _worker_ThreadException(Exception ex)
        {
            ThreadException?.Invoke(ex);
        }
        
        // clears datas
        protected void ClearTimeLog()
        {
            // Keys are copied to a list because assigning through the indexer while enumerating
            // the live key set throws.
            foreach (var key in TimeLog.Keys.ToList())
            {
                TimeLog[key] = 0;
            }
        }
        
        // float data reader helpers
        protected float[] ReadFloatData(StorageBufferObject buffer, int length = -1)
        {
            float[] data = null;

            _worker.Execute(() =>
            {
                //either some certain length or all in buffer.
                data = length < 0 ? buffer.ReadFloats() : buffer.ReadFloats(0, length);
            });

            // Stays null if the read threw on the worker, since Execute still returns.
            return data;
        }

        protected void ReadFloatData(float[] data, StorageBufferObject buffer, int length = -1)
        {
            _worker.Execute(() =>
            {
                if (length < 0) buffer.ReadFloats(data);
                else buffer.ReadFloats(data, 0, length);
            });
        }

        public event DelegateSingleThreadWorkerException ThreadException;

        // dispose single thread worker
        public virtual void Dispose()
        {
            if (_worker != null)
            {
                this._worker.Dispose();
                // The worker is signalled to stop but not joined, so its loop may still be ending
                // here.
                this._worker.ThreadException -= _worker_ThreadException;
            }
        }
    }
}
