/*
 * Pause overlay that shows a localized pause text and exposes itself through a static instance
 * from Awake until it leaves.
 */
using UnityEngine;

public class PauseScreen : Screen
{
    public static PauseScreen instance = null;
    [SerializeField] TextMesh m_text;
    public override void Awake()
    {
        base.Awake();
        instance = this;
    }

    public override void Start()
    {
        base.Start();
		m_text.text = Localization.GetString("APP_PAUSE", "common");
		// Shifts the screen 500 units down along z.
		z -= 500f;
    }

    public override void OnLeave()
    {
        base.OnLeave();
        instance = null;
    }

    public override void FadeIn(float to)
    {
        base.FadeIn(to);
        m_text.FadeInOldWay(to, 0.25f);
    }

    public override void FadeOut()
    {
        base.FadeOut();
        m_text.FadeOutOldWay(0.25f);
    } 
}
