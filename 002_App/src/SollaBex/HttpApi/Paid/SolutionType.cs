/*
 * Two solution kinds: Maps is 0, which is also the default, and FileEdit is 1.
 */
namespace SollaBex.HttpApi.Paid
{
    public enum SolutionType
    {
        Maps,
        FileEdit
    }
}
