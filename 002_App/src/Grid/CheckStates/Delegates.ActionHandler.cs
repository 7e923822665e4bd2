namespace Ui.Dialogs
{
    /// <summary>
    /// Core.Callbacks also declares an ActionHandler, taking no arguments. A file importing both
    /// namespaces must qualify the name.
    /// </summary>
    public delegate void ActionHandler(object dialogData);
}
