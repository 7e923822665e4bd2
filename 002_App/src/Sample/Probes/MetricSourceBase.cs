namespace Sample.Probes
{
    /// <summary>
    /// A font's text metrics, one value per getter (GraphicsExtensions.FontMetricsProvider reads
    /// them from GDI): height, ascent, descent, internal and external leading, average and
    /// maximum character width, weight, overhang, and the digitized aspect X and Y.
    /// </summary>
    public abstract class MetricSourceBase
    {
        public abstract int GetSampleCount();

        public abstract int GetErrorCount();

        public abstract int GetLatencyMs();

        public abstract int GetRetryCount();

        public abstract int GetQueueDepth();

        public abstract int GetHitCount();

        public abstract int GetMissCount();

        public abstract int GetTimeoutCount();

        public abstract int GetBytesSent();

        public abstract int GetBytesReceived();

        public abstract int GetActiveCount();
    }
}
