/*
 * Detector contract: it reports its name, says whether it Supports a BufferedFile, and exposes
 * PageNavigator results. It also raises a start event with a total count, a progress event with a
 * part count, and a finish event.
 */
namespace Detection
{
    using App.Graphing.Data;
    using Core.Callbacks;
    using FileBuffers;
    using ProgressReporting;
    using Ui.Totals;

    public interface IDetector
    {
        string GetName();

        PageNavigator[] GetResults();

        bool Supports(BufferedFile file);

        event TotalCountHandler DetectStart;

        event ProgressChangedHandler DetectUpdate;

        event ActionHandler DetectionFinished;
    }
}
