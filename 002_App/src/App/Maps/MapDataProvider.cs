/*
 * Exposes one map's cells as a table addressed in a dump. Each read or write builds a TableAdapter
 * over the caller's EntityContext and this entity and takes matrices from it. Writes clamp the
 * result to Minimum..Maximum, then encode it at base.Address through a writer that the context
 * creates for GetFormat(). The IAddressMap members are explicit one-line forwards to the public
 * methods, so calls through the interface take the same paths. Minimum and Maximum are stored in
 * the MapData held by the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SollaBex.Core.Metadata;
using Addressing;
using Children;
using App.Dumps;
using TuningTables;
using Matrices2;
using Matrices3;
using Diagnostics2;
using Axes;
using ValueEncoding;
using ArrayMatrices;
using Elements2;
using Localization3;

namespace App.Maps
{
	public class MapDataProvider : MapEntity, Mapping.Addresses.IAddressMap
	{
		/// <summary>
		/// Holds the MapChanged subscribers as one combined delegate. It is null until the first
		/// add.
		/// </summary>
		private object state;

		public MapDataProvider(MapData a, DumpBuffer b = null)
					: base(a, b)
		{
			Initialize();
		}

		public double Maximum
		{
			get
			{
				return ((MapData)mapData).Maximum;
			}
			set
			{
				((MapData)mapData).Maximum = value;
			}
		}

		public double Minimum
		{
			get
			{
				return ((MapData)mapData).Minimum;
			}
			set
			{
				((MapData)mapData).Minimum = value;
			}
		}

		public string Label
		{
			get
			{
				// Joins the x-axis size, a format name from StringTable and the y-axis size with
				// no separators. For example, sizes 16 and 8 give "16", then that text, then "8".
				return (string)ConcatThree(ToInt(GetXAxis()), StringTable.GetFormatName(188122), ToInt(GetYAxis()));
			}
		}

		public BoundItem Owner
		{
			get
			{
				// The setter below discards its value, so Owner always mirrors base.Parent. It is
				// null when the parent is not a BoundItem, and SetTarget through the interface
				// changes nothing.
				return ((object)base.Parent as BoundItem);
			}
			set
			{
			}
		}

		/// <summary>
		/// Subtracts the adapter's Original property from the matrix its GetOriginal() method
		/// returns, using MatrixBase's minus operator.
		/// </summary>
		public ArrayMatrix ComputeDifference(EntityContext a)
		{
			TableAdapter context_0 = new TableAdapter(a, this);
			return (ArrayMatrix)ToPlainValue(SubtractValues(GetInvoker(context_0), GetOriginal(context_0)));
		}

		/// <summary>
		/// Same inputs as ComputeDifference, combined with the % operator instead.
		/// </summary>
		public ArrayMatrix ComputeRemainder(EntityContext a)
		{
			TableAdapter context_0 = new TableAdapter(a, this);
			return (ArrayMatrix)ToPlainValue(ModulusValues(GetInvoker(context_0), GetOriginal(context_0)));
		}

		public ArrayMatrix GetValues(EntityContext a)
		{
			TableAdapter context_0 = new TableAdapter(a, this);
			return (ArrayMatrix)ToPlainValue(GetInvoker(context_0));
		}

		/// <summary>
		/// Adds b to the Original matrix and passes the sum through ClampCells with Minimum and
		/// Maximum. It is converted only after that, so the encoder receives the clamped cells.
		/// </summary>
		public void WriteValues(EntityContext a, ArrayMatrix b)
		{
			TableAdapter context_0 = new TableAdapter(a, this);
			MatrixBase num = (MatrixBase)GetOriginal(context_0);
			num = (MatrixBase)AddValues(num, b);
			ApplyRange(num, Minimum, Maximum);
			WriteToAddress(GetFormatted(a, GetFormat()), base.Address, ToPlainValue(num));
		}

		public void WriteScaledValues(EntityContext a, ArrayMatrix b)
		{
			TableAdapter context_0 = new TableAdapter(a, this);
			MatrixBase num = (MatrixBase)GetOriginal(context_0);
			// Differs from WriteValues only here: MatrixBase.AddScaled replaces plain addition.
			num = (MatrixBase)CombineValues(num, b);
			ApplyRange(num, Minimum, Maximum);
			WriteToAddress(GetFormatted(a, GetFormat()), base.Address, ToPlainValue(num));
		}

		/// <summary>
		/// Writes b as given, with no adapter, no combining and no clamp.
		/// </summary>
		public void WriteRaw(EntityContext a, ArrayMatrix b)
		{
			WriteToAddress(GetFormatted(a, GetFormat()), base.Address, b);
		}

		/// <summary>
		/// Re-encodes the Original matrix at base.Address, again with no clamp.
		/// </summary>
		public void WriteOriginal(EntityContext a)
		{
			TableAdapter context_0 = new TableAdapter(a, this);
			MatrixBase original = context_0.Original;
			WriteToAddress(GetFormatted(a, GetFormat()), base.Address, ToPlainValue(original));
		}

		event EventHandler Mapping.Addresses.IAddressMap.MapChanged
		{
			add { state = CombineDelegates(state, value); }
			remove { state = RemoveDelegate(state, value); }
		}

		string Mapping.Addresses.IAddressMap.GetLabel() => Label;

		BoundItem Mapping.Addresses.IAddressMap.GetTarget() => Owner;

		void Mapping.Addresses.IAddressMap.SetTarget(BoundItem target) => Owner = target;

		ArrayMatrix Mapping.Addresses.IAddressMap.Lookup(EntityContext context) => ComputeDifference(context);

		ArrayMatrix Mapping.Addresses.IAddressMap.Resolve(EntityContext context) => ComputeRemainder(context);

		void Mapping.Addresses.IAddressMap.Store(EntityContext context, ArrayMatrix values) => WriteValues(context, values);

		void Mapping.Addresses.IAddressMap.Replace(EntityContext context, ArrayMatrix values) => WriteScaledValues(context, values);

		void Mapping.Addresses.IAddressMap.Remove(EntityContext context, ArrayMatrix values) => WriteRaw(context, values);

		void Mapping.Addresses.IAddressMap.Flush(EntityContext context) => WriteOriginal(context);

		internal static void Initialize()
		{
			Bootstrapper.Initialize();
		}

		internal static bool IsReady()
		{
			return true;
		}

		internal static bool IsPending()
		{
			return false;
		}

		/// <summary>
		/// A non-Delegate argument throws InvalidCastException. Combine with a null state returns
		/// the added handler alone.
		/// </summary>
		internal static object CombineDelegates(object a, object b)
		{
			return global::System.Delegate.Combine((global::System.Delegate)a, (global::System.Delegate)b);
		}

		internal static object RemoveDelegate(object a, object b)
		{
			return global::System.Delegate.Remove((global::System.Delegate)a, (global::System.Delegate)b);
		}

		internal static int ToInt(object a)
		{
			return ((AxisWrapper)a).GetSize();
		}

		internal static object ConcatThree(object a, object b, object c)
		{
			return String.Concat(a, b, c);
		}

		internal static object GetInvoker(object a)
		{
			return ((TableAdapter)a).GetOriginal();
		}

		internal static object GetOriginal(object a)
		{
			return ((TableAdapter)a).Original;
		}

		internal static object SubtractValues(object a, object b)
		{
			return (MatrixBase)a - (MatrixBase)b;
		}

		internal static object ToPlainValue(object a)
		{
			return ((MatrixBase)a).ToArrayMatrix();
		}

		internal static object ModulusValues(object a, object b)
		{
			return (MatrixBase)a % (MatrixBase)b;
		}

		internal static object AddValues(object a, object b)
		{
			return (MatrixBase)a + (MatrixBase)b;
		}

		internal static void ApplyRange(object a, double b, double c)
		{
			MatrixExtensions.ClampCells((MatrixBase)a, b, c);
		}

		internal static object GetFormatted(object a, object b)
		{
			return ((EntityContext)a).CreateTargetWriter((SollaBex.Core.Metadata.DataFormat)b);
		}

		/// <summary>
		/// a must be the MatrixEncoder that GetFormatted obtained from the context. b is the
		/// address written to.
		/// </summary>
		internal static void WriteToAddress(object a, int b, object c)
		{
			((MatrixEncoder)a).WriteMatrix(b, (ArrayMatrix)c);
		}

		internal static object CombineValues(object a, object b)
		{
			return MatrixBase.AddScaled((MatrixBase)a, (MatrixBase)b);
		}
	}
}
