using System.Dynamic;

namespace DynamicGetMembers
{
	internal partial class GetMemberFallbackBinder
	{
		/// <summary>The binder whose result FallbackGetMember rewrites.</summary>
		private readonly GetMemberBinder wrappedBinder;

		/// <summary>
		/// Takes the name and case rule from innerBinder; a null innerBinder throws
		/// NullReferenceException.
		/// </summary>
		public GetMemberFallbackBinder(GetMemberBinder innerBinder) : base(innerBinder.Name, innerBinder.IgnoreCase)
		{
			wrappedBinder = innerBinder;
		}
	}
}
