/// <summary>
/// Holds an error's context and source handle. The one-argument constructor derives the context
/// from the source's byte code, while the two-argument constructor stores both values as given.
/// </summary>
class ErrorInfoHolder
{
    
    public ErrorContext GetContext()
    {
        return context;
    }
    
    
    private ErrorContext context; 
    private SourceHandle source; 
    
    public string GetMessage()
    {
        return GetSourceName(source);
    }
    
    
    
    public SourceHandle Description { get { return source; } }
    
    
    public bool IsGeneral()
    {
        return context == ErrorContext.General;
    }
    
    
    public bool IsBlank()
    {
        // Only a General context with byte code zero counts as blank, so codes 90 and 100 are
        // General but not blank.
        if (IsGeneral() && (byte)source == 0)
            return true;
        return false;
    }
    
    public ErrorInfoHolder(SourceHandle a)
    {
        source = a;
        ClassifySource();
    }
    
    public ErrorInfoHolder(ErrorContext a, SourceHandle b)
    {
        context = a;
        source = b;
    }
    
    
    private void ClassifySource()
    {
        byte code = (byte)source;
        
        // Codes 0, 90 and 100 map to General and every other code maps to Specific, so a code of 5
        // yields Specific.
        if (code == 0 || code == 90 || code == 100)
            context = ErrorContext.General;
        else
            context = ErrorContext.Specific;
    }
    
    
    public static string GetSourceName(SourceHandle a)
    {
        return Localization3.StringTable.GetFormatName(80020);
    }
}
