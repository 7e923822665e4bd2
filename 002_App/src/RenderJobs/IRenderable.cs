namespace RenderJobs
{
    /// <summary>
    /// A job in Core2.RenderHost's render queue: drawn once by RenderFrame, which then disposes it.
    /// </summary>
    public interface IRenderable
    {
        void Render();
    }
}
