/*
 * Contravariant progress sink with a single Report method, distinct from System.IProgress<T>.
 */
namespace Reporting
{
    public interface IProgress<in T>
    {
        void Report(T value);
    }
}
