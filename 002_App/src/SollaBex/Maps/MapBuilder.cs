using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Addressing;
using Data.Refresh;
using Highlighting;
using SollaBex.Core.Metadata;

namespace SollaBex.Maps
{
    public class MapBuilder : FormCollection
    {
        private IEnumerable<Highlight> cells;

        public IEnumerable<MapEntity> Maps { get; set; }

        public IEnumerable<Highlight> GetCells() => cells;

        public IEnumerable<Highlight> EnumerateItems() => GetCells();

        private void SetCells(IEnumerable<Highlight> value) => cells = value;

        public void Update()
        {
            Ready = false;
            // Maps must be set before Update; ToList builds every highlight once, so callers of
            // GetCells do not re-run CreateHighlight on each enumeration, and Ready stays false
            // while the list is rebuilt.
            SetCells(Maps.Select<MapEntity, Highlight>(CreateHighlight).ToList<Highlight>());
            Ready = true;
        }

        public bool Ready { get; private set; }

        /// <summary>
        /// The tint comes from a rule chain that starts with the user-map test, then adds
        /// one-dimensional, byte, short and float tests in that order, each paired with its color
        /// method.
        /// </summary>
        private Color GetHighlightColor(MapEntity a) => Matrices3.MatrixExtensions.SelectWhereMapped<MapEntity, Color>(a, IsUserMap, UserMapColor).AddRule(IsOneDimensional, OneDimensionalColor).AddRule(IsByte, ByteColor).AddRule(IsShort, ShortColor).AddRule(IsFloat, FloatColor).Resolve();

        /// <summary>
        /// Size in bytes is X size times Y size times bytes per cell, e.g. a 16 by 8 map of 2-byte
        /// cells gives 256.
        /// </summary>
        private int GetByteLength(MapEntity a) => (a.GetXAxis().GetSize() * a.GetYAxis().GetSize() * a.GetFormat().NumBytes);

        public MapBuilder()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        private Highlight CreateHighlight(MapEntity a)
        {
            Highlight b = default, c = default;
            b = new Highlight();
            b.SetX(a.Address);
            // The highlight spans from the map's address to address plus byte length, e.g. 1000 to
            // 1256 for that 256-byte map.
            b.SetY(a.Address + GetByteLength(a));
            b.SetTint(GetHighlightColor(a));
            c = b;
            return c;
        }

        private static bool IsFloat(MapEntity a) => a.GetFormat().Type == DataType.FloatHL || a.GetFormat().Type == DataType.FloatLH;

        private static Color FloatColor(MapEntity a) => Color.FromArgb(200, 60, 179, 113);

        private static bool IsShort(MapEntity a) => a.GetFormat().Type == DataType.ShortHL || a.GetFormat().Type == DataType.ShortLH;

        private static Color ShortColor(MapEntity a) => Color.FromArgb(200, 215, 160, 25);

        private static bool IsByte(MapEntity a) => a.GetFormat().Type == DataType.Byte;

        private static Color ByteColor(MapEntity a) => Color.FromArgb(200, 205, 118, 192);

        /// <summary>
        /// The XOR is true only when exactly one axis has size 1: 1 by 16 passes, 1 by 1 does not.
        /// </summary>
        private static bool IsOneDimensional(MapEntity a) => ((a.GetXAxis().GetSize() == 1) ^ (a.GetYAxis().GetSize() == 1));

        private static Color OneDimensionalColor(MapEntity a) => Color.FromArgb(200, 225, 85, 96);

        private static bool IsUserMap(MapEntity a) => !a.System;

        /// <summary>
        /// Alpha is 220 here, while the other colors use 200.
        /// </summary>
        private static Color UserMapColor(MapEntity a) => Color.FromArgb(220, 30, 164, 255);
    }
}
