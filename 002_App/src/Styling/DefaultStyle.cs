/*
 * Defines a copyable label style, a shared instance built once by the static constructor, and
 * helpers that return the Windows Forms default font and the colour blue.
 */
using System;
using System.Windows.Forms;
using Styles2;

namespace Styling
{
	[Serializable]
	public partial class DefaultStyle : LabelElement
	{
		/// <summary>
		/// Typed as object, so callers must cast it to DefaultStyle before use.
		/// </summary>
		public static readonly object Default;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static DefaultStyle()
		{
			Default = new DefaultStyle();
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DefaultStyle(DefaultStyle source) : base(source)
		{
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override object Clone() => new DefaultStyle(this);
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetDefaultFont() => Control.DefaultFont;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetBlueColor() => System.Drawing.Color.Blue;
	}
}
