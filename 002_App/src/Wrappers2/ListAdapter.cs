/*
 * Adapts a wrapped axis to the Axis base, forwarding size changes, size reads and indexed reads to
 * it through static casting helpers. The int constructor builds an AxisSelector of that size and
 * hands it to the main constructor, which runs the diagnostics bootstrapper before storing the
 * target.
 */
using Axes;
using Items3;
namespace Wrappers2
{
	public class ListAdapter : Axis
	{
		private readonly object target;
		private bool hexdecimal;
		public bool Hexdecimal
		{
			get { return hexdecimal; }
			set { hexdecimal = value; }
		}
		public ListAdapter(AxisSelector a)
		{
			ResetState();
			target = a;
		}
		/// <summary>
		/// A new axis of the given size, labelled by index (AxisSelector).
		/// </summary>
		public ListAdapter(int size) : this(new AxisSelector(size))
		{
		}
		public AxisWrapper GetTarget()
		{
			return (AxisWrapper)target;
		}
		public int Size
		{
			get { return GetCount(target); }
		}
		/// <summary>
		/// AddItem calls SetSize on the wrapped axis with the given value, and this class's SetSize
		/// forwards to AddItem, so both set the size.
		/// </summary>
		public void AddItem(int a)
		{
			AddToTarget(target, a);
		}
		public void SetSize(int a) => AddItem(a);
		public AxisWrapper Cursor() => GetTarget();
		public string this[int a]
		{
			// The wrapped item is cast to string, so a non-string item throws
			// InvalidCastException.
			get { return (string)GetItem(target, a); }
		}
		public bool IsReadOnly()
		{
			return false;
		}
		internal static void ResetState()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}
		internal static int GetCount(object a)
		{
			return ((AxisWrapper)a).GetSize();
		}
		internal static void AddToTarget(object a, int b)
		{
			((AxisWrapper)a).SetSize(b);
		}
		internal static object GetItem(object a, int b)
		{
			return ((AxisWrapper)a)[b];
		}
	}
}
