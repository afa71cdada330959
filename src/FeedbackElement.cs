/*
 * Plays a particle burst and an animator trigger on demand, each one only if enabled and present;
 * one overload first recolours the particles.
 */
using UnityEngine;

public class FeedbackElement : MonoBehaviour {

    public bool m_HasParticles;
    public ParticleSystem m_Particles;

    public bool m_HasAnimation;
    public Animator m_Animator;

    private void Awake()
    {
        // Falls back to components on the same object when the inspector fields are empty.
        if (m_Particles == null)
        {
            m_Particles = GetComponent<ParticleSystem>();
        }
        if (m_Animator == null)
        {
            m_Animator = GetComponent<Animator>();
            // m_HasAnimation is only recomputed when no animator was assigned, while
            // m_HasParticles is never set here.
            m_HasAnimation = GetComponent<Animator>() ? true : false;
        }
    }


    public void LaunchFeedback()
    {
        if (m_HasParticles && m_Particles != null)
        {
            m_Particles.Play();
        }

        if (m_HasAnimation && m_Animator != null)
        {
            m_Animator.SetTrigger("StartFeedback");
        }
    }

    public void LaunchFeedback(Color _Color)
    {
        if (m_Particles != null)
        {
            // The colour is set before LaunchFeedback plays the particles, so the new burst uses
            // it.
            m_Particles.startColor = _Color;
        }
        LaunchFeedback();
    }
}
