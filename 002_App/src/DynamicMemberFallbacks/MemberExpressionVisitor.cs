using System.Linq.Expressions;

namespace DynamicMemberFallbacks
{
	/// <summary>
	/// Rewrites a binder's result so that a member the target lacks yields ErrorResult instead of
	/// the binder's throw (used by the Get/SetMember fallback binders).
	/// </summary>
	internal class MemberExpressionVisitor : ExpressionVisitor
	{
		internal static readonly object ErrorResult = new object();

		protected override Expression VisitConditional(ConditionalExpression node)
		{
			// The binder's "member not found" branch is a throw; it becomes the error value.
			if (node.IfFalse.NodeType == ExpressionType.Throw)
				return Expression.Condition(node.Test, node.IfTrue, Expression.Constant(ErrorResult));
			return base.VisitConditional(node);
		}
	}
}
