using UnityEngine;

/// <summary>The yes/no question ("yesno_dialog", "yesno_dialog_mobile"): result is true for Yes.</summary>
public class YesNoDialog : RequestDialog<bool>
{
	[SerializeField] private TextMesh m_text;
	[SerializeField] private Button m_btnYes;
	[SerializeField] private Button m_btnNo;

	public override void Start()
	{
		base.Start();
		m_text.text = m_message ?? string.Empty;
		m_btnYes.onMouseClick += (yes) =>
		{
			result = true;
			Close();
		};
		m_btnNo.onMouseClick += (no) =>
		{
			result = false;
			Close();
		};
	}
}
