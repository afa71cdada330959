/*
 * Shakes the main camera and sizes it to the planet. Shake keeps one coroutine at a time. It
 * jitters the camera randomly around a remembered rest position every frame, then puts the camera
 * back there. FixSize sets the orthographic size as the planet's max size times a factor.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fits the main camera to the planet and shakes it.
/// </summary>
public class CameraManager : MonoSingleton<CameraManager>
{
    public float m_SizeFactor = 10f;

    /// <summary>
    /// Non-null while a shake runs. The coroutine clears it when it ends, so the next Shake knows
    /// to capture a fresh rest position.
    /// </summary>
    private Coroutine m_ShakeCoroutine;
    private Vector3 m_RestPosition;

    public void Shake(float _Strength, float _Duration)
    {
        // A new shake restarts around the same rest position.
        if (m_ShakeCoroutine != null)
        {
            StopCoroutine(m_ShakeCoroutine);
        }
        else
        {
            // The rest position is taken only when no shake is running. A shake started mid-shake
            // would otherwise record an already jittered position and leave the camera off-centre.
            m_RestPosition = Camera.main.transform.position;
        }
        m_ShakeCoroutine = StartCoroutine(ShakeCoroutine(_Strength, _Duration));
    }

    private IEnumerator ShakeCoroutine(float _Strength, float _Duration)
    {
        Transform cam = Camera.main.transform;
        float time = 0f;
        // The elapsed time counts frames' deltaTime after each offset, so a zero duration moves
        // nothing and only restores the rest position.
        while (time < _Duration)
        {
            cam.position = m_RestPosition + new Vector3(Random.Range(-_Strength, _Strength), Random.Range(-_Strength, _Strength), 0f);
            time += Time.deltaTime;
            yield return null;
        }
        cam.position = m_RestPosition;
        m_ShakeCoroutine = null;
    }

    public void FixSize(float _MaxSize)
    {
        // With the scene's max size 1 and factor 10 this gives 10, the same size the scene gives
        // the camera at load.
        Camera.main.orthographicSize = _MaxSize * m_SizeFactor;
    }
}
