namespace Lifecycle
{
    using System;
    using Registration;

    [Registered]
    public interface ComponentHost : IDisposable
    {
        void Init(string name);

        /// <summary>
        /// Separate from Dispose, which IDisposable also requires; both must be implemented.
        /// </summary>
        void Release();
    }
}
