/*
 * Logger that reports its TraceLevel and logs a message with an exception at a given level.
 */
using System;
using System.Diagnostics;
namespace Logging.Contracts
{
	public interface ILogger
	{
		TraceLevel Level();
		void Log(TraceLevel level, string message, Exception exception);
	}
}
