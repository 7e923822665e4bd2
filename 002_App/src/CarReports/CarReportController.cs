/*
 * Lets the user load a BufferedFile through an open dialog and save it through a save dialog, and
 * shows the file's path in a linked text control. The constructor connects one control group to
 * the open flow and another to the save flow. Both flows share the controlled field, which
 * AttachTo sets and a successful open replaces. The save dialog's suggested name is built from
 * values reached through the Parent chain down to a ProjectView, and the actual save runs in the
 * dialog's FileOk handler. Small static helpers perform each cast and call the flows need, and
 * ObjectChanged subscribers are notified after an open.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Delegates;
using Attachments;
using Diagnostics2;
using SollaBex.Mod.Installer;
using FileBuffers;
using Indexing;
using Localization2;
using Localization3;
using SollaBex2;
using ProjectData;
using VehicleDiagnostics;
using ClickableControls;
namespace CarReports
{

    public partial class CarReportController: Controllers.IController<BufferedFile>
    {
        /// <summary>
        /// Holds the BufferedFile being edited as an object, cast back by Controlled and the
        /// helpers; while it is null the save handler returns early and the open flow skips its
        /// warning.
        /// </summary>
        private object controlled;

        /// <summary>
        /// Combined delegate of every ObjectChanged subscriber; Delegate.Remove returns it to null
        /// once the last one is removed, which is why RaiseChanged checks it first.
        /// </summary>
        private object changedHandler;

        private bool enabled;

        /// <summary>
        /// Start of the chain PrepareSaveDialog walks, so it must be set before a save request or
        /// that chain dereferences null.
        /// </summary>
        private AttachableBehavior parent;

        private Controls2.ControlGroup toolbarButton;

        private Controls2.ControlGroup menuButton;

        private LinkedTextControls.ControlGroup editor;

        /// <summary>
        /// Created on the first save request and kept, so later saves reuse the same dialog and its
        /// single FileOk subscription.
        /// </summary>
        private SaveFileDialog saveDialog;

        /// <summary>
        /// Created only on the first open request; its filter, title and last chosen name then
        /// persist between requests.
        /// </summary>
        private OpenFileDialog openDialog;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CarReportController()
        {
            // Runs first, before any control group is created.
            InitializeEnvironment();
            RegisterInstance( this );
            SetToolbarButton( new Controls2.ControlGroup() );
            // The toolbar group starts the open flow and the menu group below starts the save
            // flow; the editor gets no handler and only displays the current path.
            GetToolbarButton().Action += OnOpenRequested;
            SetMenuButton( new Controls2.ControlGroup() );
            GetMenuButton().Action += OnSaveRequested;
            SetEditor( new LinkedTextControls.ControlGroup() );
        }

        public bool Enabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return enabled;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                enabled = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AttachTo( BufferedFile file )
        {
            // Replaces the file without updating the editor text or raising ObjectChanged, unlike
            // a successful open.
            controlled = file;
        }

        public BufferedFile Controlled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A plain cast, so it returns null while nothing is attached.
                return ( BufferedFile )controlled;
            }
        }

        public AttachableBehavior Parent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return parent;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                parent = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Controls2.ControlGroup GetToolbarButton()
        {
            return toolbarButton;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetToolbarButton( Controls2.ControlGroup value )
        {
            toolbarButton = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Controls2.ControlGroup GetMenuButton()
        {
            return menuButton;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetMenuButton( Controls2.ControlGroup value )
        {
            menuButton = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LinkedTextControls.ControlGroup GetEditor()
        {
            return editor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetEditor( LinkedTextControls.ControlGroup value )
        {
            editor = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SaveFileDialog GetSaveDialog()
        {
            return saveDialog;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSaveDialog( SaveFileDialog value )
        {
            saveDialog = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OpenFileDialog GetOpenDialog()
        {
            return openDialog;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetOpenDialog( OpenFileDialog value )
        {
            openDialog = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrepareSaveDialog(  )
        {
            // The dialog is made once, but the name, filter and title below are set again on every
            // call, so the suggested name follows the current project values.
            if(GetSaveDialog() == null)
            {
                SetSaveDialog( new SaveFileDialog() );
            }
            SaveFileDialog dialog = GetSaveDialog();
            // The eleven parts alternate: even indexes 0 to 10 hold table strings, and odd indexes
            // 1 to 9 hold brand, model, chassis, engine name and ECU software number, each reached
            // again through Parent, its Parent as MapDocumentNode, that node's ECU session and the
            // session's Controlled ProjectView.
            string[] parts = new string[11];
            parts[0] = StringTable.GetFormatName( 23324 );
            // Each value is cast to string, so a project value of another type throws
            // InvalidCastException here; a null value becomes empty text in the concatenation.
            parts[1] = ( string )GetCarBrand( GetControlledObject( GetSourceObject( GetParentObject( Parent ) ) ) );
            parts[2] = StringTable.GetFormatName( 23350 );
            parts[3] = ( string )GetCarModel( GetControlledObject( GetSourceObject( GetParentObject( Parent ) ) ) );
            parts[4] = StringTable.GetFormatName( 23356 );
            parts[5] = ( string )GetCarYear( GetControlledObject( GetSourceObject( GetParentObject( Parent ) ) ) );
            parts[6] = StringTable.GetFormatName( 23362 );
            parts[7] = ( string )GetCarColor( GetControlledObject( GetSourceObject( GetParentObject( Parent ) ) ) );
            parts[8] = StringTable.GetFormatName( 23370 );
            parts[9] = ( string )GetCarPrice( GetControlledObject( GetSourceObject( GetParentObject( Parent ) ) ) );
            parts[10] = StringTable.GetFormatName( 23400 );
            // string.Concat adds no separator, so any spacing or punctuation between the values
            // has to come from the table strings.
            SetFileName( dialog,ConcatLines( parts ) );
            SetFilter( GetSaveDialog(),StringTable.GetFormatName( 23406 ) );
            SetTitle( GetSaveDialog(),StringTable.GetFormatName( 23446 ) );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSaveRequested( IClickable sender )
        {
            // Runs before the handler is attached, because it may be what creates the dialog.
            PrepareSaveDialog();
            // The FileOk handler is removed and added again each time, so it is registered once.
            GetSaveDialog().FileOk -= new CancelEventHandler( OnSaveFileOk );
            AddFileOkHandler( GetSaveDialog(),new CancelEventHandler( OnSaveFileOk ) );
            // The result is ignored: the save happens in OnSaveFileOk, which the dialog raises
            // when the user confirms a name.
            ShowDialog3( GetSaveDialog() );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSaveFileOk( object sender,CancelEventArgs e )
        {
            // An empty name ends the handler without saving; the CancelEventArgs is never set, so
            // the dialog closes in every case.
            if(GetTextLength( GetFileName( GetSaveDialog() ) ) <= 0)
            {
                return;
            }
            if(controlled == null)
            {
                return;
            }
            // The file is saved under the chosen name, and the editor then shows the path that the
            // file reports; a file that can't be written shows the file-access error instead.
            try
            {
                // Only I/O and access errors are caught; any other exception from Save leaves this
                // handler.
                SetName( controlled,GetFileName( GetSaveDialog() ) );
            }
            catch( Exception exception ) when( exception is System.IO.IOException || exception is UnauthorizedAccessException )
            {
                // The message text is looked up by error code in the viewer settings' language
                // object and the caption comes from the string table; the return keeps the
                // editor's old text.
                ShowMessage( ( ( Text.Rendering.LanguageInfo )( SollaBexLauncher.GetSettings()[ResourceIndex.Viewer] as ViewerSettings ).Language ).GetErrorMessage( ErrorCode.FileAccessError ),StringTable.GetFormatName( 30566 ),MessageBoxButtons.OK,MessageBoxIcon.Hand );
                return;
            }
            SetText( GetEditor(),GetName( controlled ) );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseChanged(  )
        {
            // With no subscribers, invoking the field would throw, hence the early return.
            if(changedHandler == null)
            {
                return;
            }
            // Subscribers get this controller as sender and a null EventArgs.
            RaiseEvent( changedHandler,this,null );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnOpenRequested( IClickable sender )
        {
            if(controlled != null)
            {
                bool skipWarning;
                // Only a file whose tag equals table entry 23474 can trigger the warning; any
                // other tag skips it.
                if(!AreEqual( GetIdentifier( controlled ),StringTable.GetFormatName( 23474 ) ))
                {
                    skipWarning = true;
                }
                else
                {
                    // For a matching tag, the viewer setting decides: ShowOriginalMessage false
                    // skips the warning, true shows the Yes/No message.
                    skipWarning = !GetShowOriginalMessage( SollaBexLauncher.GetStoresByKind()[ResourceIndex.ViewerSettings] as ViewerSettings );
                }
                // Answering No keeps the current file and shows no open dialog; Yes or a skipped
                // warning continues.
                if(!skipWarning && ShowMessage( StringTable.GetFormatName( 23494 ),StringTable.GetFormatName( 23694 ),MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation ) == DialogResult.No)
                {
                    return;
                }
            }
            // Only the first request builds the dialog, so later requests start with the
            // previously chosen name.
            if(GetOpenDialog() == null)
            {
                PrepareOpenDialog();
            }
            // Cancelling or closing the dialog returns without touching the current file.
            if(ShowDialog3( GetOpenDialog() ) != DialogResult.OK)
            {
                return;
            }
            if(GetTextLength( GetFileName( GetOpenDialog() ) ) <= 0)
            {
                return;
            }
            // The current object is replaced by a new BufferedFile for the chosen path; nothing is
            // saved first.
            controlled = new BufferedFile( ( string )GetFileName( GetOpenDialog() ) );
            SetText( GetEditor(),GetName( controlled ) );
            // Raised last, after the field and editor are updated, so subscribers see the new file
            // through Controlled.
            RaiseChanged();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrepareOpenDialog(  )
        {
            SetOpenDialog( new OpenFileDialog() );
            SetFilter( GetOpenDialog(),StringTable.GetFormatName( 23750 ) );
            // An empty name opens the dialog with no file preselected.
            SetFileName( GetOpenDialog(),"" );
            SetTitle( GetOpenDialog(),StringTable.GetFormatName( 23780 ) );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombineDelegates( object a,object b )
        {
            // Delegate.Combine returns the other argument when one is null, so the first
            // subscription works from a null field.
            return Delegate.Combine( ( Delegate )a,( Delegate )b );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object RemoveDelegate( object a,object b )
        {
            // Delegate.Remove drops the last matching occurrence and returns null when nothing is
            // left.
            return Delegate.Remove( ( Delegate )a,( Delegate )b );
        }

        internal static void RegisterInstance( object a ) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeEnvironment(  )
        {
            Bootstrapper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetParentObject( object a )
        {
            // First step of the save-name chain; the result is then cast to MapDocumentNode.
            return ( ( AttachableBehavior )a ).Parent;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSourceObject( object a )
        {
            // The session's Controlled object is the ProjectView read by the value getters below.
            return ( ( MapDocumentNode )a ).GetEcuSession();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlledObject( object a )
        {
            return ( ( EcuSession )a ).Controlled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCarBrand( object a )
        {
            return ( ( ProjectView )a ).CarBrand;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCarModel( object a )
        {
            return ( ( ProjectView )a ).CarModel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCarYear( object a )
        {
            // Returns the ProjectView's chassis value, used at index 5 of the save name.
            return ( ( ProjectView )a ).GetCarChassis();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCarColor( object a )
        {
            // Returns the engine name, used at index 7.
            return ( ( ProjectView )a ).GetEngineName();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCarPrice( object a )
        {
            // Returns the ECU software number, used at index 9.
            return ( ( ProjectView )a ).GetEcuSoftwareNumber();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatLines( object a )
        {
            // The cast to string[] fits only the array built in PrepareSaveDialog.
            return string.Concat( ( string[] )a );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFileName( object a,object b )
        {
            ( ( FileDialog )a ).FileName = ( string )b;
        }

        /// <summary>
        /// FileDialog.Filter needs description and pattern in pairs and throws ArgumentException
        /// otherwise, so the text passed in must end with a description that the appended all-files
        /// pattern can pair with.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFilter( object a,object b )
        {
            // The filters are hidden strings; each placeholder names one pattern, all files.
            ( ( FileDialog )a ).Filter = ( string )b + "|*.*";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTitle( object a,object b )
        {
            ( ( FileDialog )a ).Title = ( string )b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddFileOkHandler( object a,object b )
        {
            ( ( FileDialog )a ).FileOk += ( CancelEventHandler )b;
        }

        /// <summary>
        /// Shows the dialog modally; the open flow continues only on OK.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowDialog3( object a )
        {
            return ( ( CommonDialog )a ).ShowDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileName( object a )
        {
            return ( ( FileDialog )a ).FileName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTextLength( object a )
        {
            // Used with a <= 0 test, which for a length means an empty name.
            return ( ( string )a ).Length;
        }

        /// <summary>
        /// Saves the BufferedFile to the given path; the I/O and access errors that OnSaveFileOk
        /// catches come from here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetName( object a,object b )
        {
            ( ( BufferedFile )a ).Save( ( string )b );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetName( object a )
        {
            // The file's own path, shown in the editor after open and save.
            return ( ( BufferedFile )a ).GetPath();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetText( object a,object b )
        {
            ( ( LinkedTextControls.ControlGroup )a ).Text = ( string )b;
        }

        /// <summary>
        /// The stored delegate is cast to EventHandler, which matches the type of the ObjectChanged
        /// event.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseEvent( object a,object b,object c )
        {
            ( ( EventHandler )a ).Invoke( b,( EventArgs )c );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetIdentifier( object a )
        {
            // The file's tag, compared with a table string to decide whether opening another file
            // warns first.
            return ( ( BufferedFile )a ).GetTag();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreEqual( object a,object b )
        {
            // Compares string values; two nulls are equal, and null never equals non-null text.
            return ( string )a == ( string )b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetShowOriginalMessage( object a )
        {
            return ( ( ViewerSettings )a ).ShowOriginalMessage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessage( object a,object b,MessageBoxButtons c,MessageBoxIcon d )
        {
            // Returns the button pressed, which only the open warning inspects.
            return MessageBox.Show( ( string )a,( string )b,c,d );
        }

        public event EventHandler ObjectChanged
        {
            // Subscribers are kept in the untyped field, so RaiseChanged can invoke them through
            // RaiseEvent.
            add { changedHandler = CombineDelegates( changedHandler,value ); }
            remove { changedHandler = RemoveDelegate( changedHandler,value ); }
        }
    }
}
