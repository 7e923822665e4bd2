using System.Collections;

namespace Columns
{
	/// <summary>
	/// How a list column groups its rows: the group key of a row, a new group for a key, a group's
	/// caption and the filter that keeps the rows of chosen keys.
	/// </summary>
	public interface FormatterBase
	{
		ListColumn Column { get; set; }

		object GetValue(object value);

		ClusterRecord CreateClusterKey(object value);

		string FormatCluster(ClusterRecord record);

		Filters.Rules.Filter CreateRecordSource(IList items);
	}
}
