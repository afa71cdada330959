/*
 * Draws a solid editor gizmo at the object, with half the radius of its CircleCollider2D; nothing
 * is drawn until Awake has cached the collider.
 */
using UnityEngine;

public class HoleBehaviour : MonoBehaviour
{
    private CircleCollider2D m_CircleCollider;
    private void Awake()
    {
        m_CircleCollider = GetComponent<CircleCollider2D>();
    }

    private void OnDrawGizmos()
    {
        if(m_CircleCollider != null)
        {
            Gizmos.DrawSphere(transform.position, m_CircleCollider.radius / 2.0f);
        }
    }
}
