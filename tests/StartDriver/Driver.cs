// Test helper (not part of the program): runs the program's own start (App.exe's entry point) in
// this process while a timer plays the user's part in the start's windows, and prints one line for
// each window and each splash status it sees. The start tests (tests/Start) run it as a child
// process, because the start's refusals end the program.
//
//   StartDriver.exe BACKEND sign-in LOGIN PASSWORD
//   StartDriver.exe BACKEND register LOGIN PASSWORD CONFIRMATION
namespace StartDriver
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    public static class Driver
    {
        private static string[] args;
        private static readonly HashSet<Form> seen = new HashSet<Form>();

        public static void Main(string[] arguments)
        {
            args = arguments;
            // The program reads the back end's address from the running program's .config.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove("BackEndAddress");
            config.AppSettings.Settings.Add("BackEndAddress", args[0]);
            config.Save(ConfigurationSaveMode.Modified);
            // The add-in folder the kernel lists, which the program's build makes beside App.exe.
            Directory.CreateDirectory(Application.StartupPath + "S560");

            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                    if (seen.Add(form))
                        Answer(form);
            };
            timer.Start();
            Assembly.LoadFrom(Path.Combine(Application.StartupPath, "App.exe")).EntryPoint.Invoke(null, null);
        }

        private static void Say(string line) => Console.WriteLine(line);

        private static Control Find(Control parent, string name) =>
            parent.Controls.Find(name, true).Single();

        private static void Answer(Form form)
        {
            switch (form.GetType().FullName)
            {
                case "SplashForm":
                    Label status = form.Controls.OfType<Label>().Single();
                    Say("splash: " + status.Text);
                    status.TextChanged += (sender, e) => Say("splash: " + status.Text);
                    break;
                case "LoginForms.LoginForm":
                    Say("sign-in form: " + form.Text);
                    if (args[1] == "sign-in")
                    {
                        Find(form, "S8860").Text = args[2];
                        Find(form, "S8796").Text = args[3];
                        ((Button)Find(form, "S8762")).PerformClick();
                    }
                    else
                    {
                        // The link to the registration form.
                        typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(Find(form, "S8674"), new object[] { new LinkLabelLinkClickedEventArgs(null) });
                    }
                    break;
                case "LoginDialogApp.LoginForm":
                    Say("registration form: " + form.Text);
                    Find(form, "S40692").Text = args[2];
                    Find(form, "S40666").Text = args[3];
                    Find(form, "S40568").Text = args[4];
                    ((Button)Find(form, "S40626")).PerformClick();
                    break;
                case "MessageDialogs.MessageDialog":
                    Button[] buttons = Find(form, "contentPanel").Controls.OfType<Button>().ToArray();
                    Say("message dialog: " + Find(form, "titleLabel").Text + " | " + Find(form, "messageLabel").Text
                        + " | OK answers " + buttons.Single(b => b.Text == "OK").DialogResult);
                    // The button labelled Cancel: the payment page is not opened.
                    buttons.Single(b => b.Text == "Cancel").PerformClick();
                    break;
                default:
                    // A message box: its caption and its text.
                    string text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string;
                    Say("message box: " + form.Text + " | " + text);
                    form.DialogResult = DialogResult.OK;
                    break;
            }
        }
    }
}
