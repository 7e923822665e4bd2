namespace ValidatedComboBoxes
{
	public partial class ValidatingComboBox
	{
		/// <summary>
		/// The combo box has no child components to set up.
		/// </summary>
		private void InitializeComponent()
		{
		}
	}
}
