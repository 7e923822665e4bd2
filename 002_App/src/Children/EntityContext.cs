/*
 * Wraps a dump buffer as the source and an optional diff as the target, and hands out
 * format-driven readers over either one and a writer over the target. The source is fixed at
 * construction, while SetTarget can replace the target at any time, so SetTarget must run before
 * CreateTargetWriter or that call throws. Index and Offset expose position state through private
 * setters, and the remaining position queries return constants whatever their argument.
 */
using System.Runtime.CompilerServices;
using App.Dumps;
using BinaryDataReading;
using Buffers.Bytes;
using DumpDiffBytes;
using ValueEncoding;

namespace Children
{
	public sealed partial class EntityContext
	{
		#region Fields

		/// <summary>
		/// Held as object and cast to ByteBuffer only when a view is made, so an
		/// InvalidCastException follows at that point if the stored buffer is not one.
		/// </summary>
		private readonly object source;
		/// <summary>
		/// Null until SetTarget runs, and CreateTargetWriter is the only member here that checks
		/// for that.
		/// </summary>
		private object target;
		private int index;
		private int offset;

		#endregion

		#region Instance Constructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EntityContext(DumpBuffer a)
		{
			InitializeInstance(this);
			source = a;
		}

		#endregion


		#region Views

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetTarget(DiffRom a)
		{
			this.target = a;
		}

		/// <summary>
		/// Creates a new datatable loader given the data format
		/// </summary>
		/// <param name="a"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataFormatSequence CreateSourceView(SollaBex.Core.Metadata.DataFormat a)
		{ return new DataFormatSequence((ByteBuffer)source, a); }

		/// <summary>
		/// Creates a new datatable loader given the data format
		/// </summary>
		/// <param name="a"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataFormatSequence CreateTargetView(SollaBex.Core.Metadata.DataFormat a)
		{ return new DataFormatSequence((ByteBuffer)target, a); }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MatrixEncoder CreateTargetWriter(SollaBex.Core.Metadata.DataFormat a)
		{
			if(target == null)
				throw new System.InvalidOperationException("You must apply a thing");
            
			return new MatrixEncoder((ByteBuffer)target, a);
		}

		#endregion

		#region Position

		public int Index
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return index; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set { index = value; }
		}

		public int Offset
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return offset; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set { offset = value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetFixedZero(int a) { return 0; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetFixedCount(int a) { return 0; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CanHandle(int a) { return false; }

		#endregion

		internal static void InitializeInstance(object a) { }
	}
}
