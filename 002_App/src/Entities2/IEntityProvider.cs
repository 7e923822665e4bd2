/*
 * Checks by type Guid whether an entity kind is supported, exposes IsDefferedUnpack, and builds a
 * ContentNode from a DataBlock within an EntityCollection.
 */
namespace Entities2
{
    using System;
    using Content;
    using Documents;
    using Identity3;

    public interface IEntityProvider
    {
        bool IsTypeGuidSupported(Guid typeGuid);

        bool IsDefferedUnpack { get; }

        ContentNode GetEntity(DataBlock block, EntityCollection collection);
    }
}
