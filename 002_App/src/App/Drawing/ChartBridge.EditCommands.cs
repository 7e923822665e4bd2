/*
 * Handlers that act on the rectangular selection of a map grid. Most read the selection bounds
 * from the dispatcher's primary item. They then either compute a matrix over that region or queue
 * an Action through the project session's ExecuteAction with a localized caption, and finally
 * revalidate the selection and redraw the views. Small state objects (LayoutState, PaintState,
 * BoolProbes) hold this instance and the values a queued Action needs when it runs later.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Drawing;

namespace App.Drawing
{
	public partial class ChartBridge: Controllers.IController<App.Graphing.Bindings.MapPresenter>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		void InitializeOverlay (ClickableControls.IClickable a)
		{
			ChartBridge.LayoutState b;
			
			// The state object is filled before the bounds check, but it is only handed to the
			// session if the selection is usable.
			b = new ChartBridge.LayoutState ();
			
			b.agv = this;
			b.ed = new ValueEncoding2.ValueEncoder ((Contexts2.ObjectLink)GetControlledTarget (GetStorage (GetCurrentItem (Parent))),(App.Graphing.Formatting.DataFormatAdapter)GetHostControl (GetParent (GetFirstItem (Parent))));
			b.map = (App.Graphing.Data.PageNavigator)GetOwner (GetFirstItem (Parent));
			App.Graphing.Selections.PointCollection c=(App.Graphing.Selections.PointCollection)GetPrimaryItem (GetDispatcher ());
			b.rect = GetBounds (c);
			// A negative width or height means there is no usable selection, so nothing is queued
			// and nothing is redrawn.
			if (b.rect.Width<0 || b.rect.Height<0)
				return;

			((ProjectWorkspace.ProjectSession)GetNextItem(Parent)).ExecuteAction (
				new Action (b.agw), 
				Localization3.StringTable.GetFormatName(37694), false, false);
			// The redraw comes after ExecuteAction so the views show whatever agw changed.
			this.RedrawViews ();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DetachHandlers()
		{
			// Each control is checked on its own, so one missing control does not stop styles
			// reaching the others.
			bool b=controls[MapViewKeys.ControlKey.MatrixGrid]==null;
			if(!b)
				SetDataSource((object)controls[MapViewKeys.ControlKey.MatrixGrid] as global::MatrixEditor.MatrixGridPanel, (object)SollaBex2.SollaBexLauncher.GetStoresByKind()[Indexing.ResourceIndex.DiffColors] as DiffViewer.DiffColorSettings);
			
			b=controls[MapViewKeys.ControlKey.AddressRuler]==null;
			if(!b)
				ApplyStyle((object)controls[MapViewKeys.ControlKey.AddressRuler] as Charting.AddressRulerControl, (object)SollaBex2.SollaBexLauncher.GetStoresByKind()[Indexing.ResourceIndex.GridColors] as App.Grid5.GridColorScheme);

			b=controls[MapViewKeys.ControlKey.MatrixEditor]==null;
			if(!b)
				Initialize((object)controls[MapViewKeys.ControlKey.MatrixEditor] as App.Graphing.Plotting.MatrixEditor, (object)SollaBex2.SollaBexLauncher.GetStoresByKind()[Indexing.ResourceIndex.GraphStyle] as App.Graphing.Styling.ViewerSettings);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void PaintFrame (ClickableControls.IClickable a)
		{
			ChartBridge.PaintState b;
			
			b = new ChartBridge.PaintState();
			
			b.agx = this;
			
			// The bounds are captured before the IsEnabled check, so they reflect the selection at
			// the moment the handler was invoked.
			Rectangle c=GetBounds (GetPrimaryItem (GetDispatcher ()));
			
			// The wrapper built from the matrix cached under cacheKey is both filled by
			// PaintRegion and read later by agy through PaintState.
			b.m = new App.Graphing.Matrices.MatrixWrapper ((App.Graphing.Matrices.MatrixWrapper)GetElement (cacheKey));
			
			// The obfuscator's always-true check: the paste goes on.
			if (!IsEnabled ())
				return;
			
			GetSession ();
			
			// Arguments are row first, then column. Bounds at X=4, Y=2 with Width=1, Height=0
			// paint one row and two columns, starting at row 2, column 4.
			PaintRegion (b.m, c.Y, c.X, c.Height+1, c.Width+1);
				
			((ProjectWorkspace.ProjectSession)GetNextItem(Parent)).ExecuteAction (
				new Action (b.agy), 
				Localization3.StringTable.GetFormatName(37756), false, false);
			this.ValidateSelection ();
			this.RedrawViews ();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void PaintBackground (ClickableControls.IClickable a)
		{
			Rectangle b=GetBounds (GetPrimaryItem (GetDispatcher ()));
			// The region is cut from the content matrix with the same +1 sizing as PaintFrame and
			// stored as the Background chunk.
			ArrayMatrices.ArrayMatrix c=(ArrayMatrices.ArrayMatrix)ComputeLayout (GetValue (GetContent (cacheKey)), b.Y, b.X, b.Height+1, b.Width+1);
			SetOwner (PasteModes.ChunkKind.Background, c);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void PaintSelection (ClickableControls.IClickable a)
		{
			Rectangle b=GetBounds (GetPrimaryItem (GetDispatcher ()));
			ArrayMatrices.ArrayMatrix d=(ArrayMatrices.ArrayMatrix)ComputeLayout (GetValue (GetContent (cacheKey)), b.Y, b.X, b.Height+1, b.Width+1);
			ArrayMatrices.ArrayMatrix e=(ArrayMatrices.ArrayMatrix)ComputeLayout (GetValue (GetElement (cacheKey)), b.Y, b.X, b.Height+1, b.Width+1);
			// Selection differs from Highlight only in combining the two regions with Remainder
			// instead of Subtract; both then store the count of the result.
			Matrices2.MatrixBase f=(Matrices2.MatrixBase)Remainder (d, e);
			SetOwner (PasteModes.ChunkKind.Selection, GetCount (f));
		}
	
		[MethodImpl(MethodImplOptions.NoInlining)]
		void PaintHighlight (ClickableControls.IClickable a)
		{
			Rectangle b=GetBounds (GetPrimaryItem (GetDispatcher ()));
			ArrayMatrices.ArrayMatrix d=(ArrayMatrices.ArrayMatrix)ComputeLayout (GetValue (GetContent (cacheKey)), b.Y, b.X, b.Height+1, b.Width+1);
			ArrayMatrices.ArrayMatrix e=(ArrayMatrices.ArrayMatrix)ComputeLayout (GetValue (GetElement (cacheKey)), b.Y, b.X, b.Height+1, b.Width+1);
			// This uses the same content and element regions as PaintSelection, so the two chunk
			// kinds always cover the same area.
			Matrices2.MatrixBase f=(Matrices2.MatrixBase)Subtract (d, e);
			SetOwner (PasteModes.ChunkKind.Highlight, GetCount (f));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void ShowTooltip (ClickableControls.IClickable a)
		{
			// When the controlled view is hidden, pending work is flushed and no action is queued.
			bool b = IsVisible (GetControlled (Parent));
			if (!b) {
				FlushPending ();
				return;
			}
				
			string d = (string)FormatText (Localization3.StringTable.GetFormatName(37780), GetMapName(GetOwner(GetFirstItem(Parent))));
			((ProjectWorkspace.ProjectSession)GetNextItem(Parent)).ExecuteAction (
				new Action (QueueRefresh), d, false, false);
			this.ValidateSelection ();
			this.RedrawViews ();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void InvokeWhenReady (Action a)
		{
			// The callback runs only when the chain resolves to a DiffRom; otherwise it is dropped
			// without notice.
			DumpDiffBytes.DiffRom b = GetRoot (GetCurrentState (GetDefaultValue (GetController (GetCurrentItem (Parent))))) as DumpDiffBytes.DiffRom;
			if (b == null)
				return;
			InvokeCallback (a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void AccumulateOffsets ()
		{
			App.Graphing.Selections.PointCollection a = (App.Graphing.Selections.PointCollection)cachedRegion;
			ValueEncoding2.ValueEncoder b = new ValueEncoding2.ValueEncoder ((Contexts2.ObjectLink)GetDefaultValue (GetController (GetCurrentItem (Parent))), (App.Graphing.Formatting.DataFormatAdapter)GetLabel (GetOwner (GetFirstItem (Parent))));
			IEnumerator<Point> e = a.GetEnumerator ();
			try {
				while (MoveNextItem (e)) {
					Point c = e.Current;
					// The offset is recomputed from the owner for every point, so changes to port,
					// size or index between points are picked up.
					int d = GetPort (GetOwner (GetFirstItem (Parent)));
					// This is a row-major address. With port 256, row size 16, index 2 and point
					// (3,1), the result is 256 + (1*16+3)*2 = 294.
					d += (c.Y * GetSize (GetSelectedItem (GetOwner (GetFirstItem (Parent)))) + c.X) * GetIndex (GetLabel (GetOwner (GetFirstItem (Parent))));
					SelectIndex (b, d);
				}
			} finally {
				// The finally block releases the enumerator even if SelectIndex throws partway
				// through the points.
				if (e != null)
					DisposeResource (e);
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		void ApplyFormattedValue (ClickableControls.IClickable a)
		{
			string c;
			ChartBridge.BoolProbes probes;
			probes = new ChartBridge.BoolProbes();
			probes.agz = this;
			if (!IsVisible (GetControlled (Parent))) {
				FlushPending ();
				return;
			}
			// The value is read once and stored in probes, so the caption and the queued action
			// aha use the same number.
			probes.val=(double)GetItems (this.GetTertiaryStyle());
			c = (string)FormatMessage (Localization3.StringTable.GetFormatName(37836), GetMapName(GetOwner(GetFirstItem(Parent))), (object)probes.val);
			((ProjectWorkspace.ProjectSession)GetNextItem(Parent)).ExecuteAction (
				new Action (probes.aha), c, false, false);
			this.ValidateSelection ();
			this.RedrawViews ();
		}
	}
}
