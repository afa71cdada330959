/*
 * A missile that skips the base rotation and explodes exactly as the base Missile does.
 */
using UnityEngine;

public class FragMiniMissile : Missile {
    protected override void SetBaseRotation() {
        // No base rotation
    }

    protected override void Explode(Vector3 _Position, float _Hardness, bool _WithExplosion = true) {
        base.Explode(_Position, _Hardness, _WithExplosion);
    }
}
