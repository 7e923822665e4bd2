/*
 * Holds a start and an end integer that are set once by the constructor through private setters
 * and are read-only afterwards.
 */
namespace Events2 {
    using System;

    /// <summary>Carries a start and an end position.</summary>
    public  class PositionEventArgs : EventArgs {
        private int start;

        private int end;

        public int GetStart() => start;

        private void SetStart(int value) => start = value;

        public int GetEnd() => end;

        private void SetEnd(int value) => end = value;

        public PositionEventArgs(int start, int end) {
            SetStart(start);
            SetEnd(end);
        }
    }
}
