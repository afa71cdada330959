public enum ECurveType { LINEAR, CURVE, RANDOM }

public enum EHapticType { LIGHT, MEDIUM, HEAVY }

public enum EGameState { INGAME, TUTORIAL, EARNINGSCREEN }

// Galaxy names the normal planet NORMAL, the popup PLANET.
public enum ETypePlanet { NORMAL, BOSS, PLANET = NORMAL }

public enum EtypeMenu { UPGRADE, SHOP, SETTINGS }

// Only field types of PlayerLayerInfo, which nothing reads.
public enum ETypeLayer { }

public class Layer { }
