/*
 * Holds a text value with a font, a fore color and an auto-size flag, and measures and draws that
 * text with GDI+ using the default string layout. Measuring and drawing fetch state through static
 * helpers that take plain objects and cast them. The brush color is chosen from the flag at draw
 * time. The parameterless constructor seeds font and color from the Windows Forms control
 * defaults, and the ShouldSerialize methods compare against those same defaults. The copy
 * constructor assigns each field directly, so a copy refers to the same Font object as its source.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TextControls {
	
	
	
	[Serializable()]
	public partial class TextControlBase
	: global::GraphicsScopes.IDrawable, global::Styling.Text.TextCell, global::Drawing.Anchoring.CellValue, System.ICloneable {
		
		/// <summary>
		/// Starts as Control.DefaultFont and afterwards holds whatever Font was last assigned.
		/// </summary>
		private object font;
		
		private Color foreColor;
		
		private object text;
		
		private bool autoSizeEnabled;
		
		public virtual Font Font {
			
			get {
				return ((Font)(font));
			}
			
			set {
				font = value;
			}
		}
		
		/// <summary>
		/// The component model serializer finds this method by its name. Fonts are compared by
		/// their ToString text, so a distinct Font object with the same description as the default
		/// counts as unchanged and is not persisted.
		/// </summary>
		private bool ShouldSerializeFont() {
			return AreStringsDifferent(GetFont(this).ToString(), GetDefaultFont().ToString());
		}
		
		public virtual Color ForeColor {
			
			get {
				return foreColor;
			}
			
			set {
				foreColor = value;
			}
		}
		
		/// <summary>
		/// Same naming convention as ShouldSerializeFont: the color is persisted only when it
		/// differs from Control.DefaultForeColor.
		/// </summary>
		private bool ShouldSerializeForeColor() {
			return AreColorsDifferent(GetForeColor(this), GetDefaultForeColor());
		}
		
		/// <summary>
		/// DefaultValue(null) marks a null Value as the default for designer serialization.
		/// </summary>
		[DefaultValue(null)]
		public virtual string Value {
			
			get {
				return ((string)(text));
			}
			
			set {
				text = value;
			}
		}
		
		/// <summary>
		/// Besides reporting the flag, its value picks the draw color in OnDraw: true gives
		/// ForeColor and false gives GrayText.
		/// </summary>
		public bool IsAutoSizeEnabled() {
			return autoSizeEnabled;
		}
		
		public void SetAutoSizeEnabled(bool enabled) {
			autoSizeEnabled = enabled;
		}
		
		/// <summary>
		/// When the offered size equals SizeF.Empty, MeasureString runs with no layout area, so the
		/// text is measured on unbounded lines. Any other size, for example 120 by 0, is passed as
		/// the layout area.
		/// </summary>
		protected override SizeF OnMeasureContent(global::Measuring.MeasureContext context, SizeF available) {
			SizeF size;
			bool unbounded = !AreSizesDifferent(available, SizeF.Empty);
			if (unbounded) {
				size = MeasureText(GetMeasureGraphics(context), GetValue(this), GetFont(this));
			}
			else {
				size = MeasureTextWithSize(GetMeasureGraphics(context), GetValue(this), GetFont(this), available);
			}
			
			return size;
		}
		
		/// <summary>
		/// Unlike the formatted subclass, this method does not skip a null or empty Value and
		/// passes no StringFormat to DrawString. The brush is looked up by color through GetBrush
		/// on the scope's buffer.
		/// </summary>
		protected override void OnDraw(GraphicsScopes.GraphicsScope scope, RectangleF bounds) {
			SolidBrush brush;
			bool disabled = (this.IsAutoSizeEnabled() == false);
			if (disabled) {
				brush = ((SolidBrush)(CreateSolidBrush(GetPaintSurface(scope), ToColor(KnownColor.GrayText))));
			}
			else {
				brush = ((SolidBrush)(CreateSolidBrush(GetPaintSurface(scope), GetForeColor(this))));
			}
			
			DrawText(GetPaintGraphics(scope), GetValue(this), GetFont(this), brush, bounds);
		}
		
		/// <summary>
		/// Uses the copy constructor, so the clone shares the source's Font object.
		/// </summary>
		public override object Clone() {
			return new TextControlBase(this);
		}
		
		internal static void EnsureInitialized() {
			Diagnostics2.Bootstrapper.Initialize();
		}
		
		internal static object GetDefaultFont() {
			return System.Windows.Forms.Control.DefaultFont;
		}
		
		internal static Color GetDefaultForeColor() {
			return System.Windows.Forms.Control.DefaultForeColor;
		}
		
		internal static bool AlwaysTrue() {
			return true;
		}
		
		internal static bool AlwaysFalse() {
			return false;
		}
		
		internal static void SetValue(object target, object newValue) {
			((TextControlBase)(target)).Value = ((string)(newValue));
		}
		
		internal static object GetValue(object target) {
			return ((TextControlBase)(target)).Value;
		}
		
		internal static object GetFont(object target) {
			return ((TextControlBase)(target)).Font;
		}
		
		internal static void SetFont(object target, object newFont) {
			((TextControlBase)(target)).Font = ((Font)(newFont));
		}
		
		internal static Color GetForeColor(object target) {
			return ((TextControlBase)(target)).ForeColor;
		}
		
		internal static void SetForeColor(object target, Color color) {
			((TextControlBase)(target)).ForeColor = color;
		}
		
		internal static bool InvokeAutoSizeEnabled(object target) {
			return ((TextControlBase)(target)).IsAutoSizeEnabled();
		}
		
		/// <summary>
		/// Both values are cast to string, so the operator compares the text itself rather than the
		/// references.
		/// </summary>
		internal static bool AreStringsDifferent(object left, object right) {
			return ((string)(left)) != ((string)(right));
		}
		
		internal static bool AreColorsDifferent(Color left, Color right) {
			return left != right;
		}
		
		internal static bool AreSizesDifferent(SizeF left, SizeF right) {
			return left != right;
		}
		
		internal static object GetMeasureGraphics(object context) {
			return ((global::Measuring.MeasureContext)(context)).GetGraphics();
		}
		
		internal static SizeF MeasureTextWithSize(object graphics, object value, object font, SizeF layoutArea) {
			return ((Graphics)(graphics)).MeasureString(((string)(value)), ((Font)(font)), layoutArea);
		}
		
		internal static SizeF MeasureText(object graphics, object value, object font) {
			return ((Graphics)(graphics)).MeasureString(((string)(value)), ((Font)(font)));
		}
		
		internal static object GetPaintSurface(object scope) {
			return ((GraphicsScopes.GraphicsScope)(scope)).Buffer();
		}
		
		internal static object CreateSolidBrush(object cache, Color color) {
			return ((BrushCache.BrushCache2)(cache)).GetBrush(color);
		}
		
		internal static Color ToColor(KnownColor color) {
			return Color.FromKnownColor(color);
		}
		
		internal static object GetPaintGraphics(object scope) {
			return ((GraphicsScopes.GraphicsScope)(scope)).Graphics();
		}
		
		internal static void DrawText(object graphics, object value, object font, object brush, RectangleF bounds) {
			((Graphics)(graphics)).DrawString(((string)(value)), ((Font)(font)), ((Brush)(brush)), bounds);
		}
		/// <summary>
		/// The flag starts true, so new controls draw in ForeColor until SetAutoSizeEnabled(false)
		/// is called.
		/// </summary>
		public TextControlBase()
		{
			font = GetDefaultFont();
			foreColor = GetDefaultForeColor();
			autoSizeEnabled = true;
		}

		/// <summary>
		/// The font is copied by reference, so source and copy share one Font object. The text is
		/// an immutable string, so the copy's Value cannot change through the source.
		/// </summary>
		public TextControlBase(TextControlBase other) : base(other)
		{
			font = other.font;
			foreColor = other.foreColor;
			text = other.text;
			autoSizeEnabled = other.autoSizeEnabled;
		}
	}
}
