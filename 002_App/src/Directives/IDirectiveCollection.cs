/*
 * Collection of Directive objects tied to a Type. Add puts in directives, and queries go by
 * directive type: Contains checks for presence, Get returns one, and GetAll returns a sequence.
 */
namespace Directives
{
    using System;
    using System.Collections.Generic;
    using Planning;

    public interface IDirectiveCollection
    {
        Type Type { get; }

        void Add(Directive directive);

        bool Contains<TDirective>() where TDirective : Directive;

        TDirective Get<TDirective>() where TDirective : Directive;

        IEnumerable<TDirective> GetAll<TDirective>() where TDirective : Directive;
    }
}
