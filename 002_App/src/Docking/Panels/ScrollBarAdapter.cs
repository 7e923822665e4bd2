/*
 * Turns a set of separate controls into one scroll bar. A range control holds the position and its
 * Minimum and Maximum. A step-value control holds the small change. Two button groups move the
 * position by the step value times the scroll step's NumBytes, and also times the thumb value when
 * the check group is checked. Position, bounds, Enabled and Visible are passed through to the
 * range control. Change events from the range and step controls are raised again with this adapter
 * as sender. SetRange, SetValue and SetScrollStep must run before any button click or property
 * access, because the fields are used without null checks.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using App.Scrolling;
using App.Graphing.Formatting;
using ControlGroups;
using Controls2;
using Controls.Numeric;
using Controls.Checkable;
using Visibility;
using ClickableControls;
namespace Docking.Panels {
    	public partial class ScrollBarAdapter : IScrollBar,IRangeValue,IEnableVisible
    	{
    	     /// <summary>
    	     /// Held as object and cast to IScrollBar, IRangeValue and IEnableVisible at different
    	     /// points, so the object given to SetRange must implement all three or a cast throws
    	     /// InvalidCastException.
    	     /// </summary>
    	     private object range;
    	     /// <summary>
    	     /// Cast to IRangeValue for the step size and to IEnableVisible in the Enabled and
    	     /// Visible setters.
    	     /// </summary>
    	     private object stepValue;
    	     /// <summary>
    	     /// Each handler field is invoked only when non-null; this one is cast to
    	     /// ScrollEventHandler, the others to EventHandler.
    	     /// </summary>
    	     private object scrollHandler;
    	     private object valueChangedHandler;
    	     private object rangeChangedHandler;
    	     private object enabledChangedHandler;
    	     private object visibleChangedHandler;
    	     private ControlGroup decrementButton;
    	     private ControlGroup incrementButton;
    	     private CheckGroup checkGroup;
    	     private IRangeValue thumb;
    	     private DataFormatAdapter scrollStep;
    	     /// <summary>
    	     /// Only stored and returned; button stepping never reads it.
    	     /// </summary>
    	     private int largeChange;
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		public  IScrollBar GetRange()
    		{
    				return (IScrollBar)range;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		public void SetRange(IScrollBar a)
    		{
    				// Each call adds a ValueChanged subscription on the object passed in; an
    				// earlier range object keeps the subscription it already had.
    				range=a;
    				((IRangeValue)range).ValueChanged += (EventHandler)OnRangeValueChanged;
    				// Notifies listeners with null EventArgs after the new range is wired.
    				if (rangeChangedHandler != null)
    					((EventHandler)rangeChangedHandler)(this, null);
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		public  ScrollBarAdapter()
    		{
    					          // Only the buttons and check group exist after construction;
    					          // range, step value, scroll step and thumb stay null until their
    					          // setters are called.
    					          SetDecrementButton(new ControlGroup());
    					          GetDecrementButton().Action += OnDecrementClicked;
    					          SetIncrementButton(new ControlGroup());
    					          GetIncrementButton().Action += OnIncrementClicked;
    					          SetCheckGroup(new CheckGroup());
    					          GetCheckGroup().Action += OnCheckChanged;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		private void OnCheckChanged(ICheckable a)
    		{
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		public  ControlGroup GetDecrementButton()
    		{
    				return decrementButton;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		private void SetDecrementButton(ControlGroup a)
    		{
    				decrementButton = a;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		public  ControlGroup GetIncrementButton()
    		{
    				return incrementButton;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		private void SetIncrementButton(ControlGroup a)
    		{
    				incrementButton = a;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		public  CheckGroup GetCheckGroup()
    		{
    				return checkGroup;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		private void SetCheckGroup(CheckGroup a)
    		{
    				checkGroup = a;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		public  IRangeValue GetThumb()
    		{
    				return thumb;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		public void SetThumb(IRangeValue a)
    		{
    				thumb = a;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		public  DataFormatAdapter GetScrollStep()
    		{
    				return scrollStep;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		public void SetScrollStep(DataFormatAdapter a)
    		{
    				scrollStep = a;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		public  IRangeValue GetValue()
    		{
    				return (IRangeValue)stepValue;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		public void SetValue(IRangeValue a)
    		{
    				// Re-raises step changes as this adapter's value-changed event through
    				// OnStepValueChanged.
    				stepValue=a;
    				((IRangeValue)stepValue).ValueChanged += (EventHandler)OnStepValueChanged;
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		private void OnStepValueChanged(object a, EventArgs b)
    		{
    				if (valueChangedHandler != null)
    					((EventHandler)valueChangedHandler)(this, null);
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		private void OnIncrementClicked(IClickable a)
    		{
    				// Unchecked mode steps by value times NumBytes. For example, position 100,
    				// step 2 and NumBytes 4 give 108; if Maximum is 105, the click does nothing
    				// rather than clamping to 105.
    				if (!GetCheckGroup().IsChecked())
    				{
    						if (((IRangeValue)GetRange()).CurrentValue + GetValue().CurrentValue * GetScrollStep().NumBytes > Maximum)
    						{
    								return;
    						}
    						IRangeValue r = (IRangeValue)GetRange();
    						r.CurrentValue = r.CurrentValue + GetValue().CurrentValue * GetScrollStep().NumBytes;
    				}
    				else if (GetCheckGroup().IsChecked() && GetThumb() != null)
    				{
    						if (((IRangeValue)GetRange()).CurrentValue + GetValue().CurrentValue * GetScrollStep().NumBytes * GetThumb().CurrentValue > Maximum)
    						{
    								return;
    						}
    						IRangeValue r1 = (IRangeValue)GetRange();
    						r1.CurrentValue = r1.CurrentValue + GetValue().CurrentValue * GetScrollStep().NumBytes * GetThumb().CurrentValue;
    				}
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		private void OnDecrementClicked(IClickable a)
    		{
    				// Mirrors the increment logic. A step that would land below Minimum is refused
    				// whole, so the position can stop short of Minimum.
    				if (!GetCheckGroup().IsChecked())
    				{
    						if (((IRangeValue)GetRange()).CurrentValue - GetValue().CurrentValue * GetScrollStep().NumBytes < Minimum)
    						{
    								return;
    						}
    						IRangeValue a2 = (IRangeValue)GetRange();
    						a2.CurrentValue = a2.CurrentValue - GetValue().CurrentValue * GetScrollStep().NumBytes;
    				}
    				else if (GetCheckGroup().IsChecked() && GetThumb() != null)
    				{
    						if (((IRangeValue)GetRange()).CurrentValue - GetValue().CurrentValue * GetScrollStep().NumBytes * GetThumb().CurrentValue < Minimum)
    						{
    								return;
    						}
    						IRangeValue a1 = (IRangeValue)GetRange();
    						a1.CurrentValue = a1.CurrentValue - GetValue().CurrentValue * GetScrollStep().NumBytes * GetThumb().CurrentValue;
    				}
    		}
    		[MethodImpl(MethodImplOptions.NoInlining)]
    		private void OnRangeValueChanged(object a, EventArgs b)
    		{
    				// Scroll listeners receive null ScrollEventArgs, so they must not read the
    				// event data.
    				if (scrollHandler != null)
    					((ScrollEventHandler)scrollHandler)(this, null);
    		}
    	    public long Minimum
    	    {
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			get
    			{
    					return ((IScrollBar)range).Minimum;
    			}
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			set
    			{
    					((IScrollBar)range).Minimum=value;
    			}
    		}
    	    public long Maximum
    	    {
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			get
    			{
    					return ((IScrollBar)range).Maximum;
    			}
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			set
    			{
    					((IScrollBar)range).Maximum=value;
    			}
    		}
    	    public int SmallChange
    	    {
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			get
    			{
    					// The step control's long value is cast to int, so values outside int
    					// range are truncated.
    					return (int)((IRangeValue)stepValue).CurrentValue;
    			}
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			set
    			{
    					((IRangeValue)stepValue).CurrentValue=value;
    			}
    		}
    	    public int LargeChange
    	    {
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			get
    			{
    					return largeChange;
    			}
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			set
    			{
    					largeChange=value;
    			}
    		}
    	    public long CurrentValue
    	    {
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			get
    			{
    					// Reads the range field directly, while the setter goes through GetRange;
    					// both reach the same object.
    					return ((IRangeValue)range).CurrentValue;
    			}
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			set
    			{
    					((IRangeValue)GetRange()).CurrentValue=value;
    			}
    		}
    	    public bool Enabled
    	    {
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			get
    			{
    					return ((IEnableVisible)range).Enabled;
    			}
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			set
    			{
    					((IEnableVisible)GetValue()).Enabled=((IEnableVisible)GetRange()).Enabled=value;
    					GetDecrementButton().SetAllEnabled(value);
    					GetIncrementButton().SetAllEnabled(value);
    					if (enabledChangedHandler != null)
    						((EventHandler)enabledChangedHandler)(this, null);
    			}
    		}
    	    public bool Visible
    	    {
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			get
    			{
    					return ((IEnableVisible)range).Visible;
    			}
    			[MethodImpl(MethodImplOptions.NoInlining)]
    			set
    			{
    					((IEnableVisible)GetRange()).Visible=value;
    					GetDecrementButton().SetAllVisible(value);
    					GetIncrementButton().SetAllVisible(value);
    					((IEnableVisible)GetValue()).Visible=value;
    					if (visibleChangedHandler != null)
    						((EventHandler)visibleChangedHandler)(this, null);
    			}
    		}
    	}
    }
