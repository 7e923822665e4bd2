/*
 * Describes one injection target: its type, name, MemberInfo and attributes, plus an optional
 * constraint over ISettingsStore. It also carries optional and default-value flags, and
 * ResolveWithin produces its value from an IContext.
 */
using System;
using System.Reflection;
using App.Settings3;
namespace Services.Binding
{
	public interface MemberEntry : ICustomAttributeProvider
	{
		Type Type
		{
			get;
		}
		string Name
		{
			get;
		}
		MemberInfo Member
		{
			get;
		}
		Func<ISettingsStore, bool> Constraint
		{
			get;
		}
		bool IsOptional
		{
			get;
		}
		bool HasDefaultValue
		{
			get;
		}
		object DefaultValue
		{
			get;
		}
		object ResolveWithin(Services.Container.IContext context);
	}
}
