/*
 * On Awake, spreads the children evenly on a circle around the world origin, with the parent's
 * distance from the origin as radius. It does this by rotating the parent position in steps of
 * 360/count: four children land at 0, 90, 180 and 270 degrees.
 */
using UnityEngine;

public class DeployChildsOnCircle : MonoBehaviour {

    private Transform m_Transform;

    private void Awake()
    {
        m_Transform = transform;

        DeployChilds();
    }

    private void DeployChilds()
    {
        int childsCount = m_Transform.childCount;
        Vector3 position = m_Transform.position;

        float step = 360.0f / childsCount;
        float angle = 0.0f;
        for (int i = 0; i < childsCount; i++)
        {
            Transform child = m_Transform.GetChild(i);

            child.position = (Quaternion.AngleAxis(angle, Vector3.forward)) * position;

            angle += step;
        }
    }
}
