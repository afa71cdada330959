/*
 * Event that triggers PopupComponent's level popup, typed by planet kind.
 */
using UnityEngine;

public class OnDisplayPopup : GameEvent
{    public ETypePlanet m_Type;

}
