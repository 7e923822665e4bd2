// A stand-in for the docking library (the WPF docking manager that FentaNia's DockingArea hosts in
// Windows Forms). It has only the types and members that 001_FentaNia calls, in the library's
// namespaces. It keeps the layout as plain objects (panes that hold the document and the tool
// panels), shows, hides, closes and auto-hides panels, and writes and reads the layout as XML.
// It draws nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Themes;

namespace Xceed.Wpf.AvalonDock
{
	public class DockingManager : Control
	{
		// Panes in layout order; hidden panels wait here until they are shown again.
		internal readonly List<LayoutPane> Panes = new List<LayoutPane>();
		internal readonly List<LayoutAnchorable> Hidden = new List<LayoutAnchorable>();

		/// <summary>
		/// Only stored here; the library applies the theme's resources to the control when it is
		/// set.
		/// </summary>
		public Theme Theme { get; set; }

		public ContextMenu DocumentContextMenu { get; set; }

		internal void AddPane(LayoutPane pane)
		{
			pane.Manager = this;
			Panes.Add(pane);
		}

		// Drops empty panes, except those a hidden panel will return to.
		internal void Collect()
		{
			Panes.RemoveAll(p => !p.Items.Any() && !Hidden.Any(h => h.PreviousContainer == p));
		}
	}
}

namespace Xceed.Wpf.AvalonDock.Themes
{
	public abstract class Theme : DependencyObject
	{
	}
}

namespace Xceed.Wpf.AvalonDock.Layout
{
	[Flags]
	public enum AnchorableShowStrategy : byte
	{
		Most = 0x01,
		Left = 0x02,
		Right = 0x04,
		Top = 0x10,
		Bottom = 0x20
	}

	public interface ILayoutContainer
	{
	}

	public abstract class LayoutElement : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void Set<T>(ref T field, T value, string name)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			RaisePropertyChanged(name);
		}

		protected void RaisePropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		internal abstract XElement ToXml();
	}

	public abstract class LayoutPane : LayoutElement, ILayoutContainer
	{
		private readonly List<LayoutContent> items = new List<LayoutContent>();
		internal DockingManager Manager;
		internal string Id = Guid.NewGuid().ToString();

		internal LayoutPane()
		{
		}

		internal IEnumerable<LayoutContent> Items
		{
			get { return items; }
		}

		internal void Add(LayoutContent content)
		{
			items.Add(content);
			content.Manager = Manager;
			content.Parent = this;
		}

		internal void Remove(LayoutContent content)
		{
			if (items.Remove(content))
				content.Parent = null;
		}
	}

	public class LayoutAnchorablePane : LayoutPane
	{
		private GridLength dockWidth = new GridLength(1, GridUnitType.Star);
		private GridLength dockHeight = new GridLength(1, GridUnitType.Star);
		private double dockMinWidth = 25;
		private double dockMinHeight = 25;
		internal AnchorableShowStrategy Side = AnchorableShowStrategy.Right;

		public GridLength DockWidth
		{
			get { return dockWidth; }
			set { Set(ref dockWidth, value, nameof(DockWidth)); }
		}

		public GridLength DockHeight
		{
			get { return dockHeight; }
			set { Set(ref dockHeight, value, nameof(DockHeight)); }
		}

		public double DockMinWidth
		{
			get { return dockMinWidth; }
			set { Set(ref dockMinWidth, value, nameof(DockMinWidth)); }
		}

		public double DockMinHeight
		{
			get { return dockMinHeight; }
			set { Set(ref dockMinHeight, value, nameof(DockMinHeight)); }
		}

		internal override XElement ToXml()
		{
			var grid = new GridLengthConverter();
			return new XElement("LayoutAnchorablePane",
				new XAttribute("Id", Id),
				new XAttribute("Side", Side),
				new XAttribute("DockWidth", grid.ConvertToInvariantString(DockWidth)),
				new XAttribute("DockHeight", grid.ConvertToInvariantString(DockHeight)),
				new XAttribute("DockMinWidth", DockMinWidth.ToString(CultureInfo.InvariantCulture)),
				new XAttribute("DockMinHeight", DockMinHeight.ToString(CultureInfo.InvariantCulture)),
				Items.Select(c => c.ToXml()));
		}
	}

	internal sealed class LayoutDocumentPane : LayoutPane
	{
		internal override XElement ToXml()
		{
			return new XElement("LayoutDocumentPane", new XAttribute("Id", Id), Items.Select(c => c.ToXml()));
		}
	}

	public abstract class LayoutContent : LayoutElement
	{
		private string title;
		private string contentId;
		private object content;
		private bool canClose = true;
		private bool canFloat = true;
		private bool isMaximized;
		private bool isSelected;
		private bool isActive;
		private ILayoutContainer parent;
		internal DockingManager Manager;

		public string Title
		{
			get { return title; }
			set { Set(ref title, value, nameof(Title)); }
		}

		public string ContentId
		{
			get { return contentId; }
			set { Set(ref contentId, value, nameof(ContentId)); }
		}

		public object Content
		{
			get { return content; }
			set { Set(ref content, value, nameof(Content)); }
		}

		public bool CanClose
		{
			get { return canClose; }
			set { Set(ref canClose, value, nameof(CanClose)); }
		}

		public bool CanFloat
		{
			get { return canFloat; }
			set { Set(ref canFloat, value, nameof(CanFloat)); }
		}

		public bool IsMaximized
		{
			get { return isMaximized; }
			set { Set(ref isMaximized, value, nameof(IsMaximized)); }
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set { Set(ref isSelected, value, nameof(IsSelected)); }
		}

		public bool IsActive
		{
			get { return isActive; }
			set { Set(ref isActive, value, nameof(IsActive)); }
		}

		public ILayoutContainer Parent
		{
			get { return parent; }
			internal set { Set(ref parent, value, nameof(Parent)); }
		}

		/// <summary>Raised by Close (also the close button's path); a handler may cancel it.</summary>
		public event EventHandler<CancelEventArgs> Closing;

		public void Close()
		{
			var e = new CancelEventArgs();
			Closing?.Invoke(this, e);
			if (e.Cancel)
				return;
			(Parent as LayoutPane)?.Remove(this);
			if (Manager != null)
			{
				Manager.Hidden.Remove(this as LayoutAnchorable);
				Manager.Collect();
			}
		}

		internal XElement ContentXml(string name)
		{
			return new XElement(name,
				new XAttribute("ContentId", ContentId ?? ""),
				new XAttribute("Title", Title ?? ""),
				new XAttribute("IsSelected", IsSelected),
				new XAttribute("CanClose", CanClose),
				new XAttribute("CanFloat", CanFloat));
		}
	}

	internal sealed class LayoutDocument : LayoutContent
	{
		internal override XElement ToXml()
		{
			return ContentXml("LayoutDocument");
		}
	}

	public class LayoutAnchorable : LayoutContent
	{
		private double autoHideMinWidth = 100;
		private double autoHideMinHeight = 100;
		private bool isAutoHidden;
		internal LayoutPane PreviousContainer;

		public double AutoHideMinWidth
		{
			get { return autoHideMinWidth; }
			set { Set(ref autoHideMinWidth, value, nameof(AutoHideMinWidth)); }
		}

		public double AutoHideMinHeight
		{
			get { return autoHideMinHeight; }
			set { Set(ref autoHideMinHeight, value, nameof(AutoHideMinHeight)); }
		}

		public bool IsAutoHidden
		{
			get { return isAutoHidden; }
		}

		/// <summary>In a pane of the layout, that is, neither hidden nor closed.</summary>
		public bool IsVisible
		{
			get { return Parent != null; }
		}

		/// <summary>Puts the panel into a new pane on the given side of the manager's layout.</summary>
		public void AddToLayout(DockingManager manager, AnchorableShowStrategy strategy)
		{
			var pane = new LayoutAnchorablePane { Side = strategy };
			manager.AddPane(pane);
			pane.Add(this);
			RaisePropertyChanged(nameof(IsVisible));
		}

		/// <summary>Takes the panel out of its pane and keeps it among the hidden ones, to come back there.</summary>
		public void Hide(bool cancelable = true)
		{
			// The cancelable argument is ignored and no Hiding event is raised, unlike the
			// library, where a Hiding handler may cancel the hide when cancelable is true.
			if (!IsVisible)
				return;
			PreviousContainer = (LayoutPane)Parent;
			PreviousContainer.Remove(this);
			Manager?.Hidden.Add(this);
			RaisePropertyChanged(nameof(IsVisible));
		}

		/// <summary>Brings a hidden panel back into the pane it was hidden from.</summary>
		public void Show()
		{
			if (IsVisible || Manager == null)
				return;
			Manager.Hidden.Remove(this);
			LayoutPane pane = PreviousContainer;
			if (pane == null || !Manager.Panes.Contains(pane))
			{
				pane = new LayoutAnchorablePane();
				Manager.AddPane(pane);
			}
			pane.Add(this);
			RaisePropertyChanged(nameof(IsVisible));
		}

		/// <summary>Switches between docked and auto-hidden (slid in at its side).</summary>
		public void ToggleAutoHide()
		{
			// Only flips the flag and leaves the panel in its pane, unlike the library, which
			// moves the panel into an anchor group at its side and back.
			isAutoHidden = !isAutoHidden;
			RaisePropertyChanged(nameof(IsAutoHidden));
		}

		internal void SetAutoHidden(bool value)
		{
			isAutoHidden = value;
		}

		internal override XElement ToXml()
		{
			XElement e = ContentXml("LayoutAnchorable");
			e.Add(new XAttribute("IsAutoHidden", IsAutoHidden),
				new XAttribute("AutoHideMinWidth", AutoHideMinWidth.ToString(CultureInfo.InvariantCulture)),
				new XAttribute("AutoHideMinHeight", AutoHideMinHeight.ToString(CultureInfo.InvariantCulture)));
			if (!IsVisible && PreviousContainer != null)
				e.Add(new XAttribute("PreviousContainerId", PreviousContainer.Id));
			return e;
		}
	}
}

namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
	public class LayoutSerializationCallbackEventArgs : CancelEventArgs
	{
		public LayoutSerializationCallbackEventArgs(LayoutContent model, object previousContent)
		{
			Model = model;
			Content = previousContent;
		}

		public LayoutContent Model { get; private set; }

		public object Content { get; set; }
	}

	public class XmlLayoutSerializer
	{
		private readonly DockingManager manager;

		public XmlLayoutSerializer(DockingManager manager)
		{
			this.manager = manager;
		}

		/// <summary>
		/// Raised once per document or panel read by Deserialize, in document order: the handler
		/// gives its Content, or cancels (or closes the model) to drop it.
		/// </summary>
		public event EventHandler<LayoutSerializationCallbackEventArgs> LayoutSerializationCallback;

		/// <summary>
		/// Writes only panes and hidden panels, with no sides or floating windows, unlike the
		/// library's full LayoutRoot XML.
		/// </summary>
		public void Serialize(TextWriter writer)
		{
			manager.Collect();
			var root = new XElement("LayoutRoot",
				new XElement("RootPanel", manager.Panes.Select(p => p.ToXml())),
				new XElement("Hidden", manager.Hidden.Select(a => a.ToXml())));
			new XDocument(root).Save(writer);
		}

		/// <summary>
		/// Replaces the manager's layout with the one read. Reads what Serialize writes and the
		/// library's own layout files: a panel under LeftSide/RightSide/TopSide/BottomSide is
		/// auto-hidden on that side, one under Hidden is hidden, keeping its auto-hide flag and the
		/// pane it returns to.
		/// </summary>
		public void Deserialize(TextReader reader)
		{
			XDocument doc = XDocument.Load(reader);
			manager.Panes.Clear();
			manager.Hidden.Clear();
			var panes = new Dictionary<XElement, LayoutPane>();
			var read = new List<LayoutContent>();
			var previous = new Dictionary<LayoutAnchorable, string>();
			foreach (XElement e in doc.Root.Descendants().ToList())
			{
				string name = e.Name.LocalName;
				if (name == "LayoutAnchorablePane" && !e.HasElements)
				{
					// Left empty by the panels hidden from it, which return to it.
					LayoutPane empty = MakePane(e, false);
					panes.Add(e, empty);
					manager.AddPane(empty);
					continue;
				}
				if (name != "LayoutDocument" && name != "LayoutAnchorable")
					continue;
				LayoutContent content = name == "LayoutDocument" ? (LayoutContent)new LayoutDocument() : new LayoutAnchorable();
				content.ContentId = (string)e.Attribute("ContentId");
				content.Title = (string)e.Attribute("Title");
				content.IsSelected = Flag(e, "IsSelected", false);
				content.CanClose = Flag(e, "CanClose", true);
				content.CanFloat = Flag(e, "CanFloat", true);
				read.Add(content);
				var anchorable = content as LayoutAnchorable;
				if (anchorable != null)
				{
					anchorable.AutoHideMinWidth = Number(e, "AutoHideMinWidth", 100);
					anchorable.AutoHideMinHeight = Number(e, "AutoHideMinHeight", 100);
				}
				if (e.Parent.Name.LocalName == "Hidden" && anchorable != null)
				{
					anchorable.Manager = manager;
					anchorable.SetAutoHidden(Flag(e, "IsAutoHidden", false));
					manager.Hidden.Add(anchorable);
					string id = (string)e.Attribute("PreviousContainerId");
					if (id != null)
						previous[anchorable] = id;
					continue;
				}
				LayoutPane pane;
				if (!panes.TryGetValue(e.Parent, out pane))
				{
					pane = MakePane(e.Parent, name == "LayoutDocument");
					panes.Add(e.Parent, pane);
					manager.AddPane(pane);
				}
				pane.Add(content);
				if (anchorable != null)
				{
					XElement side = e.Ancestors().FirstOrDefault(a => a.Name.LocalName.EndsWith("Side", StringComparison.Ordinal));
					anchorable.SetAutoHidden(side != null || Flag(e, "IsAutoHidden", false));
				}
			}
			foreach (KeyValuePair<LayoutAnchorable, string> p in previous)
				p.Key.PreviousContainer = manager.Panes.FirstOrDefault(x => x.Id == p.Value);

			foreach (LayoutContent content in read)
			{
				// Always passes null as the previous content, unlike the library, which passes the
				// content of the panel that had the same ContentId before loading.
				var args = new LayoutSerializationCallbackEventArgs(content, null);
				LayoutSerializationCallback?.Invoke(this, args);
				if (args.Cancel)
					content.Close();
				else if (args.Content != null)
					content.Content = args.Content;
			}
		}

		private static LayoutPane MakePane(XElement e, bool document)
		{
			if (document)
				return new LayoutDocumentPane { Id = (string)e.Attribute("Id") ?? Guid.NewGuid().ToString() };
			var grid = new GridLengthConverter();
			var pane = new LayoutAnchorablePane();
			pane.Id = (string)e.Attribute("Id") ?? pane.Id;
			XElement side = e.AncestorsAndSelf().FirstOrDefault(a => a.Name.LocalName.EndsWith("Side", StringComparison.Ordinal));
			AnchorableShowStrategy strategy;
			if (Enum.TryParse((string)e.Attribute("Side") ?? (side == null ? "" : side.Name.LocalName.Replace("Side", "")), out strategy))
				pane.Side = strategy;
			if (e.Attribute("DockWidth") != null)
				pane.DockWidth = (GridLength)grid.ConvertFromInvariantString((string)e.Attribute("DockWidth"));
			if (e.Attribute("DockHeight") != null)
				pane.DockHeight = (GridLength)grid.ConvertFromInvariantString((string)e.Attribute("DockHeight"));
			pane.DockMinWidth = Number(e, "DockMinWidth", 25);
			pane.DockMinHeight = Number(e, "DockMinHeight", 25);
			return pane;
		}

		private static bool Flag(XElement e, string name, bool fallback)
		{
			bool value;
			return bool.TryParse((string)e.Attribute(name), out value) ? value : fallback;
		}

		private static double Number(XElement e, string name, double fallback)
		{
			double value;
			return double.TryParse((string)e.Attribute(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : fallback;
		}
	}
}
