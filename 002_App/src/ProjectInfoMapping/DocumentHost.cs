namespace ProjectInfoMapping
{
    using System.Collections.Generic;

    /// <summary>
    /// The values one property takes across the user's projects (ProjectInfoList), which the map
    /// document node is given by the main window's layout restore (ProjectLoader.GetProjectInfosAsync).
    /// </summary>
    public interface DocumentHost
    {
        IEnumerable<string> GetPropertyValues(string param);
    }
}
