/*
 * Holds one player's name and score and shows them in LocalizedText labels; the leader flag is set
 * only in the inspector.
 */
using UnityEngine;

public class PlayerModel : MonoBehaviour
{
    [SerializeField]
    private Sprite m_avatar;
    [SerializeField]
    private LocalizedText m_name;
    [SerializeField]
    private LocalizedText m_scoreHolder;
    [SerializeField]
    private bool m_isLider;

    private int m_score;
    /// <summary>
    /// Stores the score and writes its decimal text to the score label in the same call.
    /// </summary>
    public void SetScore(int score)
    {
        m_score = score;
        m_scoreHolder.Text = m_score.ToString();
    }
    public void SetName(string name)
    {
        m_name.Text = name;
    }
    public int GetScore
    {
        get
        {
            return m_score;
        }
    }
    public bool IsLider
    {
        get
        {
            return m_isLider;
        }
    }
}
