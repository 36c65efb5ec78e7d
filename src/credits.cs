/*
 * Builds a credits roll at startup and scrolls it upward each frame, returning to the main menu
 * when the close button is clicked or the roll passes its end. Start stacks optional logos, then
 * one localized text per key of the credits table, under a single child object. A running Y cursor
 * moves down past each item's height as it is placed. DoUpdate then raises that child at
 * ScrollSpeed units per second.
 */
using UnityEngine;
using System.Collections.Generic;

public class credits : Screen
{
	[SerializeField] private Font MainFont;

    [SerializeField]
    private Texture Logo2;
    [SerializeField]
    private Texture m_gameLogoTextureCE;
    [SerializeField]
    private Texture m_gameLogoTexture;
	
	[SerializeField] float ScrollSpeed = 30;
	/// <summary>
	/// Only Size.y is read here, to pad the end point of the scroll in DoUpdate.
	/// </summary>
	[SerializeField] Vector2 Size = new Vector2(App.ScreenWidth, App.ScreenHeight);

    [SerializeField]
    private Button m_btnClose;
	
	GameObject m_ScrolledObject;
	/// <summary>
	/// Layout cursor that starts at 0 and only decreases, so after Start it holds the negative Y
	/// just below the last text line.
	/// </summary>
	float m_MaxPositionY;
	
	public override void Start()
	{
		base.Start();

        AudioSystem.PlayMusic("track01");


        if (IngamePanel.instance != null)
            IngamePanel.Hide();

        m_btnClose.onMouseClick += (MouseResponder a) =>
        {
            App.LoadLevel("main_menu");
        };

        m_ScrolledObject = new GameObject("ScrolledArea");
   		m_ScrolledObject.transform.parent = this.gameObject.transform;
        m_ScrolledObject.transform.localPosition = new Vector3(960, 100, -200);
        m_ScrolledObject.AddComponent<GameElement>();
        m_MaxPositionY = 0;

        if (Logo2 != null)
        {
            Sprite logo2 = Sprite.Create("Logo2", null, Logo2);
            logo2.HotSpotToCenter();
            logo2.AttachTo(m_ScrolledObject);
            logo2.transform.localPosition = new Vector3(0, m_MaxPositionY, 0);
            m_MaxPositionY -= logo2.GetComponent<Renderer>().bounds.size.y + 10;
        }



        if (App.COLLECTORS_EDITION && m_gameLogoTextureCE != null)
        {
            m_gameLogoTexture = m_gameLogoTextureCE;
        }


        if (m_gameLogoTexture != null)
        {
            Sprite logo3 = Sprite.Create("Logo3", null, m_gameLogoTexture);
            logo3.HotSpotToCenter();
            logo3.AttachTo(m_ScrolledObject);
            // The game logo is placed 350 above the cursor, and the cursor then drops by only half
            // its height, so the logo extends upward instead of pushing the text down by its full
            // size.
            logo3.transform.localPosition = new Vector3(0, m_MaxPositionY + 350, -100);
            logo3.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            m_MaxPositionY -= logo3.GetComponent<Renderer>().bounds.size.y / 2 + 10;
        }

        m_MaxPositionY -= 25;

		foreach (var key in Localization.TableKeys("credits"))
		{
			LocalizedText lt = LocalizedText.Create(key, "credits");
			lt.AttachTo(m_ScrolledObject);
			lt.transform.localScale = new Vector3(15, 15, 1);

            TextMesh textMesh = lt.GetComponent<TextMesh>();
			textMesh.font = MainFont;
			textMesh.lineSpacing = 1;
			textMesh.GetComponent<Renderer>().sharedMaterial = MainFont.material;
			textMesh.AlignWords(367);
			textMesh.alignment = TextAlignment.Center;
				        
			textMesh.anchor = TextAnchor.UpperCenter;

            // Keys containing "title" get yellow text and an extra 20-unit gap above them.
            if (key.Contains("title"))
			{
				textMesh.GetComponent<Renderer>().material.color = Color.yellow;
				m_MaxPositionY -= 20;
			}
	        
	        textMesh.transform.localPosition = new Vector3(0, m_MaxPositionY, 0);	        
	        m_MaxPositionY -= textMesh.GetComponent<Renderer>().bounds.size.y + 10;
		}
        
		// The roll stays inactive for 0.1 s after it is built, and the timer then shows it.
		m_ScrolledObject.SetActive(false);
		AddTimer(0.1f, (t)=>
		{
			m_ScrolledObject.SetActive(true);
		});
	}

	public override void DoUpdate(float timeDelta)
	{
		base.DoUpdate(timeDelta);
		
		if (m_ScrolledObject != null)
		{
        	m_ScrolledObject.transform.localPosition += new Vector3(0, timeDelta * ScrollSpeed, 0);
		}
		// The roll ends once its Y exceeds |m_MaxPositionY - 1.3 * Size.y|. For example, a cursor
		// of -2000 and a Size.y of 1000 give 3300, which is reached from the starting Y of 100
		// after about 107 s at 30 units per second.
		if (m_ScrolledObject.transform.localPosition.y > Mathf.Abs(m_MaxPositionY - Size.y*1.3f))
		{
			App.LoadLevel("main_menu");
		}
	}
}
