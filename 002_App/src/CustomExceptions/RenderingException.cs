/*
 * Defines the exception for rendering failures, passing its message and optional inner exception
 * to ProcessingException.
 */
using System;
using Exceptions;

namespace CustomExceptions
{
	public class RenderingException : ProcessingException
	{
		public RenderingException(string message) : base(message) {}

		public RenderingException(string message, Exception innerException) : base(message, innerException) {}
	}
}
