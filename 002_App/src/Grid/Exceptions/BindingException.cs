/*
 * Exception type derived from ProcessingException that can be rebuilt through its serialization
 * constructor, plus a helper returning any exception's Message.
 */
using System;
using System.Runtime.Serialization;
using Exceptions;

namespace Grid.Exceptions
{
	[Serializable]
	public class BindingException : ProcessingException
	{
		protected BindingException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		internal static object GetExceptionMessage(object exception)
		{
			return ((Exception)exception).Message;
		}
	}
}
