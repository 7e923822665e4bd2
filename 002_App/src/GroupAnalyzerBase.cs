/*
 * Yields BoundItem sequences three ways: all items, items filtered by a MapEntity, or items each
 * paired with a double weight for a MapEntity.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Collections;
using Addressing;
using Elements2;
public interface GroupAnalyzerBase
{
	IEnumerable<BoundItem> GetItems();
	IEnumerable<BoundItem> GetFilteredItems(MapEntity p0_);
	IEnumerable<Tuple<BoundItem, double>> GetWeightedItems(MapEntity p0_);
}
