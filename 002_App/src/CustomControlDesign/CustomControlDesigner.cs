/*
 * Puts a designer whose type is looked up by name and made through reflection inside this
 * ControlDesigner, and hands most designer work to that inner designer. Initialize must run first:
 * it creates the inner designer, finds two of its non-public methods, ties it to the component and
 * registers a DesignerCommandSet service for the site. Property, event and attribute filtering
 * goes through both designers, and then chosen properties and events are hidden from the property
 * grid. Hit testing and notify messages go to the inner designer through the stored MethodInfo
 * objects.
 */
#define DEBUG
using System.Runtime.CompilerServices;
using Diagnostics2;
using Localization3;

namespace CustomControlDesign
{
    public partial class CustomControlDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        #region Fields

        /// <summary>
        /// The reflected form below is this value plus 0x2000: 0x2000 + 0x4E = 0x204E.
        /// </summary>
        private const int WM_NOTIFY = 0x4E;
        private const int WM_REFLECT_NOTIFY = 0x204E;

        /// <summary>
        /// Stays null until Initialize sets it, and is cast to ComponentDesigner wherever it is
        /// used, which is why Dispose checks it for null.
        /// </summary>
        protected object LoadedDesigner;
        /// <summary>
        /// Holds the same instance as LoadedDesigner, seen through IDesignerFilter by the filter
        /// overrides.
        /// </summary>
        protected object DesignerFilter;
        /// <summary>
        /// Set in Initialize from a non-public instance method of the inner designer's type, and
        /// invoked by GetHitTest; it stays null if the lookup finds nothing.
        /// </summary>
        protected object HitTestMethod;
        /// <summary>
        /// Set the same way and invoked by WndProc, but only for notify messages.
        /// </summary>
        protected object WndProcMethod;

        #endregion Fields

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CustomControlDesigner()
        {
            Bootstrapper.Initialize();
        }

        #endregion Constructors

        #region Properties

        public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // An empty collection comes back unchanged; the type check stops a first list that
                // is already a CustomActionList from being wrapped a second time.
                var lists = ((System.ComponentModel.Design.ComponentDesigner)LoadedDesigner).ActionLists;
                if (lists.Count > 0 && !(lists[0] is CustomActionList))
                    lists[0] = new CustomActionList(this, lists[0]);
                return lists;
            }
        }

        public override System.Collections.ICollection AssociatedComponents
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Joins the base designer's components with the inner designer's components; a
                // component both of them report appears twice.
                var components = new System.Collections.ArrayList(base.AssociatedComponents);
                components.AddRange(((System.ComponentModel.Design.ComponentDesigner)LoadedDesigner).AssociatedComponents);
                return components;
            }
        }

        #endregion Properties

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // A second type name is tried when the first does not resolve, and an
            // ArgumentException is thrown when neither does.
            System.Type designerType = System.Type.GetType(StringTable.GetFormatName(181172));
            if (designerType == null)
                designerType = System.Type.GetType(StringTable.GetFormatName(181294));
            if (designerType == null)
                throw new System.ArgumentException(StringTable.GetFormatName(181550));

            // The null argument array selects a public parameterless constructor; the cast throws
            // if the created object is not a ControlDesigner.
            LoadedDesigner = (System.Windows.Forms.Design.ControlDesigner)System.Activator.CreateInstance(designerType, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, null, null);
            DesignerFilter = LoadedDesigner;
            HitTestMethod = designerType.GetMethod(StringTable.GetFormatName(181616), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            WndProcMethod = designerType.GetMethod(StringTable.GetFormatName(181640), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // These asserts and the Debug.Fail below are compiled in because DEBUG is defined at
            // the top of this file.
            System.Diagnostics.Debug.Assert(HitTestMethod != null, StringTable.GetFormatName(181658));
            System.Diagnostics.Debug.Assert(WndProcMethod != null, StringTable.GetFormatName(181778));

            // Lets TypeDescriptor treat the inner designer as an object associated with the
            // component.
            System.ComponentModel.TypeDescriptor.CreateAssociation(component, LoadedDesigner);

            // A null site gives a null container, and no service is added; a command set that
            // already exists is kept, and in both cases the else branch runs.
            var container = (System.ComponentModel.Design.IServiceContainer)component.Site;
            if (container != null && this.GetService(typeof(System.ComponentModel.Design.DesignerCommandSet)) == null)
                container.AddService(typeof(System.ComponentModel.Design.DesignerCommandSet), new DesignerCommandProvider(this));
            else
                System.Diagnostics.Debug.Fail(StringTable.GetFormatName(181892));

            ((System.ComponentModel.Design.ComponentDesigner)LoadedDesigner).Initialize(component);
            // The inner designer is set up before the base; RemoveDuplicateActionLists comes last
            // because it reads a field of the base designer and asks for a service through it.
            base.Initialize(component);
            RemoveDuplicateActionLists();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
        {
            // Base first, then the inner designer, the same order Initialize uses.
            base.InitializeNewComponent(defaultValues);
            ((System.ComponentModel.Design.ComponentDesigner)LoadedDesigner).InitializeNewComponent(defaultValues);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // When disposing is false only the base part runs, and the inner designer is left as
            // it is.
            if (disposing && LoadedDesigner != null)
                ((System.ComponentModel.Design.ComponentDesigner)LoadedDesigner).Dispose();
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveDuplicateActionLists()
        {
            // Gets a private field of ControlDesigner by name and removes the action list held in
            // it from the DesignerActionService for this control. It returns quietly when the
            // field, its value or the service is missing.
            var f = typeof(System.Windows.Forms.Design.ControlDesigner).GetField(StringTable.GetFormatName(182022), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (f == null) return;

            var d = (System.ComponentModel.Design.DesignerActionList) f.GetValue(this);

            if (d == null) return;

            var _ = (System.ComponentModel.Design.DesignerActionService) this.GetService(typeof(System.ComponentModel.Design.DesignerActionService));
            if (_ == null) return;

            _.Remove(this.Control, d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void PreFilterProperties(System.Collections.IDictionary properties)
        {
            // Both designers add their descriptors before any are hidden; seven fixed names and
            // every key that starts with a given prefix are then marked non-browsable.
            base.PreFilterProperties(properties);
            ((System.ComponentModel.Design.IDesignerFilter)DesignerFilter).PreFilterProperties(properties);

            var hidden = new System.Collections.Generic.List<string>(new string[]
            {
                StringTable.GetFormatName(182052),
                StringTable.GetFormatName(182086),
                StringTable.GetFormatName(182130),
                StringTable.GetFormatName(182156),
                StringTable.GetFormatName(182188),
                StringTable.GetFormatName(182210),
                StringTable.GetFormatName(182244)
            });

            // Names are collected first and the dictionary is changed only after the walk, since
            // changing a dictionary while enumerating its keys is not allowed.
            System.Collections.IEnumerator keys = properties.Keys.GetEnumerator();
            try
            {
                while (keys.MoveNext())
                {
                    string name = (string)keys.Current;
                    if (name.StartsWith(StringTable.GetFormatName(182270)))
                        hidden.Add(name);
                }
            }
            finally
            {
                var disposable = keys as System.IDisposable;
                if (disposable != null) disposable.Dispose();
            }

            // A CheckedListView hides eight more properties.
            if (this.Control is CheckedListViewControls.CheckedListView)
            {
                hidden.AddRange(new string[]
                {
                    StringTable.GetFormatName(182288),
                    StringTable.GetFormatName(182320),
                    StringTable.GetFormatName(182372),
                    StringTable.GetFormatName(182440),
                    StringTable.GetFormatName(182484),
                    StringTable.GetFormatName(182524),
                    StringTable.GetFormatName(182548),
                    StringTable.GetFormatName(182610)
                });
            }

            foreach (string name in hidden)
            {
                // Replaces each entry with a copy that carries BrowsableAttribute(false), so the
                // grid hides it while the entry stays in the dictionary.
                var descriptor = System.ComponentModel.TypeDescriptor.CreateProperty(typeof(Platform.ObjectListView), (System.ComponentModel.PropertyDescriptor)properties[name], new System.Attribute[] { new System.ComponentModel.BrowsableAttribute(false) });
                properties[name] = descriptor;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void PreFilterEvents(System.Collections.IDictionary events)
        {
            base.PreFilterEvents(events);
            ((System.ComponentModel.Design.IDesignerFilter)DesignerFilter).PreFilterEvents(events);

            // Eight event names are hidden for every control, in the same way as the properties.
            var hidden = new System.Collections.Generic.List<string>(new string[]
            {
                StringTable.GetFormatName(182656),
                StringTable.GetFormatName(182688),
                StringTable.GetFormatName(182722),
                StringTable.GetFormatName(182758),
                StringTable.GetFormatName(182778),
                StringTable.GetFormatName(182804),
                StringTable.GetFormatName(182846),
                StringTable.GetFormatName(182890)
            });

            // A CheckedListView hides six more events.
            if (this.Control is CheckedListViewControls.CheckedListView)
            {
                hidden.AddRange(new string[]
                {
                    StringTable.GetFormatName(182960),
                    StringTable.GetFormatName(183002),
                    StringTable.GetFormatName(183044),
                    StringTable.GetFormatName(183088),
                    StringTable.GetFormatName(183124),
                    StringTable.GetFormatName(183176)
                });
            }

            foreach (string name in hidden)
            {
                // Each event descriptor is swapped for a copy marked non-browsable.
                var descriptor = System.ComponentModel.TypeDescriptor.CreateEvent(typeof(Platform.ObjectListView), (System.ComponentModel.EventDescriptor)events[name], new System.Attribute[] { new System.ComponentModel.BrowsableAttribute(false) });
                events[name] = descriptor;
            }
        }

        /// <summary>
        /// Post-filters run the inner designer first and the base last, the reverse of the order in
        /// the pre-filters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void PostFilterAttributes(System.Collections.IDictionary attributes)
        {
            ((System.ComponentModel.Design.IDesignerFilter)DesignerFilter).PostFilterAttributes(attributes);
            // The base runs after the inner designer here.
            base.PostFilterAttributes(attributes);
        }

        /// <summary>
        /// Same inner-then-base order as PostFilterAttributes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void PostFilterEvents(System.Collections.IDictionary events)
        {
            ((System.ComponentModel.Design.IDesignerFilter)DesignerFilter).PostFilterEvents(events);
            base.PostFilterEvents(events);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool GetHitTest(System.Drawing.Point point)
        {
            // The inner designer's result is unboxed to bool and returned as the hit-test answer.
            return (bool)((System.Reflection.MethodBase)HitTestMethod).Invoke(LoadedDesigner, new object[] { point });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            int msg = m.Msg;
            // WM_NOTIFY or its reflected form goes to the inner designer; the return keeps the
            // base from handling the same message again, and all other messages go to the base.
            if (msg == WM_NOTIFY || msg == WM_REFLECT_NOTIFY)
            {
                ((System.Reflection.MethodBase)WndProcMethod).Invoke(LoadedDesigner, new object[] { m });
                return;
            }
            base.WndProc(ref m);
        }

        #endregion Methods

        #region Classes

        /// <summary>
        /// Command set registered by Initialize; it answers two command names from the outer
        /// designer and leaves every other request to the base implementation.
        /// </summary>
        private class DesignerCommandProvider : System.ComponentModel.Design.DesignerCommandSet
        {
            #region Fields

            /// <summary>
            /// Stored as object and cast back to ComponentDesigner when used.
            /// </summary>
            private readonly object designer;

            #endregion Fields

            #region Methods

            [MethodImpl(MethodImplOptions.NoInlining)]
            public DesignerCommandProvider(System.ComponentModel.Design.ComponentDesigner designer)
            {
                Bootstrapper.Initialize();
                // May be null; GetCommands then always uses the base result.
                this.designer = designer;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override System.Collections.ICollection GetCommands(string value)
            {
                System.Collections.ICollection commands;
                // A match returns the outer designer's Verbs or ActionLists, so action lists pass
                // through the wrapping getter above.
                if (designer != null && value.Equals(StringTable.GetFormatName(183460)))
                    commands = ((System.ComponentModel.Design.ComponentDesigner)designer).Verbs;
                else if (designer != null && value.Equals(StringTable.GetFormatName(183474)))
                    commands = ((System.ComponentModel.Design.ComponentDesigner)designer).ActionLists;
                else commands = base.GetCommands(value);
                return commands;
            }

            #endregion Methods
        }

        #endregion Classes
    }
}
