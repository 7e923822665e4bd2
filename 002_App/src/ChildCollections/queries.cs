/*
 * Keeps an ordered list of Workflow.Activity children for one owning activity and sets each
 * child's Parent as it enters or leaves the list. Public members forward to small static helpers
 * that cast the object-typed fields back to ArrayList or Activity and call them. Add routes
 * through Insert, so parenting happens in one place. Enumeration wraps the ArrayList enumerator in
 * the nested ChildEnumerator.
 */
using System;
using System.Collections;
using System.Windows.Forms;
namespace ChildCollections{
public class ChildCollection:ICollection,IEnumerable
{public ChildCollection(Workflow.Activity a):base()
{
  // Runs Diagnostics2.Bootstrapper.Initialize on every construction, before the list and parent
  // are assigned.
  PrepareSharedState();
  this.list=new ArrayList();
  this.parent=a;
}
public int Count
{
  get{
return GetItemCount(list);
}
}
public virtual bool Contains(Workflow.Activity a)
{
  return ListContains(((object)list),((object)a));
}
public virtual int IndexOf(Workflow.Activity a)
{
  return ListIndexOf(((object)list),((object)a));
}
public virtual void Add(Workflow.Activity a)
{
  // Appends at index Count through Insert, so with three children the new one lands at index 3 and
  // still gets its Parent set.
  InsertChild(((object)this),((int)Count),((object)a));
}
public virtual void Insert(int a,Workflow.Activity b)
{
  ListInsert(((object)list),((int)a),((object)b));
  // The list insert runs first, so an out-of-range index makes ArrayList throw before Parent is
  // changed.
  SetParent(((object)b),((object)parent));
}

public virtual void Remove(Workflow.Activity a)
{
  ListRemove(((object)list),((object)a));
  // Parent is cleared even when the activity was not in the list, because ArrayList.Remove ignores
  // missing items.
  SetParent(((object)a),((object)null));
}

public virtual Workflow.Activity this[int a]
{
  get{
return ((Workflow.Activity)ListItemAt(((object)list),((int)a)));
}
}
public virtual ChildEnumerator GetEnumerator()
{
  return new ChildEnumerator(((ChildCollection)this));
}
public class ChildEnumerator:IEnumerator
{public ChildEnumerator(ChildCollection a):base()
{
  PrepareEnumeratorState();
  // Walks the live ArrayList, so adding or removing children during enumeration makes MoveNext
  // throw InvalidOperationException.
  enumerator=GetListEnumerator(a.list);
}
public Workflow.Activity CurrentNode()
{
  return ((Workflow.Activity)CurrentItem(enumerator));
}
object IEnumerator.Current
{
  get{
return ((Workflow.Activity)CurrentItem(enumerator));
}
}
public bool MoveNext()
{
  return MoveListNext(enumerator);
}
public void Reset()
{
  ResetListEnumerator(enumerator);
}

internal static void PrepareEnumeratorState(){Diagnostics2.Bootstrapper.Initialize();}
internal static object GetListEnumerator(object a)=>((ArrayList)a).GetEnumerator();
internal static object CurrentItem(object a)=>((IEnumerator)a).Current;
internal static bool MoveListNext(object a)=>((IEnumerator)a).MoveNext();
internal static void ResetListEnumerator(object a)=>((IEnumerator)a).Reset();
private object enumerator;}
public bool IsSynchronized
{
  get{
return IsListSynchronized(((object)list));
}
}
public void CopyTo(Array a,int b)
{
  CopyList(((object)list),((object)a),((int)b));
}
public object SyncRoot
{
  get{
return GetSyncRoot(((object)list));
}
}
IEnumerator IEnumerable.GetEnumerator()
{
  // Returns the same ChildEnumerator as the public GetEnumerator.
  return ((IEnumerator)GetChildEnumerator(((object)this)));
}

internal static void PrepareSharedState(){Diagnostics2.Bootstrapper.Initialize();}
internal static int GetItemCount(object a)=>((ArrayList)a).Count;
internal static bool ListContains(object a,object b)=>((ArrayList)a).Contains(b);
internal static int ListIndexOf(object a,object b)=>((ArrayList)a).IndexOf(b);
internal static void InsertChild(object a,int b,object c)=>((ChildCollection)a).Insert(((int)b),((Workflow.Activity)c));
internal static void ListInsert(object a,int b,object c)=>((ArrayList)a).Insert(b,c);
internal static void SetParent(object a,object b)=>((Workflow.Activity)a).Parent=((Workflow.Activity)b);
internal static void ListRemove(object a,object b)=>((ArrayList)a).Remove(b);
internal static object ListItemAt(object a,int b)=>((ArrayList)a)[b];
internal static bool IsListSynchronized(object a)=>((ArrayList)a).IsSynchronized;
internal static void CopyList(object a,object b,int c)=>((ArrayList)a).CopyTo(((Array)b),((int)c));
internal static object GetSyncRoot(object a)=>((ArrayList)a).SyncRoot;
internal static object GetChildEnumerator(object a)=>((ChildCollection)a).GetEnumerator();

/// <summary>
/// Holds an ArrayList; each helper casts it back.
/// </summary>
private object list;
/// <summary>
/// The owning activity, assigned as Parent to each inserted child.
/// </summary>
private object parent;}}
