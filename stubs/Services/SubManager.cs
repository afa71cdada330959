// Stands in for the subscription store: not subscribed unless a test marks it.
public class SubManager
{
	public static SubManager Instance { get; } = new SubManager();

	bool m_Subscribed;

	public bool GetActualSubState() { return m_Subscribed; }
	public void SetSubState(bool _Subscribed) { m_Subscribed = _Subscribed; }
}
