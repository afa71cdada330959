/*
 * Cycles a shield made of HexaShieldElement parts. Every m_TimeBetweenSwitch seconds all parts
 * become blocking with the disable colour, and the pair at counter and counter+1 opens with the
 * enable colour. Each switch moves the open pair forward by one.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class HexaShield : MonoBehaviour {

    public float m_TimeBetweenSwitch = 1.0f;

    public Color m_EnableColor;
    public Color m_DisableColor;


    public List<HexaShieldElement> m_Elements;


    private float time;

    private int counter;

    private void Start()
    {
        UpdateShield();
    }
    private void Update(){
        if (time < m_TimeBetweenSwitch){
            time += Time.deltaTime;
            return;
        }
        UpdateShield();
        time = 0.0f;
    }
    private void UpdateShield()
    {

        // counter wraps before it is used as an index, and the list must not be empty.
        if (counter >= m_Elements.Count) counter = 0;

        for (int i = 0; i < m_Elements.Count; i++)
        {
            m_Elements[i].SetActivePart(true, m_DisableColor);
        }
        m_Elements[counter].SetActivePart(false, m_EnableColor);
        // The second open part wraps to index 0 after the last element.
        m_Elements[counter + 1 >= m_Elements.Count ? 0 : counter + 1].SetActivePart(false, m_EnableColor);

        counter++;

    }

}
