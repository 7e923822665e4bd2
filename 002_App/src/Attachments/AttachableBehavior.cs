/*
 * Keeps an ObjectLink's source and target BufferedFile in step with two CarReportController
 * instances: the left one follows the source and the right one follows the target. An edit in
 * either controller is written back into the link, the file is tagged, and ObjectChanged is
 * raised. Left edits also start a document load on Parent. A ControlGroup action builds a new
 * target from the current source and disables the link. Controlled must be set by AttachTo before
 * either Set method runs, because those attach at once.
 */
using System;
using System.Threading.Tasks;
namespace Attachments
{
    using Contexts2;
    using CarReports;
    using FileBuffers;
    using SollaBex.Mod.Installer;
    using ClickableControls;
    using App.Delegates;
    using Controls2;

    public partial class AttachableBehavior : Controllers.IController<ObjectLink>
    {
        /// <summary>
        /// Backing delegate for ObjectChanged; it stays null until someone subscribes, so each
        /// raise checks it first.
        /// </summary>
        private EventHandler changed;
        private CarReportController leftAttachment;
        private CarReportController rightAttachment;
        private ControlGroup eventSource;

        public bool Enabled { get; set; }
        
        /// <summary>
        /// Each end is cast to BufferedFile and attached only when it is not null. Each call adds
        /// another subscription to both change events.
        /// </summary>
        public void AttachTo(ObjectLink a)
        {
            Controlled = a;
            if (Controlled.GetSource() != null)
            {
                GetLeftAttachment().AttachTo((BufferedFile)Controlled.GetSource());
            }
            if (Controlled.GetTarget() != null)
            {
                GetRightAttachment().AttachTo((BufferedFile)Controlled.GetTarget());
            }
            Controlled.SourceChanged += Controler_ParentChanged;
            Controlled.TargetChanged += Controler_ParentChanged;
        }
        
        public MapDocumentNode Parent { get; set; }
        
        private void Controler_ParentChanged(object a, EventArgs b)
        {
            if (Parent != null)
            {
            }
        }
        
        public ObjectLink Controlled { get; private set; }

        public CarReportController GetLeftAttachment()
        {
            return leftAttachment;
        }

        /// <summary>
        /// Attaches the new controller to the link's source right away, so Controlled must already
        /// be set; then it wires Parent and the write-back handler.
        /// </summary>
        public void SetLeftAttachment(CarReportController a)
        {
            leftAttachment = a;
            leftAttachment.AttachTo((BufferedFile)Controlled.GetSource());
            leftAttachment.Parent = this;
            leftAttachment.ObjectChanged += LeftAttachment_ObjectChanged;
        }

        public CarReportController GetRightAttachment()
        {
            return rightAttachment;
        }

        public void SetRightAttachment(CarReportController a)
        {
            rightAttachment = a;
            rightAttachment.AttachTo((BufferedFile)Controlled.GetTarget());
            rightAttachment.Parent = this;
            rightAttachment.ObjectChanged += RightAttachment_ObjectChanged;
        }

        public ControlGroup GetEventSource()
        {
            return eventSource;
        }

        public void SetEventSource(ControlGroup a)
        {
            eventSource = a;
        }
        
        /// <summary>
        /// The event source is created before its Action is hooked. The default controllers are
        /// stored directly, without the Parent or ObjectChanged wiring that the Set methods add.
        /// </summary>
        public AttachableBehavior()
        {
            Diagnostics2.Bootstrapper.Initialize();
            InitializeInstance(this);
            SetEventSource(new ControlGroup());
            GetEventSource().Action += new SenderEventHandler<IClickable>(HandleSourceAction);
            leftAttachment = new CarReportController();
            rightAttachment = new CarReportController();
        }
        
        /// <summary>
        /// The new target comes from passing the current source to the BufferedFile constructor.
        /// The right controller is then reattached so it follows that new target.
        /// </summary>
        public void HandleSourceAction(IClickable k)
        {
            Controlled.SetTarget(new BufferedFile((BufferedFile)Controlled.GetSource()));
            GetRightAttachment().AttachTo((BufferedFile)Controlled.GetTarget());
            Controlled.SetEnabled(false);
            if (changed != null)
            {
                changed.Invoke(this, null);
            }
        }
        
        /// <summary>
        /// Writes the controller's object back as the link source and tags it. It starts
        /// Parent.LoadDocumentAsync without waiting, raises ObjectChanged, then reattaches the left
        /// controller to the stored source.
        /// </summary>
        private void LeftAttachment_ObjectChanged(object a, EventArgs b)
        {
            Controlled.SetSource((BufferedFile)leftAttachment.Controlled);
            ((BufferedFile)Controlled.GetSource()).SetTag(Localization3.StringTable.GetFormatName(37450));
            global::TaskExtensions2.TaskExtensions2.CS2EOCjos1(Parent.LoadDocumentAsync(), null).ContinueWith((Action<Task<bool>>)delegate (Task<bool> aj) { });
            if (changed != null)
            {
                changed.Invoke(this, null);
            }
            GetLeftAttachment().AttachTo((BufferedFile)Controlled.GetSource());
        }
        
        /// <summary>
        /// Mirrors the left handler for the target, but it starts no document load and does no
        /// reattach.
        /// </summary>
        private void RightAttachment_ObjectChanged(object a, EventArgs b)
        {
            Controlled.SetTarget((BufferedFile)rightAttachment.Controlled);
            ((BufferedFile)Controlled.GetTarget()).SetTag(Localization3.StringTable.GetFormatName(37470));
            if (changed != null)
            {
                changed.Invoke(this, null);
            }
        }
        internal static void InitializeInstance(object a) { }

        /// <summary>
        /// Custom accessors forward subscriptions to the changed field.
        /// </summary>
        public event EventHandler ObjectChanged
        {
            add { changed += value; }
            remove { changed -= value; }
        }
    }
}
