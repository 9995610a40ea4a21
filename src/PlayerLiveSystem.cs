/*
 * Raises the base maximum health by the RpgSystem's health points times healthPerPoint; for
 * example, base 100 with 3 points and the default 10 gives 130.
 */
using UnityEngine;
using Velnotia.SimEngine;

[RequireComponent(typeof(RpgSystem))]
public class PlayerLiveSystem : LiveSystem {
    private RpgSystem _rpgSys;
    public int healthPerPoint = 10;

    public override int GetMaxHealth()
    {
        // The RpgSystem is fetched on the first call and reused after that.
        if (_rpgSys == null)
        {
            _rpgSys = GetComponent<RpgSystem>();
        }

        return base.GetMaxHealth() + _rpgSys.HealthPts* healthPerPoint;
    }
}
