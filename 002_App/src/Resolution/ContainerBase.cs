/*
 * Returns an object for a requested Type.
 */
namespace Resolution
{
    using System;

    public interface ContainerBase
    {
        object Get(Type type);
    }
}
