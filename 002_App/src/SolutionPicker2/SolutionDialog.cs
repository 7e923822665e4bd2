using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SollaBex.HttpApi.Paid;

namespace SolutionPicker2
{
    /// <summary>
    /// The admin's dialog for a new solution (SolutionMenuBuilder.OnCreateSolutionClick): its
    /// title, description, type and the service it belongs to. The caller sets the hash and the
    /// project information before sending it.
    /// </summary>
    public class SolutionDialog : Form
    {
        readonly TextBox titleBox = new TextBox { Name = "titleBox", Location = new Point(12, 12), Width = 300 };
        readonly TextBox descriptionBox = new TextBox { Name = "descriptionBox", Location = new Point(12, 40), Size = new Size(300, 80), Multiline = true };
        /// <summary>
        /// The list shows each ServiceDto's Title property.
        /// </summary>
        readonly ComboBox serviceBox = new ComboBox { Name = "serviceBox", Location = new Point(12, 128), Width = 300, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Title" };
        readonly ComboBox typeBox = new ComboBox { Name = "typeBox", Location = new Point(12, 156), Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };

        /// <summary>
        /// Private: ShowSolutionDialog is the only way to build and show it.
        /// </summary>
        SolutionDialog(List<ServiceDto> services)
        {
            var ok = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(12, 188) };
            var cancel = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 188) };
            ClientSize = new Size(324, 222);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Text = "Solution";
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { titleBox, descriptionBox, serviceBox, typeBox, ok, cancel });

            serviceBox.Items.AddRange(services.ToArray<object>());
            typeBox.Items.AddRange(Enum.GetValues(typeof(SolutionType)).Cast<object>().ToArray());
            // Always selecting the first type keeps SelectedItem non-null for the cast below. This
            // throws if SolutionType has no members.
            typeBox.SelectedIndex = 0;
        }

        /// <summary>The solution as filled in, or null when the dialog is cancelled.</summary>
        public static SolutionDto ShowSolutionDialog(IWin32Window owner, List<ServiceDto> services)
        {
            // ShowDialog does not dispose the form on close, so its fields can still be read here.
            // The using block disposes it afterwards.
            using (var dialog = new SolutionDialog(services))
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                    return null;
                // With no service picked, the service id passed is null.
                return new SolutionDto(
                    null,
                    (dialog.serviceBox.SelectedItem as ServiceDto)?.Id,
                    null,
                    (SolutionType)dialog.typeBox.SelectedItem,
                    dialog.titleBox.Text,
                    dialog.descriptionBox.Text);
            }
        }
    }
}
