using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq.Expressions;
using Collections2;

namespace NodeTree2
{
	/// <summary>
	/// The tree side of a node: its parent, its children in order and its siblings. Iterating a
	/// node yields its children.
	/// </summary>
	public abstract partial class Node2
	{
		private List<Node2> children = new List<Node2>();

		public Node2 Parent { get; private set; }

		public Node2 First => children.Count > 0 ? children[0] : null;

		public void Add(Node2 child)
		{
			if (child.Parent != null)
				throw new InvalidOperationException();
			child.Parent = this;
			children.Add(child);
		}

		/// <summary>The next sibling, or null for the last child or a node without a parent.</summary>
		internal Node2 GetNextSibling()
		{
			if (Parent == null)
				return null;
			int index = Parent.children.IndexOf(this);
			return index + 1 < Parent.children.Count ? Parent.children[index + 1] : null;
		}

		public IEnumerator<Node2> GetEnumerator() => children.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		/// <summary>The child at an int key.</summary>
		IKeyedCollection<Node2> IKeyedCollection<Node2>.this[object key] => children[(int)key];

		/// <summary>A node exposes no dynamic members of its own; the binder's fallback decides.</summary>
		DynamicMetaObject IDynamicMetaObjectProvider.GetMetaObject(Expression parameter)
		{
			return new DynamicMetaObject(parameter, BindingRestrictions.GetTypeRestriction(parameter, GetType()), this);
		}

		/// <summary>A copy of the node and its subtree, without a parent.</summary>
		object ICloneable.Clone()
		{
			Node2 copy = (Node2)MemberwiseClone();
			copy.Parent = null;
			copy.children = new List<Node2>();
			foreach (Node2 child in children)
				copy.Add((Node2)((ICloneable)child).Clone());
			return copy;
		}

		/// <summary>An iterator over the origin's later siblings, from the next one to the last.</summary>
		private sealed partial class ThreadProbe
		{
			private Node2 current;
			private int state;
			private readonly int initialThreadId;
			public Node2 origin;
			private Node2 cursor;

			public ThreadProbe(int state)
			{
				this.state = state;
				initialThreadId = GetManagedThreadId(GetCurrentThread());
			}

			IEnumerator<Node2> IEnumerable<Node2>.GetEnumerator()
			{
				if (GetManagedThreadId(GetCurrentThread()) == initialThreadId && state == -2)
				{
					state = 0;
					return this;
				}
				ThreadProbe probe = new ThreadProbe(0);
				probe.origin = origin;
				return probe;
			}

			IEnumerator IEnumerable.GetEnumerator() => ((IEnumerable<Node2>)this).GetEnumerator();

			bool IEnumerator.MoveNext()
			{
				if (state == 0)
					cursor = origin;
				else if (state != 1)
					return false;
				state = -1;
				cursor = cursor.GetNextSibling();
				if (cursor == null)
					return false;
				current = cursor;
				state = 1;
				return true;
			}

			Node2 IEnumerator<Node2>.Current => current;

			object IEnumerator.Current => current;

			void IEnumerator.Reset() => throw new NotSupportedException();

			void IDisposable.Dispose()
			{
			}
		}
	}

	/// <summary>A leaf node holding a value that matchers compare.</summary>
	public class Boundary : Node2
	{
		private readonly object value;

		public Boundary(object value)
		{
			this.value = value;
		}

		public bool Equals(Boundary other) => other != null && Equals(value, other.value);

		public int CompareTo(Boundary other) => Comparer.Default.Compare(value, other?.value);
	}
}
