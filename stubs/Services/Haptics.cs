// Stands in for the haptics plug-in: no device here, Vibrate does nothing.
public class MobileHapticManager
{
	public enum E_FeedBackType { ImpactLight, ImpactMedium, ImpactHeavy }

	public static MobileHapticManager Instance { get; } = new MobileHapticManager();

	public void Vibrate(E_FeedBackType _Type) { }
}
