/*
 * Measures wall-clock time since construction: the constructor stores DateTime.Now, and both
 * getters return the span from then to now, so a change to the system clock shifts their readings.
 */
using System;
using Timing2;

namespace Timers
{
    public class ElapsedTimer : TimerBase, IDisposable
    {
        private DateTime startTime;

        public ElapsedTimer()
        {
            startTime = DateTime.MinValue;
            Reset();
            startTime = DateTime.Now;
        }

        public double GetSeconds()
        {
            return (DateTime.Now - startTime).TotalSeconds;
        }

        public double GetMilisec()
        {
            return (DateTime.Now - startTime).TotalMilliseconds;
        }

        public void Dispose()
        {
        }

        internal static void Reset() { }
    }
}
