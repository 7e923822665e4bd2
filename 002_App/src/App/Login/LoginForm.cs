using System.Drawing;
using System.Windows.Forms;
using Choices;
using Selections;

namespace App.Login
{
    /// <summary>
    /// The diff view's find box (DumpDiffView.DiffNodeController names it LoginForm): values typed
    /// as decimal or hexadecimal numbers separated by spaces, searched from the top of the dump or
    /// from the cursor. The controller hooks ConfirmButton to the backward search and
    /// CancelButton to the forward one. Closing only hides the box, so it can be shown again.
    /// </summary>
    public class LoginForm : Form
    {
        private readonly TextBox input;
        private readonly RadioButton decimalKind;
        private readonly RadioButton hexadecimalKind;
        private readonly RadioButton fromTop;
        private readonly RadioButton fromCursor;

        public Button ConfirmButton { get; }

        public new Button CancelButton { get; }

        public LoginForm()
        {
            input = new TextBox { Name = "input", Location = new Point(8, 8), Width = 264 };
            decimalKind = new RadioButton { Name = "decimalKind", Text = "Dec", Location = new Point(8, 36), AutoSize = true, Checked = true };
            hexadecimalKind = new RadioButton { Name = "hexadecimalKind", Text = "Hex", Location = new Point(72, 36), AutoSize = true };
            Panel start = new Panel { Location = new Point(136, 32), Size = new Size(140, 24) };
            fromTop = new RadioButton { Name = "fromTop", Text = "|<", Location = new Point(0, 4), AutoSize = true, Checked = true };
            fromCursor = new RadioButton { Name = "fromCursor", Text = "I", Location = new Point(64, 4), AutoSize = true };
            start.Controls.Add(fromTop);
            start.Controls.Add(fromCursor);
            ConfirmButton = new Button { Name = "previous", Text = "<", Location = new Point(8, 64), Width = 128 };
            CancelButton = new Button { Name = "next", Text = ">", Location = new Point(144, 64), Width = 128 };
            Controls.AddRange(new Control[] { input, decimalKind, hexadecimalKind, start, ConfirmButton, CancelButton });
            ClientSize = new Size(280, 96);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            FormClosing += (sender, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        public string GetInputText() => input.Text;

        public ChoiceResult GetSelectedChoice() => fromCursor.Checked ? ChoiceResult.FromCursor : ChoiceResult.FromTop;

        public SelectionResult GetSelectedKind() => hexadecimalKind.Checked ? SelectionResult.Hexadecimal : SelectionResult.Decimal;
    }
}
