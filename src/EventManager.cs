/*
 * Event types with no logic of their own, derived from GameEvent and raised and heard through
 * Events.Instance. Most carry no data, so the type alone is the message. A few carry one public
 * field that the sender fills in before raising the event.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class OnPlanetWillDestroyedEvent : GameEvent {
	public OnPlanetWillDestroyedEvent() {

	}
}

public class OnPlanetDestroyedEvent : GameEvent {
    public OnPlanetDestroyedEvent() {

    }
}

public class OnExplodeAllMissiles : GameEvent {
    public OnExplodeAllMissiles() {

    }
}



public class OnUnloadPlanet : GameEvent {
    public OnUnloadPlanet() {

    }
}

public class OnLoadPlanet : GameEvent {
    public OnLoadPlanet() {

    }
    /// <summary>
    /// The planet that has just been loaded, set by whoever raises the event.
    /// </summary>
    public Planet _NewPlanet;

}


public class OnLoadUI : GameEvent {
    public OnLoadUI() {

    }
    /// <summary>
    /// Colour set the UI should take on when it loads.
    /// </summary>
    public ColorLayer m_ColorLayer;
}

public class OnNewMissilePayed : GameEvent {
    public OnNewMissilePayed() {

    }
    /// <summary>
    /// Id of the missile that was just bought.
    /// </summary>
    public int m_IDPayed;
}

public class OnRetrieveMissileData : GameEvent {
    public OnRetrieveMissileData() {

    }
}

public class OnSubPayed : GameEvent {
    public OnSubPayed() {

    }
    /// <summary>
    /// Flag carried with the subscription event; its meaning is left to the listeners.
    /// </summary>
    public bool _PayNow;
}

#region Game systems
public class OnMoneyChange : GameEvent {
    public OnMoneyChange() {

    }
	/// <summary>
	/// Money total after the change, so listeners need not ask for it.
	/// </summary>
	public int m_NewMoney;
}

public class OnDiamondsChange : GameEvent {
    public OnDiamondsChange() {

    }
}
#endregion

#region Save Events

public class OnRetrieveData : GameEvent {
    public OnRetrieveData() {

    }
}

public class OnRetrieveDataFocus : GameEvent {
    public OnRetrieveDataFocus() {

    }
}


public class OnSaveData : GameEvent {
    public OnSaveData() {

    }
}

#endregion

public class OnResetIncrementalUI : GameEvent {
    public OnResetIncrementalUI() {

    }
}
