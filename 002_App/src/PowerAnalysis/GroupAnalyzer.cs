using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using SollaBex.Core;
using Addressing;
using Blocks;
using DocumentViewer;
using Elements2;
using Nodes;
using Distances;
namespace PowerAnalysis
{
	public class GroupAnalyzer: GroupAnalyzerBase
	{
		readonly DocumentPresenter document;
		readonly DeviationCalculatorBase algorithm;
		
		ArchiveEntry Original{
			get{
				return document.Model.Controlled.Document.OfType<ArchiveEntry>().First();
			}
		}
	
		public GroupAnalyzer(DocumentPresenter document, DeviationCalculatorBase algorithm)
		{
			this.document = document;
			this.algorithm = algorithm;
		}
		
		IEnumerable<BoundItem> GroupAnalyzerBase.GetItems() => GetGroups();
		IEnumerable<BoundItem> GroupAnalyzerBase.GetFilteredItems(MapEntity entity) => GetFilteredGroups(entity);
		IEnumerable<Tuple<BoundItem, double>> GroupAnalyzerBase.GetWeightedItems(MapEntity entity) => GetDeviations(entity);

		public IEnumerable<BoundItem> GetGroups(){
			return Original.EnumerateDescendants();
		}
		
		public IEnumerable<BoundItem> GetFilteredGroups(MapEntity entity){
			// A candidate must match the reference size on both axes and must not be the group
			// that already holds the reference table.
			return Original.EnumerateDescendants().Where(group => Compare(group, entity) && !group.Contains(entity.GetParentNode())).ToList();
		}
		
		bool Compare(BoundItem group, MapEntity entity){
			// Each group is compared through its first item only, which is cast to DocumentLink;
			// an empty group makes First() throw.
			MapEntity d = ((DocumentLink)group.First()).GetEntity();
			return d.GetXAxis().GetSize() == entity.GetXAxis().GetSize() && d.GetYAxis().GetSize() == entity.GetYAxis().GetSize();
		}
		
		public IEnumerable<Tuple<BoundItem, double>> GetDeviations(MapEntity entity)
		{
			// Any two sizes, such as 16x8 and 8x16, pass both checks, so the result is never the
			// size-mismatch fallback here.
			var deviations =
				from g in GetFilteredGroups(entity)
				select new { @group = g, deviation = algorithm.Measure(entity, ((DocumentLink)g.First()).GetEntity()) };
			// Sorted ascending, so the closest match comes first.
			return
				from pair in deviations.OrderBy(p=>p.deviation)
				select Tuple.Create(pair.@group, pair.deviation);
		}
	}
}
