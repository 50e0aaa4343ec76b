/*
 * Logging helpers built on System.Diagnostics.Trace and on files. LogPublisher formats a message,
 * writes it to Trace, and raises a static event for subscribers. Most of the IDisposable classes
 * mark a scope: the constructor records a start (a line, an indent or a running Stopwatch) and
 * Dispose writes the end or the elapsed time, so they are used in using blocks. The Trace-based
 * scopes raise the indent in the constructor and lower it in Dispose, so every instance must be
 * disposed to keep the indentation balanced. FileSaver writes either raw bytes or space-separated
 * text, chosen once in its constructor.
 */
using System;
using System.Text;
using System.Diagnostics;

namespace Utilities
{
	public enum LogPublisherMessageState
	{
		Critical,
		Error,
		Alert,
		Exclamation,
		Exception,
		Accept,
		Dismiss,
		Process,
		Message,
		User
	}

	public class LogPublisherEventArgs : EventArgs
	{
		private LogPublisherMessageState _state;
		private string _message;

		public LogPublisherMessageState State
		{
			get { return _state; }
			set { _state = value; }
		}

		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}

		public LogPublisherEventArgs(LogPublisherMessageState state, string message)
		{
			_state = state;
			_message = message;
		}
	}

	public delegate void LogPublisherEventHandler(object sender, LogPublisherEventArgs args);

	public sealed class LogPublisher
	{
		/// <summary>
		/// Static, so every subscriber receives every publish from anywhere in the process until it
		/// unsubscribes.
		/// </summary>
		public static event LogPublisherEventHandler LogPublisherHandler;
		
		private static void OnLogEvent(object sender, LogPublisherMessageState state, string message)
		{
			//notify the handler if it's registered
			if(LogPublisherHandler != null)
			{   
				LogPublisherHandler(sender, new LogPublisherEventArgs(state, message));
			}
		}

		public static void Publish(object sender, LogPublisherMessageState state, string message)
		{
			// A null or empty message produces neither trace output nor an event.
			if(message == null || message == string.Empty)
				return;
			
			//construct our message
			StringBuilder Log = new StringBuilder();

			// The Object Type line is only added when a sender is given; the Message type and
			// Message lines always follow.
			if(sender != null)
			{
				Log.AppendFormat("Object Type: {0}", sender.GetType().Name);
				Log.AppendLine();
			}
			Log.AppendFormat("Message type: {0}", state.ToString());
			Log.AppendLine();
			Log.AppendFormat("Message: {0}", message);
			Log.AppendLine();

			//trace out the message stack and submit it to anyone handling this
			Trace.WriteLine(Log.ToString());

			//now notify view
			OnLogEvent(sender, state, message);
		}
	}

	public class FileSaver:IDisposable
	{
		private System.IO.FileStream _FS;
		private System.IO.StreamWriter _SW;
		private bool _IsBinary;

		/// <summary>
		/// The flag fixes the mode for the object's lifetime. Binary mode appends to the file,
		/// while text mode opens with OpenOrCreate and writes from the start of any existing file.
		/// Only the matching writer is created, and the other stays null.
		/// </summary>
		public FileSaver(string filename, bool isBianry)
		{
			_IsBinary= isBianry;
			if (isBianry)
			{
				_FS = new System.IO.FileStream(filename, System.IO.FileMode.Append,
									 System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
			}
			else
			{
				_SW = new System.IO.StreamWriter(new System.IO.FileStream(filename, System.IO.FileMode.OpenOrCreate,
									 System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite));
			}
		}

		/// <summary>
		/// Each Write overload does nothing when called in the other mode, so mismatched calls are
		/// silently ignored.
		/// </summary>
		public void Write(byte[] array)
		{
			if (_IsBinary)
			{
				_FS.Write(array,0,array.Length);
			}
		}

		public void Write(float number)
		{
			if (!_IsBinary)
			{
				// Numbers are written with a trailing space, so 1.5 followed by 7 gives "1.5 7 ".
				_SW.Write(string.Format("{0} ",number));
			}
		}

		public void Write(byte number)
		{
			if (!_IsBinary)
			{
				_SW.Write(string.Format("{0} ", number));
			}
		}

		public void Write(string str)
		{
			if (!_IsBinary)
			{
				_SW.Write(str);
			}
		}
		public void WriteLn()
		{
			if (!_IsBinary)
			{
				_SW.WriteLine();
			}
		}
		#region IDisposable Members

		public void Dispose()
		{
			if (_SW != null)
			{
				// Text mode ends the file with one extra line break before closing.
				_SW.WriteLine();
				_SW.Flush();
				_SW.Close();
			}
			if (_FS != null)
			{
				_FS.Flush();
				_FS.Close();
			}
		}

		#endregion
	}//end class FileSaver

	public class SimpleLog : IDisposable
	{
		private string _Message;
		private bool _IsTimerOn;

		public SimpleLog(string message, params object[] formatArgs)
			: this(false, message, formatArgs)
		{
		}

		public SimpleLog(bool timerOn, string message, params object[] formatArgs)
		{
			_IsTimerOn = timerOn;
			try
			{
				// If the format string and arguments don't match, the exception is caught, a
				// warning is traced, and the unformatted message is used.
				_Message = string.Format(message, formatArgs);
			}
			catch (Exception)
			{
				Trace.TraceWarning("SimpleLog: inconsisten string format. String:{0}, arguments {1}", message, (formatArgs == null) ? "are NULL" : "count " + formatArgs.Length);
				_Message = message;
			}
			// The start line is written before the indent, so it appears at the caller's level and
			// the lines inside the scope are indented under it.
			Trace.WriteLine(_Message + " (start)" + GetTimeStamp());
			Trace.Indent();
			Trace.Flush();
		}

		private string GetTimeStamp()
		{
			return (_IsTimerOn) ? " [" + System.DateTime.Now.ToLongTimeString() + "]" : string.Empty;
		}

		#region IDisposable Members

		public void Dispose()
		{
			Trace.Unindent();
			Trace.WriteLine(_Message + " (end)" + GetTimeStamp());
			Trace.Flush();
		}

		#endregion
	}

	public class SimpleFileLog : IDisposable
	{
		private System.IO.StreamWriter _SW;
		private string _Message;
		private bool _IsTimerOn;

		public SimpleFileLog(string fileName, string message)
			: this(fileName, message, false)
		{
		}

		public SimpleFileLog(string fileName, string message, bool timerOn)
		{
			string path = System.IO.Path.GetDirectoryName(fileName);

			// A bare file name has an empty directory part, so no directory is created then.
			if (!string.IsNullOrEmpty(path) && !System.IO.Directory.Exists(path))
			{
				System.IO.Directory.CreateDirectory(path);
			}

			_SW =
				new System.IO.StreamWriter(new System.IO.FileStream(fileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write));
			_IsTimerOn = timerOn;
			_Message = message;
			_SW.WriteLine(message + " (start)" + GetTimeStamp());
		}

		private string GetTimeStamp()
		{
			return (_IsTimerOn) ? " [" + System.DateTime.Now.ToLongTimeString() + "]" : string.Empty;
		}

		#region IDisposable Members

		public void Dispose()
		{
			_SW.WriteLine(_Message + " (end)" + GetTimeStamp());
			_SW.Close();
		}

		#endregion
	}

	public class MultipleTimeLog : IDisposable
	{
		/// <summary>
		/// The constructor starts the watch without counting an item, so time from construction
		/// onward is included in the total. Start on an already running watch only increments the
		/// counter.
		/// </summary>
		private Stopwatch Watch = new Stopwatch();
		private int _StartCounter =0;
		
		private string Message;
			
		public MultipleTimeLog(string msg)
		{	
			Message = msg;
			Trace.Indent();			
			Watch.Start();		
		}
				
		public int StartCounter
		{
			get
			{
				return _StartCounter;
			}
		}
			
		public double ElapsedTotal_ms
		{
			get
			{
				if(Watch!=null)
					return Watch.Elapsed.TotalMilliseconds;
				else
					return 0;
			}
		}
			
		public double Average_ms
		{
			get
			{
				// Guards the division. For example, three Start calls and 30 ms total give 10 ms
				// average.
				if(_StartCounter<=0)
					return 0;
				else
					return (ElapsedTotal_ms/_StartCounter);
			}
		}
			
		public void Reset()
		{
			Watch.Reset();
			_StartCounter =0;
		}
		public void Start()
		{	
			_StartCounter++;
			Watch.Start();			
		}
	
		public void Stop()
		{
			Watch.Stop();
		}
		public void ReportStatus()
		{
			// With at least one Start call the report includes the item count and average;
			// otherwise only the total is printed.
			if(_StartCounter>0)
				Trace.WriteLine(string.
				Format("{0}: {1:F4}ms, items: {2}, avg.: {3:F4} ms", Message, ElapsedTotal_ms, 
					_StartCounter, Average_ms));
			else
				Trace.WriteLine(string.Format("{0} took {1:F4}ms", Message, ElapsedTotal_ms));

		}
		#region IDisposable Members

		public void Dispose()
		{			
			// Unindent comes before ReportStatus so the summary prints at the same level as the
			// scope's caller.
			Stop();
			Trace.Unindent();
			ReportStatus();
		}

		#endregion
	}//end class MultipleTimeLog
	public class TimeLog : IDisposable
	{
		Stopwatch Watch = new System.Diagnostics.Stopwatch();
		private string Message;
			
		public TimeLog(string msg)
		{	
			Message = msg;
			Trace.WriteLine(string.Format("[{1}]: Entering logging for: {0}", Message,
				DateTime.Now.ToString()));
			Trace.Indent();			
			Watch.Start();		
		}

		#region IDisposable Members

		public void Dispose()
		{			
			Watch.Stop();
			Trace.Unindent();			
			Trace.WriteLine(string.Format("[{2}]: {0} took {1}", Message, Watch.Elapsed.
				TotalMilliseconds, System.DateTime.Now.ToString()));
		}

		#endregion
	}//end class TimeLog

	public class TraceLog : IDisposable
	{
		string _MessageEnd;
		public TraceLog(string msg)
		{
		}

		public TraceLog(string msgStart, string msgEnd)
		{
		}

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion
	}//end class TraceLog
		
	public class FileTimeLog : IDisposable
	{
		Stopwatch Watch = new System.Diagnostics.Stopwatch();
		private string _Message;
		private string _Filename;

		public FileTimeLog(string msg,string filename)
		{	
			_Message = msg;
			_Filename = filename;
			Watch.Start();		
		}

		#region IDisposable Members

		public void Dispose()
		{			
			Watch.Stop();

			// The file is opened in append mode only at Dispose, so it is not held open while the
			// timed code runs.
			using (System.IO.StreamWriter sw = new System.IO.StreamWriter(_Filename,true))
			{
				sw.WriteLine(string.Format("{0} : {1} took {2}", System.DateTime.Now.ToString(), _Message, Watch.Elapsed.TotalMilliseconds));
			}
		}

		#endregion
	}//end class FileTimeLog
}
