/// <summary>
/// Game event carrying the selected menu's type in m_Type.
/// </summary>
public class OnSelectMenu : GameEvent
{
    public EtypeMenu m_Type;

}
