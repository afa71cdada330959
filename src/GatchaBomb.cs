/*
 * Sticks to the planet at the hit point and, over m_ExplosionDelay seconds, rolls a number shown
 * on a text mesh. It then explodes with its radius scaled by the final number.
 */
using System.Collections;
using UnityEngine;

public class GatchaBomb : Missile
{
    #region Variables

    [Header("Gatcha")]
    public AnimationCurve m_Curve;
    public Color m_StartColor;
    public Color m_EndColor;

    public TextMesh m_Text;

    public float m_ExplosionDelay = 2f;
    public int m_NumberCount = 10;
    public int m_StepCount = 20;

    #endregion
 
    #region Methods

    protected override void OnHitPlanet(Vector3 _Position, float _Hardness)
    {
        m_MapManager = MonoSingleton<MapManager>.Instance;
        m_CanMove = false;
        m_CheckCollisions = false;

        m_Transform.SetParent(m_MapManager.m_Planet.transform);
        m_Transform.position = _Position;

        StartCoroutine(ExplodeCoroutine(_Hardness));

        RemoveTrail();
    }

    private IEnumerator ExplodeCoroutine(float _Hardness)
    {
        // The integer Random.Range excludes the top value, so numbers run from 1 to m_NumberCount
        // - 1.
        int baseNumber = Random.Range(1, m_NumberCount);
        int number = baseNumber;

        float time = 0f;
        float percent = 0f;

        float percentOffset = 1f / m_StepCount;
        int step = 1;

        while (time < 1f)
        {
            time += Time.deltaTime / m_ExplosionDelay;
            percent = m_Curve.Evaluate(time);
            // The curve sets how fast the number changes, and at most one step advances per frame.
            if (percent > percentOffset * step)
            {
                step++;
                // This cycles through 1 to m_NumberCount - 1; for example, count 10, base 4 and
                // step 2 give 1 + 6 % 9 = 7.
                number = 1 + ((baseNumber + step) % (m_NumberCount - 1));
                SetNumber(number);
            }
            yield return null;
        }

        // The top number keeps the full radius; with a count of 10, a 3 gives a third of it.
        float radExplFactor = (float)number / (m_NumberCount - 1);
        m_RadiusExplosion *= radExplFactor;
        Explode(m_Transform.position, _Hardness);
    }

    private void SetNumber(int _Number)
    {
        float percent = (float)_Number / (m_NumberCount - 1);
        m_Text.text = _Number.ToString();
        m_Text.color = Color.Lerp(m_StartColor, m_EndColor, percent);
    }

    #endregion
}
