using System.Dynamic;

namespace DynamicSetMembers
{
	internal partial class SetMemberFallbackBinder
	{
		/// <summary>The binder whose result FallbackSetMember rewrites.</summary>
		private readonly SetMemberBinder e2YBN94WmgZ;

		public SetMemberFallbackBinder(SetMemberBinder innerBinder) : base(innerBinder.Name, innerBinder.IgnoreCase)
		{
			e2YBN94WmgZ = innerBinder;
		}
	}
}
