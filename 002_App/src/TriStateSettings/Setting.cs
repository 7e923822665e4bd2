
/*
 * Keeps an enabled flag, a label and a three-valued check state, also exposed as a nullable bool
 * where null means Indeterminate.
 */
namespace TriStateSettings;

public struct Setting
{
	private CheckState2 state;

	public bool Enabled;

	public string Label;

	public Setting(bool enabled, bool? isChecked, string label)
	{
		Enabled = enabled;
		Label = label;
		// The field must be assigned before the struct can call the Flag setter, which then
		// overwrites it.
		state = CheckState2.Indeterminate;
		Flag = isChecked;
	}

	public Setting(bool enabled, CheckState2 state, string label)
	{
		Enabled = enabled;
		this.state = state;
		Label = label;
	}

	public CheckState2 State
	{
		get { return state; }
		set { state = value; }
	}

	public bool? Flag
	{
		get
		{
			if (State == CheckState2.Checked)
			{
				return true;
			}
			if (State == CheckState2.Unchecked)
			{
				return false;
			}
			return null;
		}
		set
		{
			if (!value.HasValue)
			{
				State = CheckState2.Indeterminate;
			}
			else if (value.Value)
			{
				State = CheckState2.Checked;
			}
			else
			{
				State = CheckState2.Unchecked;
			}
		}
	}
}
