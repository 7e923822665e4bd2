/*
 * Keeps a registry of dockable forms keyed by content id, and wraps loose controls into new forms.
 * The constructor takes the document control out of its parent's control collection. The layout
 * string is read and written through the GUI configuration's theme accessors. Enumerating the host
 * yields the registered forms as plain controls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Docking
{
	using FentaNia;
	internal class DockableContentHost : IDockableContentHost, IEnumerable<Control>
	{
		/// <summary>
		/// Keyed by ContentId, so registering a second form with the same id replaces the first.
		/// </summary>
		private readonly Dictionary<string, DockableForm> forms;
		private readonly SollaBex.AppConfiguration.GuiConfiguration guiConfiguration;
		private Control document;
		public DockableContentHost(Control document, SollaBex.AppConfiguration configuration)
		{
			forms = new Dictionary<string, DockableForm>();
			Document = document;
			guiConfiguration = configuration.Gui;
			// The document must already have a parent, or reading Parent.Controls throws
			// NullReferenceException.
			Control.ControlCollection controls = document.Parent.Controls;
			controls.Remove(document);
		}
		public IDictionary<string, DockableForm> GetAllDockableForms()
		{
			return forms;
		}
		public string SerializedLayoutString {
			get { return guiConfiguration.GetTheme(); }
			set { guiConfiguration.SetTheme(value); }
		}
		public Control Document {
			get { return document; }
			set { document = value; }
		}
		public IEnumerator<Control> GetEnumerator()
		{
			// Yields the forms in the dictionary's value order, cast to Control.
			return forms.Values.Cast<Control>().GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		public void RegisterForm(DockableForm form)
		{
			forms[form.ContentId] = form;
		}
		public void AddContent(Control content, string contentId, string title, DefaultPosition defaultPosition = null)
		{
			// Detaches the content from any current parent before it is added to the new form.
			if (content.Parent != null)
			{
				content.Parent.Controls.Remove(content);
			}
			content.Dock = DockStyle.Fill;
			DockableForm form = new DockableForm(contentId);
			form.Text = title;
			// The cast to object compares references directly, bypassing any overloaded == on
			// DefaultPosition; on null, the form keeps its own default.
			if ((object)defaultPosition != null)
			{
				form.DefaultPosition = defaultPosition;
			}
			form.Controls.Add(content);
			this.RegisterForm(form);
		}
	}
}
