/*
 * Pairs a check-box control with a label cell's text. Preparing a cell binds the view: BindView
 * places the control by Alignment, reads the check state from the ICheckable page of the grid
 * cell's model, sets the control's style and state, and writes the label into the cell.
 * GetElements yields the control ahead of the base elements.
 */
using System.Collections.Generic;
using App.Checking;
using CellEvents;
using GridControls;
using Layout2;
using TableCells;
using GraphicsScopes;
using Ui.CheckableStyles;
using Drawing.Anchoring;
using Styling.Text;

namespace Presentation.Views {
[System.Serializable]
public partial class ElementView : Styles2.LabelElement {
	public static readonly object PrimaryView;
	public static readonly object AlignedView;
	private CellAlignment alignment;
	private CheckBoxControl control;

	static ElementView() {
		// PrimaryView keeps the default MiddleCenter alignment, while AlignedView sets both
		// control and text to MiddleLeft.
		PrimaryView = new ElementView();
		AlignedView = new ElementView();
		((ElementView) AlignedView).Alignment = CellAlignment.MiddleLeft;
		((TableCell) AlignedView).TextAlignment = CellAlignment.MiddleLeft;
	}

	public CellAlignment Alignment {
		get { return alignment; }
		set { alignment = value; }
	}

	public CheckBoxControl Control {
		get { return control; }
		set { control = value; }
	}

	protected override void PrepareView(CellReference a) {
		base.PrepareView(a);
		BindView(a);
	}

	protected override IEnumerable<CellValue> GetElements() {
		if (Control != null) {
			yield return Control;
		}
		foreach (CellValue element in base.GetElements()) {
			yield return element;
		}
	}

	protected virtual void BindView(CellReference a) {
		Control.AnchorArea = new Margin(Alignment, false);
		ICheckable checkable = (ICheckable) ((PageCaching.PageCache) ((global::Controls.Views.GridCell) a.Element).Model).FindPage(typeof(ICheckable));
		var setting = checkable.GetCheckState(a);
		var range = a.GetCellRange();
		// An enabled cell shows Pressed only while the grid's current position is inside its
		// range, and Normal otherwise; a disabled setting always gives Disabled.
		if (range.ContainsPosition(((GridBase2) a.Grid).CurrentPosition)) {
			Control.Style = setting.Enabled ? ButtonStyle.Pressed : ButtonStyle.Disabled;
		} else {
			Control.Style = setting.Enabled ? ButtonStyle.Normal : ButtonStyle.Disabled;
		}
		Control.CheckBoxState = setting.State;
		((TextCell) Cell).Value = setting.Label;
	}

	public override object Clone() {
		return new ElementView(this);
	}
	public ElementView()
	{
		alignment = CellAlignment.MiddleCenter;
		control = new CheckBoxRendering.CheckBoxGlyph();
	}

	public ElementView(ElementView other) : base(other)
	{
		alignment = other.alignment;
		// The control is cloned, so a copy and its source never share one control.
		control = other.control == null ? null : (CheckBoxControl)other.control.Clone();
	}
}
}
