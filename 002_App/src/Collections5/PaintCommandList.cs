/*
 * Keeps a cloneable list of cell values in one untyped field and exposes it through get and set
 * methods, while four other properties are forwarded unchanged to the base class's value
 * accessors. The base class walks the list through GetElements, and Clone goes through the copy
 * constructor so the copy takes its own cloned list instead of the same reference.
 */
using System;
using System.Collections.Generic;
using Drawing.Elements;
using Ui.Geometry;
using Drawing.Anchoring;
using App.Collections2;

namespace Collections5
{
    [global::System.Serializable()]
    public class PaintCommandList : ComponentBase
    {
        /// <summary>
        /// Only ever assigned a CloneableList or null, which is why GetItems can cast it directly.
        /// </summary>
        private object mItems;

        public BorderStyle2 GetPrimary()
        {
            return GetPrimaryValue();
        }

        public void SetPrimary(BorderStyle2 value)
        {
            SetPrimaryValue(value);
        }

        public Margins GetSecondary()
        {
            return GetSecondaryValue();
        }

        public void SetSecondary(Margins value)
        {
            SetSecondaryValue(value);
        }

        public CellValue GetElement()
        {
            return GetElementValue();
        }

        public void SetElement(CellValue value)
        {
            SetElementValue(value);
        }

        public CellMargin GetFooter()
        {
            return GetFooterValue();
        }

        public void SetFooter(CellMargin value)
        {
            SetFooterValue(value);
        }

        #region IContainer Members

        /// <summary>
        /// Get all the elements contained
        /// </summary>
        public virtual CloneableList GetItems()
        {
            return (CloneableList)mItems;
        }

        /// <summary>
        /// Set all the elements contained
        /// </summary>
        public virtual void SetItems(CloneableList value)
        {
            mItems = value;
        }

        /// <summary>
        /// Lets the base class enumerate the contained values; after SetItems(null) this returns
        /// null rather than an empty sequence.
        /// </summary>
        protected override IEnumerable<CellValue> GetElements()
        {
            return GetItems();
        }
        #endregion

        #region ICloneable Members
        public override object Clone()
        {
            return new PaintCommandList(this);
        }
        #endregion
        /// <summary>
        /// Starts with an empty element list.
        /// </summary>
        public PaintCommandList()
        {
            mItems = new CloneableList();
        }

        /// <summary>
        /// The copy holds copies of the elements.
        /// </summary>
        public PaintCommandList(PaintCommandList other) : base(other)
        {
            // A null list stays null in the copy rather than becoming an empty one; otherwise the
            // copy takes the list's Clone result, not the same list reference.
            mItems = other.GetItems() == null ? null : (CloneableList)other.GetItems().Clone();
        }
    }
}
