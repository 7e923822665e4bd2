using System.Windows.Forms;

namespace App.Bootstrap2
{
	/// <summary>
	/// Adds no members of its own; all behaviour comes from NumericConverters.NumericTypeConverter.
	/// </summary>
	public class Launcher : NumericConverters.NumericTypeConverter
	{
		public Launcher(System.Type baseType) : base(baseType)
		{
		}
	}
}
