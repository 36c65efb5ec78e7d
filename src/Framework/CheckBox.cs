/// <summary>A button that toggles Value when clicked and then reports onChange. Setting Value reports nothing.</summary>
public class CheckBox : Button
{
	public System.Action<CheckBox> onChange;

	private bool m_value;

	public bool Value
	{
		get { return m_value; }
		set
		{
			m_value = value;
			frame = value ? 1 : 0;
		}
	}

	protected override void MouseClick()
	{
		if (enabled)
		{
			Value = !Value;
			if (onChange != null) onChange(this);
		}
		base.MouseClick();
	}
}
