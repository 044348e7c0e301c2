using System;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
	/// <summary>
	/// Error for the monitor; later constructors append key-value details after the message,
	/// separated by two spaces.
	/// </summary>
	public class MonitorException : Exception
	{
		public MonitorException()
		{ }
		public MonitorException(string message) : base(message)
		{ }
		public MonitorException(string message, Exception innerException) : base(message, innerException)
		{ }
		#region for your agile programming care-free needs...
		/// <summary>
		/// A MonitorException created but never thrown has no stack trace of its own, so the
		/// cause's trace is reported instead. That trace points at where the cause was thrown. With
		/// neither a thrown trace nor a cause, this stays null.
		/// </summary>
		public override string StackTrace => (base.StackTrace == null && InnerException != null) ? InnerException.StackTrace : base.StackTrace;
		#endregion
		/// <summary>
		/// used for exceptions w/one key and one value
		/// </summary>
		/// <param name="message"></param>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public MonitorException(string message, string key, object value) : base($"{message}  {key}: {value}")
		{ }
		/// <summary>
		/// <param name="message">message, but no double-quotes, please...</param>
		/// <param name="kvps">key value pairs that form the last part of the message</param>
		/// </summary>
		public MonitorException(string message, Dictionary<string, object> kvps) : base($@"{message}  {kvps.ToLine()}")
		{ }
		/// <summary>
		/// <param name="message">message, but no double-quotes, please...</param>
		/// <param name="kvps">key value pairs that form the last part of the message</param>
		/// <param name="innerException">pass in the inner exception</param>
		/// </summary>
		public MonitorException(string message, Dictionary<string, object> kvps, Exception innerException) : base($@"{message}  {kvps.ToLine()}", innerException)
		{ }
	}
}
