/*
 * Extends MapDataProvider. The base constructor already reaches Bootstrapper.Initialize, and
 * InitializeDerived calls it once more.
 */
using SollaBex.Core.Metadata;
using Addressing;
using App.Dumps;
using AxisDisplay;
using Diagnostics2;


namespace App.Maps.Derived
{
    public class DerivedMapDataProvider : MapDataProvider
    {
        public DerivedMapDataProvider(MapData a, DumpBuffer b = null)
            :base (a,b)
        {
            InitializeDerived();
        }

        internal static void InitializeDerived()
        {
            Bootstrapper.Initialize();
        }

        internal static bool IsActive()
        {
            return true;
        }

        internal static bool IsInactive()
        {
            return false;
        }

        /// <summary>
        /// Throws InvalidCastException for anything but a MapEntity. A null passes the cast and
        /// then fails on the GetXAxis call.
        /// </summary>
        internal static object GetBaseValue(object a)
        {
            return ((MapEntity)a).GetXAxis();
        }

        internal static object GetSourceData(object a)
        {
            return ((AxisValueView)a).GetSource();
        }
    }
}
