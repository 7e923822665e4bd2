/*
 * Progress callback that takes an int count of parts; IDetector raises it as DetectUpdate.
 */
namespace ProgressReporting
{
    public delegate void ProgressChangedHandler(int parts);
}
