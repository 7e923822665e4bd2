/*
 * Draws and measures a text value laid out by a per-control StringFormat, on top of
 * TextControlBase, which supplies the value, font, fore color and the flag that picks the brush
 * color. OnDraw and OnMeasureContent reach each piece of state through small static helpers that
 * take plain objects and cast them back to their real types. Each constructor sets the format
 * field: new controls get a fresh StringFormat and copies get a clone of the source's format. The
 * alignment accessors read and write through that same format object.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace TextControls.Styled {
	
	[Serializable()]
	public partial class FormattedTextControl : TextControls.TextControlBase {
		
		/// <summary>
		/// Only the TextFormat setter and the constructors assign this, so it holds a StringFormat
		/// or null.
		/// </summary>
		private object textFormat;
		
		/// <summary>
		/// ExpandableObjectConverter lets a property grid show the StringFormat's own properties as
		/// nested entries.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public virtual StringFormat TextFormat {
			
			get {
				return ((StringFormat)(textFormat));
			}
			
			set {
				textFormat = value;
			}
		}
		
		/// <summary>
		/// The alignment is read from whatever TextFormat is assigned at the moment of the call.
		/// </summary>
		public virtual global::GraphicsScopes.CellAlignment GetDataBinding() {
			return ReadDataBinding(GetTextFormat(this));
		}
		
		/// <summary>
		/// The alignment is handed to GraphicsHelpers together with the current format object, so a
		/// format assigned later is not affected by this call.
		/// </summary>
		public virtual void SetDataBinding(global::GraphicsScopes.CellAlignment alignment) {
			ApplyDataBinding(alignment, GetTextFormat(this));
		}
		
		protected virtual bool ShouldDrawFrame() {
			return false;
		}
		
		protected override void OnDraw(GraphicsScopes.GraphicsScope scope, RectangleF bounds) {
			SolidBrush brush;
			bool hasText;
			// The null test must come first because GetTextLength reads Length on the value. A
			// null or empty Value draws nothing and fetches no brush.
			if (GetBaseValue(this) == null) {
				hasText = false;
			}
			else {
				hasText = (GetTextLength(GetBaseValue(this)) != 0);
			}
			
			if (!hasText) {
				return;
			}
			
			// When the auto-size flag is false, the text is painted in the system GrayText color.
			// Otherwise it is painted in ForeColor. Either brush is obtained through GetBrush on
			// the scope's buffer.
			bool disabled = (this.IsAutoSizeEnabled() == false);
			if (disabled) {
				brush = ((SolidBrush)(GetSolidBrush(GetPaintBrushTarget(scope), KnownToColor(KnownColor.GrayText))));
			}
			else {
				brush = ((SolidBrush)(GetSolidBrush(GetPaintBrushTarget(scope), GetForeColorValue(this))));
			}
			
			DrawTextFormatted(GetPaintGraphicsSource(scope), GetBaseValue(this), GetBaseFont(this), brush, bounds, GetTextFormat(this));
		}
		
		protected override SizeF OnMeasureContent(global::Measuring.MeasureContext context, SizeF available) {
			SizeF size;
			// Only an offered size equal to SizeF.Empty (0 by 0) takes the fixed 5000 by 5000
			// layout area. A size such as 120 by 0 differs from Empty and is passed on as the
			// layout area, and the text is measured against it with the current format.
			bool unbounded = !IsSizeChanged(available, SizeF.Empty);
			if (unbounded) {
				size = MeasureTextFormatted(GetMeasureSource(context), GetBaseValue(this), GetBaseFont(this), new SizeF(5000F, 5000F), GetTextFormat(this));
			}
			else {
				size = MeasureTextFormatted(GetMeasureSource(context), GetBaseValue(this), GetBaseFont(this), available, GetTextFormat(this));
			}
			
			return size;
		}
		
		/// <summary>
		/// Going through the copy constructor gives the clone its own copy of the StringFormat.
		/// </summary>
		public override object Clone() {
			return new FormattedTextControl(this);
		}
		
		internal static void EnsureInitialized4() {
			Diagnostics2.Bootstrapper.Initialize();
		}
		
		internal static object GetDefaultTextFormat() {
			return StringFormat.GenericDefault;
		}
		
		internal static bool IsAlwaysTrue() {
			return true;
		}
		
		internal static bool IsAlwaysFalse() {
			return false;
		}
		
		internal static void SetBaseValue(object target, object newValue) {
			((TextControls.TextControlBase)(target)).Value = ((string)(newValue));
		}
		
		internal static object GetTextFormat(object target) {
			return ((FormattedTextControl)(target)).TextFormat;
		}
		
		internal static object CloneTextFormat(object format) {
			return ((StringFormat)(format)).Clone();
		}
		
		internal static void SetTextFormat(object target, object format) {
			((FormattedTextControl)(target)).TextFormat = ((StringFormat)(format));
		}
		
		internal static global::GraphicsScopes.CellAlignment ReadDataBinding(object format) {
			return Rendering.GraphicsHelpers.GetEdgeFlags(format);
		}
		
		internal static void ApplyDataBinding(global::GraphicsScopes.CellAlignment alignment, object format) {
			Rendering.GraphicsHelpers.ApplyTextAlignment(alignment, format);
		}
		
		internal static object GetBaseValue(object target) {
			return ((TextControls.TextControlBase)(target)).Value;
		}
		
		internal static int GetTextLength(object value) {
			return ((string)(value)).Length;
		}
		
		internal static object GetPaintBrushTarget(object scope) {
			return ((GraphicsScopes.GraphicsScope)(scope)).Buffer();
		}
		
		internal static Color GetForeColorValue(object target) {
			return ((TextControls.TextControlBase)(target)).ForeColor;
		}
		
		/// <summary>
		/// The result is cast to SolidBrush by OnDraw, so GetBrush must return one.
		/// </summary>
		internal static object GetSolidBrush(object cache, Color color) {
			return ((BrushCache.BrushCache2)(cache)).GetBrush(color);
		}
		
		internal static Color KnownToColor(KnownColor color) {
			return Color.FromKnownColor(color);
		}
		
		internal static object GetPaintGraphicsSource(object scope) {
			return ((GraphicsScopes.GraphicsScope)(scope)).Graphics();
		}
		
		internal static object GetBaseFont(object target) {
			return ((TextControls.TextControlBase)(target)).Font;
		}
		
		internal static void DrawTextFormatted(object graphics, object value, object font, object brush, RectangleF bounds, object format) {
			((Graphics)(graphics)).DrawString(((string)(value)), ((Font)(font)), ((Brush)(brush)), bounds, ((StringFormat)(format)));
		}
		
		/// <summary>
		/// SizeF inequality compares both width and height, so the result is false only when both
		/// match.
		/// </summary>
		internal static bool IsSizeChanged(SizeF left, SizeF right) {
			return left != right;
		}
		
		internal static object GetMeasureSource(object context) {
			return ((global::Measuring.MeasureContext)(context)).GetGraphics();
		}
		
		internal static SizeF MeasureTextFormatted(object graphics, object value, object font, SizeF layoutArea, object format) {
			return ((Graphics)(graphics)).MeasureString(((string)(value)), ((Font)(font)), layoutArea, ((StringFormat)(format)));
		}
		/// <summary>
		/// Each new control gets its own StringFormat instead of sharing one, so changing one
		/// control's format leaves the others unchanged.
		/// </summary>
		public FormattedTextControl()
		{
			textFormat = new StringFormat();
		}

		public FormattedTextControl(string text) : this()
		{
			Value = text;
		}

		/// <summary>
		/// The base copy constructor copies the inherited state. The format is cloned through
		/// ICloneable, so later changes to either control's format do not reach the other.
		/// </summary>
		public FormattedTextControl(FormattedTextControl other) : base(other)
		{
			textFormat = other.textFormat == null ? null : ((System.ICloneable)other.textFormat).Clone();
		}
	}
}
