namespace Choices
{
    /// <summary>
    /// Where the diff view's find box starts its search (App.Login.LoginForm.GetSelectedChoice).
    /// </summary>
    public enum ChoiceResult
    {
        FromTop,
        FromCursor
    }
}
