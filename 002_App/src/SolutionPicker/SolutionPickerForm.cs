using System.Collections.Generic;
using Docking.Handles;
using SollaBex.HttpApi.Paid;
using SolutionManagement;

namespace SolutionPicker
{
    /// <summary>
    /// The picker the solutions catalog shows (SolutionCatalog.ApplySolutionAsync): the solution
    /// form's list and search, its chosen id read through GetSelectedId after OK.
    /// </summary>
    public class SolutionPickerForm : SolutionForm
    {
        /// <summary>
        /// Shows the solutions; the catalog checks the chosen one's licence after the dialog
        /// closes, and byHash only tells whether the list came from the project's hash.
        /// </summary>
        public void LoadSolutions(SolutionCatalog catalog, List<SolutionDto> solutions, bool byHash)
        {
            LoadSolutions(solutions);
        }

        public int GetSelectedId() => SelectedId;
    }
}
