/*
 * A grid cell holding a nullable check state and a text label, both kept on a ValidationRule page
 * attached to the cell's model. The constructor picks a view from the label, adds the rule page,
 * subscribes two shared components, installs a bool? editor and only then stores the label. The
 * label and check accessors all find that page by type, and the check state is keyed by a
 * reference to this cell.
 */
using System;

namespace CheckCells
{
    public class TriStateCheckBox : GridModel.GridCell
    {
        public TriStateCheckBox(string label, bool? checkValue) : base(checkValue)
        {
            Diagnostics2.Bootstrapper.Initialize();
            // A non-null, non-empty label such as "Done" selects the aligned view, while null or
            // "" selects the primary view.
            if (label != null && label.Length > 0) base.View = (Views2.ViewElement)Presentation.Views.ElementView.AlignedView;
            else base.View = (Views2.ViewElement)Presentation.Views.ElementView.PrimaryView;

            // The page must be added before SetLabel below, since every accessor finds it through
            // GetRule.
            base.Model.AddPage(new ValidationRules.ValidationRule());
            base.Subscribe((Controls.Events.ComponentBase)Input.Controls.ClickableInputControl.Instance);
            base.Subscribe((Controls.Events.ComponentBase)InvalidatingCells.InvalidatingCell.Instance);
            // The editor is typed to bool? to match the yes/no/indeterminate values of the check box.
            base.SetController(new Editors.ValueEditorControl(typeof(bool?)));
            base.GetController().SetFormatter(0);

            SetLabel(label);
        }

        private ValidationRules.ValidationRule GetRule()
        {
            // The page is found by its type, so the label and check accessors all share this one
            // rule.
            return (ValidationRules.ValidationRule)base.Model.FindPage(typeof(ValidationRules.ValidationRule));
        }

        public bool? GetChecked()
        {
            ValidationRules.ValidationRule rule = GetRule();
            var key = GetCheckContext();
            // Flag carries the stored state, where null stands for the indeterminate case.
            return rule.GetCheckState(key).Flag;
        }

        public void SetChecked(bool? value)
        {
            ValidationRules.ValidationRule rule = GetRule();
            var key = GetCheckContext();
            rule.SetChecked(key, value);
        }

        public string GetLabel() => (string)GetRule().Name;
        public void SetLabel(string label) => GetRule().Name = label;
        /// <summary>
        /// Both GetChecked and SetChecked key the rule's state by this reference.
        /// </summary>
        private CellEvents.CellReference GetCheckContext() => CreateReference();
        internal static void Initialize() { Diagnostics2.Bootstrapper.Initialize(); }
        internal static bool AlwaysTrue() => true;
        internal static bool AlwaysFalse() => false;
        internal static Type ResolveType(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);
        internal static object ReadProperty(object cache, Type type) => ((PageCaching.PageCache)cache).FindPage(type);
        internal static object ReadText(object rule) => ((ValidationRules.ValidationRule)rule).Name;
        internal static void WriteText(object rule, object text) => ((ValidationRules.ValidationRule)rule).Name = (string)text;
    }
}
