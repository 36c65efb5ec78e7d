/*
 * Shows a paged tutorial in which each page pairs an animation object with the text at the same
 * index, taken from the animation list that matches the level mode. ShowTutorial sets the page
 * range and shows the current page. The arrow buttons step through that range with wraparound, and
 * the OK button runs the stored callback and destroys the tutorial object. Awake first hides the
 * arrows and every animation, so only the page that ShowAnim activates is visible.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class Tutorial : MonoBehaviour
{

    [SerializeField]
    private Button m_buttonOk;
    [SerializeField]
    private GameContainer m_arrows;
    [SerializeField]
    private Button m_arrowLeft;
    [SerializeField]
    private Button m_arrowRight;
    [SerializeField]
    private TextMesh m_text;
    [SerializeField]
    private List<string> m_texts;
    [SerializeField]
    private List<GameObject> m_animsStars;
    [SerializeField]
    private List<GameObject> m_animsMatchTree;
    [SerializeField]
    private int m_startIndex;
    /// <summary>
    /// Page currently shown. ShowTutorial sets it only when a start index is passed; otherwise it
    /// keeps its serialized value.
    /// </summary>
    [SerializeField]
    private int m_currentIndex;
    [SerializeField]
    private int m_endIndex;
    public Action m_onOk;
    private LevelController.LevelMode m_currentMode = LevelController.LevelMode.Stars;
    private bool m_isFirstShow = true;



    private void Awake()
    {
        m_arrows.Hide();
        if (m_animsStars != null)
        {
            HideAnime(m_animsStars);
        }
        if (m_animsMatchTree != null)
        {
            HideAnime(m_animsMatchTree);
        }
    }


    // Use this for initialization
	void Start ()
    {
        m_buttonOk.onMouseClick += (mr) => 
        {
            if (m_onOk != null)
            {
                m_onOk();
            }

            Close();
        };

        m_arrowRight.onMouseClick += OnRightClick;
        m_arrowLeft.onMouseClick += OnLeftClick;
    }



    public void ShowTutorial(LevelController.LevelMode mode, List<string> texts, Action onOk, int startIndex = -1, int endIndex = -1)
    {
        m_texts = texts;
        m_onOk += onOk;
        m_currentMode = mode;
        // Passing only startIndex gives a one-page range, because the end defaults to the start;
        // passing endIndex widens it.
        if (startIndex != -1)
        {
            m_startIndex = startIndex;
            m_currentIndex = startIndex;
            m_endIndex = startIndex;
        }
        
        if (endIndex != -1)
        {
            m_endIndex = endIndex;
        }

        switch (mode)
        {
            case LevelController.LevelMode.Stars:
                ShowAnim(m_animsStars, m_currentIndex);
                break;
            case LevelController.LevelMode.MatchThree:
                ShowAnim(m_animsMatchTree, m_currentIndex);
                break;
        }
    }

    private void ShowAnim(List<GameObject> anims, int index)
    {
        // Only a change of page hides the list and wraps the index. With a range of 2..4, moving
        // right from 4 gives 5, which wraps to 2, and moving left from 2 gives 1, which wraps to
        // 4.
        if (index != m_currentIndex)
        {
            HideAnime(anims);
            if (index < m_startIndex) index = m_endIndex;
            if (index > m_endIndex) index = m_startIndex;
            m_currentIndex = index;
        }

        // The index must be valid in both the animation list and m_texts.
        anims[m_currentIndex].SetActive(true);


        m_text.text = m_texts[m_currentIndex];
        // The first page keeps its text layout as it is; after any arrow click the text is
        // re-wrapped to 680 by 200.
        if (!m_isFirstShow)
        {
            m_text.AlignWords(680, 200);
        }

        // Arrows appear only when the range holds more than one page.
        if (m_startIndex != m_endIndex)
        {
            m_arrows.Show();
        }
    }


    void OnRightClick(MouseResponder mr)
    {
        m_isFirstShow = false;
        switch (m_currentMode)
        {
            case LevelController.LevelMode.Stars:
                ShowAnim(m_animsStars, m_currentIndex + 1);
                break;
            case LevelController.LevelMode.MatchThree:
                ShowAnim(m_animsMatchTree, m_currentIndex + 1);
                break;
        }
    }

    void OnLeftClick(MouseResponder mr)
    {
        m_isFirstShow = false;
        switch (m_currentMode)
        {
            case LevelController.LevelMode.Stars:
                ShowAnim(m_animsStars, m_currentIndex - 1);
                break;
            case LevelController.LevelMode.MatchThree:
                ShowAnim(m_animsMatchTree, m_currentIndex - 1);
                break;
        }
    }

    void HideAnime(List<GameObject> anims)
    {
        foreach(GameObject anim in anims)
        {
            anim.SetActive(false);
        }
    }

    void Close()
    {
        DestroyObject(gameObject);
    }
}
