/*
 * Extends a label element with its own list of child cell values. GetElements yields the base
 * class's elements first and then every item in that list. Copying goes through the copy
 * constructor, which clones the other group's list instead of reusing the same list reference.
 */
using Drawing.Anchoring;using System.Reflection;using Styles2;using System;using System.Collections;using System.Collections.Generic;using System.Drawing;using System.Linq;using System.IO;using System.Xml;using System.Windows.Forms;using App.Collections2;namespace ElementTree{[Serializable] public partial class ElementGroup:Styles2.LabelElement{private object parentList;public App.Collections2.CloneableList GetParent(){return (App.Collections2.CloneableList)parentList;}protected override System.Collections.Generic.IEnumerable<global::Drawing.Anchoring.CellValue>GetElements(){foreach (var element in base.GetElements())yield return element;foreach (var element in GetParent())yield return element;}
/// <summary>
/// Delegates to the copy constructor, so a clone gets both the base-class copy and its own clone of
/// the child list.
/// </summary>
public override object Clone(){return new ElementGroup(this);}
/// <summary>
/// Starts with an empty list, because GetElements enumerates it with no null check.
/// </summary>
public ElementGroup(){parentList=new App.Collections2.CloneableList();}
public ElementGroup(ElementGroup other):base(other){parentList=((App.Collections2.CloneableList)other.parentList).Clone();}}}
