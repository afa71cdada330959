/*
 * Plays a short flash on upgrade: the background fades to its editor alpha and back while the
 * arrows rise, then everything resets.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class UpgradeComponent : MonoBehaviour {

    public Image m_Background;
    public GameObject m_AllArrows;
    private float m_BaseTransparency;
    private Vector3 m_BasePos;

    // Use this for initialization
    void Start () {
        // Base alpha and arrow position are captured before Reset clears them.
        m_BaseTransparency = m_Background.color.a;
        m_BasePos = m_AllArrows.transform.localPosition;
        Reset();
    }
    public void DoAnim()
    { 
        // Two yoyo loops of 0.15s take 0.3s, so Reset runs after the 0.25s arrow move ends.
        m_Background.DOFade(m_BaseTransparency, 0.15f).SetLoops(2,LoopType.Yoyo).OnComplete(() => Reset());
        m_AllArrows.SetActive(true);
        m_AllArrows.transform.DOLocalMoveY(63, 0.25f);
    }

    void Reset()
    {
        m_Background.color = new Color(m_Background.color.r, m_Background.color.g, m_Background.color.b, 0);
        m_AllArrows.transform.localPosition = m_BasePos;
        m_AllArrows.SetActive(false);
    }

    }
