/*
 * Gives grid-cell components one virtual hook for each mouse, keyboard, click, drag-and-drop,
 * validation, lifecycle, selection, value, size and visibility event. Each hook receives a
 * reference to the cell involved together with the event arguments. Every hook here is empty and
 * CanProcessEvent returns true, so a subclass overrides only the events it needs. The type derives
 * from ComponentBase, so its subclasses can be passed to ModelViewBinding.Subscribe and found by
 * FindBinding. The constructor runs the diagnostics bootstrapper before the instance is otherwise
 * used.
 */
using System;
using System.Runtime.CompilerServices;

namespace GridBase
{
	public abstract partial class InteractiveControlBase : global::Controls.Events.ComponentBase
	{
		/// <summary>
		/// Mouse hooks take WinForms MouseEventArgs, which hold the button and position; the base
		/// version ignores them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnMouseDown(CellEvents.CellReference cell, System.Windows.Forms.MouseEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnMouseUp(CellEvents.CellReference cell, System.Windows.Forms.MouseEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnMouseMove(CellEvents.CellReference cell, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Enter and leave hooks receive plain EventArgs, so no pointer position reaches them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnMouseEnter(CellEvents.CellReference cell, System.EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnMouseLeave(CellEvents.CellReference cell, System.EventArgs e)
		{
		}

		/// <summary>
		/// Key hooks split into down, up and press; only OnKeyPress receives KeyPressEventArgs,
		/// which carry the typed character, while the other two receive the key data.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnKeyUp(CellEvents.CellReference cell, System.Windows.Forms.KeyEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnKeyDown(CellEvents.CellReference cell, System.Windows.Forms.KeyEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnKeyPress(CellEvents.CellReference cell, System.Windows.Forms.KeyPressEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnDoubleClick(CellEvents.CellReference cell, System.EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnClick(CellEvents.CellReference cell, System.EventArgs e)
		{
		}

		/// <summary>
		/// Receives CancelEventArgs, so an override can set Cancel to refuse the input; the base
		/// version leaves Cancel untouched.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnValidatingInput(CellEvents.CellReference cell, System.ComponentModel.CancelEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnLoaded(CellEvents.CellReference cell, System.EventArgs e)
		{
		}

		/// <summary>
		/// Also receives CancelEventArgs, so an override can cancel the close; the base version
		/// does not.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnClosingRequested(CellEvents.CellReference cell, System.ComponentModel.CancelEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnActivated(CellEvents.CellReference cell, System.EventArgs e)
		{
		}

		/// <summary>
		/// The only hook that receives ValueEventArgs instead of a standard event-args type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnDataBound(CellEvents.CellReference cell, ValueEvents2.ValueEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnValueChanged(CellEvents.CellReference cell, System.EventArgs e)
		{
		}

		/// <summary>
		/// CancelEventArgs lets an override stop the selection change; the base version does
		/// nothing with it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnSelectionChanging(CellEvents.CellReference cell, System.ComponentModel.CancelEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnResized(CellEvents.CellReference cell, System.EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnVisibleChanged(CellEvents.CellReference cell, System.EventArgs e)
		{
		}

		/// <summary>
		/// Defaults to true, so every event is accepted unless a subclass overrides this hook.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool CanProcessEvent(CellEvents.CellReference cell, System.EventArgs e)
		{
			return true;
		}

		/// <summary>
		/// The drop, enter and over hooks receive WinForms DragEventArgs; the base versions change
		/// nothing on them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnDragDrop(CellEvents.CellReference cell, System.Windows.Forms.DragEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnDragEnter(CellEvents.CellReference cell, System.Windows.Forms.DragEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnDragLeave(CellEvents.CellReference cell, System.EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnDragOver(CellEvents.CellReference cell, System.Windows.Forms.DragEventArgs e)
		{
		}

		/// <summary>
		/// Receives GiveFeedbackEventArgs during a drag; the base version leaves the cursor
		/// feedback as it is.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnGiveFeedback(CellEvents.CellReference cell, System.Windows.Forms.GiveFeedbackEventArgs e)
		{
		}

		/// <summary>
		/// Protected because the class is abstract, so it runs only as part of building a subclass
		/// instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected InteractiveControlBase()
		{
			// The bootstrapper runs before any subclass constructor body, so subclasses start
			// after initialization has happened.
			InitializeRuntime();
			InitializeInstance(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}
		internal static void InitializeInstance(object a) { }
	}
}
