using FaultBase;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Configuration2
{
	[Serializable]
	public class ConfigurationException : BaseFault
	{
		// Thrown without a message by the binary settings when a file's header or version does not match.
		public ConfigurationException()
		{
			InitializeState();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConfigurationException(string
		a)
			: base(a)
		{
			InitializeState();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConfigurationException(string
		a, Exception
		b)
			: base(a, b)
		{
			InitializeState();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected ConfigurationException(SerializationInfo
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
		internal static bool IsEnabled9() { return true; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsDisabled9() { return false; }
	}
}
