/*
 * Base editor for a single grid cell value: it stores the cell reference being edited, a string
 * text value, and active, enabled and dirty flags. TrySetValue is the write path. It raises the
 * cancelable Validating event, saves the cell's current value from the model's current page,
 * writes the converted new value, and raises Validated. If the conversion or write throws, it
 * reports the exception through ErrorRaised and writes the saved value back. Subclasses override
 * the virtual hooks for key handling, sizing and default values.
 */
namespace Editors
{
    using App.Lists;
    using CellAddressing;
    using CellEvents;
    using CellHosting;
    using Ui.Reporting;
    using Design.Converters;
    using Events.Base;
    using Events.Tagged;
    using ExceptionEvents;
    using Exceptions;
    using Cells;
    using GridControls;
    using Localization3;
    using Controls.Views;
    using PageCaching;
    using Reflection.Accessors;
    using Validation;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;

    /// <summary>
    /// Constructed as active and enabled with default cell flags, so TrySetValue accepts writes
    /// until SetIsActive(false) or SetEditable(false) is called.
    /// </summary>
    [ToolboxItem(false)] 
    public class ValueEditorControl : ValueTypeConverter 
    {
        private CellReference currentItem;
        private object textValue;
        private bool isActive;
        private CellFlags formatter;
        private bool isEnabled;
        private bool isDirty;
        private ValidatingEventHandler validatingHandler;
        private ItemEventHandler validatedHandler;
        private CellPaintEventHandler errorHandler;

        public ValueEditorControl(Type valueType) : base(valueType)
        {
            isActive = true;
            formatter = CellFlags.Default;
            isEnabled = true;
        }

        public CellReference GetCurrentItem() { return currentItem; }
        public GridCell GetDataModel() { return currentItem.Element; }
        public GridPosition GetBoundProperty() { return currentItem.Position; }
        protected void SetCurrentItem(CellReference a) { currentItem = a; }
        /// <summary>
        /// Only compares the argument with the stored text and changes nothing; two nulls compare
        /// equal.
        /// </summary>
        public bool ApplyTextChange(string a) { return a == GetTextValue(); }
        /// <summary>
        /// The cast holds because textValue is only assigned through SetTextValue, which takes a
        /// string.
        /// </summary>
        public string GetTextValue() { return (string)textValue; }
        public void SetTextValue(string a) { textValue = a; }
        public bool GetIsActive() { return isActive; }
        public void SetIsActive(bool a) { isActive = a; }
        /// <summary>
        /// Same effect as SetIsActive: when false, TrySetValue returns false before raising any
        /// event.
        /// </summary>
        public void SetEditable(bool a) { SetIsActive(a); }
        public CellFlags GetFormatter() { return formatter; }
        public void SetFormatter(CellFlags a) { formatter = a; }
        public virtual bool GetIsEnabled() { return isEnabled; }
        public virtual void SetIsEnabled(bool a) { isEnabled = a; }
        public virtual bool GetIsDirty() { return isDirty; }
        public virtual void SetIsDirty(bool a) { isDirty = a; }
        public bool HasDataModel() { return GetDataModel() != null; }

        /// <summary>
        /// Null Element or Grid gives ArgumentNullException; a host position different from the
        /// reference's position gives ProcessingException. A grid that is not a GridBase2, or a
        /// host that is not a CellHost, makes the casts throw InvalidCastException.
        /// </summary>
        internal virtual void CheckBinding(CellReference a)
        {
            if (a.Element == null)
            {
                throw new ArgumentNullException(StringTable.GetFormatName(207826));
            }
            if (a.Grid == null)
            {
                throw new ArgumentNullException(StringTable.GetFormatName(207862));
            }
            if (((CellHost)((GridBase2)a.Grid).CurrentHost).GetPosition() != a.Position)
            {
                throw new ProcessingException(StringTable.GetFormatName(207898));
            }
        }

        public virtual bool CanEdit() { return true; }
        internal virtual bool CanApply(bool a) { return true; }
        /// <summary>
        /// Always throws in this class, so callers need a subclass that overrides it.
        /// </summary>
        public virtual object GetDefaultValue() { throw new ProcessingException(StringTable.GetFormatName(207950)); }
        /// <summary>
        /// Passes the base class's DefaultInstance through TrySetValue, so validation, events and
        /// rollback apply the same way as for any other value.
        /// </summary>
        public virtual void Commit(CellReference a) { TrySetValue(a, DefaultInstance); }
        public virtual bool TrySetValue(CellReference a, object b)
        {
            TaggedCancelableEventArgs e = null;
            object d = null;
            bool f = false;

            if (!GetIsActive())
            {
                return false;
            }
            if (a.Element == null)
            {
                throw new ProcessingException(StringTable.GetFormatName(208006));
            }
            // The value that gets written is read back from e.Tag(), not taken directly from b.
            e = new TaggedCancelableEventArgs(a, b);
            OnValidating(e);
            if (!e.Cancel)
            {
                // The old value is read before the write so the catch block can restore it.
                d = ((PropertyAccessor)((PageCache)a.Element.Model).CurrentPage).GetValue(a);
                try
                {
                    ((PropertyAccessor)((PageCache)a.Element.Model).CurrentPage).SetValue(a, ConvertToValue(e.Tag()));
                    
                    OnValidated(new SourceEventArgs(a));
                }
                catch (Exception x)
                {
                    // The error is reported first, then the old value is written back, then Cancel
                    // is set so the method returns false.
                    OnError(new ExceptionEventArgs(x));
                    ((PropertyAccessor)((PageCache)a.Element.Model).CurrentPage).SetValue(a, d);
                    e.Cancel = true;
                }
            }
            // True only when no Validating handler cancelled and the conversion and write did not
            // throw.
            f = !e.Cancel;
            return f;
        }

        protected void OnValidated(SourceEventArgs a)
        {
            if (validatedHandler != null)
            {
                validatedHandler(this, a);
            }
        }

        protected void OnValidating(TaggedCancelableEventArgs a)
        {
            if (validatingHandler != null)
            {
                validatingHandler(this, a);
            }
        }

        [Obsolete("You should use the Control.Validating event")]
        public event ValidatingEventHandler Validating
        {
            add { validatingHandler += value; }
            remove { validatingHandler -= value; }
        }

        [Obsolete("You should use the Control.Validated event")]
        public event ItemEventHandler Validated
        {
            add { validatedHandler += value; }
            remove { validatedHandler -= value; }
        }

        public event CellPaintEventHandler ErrorRaised
        {
            add { errorHandler += value; }
            remove { errorHandler -= value; }
        }

        protected virtual void OnError(ExceptionEventArgs ex)
        {
            // Debug.WriteLine only produces output in builds where DEBUG is defined, so
            // ErrorRaised is the only report in other builds.
            Debug.WriteLine(string.Concat(StringTable.GetFormatName(208076), ex.Exception().ToString()));
            if (errorHandler != null)
            {
                errorHandler(this, ex);
            }
        }

        public virtual void ProcessKeyPress(char a) { }
        /// <summary>
        /// Size.Empty means no preferred size; subclasses that measure content override this.
        /// </summary>
        public virtual Size GetPreferredSize2(CellReference a) { return Size.Empty; }
    }
}
