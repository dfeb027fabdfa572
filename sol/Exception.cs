namespace sol
{
	/// <summary>
	/// Exception class for errors of the Sol Manager library
	/// </summary>
	public class Exception: System.Exception
	{
		/// <summary>
		/// Creates the exception with a formatted message
		/// </summary>
		/// <param name="format">Message format string</param>
		/// <param name="args">Format arguments</param>
		public Exception(string format, params object[] args): base(string.Format(format, args)) {}
	}
}
