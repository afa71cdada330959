/*
 * Concrete missile type that inherits everything from Missile and declares no members of its own.
 */
using UnityEngine;

public class BasicMissile : Missile
{
}
