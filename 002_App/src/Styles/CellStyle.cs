/*
 * Holds six per-cell values, an enabled flag, a column and row, and weight, scale and opacity,
 * with plain getters and setters that store whatever they are given without checks.
 */
#pragma warning disable 
using System.Runtime.CompilerServices;

namespace Styles {
    /// <summary>
    /// As a struct it is copied on assignment, so changing a copy obtained from a property or a
    /// List indexer leaves the stored value unchanged; a default instance has enabled false and
    /// every number 0.
    /// </summary>
    public struct CellStyle {

        #region 字段

        private bool enabled;

        private int column;

        private int row;

        /// <summary>
        /// No range is enforced on weight, scale or opacity; negative values and values above one
        /// are stored as given.
        /// </summary>
        private float weight;

        private float scale;

        private float opacity;

        #endregion

        #region 属性

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public bool GetEnabled() {

            return enabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public void SetEnabled(bool value) {

            enabled = value;
        }

        public int Column {

            [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
            get { return column; }

            [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
            set { column = value; }
        }

        public int Row {

            [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
            get { return row; }

            [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
            set { row = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public float GetWeight() {

            return weight;
        }

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public void SetWeight(float value) {

            weight = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public float GetScale() {

            return scale;
        }

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public void SetScale(float value) {

            scale = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public float GetOpacity() {

            return opacity;
        }

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public void SetOpacity(float value) {

            opacity = value;
        }

        #endregion
    }
}
