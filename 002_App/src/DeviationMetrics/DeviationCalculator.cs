/*
 * Scores how different two map entities are, as the root-mean-square difference of their cells
 * taken as a percentage of the first entity's value range. Both are read as dense matrices from
 * the document's first dump buffer, using the first entity's format.
 */
using System;
using System.Linq;
using SollaBex.Core.Metadata;
using Addressing;
using App.Dumps;
using BinaryDataReading;
using Children;
using DocumentViewer;
using Matrices;
using Distances;
namespace DeviationMetrics
{
	public class DeviationCalculator: DeviationCalculatorBase
	{
		readonly DocumentPresenter document;
		
		DumpBuffer Original {
			get {
				return document.Model.Controlled.Document.OfType<DumpBuffer>().First();
			}
		}
		
		public DeviationCalculator(DocumentPresenter document)
		{
			this.document = document;
		}
		
		double DeviationCalculatorBase.Measure(MapEntity first, MapEntity second) => CalculateDeviation(first, second);

		public double CalculateDeviation(MapEntity a, MapEntity b){
			DumpBuffer source = Original;
			
			// Shapes that differ can't be compared cell by cell, so they get the format's maximum
			// as their score.
			if (a.GetXAxis().GetSize() != b.GetXAxis().GetSize() || a.GetYAxis().GetSize() != b.GetYAxis().GetSize())
				return a.GetFormat().Maximum;
			
			double deviation = 0;
			int size = a.GetXAxis().GetSize() * b.GetYAxis().GetSize();
			DataFormatSequence generic = new EntityContext(source).CreateSourceView(a.GetFormat());
			// Matrices have Y rows and X columns, so the loop indexes cells as [y, x].
			DenseMatrix ga = (DenseMatrix)generic.CreateCursor(a.Address, a.GetYAxis().GetSize(), a.GetXAxis().GetSize());
			DenseMatrix gb = (DenseMatrix)generic.CreateCursor(b.Address, b.GetYAxis().GetSize(), b.GetXAxis().GetSize());
			
			for(int x = 0; x < a.GetXAxis().GetSize(); x++)
				for(int i = 0; i < a.GetYAxis().GetSize(); i++)
			{
					deviation += Math.Pow(gb[i, x] - ga[i, x], 2);
			}
			
			deviation /= size;
			deviation = Math.Sqrt(deviation);
			// Example: four cells each off by 1 give sqrt(4/4) = 1, and if a's values span 0 to 10
			// the result is 10 percent.
			deviation = deviation / (ga.GetMaximum() - ga.GetMinimum()) * 100d;
			
			return deviation;
		}
	}
}
