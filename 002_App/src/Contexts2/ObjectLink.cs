/*
 * Pairs two byte buffers, a source and a target, and compares them index by index. Setting either
 * buffer moves this object's change subscription from the old buffer to the new one and raises
 * SourceChanged or TargetChanged, and a later change inside a subscribed buffer raises the same
 * event. The search methods read both buffers through shared static helpers and return -1 when a
 * buffer is unset or nothing is found.
 */
namespace Contexts2
{
	public partial class ObjectLink
	{
		public FileBuffers.BufferedFile GetSource()
		{
			return (FileBuffers.BufferedFile)source;
		}

		public void SetSource(FileBuffers.BufferedFile buffer)
		{
			// The old buffer is unsubscribed first so it stops raising this object's events once
			// replaced; a new delegate for the same method and instance compares equal, so it
			// removes the one added earlier.
			if (source != null)
			{
				RemoveChangedHandler(source, new Events.Arguments.BufferChangedHandler(OnSourceItemChanged));
			}

			source = buffer;

			if (source != null)
			{
				AddChangedHandler(source, new Events.Arguments.BufferChangedHandler(OnSourceItemChanged));
			}

			// The field is null until a handler is added and again after the last one is removed,
			// so this skips raising with no listeners.
			if (sourceChanged != null)
			{
				RaiseChanged(sourceChanged, this, null);
			}
		}

		private void OnSourceItemChanged(object sender, Events2.PositionEventArgs e)
		{
			if (sourceChanged != null)
			{
				RaiseChanged(sourceChanged, this, null);
			}
		}

		public event System.EventHandler SourceChanged
		{
			add
			{
				// Delegate.Combine returns the other operand when one is null, so the first
				// handler added becomes the field's value.
				sourceChanged = CombineHandlers(sourceChanged, value);
			}

			remove
			{
				sourceChanged = RemoveHandler(sourceChanged, value);
			}
		}

		public FileBuffers.BufferedFile GetTarget()
		{
			return (FileBuffers.BufferedFile)target;
		}

		public void SetTarget(FileBuffers.BufferedFile buffer)
		{
			if (target != null)
			{
				RemoveChangedHandler(target, new Events.Arguments.BufferChangedHandler(OnTargetItemChanged));
			}

			target = buffer;
			// Assigning a target enables the link, even when the new target is null; setting the
			// source does not.
			SetEnabled(true);

			if (target != null)
			{
				AddChangedHandler(target, new Events.Arguments.BufferChangedHandler(OnTargetItemChanged));
			}

			if (targetChanged != null)
			{
				RaiseChanged(targetChanged, this, null);
			}
		}

		private void OnTargetItemChanged(object sender, Events2.PositionEventArgs e)
		{
			if (targetChanged != null)
			{
				RaiseChanged(targetChanged, this, null);
			}
		}

		public event System.EventHandler TargetChanged
		{
			add
			{
				targetChanged = CombineHandlers(targetChanged, value);
			}

			remove
			{
				targetChanged = RemoveHandler(targetChanged, value);
			}
		}

		public bool GetEnabled()
		{
			return enabled;
		}

		public void SetEnabled(bool value)
		{
			enabled = value;
		}

		/// <summary>
		/// Returns the first differing index, the shorter length when one buffer is a prefix of the
		/// other, or -1 when both match. Example: a 4-byte source equal to the start of a 6-byte
		/// target gives 4.
		/// </summary>
		public int CountMatchingItems()
		{
			if (GetSource() == null || GetTarget() == null)
			{
				return -1;
			}

			// The shorter length bounds the scan, and a length mismatch counts as a difference at its end.
			int length = System.Math.Min(GetLength(GetSource()), GetLength(GetTarget()));
			for (int index = 0; index < length; index++)
			{
				if (ReadAt(GetSource(), index) != ReadAt(GetTarget(), index))
				{
					return index;
				}
			}

			return GetLength(GetSource()) != GetLength(GetTarget()) ? length : -1;
		}

		/// <summary>
		/// Scans down from the source's last index and returns the highest differing index; only
		/// the source length sets the range.
		/// </summary>
		public int FindLastMatch()
		{
			if (GetSource() == null || GetTarget() == null)
			{
				return -1;
			}

			for (int index = GetLength(GetSource()) - 1; index >= 0; index--)
			{
				if (ReadAt(GetSource(), index) != ReadAt(GetTarget(), index))
				{
					return index;
				}
			}

			return -1;
		}

		/// <summary>
		/// Finds where the next run of differences begins. If start already differs, position first
		/// skips that run. Example: differences at 2-3 and 6, start 2 moves position to 4 and
		/// returns 6; start 1 returns 2.
		/// </summary>
		public int FindFirstMatch(int start)
		{
			if (GetSource() == null || GetTarget() == null)
			{
				return -1;
			}

			int position = start;

			if (ReadAt(GetSource(), start) != ReadAt(GetTarget(), start))
			{
				while (position < GetLength(GetSource()) && ReadAt(GetSource(), position) != ReadAt(GetTarget(), position))
				{
					position++;
				}
			}

			for (int index = position; index < GetLength(GetSource()); index++)
			{
				if (ReadAt(GetSource(), index) != ReadAt(GetTarget(), index))
				{
					return index;
				}
			}

			return -1;
		}

		/// <summary>
		/// Works like FindFirstMatch backwards, returning the highest index of the previous
		/// differing run. Example: differences at 2-3 and 6, start 6 moves position to 5 and
		/// returns 3; if the walk passes 0 the loop is skipped.
		/// </summary>
		public int FindPreviousMatch(int start)
		{
			if (GetSource() == null || GetTarget() == null)
			{
				return -1;
			}

			int position = start;

			if (ReadAt(GetSource(), start) != ReadAt(GetTarget(), start))
			{
				while (position >= 0 && ReadAt(GetSource(), position) != ReadAt(GetTarget(), position))
				{
					position--;
				}
			}

			for (int index = position; index >= 0; index--)
			{
				if (ReadAt(GetSource(), index) != ReadAt(GetTarget(), index))
				{
					return index;
				}
			}

			return -1;
		}

		public bool ContainsItem(int index)
		{
			return ReadAt(GetSource(), index) != ReadAt(GetTarget(), index);
		}

		public Children.EntityContext CreateNode()
		{
			// The as casts give null when a buffer's data is not of the expected type, and that
			// null is passed on.
			Children.EntityContext context = new Children.EntityContext(GetInnerValue(GetSource()) as App.Dumps.DumpBuffer);

			LinkNode(context, GetInnerValue(GetTarget()) as DumpDiffBytes.DiffRom);

			return context;
		}

		public ObjectLink()
		{
			InitializeDependencies();
			InitializeInstance(this);
		}

		internal static object CombineHandlers(object handlers, object handler)
		{
			return System.Delegate.Combine((System.Delegate)handlers, (System.Delegate)handler);
		}

		internal static object RemoveHandler(object handlers, object handler)
		{
			return System.Delegate.Remove((System.Delegate)handlers, (System.Delegate)handler);
		}

		internal static void RemoveChangedHandler(object buffer, object handler)
		{
			((FileBuffers.BufferedFile)buffer).ItemChanged -= (Events.Arguments.BufferChangedHandler)handler;
		}

		internal static void AddChangedHandler(object buffer, object handler)
		{
			((FileBuffers.BufferedFile)buffer).ItemChanged += (Events.Arguments.BufferChangedHandler)handler;
		}

		internal static void RaiseChanged(object handler, object sender, object args)
		{
			((System.EventHandler)handler).Invoke(sender, (System.EventArgs)args);
		}

		/// <summary>
		/// These helpers take object and cast to BufferedFile, so a value of another type throws
		/// InvalidCastException.
		/// </summary>
		internal static byte ReadAt(object buffer, int index)
		{
			return ((FileBuffers.BufferedFile)buffer)[index];
		}

		internal static int GetLength(object buffer)
		{
			return ((FileBuffers.BufferedFile)buffer).GetSize();
		}

		internal static object GetInnerValue(object buffer)
		{
			return ((FileBuffers.BufferedFile)buffer).GetData();
		}

		internal static void LinkNode(object context, object rom)
		{
			((Children.EntityContext)context).SetTarget((DumpDiffBytes.DiffRom)rom);
		}

		internal static void InitializeDependencies()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}

		private object source;
		private object sourceChanged;
		private object target;
		private object targetChanged;
		private bool enabled;
		internal static void InitializeInstance(object a) { }
	}
}
