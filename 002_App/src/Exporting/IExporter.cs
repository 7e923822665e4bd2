/*
 * Serializes a PageNavigator map, together with its ProjectView, into a BufferedFile.
 */
namespace Exporting
{
    using App.Graphing.Data;
    using FileBuffers;
    using ProjectData;

    public interface IExporter
    {
        void Serialize(PageNavigator map, ProjectView project, BufferedFile file);
    }
}
