    /*
     * Remembers a control's location, size and, for forms, window state, and puts them back later.
     * Save copies the live control into the fields and then calls SaveTarget; Load calls
     * LoadTarget first and then applies the fields to the control. OnSave writes the fields as
     * five 32-bit integers after base.OnSave's data, and OnLoad reads them back in the same order.
     * RestoreFlags choose which values Load applies, and DockFlags change how Save picks the
     * window state.
     */
    using System;
    using System.Configuration;

    using System.IO.Compression;

    namespace WindowStatePersistence
{
public class PersistentForm : global::SettingsStorage.PersistentSettings
{
private global::System.Drawing.Point location;
public global::System.Drawing.Point Location {
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
get {
return this.location;
}
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set {
this.location = value;
}
}
private global::System.Drawing.Size savedSize;
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public global::System.Drawing.Size GetSavedSize ()
{
return this.savedSize;
}
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void SetSavedSize (global::System.Drawing.Size size)
{
this.savedSize = size;
}
private global::System.Windows.Forms.FormWindowState savedWindowState;
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public global::System.Windows.Forms.FormWindowState GetSavedWindowState ()
{
return this.savedWindowState;
}
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void SetSavedWindowState (global::System.Windows.Forms.FormWindowState state)
{
this.savedWindowState = state;
}
/// <summary>
/// Selects what Load applies. The WindowState, Minimized, Location and Size bits are each tested
/// separately; Minimized only permits restoring a minimized state.
/// </summary>
private global::WindowRestoreOptions.RestoreFlags styleFlags;
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public global::WindowRestoreOptions.RestoreFlags GetStyleFlags ()
{
return this.styleFlags;
}
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void SetStyleFlags (global::WindowRestoreOptions.RestoreFlags flags)
{
this.styleFlags = flags;
}
/// <summary>
/// Only the MdiChild bit is read, and only by Save.
/// </summary>
private global::WindowSaveOptions.DockFlags dockFlags;
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public global::WindowSaveOptions.DockFlags GetDockFlags ()
{
return this.dockFlags;
}
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void SetDockFlags (global::WindowSaveOptions.DockFlags flags)
{
this.dockFlags = flags;
}
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
protected override void OnLoad (global::System.IO.IsolatedStorage.IsolatedStorageFileStream stream, int version)
{
// A stream written under a different version is rejected with ConfigurationException before any
// field changes, so the previous values stay.
if (version != GetVersion2 (this))
throw new global::Configuration2.ConfigurationException ();
// The order must mirror OnSave: X, Y, width, height, then window state as an int. Changing one
// side without the other shifts every later value.
int x = ReadInt2 (stream);
int y = ReadInt2 (stream);
int width = ReadInt2 (stream);
int height = ReadInt2 (stream);
int state = ReadInt2 (stream);
this.location.X = x;
this.location.Y = y;
this.savedSize.Width = width;
this.savedSize.Height = height;
// The int is cast without a range check, so a -1 written from a cleared state comes back as the
// same sentinel.
this.savedWindowState = (global::System.Windows.Forms.FormWindowState)state;
}
internal static void EnsureInitialized ()
{
global::Diagnostics2.Bootstrapper.Initialize ();
}
internal static int GetVersion2 (object settings)
{
return ((global::SettingsStorage.PersistentSettings)settings).Version;
}
internal static int ReadInt2 (object stream)
{
return global::BinaryStreamCodec.ReadInt32 (stream);
}
internal static void WriteInt2 (object stream, int value)
{
global::BinaryStreamCodec.WriteInt32 (stream, value);
}
internal static bool IsMdiChild (object form)
{
return ((global::System.Windows.Forms.Form)form).IsMdiChild;
}
internal static object GetMdiParent (object form)
{
return ((global::System.Windows.Forms.Form)form).MdiParent;
}
internal static object GetActiveMdiChild (object form)
{
return ((global::System.Windows.Forms.Form)form).ActiveMdiChild;
}
internal static global::System.Windows.Forms.FormWindowState GetWindowState (object form)
{
return ((global::System.Windows.Forms.Form)form).WindowState;
}
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
protected override void OnSave (global::System.IO.IsolatedStorage.IsolatedStorageFileStream stream)
{
// The base data is written first, and the five integers follow it.
base.OnSave (stream);
WriteInt2 (stream, this.location.X);
WriteInt2 (stream, this.location.Y);
WriteInt2 (stream, this.savedSize.Width);
WriteInt2 (stream, this.savedSize.Height);
WriteInt2 (stream, (int)this.savedWindowState);
}
internal static void LoadTarget (object target)
{
((global::Persistence.StoredStateBase)target).Load ();
}
internal static void SetWindowState (object form, global::System.Windows.Forms.FormWindowState state)
{
((global::System.Windows.Forms.Form)form).WindowState = state;
}
internal static void SaveTarget (object target)
{
((global::Persistence.StoredStateBase)target).Save ();
}
internal static global::System.Drawing.Size GetSize (object control)
{
return ((global::System.Windows.Forms.Control)control).Size;
}
internal static global::System.Drawing.Point GetLocation (object control)
{
return ((global::System.Windows.Forms.Control)control).Location;
}
internal static void SetLocation (object control, global::System.Drawing.Point point)
{
((global::System.Windows.Forms.Control)control).Location = point;
}
internal static void SetSize (object control, global::System.Drawing.Size size)
{
((global::System.Windows.Forms.Control)control).Size = size;
}
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
protected override void ClearState ()
{
// int.MinValue and -1 mean "nothing saved". Load compares X, Width and the window state against
// them and skips each value that still holds its sentinel.
this.location = new global::System.Drawing.Point (int.MinValue, int.MinValue);
this.savedSize = new global::System.Drawing.Size (int.MinValue, int.MinValue);
this.savedWindowState = (global::System.Windows.Forms.FormWindowState)(-1);
}
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public virtual void Save (global::System.Windows.Forms.Control control)
{
// Window state is recorded only for forms. For any other control the previously saved state is
// kept, and that state also drives the Minimized test below.
if (control is global::System.Windows.Forms.Form) {
global::System.Windows.Forms.Form form = (global::System.Windows.Forms.Form)control;
// With the MdiChild flag set on an MDI child, the parent's active child decides the result. If
// that child is maximized, Maximized is stored even when this form reports another state.
if ((this.dockFlags & global::WindowSaveOptions.DockFlags.MdiChild) == global::WindowSaveOptions.DockFlags.MdiChild && IsMdiChild (form)) {
if (GetActiveMdiChild (GetMdiParent (form)) != null && GetWindowState (GetActiveMdiChild (GetMdiParent (form))) == global::System.Windows.Forms.FormWindowState.Maximized)
this.SetSavedWindowState (global::System.Windows.Forms.FormWindowState.Maximized);
else
this.SetSavedWindowState (GetWindowState (form));
} else {
this.SetSavedWindowState (GetWindowState (form));
}
}
// A minimized window does not report its normal bounds. Location and size therefore keep their
// last values from a non-minimized save.
if (this.GetSavedWindowState () != global::System.Windows.Forms.FormWindowState.Minimized) {
this.Location = GetLocation (control);
this.SetSavedSize (GetSize (control));
}
// Storage is written only after every field is set, so the stored record matches one call.
SaveTarget (this);
}
[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public virtual void Load (global::System.Windows.Forms.Control control)
{
// The fields are filled from storage before any of them is applied.
LoadTarget (this);
// The state is applied only when all of these hold: the WindowState bit is set, the control is a
// form, a state was saved, and the state is not Minimized unless the Minimized bit is also set.
// For example, a saved Minimized state with only WindowState set leaves the form as it is.
if ((this.GetStyleFlags () & global::WindowRestoreOptions.RestoreFlags.WindowState) == global::WindowRestoreOptions.RestoreFlags.WindowState
&& control is global::System.Windows.Forms.Form
&& this.GetSavedWindowState () != (global::System.Windows.Forms.FormWindowState)(-1)
&& (this.GetSavedWindowState () != global::System.Windows.Forms.FormWindowState.Minimized
|| (this.GetStyleFlags () & global::WindowRestoreOptions.RestoreFlags.Minimized) == global::WindowRestoreOptions.RestoreFlags.Minimized))
SetWindowState ((global::System.Windows.Forms.Form)control, this.GetSavedWindowState ());
// A form that is minimized at this point, either restored so or already so, gets no location or
// size.
if (control is global::System.Windows.Forms.Form && GetWindowState ((global::System.Windows.Forms.Form)control) == global::System.Windows.Forms.FormWindowState.Minimized)
return;
// Only X is checked for the sentinel; Y is always saved and read together with it.
if ((this.GetStyleFlags () & global::WindowRestoreOptions.RestoreFlags.Location) == global::WindowRestoreOptions.RestoreFlags.Location && this.Location.X != int.MinValue)
SetLocation (control, this.Location);
// Likewise only Width is checked, because Height is always saved and read together with it.
if ((this.GetStyleFlags () & global::WindowRestoreOptions.RestoreFlags.Size) == global::WindowRestoreOptions.RestoreFlags.Size && this.GetSavedSize ().Width != int.MinValue)
SetSize (control, this.GetSavedSize ());
}
}
}
