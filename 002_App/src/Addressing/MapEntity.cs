/*
 * Wraps a map metadata record and passes address, format, name, units, system flag and axes
 * straight through to it; the record is held as object and cast on each access. The axis setters
 * keep a wrapper and write its axis data back into the record. An optional document link ties the
 * entity to a tree: renames go through the link, and the parent container is read from it.
 */
using System;

namespace Addressing
{
    public class MapEntity : Content.ContentNode
    {
        protected readonly object mapData;
        private object xAxis;
        private object yAxis;
        private Guid entityGuid;
        private Nodes.DocumentLink parentNode;
        public int Address { get => ((SollaBex.Core.Metadata.MapData)mapData).Address; set => ((SollaBex.Core.Metadata.MapData)mapData).Address = value; }
        public SollaBex.Core.Metadata.DataFormat GetFormat() { return ((SollaBex.Core.Metadata.MapData)mapData).Format; }
        public void SetFormat(SollaBex.Core.Metadata.DataFormat format) { ((SollaBex.Core.Metadata.MapData)mapData).Format = format; }
        public Guid EntityGuid { get=>entityGuid; set=>entityGuid=value; }
        public Identity3.DataBlock Data { get => (Identity3.DataBlock)mapData; }
        public Axes.AxisWrapper GetXAxis() { return (Axes.AxisWrapper)xAxis; }
        /// <summary>
        /// A null axis falls back to a new AxisSelector built with argument 1, and that fallback,
        /// not the null, is what gets written to the record.
        /// </summary>
        public void SetXAxis(Axes.AxisWrapper axis) { xAxis = axis ?? new global::AxisSelector(1); ((SollaBex.Core.Metadata.MapData)mapData).XAxis = (SollaBex.Core.Metadata.AxisData)ToAxisData(xAxis); }
        public Axes.AxisWrapper GetYAxis() { return (Axes.AxisWrapper)yAxis; }
        /// <summary>
        /// A null Y axis falls back to a one-entry AxisSeries that starts at the map address and
        /// takes its column count from the X axis, so the X axis must already be set.
        /// </summary>
        public void SetYAxis(Axes.AxisWrapper axis) { yAxis = axis ?? new AxisViews.AxisSeries(1, Address, GetColumnCount(GetXAxis())); ((SollaBex.Core.Metadata.MapData)mapData).YAxis = (SollaBex.Core.Metadata.AxisData)ToAxisData(yAxis); }
        public MapEntity(SollaBex.Core.Metadata.MapData data, App.Dumps.DumpBuffer dump = null)
        {
            mapData = data;
            // X is set before Y because the Y fallback reads the size of the X axis.
            SetXAxis(Axes.AxisWrapper.Create(((SollaBex.Core.Metadata.MapData)mapData).XAxis, dump));
            SetYAxis(Axes.AxisWrapper.Create(((SollaBex.Core.Metadata.MapData)mapData).YAxis, dump));
        }
        public string Name { get => ((SollaBex.Core.Metadata.MapData)mapData).Name;
            set {
                // The link is renamed before the record, so both end up carrying the new name.
                if (GetParentNode() != null) { SetNodeName(GetParentNode(), value); }
                ((SollaBex.Core.Metadata.MapData)mapData).Name = value;
            } }
        public ElementSets.ContainerNode Parent { get {
                if (GetParentNode()!=null) return (ElementSets.ContainerNode)GetNodeParent(GetParentNode());
                return null; } }
        public string GetUnits() { return ((SollaBex.Core.Metadata.MapData)mapData).Units; }
        public void SetUnits(string units) { ((SollaBex.Core.Metadata.MapData)mapData).Units = units; }
        public bool System { get => ((SollaBex.Core.Metadata.MapData)mapData).System; set => ((SollaBex.Core.Metadata.MapData)mapData).System = value; }
        public Nodes.DocumentLink GetParentNode() { return parentNode; }
        public void SetParentNode(Nodes.DocumentLink node) { parentNode = node; }
        /// <summary>
        /// Always builds a new BlockStartKey from this record without a dump, then copies the
        /// parent link and entity GUID onto it.
        /// </summary>
        public global::BlockStartKey GetOrCreateEntity()
        {
            global::BlockStartKey entity = new global::BlockStartKey((SollaBex.Core.Metadata.MapData)mapData, (App.Dumps.DumpBuffer)null);
            AssignParentNode(entity, GetParentNode());
            AssignEntityGuid(entity, EntityGuid);
            return entity;
        }
        internal static object ToAxisData(object axis)
        {
          return ((Axes.AxisWrapper) axis).GetAxisData();
        }
        internal static int GetColumnCount(object axis)
        {
          return ((Axes.AxisWrapper) axis).GetSize();
        }
        internal static void SetNodeName(object node, object name)
        {
          ((Nodes.DocumentLink) node).Name = (string) name;
        }
        internal static object GetNodeParent(object node)
        {
          return ((Nodes.DocumentLink) node).Parent;
        }
        /// <summary>
        /// The cast throws InvalidCastException if the entity is not a MapEntity.
        /// </summary>
        internal static void AssignParentNode(object entity, object node) { ((MapEntity)entity).SetParentNode((Nodes.DocumentLink)node);
    }
        internal static void AssignEntityGuid(object entity, Guid guid) { ((MapEntity)entity).EntityGuid = guid;
    }
    }
}
