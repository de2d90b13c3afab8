using System;

namespace Calvimex.Terminology.Database
{
	/// <summary>
	/// Each constructor only forwards to Exception; pass the causing exception so callers can trace
	/// it through InnerException.
	/// </summary>
	public class UniTermConnectorExecption : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public UniTermConnectorExecption()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Message of the evnet</param>
		public UniTermConnectorExecption(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Message of the evnet</param>
		/// <param name="innerException">Exception that started the event</param>
		public UniTermConnectorExecption(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
