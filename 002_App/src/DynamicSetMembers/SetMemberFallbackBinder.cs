/*
 * Resolves a dynamic member write by letting the wrapped binder bind the target with the assigned
 * value as its only argument. It then rewrites that expression with MemberExpressionVisitor and
 * reuses the wrapped binder's restrictions.
 */
using System.Dynamic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using DynamicMemberFallbacks;

namespace DynamicSetMembers
{
	internal partial class SetMemberFallbackBinder : SetMemberBinder
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override DynamicMetaObject FallbackSetMember(DynamicMetaObject target, DynamicMetaObject value, DynamicMetaObject errorSuggestion)
		{
			DynamicMetaObject metaObject = ((DynamicMetaObjectBinder)wrappedBinder).Bind(target, new DynamicMetaObject[] { value });
			MemberExpressionVisitor visitor = new MemberExpressionVisitor();
			Expression expression = visitor.Visit(metaObject.Expression);
			return new DynamicMetaObject(expression, metaObject.Restrictions);
		}
	}
}
