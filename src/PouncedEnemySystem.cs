/*
 * Spawns the dummy sign prefab over an object; the second variant also destroys it after
 * destroyTime seconds.
 */
using UnityEngine;

public class PouncedEnemySystem
{
  public static GameObject SpawnSign(GameObject o)
  {
    return RpgUtils.SpawnGOOverObject(o, PrefabManager.DummySign);
  }

  public static GameObject SpawnSignAndDestroy(GameObject o, float destroyTime)
  {
    var sign = SpawnSign(o);
    Object.Destroy(sign, destroyTime);
    return sign;
  }
}
