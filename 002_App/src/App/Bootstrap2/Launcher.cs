using System.Windows.Forms;

namespace App.Bootstrap2
{
	/// <summary>
	/// Adds no members; all behaviour comes from NumericConverters.NumericTypeConverter.
	/// </summary>
	public class Launcher : NumericConverters.NumericTypeConverter
	{
	}
}
