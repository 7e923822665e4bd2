/*
 * Base Windows Forms form that hands saving and restoring of its window state to a configuration
 * object held in a field. The constructor builds a storage file name from the application domain's
 * friendly name and the runtime type name, strips invalid path characters from it, and clears the
 * restore flags. The properties forward straight to that object. OnLoad restores and OnClosing
 * saves, both skipped in design mode or while Ctrl is held, and failures go to a debug assertion
 * instead of escaping.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Localization3;
using Persistence;

namespace WindowStatePersistence2
{
	/// <summary>
	/// Form that remembers its position between runs.
	/// </summary>
	public class PersistentForm : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		/// <summary>
		/// All persistence state lives here, so the field initializer must run before the
		/// constructor body assigns FileName and RestoreOptions.
		/// </summary>
		private WindowStatePersistence.PersistentForm _config = new WindowStatePersistence.PersistentForm();
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PersistentForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			// GetType() gives the derived type, so each subclass gets its own file, while
			// instances of the same subclass share one.
			string strFileName = AppDomain.CurrentDomain.FriendlyName
				+ StringTable.GetFormatName(219558)
				+ GetType().ToString()
				+ StringTable.GetFormatName(219564);
			char[] invalidChars = Path.GetInvalidPathChars();
			for (int c = 0; c < invalidChars.Length; c++)
			{
				// Replace removes every occurrence of the character, so the name only shrinks.
				strFileName = strFileName.Replace(new string(invalidChars[c], 1), "");
			}
			FileName = strFileName;
			// The default value is the enum's zero value.
			RestoreOptions = default(WindowRestoreOptions.RestoreFlags);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			components = new Container();
			Size = new Size(300, 300);
			Text = StringTable.GetFormatName(219576);
		}
		
		/// <summary>
		/// Isolated Storage FileName where the form saves the position information
		/// </summary>
		[Description("Isolated Storage FileName where the form save the position information")]
		public virtual string FileName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return ((StoredStateBase)_config).GetFileName(); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { ((StoredStateBase)_config).SetFileName(value); }
		}
		
		/// <summary>
		/// Restore flags
		/// </summary>
		[Description("Restore flags")]
		public virtual WindowRestoreOptions.RestoreFlags RestoreOptions
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _config.GetStyleFlags(); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _config.SetStyleFlags(value); }
		}
		
		/// <summary>
		/// Save flags
		/// </summary>
		[Description("Save flags")]
		public virtual WindowSaveOptions.DockFlags SaveOptions
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _config.GetDockFlags(); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _config.SetDockFlags(value); }
		}
		
		#region Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			try
			{
				// Holding Ctrl while the form loads skips the restore, so it opens at its designed
				// size and position.
				if (!DesignMode && (Control.ModifierKeys & Keys.Control) != Keys.Control)
				{
					_config.Load(this);
				}
			}
			catch (Exception exception)
			{
				// Debug.Assert has no effect in release builds, so a failed restore is ignored
				// there and the form still shows.
				Debug.Assert(false, exception.Message);
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			try
			{
				if (!DesignMode && (Control.ModifierKeys & Keys.Control) != Keys.Control)
				{
					// Holding Ctrl while closing skips the save and keeps the previously stored
					// state.
					_config.Save(this);
				}
			}
			catch (Exception exception)
			{
				Debug.Assert(false, exception.Message);
			}
		}
		
		#endregion
	}
}
