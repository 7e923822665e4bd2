namespace Axes
{
	using System.Runtime.CompilerServices;
	using Documents;
	using App.Dumps;
	using AxisDisplay;
	using SollaBex.Core.Metadata;
	using AxisViews;

	/// <summary>
	/// Represents an axis of a curve, map or 3D map.
	/// </summary>
	public abstract class AxisWrapper
	{
#pragma warning disable SA1401 // Fields should be private
		/// <summary>
		/// The metadata instance.
		/// </summary>
		protected object axisData;
#pragma warning restore SA1401 // Fields should be private

		/// <summary>
		/// Gets the display text at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>The display text.</returns>
		public abstract string this[int index]
		{
			// Each derived view supplies its own display text for an index.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		/// <summary>
		/// Gets the size.
		/// </summary>
		/// <returns>
		/// The length.
		/// </returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public int GetSize() => ((AxisData)this.axisData).Size;

		/// <summary>
		/// Sets the size.
		/// </summary>
		/// <param name="size">The length.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public void SetSize(int size) => ((AxisData)this.axisData).Size = size;

		/// <summary>
		/// Gets a value indicating whether this <see cref="AxisWrapper"/> is source dump.
		/// </summary>
		/// <returns>
		///   <c>true</c> if source dump; otherwise, <c>false</c>.
		/// </returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public bool GetIsSourceDump() => ((AxisData)this.axisData).IsSourceDump;

		/// <summary>
		/// Sets a value indicating whether this <see cref="AxisWrapper"/> is source dump.
		/// </summary>
		/// <param name="isSourceDump">
		///   <c>true</c> if source dump; otherwise, <c>false</c>.
		/// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public void SetIsSourceDump(bool isSourceDump) => ((AxisData)this.axisData).IsSourceDump = isSourceDump;

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => ((AxisData)this.axisData).Name;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set => ((AxisData)this.axisData).Name = value;
		}

		/// <summary>
		/// Gets the units.
		/// </summary>
		/// <returns>
		/// The units.
		/// </returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public string GetUnits() => ((AxisData)this.axisData).Units;

		/// <summary>
		/// Sets the units.
		/// </summary>
		/// <param name="units">The units.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public void SetUnits(string units) => ((AxisData)this.axisData).Units = units;

		/// <summary>
		/// Gets the axis data.
		/// </summary>
		/// <returns>The <see cref="AxisData"/> object.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public AxisData GetAxisData() => (AxisData)this.axisData;

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisWrapper"/> class.
		/// </summary>
		/// <param name="data">The metadata.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AxisWrapper(AxisData data)
			: base()
		{
			// The field is typed as object, but every accessor casts it to AxisData. Any other
			// value fails only when a member is first used.
			this.axisData = data;
		}  // AxisWrapper

		/// <summary>
		/// Creates new <see cref="AxisWrapper"/> from the specified metadata.
		/// </summary>
		/// <param name="metadata">The metadata.</param>
		/// <param name="buffer">The dump buffer.</param>
		/// <returns>The <see cref="AxisWrapper"/> object.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static AxisWrapper Create(object metadata, DumpBuffer buffer = null)
		{
			// The checks run in order: a dump source wins even when Columns is set, and a zero
			// column count selects AxisSelector ahead of AxisSeries. The buffer is passed only to
			// AxisValueView; the other views ignore it. A metadata object that is not AxisData
			// throws InvalidCastException.
			if (((AxisData)metadata).IsSourceDump) return new AxisValueView((AxisData)metadata, buffer);
			else if (((AxisData)metadata).Columns == 0) return new AxisSelector((AxisData)metadata);
			else return new AxisSeries((AxisData)metadata);
		}
	}
}
