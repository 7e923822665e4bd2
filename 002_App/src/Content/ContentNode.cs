/*
 * Declares a content item with a settable EntityGuid and a read-only Identity3.DataBlock payload.
 */
using System;
namespace Content
{
	public interface ContentNode
	{
		Guid EntityGuid
		{
			get;
			set;
		}
		Identity3.DataBlock Data
		{
			get;
		}
	}
}
