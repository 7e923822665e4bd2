/*
 * Holds CellValue items and deep-copies them: Clone builds a new list and adds a clone of each
 * item in order. The constructor first calls Diagnostics2.Bootstrapper.Initialize.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace App.Collections2
{
	[Serializable]
	public partial class CloneableList : List<global::Drawing.Anchoring.CellValue>, ICloneable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public object Clone() {
			CloneableList result = new CloneableList();
			foreach (global::Drawing.Anchoring.CellValue item in this)
			{
				result.Add((global::Drawing.Anchoring.CellValue)CloneItem(item));
			}
			return result;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CloneableList() {
			Initialize();
			InitializeInstance(this);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CloneItem(object item) {
			// Each item must implement ICloneable, or the cast throws. A null item makes the Clone
			// call throw.
			return ((ICloneable)item).Clone();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize() {
			Diagnostics2.Bootstrapper.Initialize();
		}
		internal static void InitializeInstance(object a) { }
	}
}
