/*
 * Pairs settable delegates with methods of matching shape: Filter and Matches both map a
 * ResolutionNode to bool, Factory and Resolve an IContext to TypeInfo, and Accessor and ReadValue
 * an IContext to object. Members and the before and after handler collections are get-only, so
 * callers add to them rather than replace them.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Collections;
using App.Settings3;
using Services.Container;
using Services.Resolution;
namespace Data.Binding
{
	public interface TraceSource
	{
		ISettingsStore Store { get; }
		FormatStep Descriptor { get; set; }
		bool IsEnabled { get; set; }
		bool IsSealed { get; }
		Func<ResolutionNode, bool> Filter { get; set; }
		Func<IContext, TypeInfo> Factory { get; set; }
		Func<IContext, object> Accessor { get; set; }
		ICollection<IMetadataAttribute> Members { get; }
		ICollection<Action<IContext, object>> BeforeHandlers { get; }
		ICollection<Action<IContext, object>> AfterHandlers { get; }
		TypeInfo Resolve(IContext p0_);
		object ReadValue(IContext p0_);
		bool Matches(ResolutionNode p0_);
	}
}
