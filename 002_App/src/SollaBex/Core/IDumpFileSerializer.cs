/*
 * Loads and saves a raw byte dump at a settable FileName.
 */
namespace SollaBex.Core
{
    public interface IDumpFileSerializer
    {
        string FileName { get; set; }

        byte[] LoadFromFile();

        void SaveToFile(byte[] dump);
    }
}
