/*
 * Declares one node in a resolution chain, holding the requested Service, its Parent, context,
 * member, constraint, Depth, and optional and cached flags. Narrow builds a node for another
 * service, context and member, and Matches tests a ServiceHolder against this node.
 */
using Services.Container;
using App.Injection.Kernels;
using System;
using System.Collections.Generic;
using App.Settings3;
using Services.Binding;
using Di.Configuration;
namespace Services.Resolution
{
	public interface ResolutionNode
	{
		Type Service
		{
			get;
		}
		ResolutionNode Parent();
		IContext Container();
		MemberEntry Injection();
		Func<ISettingsStore, bool> Constraint
		{
			get;
		}
		ICollection<IMetadataAttribute> Dependencies();
		Stack<ServiceHolder> Ancestors();
		int Depth
		{
			get;
		}
		bool IsOptional
		{
			get;
		}
		void SetOptional(bool optional);
		bool Cached();
		void SetCached(bool cached);
		bool Matches(ServiceHolder holder);
		object ResolveInstance();
		ResolutionNode Narrow(Type service, IContext context, MemberEntry member);
	}
}
