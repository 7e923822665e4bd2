/*
 * Implements a user control that keeps a color scheme, a host map entity and a list of page
 * navigators, and owns a DirectX text renderer whose background follows the scheme. The
 * constructor fixes the margins, builds the layout and context menu, sets focus and painting
 * styles, subscribes to the shared color scheme and creates the renderer. Afterwards, both
 * OnSettingsChanged and SetColorSource push the scheme's background color into that renderer.
 * Subscribers attach through four events, and two of them update their backing delegate fields
 * with a lock-free compare-and-swap loop so that concurrent subscriptions are not lost.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Addressing;
using App.Addressing;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Grid5;
using Contexts;
using Indexing;
using SollaBex2;
using SollaBex.Properties;
using DragEditableViews;
using global::Selection;
using Mapping.Offsets;
using ColorSchemedViews;
using KeyedMapViews;
using Rendering.Contracts;
using Items3;
using DumpViewCursors;

namespace Charting
{
    public partial class AddressRulerControl : UserControl, DraggableControl, IRenderable, ControlEntry, Control2, IColorScheme, IZoomable, IAxisBound
    {
        /// <summary>
        /// Starts null and is filled by GetHandler on its first call; it is only ever read back as
        /// a ControlInvokerBase.
        /// </summary>
        private object cachedSink;
        private readonly List<PageNavigator> items;
        private object fallbackMatrix;
        private object modifierMatrixStore;
        private readonly object cachedGraphics;
        private readonly int leftMargin;
        private readonly int topMargin;
        private readonly int rightMargin;
        private readonly int bottomMargin;
        /// <summary>
        /// Never assigned, so it holds default(Point), which is (0,0); the constructor copies it
        /// into cursorPosition.
        /// </summary>
        private static readonly Point EmptyPoint;
        private Point cursorPosition;
        private bool isDragging;
        private bool isHovered;
        private Point TooltipAnchor;
        private Point dragOrigin;
        private Point SelectedCell;
        private bool isEnabled;
        private readonly bool readOnlyMode;
        private bool isLoaded;
        private bool hasHighlight;
        private TreeNodeInfo selectedItem;
        private object currentValue;
        private bool ctrlHeld;
        private bool isAnimating;
        private object contextMenu;
        private object brush;
        public object EditItem;
        private object layout;
        private object newItem;
        private bool editMode;
        private readonly object focusListener;
        private object drawSurface;
        public object SelectItem;
        public object ReplaceItem;
        private object brushCache;
        public object RefreshItem;
        public object PrintItem;
        public object ExportItem;
        public object UnderlineItem;
        private double currentScale;
        private object thirdSeparator;
        public object QuitItem;
        private object cursor;
        private object colorSource;
        private readonly object resourceHandle;
        private object clickArgs;
        private bool isInitialized;
        private object hoverTarget;
        private object clickTarget;
        private object leaveHandler;
        /// <summary>
        /// Backing delegates for SelectionChanged and ColorChanged are swapped atomically rather
        /// than under a lock, so a reader sees either the old or the new invocation list.
        /// </summary>
        private EventHandler<AddressEventArgs> changedHandler;
        private Action<MapEntity> colorChangedHandler;
        private object cache;
        private object pendingState;
        private int addressOffsetStore;
        private object context;
        private readonly object firstMethod;
        private object cellClickHandler;
        private double hue;
        private double saturation;
        private object axisChangedHandler;
        private object commandTarget;
        private object binding;
        private bool active;
        private Axis axisXStore;
        private Axis axisYStore;
        private DataFormatAdapter formatAdapterStore;
        private List<TreeNodeInfo> nodes;
        private string mapUnits;

        /// <summary>
        /// Creates the ControlInvokers wrapper on the first call and returns the same instance
        /// afterwards; the cast holds because cachedSink is only assigned here.
        /// </summary>
        public ControlInvokerBase GetHandler()
        {
            if (cachedSink == null)
            {
                cachedSink = new ControlInvokers(this);
            }
            return (ControlInvokerBase)cachedSink;
        }

        /// <summary>
        /// Calls Initialize on each extension in enumeration order; an empty sequence does nothing,
        /// and an exception from one extension stops the rest.
        /// </summary>
        public void InitializeExtensions(IEnumerable<IControlExtension> extensions)
        {
            foreach (IControlExtension extension in extensions)
            {
                extension.Initialize();
            }
        }

        private void AddItem(PageNavigator item)
        {
            items.Add(item);
        }

        /// <summary>
        /// Hands the navigator list to ClearList; AddItem is the only other member shown that
        /// touches it.
        /// </summary>
        private void RefreshItems()
        {
            ClearList(items);
        }

        public bool GetActive() => active;

        public void SetActive(bool value) => active = value;

        public MapEntity GetHost()
        {
            return (MapEntity)clickArgs;
        }

        /// <summary>
        /// The host is kept in the clickArgs field, and GetHost casts it back; the control is
        /// invalidated after storing so the next paint uses the new host.
        /// </summary>
        public void SetHost(MapEntity host)
        {
            clickArgs = host;
            InvalidateControl(this);
        }

        public GridColorScheme GetColorSource()
        {
            return (GridColorScheme)colorSource;
        }

        /// <summary>
        /// Stores the scheme first, then converts its background color and applies it to the text
        /// renderer; cachedGraphics is readonly and set in the constructor, so the renderer exists
        /// whenever this runs after construction.
        /// </summary>
        public void SetColorSource(GridColorScheme scheme)
        {
            colorSource = scheme;
            SetColor4BackColor(cachedGraphics, ToColor4(GetBackColor2(scheme)));
        }

        /// <summary>
        /// ValueChanged and Loaded keep their handlers in object-typed fields and update them
        /// through CombineDelegates and RemoveDelegate, without the retry loop used by the two
        /// events below.
        /// </summary>
        public event MapDragger ValueChanged
        {
            add { clickTarget = CombineDelegates(clickTarget, value); }
            remove { clickTarget = RemoveDelegate(clickTarget, value); }
        }

        public event EventHandler Loaded
        {
            add { leaveHandler = CombineDelegates(leaveHandler, value); }
            remove { leaveHandler = RemoveDelegate(leaveHandler, value); }
        }

        public event EventHandler<AddressEventArgs> SelectionChanged
        {
            add
            {
                // Reads the current list, builds a combined one, and CompareExchange installs it
                // only if the field still equals the value read; otherwise it returns the newer
                // value and the loop retries. Example: if two threads add at once, one exchange
                // fails, that thread rebuilds from the other's result, and both handlers end up
                // subscribed.
                EventHandler<AddressEventArgs> current = changedHandler;
                EventHandler<AddressEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<AddressEventArgs> combined = (EventHandler<AddressEventArgs>)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref changedHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler<AddressEventArgs> current = changedHandler;
                EventHandler<AddressEventArgs> previous;
                do
                {
                    previous = current;
                    // Delegate.Remove returns the list unchanged when the handler is not
                    // subscribed, so removing an unknown handler leaves the field as it was.
                    EventHandler<AddressEventArgs> reduced = (EventHandler<AddressEventArgs>)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref changedHandler, reduced, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap pattern as SelectionChanged, applied to the
        /// colorChangedHandler field.
        /// </summary>
        public event Action<MapEntity> ColorChanged
        {
            add
            {
                Action<MapEntity> current = colorChangedHandler;
                Action<MapEntity> previous;
                do
                {
                    previous = current;
                    Action<MapEntity> combined = (Action<MapEntity>)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref colorChangedHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                Action<MapEntity> current = colorChangedHandler;
                Action<MapEntity> previous;
                do
                {
                    previous = current;
                    Action<MapEntity> reduced = (Action<MapEntity>)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref colorChangedHandler, reduced, previous);
                }
                while (current != previous);
            }
        }

        public AddressRulerControl()
        {
            items = new List<PageNavigator>();
            // The margins are readonly and set only here: 50 left, 15 right, and 25 top and
            // bottom, so 65 units are reserved horizontally and 50 vertically.
            leftMargin = 50;
            topMargin = 25;
            rightMargin = 15;
            bottomMargin = 25;
            cursorPosition = EmptyPoint;
            readOnlyMode = false;

            // GetMethods returns only public methods; First throws InvalidOperationException if
            // none satisfies IsMapEditorControl, and then the constructor fails.
            MethodInfo[] methods = typeof(AddressRulerControl).GetMethods();
            firstMethod = methods.Where(IsMapEditorControl).First();

            InitializeLayout(this);
            BuildContextMenu();
            // Opaque tells WinForms not to paint the background, and AllPaintingInWmPaint skips
            // the erase-background message, so the control must cover its whole area itself;
            // Selectable together with TabStop lets it take keyboard focus.
            SetControlStyle(this, ControlStyles.Opaque | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint, true);
            SetTabStop(this, true);
            UpdateControlStyles(this);
            SetContextMenuStrip(this, contextMenu);
            SetControlText(this, "");

            // The as cast yields null if the resource entry is not a GridColorScheme.
            colorSource = SollaBexLauncher.GetResources()[ResourceIndex.ColorScheme] as GridColorScheme;
            // Subscribing here keeps the control's and the renderer's backgrounds in step with
            // later changes to the shared scheme, which OnSettingsChanged handles.
            AddClickHandler(colorSource, new EventHandler(OnSettingsChanged));

            // The renderer is created before any call that sets its background, since the next
            // lines and SetColorSource both write to cachedGraphics.
            cachedGraphics = new DirectXText.TextRenderer(this);
            resourceHandle = ApplyBitmap(cachedGraphics, Resources.Symbol_Configuration);
            SetControlBackColor(this, GetBackColor2(GetColorSource()));
            // The background is applied twice, once to the WinForms control and once to the
            // renderer, so both layers show the same color.
            SetColor4BackColor(cachedGraphics, new SlimDX.Color4(GetBackColor2(GetColorSource())));
            focusListener = new ToolTip();
            // Starts inactive; only SetActive changes this flag.
            SetActive(false);
        }

        /// <summary>
        /// Repeats the constructor's two background assignments from the current scheme, then
        /// invalidates so the new color appears on the next paint.
        /// </summary>
        private void OnSettingsChanged(object sender, EventArgs e)
        {
            SetControlBackColor(this, GetBackColor2(GetColorSource()));
            SetColor4BackColor(cachedGraphics, new SlimDX.Color4(GetBackColor2(GetColorSource())));
            InvalidateControl(this);
        }
    }
}
