// A stand-in for the Sharpen library (NGit's Java shim), over the git command: the file path
// that NGit's repository builder takes.
namespace Sharpen
{
    public class FilePath
    {
        readonly string path;

        public FilePath(string path)
        {
            this.path = path;
        }

        public string GetPath()
        {
            return path;
        }
    }
}
