namespace Selections
{
    /// <summary>
    /// How the diff view's find box reads the typed values (App.Login.LoginForm.GetSelectedKind).
    /// </summary>
    public enum SelectionResult
    {
        Decimal,
        Hexadecimal
    }
}
