using BackgroundLayout2;
using Styling.Items;
using Drawing.Anchoring;

namespace Styling3
{
	[global::System.Serializable()]
	public abstract class ContentElement : BackgroundLayout, ILayoutElement, IRenderable, global::System.ICloneable, CellValue
	{
		#region Style properties

		/// <summary>
		/// Keep this default equal to the value tested in ShouldSerializeStyle, or the default
		/// style will be written out when it need not be.
		/// </summary>
		private ButtonStyle mStyle = ButtonStyle.Office2003;
		public virtual ButtonStyle Style
		{
			get{return mStyle;}
			set{mStyle = value;}
		}

		/// <summary>
		/// This method can be used to check if somebody is using the Style property or it is the default value
		/// This method is used by PropertyGrid.DesignerSerializer to decide if they need to serialize the Style property
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeStyle()
		{
			// True only when Style differs from the Office2003 default.
			return (Style != ButtonStyle.Office2003);
		}
		#endregion
		public ContentElement()
		{
		}

		public ContentElement(ContentElement other) : base(other)
		{
			mStyle = other.mStyle;

		}
	}
}
