using System;
using System.Diagnostics;

namespace Utilities
{
	public class ExceptionEventArgs : EventArgs
	{
		private Exception _exc;

		public ExceptionEventArgs(Exception exc)
		{
			_exc = exc;
		}

		/// <summary>
		/// Exception encountered
		/// </summary>
		public Exception Exc
		{
			get { return _exc; }
			set { _exc = value; }
		}
	}

	public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs args);

	public sealed class ExceptionPublisher
	{
		public static event ExceptionEventHandler ExceptionHandler;

		private static void OnException(object sender, Exception exc)
		{
			//notify the handler if it's registered
			if (ExceptionHandler != null)
			{
				ExceptionHandler(sender, new ExceptionEventArgs(exc));
			}
		}

		/// <summary>
		/// Passes an empty message, so Publish writes an empty line to trace before the exception
		/// text.
		/// </summary>
		public static void Publish(object sender, Exception e)
		{
			Publish(sender, e, string.Empty);
		}

		/// <summary>
		/// A null exception does nothing. Each inner exception is traced and raised to subscribers
		/// before the outer one, so handlers see the innermost first.
		/// </summary>
		public static void Publish(object sender, Exception e, string message)
		{
			//is there an exception?
			if (e == null) return;

			if (message != null)
			{
				//trace out the message stack
				Trace.WriteLine(message);
			}
			//trace out the exception
			Trace.WriteLine(e.Message);
			Trace.WriteLine(e.StackTrace);

			//recurse if there's an inner exception
			Publish(sender, e.InnerException);

			//now notify view
			OnException(sender, e);
		}
	}

	public static class TraceHelper
	{
		/// <summary>
		/// Unindent and Flush run after the recursion, so each inner exception is indented one
		/// level deeper than its outer one.
		/// </summary>
		public static void WriteException(Exception e)
		{
			//is there an exception?
			if (e != null)
			{
				//trace out the exception
				Trace.Indent();
				Trace.TraceError("exception");
				Trace.TraceError(DateTime.Now.ToLongTimeString());
				Trace.TraceError(e.Message);
				Trace.TraceError("\n");
				Trace.TraceError(e.StackTrace);
				Trace.TraceError("inner exception: \n");

				//recurse if there's an inner exception
				TraceHelper.WriteException(e.InnerException);
				Trace.Unindent();
				Trace.Flush();
			}
		}
	}
}
