using System;

namespace Elvizo.IXNEDEX.Common.Applications.Execution.Runner {
	/// <summary>
	/// Thrown for process flow runner errors
	/// </summary>
	public class ProcessFlowRunnerException : Exception {
		/// <summary>
		/// Default user-defined exception constructor
		/// </summary>
		public ProcessFlowRunnerException() {
		}

		/// <summary>
		/// User-defined exception constructor which initializes the message
		/// </summary>
		/// <param name="message">The message to give the user</param>
		public ProcessFlowRunnerException(string message) : base(message) {
		}

		/// <summary>
		/// User-defined exception constructor which also initializes the inner exception
		/// </summary>
		/// <param name="message">The message to give the user</param>
		/// <param name="innerException">The inner exception that caused this one to occure</param>
		public ProcessFlowRunnerException(string message, Exception innerException) : base(message, innerException) {
		}
	}
}
