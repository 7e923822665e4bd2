/*
 * A property accessor that holds no value. Reads of the value and of the display name return null,
 * and writes throw. One shared object is built in the static constructor and exposed as Instance.
 */
using CellEvents;using GridControls;using Interaction;using Reflection.Accessors;using Styles2;using System.Reflection;using ValueEvents2;using System;using System.Collections;using System.Collections.Generic;using System.Drawing;using System.Linq;using System.IO;using System.Xml;using System.Windows.Forms;namespace NullAccessors{public class NullPropertyAccessor:global::Reflection.Accessors.PropertyAccessor,global::IEventArgs{public static readonly object Instance;public NullPropertyAccessor(){}
/// <summary>
/// SetValue throws an ApplicationException for every write, with its message taken from the
/// localized string table, so callers must expect the exception.
/// </summary>
public object GetValue(CellEvents.CellReference cell){return null;}public void SetValue(CellEvents.CellReference cell,object value){throw new ApplicationException(Localization3.StringTable.GetFormatName(221262));}public string GetDisplayName(CellEvents.CellReference cell){return null;}static NullPropertyAccessor(){Instance=new NullPropertyAccessor();}}}
