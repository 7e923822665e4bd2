/*
 * Declares an abstract, serializable render element that joins a content-element base class with
 * several rendering, layout, view-data and cloning contracts. It adds no state of its own, and its
 * two constructors pass straight through to the base class.
 */
#pragma warning disable
using System;

namespace Rendering.Core
{
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using System.Drawing.Text;
	using System.Drawing.Imaging;
	using System.Runtime.Serialization.Formatters;
	using System.Security.Cryptography;
	using System.Data.SqlClient;
	using System.Linq.Expressions;
	using System.Xml.Schema;
	using System.Xml.XPath;
	using System.Resources;
	using System.Security.Permissions;
	using System.Xml.Serialization;
	using System.Security.Cryptography.X509Certificates;
	using System.Windows;
	[System.Serializable]
	public abstract class RenderElementBase : global::Styling3.ContentElement, global::Styling.Items.IRenderable, global::ViewModels.ViewData, global::BackgroundLayout2.ILayoutElement, System.ICloneable, global::Drawing.Anchoring.CellValue
	{
		
		
		#region Constructors

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public RenderElementBase () : base()
		{
		}
		/// <summary>
		/// Copy constructor that subclasses such as StyledElement chain to; all copying of
		/// inherited state happens in the base class.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public RenderElementBase (RenderElementBase source) : base (source)
		{
		}
		#endregion Constructors
}
}
#pragma warning restore
