/*
 * Wraps one map record from a document as a navigator over its two axes, exposing the X axis as
 * Page and the Y axis as PendingPage, with an active flag and serialization. Each axis getter
 * builds a fresh wrapper from the record's stored axis data and, for device-backed wrappers,
 * points the wrapper's view at the document's first dump buffer, so Document should be set before
 * the axes are read. Save writes the record's data as length-prefixed JSON, and Create reads that
 * layout back into a detached navigator. ComputeStandardDeviation compares two such maps cell by
 * cell over a buffered file.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Axes;
using Addressing;
using App.Dumps;
using DeviceMessages;
using App.Graphing.Matrices;
using AxisDisplay;
using Items3;
using MapRecordAdapters;
using FileBuffers;
using App.Graphing.Formatting;
using App.Graphing.Addressing;

namespace App.Graphing.Data
{
    public class PageNavigator : MapRecordAdapter
    {
        /// <summary>
        /// Holds the wrapper from the most recent Page read; each read replaces it.
        /// </summary>
        private object page;
        private object pendingPage;
        private BlockStartKey context;

        /// <summary>
        /// A new map with empty axes, not yet in any document.
        /// </summary>
        public PageNavigator() : this(new BlockStartKey(new SollaBex.Core.Metadata.MapData { XAxis = new SollaBex.Core.Metadata.AxisData(), YAxis = new SollaBex.Core.Metadata.AxisData() }), null)
        {
        }

        /// <summary>
        /// A new map with a copy of the other's map data, in the same document and under the same
        /// tree link, so in the same group of bound maps (the page controller resolves a copy's
        /// group, DiffNodeController.ApplyChange; MapEntity.GetOrCreateEntity copies it likewise).
        /// </summary>
        public PageNavigator(PageNavigator other) : this(new BlockStartKey(new SollaBex.Core.Metadata.MapData((SollaBex.Core.Metadata.MapData)other.Context.Data)), null)
        {
            Document = other.Document;
            Context.SetParentNode(other.Context.GetParentNode());
        }

        /// <summary>
        /// Keeps the key both in the base and in Context; the axis, active-flag and serialization
        /// members all read through Context.
        /// </summary>
        public PageNavigator(BlockStartKey key, DumpBuffer dump) : base(key)
        {
            Context = key;
        }

        public Axis Page
        {
            get
            {
                // Re-wrapped on every read, so changes made through Context since the last read
                // are picked up.
                page = DataRecord.CreateWrapper(((MapEntity)(object)Context).GetXAxis());
                if (page is DeviceRecord)
                {
                    (((Axis)page).Cursor() as AxisValueView).SetSource(((IEnumerable)Document).OfType<DumpBuffer>().FirstOrDefault());
                }
                return (Axis)page;
            }
            // Only the wrapper under the given axis's cursor is stored into the record.
            set
            {
                ((MapEntity)(object)Context).SetXAxis((AxisWrapper)value.Cursor());
            }
        }

        public Axis PendingPage
        {
            get
            {
                // Same steps as Page, applied to the Y axis.
                pendingPage = DataRecord.CreateWrapper(((MapEntity)(object)Context).GetYAxis());
                if (pendingPage is DeviceRecord)
                {
                    (((Axis)pendingPage).Cursor() as AxisValueView).SetSource(((IEnumerable)Document).OfType<DumpBuffer>().FirstOrDefault());
                }
                return (Axis)pendingPage;
            }
            set
            {
                ((MapEntity)(object)Context).SetYAxis((AxisWrapper)value.Cursor());
            }
        }

        public bool IsEnabled
        {
            get { return Context.GetIsActive(); }
            set { Context.SetIsActive(value); }
        }

        public BlockStartKey Context
        {
            get { return context; }
            private set { context = value; }
        }

        public override PageNavigator GetNavigator()
        {
            return this;
        }

        /// <summary>
        /// The map's definition (name, address, axes, format, limits) as JSON, after its length, as
        /// a map-list file holds it.
        /// </summary>
        public override byte[] Save()
        {
            // The length prefix counts UTF-8 bytes, not characters.
            byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Context.Data));
            byte[] data = new byte[4 + json.Length];
            // BitConverter writes the four bytes in the machine's byte order, which Create reads
            // back the same way; for 10 bytes of JSON the result is 14 bytes, with 10 in bytes 0
            // to 3.
            BitConverter.GetBytes(json.Length).CopyTo(data, 0);
            json.CopyTo(data, 4);
            return data;
        }

        /// <summary>
        /// Reads back a map that Save wrote at offset: a new map of that definition in the owner
        /// document, not yet attached to it; length is the number of bytes read.
        /// </summary>
        public static PageNavigator Create(object data, int offset, out int length, object owner)
        {
            byte[] bytes = (byte[])data;
            int size = BitConverter.ToInt32(bytes, offset);
            // Reports prefix plus body, so a caller can step to the next record at offset +
            // length.
            length = 4 + size;
            SollaBex.Core.Metadata.MapData map = JsonConvert.DeserializeObject<SollaBex.Core.Metadata.MapData>(Encoding.UTF8.GetString(bytes, offset + 4, size));
            PageNavigator navigator = new PageNavigator(new BlockStartKey(map), null);
            navigator.Document = (Documents.EntityCollection)owner;
            return navigator;
        }

        /// <summary>
        /// Returns the root-mean-square difference between the two maps' cells as a percentage of
        /// the first map's value range.
        /// </summary>
        public static double ComputeStandardDeviation(object buffer, object first, object second)
        {
            PageNavigator firstNavigator = (PageNavigator)first;
            PageNavigator secondNavigator = (PageNavigator)second;
            DataFormatAdapter firstFormat = (DataFormatAdapter)((DataRecord)first).GetFormatCode();

            // Both maps must have the same X and Y sizes.
            if (firstNavigator.Page.Size == secondNavigator.Page.Size
                && firstNavigator.PendingPage.Size == secondNavigator.PendingPage.Size)
            {
                int count = firstNavigator.Page.Size * secondNavigator.PendingPage.Size;
                if (buffer != null)
                {
                    // Views are laid out with Y size as rows and X size as columns, matching the
                    // [row, column] indexing below.
                    MatrixWrapper firstMatrix = (MatrixWrapper)((BufferedFile)buffer).CreateView(((DataRecord)first).Address, firstNavigator.PendingPage.Size, firstNavigator.Page.Size, firstFormat);
                    MatrixWrapper secondMatrix = (MatrixWrapper)((BufferedFile)buffer).CreateView(((DataRecord)second).Address, secondNavigator.PendingPage.Size, secondNavigator.Page.Size, (DataFormatAdapter)((DataRecord)second).GetFormatCode());

                    double sum = 0.0;
                    for (int column = 0; column < firstNavigator.Page.Size; column++)
                    {
                        for (int row = 0; row < firstNavigator.PendingPage.Size; row++)
                        {
                            sum += Math.Pow(secondMatrix[row, column] - firstMatrix[row, column], 2.0);
                        }
                    }
                    sum /= count;
                    sum = Math.Sqrt(sum);
                    // For two 2x2 maps differing by 1 in each cell, the sum is 4, then 4/4 = 1,
                    // sqrt gives 1, and with a first-map range of 0 to 50 the result is 1/50*100 =
                    // 2.
                    sum = sum / (firstMatrix.GetMaximum() - firstMatrix.GetMinimum()) * 100.0;
                    return sum;
                }
            }
            // Returned when the sizes differ or no buffer is given: the first map's format
            // maximum.
            return firstFormat.Maximum;
        }
    }
}
