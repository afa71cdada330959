/*
 * Makes a LifeElement that destroys all its linked objects when hit with one life or less, just
 * before the base logic takes that point.
 */
using System.Collections.Generic;
using UnityEngine;

public class LifeLinkerElement : LifeElement
{
    public List<GameObject> m_Links;

    private void BreakLink()
    {
        for (int i = 0; i < m_Links.Count; i++)
        {
            // Null entries, such as links already destroyed, are skipped.
            if (m_Links[i] != null) Destroy(m_Links[i]);
        }
    }

    public override void OnTouched()
    {
        if (m_Life <= 1) BreakLink();
        base.OnTouched();
    }
}
