/*
 * Contract for a control that combines six inherited interfaces with its own settable state: two
 * matrix wrappers, X and Y axes, units, a data formatter, an edit-mode flag, a cursor position and
 * a list of highlighted tree nodes. AxisChanged, MapSelected and ZoomChanged let listeners react
 * to changes instead of polling the properties.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Collections.Generic;
using ColorSchemedViews;
using DragEditableViews;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using KeyedMapViews;
using Contexts;
using Items3;
using MapCallbacks;
using Mapping.Offsets;
using Rendering.Contracts;
using Selection;
public interface ControlEntry : Control2, DraggableControl, IRenderable, IColorScheme, IZoomable, IAxisBound
{
	MatrixWrapper OriginalMatrix { get; set; }
	MatrixWrapper ModifierMatrix { get; set; }
	Axis AxisX { get; set; }
	Axis AxisY { get; set; }
	string MapUnits { get; set; }
	DataFormatAdapter FormatAdapter { get; set; }
	bool EditMode { get; set; }
	/// <summary>
	/// The value range shown; ZoomChanged is raised when the view changes it.
	/// </summary>
	double Minimum { get; set; }
	/// <summary>
	/// Maximum pairs with Minimum above; the interface itself sets no ordering rule between the
	/// two.
	/// </summary>
	double Maximum { get; set; }
	Point CurrentCursorPosition { get; set; }
	List<TreeNodeInfo> HighlightMaps { get; set; }
	event EventHandler AxisChanged;
	event ControlCallback MapSelected;
	event EventHandler ZoomChanged;
}
