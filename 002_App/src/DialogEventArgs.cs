/// <summary>The event data of Events.Dialog.DialogEventHandler; no code raises it.</summary>
public class DialogEventArgs : System.EventArgs
{
}
