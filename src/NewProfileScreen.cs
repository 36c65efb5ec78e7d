/*
 * Dialog that asks for a profile name and returns it as its string result, or an empty string on
 * cancel, which callers treat as no profile. The field accepts only letters and digits, may start
 * with a localized placeholder that the first edit strips, and OK is enabled only while text is
 * present.
 */
using UnityEngine;

public class NewProfileScreen : RequestDialog<string>
{

    [SerializeField] private Button m_btnOk = null;
    [SerializeField]
    private Button m_btnCancel = null;
    [SerializeField] private TextEdit m_textEdit = null;
    [SerializeField] private TextMesh m_enterYourNameTitle = null;
    [SerializeField] private Sprite m_layerNameSelection;
    [SerializeField] private Sprite m_background = null;

    bool m_ignoreTextUpdate = false;

    public override void Start()
    {
        base.Start();

        // A true bool in m_userInfo disables Cancel, so the player must enter a name.
        if (m_userInfo != null && (bool)m_userInfo) m_btnCancel.Disable();
        m_btnCancel.onMouseClick += (cancel) =>
        {
            result = string.Empty;
            Close();
        };

        m_btnOk.onMouseClick += (ok) =>
            {

                result = m_textEdit.Text;
                Close();
            };

        m_textEdit.onFocusOut += (text) =>
            {
                m_textEdit.editField.onMouseClick(m_textEdit.editField);
                // Losing focus with text in the field submits it just as OK does.
                if (text.Text.Length > 0)
                {
                    result = text.Text;
                    Close();
                }
            };

        m_textEdit.SymbolValidating +=
            (c) =>
            {
                return char.IsLetterOrDigit(c);
            };
        bool firstChange = Profiles.current == null;
        if (firstChange)
        {
            m_textEdit.Text = Localization.GetString("profile_name");
        }
        else
        {
            m_layerNameSelection.Hide();
			m_btnOk.Disable();
        }
        m_textEdit.onTextChange += (text) =>
            {
                
                if (firstChange)
                {
                    var placeholderLength = Localization.GetString("profile_name").Length;


                    firstChange = false;
                    m_layerNameSelection.Hide();
                    // Drops the placeholder's length from the front: with a 4-character
                    // placeholder, 5 characters leave only the last one, and fewer than 4 clear
                    // the field.
                    text.Text = text.Text.Length < placeholderLength ? string.Empty : text.Text.Substring(placeholderLength);
                }
                // A lone space is cleared, and the flag mutes the typing sound for the next
                // change.
                if (text.Text.Length == 1 && text.Text == " ")
                {
                    m_ignoreTextUpdate = true;
                    text.Text = string.Empty;
                }
                else
                {
                    if (!m_ignoreTextUpdate)
                    {
                        AudioSystem.PlaySound("common/print_letter");
                    }
                    m_ignoreTextUpdate = false;
                }
                m_btnOk.enabled = text.Text.Length > 0 ;
            };

        m_enterYourNameTitle.text = Localization.GetString("enter_your_name");
    }

    protected override void Close()
    {
        base.Close();

		// Both buttons are disabled after closing so no further click can set the result again.
		m_btnOk.Disable();
		m_btnCancel.Disable();
    }
}
