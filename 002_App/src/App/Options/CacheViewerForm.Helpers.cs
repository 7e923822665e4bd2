/*
 * Static one-line helpers that move values between the options form's controls and its settings
 * objects. Each helper takes its target as an untyped object, casts it to a WinForms control, a
 * ColorDialog, or one of the settings types (Localization2.ViewerSettings,
 * DiffViewer.DiffColorSettings, Grid5.GridColorScheme, Graphing.Styling.ViewerSettings), and reads
 * or writes one member. Getters carry stored values out to controls and setters carry control
 * values back, so most settings members appear as a get/set pair. No helper keeps state of its
 * own; all state lives in the objects passed in. A wrong argument type throws InvalidCastException
 * at the cast, and a null target throws NullReferenceException at the member access.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Resources;
namespace App.Options
{
    public partial class CacheViewerForm : Form, global::App.Dialogs.IDialog
    {
		/// <summary>
		/// NoInlining on this and every helper below stops the JIT from merging the body into its
		/// caller, so each call keeps its own stack frame. This one only forwards to the
		/// Diagnostics2 bootstrapper and adds no guard against being called more than once.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  Initialize()
		{
			global::Diagnostics2.Bootstrapper.Initialize();
		}

		/// <summary>
		/// AllowFullOpen controls whether the dialog's custom-color section can be expanded. It is
		/// read when the dialog is shown, so it must be set before ShowCommonDialog to affect that
		/// showing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetColorDialogAllowFullOpen(object a, bool b)
		{
			((ColorDialog) a).AllowFullOpen = (bool) b;
		}

		/// <summary>
		/// AnyColor set to true makes the dialog list every available color in its basic set; like
		/// AllowFullOpen, it applies to the next ShowDialog.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetColorDialogAnyColor(object a, bool b)
		{
			((ColorDialog) a).AnyColor = (bool) b;
		}

		/// <summary>
		/// Casting a literal is a no-op. Because the call is not inlined, the caller cannot fold
		/// the constant away at the call site.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  AlwaysTrue()
		{
			return (bool) true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  AlwaysFalse()
		{
			return (bool) false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  ShowControl(object a)
		{
			((Control) a).Show();
		}

		/// <summary>
		/// Returns the language object boxed as object; pass it to GetLanguageName to get its text.
		/// A null Language comes back as null here instead of throwing, because a cast to object
		/// never fails.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object  GetOptionsLanguage(object a)
		{
			return (object)((global::Localization2.ViewerSettings) a).Language;
		}

		/// <summary>
		/// Throws NullReferenceException when given null, so a null result from GetOptionsLanguage
		/// must be checked before it is passed here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object  GetLanguageName(object a)
		{
			return (object)((global::Text.Rendering.LanguageInfo) a).Name;
		}

		/// <summary>
		/// ToLower uses the current culture, so results can differ between machines: under Turkish
		/// culture "I" becomes a dotless i and no longer matches "i". A null argument throws
		/// NullReferenceException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object  LowerCaseText(object a)
		{
			return (object)((string) a).ToLower();
		}

		/// <summary>
		/// Uses string ==, an ordinal value comparison: "english" equals "english" but not
		/// "English", so a case-insensitive match needs both sides passed through LowerCaseText
		/// first. Two nulls compare equal, and null against text gives false without throwing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  AreStringsEqual(object a, object b)
		{
			return (string) a == (string) b;
		}

		/// <summary>
		/// SelectedIndex accepts -1 to clear the selection. Any other value outside
		/// 0..Items.Count-1 makes the control throw ArgumentOutOfRangeException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetListSelectedIndex(object a, int b)
		{
			((ListControl) a).SelectedIndex = (int) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static global::Ui.Layouts.ILayoutKind  GetDefaultLayout(object a)
		{
			return (global::Ui.Layouts.ILayoutKind)((global::Localization2.ViewerSettings) a).DefaultLayout;
		}

		/// <summary>
		/// The stored speed is not clamped here. TrackBar.Value rejects it if it falls outside the
		/// bar's Minimum..Maximum.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int  GetMainScrollSpeed(object a)
		{
			return (int)((global::Localization2.ViewerSettings) a).MainScrollSpeed;
		}

		/// <summary>
		/// Together with GetTrackBarMinimum this gives the bar's range, so a stored value can be
		/// clamped before SetTrackBarValue. For example, with a range of 1..10, a stored 15 must
		/// become 10 and a stored 0 must become 1.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int  GetTrackBarMaximum(object a)
		{
			return (int)((TrackBar) a).Maximum;
		}

		/// <summary>
		/// Stores whatever int it receives; no range check happens on this side.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetMainScrollSpeed(object a, int b)
		{
			((global::Localization2.ViewerSettings) a).MainScrollSpeed = (int) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int  GetTrackBarMinimum(object a)
		{
			return (int)((TrackBar) a).Minimum;
		}

		/// <summary>
		/// TrackBar.Value throws ArgumentOutOfRangeException when b is below Minimum or above
		/// Maximum, so the range has to be in place before the value is assigned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetTrackBarValue(object a, int b)
		{
			((TrackBar) a).Value = (int) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  GetShowEditMessage(object a)
		{
			return (bool)((global::Localization2.ViewerSettings) a).ShowEditMessage;
		}

		/// <summary>
		/// Assigning a Checked value that differs from the current one raises CheckedChanged, so
		/// any handlers attached to the box also run while values are being loaded.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetCheckBoxChecked(object a, bool b)
		{
			((CheckBox) a).Checked = (bool) b;
		}

		/// <summary>
		/// Reads the flag through the GetExtraOption method rather than a property. ApplyViewerFlag
		/// writes the same flag through SetExtraOption.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  IsOptionsStateActive(object a)
		{
			return (bool)((global::Localization2.ViewerSettings) a).GetExtraOption();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  GetShowOriginalMessage(object a)
		{
			return (bool)((global::Localization2.ViewerSettings) a).ShowOriginalMessage;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  GetAutoSwitchTo2DDumpView(object a)
		{
			return (bool)((global::Localization2.ViewerSettings) a).AutoSwitchTo2DDumpView;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  GetAutoSwitchToSizable(object a)
		{
			return (bool)((global::Localization2.ViewerSettings) a).AutoSwitchToSizable;
		}

		/// <summary>
		/// Color is a struct, so the returned value is a copy. Changing it leaves the settings
		/// object untouched until a setter such as SetDifferenceViewBackColor stores it back.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetDifferenceViewBackColor(object a)
		{
			return (Color)((global::DiffViewer.DiffColorSettings) a).BackColor;
		}

		/// <summary>
		/// Assigning a color with alpha below 255 throws ArgumentException unless the control
		/// supports transparent backgrounds. GetControlBackColor reads the same property back.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetControlBackColor(object a, Color b)
		{
			((Control) a).BackColor = (Color) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetDifferenceBackColor(object a)
		{
			return (Color)((global::DiffViewer.DiffColorSettings) a).DifferenceBackColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetDifferenceHigherColor(object a)
		{
			return (Color)((global::DiffViewer.DiffColorSettings) a).DifferenceHigherColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetDifferenceLowerColor(object a)
		{
			return (Color)((global::DiffViewer.DiffColorSettings) a).DifferenceLowerColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetDifferenceForeColor(object a)
		{
			return (Color)((global::DiffViewer.DiffColorSettings) a).ForeColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  GetShowDifferenceTooltips(object a)
		{
			return (bool)((global::DiffViewer.DiffColorSettings) a).ShowDifferenceTooltips;
		}

		/// <summary>
		/// The getters from here to GetChartFocusedPointColor all cast to Grid5.GridColorScheme, so
		/// passing any other settings object fails the cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartAxisTextColor(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).AxisTextColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartBackColor(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).BackColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartHighModifiedColor(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).HighModifiedColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartLowModifiedColor(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).LowModifiedColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartGridColor(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).GridColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartOriginalColor(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).OriginalColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartSelectionPointsColor(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).SelectionPointsColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartSelectionRectColor(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).SelectionRectColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  GetShowChartCursorData(object a)
		{
			return (bool)((global::App.Grid5.GridColorScheme) a).ShowCursorData;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  GetShowChartTooltipWhileEdit(object a)
		{
			return (bool)((global::App.Grid5.GridColorScheme) a).ShowTooltipWhileEdit;
		}

		/// <summary>
		/// This value comes from the GetShowGrid() method call, unlike the property reads around
		/// it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  GetChartStateFlag(object a)
		{
			return (bool)((global::App.Grid5.GridColorScheme) a).GetShowGrid();
		}

		/// <summary>
		/// Derived colors A to F come from scheme methods rather than properties: A is
		/// GetDeletedColor, B GetChangedColor, C GetPanelColor, D GetAddedColor, E GetHoverColor
		/// and F GetTextColor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartDerivedColorA(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).GetDeletedColor();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartDerivedColorB(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).GetChangedColor();
		}

		/// <summary>
		/// DetectedMapBackground1 and DetectedMapBackground2 are two separate properties, each with
		/// its own getter here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetDetectedMapBackground1(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).DetectedMapBackground1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetDetectedMapBackground2(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).DetectedMapBackground2;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartDerivedColorC(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).GetPanelColor();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartDerivedColorD(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).GetAddedColor();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartDerivedColorE(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).GetHoverColor();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartDerivedColorF(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).GetTextColor();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetChartFocusedPointColor(object a)
		{
			return (Color)((global::App.Grid5.GridColorScheme) a).FocusedPointColor;
		}

		/// <summary>
		/// From here the helpers cast to App.Graphing.Styling.ViewerSettings, which is a different
		/// type from Localization2.ViewerSettings despite the shared simple name. Passing the other
		/// one throws InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetNavigationAxisBorderColor(object a)
		{
			return (Color)((global::App.Graphing.Styling.ViewerSettings) a).AxisBorderColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetNavigationAxisInnerColor(object a)
		{
			return (Color)((global::App.Graphing.Styling.ViewerSettings) a).AxisInnerColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetNavigationAxisTextColor(object a)
		{
			return (Color)((global::App.Graphing.Styling.ViewerSettings) a).AxisTextColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetNavigationBackColor(object a)
		{
			return (Color)((global::App.Graphing.Styling.ViewerSettings) a).BackColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetNavigationCursorColor(object a)
		{
			return (Color)((global::App.Graphing.Styling.ViewerSettings) a).CursorColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetNavigationLinesColor(object a)
		{
			return (Color)((global::App.Graphing.Styling.ViewerSettings) a).LinesColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetNavigationSelectionColor(object a)
		{
			return (Color)((global::App.Graphing.Styling.ViewerSettings) a).SelectionColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  GetShowNavigationInfoInViewMode(object a)
		{
			return (bool)((global::App.Graphing.Styling.ViewerSettings) a).ShowInfoInViewMode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  GetShowNavigationInfoWhileEdit(object a)
		{
			return (bool)((global::App.Graphing.Styling.ViewerSettings) a).ShowInfoWhileEdit;
		}

		/// <summary>
		/// The settings member is spelled RotationSensivity. This getter and
		/// SetNavigationRotationSensitivity are the only helpers here that touch it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int  GetNavigationRotationSensitivity(object a)
		{
			return (int)((global::App.Graphing.Styling.ViewerSettings) a).RotationSensivity;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetNavigationRotationSensitivity(object a, int b)
		{
			((global::App.Graphing.Styling.ViewerSettings) a).RotationSensivity = (int) b;
		}

		/// <summary>
		/// Setting TrackBar.Minimum raises Maximum if the new minimum exceeds it, and pulls Value
		/// up if Value falls below. Setting Minimum first and Value afterwards therefore avoids the
		/// range exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetTrackBarMinimum(object a, int b)
		{
			((TrackBar) a).Minimum = (int) b;
		}

		/// <summary>
		/// Reads EditingSensivity, as spelled on the settings type; SetNavigationEditingSensitivity
		/// writes the same member.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int  GetNavigationEditingSensitivity(object a)
		{
			return (int)((global::App.Graphing.Styling.ViewerSettings) a).EditingSensivity;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetNavigationEditingSensitivity(object a, int b)
		{
			((global::App.Graphing.Styling.ViewerSettings) a).EditingSensivity = (int) b;
		}

		/// <summary>
		/// MessageBox.Show with only text shows a single OK button and blocks until the box is
		/// closed, so the result is DialogResult.OK.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult  ShowMessageDialog(object a)
		{
			return MessageBox.Show((string) a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  HideControl(object a)
		{
			((Control) a).Hide();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetControlBackColor(object a)
		{
			return (Color)((Control) a).BackColor;
		}

		/// <summary>
		/// Seeding the dialog makes it open on this color. The pick sequence is to seed with this
		/// helper, show with ShowCommonDialog, and read Color with GetColorDialogColor only when
		/// the result is DialogResult.OK.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetColorDialogColor(object a, Color b)
		{
			((ColorDialog) a).Color = (Color) b;
		}

		/// <summary>
		/// ShowDialog is modal and parents the dialog to owner b. b must implement IWin32Window, as
		/// a Form does, or the cast throws. The result is OK when the user accepts and Cancel
		/// otherwise.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult  ShowCommonDialog(object a, object b)
		{
			return (DialogResult)((CommonDialog) a).ShowDialog((IWin32Window) b);
		}

		/// <summary>
		/// After a cancelled dialog, Color still holds the seeded value, so reading it without
		/// checking the result stores an unchanged color.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color  GetColorDialogColor(object a)
		{
			return (Color)((ColorDialog) a).Color;
		}

		/// <summary>
		/// Delegate.Combine treats null as empty: Combine(null, h) returns h, and Combine(h1, h2)
		/// returns a new delegate that invokes h1 then h2. Delegates of different types throw
		/// ArgumentException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object  CombineDelegates(object a, object b)
		{
			return (object)Delegate.Combine((Delegate) a, (Delegate) b);
		}

		/// <summary>
		/// Delegate.Remove drops the last occurrence of b's invocation list from a. Removing h from
		/// h yields null, and removing a delegate that is not present returns a unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object  RemoveDelegate(object a, object b)
		{
			return (object)Delegate.Remove((Delegate) a, (Delegate) b);
		}

		/// <summary>
		/// Returns -1 when nothing is selected, so a caller that uses the result as a list index
		/// must check for that first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int  GetListSelectedIndex(object a)
		{
			return (int)((ListControl) a).SelectedIndex;
		}

		/// <summary>
		/// The cast of b accepts null, so a null language can be stored. A b that is not a
		/// LanguageInfo throws InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetViewerLanguage(object a, object b)
		{
			((global::Localization2.ViewerSettings) a).Language = (global::Text.Rendering.LanguageInfo) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetDefaultLayout(object a, global::Ui.Layouts.ILayoutKind b)
		{
			((global::Localization2.ViewerSettings) a).DefaultLayout = (global::Ui.Layouts.ILayoutKind) b;
		}

		/// <summary>
		/// The result always lies within the bar's Minimum..Maximum, because the control enforces
		/// that range on every assignment.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int  GetTrackBarValue(object a)
		{
			return (int)((TrackBar) a).Value;
		}

		/// <summary>
		/// Checked is true for any state other than Unchecked, so an indeterminate three-state box
		/// also reads as true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool  GetCheckBoxChecked(object a)
		{
			return (bool)((CheckBox) a).Checked;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetShowEditMessage(object a, bool b)
		{
			((global::Localization2.ViewerSettings) a).ShowEditMessage = (bool) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetShowOriginalMessage(object a, bool b)
		{
			((global::Localization2.ViewerSettings) a).ShowOriginalMessage = (bool) b;
		}

		/// <summary>
		/// Writes through SetExtraOption, the method counterpart of the read in
		/// IsOptionsStateActive.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  ApplyViewerFlag(object a, bool b)
		{
			((global::Localization2.ViewerSettings) a).SetExtraOption((bool) b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetAutoSwitchTo2DDumpView(object a, bool b)
		{
			((global::Localization2.ViewerSettings) a).AutoSwitchTo2DDumpView = (bool) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetAutoSwitchToSizable(object a, bool b)
		{
			((global::Localization2.ViewerSettings) a).AutoSwitchToSizable = (bool) b;
		}

		/// <summary>
		/// The setters from here to SetShowDifferenceTooltips store values back into the
		/// DiffColorSettings object passed in. They only assign, so any saving or redrawing depends
		/// on that object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetDifferenceViewBackColor(object a, Color b)
		{
			((global::DiffViewer.DiffColorSettings) a).BackColor = (Color) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetDifferenceBackColor(object a, Color b)
		{
			((global::DiffViewer.DiffColorSettings) a).DifferenceBackColor = (Color) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetDifferenceHigherColor(object a, Color b)
		{
			((global::DiffViewer.DiffColorSettings) a).DifferenceHigherColor = (Color) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetDifferenceLowerColor(object a, Color b)
		{
			((global::DiffViewer.DiffColorSettings) a).DifferenceLowerColor = (Color) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetDifferenceForeColor(object a, Color b)
		{
			((global::DiffViewer.DiffColorSettings) a).ForeColor = (Color) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetDifferenceSelectionColor(object a, Color b)
		{
			((global::DiffViewer.DiffColorSettings) a).SelectionColor = (Color) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetShowDifferenceTooltips(object a, bool b)
		{
			((global::DiffViewer.DiffColorSettings) a).ShowDifferenceTooltips = (bool) b;
		}

		/// <summary>
		/// The chart setters overwrite one GridColorScheme property each and do no validation.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetChartAxisTextColor(object a, Color b)
		{
			((global::App.Grid5.GridColorScheme) a).AxisTextColor = (Color) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetChartBackColor(object a, Color b)
		{
			((global::App.Grid5.GridColorScheme) a).BackColor = (Color) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetChartGridColor(object a, Color b)
		{
			((global::App.Grid5.GridColorScheme) a).GridColor = (Color) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetChartHighModifiedColor(object a, Color b)
		{
			((global::App.Grid5.GridColorScheme) a).HighModifiedColor = (Color) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetChartLowModifiedColor(object a, Color b)
		{
			((global::App.Grid5.GridColorScheme) a).LowModifiedColor = (Color) b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetChartOriginalColor(object a, Color b)
		{
			((global::App.Grid5.GridColorScheme) a).OriginalColor = (Color) b;
		}

		/// <summary>
		/// Stores the selection-points color. GetChartSelectionPointsColor reads the same property,
		/// so the next read returns the value set here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void  SetChartSelectionPointsColor(object a, Color b)
		{
			((global::App.Grid5.GridColorScheme) a).SelectionPointsColor = (Color) b;
		}
    }
}
