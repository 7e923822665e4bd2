/*
 * Exception whose constructor calls an empty static initialization hook.
 */
using System;

namespace App.Exceptions
{
	public partial class InternalException : Exception
	{
		public InternalException()
		{
			InitializeInstance(this);
		}
		internal static void InitializeInstance(object a) { }
	}
}
