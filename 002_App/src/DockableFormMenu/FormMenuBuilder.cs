/*
 * Builds one checkable menu item per dictionary form, titled with its text, each in its own
 * control group whose Action activates that form.
 */
using System.Collections.Generic;
namespace DockableFormMenu
{
    public class FormMenuBuilder
    {
        public readonly List<Docking.Items.CheckableMenuItem> MenuItems;
        public FormMenuBuilder(Dictionary<string, FentaNia.DockableForm> forms)
        {
            MenuItems = new List<Docking.Items.CheckableMenuItem>();
            foreach (KeyValuePair<string, FentaNia.DockableForm> form in forms)
            {
                FentaNia.DockableForm dockableForm = form.Value;
                var group = new Controls2.ControlGroup();
                // The clickable argument is ignored; the captured form is activated.
                group.Action += new App.Delegates.SenderEventHandler<ClickableControls.IClickable>(delegate(ClickableControls.IClickable clickable)
                {
                    dockableForm.Activate();
                });
                var item = new Docking.Items.CheckableMenuItem
                {
                    Text = dockableForm.Text
                };
                group.AddControl(item);
                // Order follows dictionary enumeration; an empty dictionary gives an empty list.
                MenuItems.Add(item);
            }
        }
    }
}
