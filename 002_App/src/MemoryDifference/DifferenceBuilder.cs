/*
 * Matches changed byte ranges from a dump comparison against map entities and turns them into tree
 * items. BuildAsync reads each map's address and byte size, then on a worker task gives every diff
 * chunk the first map that fully contains it. It emits one item per map that got chunks and one
 * item per chunk that matched no map, storing them in Difference once done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SollaBex.Core;
using Addressing;
using Documents;
using DumpDiffBytes;
using MapTreeModel;

namespace MemoryDifference
{
    public class DifferenceBuilder
    {
        private readonly DiffRom diffSrc;
        private readonly EntityCollection diffDst;

        public List<MapTreeNodeItem> Difference { get; private set; }

        public DifferenceBuilder(DiffRom a, EntityCollection b)
        {
            diffSrc = a;
            diffDst = b;
        }

        public async Task BuildAsync()
        {
            // Map size is columns times rows times bytes per cell; for example, a 4 by 2 map of
            // 2-byte cells spans 16 bytes.
            var maps = ((IEnumerable)diffDst).OfType<MapEntity>().Select(m => new { m.Name, m.Address, Size = m.GetXAxis().GetSize() * m.GetYAxis().GetSize() * m.GetFormat().NumBytes, Source = m }).ToList();
            Difference = await Task.Factory.StartNew(() =>
            {
                var dumpChunks = (diffSrc.Data as DumpDiffData).ExportDiff();
                var chunks = (
                    from c in dumpChunks
                    let cStart = c.Key
                    let cEnd = c.Key + c.Value.Size
                    select new
                    {
                        Address = c.Key,
                        c.Value.Size,
                        c.Value.Difference,
                        Map = (
                            from m in maps
                            let mEnd = m.Address + m.Size
                            where m.Address <= cStart && mEnd >= cStart && cEnd >= m.Address && !(cEnd > mEnd)
                            select m).FirstOrDefault()
                    }).ToList();

                var newDifference = new List<MapTreeNodeItem>();
                foreach (var map in (
                    from el in chunks
                    where el.Map != null
                    select el.Map
                ).Distinct().ToList())
                {
                    var allMapChunks = (
                        from c in chunks
                        where c.Map == map
                        orderby c.Address
                        select c
                    ).ToList();
                    if (allMapChunks.Count == 0)
                        continue;

                    // Each item starts at the map's lowest changed address. Depth counts the map's
                    // chunks, and width adds up their sizes, so gaps between chunks are left out.
                    var patch = new MapTreeNodeItem();
                    patch.Address = allMapChunks[0].Address;
                    patch.SetDepth(allMapChunks.Count);
                    patch.SetParentItem(map.Source);
                    patch.SetWidth(allMapChunks.Sum(m => m.Size));
                    newDifference.Add(patch);
                }
                // Chunks whose address matched no map become standalone items with no parent and a
                // depth of 1.
                newDifference.AddRange((from c in dumpChunks where chunks.All(i => i.Address != c.Key || i.Map == null) select c).Select(c =>
                {
                    var patch = new MapTreeNodeItem();
                    patch.Address = c.Key;
                    patch.SetDepth(1);
                    patch.SetParentItem(null);
                    patch.SetWidth(c.Value.Size);
                    return patch;
                }));
                return newDifference;
            });
        }
    }
}
