using System;
using DynamicBinding;

namespace BindingErrors
{
public partial class BindingException
{
    /// <summary>A member of the path could not be read or written on this argument.</summary>
    public BindingException(MemberBinder binder, object argument, Exception innerException)
        : base(innerException == null ? null : innerException.Message, innerException)
    {
        this.binder = binder;
        this.argument = argument;
    }
}
}
