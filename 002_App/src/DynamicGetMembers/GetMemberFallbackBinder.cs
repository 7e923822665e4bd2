/*
 * Resolves a dynamic member read by letting the wrapped binder bind it with no arguments. It then
 * rewrites the resulting expression with MemberExpressionVisitor and keeps the wrapped binder's
 * restrictions.
 */
using System.Dynamic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using DynamicMemberFallbacks;

namespace DynamicGetMembers
{
	internal partial class GetMemberFallbackBinder : GetMemberBinder
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override DynamicMetaObject FallbackGetMember(DynamicMetaObject target, DynamicMetaObject errorSuggestion)
		{
			DynamicMetaObject metaObject = ((DynamicMetaObjectBinder)wrappedBinder).Bind(target, new DynamicMetaObject[0]);
			MemberExpressionVisitor visitor = new MemberExpressionVisitor();
			Expression expression = visitor.Visit(metaObject.Expression);
			return new DynamicMetaObject(expression, metaObject.Restrictions);
		}
	}
}
