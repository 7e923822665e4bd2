using Addressing;
using Content;
using Localization3;
using Values.Lookup;

namespace App.Converters
{
    /// <summary>
    /// The search list's entry of a map (EntityMappingPresenter): its name, typed as a map.
    /// </summary>
    public class PageEntryMapper : ConverterBase
    {
        public bool Exists(ContentNode node)
        {
            MapEntity map = node as MapEntity;
            return map != null && !map.System;
        }

        public ContentEntry Find(ContentNode node)
        {
            // The type is one of the four the search list has an image for (hidden strings).
            return new ContentEntry { Name = ((MapEntity)node).Name, Type = StringTable.GetFormatName(6776), Item = node };
        }
    }

    /// <summary>
    /// The search list's entry of a system map: its name, typed as a system map.
    /// </summary>
    public class ContentEntryConverter : ConverterBase
    {
        public bool Exists(ContentNode node)
        {
            MapEntity map = node as MapEntity;
            return map != null && map.System;
        }

        public ContentEntry Find(ContentNode node)
        {
            return new ContentEntry { Name = ((MapEntity)node).Name, Type = StringTable.GetFormatName(6756), Item = node };
        }
    }
}
