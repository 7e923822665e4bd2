using System.Dynamic;

namespace DynamicSetMembers
{
	internal partial class SetMemberFallbackBinder
	{
		/// <summary>The binder whose result FallbackSetMember rewrites.</summary>
		private readonly SetMemberBinder wrappedBinder;

		/// <summary>
		/// Takes the name and case rule from innerBinder; a null innerBinder throws
		/// NullReferenceException.
		/// </summary>
		public SetMemberFallbackBinder(SetMemberBinder innerBinder) : base(innerBinder.Name, innerBinder.IgnoreCase)
		{
			wrappedBinder = innerBinder;
		}
	}
}
