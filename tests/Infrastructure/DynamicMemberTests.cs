using System;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using DynamicBinding2;
using DynamicGetMembers;
using DynamicSetMembers;
using Microsoft.CSharp.RuntimeBinder;
using Xunit;
using CSharpBinder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace Tests.Infrastructure
{
	public class DynamicMemberTests
	{
		/// <summary>A dynamic object that answers nothing itself, so its CLR members come from the binders' fallback.</summary>
		public class Plain : DynamicObject
		{
			public string Label { get; set; }
		}

		private static object Get(object target, string name)
		{
			// The C# runtime binder is wrapped in the fallback binder. The context type decides
			// member access, and the one argument info is the receiver.
			var inner = (GetMemberBinder)CSharpBinder.GetMember(CSharpBinderFlags.None, name, typeof(DynamicMemberTests),
				new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) });
			// The call site is built by hand so that the fallback binder, not a compiler-made one,
			// does the binding.
			var site = CallSite<Func<CallSite, object, object>>.Create(new GetMemberFallbackBinder(inner));
			return site.Target(site, target);
		}

		private static void Set(object target, string name, object value)
		{
			// Two argument infos are needed here: the receiver and the assigned value.
			var inner = (SetMemberBinder)CSharpBinder.SetMember(CSharpBinderFlags.None, name, typeof(DynamicMemberTests),
				new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) });
			var site = CallSite<Func<CallSite, object, object, object>>.Create(new SetMemberFallbackBinder(inner));
			site.Target(site, target, value);
		}

		[Fact]
		public void FallbackBindersGetAndSetMembersAndAMissingOneGivesTheErrorValue()
		{
			var plain = new Plain();
			Set(plain, "Label", "first");
			Assert.Equal("first", plain.Label);
			Assert.Equal("first", Get(plain, "Label"));

			dynamic expando = new ExpandoObject();
			expando.Count = 3;
			Assert.Equal(3, Get(expando, "Count"));
			// A missing member yields the shared ErrorResult object instead of throwing.
			Assert.Same(DynamicMemberFallbacks.MemberExpressionVisitor.ErrorResult, Get(expando, "Missing"));
		}

		[Fact]
		public void DynamicMemberNamesComeFromTheObject()
		{
			dynamic expando = new ExpandoObject();
			expando.A = 1;
			expando.B = 2;
			// The cast to object is needed because extension methods cannot be called on a dynamic
			// receiver.
			Assert.Equal(new[] { "A", "B" }, ((object)expando).GetDynamicMemberNames().OrderBy(n => n));
		}
	}
}
