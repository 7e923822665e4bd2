namespace Directives2
{
	/// <summary>The activation-plan entry for one constructor, which a Scoring.IScorer rates.</summary>
	public class ConstructorDirective : Planning.Directive
	{
	}
}
