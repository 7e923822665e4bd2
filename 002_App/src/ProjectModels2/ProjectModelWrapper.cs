namespace ProjectModels2 {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Content;
    using Buffers.Bytes;
    using Documents;
    using DumpDiffBytes;
    using FileBuffers;

    /// <summary>Wraps a project modification entry.</summary>
    public class ProjectModelWrapper {
        ItemNode innerModel;

        /// <summary>
        /// No setter here; the name is written only by the constructor that takes a name.
        /// </summary>
        public string Name {
            get {
                return GetInnerModel().GetEntity().Name;
            }
        }

        public string Comment {
            get {
                return GetInnerModel().GetEntity().Comment;
            }
            set {
                GetInnerModel().GetEntity().Comment = value;
            }
        }

        public DateTime Created {
            get {
                return GetInnerModel().GetEntity().Created;
            }
            set {
                GetInnerModel().GetEntity().Created = value;
            }
        }

        /// <summary>
        /// Wraps the node's diff bytes in a new BufferedFile on each call; nothing is cached.
        /// </summary>
        public BufferedFile CreateNode() {
            return new BufferedFile((ByteBuffer) GetItemData(GetInnerModel()));
        }

        public ItemNode GetInnerModel() => innerModel;

        private void SetInnerModel(ItemNode value) => innerModel = value;

        /// <summary>
        /// Wraps an existing node as it is, without touching any collection.
        /// </summary>
        public ProjectModelWrapper(ItemNode item) {
            SetInnerModel(item);
        }

        public ProjectModelWrapper(string name, DiffRom rom, EntityCollection collection) {
            // The check uses the default equality for ContentNode, so the same rom is attached to
            // the collection at most once.
            bool contained = Enumerable.Contains<ContentNode>((IEnumerable<ContentNode>) collection, (ContentNode) rom);
            if (!contained) {
                AppendChild(collection, rom);
            }

            // The new entry's data is keyed by the rom's entity GUID, tying the wrapper to that
            // rom.
            Guid guid = GetEntityGuid(rom);
            SetInnerModel(new ItemNode(new SollaBex.Core.ProjectModData(guid), collection));
            // The name can only be set after the ItemNode exists, because the entity is reached
            // through it.
            GetInnerModel().GetEntity().Name = name;
        }

        internal static object GetItemData(object a) => ((ItemNode) a).GetDiffRom();

        internal static void AppendChild(object a, object b) => ((EntityCollection) a).Attach((ContentNode) b);

        internal static Guid GetEntityGuid(object a) => ((DiffRom) a).EntityGuid;
    }
}
