/*
 * Configurable, disposable scorer that rates a ConstructorDirective within an IContext as an int.
 */
namespace Scoring
{
    using System;
    using Configuration3;
    using Directives2;
    using Services.Container;

    public interface IScorer : IConfigurable, IDisposable
    {
        int Score(IContext context, ConstructorDirective directive);
    }
}
