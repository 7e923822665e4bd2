/*
 * A WindowsFormsHost that places a DockableForm inside an AvalonDock layout item. Documents cannot
 * close or float and start maximized. For other panels, closing is turned into hiding, and the
 * form's visibility follows the anchorable. Pane minimum sizes are set now and set again whenever
 * the item moves to another parent.
 */
using System.ComponentModel;
using System.Windows.Forms.Integration;
using Xceed.Wpf.AvalonDock.Layout;

namespace FentaNia
{
	internal class PanelHolder : WindowsFormsHost
	{
		private readonly DockableForm _child;
		private readonly LayoutContent _layoutContent;

		public DockableForm Child
		{
			get { return _child; }
		}

		public LayoutContent LayoutContent
		{
			get { return _layoutContent; }
		}

		public PanelHolder(DockableForm toHost, LayoutContent layoutContent, bool isDocument)
		{
			// The host is briefly placed in a throwaway ElementHost and created, then detached,
			// before the form is assigned.
			using (var elementHost = new ElementHost())
			{
				elementHost.Child = this;
				elementHost.CreateControl();
				elementHost.Child = null;
			}
			_child = toHost;
			_child.HwndHost = this;
			_layoutContent = layoutContent;
			base.Child = toHost;
			_layoutContent.Title = _child.Text;
			_layoutContent.CanClose = !isDocument;
			_layoutContent.CanFloat = !isDocument;

			if (isDocument)
			{
				_layoutContent.IsMaximized = true;
			}
			else
			{
				// Cancelling the close and hiding instead keeps the anchorable in the layout, so
				// it can be shown again later.
				_layoutContent.Closing += (g, e) =>
				{
					e.Cancel = true;
					((LayoutAnchorable)g).Hide(true);
				};

				_layoutContent.PropertyChanged += LayoutContentOnPropertyChanged;

				_child.Holder = (LayoutAnchorable)layoutContent;
			}

			var anchorable = layoutContent as LayoutAnchorable;
			if (anchorable != null)
			{
				anchorable.AutoHideMinHeight = anchorable.AutoHideMinWidth = 200;
			}

			FixParent();
		}

		/// <summary>
		/// Sets a 100-unit minimum on the enclosing anchorable pane, if there is one.
		/// </summary>
		private void FixParent()
		{
			var parent = _layoutContent.Parent as LayoutAnchorablePane;
			if (parent != null)
			{
				parent.DockMinHeight = parent.DockMinWidth = 100;
			}
		}

		private void LayoutContentOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Parent")
			{
				FixParent();
			}

			// Mirrors the anchorable's IsVisible onto the hosted WinForms child.
			if (e.PropertyName == "IsVisible")
			{
				var lc = (LayoutAnchorable)sender;
				((WindowsFormsHost)lc.Content).Child.Visible = ((LayoutAnchorable)sender).IsVisible;
			}
		}
	}
}
