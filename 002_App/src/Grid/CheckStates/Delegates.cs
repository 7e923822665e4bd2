/*
 * Declares delegate types only: a getter returning a Windows Forms CheckState for a row object,
 * and event handlers for dialog, edit and status events. It also declares a child selector
 * yielding key-value pairs, invokers taking params object arrays, a deserialization hook and a
 * collection mapper.
 */
namespace Grid.CheckStates
{
    public delegate System.Windows.Forms.CheckState RowCheckStateGetter(object rowObject);
}

namespace Events.Dialog
{
    public delegate void DialogEventHandler(object sender, global::DialogEventArgs e);
}

namespace Collections.Selectors
{
    /// <summary>
    /// Each yielded pair has both key and value typed object, so callers cast both.
    /// </summary>
    public delegate System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<object, object>> ChildSelector(object o);
}

namespace Invocation.Dynamic
{
    public delegate object DynamicInvoker<T>(params object[] args);
}

namespace Ui.Editing
{
    public delegate void EditedEventHandler(object sender, global::ErrorEvents.ExceptionEventArgs e);
}

namespace Serialization.Hooks
{
    public delegate void DeserializationHook(object o, System.Runtime.Serialization.StreamingContext context);
}


namespace Invocation.Targets
{
    public delegate void TargetInvokeHandler(object target, params object[] arguments);
}

namespace Ui.StatusEvents
{
    public delegate void StatusChangedHandler(object sender, global::EventPayloads.ObjectEventArgs e);
}

namespace Collections.Mapping
{
    public delegate global::MappedCollection CollectionMapper(global::App.Sequences.ItemCollection collection);
}

