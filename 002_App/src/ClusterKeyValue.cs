using System;

/// <summary>
/// One group of a list column: its key, the number of rows under it and its caption. Groups sort
/// by key.
/// </summary>
public class ClusterKeyValue : ClusterRecord
{
	public ClusterKeyValue(object key)
	{
		ClusterKey = key;
	}

	public int Count { get; set; }

	public string DisplayLabel { get; set; }

	public object ClusterKey { get; set; }

	public int CompareTo(object other)
	{
		ClusterRecord record = other as ClusterRecord;
		if (record == null)
			return 1;
		if (ClusterKey is IComparable key && record.ClusterKey != null && key.GetType() == record.ClusterKey.GetType())
			return key.CompareTo(record.ClusterKey);
		return string.Compare(Convert.ToString(ClusterKey), Convert.ToString(record.ClusterKey), StringComparison.CurrentCultureIgnoreCase);
	}
}
