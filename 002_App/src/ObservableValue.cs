/*
 * A property accessor that keeps one value in a field, whatever the cell. When a write changes
 * that value and the cell has a grid, the grid's selection model first handles an event args
 * holding the old and new values. The stored value is then read back from those args, and a change
 * notification follows. Without a grid, the value is simply stored.
 */
using Interaction;using NullAccessors;using GridControls;using Styles2;using CellEvents;using Reflection.Accessors;using System.Reflection;using ValueEvents2;using System;using System.Collections;using System.Collections.Generic;using System.Drawing;using System.Linq;using System.IO;using System.Xml;using System.Windows.Forms;namespace ObservedValues{public class ObservableValue:global::Reflection.Accessors.PropertyAccessor,global::IEventArgs{private object storedValue;public ObservableValue(){}public ObservableValue(object value){storedValue=value;}
/// <summary>
/// IsSameValue treats null and empty string as equal, so storing "" over null returns early with no
/// events. The new value comes from the args through ExtractNewValue, not from the value parameter.
/// </summary>
public object GetValue(CellEvents.CellReference cell){return storedValue;}public void SetValue(CellEvents.CellReference cell,object value){if (IsSameValue(value)){return;}var args=new ValueEvents2.ValueEventArgs(storedValue,value);if (cell.Grid!=null){InvokeHandler(GetSourceValue(cell.Grid),cell,args);}storedValue=ExtractNewValue(args);if (cell.Grid!=null){RaiseValueChanged(GetSourceValue(cell.Grid),cell,System.EventArgs.Empty);}}public bool IsSameValue(object value){if (value==storedValue){return true;}object current=storedValue;if (current==null){current=string.Empty;}if (value==null){value=string.Empty;}return value.Equals(current);}
/// <summary>
/// Each helper casts its argument: the grid to GridBase2, and the selection model to
/// InteractiveItemList. Any other type makes the cast throw InvalidCastException.
/// </summary>
internal static object GetSourceValue(object grid){return ((GridControls.GridBase2)grid).GetSelectionModel();}internal static void InvokeHandler(object target,CellEvents.CellReference cell,object args){((Interaction.InteractiveItemList)target).HandleDragPayload(cell,(ValueEvents2.ValueEventArgs)args);}internal static object ExtractNewValue(object args){return ((ValueEvents2.ValueEventArgs)args).GetFirst();}internal static void RaiseValueChanged(object target,CellEvents.CellReference cell,object args){((Interaction.InteractiveItemList)target).OnValueChanged(cell,(System.EventArgs)args);}}}
