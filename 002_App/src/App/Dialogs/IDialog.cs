namespace App.Dialogs
{
    /// <summary>
    /// A dialog that DialogControls.ControlManager opens for its controls: it sets the title,
    /// shows it, and takes the value the dialog hands over when it is accepted.
    /// </summary>
    public interface IDialog
    {
        string Text { get; set; }
        void Show();
        event global::Ui.Dialogs.ActionHandler DialogAccepted;
    }
}
