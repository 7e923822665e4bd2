/*
 * Disposable timer whose GetSeconds returns a double in seconds and whose GetMilisec returns one
 * in milliseconds.
 */
namespace Timing2
{
    using System;

    public interface TimerBase : IDisposable
    {
        double GetSeconds();

        double GetMilisec();
    }
}
