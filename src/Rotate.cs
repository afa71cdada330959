/*
 * Spins the object about its z axis at m_Speed degrees per second, in a direction picked at random
 * at Start.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    public float m_Speed = 1f;
    float direction = 1f;


    private void Start()
    {
        direction *= Random.value > 0.5f ? 1 : -1;

    }

    // Update is called once per frame
    void Update () {
        transform.Rotate(Vector3.forward * Time.deltaTime * m_Speed * direction);
	}
}
