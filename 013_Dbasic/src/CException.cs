using System;

namespace Dbasic
{
	/// <summary>
	/// Summary description for CException.
	/// </summary>
	public class CException : System.ApplicationException {
		/// <summary>
		/// Carries only a message, no inner exception.
		/// </summary>
		public CException(string message) : base(message) {}
	} // CException
} // Dbasic
