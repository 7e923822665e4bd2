/*
 * A WinForms control that hosts an AvalonDock docking manager through an ElementHost and fills it
 * with DockableForm panels. Initialize restores the host's saved layout string, or the default
 * layout from settings when that string is blank. During deserialization a callback maps each
 * saved ContentId to a known form and closes entries it cannot map. Forms not placed by the layout
 * are then added at their DefaultPosition. A five-second timer serializes the layout and writes it
 * back to the host whenever it has changed. DockableForm sends its title and visibility changes to
 * the LayoutAnchorable that holds it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Layout.Serialization;
using Xceed.Wpf.AvalonDock.Themes;
using SollaBex.DarkAero;

namespace FentaNia
{
	/// <summary>
	/// Supplies the forms keyed by ContentId, the layout string that Initialize reads and the timer
	/// writes, and the control shown as the central document.
	/// </summary>
	public interface IDockableContentHost
	{
		IDictionary<string, DockableForm> GetAllDockableForms();
		string SerializedLayoutString { get; set; }
		System.Windows.Forms.Control Document { get; }
	}

	/// <summary>
	/// Each value equals an AvalonDock show strategy, so Initialize can cast it straight to
	/// AnchorableShowStrategy.
	/// </summary>
	public enum PreferredDock
	{
		Left = AnchorableShowStrategy.Left,
		Right = AnchorableShowStrategy.Right,
		Top = AnchorableShowStrategy.Top,
		Bottom = AnchorableShowStrategy.Bottom
	}

	public class DefaultPosition
	{
		public PreferredDock PreferredDock { get; set; }
		public bool AutoHidden { get; set; }
		public int Size { get; set; }

		/// <summary>
		/// By default a panel docks at the bottom, is auto-hidden and is 200 units in size.
		/// </summary>
		public DefaultPosition()
		{
			Size = 200;
			AutoHidden = true;
			PreferredDock = PreferredDock.Bottom;
		}
	}

	[System.ComponentModel.ToolboxItem(true)]
	public class DockingArea : System.Windows.Forms.Control
	{
		private readonly DockingManager _dockingManager = new MagicManager();
		private IDockableContentHost _dockableContentHost;
		private readonly XmlLayoutSerializer _layoutSerializer;
		/// <summary>
		/// The layout last written to the host, so an unchanged layout is not written again.
		/// </summary>
		private string _oldLayout;
		private System.Windows.Forms.Timer _timer;

		public DockingManager Avalon
		{
			get
			{
				return _dockingManager;
			}
		}


		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			_timer.Dispose();
		}

		const string DocumentContentId = "document";

		private readonly ElementHost _dockingManagerHost;

		public DockingArea()
		{
			// The timer runs from construction, but each tick returns early until Initialize has
			// set the host.
			_timer = new System.Windows.Forms.Timer { Interval = 5000, Enabled = true };
			_timer.Start();
			_timer.Tick += _timer_Tick;

			// The child stays null until Initialize has built the layout.
			_dockingManagerHost = new ElementHost { Dock = System.Windows.Forms.DockStyle.Fill, Child = null };
			this.Controls.Add(_dockingManagerHost);
			


			_layoutSerializer = new XmlLayoutSerializer(_dockingManager);
		}

		/// <summary>
		/// For example, after the user drags a pane, the next tick serializes a string that differs
		/// from _oldLayout and stores it both there and on the host.
		/// </summary>
		private void _timer_Tick(object sender, EventArgs eventArgs)
		{
			if (_dockableContentHost == null)
				return;

			var currentLayout = GetLayoutString();
			if (_oldLayout != currentLayout)
			{
				_oldLayout = _dockableContentHost.SerializedLayoutString = currentLayout;
			}
		}

		private string GetLayoutString()
		{
			// A fresh serializer is used so the restore callback attached to _layoutSerializer
			// plays no part in saving.
			var xmlSerializer = new XmlLayoutSerializer(_dockingManager);
			using (var sw = new StringWriter())
			{
				xmlSerializer.Serialize(sw);
				return sw.ToString();
			}
		}



		public void Initialize(IDockableContentHost host)
		{
			this._dockableContentHost = host;
			var xmlSerializer = this._layoutSerializer;

			IDictionary<string, DockableForm> allKnownEntities = host.GetAllDockableForms();

			if (String.IsNullOrWhiteSpace(host.SerializedLayoutString))
			{
				host.SerializedLayoutString = Properties.Settings.Default.DefaultLayout;
			}

			// Records the forms the saved layout placed, so the loop below adds only the rest.
			var processedEntities = new List<DockableForm>();

			_dockingManager.Theme = new DarkAeroTheme();

			xmlSerializer.LayoutSerializationCallback += (_, args) =>
				{
					// The "document" entry gets the host's control wrapped as a non-closable,
					// maximized document.
					if (args.Model.ContentId == DocumentContentId)
					{
						args.Content = new PanelHolder(new DocumentWrapper(_dockableContentHost.Document), args.Model, true);
						return;
					}

					DockableForm dockableEntity;
					if (!allKnownEntities.TryGetValue(args.Model.ContentId, out dockableEntity))
					{
						// Closing the model drops saved entries that have no matching form.
						args.Model.Close();
						return;
					}

					processedEntities.Add(dockableEntity);

					dockableEntity.Holder = (LayoutAnchorable)args.Model;
					args.Content = new PanelHolder(dockableEntity, args.Model, false);
				};

			if (host.SerializedLayoutString != null)
			{
				xmlSerializer.Deserialize(new StringReader(host.SerializedLayoutString));
			}

			// For example, if the host knows A, B and C and the layout held only A, then B and C
			// are added here.
			foreach (var dockableForm in allKnownEntities.Values.Except(processedEntities))
			{
				var w = new LayoutAnchorable() { ContentId = dockableForm.ContentId };
				var newdock = w;

				newdock.Content = new PanelHolder(dockableForm, newdock, false);
				newdock.AddToLayout(_dockingManager, (AnchorableShowStrategy)(byte)dockableForm.DefaultPosition.PreferredDock);

				// The default size is applied only when the new anchorable ends up in an
				// anchorable pane; the same value sets both height and width.
				LayoutAnchorablePane layoutAnchorablePane = newdock.Parent as LayoutAnchorablePane;
				if (layoutAnchorablePane != null)
				{
					layoutAnchorablePane.DockHeight = layoutAnchorablePane.DockWidth = new GridLength(dockableForm.DefaultPosition.Size);
				}

				// Auto-hide is toggled only when the panel is not already auto-hidden and its
				// default asks for it.
				if (!newdock.IsAutoHidden && dockableForm.DefaultPosition.AutoHidden)
				{
					newdock.ToggleAutoHide();
				}
			}

			this._dockingManagerHost.Child = _dockingManager;

			this._dockingManager.DocumentContextMenu = null;
		}
	}

	public class DockableForm : System.Windows.Forms.UserControl
	{
		bool _skipOVC;
		internal LayoutAnchorable Holder {get; set; }
		internal System.Windows.Interop.HwndHost HwndHost {get; set; }

		/// <summary>
		/// Keeps the dock tab title in step with the form's Text once it has a holder.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);

			if (null == this.Holder)
				return;
			this.Holder.Title = this.Text;
		}
		/// <summary>
		/// Clearing and then setting IsActive and IsSelected raises a change even when they are
		/// already true, so an auto-hidden panel is brought forward.
		/// </summary>
		public virtual void Activate()
		{
			this.Show();
			if (this.Holder != null && this.Holder.IsAutoHidden)
			{
				this.Holder.IsActive = Holder.IsSelected = false;
				this.Holder.IsActive = Holder.IsSelected = true;
			}
		}

		/// <summary>
		/// Once the form is docked, showing and hiding act on its anchorable rather than only on
		/// the WinForms control.
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			if (this.Holder == null)
				base.SetVisibleCore(value);
			else
			{
				if (value)
					this.Holder.Show();
				else
					this.Holder.Hide(true);
			}
		}

		public DockableForm(string contentId)
			: this()
		{
			ContentId = contentId;
			this.DefaultPosition = new DefaultPosition();

			this.BackColor = Color.FromArgb(-15527931);
			this.ForeColor = Color.FromArgb(-406896);
		}

		DockableForm()
		{
			
		}

		public string ContentId { get; private set; }
		public DefaultPosition DefaultPosition { get; set; }
		
		/// <summary>
		/// Reports no minimum size and ignores any assigned value, so the form places no size limit
		/// on its dock pane.
		/// </summary>
		public override System.Drawing.Size MinimumSize
		{
			get { return System.Drawing.Size.Empty; }
			set {  }
		}
	}

	/// <summary>
	/// Wraps the host's document control, filling it, so it can be placed like any other docked
	/// form.
	/// </summary>
	internal sealed class DocumentWrapper : DockableForm
	{
		public DocumentWrapper(System.Windows.Forms.Control control)
			: base("Document")
		{
			this.Controls.Add(control);
			control.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Text = "Document";
		}
	}
}
