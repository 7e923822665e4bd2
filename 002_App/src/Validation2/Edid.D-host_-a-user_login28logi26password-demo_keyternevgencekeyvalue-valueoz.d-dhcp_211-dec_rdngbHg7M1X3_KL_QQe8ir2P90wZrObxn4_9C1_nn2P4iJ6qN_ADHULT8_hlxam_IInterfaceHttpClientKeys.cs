using FaultBase;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Validation2
{
	[Serializable]
	public class ValidationException : BaseFault
	{
		// Thrown by BinaryStreamCodec for a value type it cannot write or read.
		public ValidationException(Type type)
			: base(type.FullName)
		{
			InitializeState();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ValidationException(string
		a)
			: base(a)
		{
			InitializeState();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ValidationException(string
		a, Exception
		b)
			: base(a, b)
		{
			InitializeState();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected ValidationException(SerializationInfo
		a, StreamingContext
		b)
			: base(a, b)
		{
			InitializeState();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeState()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Concatenate(object a, object b)
		{
			return ((string)a + (string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsEnabled7()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsDisabled7()
		{
			return false;
		}
	}
}
