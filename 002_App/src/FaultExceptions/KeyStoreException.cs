/*
 * Exception for key store failures that can carry an ErrorInfoHolder. Only the two constructors
 * that take a SourceHandle fill that holder. The message-only, inner-exception and serialization
 * constructors leave errorInfo unset, so ErrorInfo then returns null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace FaultExceptions
{
	[Serializable]
	internal sealed class KeyStoreException : Exception
	{
		private object errorInfo;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal KeyStoreException(string message) : base(message)
		{
		}

		/// <summary>
		/// Restores only the base Exception state, so a deserialized instance also reports null
		/// from ErrorInfo.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal KeyStoreException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal KeyStoreException(string message, Exception innerException) : base(message, innerException)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal KeyStoreException(ErrorContext result, SourceHandle mexp, string message) : base(message)
		{
			errorInfo = new ErrorInfoHolder(result, mexp);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal KeyStoreException(SourceHandle mexp, string message) : base(message)
		{
			errorInfo = new ErrorInfoHolder(mexp);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ErrorInfoHolder ErrorInfo()
		{
			return (ErrorInfoHolder)errorInfo;
		}
	}
}
