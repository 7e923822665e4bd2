namespace App.Grid
{
    /// <summary>Reads one value of a row's object.</summary>
    public delegate object RowValueGetter(object rowObject);
}
