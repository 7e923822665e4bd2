/*
 * Wraps a native Win32 tooltip window so managed code can create it, style it and answer its
 * notifications. The styling properties read or write the live window through window styles and
 * tooltip messages, so the handle must exist first, which CreateHandle2 arranges. WndProc routes
 * two message numbers to notify handlers, and HandleReflectNotify dispatches by notification code:
 * one path raises Popup and fills the requested text, another restores saved settings. When a
 * Popup handler overrides formatting, the current settings are copied into a table before the
 * change so that LoadProperties can put them back later.
 */
namespace ToolTipWrapper
{
  using System;
  using System.Collections;
  using System.Drawing;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using System.Security.Permissions;
  using System.Windows.Forms;
  using Diagnostics2;
  using Events3;
  using Interop;
  using Localization3;
  using Platform;

  public partial class ToolTipNativeWindow : NativeWindow
  {
    private const int GWL_STYLE = -16;

    private const int WM_GETFONT = 49;

    private const int WM_SETFONT = 48;

    private const int WS_BORDER = 8388608;

    private const int WS_EX_TOPMOST = 8;

    private const int TTM_ADDTOOL = 1074;

    private const int TTM_ADJUSTRECT = 1055;

    private const int TTM_DELTOOL = 1075;

    private const int TTM_GETBUBBLESIZE = 1054;

    private const int TTM_GETCURRENTTOOL = 1083;

    private const int TTM_GETTIPBKCOLOR = 1046;

    private const int TTM_GETTIPTEXTCOLOR = 1047;

    private const int TTM_GETDELAYTIME = 1045;

    private const int TTM_NEWTOOLRECT = 1076;

    private const int TTM_POP = 1052;

    private const int TTM_SETDELAYTIME = 1027;

    private const int TTM_SETMAXTIPWIDTH = 1048;

    private const int TTM_SETTIPBKCOLOR = 1043;

    private const int TTM_SETTIPTEXTCOLOR = 1044;

    private const int TTM_SETTITLE = 1057;

    private const int TTM_TOOLHITTEST = 1078;

    private const int TTF_IDISHWND = 1;

    private const int TTF_CENTERTIP = 2;

    private const int TTF_RTLREADING = 4;

    private const int TTF_SUBCLASS = 16;

    private const int TTF_PARSELINKS = 4096;

    private const int TTS_NOPREFIX = 2;

    private const int TTS_BALLOON = 64;

    private const int TTS_USEVISUALSTYLE = 256;

    private const int TTN_FIRST = -520;

    public const int TtnShowCode = -521;

    public const int TtnGetDispInfoCode = -522;

    public const int TtnNeedTextCode = -523;

    public const int TtnLinkClickCode = -530;

    private const int TTI_NONE = 0;

    private const int TTI_INFO = 1;

    private const int TTI_WARNING = 2;

    private const int TTI_ERROR = 3;

    /// <summary>
    /// Kept in managed state because the IsBalloon setter needs it to rebuild the border bit when
    /// leaving balloon mode before Vista; the constructor starts it at true.
    /// </summary>
    private bool hasBorder;

    /// <summary>
    /// Holds the title as last sent to the window; the getter returns this copy rather than
    /// querying the control.
    /// </summary>
    private string title;

    /// <summary>
    /// Sent as the wParam of TTM_SETTITLE together with title, so both the Title and StandardIcon
    /// setters resend the pair.
    /// </summary>
    private ToolTipIcon2 standardIcon;

    /// <summary>
    /// Holds the last font assigned through the setter and is used only to skip repeated
    /// assignments; the getter asks the window instead.
    /// </summary>
    private Font font;

    /// <summary>
    /// Holds the GDI font handle made by ToHfont and given to the window; it is deleted when a
    /// later font replaces it.
    /// </summary>
    private IntPtr fontHandle;

    [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
    private static extern bool DeleteFontObject(IntPtr hObject);

    /// <summary>
    /// Holds property values saved before event-driven overrides; null means no saved copy is
    /// pending, which both SaveProperties and LoadProperties test.
    /// </summary>
    private Hashtable settings;

    /// <summary>
    /// Reads the live window's style bits, which IsBalloon and HasBorder modify and write back
    /// through SetWindowStyle.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal int GetWindowStyle()
    {
      return NativeMethods.GetWindowLong(Handle, GWL_STYLE);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void SetWindowStyle(int style)
    {
      NativeMethods.SetWindowLong(Handle, GWL_STYLE, style);
    }

    public bool IsBalloon
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // Balloon state lives only in the window style, so this reflects the live window rather
        // than a field.
        return (GetWindowStyle() & TTS_BALLOON) == TTS_BALLOON;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        if (IsBalloon == value)
          return;
        int style = GetWindowStyle();
        if (value)
        {
          // Turning balloon mode on also adds the visual-style bit, and before Vista the border
          // bit is dropped as well.
          style |= TTS_BALLOON | TTS_USEVISUALSTYLE;
          if (!ObjectListView.IsVistaOrLater())
            style &= ~WS_BORDER;
        }
        else
        {
          style &= ~(TTS_BALLOON | TTS_USEVISUALSTYLE);
          if (!ObjectListView.IsVistaOrLater())
          {
            // Before Vista, leaving balloon mode restores the border from hasBorder because
            // turning balloon on cleared it; with hasBorder true, the border bit comes back.
            if (hasBorder)
              style |= WS_BORDER;
            else
              style &= ~WS_BORDER;
          }
        }
        SetWindowStyle(style);
      }
    }

    public bool HasBorder
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return hasBorder;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        if (hasBorder == value)
          return;
        // The field is updated before the style write so that a later IsBalloon change before
        // Vista sees the new choice.
        hasBorder = value;
        if (value)
          SetWindowStyle(GetWindowStyle() | WS_BORDER);
        else
          SetWindowStyle(GetWindowStyle() & ~WS_BORDER);
      }
    }

    public Color BackColor
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // TTM_GETTIPBKCOLOR returns a Win32 COLORREF, which is converted here to a Color.
        return ColorTranslator.FromWin32((int) NativeMethods.SendMessage(Handle, TTM_GETTIPBKCOLOR, 0, 0));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // On Vista or later the setter does nothing and the value is not sent, while the getter
        // still reports the window's colour.
        if (ObjectListView.IsVistaOrLater())
          return;
        int color = ColorTranslator.ToWin32(value);
        NativeMethods.SendMessage(Handle, TTM_SETTIPBKCOLOR, color, 0);
      }
    }

    public Color ForeColor
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return ColorTranslator.FromWin32((int) NativeMethods.SendMessage(Handle, TTM_GETTIPTEXTCOLOR, 0, 0));
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // Same Vista-or-later early return as BackColor.
        if (ObjectListView.IsVistaOrLater())
          return;
        int color = ColorTranslator.ToWin32(value);
        NativeMethods.SendMessage(Handle, TTM_SETTIPTEXTCOLOR, color, 0);
      }
    }

    public string Title
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return title;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // Null or empty becomes an empty string, and 100 characters or more are cut to the first
        // 99: a 150-character title keeps characters 0 to 98, while a 99-character title is kept
        // whole.
        if (string.IsNullOrEmpty(value))
          title = string.Empty;
        else if (value.Length < 100)
          title = value;
        else
          title = value.Substring(0, 99);
        // The current icon goes along as wParam, so changing the title keeps the icon.
        NativeMethods.SendMessageString(Handle, TTM_SETTITLE, (int) standardIcon, title);
      }
    }

    public ToolTipIcon2 StandardIcon
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return standardIcon;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        standardIcon = value;
        NativeMethods.SendMessageString(Handle, TTM_SETTITLE, (int) standardIcon, title);
      }
    }

    public Font Font
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // When the window returns no font handle, Control.DefaultFont is returned; otherwise a new
        // Font is built from the handle on every read.
        IntPtr hfont = NativeMethods.SendMessage(Handle, WM_GETFONT, 0, 0);
        if (hfont == IntPtr.Zero)
          return Control.DefaultFont;
        return Font.FromHfont(hfont);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // Null is treated as Control.DefaultFont, and if the result is the same object already
        // stored, no new handle is created or sent.
        Font newFont = value ?? Control.DefaultFont;
        if (newFont == font)
          return;
        font = newFont;
        IntPtr hfont = font.ToHfont();
        NativeMethods.SendMessageWithHandle(Handle, WM_SETFONT, hfont, 0);
        // The window now uses the new handle, so the one it held before is released.
        if (fontHandle != IntPtr.Zero)
          DeleteFontObject(fontHandle);
        fontHandle = hfont;
      }
    }

    /// <summary>
    /// Each delay property differs only by the selector it passes to GetDelayTime and SetDelayTime:
    /// 2 here, 3 for InitialDelay and 1 for ReshowDelay.
    /// </summary>
    public int AutoPopDelay
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return GetDelayTime(2);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        SetDelayTime(2, value);
      }
    }

    public int InitialDelay
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return GetDelayTime(3);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        SetDelayTime(3, value);
      }
    }

    public int ReshowDelay
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return GetDelayTime(1);
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        SetDelayTime(1, value);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private int GetDelayTime(int which)
    {
      // The selector goes as wParam, and when setting, the time goes as lParam; no value is
      // cached.
      return (int) NativeMethods.SendMessage(Handle, TTM_GETDELAYTIME, which, 0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetDelayTime(int which, int value)
    {
      NativeMethods.SendMessage(Handle, TTM_SETDELAYTIME, which, value);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CreateHandle2(IntPtr parentHandle)
    {
      // If the handle already exists the method returns at once, so repeated calls never create a
      // second window.
      if (Handle != IntPtr.Zero)
        return;
      CreateParams createParams = new CreateParams();
      // The class name is looked up from the string table by id.
      createParams.ClassName = (string) StringTable.GetFormatName(184022);
      createParams.Style = TTS_NOPREFIX;
      createParams.ExStyle = WS_EX_TOPMOST;
      createParams.Parent = parentHandle;
      CreateHandle(createParams);
      // UpdateMaxWidth must follow CreateHandle because it sends a message to Handle, which exists
      // only after creation.
      UpdateMaxWidth();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SaveProperties()
    {
      // Only the first call saves; later calls before LoadProperties keep the earlier values, so
      // nested overrides still roll back to the state before any override.
      if (settings != null)
        return;
      settings = new Hashtable();
      // Each value is read through its property getter, so colours, delays, style and font come
      // from the live window, and title and icon come from fields.
      settings[StringTable.GetFormatName(184058)] = IsBalloon;
      settings[StringTable.GetFormatName(184080)] = HasBorder;
      settings[StringTable.GetFormatName(184102)] = BackColor;
      settings[StringTable.GetFormatName(184124)] = ForeColor;
      settings[StringTable.GetFormatName(184146)] = Title;
      settings[StringTable.GetFormatName(184160)] = StandardIcon;
      settings[StringTable.GetFormatName(184188)] = AutoPopDelay;
      settings[StringTable.GetFormatName(184216)] = InitialDelay;
      settings[StringTable.GetFormatName(184244)] = ReshowDelay;
      settings[StringTable.GetFormatName(184270)] = Font;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LoadProperties()
    {
      if (settings == null)
        return;
      // Each value goes back through its property setter, so the setter rules still apply: colours
      // are skipped on Vista or later and the title is trimmed again.
      IsBalloon = (bool) settings[StringTable.GetFormatName(184282)];
      HasBorder = (bool) settings[StringTable.GetFormatName(184304)];
      BackColor = (Color) settings[StringTable.GetFormatName(184326)];
      ForeColor = (Color) settings[StringTable.GetFormatName(184348)];
      Title = (string) settings[StringTable.GetFormatName(184370)];
      StandardIcon = (ToolTipIcon2) settings[StringTable.GetFormatName(184384)];
      AutoPopDelay = (int) settings[StringTable.GetFormatName(184412)];
      InitialDelay = (int) settings[StringTable.GetFormatName(184440)];
      ReshowDelay = (int) settings[StringTable.GetFormatName(184468)];
      Font = (Font) settings[StringTable.GetFormatName(184494)];
      // Clearing the table lets the next override save afresh.
      settings = null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Show(IWin32Window window)
    {
      NativeMethods.ToolInfo toolInfo = MakeToolInfo(window);
      // Registers the window as a tool, and TTF_SUBCLASS lets the tooltip see that window's mouse
      // messages.
      NativeMethods.SendMessageToolInfo(Handle, TTM_ADDTOOL, 0, toolInfo);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Hide(IWin32Window window)
    {
      // TTM_POP hides whatever tip is showing; the window argument is not used.
      NativeMethods.SendMessage(Handle, TTM_POP, 0, 0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ShowTracking(IWin32Window window)
    {
      NativeMethods.ToolInfo toolInfo = MakeToolInfo(window);
      // Sends TTM_DELTOOL with tool info built exactly as Show builds it, so the tool is
      // identified by the same window handle.
      NativeMethods.SendMessageToolInfo(Handle, TTM_DELTOOL, 0, toolInfo);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateMaxWidth()
    {
      // The maximum tip width is the system's maximum window tracking width, read on every call,
      // including each time OnReflectedMessage runs.
      SetMaxWidth(SystemInformation.MaxWindowTrackSize.Width);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetMaxWidth(int maxWidth)
    {
      NativeMethods.SendMessage(Handle, TTM_SETMAXTIPWIDTH, 0, maxWidth);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private NativeMethods.ToolInfo MakeToolInfo(IWin32Window window)
    {
      NativeMethods.ToolInfo toolInfo = new NativeMethods.ToolInfo();
      // Hwnd and Id both hold the window handle, matching TTF_IDISHWND, which marks the Id as a
      // window handle.
      toolInfo.Hwnd = window.Handle;
      toolInfo.Flags = TTF_IDISHWND | TTF_SUBCLASS;
      toolInfo.Id = window.Handle;
      // A text pointer of -1 is the Win32 callback value: the control asks for the text by
      // notification instead of storing it.
      toolInfo.Text = (IntPtr) (-1);
      return toolInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual bool OnNotifyMessage(ref Message m)
    {
      // Returns false, so WndProc drops message 78 without calling base.WndProc unless an override
      // returns true.
      return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool OnReflectedMessage(ref Message m)
    {
      // The width limit is refreshed before Popup is raised so each tip uses the current limit.
      UpdateMaxWidth();
      ToolTipEventArgs args = new ToolTipEventArgs();
      args.SetToolTipControl(this);
      OnPopup(args);
      // If the handlers supply no text, false is returned and WndProc skips base.WndProc for the
      // message.
      if (string.IsNullOrEmpty((string) args.Text))
        return false;
      // Formatting is applied only after text is known, so a tip with no text never triggers a
      // save.
      ApplyEventFormatting(args);
      // The notification structure is copied out of LParam, edited, and written back to the same
      // address; passing false for fDeleteOld means the old contents there are not freed first.
      NativeMethods.NmHeader dispInfo = (NativeMethods.NmHeader) m.GetLParam(typeof (NativeMethods.NmHeader));
      dispInfo.Text = (string) args.Text;
      dispInfo.Instance = IntPtr.Zero;
      // A right-to-left request adds TTF_RTLREADING to the flags already present.
      if (args.RightToLeft == RightToLeft.Yes)
        dispInfo.Flags = dispInfo.Flags | TTF_RTLREADING;
      Marshal.StructureToPtr(dispInfo, m.LParam, false);
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyEventFormatting(ToolTipEventArgs args)
    {
      // With no override in args, the method returns without saving, so LoadProperties later finds
      // nothing to restore.
      if (!args.IsBalloon.HasValue
          && !args.BackColor.HasValue
          && !args.ForeColor.HasValue
          && args.Title == null
          && !args.StandardIcon.HasValue
          && !args.AutoPopDelay.HasValue
          && args.Font == null)
        return;
      // Values are saved before any setter runs so the restore sees the values from before the
      // override.
      SaveProperties();
      if (args.IsBalloon.HasValue)
        IsBalloon = args.IsBalloon.Value;
      if (args.BackColor.HasValue)
        BackColor = args.BackColor.Value;
      if (args.ForeColor.HasValue)
        ForeColor = args.ForeColor.Value;
      if (args.StandardIcon.HasValue)
        StandardIcon = args.StandardIcon.Value;
      if (args.AutoPopDelay.HasValue)
        AutoPopDelay = args.AutoPopDelay.Value;
      if (args.Font != null)
        Font = (Font) args.Font;
      // The title is applied last so that TTM_SETTITLE goes out with the icon already updated
      // above.
      if (args.Title != null)
        Title = (string) args.Title;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool HandleLinkClick(ref Message m)
    {
      return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool OnNeedDisplayInfo(ref Message m)
    {
      // Restores any values saved by ApplyEventFormatting, and LoadProperties does nothing if none
      // were saved; true is returned either way, so WndProc passes the message to base.WndProc.
      LoadProperties();
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool HandleShow(ref Message m)
    {
      return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual bool HandleReflectNotify(ref Message m)
    {
      // The notification is read from LParam and dispatched on its header code, and each handler's
      // result decides whether WndProc calls base.WndProc; codes not listed return false.
      NativeMethods.NmToolTipInfo notifyInfo = (NativeMethods.NmToolTipInfo) m.GetLParam(typeof (NativeMethods.NmToolTipInfo));
      switch (notifyInfo.Header.Code)
      {
        // As written, TtnLinkClickCode leads to OnReflectedMessage and TtnNeedTextCode leads to
        // HandleLinkClick.
        case TtnLinkClickCode:
          return OnReflectedMessage(ref m);
        case TtnNeedTextCode:
          return HandleLinkClick(ref m);
        case TtnGetDispInfoCode:
          return OnNeedDisplayInfo(ref m);
        case TtnShowCode:
          return HandleShow(ref m);
      }
      return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {
      // Only messages 78 and 8270 are intercepted: a false result from their handler ends
      // processing, and true passes them on to base.WndProc. All other messages go straight to
      // base.
      switch (m.Msg)
      {
        case 78:
          if (!OnNotifyMessage(ref m))
            return;
          break;
        case 8270:
          if (!HandleReflectNotify(ref m))
            return;
          break;
      }
      base.WndProc(ref m);
    }

    public event EventHandler<ToolTipEventArgs> Popup;

    public event EventHandler<EventArgs> LinkClicked;

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void OnPopup(ToolTipEventArgs args)
    {
      // With no subscribers nothing is raised, so args keeps its defaults and OnReflectedMessage
      // finds no text.
      if (Popup == null)
        return;
      Popup(this, args);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void OnLinkClicked(EventArgs args)
    {
      if (LinkClicked == null)
        return;
      LinkClicked(this, args);
    }

    /// <summary>
    /// Runs Bootstrapper.Initialize first and starts hasBorder at true, so turning balloon mode off
    /// before Vista restores a border unless HasBorder has been set false.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ToolTipNativeWindow()
    {
      Bootstrapper.Initialize();
      hasBorder = true;
      InitializeWindow(this);
    }
  }
}
